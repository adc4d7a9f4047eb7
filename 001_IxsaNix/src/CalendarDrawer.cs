/*
 * Draws a one-month calendar onto a GDI+ Graphics. It lays out a year/month header, a row of
 * weekday labels, then rows of day numbers that begin on the Sunday on or before the 1st, with the
 * neighbouring months' days filling the first and last rows. Layout sizes live in the nested
 * Params and are recomputed by setup on every PrecalcDrawSize and Draw call, from the base font
 * height and the widest weekday label, so a caller can size a surface first and then draw into it
 * with the same numbers. Day colors come from isAnyHolyday, which asks the Holydays object
 * registered through SetHolydays and caches one month's result. Draw switches the Graphics text
 * rendering hint for its own text and sets the saved hint back at the end.
 */
namespace IxsaNix
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using IxsaNix.Properties;

    /// <summary>
    /// カレンダー描画クラス
    /// </summary>
    internal class CalendarDrawer
    {
        /// <summary>
        /// 描画テキストレンダリングヒント
        /// </summary>
        public TextRenderingHint TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

        /// <summary>
        /// 対象日付
        /// </summary>
        public DateTime TargetDate;

        /// <summary>
        /// 現在の日付
        /// </summary>
        public DateTime NowDate;

        /// <summary>
        /// ベースフォント
        /// </summary>
        public Font BaseFont;

        /// <summary>
        /// 週のフォント
        /// </summary>
        public Font WeekFont;

        /// <summary>
        /// 平日の文字色
        /// </summary>
        public Color ColorDay = Color.FromArgb(255, 233, 233, 233);

        /// <summary>
        /// 土曜日の文字色
        /// </summary>
        public Color ColorSat = Color.Aqua;

        /// <summary>
        /// 祝日の文字色
        /// </summary>
        public Color ColorHolyday = Color.FromArgb(255, 255, 40, 46);

        /// <summary>
        /// その他対象外の文字色
        /// </summary>
        public Color ColorOtherday = Color.DimGray;

        /// <summary>
        /// 文字の影の色
        /// </summary>
        public Color ColorShadow = Color.FromArgb(255, 0, 0, 64);

        /// <summary>
        /// 今日の背景色
        /// </summary>
        public Color BgColorToday = Color.FromArgb(255, 255, 128, 0);

        /// <summary>
        /// 今日の文字縁色
        /// </summary>
        public Color ColorTodayFrame = Color.Maroon;

        /// <summary>
        /// 機能していない。背景色。
        /// </summary>
        public Color BgColor = Color.Yellow;

        /// <summary>
        /// 背景の不透明度
        /// </summary>
        public int BgOpacity = 64;

        /// <summary>
        /// 長方形追加シフト値
        /// </summary>
        private class Params
        {
            /// <summary>
            /// [今日]の長方形幅追加
            /// </summary>
            public int tofsw = -2;

            /// <summary>
            /// [今日]の長方形高追加
            /// </summary>
            public int tofsh = -3;

            /// <summary>
            /// セル幅
            /// </summary>
            public int magx = 26;

            /// <summary>
            /// セル高
            /// </summary>
            public int magy = 26;

            /// <summary>
            /// [今日]の長方形X値
            /// </summary>
            public int tofsx;

            /// <summary>
            /// [今日]の長方形Y値
            /// </summary>
            public int tofsy;

            /// <summary>
            /// 左マージン
            /// </summary>
            public int marginl = 4;

            /// <summary>
            /// 右マージン
            /// </summary>
            public int marginr;

            /// <summary>
            /// 下マージン
            /// </summary>
            public int marginb = 4;

            /// <summary>
            /// [日付][曜日]などの文字列のオフセット
            /// </summary>
            public int hedofsx;

            /// <summary>
            /// [日付][曜日]などの文字列のオフセット
            /// </summary>
            public int hedofsy;

            /// <summary>
            /// 曜日のオフセット
            /// </summary>
            public int wkofsx;

            /// <summary>
            /// 曜日のオフセット
            /// </summary>
            public int wkofsy;

            /// <summary>
            /// パラメータの数値をセットアップする。
            /// </summary>
            /// <param name="dr">描画するカレンダー</param>
            /// <param name="g">描画地点</param>
            public void setup(CalendarDrawer dr, Graphics g)
            {
                // setup writes the default into the drawer itself, so after any PrecalcDrawSize or
                // Draw call BaseFont is no longer null; defaultBaseFont hands out a new Font on
                // each access.
                if (dr.BaseFont == null)
                {
                    dr.BaseFont = defaultBaseFont;
                }

                // Cells are 1.5 font heights wide and 1.2 tall, plus 2 pixels; e.g. a font Height
                // of 20 gives magx = 2 + 30 = 32 and magy = 2 + 24 = 26.
                this.magx = 2 + (int)Math.Ceiling(1.5f * dr.BaseFont.Height);
                this.magy = 2 + (int)Math.Ceiling(1.2f * dr.BaseFont.Height);

                // 曜日の幅に合わせて、曜日を表示する枠も拡大しないとはみ出す
                if (g != null)
                {
                    // Only measured when a Graphics is given; with g null the cell size comes from
                    // the font height alone and may be smaller than the longest weekday label.
                    SizeF wkmaxsz = dr.calcMaxWeekDispSize(g);
                    int wkcellx = (int)Math.Ceiling(wkmaxsz.Width);
                    int wkcelly = (int)Math.Ceiling(wkmaxsz.Height);
                    if (magx < wkcellx)
                    {
                        magx = wkcellx;
                    }
                    if (magy < wkcelly)
                    {
                        magy = wkcelly;
                    }
                }

                // Replaces the initial -3: the today rectangle is shorter than the cell by 2 plus
                // a fifth of the font height, e.g. Height 20 gives -6.
                this.tofsh = -2 - (int)(0.2f * dr.BaseFont.Height);

                // The header starts one cell right of x and a third of a cell down (integer
                // division), e.g. magy 26 gives hedofsy 8.
                this.hedofsx = this.magx;
                this.hedofsy = this.magy / 3;

                this.wkofsx = this.marginl;
                // The weekday row sits below the header with a third-cell gap above and below it;
                // with magy 26 this is 8 + 26 + 8 = 42.
                this.wkofsy = this.hedofsy + this.magy + this.hedofsy;
            }
        }

        /// <summary>
        /// 事前読み取り
        /// </summary>
        /// <param name="g">描画地点</param>
        /// <returns>カレンダーの表示全体サイズ</returns>
        public Size PrecalcDrawSize(Graphics g)
        {
            // A fresh Params per call, so the size follows the current fonts and holiday weekday
            // labels; Draw builds its own Params the same way, so both agree as long as nothing
            // changes in between.
            Params prms = new Params();
            prms.setup(this, g);

            // Seven columns plus left and right margins (marginr stays 0), and seven rows below
            // wkofsy (the weekday row plus six week rows) plus the bottom margin; e.g. magx 32,
            // magy 26, wkofsy 42 gives 228 by 228.
            return new Size((prms.magx * 7) + prms.marginl + prms.marginr, (prms.magy * 7) + prms.wkofsy + prms.marginb);
        }

        /// <summary>
        /// 描画で一番大きいサイズの文字幅を取得する
        /// </summary>
        /// <param name="g">描画地点</param>
        /// <returns>一番大きいサイズ</returns>
        private SizeF calcMaxWeekDispSize(Graphics g)
        {
            // Index 0 is Sunday through 6 Saturday, matching DayOfWeek values and the index passed
            // to GetDispWeek.
            string[] weeks =
            {
                Resources.CalWeekSun,
                Resources.CalWeekMon,
                Resources.CalWeekTue,
                Resources.CalWeekWed,
                Resources.CalWeekThu,
                Resources.CalWeekFri,
                Resources.CalWeekSat,
            };

            // Same fallback order Draw ends up with: WeekFont, else BaseFont, else a new default
            // font.
            Font font = this.WeekFont;
            if (font == null)
            {
                font = this.BaseFont;
                if (font == null)
                {
                    font = defaultBaseFont;
                }
            }

            SizeF wkmaxsz = new SizeF();
            for (int i = 0; i < 7; i++)
            {
                string week = weeks[i];
                // A non-empty label from the Holydays object replaces the resource text; null or
                // empty keeps the resource text.
                if (this.holy != null)
                {
                    string disp = this.holy.GetDispWeek(i);
                    if (disp != null && disp != string.Empty)
                    {
                        week = disp;
                    }
                }
                SizeF wksz = g.MeasureString(week, font);
                // Width and height are maxed separately, so the result may take its width from one
                // label and its height from another.
                wkmaxsz.Width = Math.Max(wksz.Width, wkmaxsz.Width);
                wkmaxsz.Height = Math.Max(wksz.Height, wkmaxsz.Height);
            }
            
            return wkmaxsz;
        }

        /// <summary>
        /// [font]のデフォルト値(null禁止)
        /// </summary>
        public static Font defaultBaseFont
        {
            get
            {
                // Font(string, float) measures the size in points, so this is a 12-point font;
                // each call creates a new object.
                return new Font(string.Empty, 12);
            }
        }

        /// <summary>
        /// カレンダーを描画する
        /// </summary>
        /// <param name="g">描画地点</param>
        /// <param name="x">表示X位置</param>
        /// <param name="y">表示Y位置</param>
        /// <returns>処理が終わった直後は0である</returns>
        public int Draw(Graphics g, int x, int y)
        {
            Params prms = new Params();
            // setup runs first so BaseFont is already non-null when WeekFont falls back to it
            // below.
            prms.setup(this, g);

            if (this.WeekFont == null)
            {
                this.WeekFont = this.BaseFont;
            }

            TextRenderingHint oldHint = g.TextRenderingHint;
            g.TextRenderingHint = this.TextRenderingHint;

            //影を描く4方向のずらし量
            Point[] shadof = new Point[]
            {
                new Point(1, 0),
                new Point(0, 1),
                new Point(-1, 0),
                new Point(0, -1),
            };
            int i;

            // Brushes and the pen are created per call and disposed just before returning.
            Brush b_other = new SolidBrush(ColorOtherday);
            Brush b_day = new SolidBrush(ColorDay);
            Brush b_sat = new SolidBrush(ColorSat);
            Brush b_holy = new SolidBrush(ColorHolyday);
            Brush b_shadow = new SolidBrush(ColorShadow);
            Brush b_today = new SolidBrush(BgColorToday);
            Pen p_today = new Pen(ColorTodayFrame);

            //対象となる年月の日付
            int daysnum = DateTime.DaysInMonth(this.TargetDate.Year, this.TargetDate.Month);
            DateTime dtm = new DateTime(this.TargetDate.Year, this.TargetDate.Month, 1);
            // offset is the weekday of the 1st (Sunday = 0); stepping back that many days gives
            // the Sunday that opens the first row. E.g. a 1st on Wednesday gives offset 3 and
            // three leading days; a 1st on Sunday gives none.
            int offset = (int)dtm.DayOfWeek;
            dtm = dtm.AddDays(-offset);

            //日付の年月
            string dt = this.TargetDate.ToString("  yyyy / MM ");
            // The "/" in the format is the culture's date separator. The header is drawn four
            // times in the shadow color, shifted one pixel right, down, left and up, then once on
            // top in the day color, giving an outline.
            for (i = 0; i < shadof.Length; i++)
            {
                g.DrawString(dt, this.BaseFont, b_shadow, x + prms.hedofsx + (shadof[i].X), y + prms.hedofsy + (shadof[i].Y));
            }
            g.DrawString(dt, this.BaseFont, b_day, x + prms.hedofsx, y + prms.hedofsy);

            //曜日
            int wkx = x + prms.wkofsx;
            int wky = y + prms.wkofsy;
            string[] weeks =
            {
                Resources.CalWeekSun,
                Resources.CalWeekMon,
                Resources.CalWeekTue,
                Resources.CalWeekWed,
                Resources.CalWeekThu,
                Resources.CalWeekFri,
                Resources.CalWeekSat,
            };

            for (int wd = 0; wd < 7; wd++)
            {
                dt = weeks[wd];
                if (this.holy != null)
                {
                    string disp = this.holy.GetDispWeek(wd);
                    if (disp != null && disp != string.Empty)
                    {
                        dt = disp;
                    }
                }

                for (i = 0; i < shadof.Length; i++)
                {
                    // Each label starts one pixel right of its column's left edge.
                    g.DrawString(dt, this.WeekFont, b_shadow, wkx + 1 + (wd * prms.magx) + (shadof[i].X), wky + (shadof[i].Y));
                }
                g.DrawString(dt, this.WeekFont, b_day, wkx + 1 + (wd * prms.magx), wky);
            }

            // x0/y0 is the top-left of the first day row, one cell below the weekday row; locx is
            // the column (0 = Sunday) and locy the row.
            int x0 = x + prms.marginl;
            int y0 = wky + prms.magy;

            int locx = 0;
            int locy = 0;

            for (int iprev = 0; iprev < offset; iprev++)
            {
                // Single-digit days get a leading space so every number is two characters wide.
                if (dtm.Day < 10)
                {
                    dt = " " + dtm.Day.ToString();
                }
                else
                {
                    dt = "" + dtm.Day.ToString();
                }

                // Previous-month days: a holiday gets only the first shadow offset (the loop stops
                // after i = 0) and the holiday color; others get the full outline in the "other"
                // color.
                if (isAnyHolyday(dtm.Year, dtm.Month, dtm.Day))
                {
                    for (i = 0; i < shadof.Length; i++)
                    {
                        if (i > 0)
                        {
                            break;
                        }
                        g.DrawString(dt, this.BaseFont, b_shadow, x0 + (locx * prms.magx) + (shadof[i].X), y0 + (locy * prms.magy) + (shadof[i].Y));
                    }
                    g.DrawString(dt, this.BaseFont, b_holy, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }
                else
                {
                    for (i = 0; i < shadof.Length; i++)
                    {
                        g.DrawString(dt, this.BaseFont, b_shadow, x0 + (locx * prms.magx) + (shadof[i].X), y0 + (locy * prms.magy) + (shadof[i].Y));
                    }

                    g.DrawString(dt, this.BaseFont, b_other, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }

                locx++;
                // Wraps to a new row after Saturday so the next day lands in column 0.
                if (dtm.DayOfWeek == DayOfWeek.Saturday) { locx = 0; locy++; }
                dtm = dtm.AddDays(1);
            }

            // Days of the target month; the today background is painted before the shadows and
            // digits so they appear over it.
            for (int iday = 0; iday < daysnum; iday++)
            {
                if (dtm.Day < 10)
                {
                    dt = " " + dtm.Day.ToString();
                }
                else
                {
                    dt = "" + dtm.Day.ToString();
                }

                // Year, month and day are compared separately, so the time part of NowDate plays
                // no role.
                if (dtm.Day == this.NowDate.Day && dtm.Year == this.NowDate.Year && dtm.Month == this.NowDate.Month)
                {
                    Rectangle rect = new Rectangle();
                    // tofsx and tofsy stay 0, so the rectangle starts at the cell's top-left; with
                    // magx 32, magy 26 and tofsh -6 it is 30 by 20.
                    rect.X = (x0 + (locx * prms.magx)) + prms.tofsx;
                    rect.Y = (y0 + (locy * prms.magy)) + prms.tofsy;
                    rect.Width = prms.magx + prms.tofsw;
                    rect.Height = prms.magy + prms.tofsh;
                    g.FillRectangle(b_today, rect);
                    g.DrawRectangle(p_today, rect);
                }

                for (i = 0; i < shadof.Length; i++)
                {
                    g.DrawString(dt, this.BaseFont, b_shadow, x0 + (locx * prms.magx) + (shadof[i].X), y0 + (locy * prms.magy) + (shadof[i].Y));
                }

                // Color order: holiday, then Sunday (same holiday color), then Saturday, then
                // ordinary weekday.
                if (isAnyHolyday(dtm.Year, dtm.Month, dtm.Day))
                {
                    g.DrawString(dt, this.BaseFont, b_holy, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }
                else if (dtm.DayOfWeek == DayOfWeek.Sunday)
                {
                    g.DrawString(dt, this.BaseFont, b_holy, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }
                else if (dtm.DayOfWeek == DayOfWeek.Saturday)
                {
                    g.DrawString(dt, this.BaseFont, b_sat, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }
                else
                {
                    g.DrawString(dt, this.BaseFont, b_day, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }

                locx++;
                if (dtm.DayOfWeek == DayOfWeek.Saturday)
                {
                    locx = 0;
                    locy++;
                }

                dtm = dtm.AddDays(1);
            }

            // dtm is now the 1st of the next month; the loop fills columns endofs through 6. When
            // that 1st is a Sunday, endofs is 0 and a full extra row of seven next-month days is
            // drawn.
            int endofs = (int)dtm.DayOfWeek;
            for (int inext = endofs; inext < 7; inext++)
            {
                if (dtm.Day < 10)
                {
                    dt = " " + dtm.Day.ToString();
                }
                else
                {
                    dt = "" + dtm.Day.ToString();
                }

                // Next-month days follow the same rule as the leading days: holiday color with one
                // shadow, else the full outline in the "other" color.
                if (isAnyHolyday(dtm.Year, dtm.Month, dtm.Day))
                {
                    for (i = 0; i < shadof.Length; i++)
                    {
                        if (i > 0)
                        {
                            break;
                        }
                        g.DrawString(dt, this.BaseFont, b_shadow, x0 + (locx * prms.magx) + (shadof[i].X), y0 + (locy * prms.magy) + (shadof[i].Y));
                    }
                    g.DrawString(dt, this.BaseFont, b_holy, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }
                else
                {
                    for (i = 0; i < shadof.Length; i++)
                    {
                        g.DrawString(dt, this.BaseFont, b_shadow, x0 + (locx * prms.magx) + (shadof[i].X), y0 + (locy * prms.magy) + (shadof[i].Y));
                    }
                    g.DrawString(dt, this.BaseFont, b_other, x0 + (locx * prms.magx), y0 + (locy * prms.magy));
                }

                locx++;
                if (dtm.DayOfWeek == DayOfWeek.Saturday) 
                {
                    locx = 0;
                    locy++;
                }

                dtm = dtm.AddDays(1);
            }

            b_other.Dispose();
            b_day.Dispose();
            b_sat.Dispose();
            b_holy.Dispose();
            b_shadow.Dispose();
            b_today.Dispose();
            p_today.Dispose();

            // Puts back the hint saved at the start of Draw.
            g.TextRenderingHint = oldHint;

            // The result carries no information; it is 0 on every path that returns.
            return 0;
        }

        /// <summary>
        /// 祝日の判定が非常に遅いので、前回に計算した結果を保持する。
        /// </summary>
        private Holydays.ResultMonth holy_res;

        /// <summary>
        /// 指定された年月日が祝日の指定と一致するか
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        /// <param name="day">日</param>
        /// <returns>[true]:祝日</returns>
        private bool isAnyHolyday(int year, int month, int day)
        {
            // Without a registered Holydays object no day is a holiday, so only weekday colors
            // apply.
            if (this.holy == null)
            {
                return false;
            }

            // One month is cached, keyed on year and month. A Draw whose grid shows days of three
            // months therefore calls HolydaysOfMonth up to three times, and the next Draw starts
            // over with the previous month.
            if (this.holy_res == null || year != this.holy_res.CalcYear || month != this.holy_res.CalcMonth)
            {
                this.holy_res = this.holy.HolydaysOfMonth(year, month);
            }

            if (holy_res.IsExist())
            {
                List<Holydays.ResultElem> elem = holy_res.GetByDay(year, month, day);

                if (elem != null && elem.Count > 0)
                {
                    // The first element that is either a holiday or explicitly not one decides;
                    // elements that are neither are skipped, and if none decides the day is not a
                    // holiday.
                    foreach (Holydays.ResultElem e in elem)
                    {
                        if (e.isAnyHolyday())
                        {
                            return true;
                        }
                        else if (e.isNotHolyday())
                        {
                            return false;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 祝日オブジェクト
        /// </summary>
        private Holydays holy;

        /// <summary>
        /// 祝日オブジェクトを登録する
        /// </summary>
        /// <param name="holydays">祝日オブジェクト</param>
        public void SetHolydays(Holydays holydays)
        {
            this.holy = holydays;
        }
    }
}
