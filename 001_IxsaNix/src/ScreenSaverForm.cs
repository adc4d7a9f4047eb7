/*
 * Shows one monitor's animated scene in a borderless, topmost form used as a screen saver. Each
 * Paint starts a 50 ms Windows Forms timer. Each tick redraws the scene through an offscreen
 * bitmap, and only a non-negative redraw result lets the animation advance by the elapsed time.
 * Drawing and moving run under the same lock and share the cached per-screen map: the draw step
 * chooses that map and the move step reads it, so nothing moves until a draw has found valid data.
 * Clicks, key presses and mouse travel beyond 20 pixels close the saver outside preview mode. When
 * a screen has no data, a text message that jumps to a new random spot is drawn instead.
 */
using System;
using System.Timers;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using Timer = System.Windows.Forms.Timer;

using PictChMedia = IxsaNix.Character.PictChMedia;

namespace IxsaNix
{
    public partial class ScreenSaverForm : Form
    {
        /// <summary>
        /// Starts false; while true, input does not close the saver and Shown skips its one-second
        /// pause.
        /// </summary>
        bool IsPreviewMode = false;	//プレビューフラグ
        /// <summary>
        /// Index into Screen.AllScreens and into the per-screen lists returned by ChangeWallPaper;
        /// it must be a valid AllScreens index, or the indexing in Load and in the draw and move
        /// steps throws.
        /// </summary>
        int ScreenNumber;			//スクリーン番号
        /// <summary>
        /// The (MaxValue, MaxValue) pair is a sentinel meaning no mouse position has been recorded
        /// yet; the first MouseMove replaces it with the baseline position.
        /// </summary>
        Point OriginalLocation = new Point(int.MaxValue, int.MaxValue);

        //描画タイマー
        System.Windows.Forms.Timer mTimer = null;
        /// <summary>
        /// Time of the last animation step; BeginTimer resets it, and each move step replaces it
        /// after measuring the time elapsed since it.
        /// </summary>
        DateTime mTimerPrevTime;

        //----------------------
        int NoScreenPhase = 0;
        /// <summary>
        /// Time the fallback text was last placed; with NoScreenPhase (0 = choose a new spot, 1 =
        /// keep the spot) it makes the text jump every ten seconds.
        /// </summary>
        DateTime NoScreenTime;
        /// <summary>
        /// Top-left corner of the fallback text, kept between calls so the text stays put while the
        /// phase is 1.
        /// </summary>
        Point NoScreenPos = new Point(0, 0);
        /// <summary>
        /// Static, so every form instance draws random positions from one shared generator.
        /// </summary>
        static Random rnd = new Random();

        /// <summary>
        /// Serializes DrawScreenChara and MoveFrameChara, so a move step never runs while a frame
        /// is being rendered.
        /// </summary>
        object syncDrawChara = new object();

        /// <summary>
        /// Offscreen buffer reused across frames; DrawScreenChara creates it on first use and
        /// replaces it when the client size changes.
        /// </summary>
        Bitmap mPanelBmp = null;

        /// <summary>
        /// Map drawn by the latest successful draw; read and written through the accessors below
        /// under lockOnePictChMap, and null when no valid data was found.
        /// </summary>
        Character.OneScreenPictChMap mOneScreenPictChMap = null;
         /// <summary>
         /// Set while DrawScreenChara is working; RedrawScreen checks it and skips the frame,
         /// returning 0.
         /// </summary>
         bool flgDrawCharaDoing = false;

        object lockOnePictChMap = new object();

        /// <summary>
        /// With this constructor ScreenNumber stays 0, so the form covers the first screen in
        /// Screen.AllScreens.
        /// </summary>
        public ScreenSaverForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The bounds passed in are replaced in Load by the bounds of the screen at screenNumber.
        /// </summary>
        public ScreenSaverForm(Rectangle bounds, int screenNumber)
        {
            InitializeComponent();

            this.Bounds = bounds;
            this.ScreenNumber = screenNumber;
        }

