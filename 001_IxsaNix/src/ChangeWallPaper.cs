/*
 * Renders a new desktop wallpaper as one 32-bit bitmap covering the whole virtual screen, then
 * saves it as a BMP and registers it tiled from the virtual screen's origin. ShowWallPaperMulti
 * walks the screens in order. For each screen it fetches the next image from the lister, picks
 * view, v2 and effect runs with SelectRuns, and draws them through DrawRun, which records the
 * random values it used in a per-screen list. Background and overlay fills are recorded once for
 * all screens, while the calendar goes only into the bitmap. BuildScreenPictChMaps turns the
 * recorded lists into per-screen characters, and both results are published under syncChgWP for
 * readers of the two getters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using IxsaNix.Character;

namespace IxsaNix
{
    /// <summary>
    /// 壁紙を描画して保存し、デスクトップに設定する
    /// </summary>
    /// <remarks>
    /// 描画した内容(PictWpScreenList)とそこから作ったキャラクタ(ListOfOneScreenPictChMap)は
    /// スクリーンセーバー用に syncChgWP で保護して公開する。
    /// </remarks>
    internal class ChangeWallPaper
    {
        /// <summary>
        /// 壁紙の表示位置
        /// </summary>
        public enum WallpaperLocation
        {
            /// <summary>
            /// SetWallpaper maps each value to a pair of WallpaperStyle and TileWallpaper registry
            /// values; ShowWallPaperMulti only ever passes Tile, because its single bitmap spans
            /// all screens.
            /// </summary>
            Center,
            Tile,
            Stretch,
            Fill
        }

        /// <summary>
        /// 壁紙変更結果の公開と壁紙設定の排他用
        /// </summary>
        public static readonly object syncChgWP = new object();

        /// <summary>
        /// 最後に描画した壁紙の内容
        /// </summary>
        private static PictChMedia.PictWpScreenList mPictWpScreenList = null;

        /// <summary>
        /// 最後に描画した壁紙から作ったスクリーン毎のキャラクタ
        /// </summary>
        private static ListOfOneScreenPictChMap mListOfScreenPictChMap = null;

        /// <summary>
        /// Shared by every call of ShowWallPaperMulti and handed down to SelectRuns, GetNextBitmap
        /// and DrawRun, so all random choices for one wallpaper come from this one sequence.
        /// </summary>
        internal static Random mRnd = new Random();

        /// <summary>
        /// Win32 SystemParametersInfo action and flags: set the desktop wallpaper, write the
        /// setting to the user profile and broadcast the settings change.
        /// </summary>
        private const int SPI_SETDESKWALLPAPER = 0x0014;
        private const int SPIF_UPDATEINIFILE = 0x01;
        private const int SPIF_SENDWININICHANGE = 0x02;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChangeWallPaper()
        {
        }

        /// <summary>
        /// スクリーンの数
        /// </summary>
        /// <returns>スクリーン数</returns>
        public static int NumScreens()
        {
            return Screen.AllScreens.Length;
        }

        /// <summary>
        /// 最後に描画した壁紙の内容を取得する(未変更ならnull)
        /// </summary>
        /// <returns>全スクリーンの描画内容</returns>
        public static PictChMedia.PictWpScreenList GetPictWpScreenList()
        {
            // Uses the same lock as the publishing block in ShowWallPaperMulti, so the reference
            // returned is the one stored there together with its character map.
            lock (syncChgWP)
            {
                return mPictWpScreenList;
            }
        }

        /// <summary>
        /// 最後に描画した壁紙のキャラクタを取得する(未変更ならnull)
        /// </summary>
        /// <remarks>スクリーンセーバーが描画毎に呼ぶ</remarks>
        /// <returns>スクリーン毎のキャラクタ</returns>
        public static ListOfOneScreenPictChMap GetListOfScreenPictChMap()
        {
            // A separate lock from GetPictWpScreenList, so calling both getters in a row can
            // return results of two different renders if a new wallpaper is published in between.
            lock (syncChgWP)
            {
                return mListOfScreenPictChMap;
            }
        }

        /// <summary>
        /// 壁紙ファイルをデスクトップに設定する
        /// </summary>
        /// <param name="fname">壁紙ファイル(BMP)</param>
        /// <param name="loc">表示位置</param>
        /// <param name="originx">並べて表示の原点X</param>
        /// <param name="originy">並べて表示の原点Y</param>
        /// <returns>0以外:成功</returns>
        public static int SetWallpaper(string fname, WallpaperLocation loc, int originx, int originy)
        {
            // CreateSubKey opens the key with write access and creates it if absent. The style and
            // origin values are written first so they are in place when the file is applied at the
            // end.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop");
            // A value outside the four cases writes no style values and leaves the previous ones
            // as they were.
            switch (loc)
            {
                case WallpaperLocation.Center:
                    key.SetValue("WallpaperStyle", "0");
                    key.SetValue("TileWallpaper", "0");
                    break;
                case WallpaperLocation.Tile:
                    key.SetValue("WallpaperStyle", "0");
                    key.SetValue("TileWallpaper", "1");
                    break;
                case WallpaperLocation.Stretch:
                    key.SetValue("WallpaperStyle", "2");
                    key.SetValue("TileWallpaper", "0");
                    break;
                case WallpaperLocation.Fill:
                    key.SetValue("WallpaperStyle", "10");
                    key.SetValue("TileWallpaper", "0");
                    break;
            }
            // The origin is stored as a decimal string. For a bitmap spanning several monitors it
            // is the virtual screen's top-left, which is negative, for example -1920, when a
            // monitor lies left of or above the primary one.
            key.SetValue("WallpaperOriginX", originx.ToString());
            key.SetValue("WallpaperOriginY", originy.ToString());
            key.Close();

            // Returns the API's result as is, nonzero on success. The registry values written
            // above stay in place even when this call fails.
            return SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, fname, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
        }

        /// <summary>
        /// 全スクリーン分の壁紙を描画して保存し、デスクトップに設定する
        /// </summary>
        /// <param name="wplister">画像の取得元</param>
        /// <param name="prms">壁紙の表示設定</param>
        /// <returns>0以外:壁紙の設定に成功</returns>
        public int ShowWallPaperMulti(IWPFileLister wplister, WallParams prms)
        {
            // Screens and virtual bounds are read once. The bitmap size, every target rectangle
            // and every calendar position come from this snapshot.
            Screen[] screens = Screen.AllScreens;
            Rectangle vbounds = SystemInformation.VirtualScreen;

            // The progress range is screens+1: one step as each screen finishes and the last step
            // after the file is saved and set.
            MsgBoxLog.SetProgressType(1);
            MsgBoxLog.SetMaxProgressValue(screens.Length + 1);
            MsgBoxLog.SetCurProgressValue(0);

            // Both drawers get the same quality settings, because DrawRun uses drawwp for most
            // runs and drawprm for the round-fade runs.
            DrawWallPaper drawwp = new DrawWallPaper();
            drawwp.SetInterpolation(prms.InterpolationMode);
            drawwp.SetPixelOffsetMode(prms.PixelOffsetMode);
            DrawWallPaperParam drawprm = new DrawWallPaperParam();
            drawprm.SetInterpolation(prms.InterpolationMode);
            drawprm.SetPixelOffsetMode(prms.PixelOffsetMode);

            PictChMedia.PictWpScreenList scrlist = new PictChMedia.PictWpScreenList();
            scrlist.Bounds = vbounds;
            scrlist.SetDrawToWorkingArea(prms.DrawToWorkingArea);

            // 仮想スクリーン全体で1枚、デスクトップ座標で描く
            Bitmap bmp = new Bitmap(vbounds.Width, vbounds.Height, PixelFormat.Format32bppArgb);
            // The translation lets all drawing through g use desktop coordinates. With the virtual
            // screen at X=-1920, desktop X=-1920 lands on bitmap column 0.
            Graphics g = Graphics.FromImage(bmp);
            g.TranslateTransform(-vbounds.X, -vbounds.Y);

            // 背景色
            PictChMedia.PictWp_FirstFill firstfill = new PictChMedia.PictWp_FirstFill();
            // Mode 0 clears with the system desktop colour and any other mode with the configured
            // colour. The same mode and colour are recorded in firstfill.
            firstfill.SetFillColorMode(prms.WP_BGColorType);
            firstfill.SetFillColor(prms.WP_BGColor);
            firstfill.SetDestRect(vbounds.X, vbounds.Y, vbounds.Width, vbounds.Height);
            scrlist.FirstAdd(firstfill);
            g.Clear(prms.WP_BGColorType == 0 ? SystemColors.Desktop : prms.WP_BGColor);

            // リストの位置
            int numfiles = wplister.NumFiles();
            // index stays null when the lister has no files. srcimg then stays null, so DrawRun
            // skips every image run while effect runs still apply.
            WPListIndexState index = null;
            if (numfiles > 0)
            {
                index = wplister.CurGetIndex();
                // NumFiles is set before CheckIndexNumFiles, so the check works against the
                // current file count.
                index.NumFiles = numfiles;
                index.CheckIndexNumFiles();
            }
            // PictFileListの単一画像は借り物なので破棄しない
            bool disposeimg = !(wplister is PictFileList.SingleLister);

            // Screens are processed in Screen.AllScreens order, and i becomes the screen number
            // recorded in ScreenInfo.
            for (int i = 0; i < screens.Length; i++)
            {
                Screen scr = screens[i];

                DrawWallTarget tgt = new DrawWallTarget();
                tgt.g = g;
                // The working area leaves out taskbars; this rectangle stays in desktop
                // coordinates for drawing through g.
                tgt.g_destrect = prms.DrawToWorkingArea ? scr.WorkingArea : scr.Bounds;
                tgt.g_bmp = bmp;
                // g_bmp_destrect is the same area in bitmap pixels, clipped to the bitmap, for
                // ApplyEffect's direct pixel access. With virtual bounds (-1920,0,3840,1080) and a
                // screen at (-1920,0,1920,1080) it becomes (0,0,1920,1080).
                tgt.g_bmp_destrect = tgt.g_destrect;
                tgt.g_bmp_destrect.Offset(-vbounds.X, -vbounds.Y);
                tgt.g_bmp_destrect.Intersect(new Rectangle(0, 0, bmp.Width, bmp.Height));
                tgt.srcimg = null;
                if (index != null)
                {
                    // Each screen takes its own next image, so with two screens in increment order
                    // the list position advances by two per wallpaper.
                    tgt.srcimg = GetNextBitmap(wplister, index, prms.SelwpOrder, mRnd);
                }

                PictChMedia.PictWpList pwlist = new PictChMedia.PictWpList();
                pwlist.ScreenInfo = new ScreenInfo(scr.DeviceName, scr.Bounds, scr.WorkingArea, i);

                ScreenProgress progress = new ScreenProgress();
                progress.StartValue = i;
                progress.EndValue = i + 1;

                IWPBmpGetter getter = null;
                // A getter for further images is made only when files exist and in-effect image
                // changes are enabled; otherwise the draw methods receive null.
                if (index != null && prms.ExtMethod_ChgBmpInEffect > 0)
                {
                    getter = new InEffectBmpGetter(wplister, index);
                }

                // Runs are drawn as views, then v2s, then effects, so an effect filters whatever
                // the earlier runs drew on this screen.
                List<string>[] runs = SelectRuns(prms.ViewParams, mRnd);
                for (int r = 0; r < runs.Length; r++)
                {
                    foreach (string name in runs[r])
                    {
                        DrawRun(name, tgt, pwlist, drawwp, drawprm, getter, progress, mRnd);
                    }
                }
                // Called once all runs of this screen have been added to pwlist.
                pwlist.SetupZ(0.0f, 1.0f);
                scrlist.Add(pwlist);

                // The image is released once this screen's runs are done, because the next screen
                // fetches its own. Images from a SingleLister are left alone.
                if (tgt.srcimg != null && disposeimg)
                {
                    tgt.srcimg.Dispose();
                }
                tgt.srcimg = null;

                MsgBoxLog.SetCurProgressValue(i + 1);
            }

            // Writing the advanced position back makes the next wallpaper continue from where this
            // one stopped.
            if (index != null)
            {
                wplister.CurSetIndex(index);
            }

            // 上から重ねる色
            if (prms.LastAlphaColorFlg)
            {
                // The overlay fill is drawn and recorded once over the whole virtual screen after
                // every screen's content, so it tints all of it.
                PictChMedia.PictWp_LastFill lastfill = new PictChMedia.PictWp_LastFill();
                lastfill.SetFillColor(prms.LastAlphaColorWP);
                lastfill.SetDestRect(vbounds.X, vbounds.Y, vbounds.Width, vbounds.Height);
                scrlist.AfterAdd(lastfill);
                drawwp.FillAlphaColor(g, vbounds, prms.LastAlphaColorWP);
            }

            // カレンダー
            if (prms.ShowCalenderFlg)
            {
                CalendarDrawer cal = new CalendarDrawer();
                cal.TextRenderingHint = prms.TextRenderingHint;
                cal.BaseFont = prms.BaseFont;
                cal.WeekFont = prms.WeekFont;
                cal.ColorDay = prms.ColorDay;
                cal.ColorSat = prms.ColorSat;
                cal.ColorHolyday = prms.ColorHolyday;
                cal.ColorOtherday = prms.ColorOtherday;
                cal.ColorShadow = prms.ColorShadow;
                cal.BgColorToday = prms.BgColorToday;
                cal.ColorTodayFrame = prms.ColorTodayFrame;
                // Both the target date and the current date come from GetNowDateTime, which is
                // read once for each.
                cal.TargetDate = prms.GetNowDateTime();
                cal.NowDate = prms.GetNowDateTime();
                cal.SetHolydays(prms.Holys);
                // The size is measured once and reused, since the same calendar is drawn on every
                // screen.
                Size calsize = cal.PrecalcDrawSize(g);
                for (int i = 0; i < screens.Length; i++)
                {
                    Rectangle area = prms.DrawToWorkingArea ? screens[i].WorkingArea : screens[i].Bounds;
                    // Each screen gets its own placement from the same relative rectangle,
                    // measured against that screen's area.
                    Point pos = CalcCalendarPos(prms.CalendarRect, area, calsize);
                    cal.Draw(g, pos.X, pos.Y);
                }
            }
            // Drawing through g ends here. The bitmap is saved only after this point.
            g.Dispose();

            // The characters are built before the lock is taken, so readers of the getters are not
            // held up while they are constructed.
            ListOfOneScreenPictChMap chmaps = BuildScreenPictChMaps(scrlist);

            string fname = Program.GetBmpTmpPathName();
            int result;
            lock (syncChgWP)
            {
                // The two results are published together. The file save and the wallpaper change
                // also run inside the lock, so another holder of syncChgWP cannot overlap them.
                mPictWpScreenList = scrlist;
                mListOfScreenPictChMap = chmaps;

                bmp.Save(fname, ImageFormat.Bmp);
                // 全スクリーンにまたがる1枚なので並べて表示
                result = SetWallpaper(fname, WallpaperLocation.Tile, vbounds.X, vbounds.Y);
            }
            // The wallpaper now comes from the saved file, so the in-memory bitmap is no longer
            // needed.
            bmp.Dispose();

            MsgBoxLog.SetCurProgressValue(screens.Length + 1);
            // A nonzero result is logged as normal completion and zero at error level. The caller
            // receives the same value.
            if (result != 0)
            {
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, IxsaNix.Properties.Resources.logChgWPEnd);
            }
            else
            {
                MsgBoxLog.ShowLine(MsgBoxLog.Level.ErrLog, IxsaNix.Properties.Resources.logChgWPStart);
            }
            return result;
        }

        /// <summary>
        /// 表示順の設定でリスト位置を1つ進める
        /// </summary>
        /// <param name="index">リスト位置(NumFiles設定済み)</param>
        /// <param name="order">WallParams.SelwpOrderType</param>
        /// <param name="rnd">乱数</param>
        internal static void StepIndex(WPListIndexState index, int order, Random rnd)
        {
            // Any order other than increment and decrement, such as random, jumps to an index
            // drawn uniformly from 0 to NumFiles-1. That index may be the current one.
            if (order == (int)WallParams.SelwpOrderType.Order_Increment)
            {
                index.Next();
            }
            else if (order == (int)WallParams.SelwpOrderType.Order_Decrement)
            {
                index.Prev();
            }
            else
            {
                index.MoveToIndex(rnd.Next(index.NumFiles));
            }
        }

        /// <summary>
        /// 次の画像を取得する。取得できないファイルは飛ばす(ランダムでも2つ目からはリスト順に1つずつ試す)
        /// </summary>
        /// <returns>画像、1つもなければnull</returns>
        private static Bitmap GetNextBitmap(IWPFileLister wplister, WPListIndexState index, int order, Random rnd)
        {
            // There are at most NumFiles attempts, so a list in which every file fails ends in
            // null instead of looping. In random order only the first step is random and later
            // steps advance by one. For example, with 5 files a failed random jump to 2 next tries
            // the position after 2 rather than drawing again.
            for (int i = 0; i < index.NumFiles; i++)
            {
                StepIndex(index, (i > 0 && order == (int)WallParams.SelwpOrderType.Order_Random) ? (int)WallParams.SelwpOrderType.Order_Increment : order, rnd);
                // A null image means the file could not be loaded, and the loop moves on to the
                // next position.
                Bitmap bmp = wplister.GetBitmap(index);
                if (bmp != null)
                {
                    return bmp;
                }
            }
            return null;
        }

        /// <summary>
        /// 表示方法(views, v2s, veffs)毎に描画するものを選ぶ
        /// </summary>
        /// <remarks>
        /// 「方法をランダムに選ぶ」ならWPCalcRandomRunsの選んだもの全部、
        /// そうでなければ有効なものから重みで1つ。
        /// </remarks>
        /// <param name="viewprms">表示エフェクトの設定</param>
        /// <param name="rnd">乱数</param>
        /// <returns>[0]views [1]v2s [2]veffs の名前</returns>
        internal static List<string>[] SelectRuns(WPViewParams viewprms, Random rnd)
        {
            // The order of this array fixes the order of the result, and therefore the drawing
            // order in ShowWallPaperMulti.
            string[] types = { WPViewParams.typeViews, WPViewParams.typeV2s, WPViewParams.typeEffs };
            List<string>[] res = new List<string>[types.Length];

            // The "vallrandom" run flag switches between taking every run that WPCalcRandomRuns
            // chose and a weighted draw of one run among the enabled ones.
            bool allrandom = viewprms.getEnableFlgOfRun("vallrandom");
            WPViewParams.WPRunWeightList runs = allrandom ? viewprms.WPCalcRandomRuns(rnd) : viewprms.WPCalcEnables();

            for (int t = 0; t < types.Length; t++)
            {
                res[t] = new List<string>();
                WPViewParams.RunWeightList wl = runs.getWeightList(types[t]);
                // A type without a weight list keeps an empty list, so nothing of that type is
                // drawn.
                if (wl == null)
                {
                    continue;
                }
                if (allrandom)
                {
                    for (int n = 0; n < wl.NumList(); n++)
                    {
                        res[t].Add(wl.GetRunWeight(n).name);
                    }
                }
                else
                {
                    // A value uniform in [0, mSumWeightDo) is passed to RoletteDo. A null result
                    // leaves this type's list empty.
                    WPViewParams.RunWeight rw = wl.RoletteDo((float)rnd.NextDouble() * wl.mSumWeightDo);
                    if (rw != null)
                    {
                        res[t].Add(rw.name);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// -max から max の角度
        /// </summary>
        private static float RandomAngle(Random rnd, float max)
        {
            // NextDouble lies in [0,1), so the result lies in [-max, max). With max 30, a draw of
            // 0.75 gives (1.5-1)*30 = 15 degrees.
            return (float)((rnd.NextDouble() * 2.0 - 1.0) * max);
        }

        /// <summary>
        /// 表示方法を1つ描画し、描画内容をリストに記録する
        /// </summary>
        private static void DrawRun(string name, DrawWallTarget tgt, PictChMedia.PictWpList pwlist,
            DrawWallPaper drawwp, DrawWallPaperParam drawprm, IWPBmpGetter getter, WPCallProgress progress, Random rnd)
        {
            // rect is in desktop coordinates, matching the translation set on g.
            Graphics g = tgt.g;
            Rectangle rect = tgt.g_destrect;
            Image img = tgt.srcimg;

            // Effect runs are picked by name prefix and do not need an image. They are recorded as
            // a no-picture entry carrying only the name.
            if (name.StartsWith("veff"))
            {
                ApplyEffect(name, tgt);
                pwlist.Add(new PictChMedia.PictWpNoPict(name));
                return;
            }
            // Every remaining run draws the source image, so without one nothing is drawn or
            // recorded.
            if (img == null)
            {
                return;
            }

            // Each case draws and then records, in its list entry, the random values it drew with.
            // A name matching no case draws and records nothing.
            switch (name)
            {
                case "viewcenter":
                    {
                        PictChMedia.PictWp_ViewCenter pw = new PictChMedia.PictWp_ViewCenter();
                        drawwp.drawImageCenter(g, rect, img, pw);
                        pwlist.Add(pw);
                    }
                    break;
                case "viewtile":
                    {
                        PictChMedia.PictWp_ViewTile pw = new PictChMedia.PictWp_ViewTile();
                        // Next(3) gives 0 to 2, so the division count is 2, 3 or 4, with an angle
                        // within ±30 degrees.
                        float divn = 2 + rnd.Next(3);
                        float angle = RandomAngle(rnd, 30.0f);
                        // A coin flip chooses horizontal or vertical tiling, and that direction is
                        // recorded alongside the division count and angle.
                        if (rnd.Next(2) == 0)
                        {
                            drawwp.drawImageTileH(g, rect, img, divn, angle, -1, getter, pw, progress);
                            pw.SetHorV(PictChMedia.PictWp_ViewTile.HorV_Horizontal);
                        }
                        else
                        {
                            drawwp.drawImageTileV(g, rect, img, divn, angle, -1, getter, pw, progress);
                            pw.SetHorV(PictChMedia.PictWp_ViewTile.HorV_Vertical);
                        }
                        pw.SetDivN(divn);
                        pw.SetAngle(angle);
                        pwlist.Add(pw);
                    }
                    break;
                case "viewfilm":
                    {
                        PictChMedia.PictWp_ViewFilm pw = new PictChMedia.PictWp_ViewFilm();
                        // The division count is 3, 4 or 5.
                        float divn = 3 + rnd.Next(3);
                        float angle = RandomAngle(rnd, 30.0f);
                        if (rnd.Next(2) == 0)
                        {
                            drawwp.drawImageFilm(g, rect, img, divn, angle, getter, pw, progress);
                            pw.SetHorV(PictChMedia.PictWp_ViewFilm.HorV_Horizontal);
                        }
                        else
                        {
                            drawwp.drawImageFilmV(g, rect, img, divn, angle, getter, pw, progress);
                            pw.SetHorV(PictChMedia.PictWp_ViewFilm.HorV_Vertical);
                        }
                        pw.SetDivN(divn);
                        pw.SetAngle(angle);
                        pwlist.Add(pw);
                    }
                    break;
                case "viewroundFade":
                    {
                        PictChMedia.PictWp_ViewRoundFade pw = new PictChMedia.PictWp_ViewRoundFade();
                        // The scale lies in [1.0, 1.5) and the angle within ±10 degrees.
                        float divn = 1.0f + (float)rnd.NextDouble() * 0.5f;
                        float angle = RandomAngle(rnd, 10.0f);
                        DrawWallPaperF1.drawImageRoundFade(g, rect, img, 0, 0, divn, angle, drawprm, pw);
                        pw.SetAngle(angle);
                        pwlist.Add(pw);
                    }
                    break;
                case "v2photo":
                    {
                        PictChMedia.PictWp_V2Photo pw = new PictChMedia.PictWp_V2Photo();
                        // The scale lies in [0.3, 0.6). The offset range is inclusive of both
                        // ends; for a 1920-pixel-wide area X is drawn from -480 to 480.
                        float magf = 0.3f + (float)rnd.NextDouble() * 0.3f;
                        Point ofs = new Point(rnd.Next(-rect.Width / 4, rect.Width / 4 + 1), rnd.Next(-rect.Height / 4, rect.Height / 4 + 1));
                        float angle = RandomAngle(rnd, 30.0f);
                        drawwp.drawImagePhotoCard(g, rect, img, magf, ofs, angle, pw);
                        pw.SetDivN(magf);
                        pw.SetOfsPos(ofs.X, ofs.Y);
                        pw.SetAngle(angle);
                        pwlist.Add(pw);
                    }
                    break;
                case "v2film":
                    {
                        PictChMedia.PictWp_V2Film pw = new PictChMedia.PictWp_V2Film();
                        // The offset moves only across the film strip: a horizontal strip gets
                        // only a Y offset and a vertical strip only an X offset.
                        float divn = 3 + rnd.Next(3);
                        float angle = RandomAngle(rnd, 30.0f);
                        Point ofs;
                        if (rnd.Next(2) == 0)
                        {
                            ofs = new Point(0, rnd.Next(-rect.Height / 4, rect.Height / 4 + 1));
                            drawwp.drawImageFilmLine(g, rect, img, ofs, divn, angle, getter, pw, progress);
                            pw.SetHorV(PictChMedia.PictWp_V2Film.HorV_Horizontal);
                        }
                        else
                        {
                            ofs = new Point(rnd.Next(-rect.Width / 4, rect.Width / 4 + 1), 0);
                            drawwp.drawImageFilmLineV(g, rect, img, ofs, divn, angle, getter, pw, progress);
                            pw.SetHorV(PictChMedia.PictWp_V2Film.HorV_Vertical);
                        }
                        pw.SetDivN(divn);
                        pw.SetOfsPos(ofs.X, ofs.Y);
                        pw.SetAngle(angle);
                        pwlist.Add(pw);
                    }
                    break;
                case "v2roundFade":
                    {
                        PictChMedia.PictWp_V2RoundFade pw = new PictChMedia.PictWp_V2RoundFade();
                        // The scale lies in [2.0, 3.5), with offsets of up to a quarter of the
                        // area each way.
                        float divn = 2.0f + (float)rnd.NextDouble() * 1.5f;
                        int ofsx = rnd.Next(-rect.Width / 4, rect.Width / 4 + 1);
                        int ofsy = rnd.Next(-rect.Height / 4, rect.Height / 4 + 1);
                        float angle = RandomAngle(rnd, 30.0f);
                        if (rnd.Next(2) == 0)
                        {
                            DrawWallPaperF1.drawImageRoundFadeH(g, rect, img, ofsx, ofsy, divn, angle, drawprm, pw);
                        }
                        else
                        {
                            DrawWallPaperF1.drawImageRoundFadeV(g, rect, img, ofsx, ofsy, divn, angle, drawprm, pw);
                        }
                        pw.SetDivN(divn);
                        pw.SetOfsPos(ofsx, ofsy);
                        pw.SetAngle(angle);
                        pwlist.Add(pw);
                    }
                    break;
            }
        }

        /// <summary>
        /// スクリーンの部分にエフェクトをかける(PictCh_VEffNoPictと同じ方法、32bppのみ)
        /// </summary>
        /// <param name="name">veffsharp, veffsmooth, veffemboss, veffgray, veffsepia</param>
        /// <param name="tgt">描画先(g_bmp の g_bmp_destrect の部分)</param>
        internal static void ApplyEffect(string name, DrawWallTarget tgt)
        {
            // The screen's part of the bitmap is locked and copied out as bytes, filtered in
            // place, and written back. g_bmp_destrect was clipped to the bitmap, so the locked
            // region lies inside it.
            BitmapLock.LockAndBytes lck = new BitmapLock.LockAndBytes();
            lck.SetBmp(tgt.g_bmp, tgt.g_bmp_destrect);
            lck.UseAsBytes();
            switch (name)
            {
                case "veffsharp":
                    // Sharpen and smooth also receive the temporary buffer from the lock; the
                    // other filters work without it.
                    EffectFilter.EffectSharp(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes(), lck.GetTmpBytes());
                    break;
                case "veffsmooth":
                    EffectFilter.EffectSmooth(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes(), lck.GetTmpBytes());
                    break;
                case "veffemboss":
                    EffectFilter.EffectEmboss(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes());
                    break;
                case "veffgray":
                    EffectFilter.EffectGrayScale(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes());
                    break;
                case "veffsepia":
                    EffectFilter.EffectSepia(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes());
                    break;
            }
            // The bytes are written back before Dispose releases the lock. An unknown name leaves
            // the bytes unchanged but still writes them back.
            lck.UseAsBmp();
            lck.Dispose();
        }

        /// <summary>
        /// カレンダーの描画位置を求める。矩形(スクリーン比)の位置コードの角に合わせ、はみ出せば収める
        /// </summary>
        /// <param name="prm">カレンダーの位置</param>
        /// <param name="area">スクリーンの描画領域</param>
        /// <param name="size">カレンダーの大きさ</param>
        /// <returns>描画位置(デスクトップ座標)</returns>
        internal static Point CalcCalendarPos(SelRectParam prm, Rectangle area, Size size)
        {
            // The rectangle is relative to the area's top-left, because only the area's width and
            // height are passed in.
            Rectangle rect = prm.GetRect(area.Width, area.Height);
            int x = rect.X;
            int y = rect.Y;
            // The right codes align the calendar's right edge with the rectangle's right edge, and
            // the bottom codes its bottom edge. Any other code keeps the rectangle's top-left.
            switch (prm.GetPosType())
            {
                case SelRectParam.PosCode.Code_RT:
                    x = rect.Right - size.Width;
                    break;
                case SelRectParam.PosCode.Code_LB:
                    y = rect.Bottom - size.Height;
                    break;
                case SelRectParam.PosCode.Code_RB:
                    x = rect.Right - size.Width;
                    y = rect.Bottom - size.Height;
                    break;
            }
            // 収まりきらない場合
            if (x + size.Width > area.Width)
            {
                // The right and bottom limits are applied before the left and top ones. A calendar
                // larger than the area is therefore pinned at 0 and overflows right or down.
                x = area.Width - size.Width;
            }
            if (y + size.Height > area.Height)
            {
                y = area.Height - size.Height;
            }
            if (x < 0)
            {
                x = 0;
            }
            if (y < 0)
            {
                y = 0;
            }
            // The result is converted back to desktop coordinates. For an area at
            // (1920,0,1920,1080), a rectangle (1500,800,400,200), size 300x250 and code RB, this
            // gives x=1600 and y=750, returned as (3520,750).
            return new Point(area.X + x, area.Y + y);
        }

        /// <summary>
        /// 描画内容からスクリーンセーバー用のキャラクタを作る
        /// </summary>
        /// <param name="scrlist">全スクリーンの描画内容</param>
        /// <returns>スクリーン毎のキャラクタ</returns>
        private static ListOfOneScreenPictChMap BuildScreenPictChMaps(PictChMedia.PictWpScreenList scrlist)
        {
            // The default creators are registered before the factory below creates anything.
            PictChFactory.SetupDefaultCreators();
            PictChFactory factory = new PictChFactory();

            ListOfOneScreenPictChMap res = new ListOfOneScreenPictChMap();
            foreach (PictChMedia.PictWpList pwlist in scrlist.ScreenList)
            {
                // Each screen gets its own environment with move and map-control rules entered, so
                // screens do not share rule state.
                PictChEnv env = new PictChEnv();
                PictChMoveFactory.EntryRules(env);
                PictChMapCtrlFactory.EntryRules(env);

                ScreenPictChMap map = new ScreenPictChMap();
                map.ScreenInfo.Set(pwlist.ScreenInfo);
                map.SetEnv(env);
                foreach (PictChMedia.PictWpData d in pwlist.DataList)
                {
                    // One child is created per recorded entry, in drawing order, followed by one
                    // screen character made from the same environment and map.
                    map.EntryChild(factory.Create(d));
                }
                map.EntryChild(factory.CreateScreenCh(env, map));

                OneScreenPictChMap one = new OneScreenPictChMap();
                one.SetScreen(map);
                // The first and last fills are shared data, but characters are created from them
                // again for each screen, so no screen shares these objects with another.
                one.SetAllScreenEnv(new PictChEnv());
                foreach (PictChMedia.PictWpData d in scrlist.FirstPictWpList.DataList)
                {
                    one.FirstListAdd(factory.Create(d));
                }
                foreach (PictChMedia.PictWpData d in scrlist.AfterPictWpList.DataList)
                {
                    one.AfterListAdd(factory.Create(d));
                }
                res.Screens.Add(one);
            }
            return res;
        }

        /// <summary>
        /// 進捗ダイアログへの進捗(スクリーン1つ分)
        /// </summary>
        private class ScreenProgress : WPCallProgress
        {
            public override void SetProgressValue(float val)
            {
                // The value is forwarded unchanged to the dialog, whose range was set to screens+1
                // in ShowWallPaperMulti.
                MsgBoxLog.SetCurProgressValue(val);
            }
        }

        /// <summary>
        /// エフェクト内で別の画像を使うための取得元。基準位置からのオフセットで取る(リストは一周する)
        /// </summary>
        private class InEffectBmpGetter : IWPBmpGetter
        {
            private IWPFileLister mLister;
            private WPListIndexState mBase;

            public InEffectBmpGetter(IWPFileLister lister, WPListIndexState index)
            {
                mLister = lister;
                // The index is cloned, so later steps of ShowWallPaperMulti's index do not move
                // this getter's base position.
                mBase = index.Clone();
            }

            public Bitmap GetNextBmp()
            {
                // The base never changes, so every call returns the image one position past the
                // base.
                return GetBmpInEffecter(1);
            }

            public void IncCurrentBmpUsed()
            {
            }

            public void BeginInEffecter()
            {
            }

            public Bitmap GetBmpInEffecter(int offset)
            {
                // With no files there is nothing to index, and the modulo below would divide by
                // zero.
                int numfiles = mBase.NumFiles;
                if (numfiles <= 0)
                {
                    return null;
                }
                WPListIndexState index = mBase.Clone();
                // The double modulo keeps negative offsets in range. With 5 files, base 1 and
                // offset -3: (-2 % 5) = -2, +5 = 3, % 5 = 3.
                index.MoveToIndex(((mBase.Index + offset) % numfiles + numfiles) % numfiles);
                return mLister.GetBitmap(index);
            }

            public void EndInEffecter()
            {
            }
        }
    }
}