        /// <summary>
        /// Fits the form to its screen, raises it above other windows and hides the mouse cursor
        /// before the first paint.
        /// </summary>
        private void ScreenSaverForm_Load(object sender, EventArgs e)
        {
            //form.BoundsをScreen.Boundsと同値にしないと、1画面目の
            //Load,Shownが遅くなる
            this.Bounds = System.Windows.Forms.Screen.AllScreens[this.ScreenNumber].Bounds;
            this.BringToFront();
            this.TopMost = true;

            //■■■マウスカーソルを消す
            System.Windows.Forms.Cursor.Hide();
        }
        /// <summary>
        /// Paints the black background at once, then blocks the UI thread for one second, so no
        /// paint or timer tick is handled during that second.
        /// </summary>
        private void ScreenSaverForm_Shown(object sender, EventArgs e)
        {
            if (!this.IsPreviewMode)
            {
                //画面ちらつき防止のため、起動して少しの間を空ける
                //起動後1秒間は暗転して何も描かれない
                this.Refresh();
                System.Threading.Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Called from every Paint. The timer is created and wired only once, but each call resets
        /// mTimerPrevTime, so after a repaint the elapsed time is measured again from that moment.
        /// </summary>
        private void BeginTimer()
        {
            if (mTimer == null)
            {
                mTimer = new System.Windows.Forms.Timer();
                // 50 ms gives at most about 20 frames per second; the ticks run on the UI thread.
                mTimer.Interval = 50;
                mTimer.Tick +=
                    new EventHandler(mTimer_Tick);
            }
            mTimerPrevTime = DateTime.Now;
            mTimer.Start();
        }
        /// <summary>
        /// A result of -1 (form disposed, no data for this screen, or a render failure) skips the
        /// move step; 0 (draw already in progress) and 1 (drawn) both let the animation advance.
        /// </summary>
        private void mTimer_Tick(object sender, EventArgs e)
        {
            int result = this.RedrawScreen();	//画面の再描画処理
            if (result >= 0)
            {
                this.MoveFrameChara();		//次の描画の処理
            }
        }

        /// <summary>
        /// A click ends the saver only outside preview mode.
        /// </summary>
        private void ScreenSaverForm_Click(object sender, EventArgs e)
        {
            if (!this.IsPreviewMode)
            {
                ScreenSaverProgram.CloseScreenSaver();
            }
        }
        /// <summary>
        /// Any key ends the saver only outside preview mode.
        /// </summary>
        private void ScreenSaverForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (!this.IsPreviewMode)
            {
                ScreenSaverProgram.CloseScreenSaver();
            }
        }
        /// <summary>
        /// The first move event only records the baseline; the saver closes once the pointer leaves
        /// a 20-pixel band around it on either axis.
        /// </summary>
        private void ScreenSaverForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.IsPreviewMode)
            {
                if ((OriginalLocation.X == Int32.MaxValue) & (OriginalLocation.Y == Int32.MaxValue))
                {
                    this.OriginalLocation = e.Location;
                }

                // Example: with a baseline of (100,100), a move to (121,100) closes the saver,
                // while (120,120) does not, because each axis must differ by more than 20.
                if (((Math.Abs(e.X - this.OriginalLocation.X) > 20)
                    | (Math.Abs(e.Y - this.OriginalLocation.Y) > 20)))
                {
                    ScreenSaverProgram.CloseScreenSaver();
                }
            }
        }
        /// <summary>
        /// Returns -1 when the form is disposed, 0 when a draw is already running, and otherwise
        /// DrawScreenChara's result; the Graphics from CreateGraphics is disposed on both drawing
        /// paths.
        /// </summary>
        private int RedrawScreen()
        {
            if (!this.IsDisposed)
            {
                Graphics g = this.CreateGraphics();
                Rectangle destrect = this.ClientRectangle;

                if( flgDrawCharaDoing)
                {
                    //すでに描画処理が動いている場合は何もしない
                    g.Dispose();
                    return 0;
                }
                else
                {
                    //■■描画処理(ここから)
                    int result = DrawScreenChara(g, destrect);
                    //■■描画処理(ここまで)

                    g.Dispose();
                    return result;
                }
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Fallback drawing for a screen without data. In phase 0 it picks a random spot where the
        /// whole text fits, clears the area and switches to phase 1. In phase 1 it redraws the text
        /// at the same spot until ten seconds have passed.
        /// </summary>
        private void DrawScreenNoData(Graphics g, Rectangle destrect)
        {
            //描画するテキスト
            string drawString = "No WallPapaer Data";
            //テキストを描画するフォント
            Font drawFont = new Font("", 24);

            if (NoScreenPhase == 0)
            {
                //描画するテキストの横幅、縦幅を得る
                SizeF sz = g.MeasureString(drawString, drawFont);
                // Largest X that keeps the text inside the area. Example: a width of 1920 and a
                // text width of 300 give 1620. The value is clamped to 0 when the text is wider
                // than the area.
                int dispMaxX = destrect.Width - (int)sz.Width;
                if (dispMaxX < 0)
                {
                    dispMaxX = 0;
                }
                int dispMaxY = destrect.Height - (int)sz.Height;
                if (dispMaxY < 0)
                {
                    dispMaxY = 0;
                }
                // NextDouble is below 1, so the offset stays below dispMaxX; when dispMaxX is 0
                // the text sits at the area's left edge.
                NoScreenPos.X = (int)(rnd.NextDouble() * dispMaxX) + destrect.X;
                NoScreenPos.Y = (int)(rnd.NextDouble() * dispMaxY) + destrect.Y;
                NoScreenPhase = 1;

                NoScreenTime = DateTime.Now;

                //描画クリア
                using (SolidBrush backBrush = new SolidBrush(this.BackColor))
                {
                    // The area is cleared only when the text moves, so the old copy is erased; in
                    // phase 1 the text is drawn over itself at the same spot.
                    g.FillRectangle(backBrush, destrect);
                }
            }
            else
            {
                //繰り返し
                double Sec = (DateTime.Now - NoScreenTime).TotalSeconds;
                // After more than ten seconds, the next call returns to phase 0 and places the
                // text at a new random spot.
                if (Sec > 10.0)
                {
                    NoScreenPhase = 0;
                }
            }
            using (SolidBrush foreBrush = new SolidBrush(this.ForeColor))
            {
                g.DrawString(drawString, drawFont, foreBrush, NoScreenPos);
            }
            drawFont.Dispose();
            return;
        }

        /// <summary>
        /// Painting only (re)starts the timer; frames are drawn by the timer ticks.
        /// </summary>
        private void ScreenSaverForm_Paint(object sender, PaintEventArgs e)
        {
            this.BeginTimer();
        }


        /// <summary>
        /// Checks that the wallpaper data has an entry for this screen and that the entry was built
        /// for this monitor's current bounds; otherwise draws the fallback text and returns -1.
        /// </summary>
        private int DrawScreenPictChMedia(Graphics g, Rectangle destrect)
        {
            Screen myscreen = System.Windows.Forms.Screen.AllScreens[this.ScreenNumber];
            PictChMedia.PictWpScreenList pchscreens = ChangeWallPaper.GetPictWpScreenList();
            // A count at or below ScreenNumber means there is no entry for this screen.
            if (pchscreens == null || pchscreens.ScreenList.Count <= this.ScreenNumber)
            {
                this.DrawScreenNoData(g, destrect);
                return -1;
            }
            PictChMedia.PictWpList pwlist = pchscreens.ScreenList[this.ScreenNumber];

            // If the bounds differ, the data describes a different monitor layout, so it is not
            // drawn.
            if (pwlist == null || !myscreen.Bounds.Equals(pwlist.ScreenInfo.Bounds))
            {
                this.DrawScreenNoData(g, destrect);
                return -1;
            }
            return this.DrawScreenPwlist(g, destrect, pwlist, pchscreens);
        }
        /// <summary>
        /// Composes one frame into a temporary bitmap in three passes: the first list's fill
        /// entries, then this screen's effects in list order (later entries on top), then the after
        /// list's fill entries. It then copies the bitmap to panel_g at the clip origin and returns
        /// 1.
        /// </summary>
        private int DrawScreenPwlist(Graphics panel_g, System.Drawing.Rectangle panel_cliprect, PictChMedia.PictWpList pwlist, PictChMedia.PictWpScreenList pchscreens)
        {
            // The bitmap has the size of the clip and takes its resolution from panel_g.
            Bitmap tgtbmp = new Bitmap(panel_cliprect.Width, panel_cliprect.Height, panel_g);
            Graphics g = Graphics.FromImage(tgtbmp);
            Rectangle tgtclip = new Rectangle(0, 0, tgtbmp.Width, tgtbmp.Height);

            g.InterpolationMode = InterpolationMode.Bilinear;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // Bounds enclosing the whole screen set; the DestRect values of the effects are read
            // as positions within it.
            Rectangle parentbounds = pchscreens.Bounds;

            Rectangle scr_bounds = pwlist.ScreenInfo.Bounds;
            // ScreenBoundMode 0 uses the full screen bounds; any other value uses the working
            // area. The offset on the next line makes the chosen area relative to the screen's own
            // origin.
            Rectangle scr_wkarea = 0 == pchscreens.ScreenBoundMode ? pwlist.ScreenInfo.Bounds : pwlist.ScreenInfo.WorkingArea;
            scr_wkarea.Offset(-scr_bounds.X, -scr_bounds.Y);

            //スクリーン座標を出力画像の座標に変換する
            Rectangle parentbase = scr_bounds;
            // parentbase is this screen's position inside the parent bounds, and destclip is
            // shifted back by that amount. Example: parent X=-1920 and screen X=0 give
            // parentbase.X=1920 and destclip.X=-1920, so a DestRect at X=1920 lands at 0 in the
            // bitmap.
            parentbase.Offset(-parentbounds.X, -parentbounds.Y);

            Rectangle destclip = tgtclip;
            destclip.Offset(-parentbase.X, -parentbase.Y);

            // The area in bitmap coordinates, since tgtclip starts at (0,0); its center is the
            // rotation center for the tile and film effects.
            Rectangle offsetbase = scr_wkarea;
            offsetbase.Offset(tgtclip.X, tgtclip.Y);

            //初期化
            for (int i = 0; i < pchscreens.FirstPictWpList.DataList.Count; i++)
            {
                // Only firstfill entries act in this pass. FillColorMode 0 clears to the system
                // desktop color, other modes clear to FillColor, and a later entry overwrites an
                // earlier one.
                PictChMedia.PictWpData pwdata = pchscreens.FirstPictWpList.DataList[i];
                if (pwdata != null)
                {
                    if (pwdata.EffectName == "firstfill")
                    {
                        PictChMedia.PictWp_FirstFill pict = pwdata as PictChMedia.PictWp_FirstFill;
                        if (pict != null)
                        {
                            if (pict.FillColorMode == 0)
                            {
                                g.Clear(SystemColors.Desktop);
                            }
                            else
                            {
                                g.Clear(pict.FillColor);
                            }
                        }
                    }
                }
            }


            // Effects are drawn in DataList order, so later entries cover earlier ones.
            for (int i = 0; i < pwlist.DataList.Count; i++)
            {
                PictChMedia.PictWpData pwdata = pwlist.DataList[i];
                if (pwdata != null)
                {
                    if (pwdata.EffectName == "viewcenter")
                    {
                        PictChMedia.PictWp_ViewCenter pict = pwdata as PictChMedia.PictWp_ViewCenter;
                        if (pict != null)
                        {
                            Rectangle datarect;
                            Bitmap bmp = pict.GetBmp(out datarect);
                            if (bmp != null)
                            {
                                float a = pict.Angle;
                                System.Drawing.RectangleF dr = pict.DestRect;
                                dr.Offset(destclip.X, destclip.Y);
                                System.Drawing.Drawing2D.Matrix bkup_m = g.Transform;

                                // Rotation is about the rectangle's center. The transform moves
                                // the origin to the center and rotates, and the rectangle is
                                // shifted so its center sits at that origin. Example: dr
                                // (100,100,200,100) has center (200,150) and becomes
                                // (-100,-50,200,100).
                                if (a != 0.0f)
                                {

                                    float fx = dr.X + dr.Width / 2.0f;
                                    float fy = dr.Y + dr.Height / 2.0f;

                                    g.TranslateTransform(fx, fy);
                                    g.RotateTransform(a);

                                    dr.Offset(-fx, -fy);
                                }
                                // Draws the datarect part of the bitmap, scaled into dr.
                                g.DrawImage(bmp,
                                    dr,
                                    new System.Drawing.RectangleF(datarect.X, datarect.Y, datarect.Width, datarect.Height),
                                    GraphicsUnit.Pixel);

                                // Restores the saved transform so the next entry is not rotated.
                                g.Transform = bkup_m;
                            }
                        }
                    }
                    else if (pwdata.EffectName == "viewroundFade")
                    {
                        PictChMedia.PictWp_ViewRoundFade pict = pwdata as PictChMedia.PictWp_ViewRoundFade;
                        if (pict != null)
                        {
                            Rectangle datarect;
                            Bitmap bmp = pict.GetBmp(out datarect);
                            if (bmp != null)
                            {
                                float a = pict.Angle;
                                System.Drawing.RectangleF dr = pict.DestRect;
                                dr.Offset(destclip.X, destclip.Y);
                                System.Drawing.Drawing2D.Matrix bkup_m = g.Transform;

                                if (a != 0.0f)
                                {

                                    float fx = dr.X + dr.Width / 2.0f;
                                    float fy = dr.Y + dr.Height / 2.0f;

                                    g.TranslateTransform(fx, fy);
                                    g.RotateTransform(a);

                                    dr.Offset(-fx, -fy);
                                }
                                g.DrawImage(bmp,
                                    dr,
                                    new System.Drawing.RectangleF(datarect.X, datarect.Y, datarect.Width, datarect.Height),
                                    GraphicsUnit.Pixel);

                                g.Transform = bkup_m;
                            }
                        }
                    }
                    else if (pwdata.EffectName == "v2photo")
                    {
                        // Same rotate-and-draw steps as viewcenter, except that the interpolation
                        // and pixel-offset modes are also saved and restored around the draw.
                        PictChMedia.PictWp_V2Photo pict = pwdata as PictChMedia.PictWp_V2Photo;
                        if (pict != null)
                        {
                            Rectangle datarect;
                            Bitmap bmp = pict.GetBmp(out datarect);
                            float a = pict.Angle;
                            if (bmp != null)
                            {
                                System.Drawing.Drawing2D.Matrix old_m = g.Transform;

                                System.Drawing.Drawing2D.InterpolationMode old_im = g.InterpolationMode;
                                g.InterpolationMode = InterpolationMode.Bilinear;

                                System.Drawing.Drawing2D.PixelOffsetMode old_pom = g.PixelOffsetMode;
                                g.PixelOffsetMode = PixelOffsetMode.HighQuality;


                                System.Drawing.RectangleF dr = pict.DestRect;
                                dr.Offset(destclip.X, destclip.Y);
                                if (a != 0.0f)
                                {
                                    float fx = dr.X + dr.Width / 2.0f;
                                    float fy = dr.Y + dr.Height / 2.0f;

                                    g.TranslateTransform(fx, fy);
                                    g.RotateTransform(a);

                                    dr.Offset(-fx, -fy);
                                }
                                g.DrawImage(bmp,
                                  dr,
                                  new System.Drawing.RectangleF(datarect.X, datarect.Y, datarect.Width, datarect.Height),
                                  GraphicsUnit.Pixel);

                                g.PixelOffsetMode = old_pom;
                                g.InterpolationMode = old_im;
                                g.Transform = old_m;
                            }
                        }
                    }
                    else if (pwdata.EffectName == "v2roundFade")
                    {
                        // Same steps as v2photo, with the same save and restore of transform,
                        // interpolation and pixel-offset modes.
                        PictChMedia.PictWp_V2RoundFade pict = pwdata as PictChMedia.PictWp_V2RoundFade;
                        if (pict != null)
                        {
                            Rectangle datarect;
                            Bitmap bmp = pict.GetBmp(out datarect);
                            if (bmp != null)
                            {
                                float a = pict.Angle;
                                System.Drawing.Drawing2D.Matrix old_m = g.Transform;
                                System.Drawing.Drawing2D.InterpolationMode old_im = g.InterpolationMode;
                                g.InterpolationMode = InterpolationMode.Bilinear;

                                System.Drawing.Drawing2D.PixelOffsetMode old_pom = g.PixelOffsetMode;
                                g.PixelOffsetMode = PixelOffsetMode.HighQuality;


                                System.Drawing.RectangleF dr = pict.DestRect;
                                dr.Offset(destclip.X, destclip.Y);
                                if (a != 0.0f)
                                {

                                    float fx = dr.X + dr.Width / 2.0f;
                                    float fy = dr.Y + dr.Height / 2.0f;

                                    g.TranslateTransform(fx, fy);
                                    g.RotateTransform(a);

                                    dr.Offset(-fx, -fy);
                                }
                                g.DrawImage(bmp,
                                    dr,
                                    new System.Drawing.RectangleF(datarect.X, datarect.Y, datarect.Width, datarect.Height),
                                    GraphicsUnit.Pixel);

                                g.PixelOffsetMode = old_pom;
                                g.InterpolationMode = old_im;
                                g.Transform = old_m;
                            }
                        }
                    }
                    else if (pwdata.EffectName == "viewtile")
                    {
                        PictChMedia.PictWp_ViewTile pict = pwdata as PictChMedia.PictWp_ViewTile;
                        if (pict != null)
                        {
                            // The halves are integer divisions done before conversion to float;
                            // example: a width of 1921 gives a half of 960.
                            float cx = offsetbase.X + offsetbase.Width / 2;
                            float cy = offsetbase.Y + offsetbase.Height / 2;

                            int NX = pict.SubPictNX;
                            int NY = pict.SubPictNY;

                            float a = pict.Angle;
                            Matrix prev = g.Transform;

                            // After this transform, each tile's DestRect is measured from the
                            // rotation center, and the whole grid turns by the effect's angle.
                            g.TranslateTransform(cx, cy);
                            g.RotateTransform(a);
                            for (int y = 0; y < NY; y++)
                            {
                                for (int x = 0; x < NX; x++)
                                {
                                    PictChMedia.PictInfo pictinfo = pict.GetSubPictInfo(x, y);
                                    if (pictinfo != null)
                                    {
                                        if (pictinfo.Bmp != null)
                                        {
                                            RectangleF srcRectF = new RectangleF(
                                                pictinfo.SrcRect.X, pictinfo.SrcRect.Y, pictinfo.SrcRect.Width, pictinfo.SrcRect.Height);
                                            g.DrawImage(pictinfo.Bmp,
                                                pictinfo.DestRect,
                                                srcRectF,
                                                GraphicsUnit.Pixel);
                                        }
                                    }
                                }
                            }
                            g.Transform = prev;
                        }
                    }
                    else if (pwdata.EffectName == "viewfilm")
                    {
                        PictChMedia.PictWp_ViewFilm pict = pwdata as PictChMedia.PictWp_ViewFilm;
                        if (pict != null)
                        {
                            float cx = offsetbase.X + offsetbase.Width / 2;
                            float cy = offsetbase.Y + offsetbase.Height / 2;

                            int NX = pict.SubPictNX;
                            int NY = pict.SubPictNY;

                            float a = pict.Angle;
                            Matrix prev = g.Transform;

                            g.TranslateTransform(cx, cy);
                            g.RotateTransform(a);

                            // The film strip lines are drawn first, then the sub-pictures on top
                            // of them, all under the same rotation.
                            for (int lineCount = pict.FilmLineCount, j = 0; j < lineCount; j++)
                            {
                                PictChMedia.PictInfo pictinfo = pict.GetFilmPictInfo(j);
                                if (pictinfo != null)
                                {
                                    if (pictinfo.Bmp != null)
                                    {
                                        RectangleF pictinfo_f = new RectangleF(
                                            pictinfo.SrcRect.X, pictinfo.SrcRect.Y, pictinfo.SrcRect.Width, pictinfo.SrcRect.Height);
                                        g.DrawImage(pictinfo.Bmp,
                                            pictinfo.DestRect,
                                            pictinfo_f,
                                            GraphicsUnit.Pixel);
                                    }
                                }
                            }

                            for (int y = 0; y < NY; y++)
                            {
                                for (int x = 0; x < NX; x++)
                                {
                                    PictChMedia.PictInfo pictinfo = pict.GetSubPictInfo(x, y);
                                    if (pictinfo != null)
                                    {
                                        if (pictinfo.Bmp != null)
                                        {
                                            RectangleF pictinfo_f = new RectangleF(
                                                pictinfo.SrcRect.X, pictinfo.SrcRect.Y, pictinfo.SrcRect.Width, pictinfo.SrcRect.Height);
                                            g.DrawImage(pictinfo.Bmp,
                                                pictinfo.DestRect,
                                                pictinfo_f,
                                                GraphicsUnit.Pixel);
                                        }
                                    }
                                }
                            }
                            g.Transform = prev;
                        }
                    }
                    else if (pwdata.EffectName == "v2film")
                    {
                        // Draws one film image, then SubPictNum sub-pictures on top of it, rotated
                        // about the area's center.
                        PictChMedia.PictWp_V2Film pict = pwdata as PictChMedia.PictWp_V2Film;
                        if (pict != null)
                        {
                            float cx = offsetbase.X + offsetbase.Width / 2;
                            float cy = offsetbase.Y + offsetbase.Height / 2;

                            int subpict_num = pict.SubPictNum;
                            float a = pict.Angle;


                            Matrix prev = g.Transform;

                            g.TranslateTransform(cx, cy);
                            g.RotateTransform(a);

                            {
                                PictChMedia.PictInfo pictinfo = pict.GetFilmPictInfo();
                                if (pictinfo != null)
                                {
                                    if (pictinfo.Bmp != null)
                                    {
                                        RectangleF pictinfo_f = new RectangleF(
                                            pictinfo.SrcRect.X, pictinfo.SrcRect.Y, pictinfo.SrcRect.Width, pictinfo.SrcRect.Height);
                                        g.DrawImage(pictinfo.Bmp,
                                            pictinfo.DestRect,
                                            pictinfo_f,
                                            GraphicsUnit.Pixel);
                                    }
                                }
                            }

                            for (int j = 0; j < subpict_num; j++)
                            {
                                PictChMedia.PictInfo pictinfo = pict.GetSubPictInfo(j);

                                if (pictinfo != null)
                                {
                                    if (pictinfo.Bmp != null)
                                    {
                                        RectangleF pictinfo_f = new RectangleF(
                                            pictinfo.SrcRect.X, pictinfo.SrcRect.Y, pictinfo.SrcRect.Width, pictinfo.SrcRect.Height);
                                        g.DrawImage(pictinfo.Bmp,
                                            pictinfo.DestRect,
                                            pictinfo_f,
                                            GraphicsUnit.Pixel);
                                    }
                                }
                            }
                            g.Transform = prev;
                        }
                    }
                }
            }
            //最後の描画
            for (int i = 0; i < pchscreens.AfterPictWpList.DataList.Count; i++)
            {
                PictChMedia.PictWpData pwdata = pchscreens.AfterPictWpList.DataList[i];
                if (pwdata != null)
                {
                    // lastfill fills the whole bitmap with FillColor after every effect, so what
                    // shows through depends on that color's alpha.
                    if (pwdata.EffectName == "lastfill")
                    {
                        PictChMedia.PictWp_LastFill pict = pwdata as PictChMedia.PictWp_LastFill;
                        if (pict != null)
                        {
                            g.FillRectangle(new SolidBrush(pict.FillColor), tgtclip);
                        }
                    }
                }
            }

            // The bitmap's Graphics is released before the bitmap is drawn onto the panel and
            // disposed.
            g.Dispose(); g = null;

            panel_g.DrawImage(tgtbmp, new Point(panel_cliprect.X, panel_cliprect.Y));
            tgtbmp.Dispose(); tgtbmp = null;
            return 1;
        }


        /// <summary>
        /// Advances the angle of every known effect by the time since the previous step; it
        /// validates the data in the same way as DrawScreenPictChMedia and returns quietly when it
        /// does not match.
        /// </summary>
        private void MoveFramePictChMedia()
        {
            //■■アニメーション処理
            Screen myscreen = System.Windows.Forms.Screen.AllScreens[this.ScreenNumber];

            PictChMedia.PictWpScreenList pchscreens = ChangeWallPaper.GetPictWpScreenList();
            if (pchscreens == null || pchscreens.ScreenList.Count <= this.ScreenNumber)
            {
                return;
            }
            PictChMedia.PictWpList pwlist = pchscreens.ScreenList[this.ScreenNumber];

            if (pwlist == null || !myscreen.Bounds.Equals(pwlist.ScreenInfo.Bounds))
            {
                return;
            }
            DateTime timenow = DateTime.Now;
            // Shares mTimerPrevTime with MoveFrameChara and BeginTimer, so any of them resets the
            // elapsed-time base.
            TimeSpan tsStart = timenow - this.mTimerPrevTime;
            this.mTimerPrevTime = timenow;

            float timecnt = (float)tsStart.TotalMilliseconds;
            // Caps one step at 1000 ms so a stall does not make a large jump.
            if (timecnt > 1000.0f)
            {
                timecnt = 1000.0f;
            }
            for (int i = 0; i < pwlist.DataList.Count; i++)
            {
                PictChMedia.PictWpData pwdata = pwlist.DataList[i];
                if (pwdata != null)
                {

                    if (
                       (pwdata.EffectName == "v2photo")
                        || (pwdata.EffectName == "viewtile")
                        || (pwdata.EffectName == "viewfilm")
                        || (pwdata.EffectName == "v2film")
                        || (pwdata.EffectName == "viewcenter")
                        || (pwdata.EffectName == "viewroundFade")
                        || (pwdata.EffectName == "v2roundFade")
                        )
                    {
                        // Entries at even indexes turn one way and entries at odd indexes the
                        // other. The rate is 360/72000 degrees per ms, which is 5 degrees per
                        // second or one turn in 72 seconds; example: 50 ms adds 0.25 degrees.
                        // Crossing ±180 wraps the angle by 360.
                        if ((i % 2) == 0)
                        {
                            float ang_n = pwdata.Angle + ((360.0f / 72000) * timecnt);
                            if (ang_n > 180.0f)
                            {
                                ang_n -= 360.0f;
                            }
                            pwdata.Angle = ang_n;
                        }
                        else
                        {
                            float ang_n = pwdata.Angle - ((360.0f / 72000) * timecnt);
                            if (ang_n < -180.0f)
                            {
                                ang_n += 360.0f;
                            }
                            pwdata.Angle = ang_n;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the cached map and clears the field under the lock.
        /// </summary>
        private  void DisposeOneScreenPictChMap()
        {
            lock(lockOnePictChMap)
            {
                if (mOneScreenPictChMap != null)
                {
                    mOneScreenPictChMap.Dispose();
                    mOneScreenPictChMap = null;
                }
            }
        }
        /// <summary>
        /// Replaces the cached map without disposing the previous one.
        /// </summary>
        private void SetOneScreenPictChMap(Character.OneScreenPictChMap map)
        {
            lock(lockOnePictChMap)
            {
                mOneScreenPictChMap = map;
            }
        }

        /// <summary>
        /// Reads the field under the lock and returns the value, which may be null.
        /// </summary>
        private  Character.OneScreenPictChMap GetOneScreenPictChMap()
        {
            Character.OneScreenPictChMap map = null;
            lock(lockOnePictChMap)
            {
                map = mOneScreenPictChMap;
            }
            return map;
        }

        /// <summary>
        /// Renders one frame for this screen into mPanelBmp under syncDrawChara, then copies it to
        /// g. It runs the map's first list, the screen pass and the after list, each as
        /// RenderBegin, RenderMain, RenderEnd. Missing data draws the fallback text and returns -1,
        /// a failed RenderBegin requests shutdown and returns -1, and success returns 1.
        /// </summary>
        private int DrawScreenChara(Graphics g, Rectangle destrect)
        {
            try
            {
                lock (syncDrawChara)
                {
                    flgDrawCharaDoing = true;

                    //キャラクターマップリストの取得
                    Character.ListOfOneScreenPictChMap charamaplist
                        = ChangeWallPaper.GetListOfScreenPictChMap();

                    // With no entry for this screen, clearing the cached map makes MoveFrameChara
                    // return early until valid data appears.
                    if (charamaplist == null || charamaplist.Screens.Count <= this.ScreenNumber)
                    {
                        this.SetOneScreenPictChMap(null);
                        this.DrawScreenNoData(g, destrect);
                        this.flgDrawCharaDoing = false;
                        return -1;
                    }
                    Screen myscreen = System.Windows.Forms.Screen.AllScreens[this.ScreenNumber];
                    {
                        Character.OneScreenPictChMap map = charamaplist.Screens[this.ScreenNumber];

                        // Accepts the map only if it has a screen whose bounds still equal this
                        // monitor's bounds.
                        if (map == null || (map.Screen == null || !myscreen.Bounds.Equals(map.Screen.ScreenInfo.Bounds)))
                        {
                            this.SetOneScreenPictChMap(null);
                            this.DrawScreenNoData(g, destrect);
                            this.flgDrawCharaDoing = false;
                            return -1;
                        }
                        // When a different map object arrives, the previous one is disposed before
                        // the new one is cached, and TopMost is set again, since the exception
                        // handler below clears it.
                        if (map != this.GetOneScreenPictChMap())
                        {
                            //スクリーン変更
                            this.DisposeOneScreenPictChMap();

                            if (!this.TopMost)
                            {
                                //描画使用トップにしたい・・・・だめかな
                                this.TopMost = true;
                            }
                        }
                        this.SetOneScreenPictChMap(map);

                        // Allocates the buffer on first use or when the client size no longer
                        // matches it.
                        if ((mPanelBmp == null) || ((mPanelBmp.Width != destrect.Width) || (mPanelBmp.Height != destrect.Height)))
                        {
                            mPanelBmp = new Bitmap(destrect.Width, destrect.Height);
                        }
                        Graphics panelg = Graphics.FromImage(mPanelBmp);
                        panelg.InterpolationMode = InterpolationMode.Bilinear;
                        panelg.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        Rectangle panelclip = new Rectangle(0, 0, mPanelBmp.Width, mPanelBmp.Height);
                        // Saves the clip and transform so they can be restored after the screen
                        // pass, leaving the after list to draw unclipped in panel coordinates.
                        Region bkupregion = panelg.Clip;
                        Matrix bkupmat = panelg.Transform;

                        Character.PictChEnv env = map.Env;
                        env.TgtGraphics = panelg;
                        env.TgtRect = destrect;
                        // One lock-and-bytes wrapper over mPanelBmp serves all three passes; on
                        // each exit path it gets UseAsBmp and then Dispose before panelg is
                        // disposed.
                        BitmapLock.LockAndBytes bmpLockAndBytes = new BitmapLock.LockAndBytes();
                        bmpLockAndBytes.SetBmp(this.mPanelBmp, panelclip);

                        env.BmpLockAndBytes = bmpLockAndBytes;
                        //最初の描画
                        if (map.FirstList.RenderBegin(env) < 0)
                        {
                            MsgBoxLog.DebugSaveLog(DateTime.Now.ToString() + " Error Sort at screenmap.FirstList.RenderBegin" + Environment.NewLine, true);

                            //エラーが発生したら、スクリーンセーバを終了する
                            ScreenSaverProgram.CloseScreenSaver();

                            bmpLockAndBytes.UseAsBmp();
                            bmpLockAndBytes.Dispose();
                            panelg.Dispose();
                            return -1;
                        }
                        map.FirstList.RenderMain(env);
                        map.FirstList.RenderEnd(env);

                        //スクリーン表示
                        Character.ScreenPictChMap screen = map.Screen;
                        //スクリーン位置に描画したものを取っておく
                        Rectangle screenbounds = screen.ScreenInfo.Bounds;

                        // Shifts drawing so the screen's own coordinates land at the panel origin.
                        // Example: screen bounds at X=1920 give offx=-1920, so content drawn at
                        // x=1920 appears at x=0.
                        int offx = panelclip.X - screenbounds.X;
                        int offy = panelclip.Y - screenbounds.Y;
                        if (offx != 0 || offy != 0)
                        {
                            panelg.TranslateTransform(offx, offy);
                        }
                        // Set after the translation, so the clip is read in the same screen
                        // coordinates and limits the screen pass to this screen's bounds.
                        panelg.Clip = new Region(screenbounds);
                        Character.PictChEnv screenenv = screen.Env();
                        screenenv.TgtGraphics = panelg;
                        screenenv.TgtRect = screenbounds;
                        screenenv.BmpLockAndBytes = bmpLockAndBytes;

                        if (screen.RenderBegin(screenenv) < 0)
                        {
                            MsgBoxLog.DebugSaveLog(DateTime.Now.ToString() + " Error Sort at screenmap.Screen.RenderBegin screen " + screen.ScreenInfo.IndexScreen
                                + Environment.NewLine, true);

                            //エラーが発生したら、スクリーンセーバを終了する
                            ScreenSaverProgram.CloseScreenSaver();

                            bmpLockAndBytes.UseAsBmp();
                            bmpLockAndBytes.Dispose();
                            panelg.Dispose();
                            return -1;
                        }
                        screen.RenderMain(screenenv);
                        screen.RenderEnd(screenenv);

                        // Restores the state saved before the screen pass.
                        panelg.Clip = bkupregion;
                        panelg.Transform = bkupmat;


                        //最後の描画
                        if (map.AfterList.RenderBegin(env) < 0)
                        {
                            MsgBoxLog.DebugSaveLog(DateTime.Now.ToString() + " Error Sort at screenmap.AfterList.RenderBegin" + Environment.NewLine, true);
                            //エラーが発生したら、スクリーンセーバを終了する
                            ScreenSaverProgram.CloseScreenSaver();

                            bmpLockAndBytes.UseAsBmp();
                            bmpLockAndBytes.Dispose();
                            panelg.Dispose();
                            return -1;
                        }
                        map.AfterList.RenderMain(env);
                        map.AfterList.RenderEnd(env);


                        // Releases the bitmap wrapper and detaches it and panelg from both
                        // environments before the buffer is drawn, so the environments keep no
                        // reference to disposed objects.
                        bmpLockAndBytes.UseAsBmp();
                        bmpLockAndBytes.Dispose();

                        screenenv.BmpLockAndBytes = null;
                        env.BmpLockAndBytes = null;

                        screenenv.TgtGraphics = null;
                        env.TgtGraphics = null;
                        panelg.Dispose();

                        // The buffer has the same size as destrect, so the copy is pixel for pixel
                        // at destrect's position.
                        g.DrawImage(mPanelBmp, destrect, panelclip, GraphicsUnit.Pixel);

                        flgDrawCharaDoing = false;
                        return 1;
                    }
                }
            }
            catch (Exception)
            {
                // On any exception the form drops TopMost and clears the busy flag, then rethrows.
                TopMost = false;
                flgDrawCharaDoing = false;
                throw;
            }
        }
        /// <summary>
        /// Advances the cached map by one step under the same lock as drawing. The steps run in the
        /// same order as rendering (first list, screen, after list), each as MoveBegin, MoveMain,
        /// MoveEnd, with the current time set in both environments.
        /// </summary>
        private void MoveFrameChara()
        {
            lock (syncDrawChara)
            {
                //■■アニメーション処理
                Screen myscreen = System.Windows.Forms.Screen.AllScreens[this.ScreenNumber];

                // The map comes from the last draw, so it is null when that draw found no valid
                // data, and the step is skipped.
                Character.OneScreenPictChMap map = this.GetOneScreenPictChMap();
                if (map == null)
                {
                    return;
                }

                // Skips the step if the monitor's bounds changed after the map was drawn.
                Rectangle screenbounds = map.Screen.ScreenInfo.Bounds;

                if (!myscreen.Bounds.Equals(screenbounds))
                {
                    return;
                }
                DateTime timenow = DateTime.Now;
                TimeSpan tsStart = timenow - this.mTimerPrevTime;
                // The time base is reset here too, so the next step measures from now.
                this.mTimerPrevTime = timenow;

                float timecnt = (float)tsStart.TotalMilliseconds;
                // Converts the elapsed time to seconds and clamps it to the range 0 to 1;
                // examples: 50 ms gives 0.05, and a 3-second stall gives 1.
                timecnt /= 1000.0f; //ファイルの記述とあわせる

                if (timecnt < 0.0f)
                {
                    timecnt = 0.0f;
                } 
                else if (timecnt > 1.000f) {
                    timecnt = 1.000f;
                }

                Rectangle cliprect = screenbounds;

                Character.PictChEnv env = map.Env;
                env.TgtRect = cliprect;
                // Both environments receive the same timenow, so all three lists see one clock
                // value per step.
                env.SetNowTimeByDateTime(timenow);

                //最初
                map.FirstList.MoveBegin(env);
                map.FirstList.MoveMain(env);
                map.FirstList.MoveEnd(env);

                //スクリーン
                Character.PictChEnv screenenv = map.Screen.Env();
                screenenv.TgtRect = cliprect;
                screenenv.SetNowTimeByDateTime(timenow);
                map.Screen.MoveBegin(screenenv);
                map.Screen.MoveMain(screenenv);
                map.Screen.MoveEnd(screenenv);
                //最後
                map.AfterList.MoveBegin(env);
                map.AfterList.MoveMain(env);
                map.AfterList.MoveEnd(env);
            }
        }

        /// <summary>
        /// Stops the timer so no further ticks draw or move. It drops the buffer reference and
        /// clears the cached map; clearing through SetOneScreenPictChMap does not dispose the map.
        /// </summary>
        private void ScreenSaverForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            //描画タイマーの停止
            if (mTimer != null)
            {
                mTimer.Stop();
            }
            if (mPanelBmp != null)
            {
                mPanelBmp = null;
            }
            this.SetOneScreenPictChMap(null);
        }

    }
}
