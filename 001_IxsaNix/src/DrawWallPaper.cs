/*
 * Draws one source image onto a GDI+ Graphics as wallpaper in several layouts: a single centered
 * fit; a grid or a single line of cells laid over dark strips stamped with rows of key-color
 * boxes; a grid of framed tiles; and a photo card on a white mat with a drop shadow. Each public
 * draw method saves the clip, quality modes and transform, clips to destrect, moves the origin to
 * the rectangle's center and rotates, draws, then restores what it saved. FilmTmpVals and
 * TileTmpVals work out cell sizes and how many cells are needed on each side of the center.
 * FilmTmpObjs holds the prebuilt strip bitmap and brushes and draws each cell. When an
 * IWPBmpGetter is passed, each cell can take its own image; when a PictWp_* object is passed, each
 * drawn part is also rendered to a bitmap of its own and handed over with its rectangle.
 */
using static IxsaNix.Character.PictChMedia;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace IxsaNix
{
    class DrawWallPaper
    {
        /// <summary>
        /// Applied to the target Graphics by the film, tile and unrendered photo-card paths. There
        /// is no setter, so it stays HighQuality.
        /// </summary>
        private SmoothingMode mSmoothingMode = SmoothingMode.HighQuality;
        /// <summary>
        /// Opaque dark gray that FilmTmpObjs.Setup puts in flmbrush to fill the whole strip bitmap
        /// before the boxes are stamped on it.
        /// </summary>
        private Color ColorFilm = Color.FromArgb(255,70,70,70);
        /// <summary>
        /// Color of the boxes stamped along each film strip. It is also passed to
        /// BmpAlpha.SetAlphaBmp as that call's color argument.
        /// </summary>
        private Color ColorFilmKey = Color.White;
        /// <summary>
        /// Strip opacity as a fraction. SetupDrawFilmBmpH and SetupDrawFilmBmpV pass (int)(0.8 ×
        /// 255) = 204 to BmpAlpha.SetAlphaBmp.
        /// </summary>
        private float FilmAlphaF = 0.8f;

        /// <summary>
        /// Interpolation used for the main draws and for the per-cell bitmaps. Until
        /// SetInterpolation is called it holds the enum's zero value, InterpolationMode.Default.
        /// </summary>
        InterpolationMode mInterpolation;
        public void SetInterpolation(InterpolationMode val)
        {
            mInterpolation = val;
        }

        /// <summary>
        /// Pixel offset used alongside mInterpolation. Until SetPixelOffsetMode is called it holds
        /// PixelOffsetMode.Default, the enum's zero value.
        /// </summary>
        PixelOffsetMode mPixelOffsetMode;
        public void SetPixelOffsetMode(PixelOffsetMode mode)
        {
            mPixelOffsetMode = mode;
        }

        public InterpolationMode Interpolation
        {
            get { return mInterpolation; }
        }

        public PixelOffsetMode PixelOffsetMode
        {
            get { return mPixelOffsetMode; }
        }

        /// <summary>
        /// The brush lives only for this one fill. With a col alpha below 255 and the default
        /// SourceOver compositing, the fill blends over what is already drawn.
        /// </summary>
        public void FillAlphaColor(Graphics g, Rectangle rect, Color col)
        {
            using (SolidBrush xbrush = new SolidBrush(col)) g.FillRectangle(xbrush, rect);
        }

        /// <summary>
        /// Scales img to fit inside destrect with its aspect ratio kept and centers it, leaving
        /// equal bands on the spare axis. A null img draws nothing. With pictwp, the scaled picture
        /// is first rendered into its own bitmap, which is both drawn and handed to pictwp together
        /// with its rectangle.
        /// </summary>
        public void drawImageCenter(Graphics g, Rectangle destrect, Image img, PictWp_ViewCenter pictwp = null)
        {
            if (img == null)
                return;

            double xd;
            // The two width-to-height ratios decide which side limits the scale. For example, a
            // 400×200 image gives 2, and a 300×300 rectangle gives 1.
            double xrateimg = (double)img.Width / (double)img.Height;
            double xraterect = (double)destrect.Width / (double)destrect.Height;

            // If the image is as tall as or relatively taller than the rectangle, height sets the
            // scale; otherwise width does. Tracing 400×200 into 300×300: 2 > 1, so xd = 300/400 =
            // 0.75, giving a 300×150 picture with offsets xx = 0 and xy = 75.
            if (xrateimg <= xraterect)
                xd = (double)destrect.Height / (double)img.Height;
            else
                xd = (double)destrect.Width / (double)img.Width;
            // The casts truncate, so the picture can come out up to a pixel short of the rectangle
            // on the limiting side.
            int xw = (int)(xd * img.Width);
            int xh = (int)(xd * img.Height);
            int xx = (destrect.Width - xw) / 2;
            int xy = (destrect.Height - xh) / 2;
            Rectangle xr = new Rectangle(destrect.X + xx, destrect.Y + xy, xw, xh);
            // The caller's modes are saved here and written back at the end, whichever branch
            // runs.
            InterpolationMode xi = g.InterpolationMode;
            PixelOffsetMode xp = g.PixelOffsetMode;

            if (pictwp != null)
            {
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw center rect {0},{1},{2},{3} pictwp", xr.X, xr.Y, xr.Width, xr.Height);

                // The bitmap is exactly the scaled size and takes g's resolution. Translating by
                // -xr makes the draw at xr land at the bitmap's origin, so the bitmap holds only
                // the scaled picture, produced with this class's quality settings.
                Bitmap xb = new Bitmap(xw,xh,g);
                Graphics xg = Graphics.FromImage(xb);
                xg.InterpolationMode = mInterpolation;
                xg.PixelOffsetMode = mPixelOffsetMode;
                xg.SmoothingMode = mSmoothingMode;
                xg.TranslateTransform(-xr.X, -xr.Y);
                xg.DrawImage(img, xr);
                // Only the bitmap's Graphics is released. xb stays alive because it is drawn below
                // and passed to pictwp.
                xg.Dispose();
                xg = null;

                // 保存情報を作る
                pictwp.SetDestRect(xr.X, xr.Y, xr.Width, xr.Height);
                // pictwp receives the destination rectangle in g's coordinates and the bitmap
                // covering its full size. This method does not dispose xb.
                pictwp.SetBmp(xb, new Rectangle(0, 0, xb.Width, xb.Height));

                // xb is drawn at its own size. Bilinear only has to copy pixels here, because the
                // scaling with mInterpolation already happened when the bitmap was made.
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.PixelOffsetMode = mPixelOffsetMode;
                g.DrawImage(xb, xr);
            }
            else
            {
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw center rect {0},{1},{2},{3}", xr.X, xr.Y, xr.Width, xr.Height);

                g.InterpolationMode = mInterpolation;
                g.PixelOffsetMode = mPixelOffsetMode;
                g.DrawImage(img, xr);
            }

            // Only the two modes are restored. This method never changes g's clip, smoothing or
            // transform.
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
        }

        /// <summary>
        /// Lays (2·ndx+1) × (2·ndy+1) copies of img in a grid centered on destrect and rotated by
        /// rotateF degrees. Each row sits on one film strip, and divN sets how many rows fill
        /// destrect's height. Cells may take images from wpgetter, progress is reported once per
        /// cell, and with pictwp every strip and cell is recorded as a bitmap plus rectangle.
        /// </summary>
        public void drawImageFilm(Graphics g, Rectangle destrect, Image img, float divN = 4, float rotateF = 0,
            IWPBmpGetter wpgetter = null, PictWp_ViewFilm pictwp = null, WPCallProgress callprogress = null)
        {
            if (img == null)
                return;

            var xprm = new FilmTmpVals();
            // The geometry is driven by destrect's height and the image's aspect ratio. See
            // FilmTmpVals.SetupH for a traced example.
            xprm.SetupH(destrect, img.Width, img.Height, divN, FilmTmpVals.FilmType.NormalFilm);

            var xtmp = new FilmTmpObjs();
            xtmp.Setup(this, xprm);
            // This must follow Setup, because the strip is filled with flmbrush, which Setup
            // creates.
            xtmp.SetupDrawFilmBmpH(this, xprm);

            // The cell count is used for pictwp sizing and as the progress denominator. For
            // example, ndx = ndy = 5 gives an 11×11 grid and xped = 121.
            int xline_n = xprm.ndx * 2 + 1;
            int xline_n2 = xprm.ndy * 2 + 1;
            int xped = xline_n * xline_n2;

            if (pictwp != null)
            {
                // pictwp is told the grid size, the zero-based index of the center cell (ndx,
                // ndy), one film line per row, and the unrotated destination rectangle.
                pictwp.SetSubPictNum(xline_n, xline_n2);
                pictwp.SetSubPictCenterIndex(xprm.ndx, xprm.ndy);
                pictwp.SetFilmLineCount(xline_n2);
                pictwp.SetDestRect(destrect.X, destrect.Y, destrect.Width, destrect.Height);
            }

            // クリッピングを
            Region xclipsave = g.Clip;
            // The clip is read before the transform changes and set to the unrotated destrect. It
            // is restored only after endTransform, so the saved region is reapplied under the same
            // transform it was read under.
            Region xclipregion = new Region(destrect);
            g.Clip = xclipregion;

            // draw
            InterpolationMode xi = g.InterpolationMode;
            g.InterpolationMode = mInterpolation;

            PixelOffsetMode xp = g.PixelOffsetMode;
            g.PixelOffsetMode = mPixelOffsetMode;

            SmoothingMode xs = g.SmoothingMode;
            g.SmoothingMode = mSmoothingMode;

            // From here on, coordinates are relative to destrect's center and rotated. Grid cell
            // (0,0) is centered on the destination.
            xtmp.setupTransform(g, destrect, rotateF);

            if (wpgetter != null)
            {
                // BeginInEffecter is called once before any GetBmpInEffecter call of this draw,
                // and EndInEffecter once after the last one.
                wpgetter.BeginInEffecter();
            }

            int xctr = 0;

            // Rows form the outer loop. Each row draws its strip first and then its cells, so the
            // pictures sit on top of the strip.
            for (int xy = -xprm.ndy; xy <= xprm.ndy; xy++)
            {
                // Passing idx = -ndx puts the strip's left edge at the leftmost cell, and its
                // width flmw spans all 2·ndx+1 cells. The last argument is the zero-based row
                // index that pictwp stores the strip under.
                xtmp.DrawFilmH(g, xprm, 0, 0, -xprm.ndx, xy, pictwp, xy + xprm.ndy);

                for (int xx = -xprm.ndx; xx <= xprm.ndx; xx++)
                {
                    Image ximg;
                    if (wpgetter != null)
                    {
                        // The getter is asked by a flat index built by
                        // WPBmpGetterFuncs.index_offset from the cell offset and the grid size. A
                        // null answer falls back to img.
                        int xndx = WPBmpGetterFuncs.index_offset(xx, xy, xprm.ndx * 2 + 1, xprm.ndy * 2 + 1);
                        ximg = wpgetter.GetBmpInEffecter(xndx);
                        if (ximg == null)
                            ximg = img;
                    }
                    else
                        ximg = img;

                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw film {0},{1}", xx, xy);
                    // The two trailing values are zero-based grid indexes. With ndx = 5, xx runs
                    // from -5 to 5 and ix from 0 to 10.
                    xtmp.DrawImageH(g, ximg, xprm, 0, 0, xx, xy, pictwp, xx + xprm.ndx, xy + xprm.ndy);

                    xctr++;
                    if (callprogress != null)
                    {
                        // Progress moves linearly from StartValue and reaches StartValue + DDValue
                        // on the last cell. With 121 cells, after 60 cells it is StartValue +
                        // DDValue·60/121.
                        float xval = callprogress.DDValue * xctr / xped + callprogress.StartValue;
                        callprogress.SetProgressValue(xval);
                    }


                    // Images from the getter are disposed as soon as their cell is drawn, while
                    // the caller's img never is. In the pictwp path, DrawImageH has already drawn
                    // the picture into a separate bitmap.
                    if (ximg != img && ximg != null)
                    {
                        ximg.Dispose();
                        ximg = null;
                    }
                }
            }

            if (wpgetter != null)
            {
                wpgetter.EndInEffecter();
            }


            // In this horizontal layout the inset pair is (0, dch × 0.06), because SetupH sets
            // flmddcw to 0.
            if (pictwp != null)
                pictwp.CalcSubWrapRect((float)xprm.flmddcw, (float)xprm.flmddch);

            // The transform is put back before the modes and clip, matching the order they were
            // changed in.
            xtmp.endTransform(g);

            // 後始末
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
            g.SmoothingMode = xs;

            g.Clip = xclipsave;

            // When pictwp is given, DrawFilmH has handed flmbmp to it through SetFilmBmp, so the
            // bitmap is kept. Otherwise it is disposed here. This has to happen before
            // xtmp.Dispose, which clears the flmbmp reference.
            if (pictwp == null)
                xtmp.flmbmp.Dispose();
            xtmp.Dispose();
        }

        /// <summary>
        /// Draws a single row of 4·ndx+1 cells on one long strip through destrect's center, rotated
        /// by rotateF and shifted by ofspos. Images for cells can come from wpgetter, and with
        /// pictwp the strip and each cell are recorded by line index.
        /// </summary>
        public void drawImageFilmLine(Graphics g, Rectangle destrect, Image img, Point ofspos,
            float divN = 4, float rotateF = 0,
            IWPBmpGetter wpgetter = null, PictWp_V2Film pictwp = null,
            WPCallProgress callprogress = null)
        {
            if (img == null)
                return;

            var xprm = new FilmTmpVals();
            // LineFilm makes the strip span 4·ndx+1 cells instead of 2·ndx+1.
            xprm.SetupH(destrect, img.Width, img.Height, divN, FilmTmpVals.FilmType.LineFilm);

            var xtmp = new FilmTmpObjs();
            xtmp.Setup(this, xprm);
            xtmp.SetupDrawFilmBmpH(this, xprm);

            // The row is twice as long each way as the grid variant's. With ndx = 5 that is 21
            // cells, and the center index is 10.
            int xline_n = xprm.ndx * 4 + 1;
            int xped = xline_n;

            int xline_mid;

            if (pictwp != null)
            {
                // Only computed when pictwp is given, since it is only used to tell pictwp which
                // line is the middle one.
                xline_mid = xprm.ndx * 2;

                pictwp.SetSubPictNum(xline_n);
                pictwp.SetSubPictCenterIndex(xline_mid);
                pictwp.SetDestRect(destrect.X, destrect.Y, destrect.Width, destrect.Height);
            }

            // クリッピングを
            Region xclipsave = g.Clip;
            Region xclipregion = new Region(destrect);
            g.Clip = xclipregion;

            // draw
            InterpolationMode xi = g.InterpolationMode;
            g.InterpolationMode = mInterpolation;

            PixelOffsetMode xp = g.PixelOffsetMode;
            g.PixelOffsetMode = mPixelOffsetMode;

            SmoothingMode xs = g.SmoothingMode;
            g.SmoothingMode = mSmoothingMode;

            xtmp.setupTransform(g, destrect, rotateF);

            if (wpgetter != null)
            {
                wpgetter.BeginInEffecter();
            }


            int xctr = 0;

            int xy = 0;

            // The strip is drawn once for the whole row, starting at cell -2·ndx. ofspos is added
            // after the rotation, so it moves the row along the rotated axes.
            xtmp.DrawFilmH_Line(g, xprm,
                ofspos.X, ofspos.Y, -xprm.ndx * 2, xy, 
                pictwp, 0);

            for (int xx = -xprm.ndx * 2; xx <= xprm.ndx * 2; xx++)
            {
                Image ximg;
                if (wpgetter != null)
                {
                    // Unlike the grid methods, the signed offset itself is passed as the getter
                    // index, running from -2·ndx to 2·ndx.
                    int xndx = xx;
                    ximg = wpgetter.GetBmpInEffecter(xndx);

                    if (ximg == null)
                        ximg = img;
                }
                else
                    ximg = img;

                MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug,
                    "draw film {0},{1}", xx, xy);

                // The last argument shifts the offset to a zero-based line index, 0 to 4·ndx,
                // under which pictwp stores the cell.
                xtmp.DrawImageH_Line(g, ximg, xprm,
                    ofspos.X, ofspos.Y, xx, xy, 
                    pictwp, xx + xprm.ndx * 2);

                xctr++;
                if (callprogress != null)
                {
                    float xval = callprogress.DDValue * xctr / xped + callprogress.StartValue;
                    callprogress.SetProgressValue(xval);
                }

                if (ximg != img && ximg != null)
                {
                    ximg.Dispose();
                    ximg = null;
                }
            }

            if (wpgetter != null)
            {
                wpgetter.EndInEffecter();
            }

            xtmp.endTransform(g);

            // 後始末
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
            g.SmoothingMode = xs;

            g.Clip = xclipsave;

            if (pictwp == null)
                xtmp.flmbmp.Dispose();
            xtmp.Dispose();
        }

        /// <summary>
        /// Grid variant with vertical strips. divN sets how many columns fill destrect's width,
        /// each column sits on one strip, and the whole grid is rotated by rotateF about destrect's
        /// center.
        /// </summary>
        public void drawImageFilmV(Graphics g, Rectangle destrect, Image img, 
            float divN = 4, float rotateF = 0,
            IWPBmpGetter wpgetter = null, PictWp_ViewFilm pictwp = null, WPCallProgress callprogress = null)
        {
            if (img == null)
                return;

            var xprm = new FilmTmpVals();
            // SetupV derives the cell from destrect's width and makes the strip a narrow, tall
            // bitmap. See FilmTmpVals.SetupV.
            xprm.SetupV(destrect, img.Width, img.Height, divN, FilmTmpVals.FilmType.NormalFilm);

            var xtmp = new FilmTmpObjs();
            xtmp.Setup(this, xprm);
            xtmp.SetupDrawFilmBmpV(this, xprm);

            // Same cell count as drawImageFilm, but here the number of film lines is the column
            // count xline_n.
            int xline_n = xprm.ndx * 2 + 1;
            int xline_n2 = xprm.ndy * 2 + 1;
            int xped = xline_n * xline_n2;

            if (pictwp != null)
            {
                pictwp.SetSubPictNum(xline_n, xline_n2);
                pictwp.SetSubPictCenterIndex(xprm.ndx, xprm.ndy);
                pictwp.SetFilmLineCount(xline_n);
                pictwp.SetDestRect(destrect.X, destrect.Y, destrect.Width, destrect.Height);
            }

            // クリッピングを
            Region xclipsave = g.Clip;
            Region xclipregion = new Region(destrect);
            g.Clip = xclipregion;

            // draw
            InterpolationMode xi = g.InterpolationMode;
            g.InterpolationMode = mInterpolation;

            PixelOffsetMode xp = g.PixelOffsetMode;
            g.PixelOffsetMode = mPixelOffsetMode;

            SmoothingMode xs = g.SmoothingMode;
            g.SmoothingMode = mSmoothingMode;

            xtmp.setupTransform(g, destrect, rotateF);

            if (wpgetter != null)
            {
                wpgetter.BeginInEffecter();
            }

            int xctr = 0;

            // Columns form the outer loop. Each column draws its strip before its cells, so the
            // pictures sit on top of it.
            for (int xx = -xprm.ndx; xx <= xprm.ndx; xx++)
            {
                // DrawFilmH is reused. With idx = xx and idy = -ndy, the vertical strip's top edge
                // sits at the topmost cell, and its height spans all 2·ndy+1 cells. The last
                // argument is the zero-based column index.
                xtmp.DrawFilmH(g, xprm, 0, 0, xx, -xprm.ndy, pictwp, xx + xprm.ndx);

                for (int xy = -xprm.ndy; xy <= xprm.ndy; xy++)
                {
                    Image ximg;
                    if (wpgetter != null)
                    {
                        // Compared with drawImageFilm, the row offset and column offset are passed
                        // in swapped positions, with the two sizes swapped to match.
                        int xndx = WPBmpGetterFuncs.index_offset(xy, xx, xprm.ndy * 2 + 1, xprm.ndx * 2 + 1);
                        ximg = wpgetter.GetBmpInEffecter(xndx);

                        if (ximg == null)
                            ximg = img;
                    }
                    else
                        ximg = img;

                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw film {0},{1}", xx, xy);
                    // The pictwp indexes stay (column, row) as in the horizontal grid, even though
                    // the loop order is reversed.
                    xtmp.DrawImageH(g, ximg, xprm, 0, 0, xx, xy, pictwp, xx + xprm.ndx, xy + xprm.ndy);
                    xctr++;
                    if (callprogress != null)
                    {
                        float xval = callprogress.DDValue * xctr / xped + callprogress.StartValue;
                        callprogress.SetProgressValue(xval);
                    }


                    if (ximg != img && ximg != null)
                    {
                        ximg.Dispose();
                        ximg = null;
                    }
                }
            }

            if (wpgetter != null)
            {
                wpgetter.EndInEffecter();
            }

            // This vertical layout passes 0 and 0 for the inset pair.
            if (pictwp != null)
                pictwp.CalcSubWrapRect(0, 0);

            xtmp.endTransform(g);

            // 後始末
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
            g.SmoothingMode = xs;

            g.Clip = xclipsave;
            if (pictwp == null)
                xtmp.flmbmp.Dispose();
            xtmp.Dispose();
        }

        /// <summary>
        /// Single-column counterpart of drawImageFilmLine. It draws 4·ndy+1 cells stacked on one
        /// long vertical strip through destrect's center, rotated by rotateF and shifted by ofspos.
        /// </summary>
        public void drawImageFilmLineV(Graphics g, Rectangle destrect, Image img, Point ofspos,
            float divN = 4, float rotateF = 0f,
            IWPBmpGetter wpgetter = null, PictWp_V2Film pictwp = null,
            WPCallProgress callprogress = null)
        {
            if (img == null)
                return;

            var xprm = new FilmTmpVals();
            // SetupV with LineFilm makes the strip span 4·ndy+1 cell heights.
            xprm.SetupV(destrect, img.Width, img.Height, divN, FilmTmpVals.FilmType.LineFilm);

            var xtmp = new FilmTmpObjs();
            xtmp.Setup(this, xprm);
            xtmp.SetupDrawFilmBmpV(this, xprm);

            // With ndy = 3 there are 13 cells, and the middle line index is 6.
            int xline_n = xprm.ndy * 4 + 1;
            int xped = xline_n;

            int xline_mid;

            if (pictwp != null)
            {
                xline_mid = xprm.ndy * 2;

                pictwp.SetSubPictNum(xline_n);
                pictwp.SetSubPictCenterIndex(xline_mid);
                pictwp.SetDestRect(destrect.X, destrect.Y, destrect.Width, destrect.Height);
            }

            // クリッピングを
            Region xclipsave = g.Clip;
            Region xclipregion = new Region(destrect);
            g.Clip = xclipregion;

            // draw
            InterpolationMode xi = g.InterpolationMode;
            g.InterpolationMode = mInterpolation;

            PixelOffsetMode xp = g.PixelOffsetMode;
            g.PixelOffsetMode = mPixelOffsetMode;

            SmoothingMode xs = g.SmoothingMode;
            g.SmoothingMode = mSmoothingMode;

            xtmp.setupTransform(g, destrect, rotateF);

            if (wpgetter != null)
            {
                wpgetter.BeginInEffecter();
            }


            int xctr = 0;

            int xx = 0;

            // The strip is drawn once, starting at cell -2·ndy, with ofspos applied in rotated
            // coordinates.
            xtmp.DrawFilmH_Line(g, xprm,
                ofspos.X, ofspos.Y, xx, -xprm.ndy * 2,
                pictwp, 0);

            for (int xy = -xprm.ndy * 2; xy <= xprm.ndy * 2; xy++)
            {
                Image ximg;
                if (wpgetter != null)
                {
                    // The signed offset from -2·ndy to 2·ndy is passed as the getter index.
                    int xndx = xy;
                    ximg = wpgetter.GetBmpInEffecter(xndx);

                    if (ximg == null)
                        ximg = img;
                }
                else
                    ximg = img;

                MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug,
                    "draw film {0},{1}", xx, xy);

                xtmp.DrawImageH_Line(g, ximg, xprm,
                    ofspos.X, ofspos.Y, xx, xy,
                    pictwp, xy + xprm.ndy * 2);

                xctr++;
                if (callprogress != null)
                {
                    float xval = callprogress.DDValue * xctr / xped + callprogress.StartValue;
                    callprogress.SetProgressValue(xval);
                }

                if (ximg != img && ximg != null)
                {
                    ximg.Dispose();
                    ximg = null;
                }
            }

            if (wpgetter != null)
            {
                wpgetter.EndInEffecter();
            }

            xtmp.endTransform(g);

            // 後始末
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
            g.SmoothingMode = xs;

            g.Clip = xclipsave;

            if (pictwp == null)
                xtmp.flmbmp.Dispose();
            xtmp.Dispose();
        }

        /// <summary>
        /// Draws img as a card: fitted inside destrect scaled by magF, centered on destrect's
        /// center plus ofspos, rotated by angleF degrees. It sits on a white mat with a
        /// half-transparent black shadow. Without pictwp it draws straight to g under destrect's
        /// clip. With pictwp it renders the card into a transparent bitmap, draws that rotated, and
        /// hands it over.
        /// </summary>
        public void drawImagePhotoCard(Graphics g, Rectangle destrect, Image img, 
            float magF, Point ofspos, float angleF, 
            PictWp_V2Photo pictwp = null)
        {
            if (img == null)
                return;

            int tatetate = 0;

            // The box the picture must fit in. For a 1920×1080 destrect and magF 0.5 it is
            // 960×540.
            float xw1 = destrect.Width * magF;
            float xh1 = destrect.Height * magF;

            float xw, xh;
            if (tatetate == 0)
            {
                // 横画面の右半分なら後ろに名刺などを隠す。
                // 横画面への適用なら上下を削除して画面幅に合わせる。

                float xd1 = (float)img.Width / (float)img.Height;
                // The ratios choose the limiting side, as in drawImageCenter. A 400×300 image
                // gives 1.333 against the box's 1.778.
                float xd2 = xw1 / xh1;

                // Continuing the example: 1.333 ≤ 1.778, so height limits it, with xrate = 540/300
                // = 1.8, giving a 720×540 picture.
                float xrate;
                if (xd1 <= xd2)
                {
                    xrate = xh1 / img.Height;
                }
                else
                {
                    xrate = xw1 / img.Width;
                }

                // Float sizes are kept so the card is positioned without integer truncation.
                xw = (float)(xrate * img.Width);
                xh = (float)(xrate * img.Height);
            }
            else
            {
                // 横向き画像は全体にめいっぱい表示

                float xxd1 = xh1 / img.Height * img.Width;
                if (xxd1 < xw1)
                {
                    xw = xw1;
                    xh = xw1 / img.Width * img.Height;
                }
                else
                {
                    xw = xxd1;
                    xh = xh1;
                }

            }

            // The picture is centered on the local origin. In the example its top-left is (-360,
            // -270).
            float xl = (float)(-xw * 0.5f);
            float xt = (float)(-xh * 0.5f);

            float xw2 = (float)xw;
            float xh2 = (float)xh;

            // xborder offsets the shadow by 1% of destrect's smaller side, and xdd makes the mat
            // 10% of the picture's smaller side. In the example, xborder = min(19.2, 10.8) = 10.8
            // and xdd = min(72, 54) = 54.
            float xborder = (float)Math.Min(destrect.Width * 0.01f, destrect.Height * 0.01f);
            float xdd = (float)Math.Min(xw * 0.1f, xh * 0.1f);

            //ハミ出た部分は切れるので余白を作る。
            float xl_ex = xl - xdd;
            // The mat's top-left is pushed out by xdd on each side. In the example it is (-414,
            // -324).
            float xt_ex = xt - xdd;

            // The mat is the picture grown by xdd on both sides. In the example it is 828×648.
            float xw2_ex = xw2 + xdd * 2;
            float xh2_ex = xh2 + xdd * 2;


            // Direct path. Clip and quality modes are set here only, and all of them are restored
            // before the return.
            if (pictwp == null)
            {
                Region xsaveclip = g.Clip;
                Region xclipregion = new Region(destrect);
                g.Clip = xclipregion;

                // draw
                InterpolationMode xi = g.InterpolationMode;
                g.InterpolationMode = mInterpolation;

                PixelOffsetMode xp = g.PixelOffsetMode;
                g.PixelOffsetMode = mPixelOffsetMode;

                SmoothingMode xs = g.SmoothingMode;
                g.SmoothingMode = mSmoothingMode;

                // Translating to the card center before rotating makes the card spin about its own
                // center instead of destrect's corner.
                Matrix xsavmat = g.Transform;
                g.TranslateTransform(
                    destrect.X + destrect.Width * 0.5f + ofspos.X,
                    destrect.Y + destrect.Height * 0.5f + ofspos.Y
                    );
                g.RotateTransform(angleF);

                // Drawing order sets the layering: shadow first, offset down-right by xborder;
                // then the white mat over it; then the picture.
                using (SolidBrush xbrush = new SolidBrush(Color.FromArgb(128,0,0,0))) g.FillRectangle(xbrush,
                        new RectangleF(xl_ex + xborder, xt_ex + xborder, xw2_ex, xh2_ex));
                using (SolidBrush xbrush = new SolidBrush(Color.White)) g.FillRectangle(xbrush,
                        new RectangleF(xl_ex, xt_ex, xw2_ex, xh2_ex));

                MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw photo card ofs {0},{1} sz {2},{3}",
                    ofspos.X + xl, ofspos.Y + xt, xw2, xh2);

                // The picture is drawn at its float rectangle, so it stays centered on the mat
                // even when the sizes are fractional.
                g.DrawImage(img, new RectangleF(xl, xt, xw2, xh2));
                // The transform is restored first, so the clip saved before it was changed is
                // reapplied under the same transform.
                g.Transform = xsavmat;
                
                // 後始末
                g.InterpolationMode = xi;
                g.PixelOffsetMode = xp;
                g.SmoothingMode = xs;

                g.Clip = xsaveclip;

                return;
            }

            // 移動/回転/拡大
            // アンチエイリアスがかかる回転をさせるための準備。

            // 画像はすべて切れないように透明枠を後で削ってつくる。

            int xww = (int)Math.Round(xw2_ex + xborder);
            // The bitmap must hold the mat plus the shadow's offset so nothing is cut. In the
            // example that is round(838.8) × round(658.8) = 839×659.
            int xhh = (int)Math.Round(xh2_ex + xborder);
            // 32-bit ARGB cleared to fully transparent, so only the card and shadow are opaque and
            // the corners stay see-through once rotated.
            Bitmap xb1 = new Bitmap(xww, xhh, PixelFormat.Format32bppArgb);
            Graphics xg1 = Graphics.FromImage(xb1);
            xg1.InterpolationMode = mInterpolation;
            xg1.Clear(Color.FromArgb(0, 0, 0, 0));
            // Shifting by the mat's offset puts the mat's top-left at the bitmap's origin. The
            // same local coordinates as the direct path can then be reused.
            xg1.TranslateTransform(-xl_ex, -xt_ex);
            using (SolidBrush xbrush = new SolidBrush(Color.FromArgb(128, 0, 0, 0))) xg1.FillRectangle(xbrush,
                new RectangleF(xl_ex + xborder, xt_ex + xborder, xw2_ex, xh2_ex));
            using (SolidBrush xbrush = new SolidBrush(Color.White)) xg1.FillRectangle(xbrush,
                    new RectangleF(xl_ex, xt_ex, xw2_ex, xh2_ex));
            xg1.DrawImage(img, new RectangleF(xl, xt, xw2, xh2));
            xg1.Dispose();
            xg1 = null;

            // Integer division halves the width and height, so odd sizes lose half a pixel here.
            float xx1 = destrect.X + destrect.Width / 2;
            float xy1 = destrect.Y + destrect.Height / 2;
            // Where the bitmap's top-left lands before rotation: destrect's center plus ofspos
            // plus the mat offset.
            RectangleF xrectd = new RectangleF(xx1 + ofspos.X + xl_ex, xy1 + ofspos.Y + xt_ex, xww, xhh);

            MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw photo card xy {0}, {1} wh {2}, {3} rotate {4}",
                (int)xrectd.X, (int)xrectd.Y, (int)xrectd.Width, (int)xrectd.Height, angleF);

            // 下に敷く用の画像も作るけど・・・BmpFullCacheの場合は拡大表示になるので作る必要ないのか。
            // 下のBmpは作らない。

            // アンチエイリアス可能な回転方法で張り付け
            InterpolationMode xorgmode = g.InterpolationMode;
            PixelOffsetMode xorgpixelmode = g.PixelOffsetMode;
            // The bitmap is drawn at its own size, so Bilinear only has to resample for the
            // rotation.
            g.InterpolationMode = InterpolationMode.Bilinear;
            g.PixelOffsetMode = mPixelOffsetMode;

            Matrix xsavmat2 = g.Transform;
            // Rotation is about the center of xrectd, and the bitmap is drawn centered on that
            // point using integer halves of its size.
            g.TranslateTransform(xrectd.X + xrectd.Width / 2, xrectd.Y + xrectd.Height / 2);
            g.RotateTransform(angleF);
            g.DrawImage(xb1, new Rectangle(-xww / 2, -xhh / 2, xww, xhh));
            g.Transform = xsavmat2;

            g.PixelOffsetMode = xorgpixelmode;
            g.InterpolationMode = xorgmode;

            // pictwp receives the unrotated placement rectangle and the whole bitmap. xb1 is not
            // disposed here.
            pictwp.SetDestRect(xrectd.X, xrectd.Y, xrectd.Width, xrectd.Height);
            pictwp.SetBmp(xb1, new Rectangle(0, 0, xb1.Width, xb1.Height));
        }


        /// <summary>
        /// Film-layout geometry in doubles. It holds the cell size mw×mh, the picture part
        /// imgw2×imgh2, the margins dcw2/dch2 (dcw/dch are their halves), the cell counts ndx/ndy
        /// beyond the center, the strip size, and the placement of its boxes. SetupH is driven by
        /// height for horizontal strips, and SetupV is its width-driven mirror.
        /// </summary>
        private class FilmTmpVals
        {
            /// <summary>
            /// Share of the driving cell side given to the picture. The rest becomes the margin
            /// that holds the strip's box rows.
            /// </summary>
            private double mRateFlm = 0.7;
            /// <summary>
            /// Gap between neighboring pictures along the strip, as a fraction of the driving cell
            /// side.
            /// </summary>
            private double mRateFlm2R = 0.05;
            /// <summary>
            /// Inset of the strip from the cell edge, as a fraction of the half margin dch (SetupH)
            /// or dcw (SetupV).
            /// </summary>
            private double mRateFLMDDC = 0.06;
            /// <summary>
            /// Box length across the strip, as a fraction of the half margin minus the inset.
            /// </summary>
            private double mRateFLMBOX1 = 0.6;
            private double mRateFLMBOX2 = 0.4;
            /// <summary>
            /// Sets how far the boxes sit from the strip's edge: 1 - 0.2 = 0.8 of the space left
            /// beside a box.
            /// </summary>
            private double mRateFLMBOXPT = 0.2;

            /// <summary>
            /// Filled by SetupH or SetupV. The Draw methods of FilmTmpObjs read these values and
            /// never change them.
            /// </summary>
            public double mh, imgh2, dch2, dch, dd2, imgw2, dcw2, dcw, mw, ll;
            public int ndx;
            public int ndy;
            public double flmddch, flmddcw, flmboxh, flmboxw, flmdclen;
            public int flmh, flmw;
            public int flmhori, flmwori;  // for lineplus power
            /// <summary>
            /// Offsets across the strip of the two box rows: one near each edge of the strip.
            /// </summary>
            public int flmLiA, flmLiB;
            /// <summary>
            /// The reference image size. Cell images of any other size take the fit-and-repeat path
            /// in FilmTmpObjs.
            /// </summary>
            public int img_width, img_height;

            private FilmType mFilmType;

            public enum FilmType
            {
                NormalFilm, LineFilm
            }

            /// <summary>
            /// Traced for a 1920×1080 destrect, divN 4 and a 400×300 image: mh = 270, imgh2 = 189,
            /// dch = 40.5, imgw2 = 252, dcw2 = 13.5, mw = 265.5. Both ndx and ndy come to 5.
            /// </summary>
            public void SetupH(Rectangle destrect, int img_width, int img_height, float divN, FilmType filmtype)
            {
                this.img_width = img_width;
                this.img_height = img_height;

                // Clamping to 1 keeps every derived size positive when destrect's height is
                // smaller than divN.
                mh = (double)destrect.Height / (double)divN;
                if (mh < 1)
                    mh = 1;

                imgh2 = mh * mRateFlm;
                dch2 = mh - imgh2;
                dch = dch2 * 0.5;

                // The picture takes the scale that makes it imgh2 tall, and its width keeps the
                // image's aspect ratio: 189 × 400/300 = 252.
                dd2 = (double)(imgh2) / img_height;
                imgw2 = dd2 * img_width;

                dcw2 = mh * mRateFlm2R;
                dcw = dcw2 * 0.5;

                mw = imgw2 + dcw2;

                // Half the diagonal is the radius of the circle around destrect. Counting cells
                // out to it lets the rotated grid cover destrect at any angle.
                ll = Math.Sqrt((double)destrect.Width * (double)destrect.Width + destrect.Height * destrect.Height) * 0.5;
                // The +1 adds a spare cell each side. For example, 1101.4/265.5 floors to 4,
                // giving ndx = 5.
                ndx = (int)Math.Floor(ll / mw) + 1;
                ndy = (int)Math.Floor(ll / mh) + 1;

                // フィルムの設定
                flmddcw = 0;
                // In the example: flmddch = 2.43, flmboxh = floor(38.07 × 0.6) = 22, flmboxw =
                // floor(38.07 × 0.4) = 15, and flmdclen = 38.07 + 15 = 53.07.
                flmddch = dch * mRateFLMDDC;
                flmboxh = Math.Floor((dch - flmddch) * mRateFLMBOX1);
                flmboxw = Math.Floor((dch - flmddch) * mRateFLMBOX2);
                flmdclen = dch - flmddch + flmboxw;
                // The strip is the cell height minus the inset at top and bottom: round(270 -
                // 4.86) = 265. flmwori spans all 2·ndx+1 cells.
                flmhori = (int)Math.Round(mh - flmddch * 2d);
                flmwori = (int)Math.Round(mw * (ndx * 2 + 1));

                // フィルム横向きならライン上とライン間で分ける
                if (filmtype == FilmType.LineFilm)
                {
                    // Both film types use the same strip height. Only LineFilm lengthens it to
                    // 4·ndx+1 cells.
                    flmh = flmhori;
                    flmw = (int)Math.Round(mw * (ndx * 4 + 1));
                }
                else
                {
                    flmh = flmhori;
                    flmw = flmwori;
                }

                // flmLiA places the top box row and flmLiB mirrors it from the bottom edge. In the
                // example, floor(16.07 × 0.8) = 12 and ceil(265 - 22 - 12.856) = 231, so the rows
                // cover 12–34 and 231–253.
                flmLiA = (int)Math.Floor((dch - flmddch - flmboxh) * (1 - mRateFLMBOXPT));
                flmLiB = (int)Math.Ceiling(flmh - flmboxh - (dch - flmddch - flmboxh) * (1 - mRateFLMBOXPT));
            }

            /// <summary>
            /// Mirror of SetupH, driven by width. For a 1920-wide destrect, divN 4 and a 400×300
            /// image: mw = 480, imgw2 = 336, dcw = 72, imgh2 = 252, dch2 = 24, mh = 276.
            /// </summary>
            public void SetupV(Rectangle destrect, int img_width, int img_height, float divN, FilmType filmtype)
            {
                this.img_width = img_width;
                this.img_height = img_height;

                // Clamping to 1 keeps sizes positive when the width is below divN.
                mw = (double)destrect.Width / (double)divN;
                if (mw < 1)
                    mw = 1;

                imgw2 = mw * mRateFlm;
                dcw2 = mw - imgw2;
                dcw = dcw2 * 0.5;

                // The picture's scale makes it imgw2 wide, and its height follows the aspect
                // ratio.
                dd2 = (double)(imgw2) / img_width;
                imgh2 = dd2 * img_height;

                dch2 = mw * mRateFlm2R;
                dch = dch2 * 0.5;

                // Here dch2 is the gap between pictures down the strip, and the cell height is the
                // picture plus that gap.
                mh = imgh2 + dch2;

                ll = Math.Sqrt((double)destrect.Width * (double)destrect.Width + destrect.Height * destrect.Height) * 0.5;
                ndx = (int)Math.Floor(ll / mw) + 1;
                ndy = (int)Math.Floor(ll / mh) + 1;

                // フィルムの設定
                flmddch = 0;
                // The inset applies across the width, and the vertical inset is 0. The box sizes
                // swap roles compared with SetupH.
                flmddcw = dcw * mRateFLMDDC;
                flmboxw = Math.Floor((dcw - flmddcw) * mRateFLMBOX1);
                flmboxh = Math.Floor((dcw - flmddcw) * mRateFLMBOX2);
                flmdclen = dcw - flmddcw + flmboxh;
                flmwori = (int)Math.Round(mw - flmddcw * 2d);
                // The strip is the cell width minus both side insets, and it spans 2·ndy+1 cell
                // heights.
                flmhori = (int)Math.Round(mh * (ndy * 2 + 1));

                // LineFilm lengthens the strip down to 4·ndy+1 cells.
                if (filmtype == FilmType.LineFilm)
                {
                    flmh = (int)Math.Round(mh * (ndy * 4 + 1));
                    flmw = flmwori;
                }
                else
                {
                    flmh = flmhori;
                    flmw = flmwori;
                }

                // The box columns sit at x = flmLiA and x = flmLiB across the strip's width.
                flmLiA = (int)Math.Floor((dcw - flmddcw - flmboxw) * (1 - mRateFLMBOXPT));
                flmLiB = (int)Math.Ceiling(flmw - flmboxw - (dcw - flmddcw - flmboxw) * (1 - mRateFLMBOXPT));
            }
        }
        
        /// <summary>
        /// Holds the brushes, the strip bitmap and a reused box rectangle, and draws strips and
        /// cells. Callers go Setup, then SetupDrawFilmBmpH or SetupDrawFilmBmpV, then
        /// setupTransform, the DrawFilm and DrawImage calls, endTransform, and finally Dispose
        /// after disposing flmbmp if they still own it.
        /// </summary>
        private class FilmTmpObjs
        {
            public Brush flmbrush;
            public Brush flmbrush2;
            public Rectangle flmboxrect;

            public Bitmap flmbmp;
            public Graphics flmg;

            private ColorMatrix cm;
            public ImageAttributes ia;

            /// <summary>
            /// Creates the two solid brushes from the owner's film colors. They must exist before
            /// the strip bitmap is built.
            /// </summary>
            public void Setup(DrawWallPaper p, FilmTmpVals prm)
            {
                flmbrush = new SolidBrush(p.ColorFilm);
                flmbrush2 = new SolidBrush(p.ColorFilmKey);
                flmboxrect = new Rectangle();
            }

            /// <summary>
            /// Disposes only the brushes. flmbmp is just dereferenced, because it may now belong to
            /// a PictWp object.
            /// </summary>
            public void Dispose()
            {
                flmbrush.Dispose();
                flmbrush = null;
                flmbrush2.Dispose();
                flmbrush2 = null;

                // Dropping the reference is why callers dispose flmbmp before calling this method.
                flmbmp = null;
                flmg = null;

                cm = null;
                ia = null;
            }

            public void SetupDrawFilmBmpH(DrawWallPaper p, FilmTmpVals prm)
            {

                // 横方向フィルムは縦の幅が書き込まれた文字の横になる
                int xfilm_w = prm.flmw;

                // The strip is flmw long and flmh high, in 32-bit ARGB so its alpha can be
                // adjusted afterwards.
                flmbmp = new Bitmap(xfilm_w, prm.flmh, PixelFormat.Format32bppArgb);
                flmg = Graphics.FromImage(flmbmp);
                flmg.FillRectangle(flmbrush, new Rectangle(0, 0, flmbmp.Width, flmbmp.Height));
                // One rectangle is reused for every box. The size is set once, and X and Y are set
                // per box.
                flmboxrect.Width = (int)prm.flmboxw;
                flmboxrect.Height = (int)prm.flmboxh;
                // A step of zero or less would keep the loop from ever ending, so no boxes are
                // stamped in that case.
                if (prm.flmdclen > 0)
                {
                    // Boxes are stamped every flmdclen pixels along the strip, in both rows. With
                    // a step of 53.07 and a length of about 2920, that gives 56 boxes per row.
                    for (double xy = 0; xy < xfilm_w; xy += prm.flmdclen)
                    {
                        flmboxrect.X = (int)Math.Round(xy);
                        flmboxrect.Y = prm.flmLiA;
                        flmg.FillRectangle(flmbrush2, flmboxrect);
                        flmboxrect.Y = prm.flmLiB;
                        flmg.FillRectangle(flmbrush2, flmboxrect);
                    }
                }

                flmg.Dispose();
                flmg = null;

                // Runs after the strip's Graphics is disposed, with alpha 204 and the key color,
                // over the whole bitmap.
                BmpAlpha.SetAlphaBmp(flmbmp, new
                    Rectangle(0, 0, flmbmp.Width, flmbmp.Height), (int)(p.FilmAlphaF * 255), p.ColorFilmKey);
            }

            public void SetupDrawFilmBmpV(DrawWallPaper p, FilmTmpVals prm)
            {
                int xfilm_h = prm.flmh;

                // Vertical strip: flmw wide and flmh tall, with boxes stepped down its length.
                flmbmp = new Bitmap(prm.flmw, xfilm_h, PixelFormat.Format32bppArgb);
                flmg = Graphics.FromImage(flmbmp);
                flmg.FillRectangle(flmbrush, new Rectangle(0, 0, flmbmp.Width, flmbmp.Height));
                flmboxrect.Width = (int)prm.flmboxw;
                flmboxrect.Height = (int)prm.flmboxh;
                if (prm.flmdclen > 0)
                {
                    // Same zero-step guard and stepping as the horizontal strip, but along y, with
                    // the two box columns at flmLiA and flmLiB.
                    for (double xy = 0; xy < xfilm_h; xy += prm.flmdclen)
                    {
                        flmboxrect.Y = (int)Math.Round(xy);
                        flmboxrect.X = prm.flmLiA;
                        flmg.FillRectangle(flmbrush2, flmboxrect);
                        flmboxrect.X = prm.flmLiB;
                        flmg.FillRectangle(flmbrush2, flmboxrect);
                    }
                }

                flmg.Dispose();
                flmg = null;

                // Same alpha and key color as the horizontal strip.
                BmpAlpha.SetAlphaBmp(flmbmp, new
                    Rectangle(0, 0, flmbmp.Width, flmbmp.Height), (int)(p.FilmAlphaF * 255), p.ColorFilmKey);
            }

            private Matrix mSavedTransform;

            /// <summary>
            /// Only one transform is saved, so each setupTransform must be paired with endTransform
            /// before being called again.
            /// </summary>
            public void setupTransform(Graphics g, Rectangle destrect, float rotateF)
            {
                mSavedTransform = g.Transform;
                // The width and height are halved as integers before the float cast. A 1921-wide
                // rectangle is centered at 960.
                g.TranslateTransform((float)(destrect.Width / 2) + destrect.X, (float)(destrect.Height / 2) + destrect.Y);
                g.RotateTransform(rotateF);
            }

            /// <summary>
            /// Restores the transform saved by setupTransform.
            /// </summary>
            public void endTransform(Graphics g)
            {
                g.Transform = mSavedTransform;
            }



            /// <summary>
            /// Places a strip's top-left at the corner of cell (idx, idy) plus the inset, and draws
            /// it pixel for pixel. With mw = 265.5 and idx = -5, x = round(-1460.25) = -1460. With
            /// mh = 270, flmddch = 2.43 and idy = 0, y = round(-132.57) = -133.
            /// </summary>
            public void DrawFilmH(Graphics g, FilmTmpVals prm, int ofsx, int ofsy, int idx, int idy, PictWp_ViewFilm pictwp, int iline)
            {
                Rectangle flmrect = new Rectangle(
                   ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.flmddcw), ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.flmddch),
                   flmbmp.Width, flmbmp.Height);

                // The whole bitmap is the source rectangle, and the destination has the same size,
                // so the strip is not scaled.
                Rectangle rrectfilm = new Rectangle(0, 0, flmbmp.Width, flmbmp.Height);
                g.DrawImage(flmbmp, flmrect, rrectfilm, GraphicsUnit.Pixel);

                // pictwp stores the rectangle and the same strip bitmap for each line. Every line
                // shares that one bitmap instance.
                if (pictwp != null)
                {
                    pictwp.SetFilmRect(iline, flmrect);
                    pictwp.SetFilmBmp(iline, flmbmp, rrectfilm);
                }
            }

            /// <summary>
            /// Same placement as DrawFilmH for the single strip of a line layout. pictwp stores it
            /// without a line index.
            /// </summary>
            public void DrawFilmH_Line(Graphics g, FilmTmpVals prm, int ofsx, int ofsy, int idx, int idy, PictWp_V2Film pictwp, int iline)
            {
                Rectangle flmrect = new Rectangle(
                   ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.flmddcw), ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.flmddch),
                   flmbmp.Width, flmbmp.Height);

                Rectangle rrectfilm = new Rectangle(0, 0, flmbmp.Width, flmbmp.Height);
                g.DrawImage(flmbmp, flmrect, rrectfilm, GraphicsUnit.Pixel);

                // The line layouts register only the one strip.
                if (pictwp != null)
                {
                    pictwp.SetFilmRect(flmrect);
                    pictwp.SetFilmBmp(flmbmp, rrectfilm);
                }
            }

            // 画像をビューの形式に合わせて描画
            private const int allow_in_n2 = 5;
            /// <summary>
            /// Each copy is drawn 0.75 px larger, so neighbors overlap slightly and fractional
            /// positions do not leave seams.
            /// </summary>
            private const float adddot_comma = 0.75f;


            /// <summary>
            /// Draws one cell straight onto g. The cell is (mw - dcw2) × (mh - dch2), centered on
            /// cell (idx, idy). An image of the reference size is stretched to fill it. Any other
            /// image is fitted inside and repeated along the spare axis, clipped to the cell.
            /// </summary>
            public void DrawImageH_Normal(Graphics g, Image img, FilmTmpVals prm, int ofsx, int ofsy, int idx, int idy)
            {
                // A reference-sized image already has the cell's aspect ratio, so it is stretched
                // to fill the cell. In the film example that is a 252×189 cell starting at (-126,
                // -94) for idx = idy = 0.
                if (img.Width == prm.img_width && img.Height == prm.img_height)
                {
                    g.DrawImage(img, new RectangleF(ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.dcw), ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.dch),
                        (int)Math.Round(prm.mw - prm.dcw2), (int)Math.Round(prm.mh - prm.dch2)));
                }
                else
                {
                    // The cell rectangle is computed exactly as in the stretch branch.
                    int xz_x = ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.dcw);
                    int xz_y = ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.dch);
                    int xz_w = (int)Math.Round(prm.mw - prm.dcw2);
                    int xz_h = (int)Math.Round(prm.mh - prm.dch2);

                    // The new clip is the cell intersected with the current clip, so copies
                    // spilling past the cell stay hidden and nothing outside destrect is drawn.
                    Region xr1 = g.Clip;
                    Region xr2 = new Region(new Rectangle(xz_x, xz_y, xz_w, xz_h));
                    xr2.Intersect(xr1);
                    g.Clip = xr2;

                    double xd1 = (double)xz_w / (double)img.Width;
                    double xd2 = (double)xz_h / (double)img.Height;

                    double xd3; // rate
                    int xmode;
                    // The smaller scale fits the image. Mode 0 leaves spare room vertically and
                    // mode 1 horizontally. For a 252×189 cell and a 100×180 image: 2.52 > 1.05, so
                    // mode 1 with a scale of 1.05.
                    if (xd1 <= xd2)
                    {
                        // xh is 1;
                        xd3 = xd1;
                        xmode = 0;
                    }
                    else
                    {
                        // xw is 1
                        xd3 = xd2;
                        xmode = 1;
                    }

                    // The minimum of 1 px keeps the divisions by xh2 and xw2 below from dividing
                    // by zero. In the example, 105×189.
                    int xw2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Width), 1);
                    int xh2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Height), 1);

                    // These are the centering offsets of the fitted copy. xx1 is (252 - 105)/2 =
                    // 73 in the example.
                    int xx1 = (xz_w - xw2) / 2;
                    int xx2 = (xz_h - xh2) / 2;

                    // In mode 0, copies are stacked above and below. In mode 1 they are placed
                    // left and right.
                    if (xmode == 0)
                    {
                        // Ceiling of the spare space over the copy size gives how many copies each
                        // side reach the cell edge. The example's mode 1 gives (73 + 104)/105 = 1,
                        // so copies start at x offsets -32, 73 and 178.
                        int xnn = (xx2 + xh2 - 1) / xh2;
                        int xyy;

                        // Past 5 copies, the count is capped at 5. The step becomes the ceiling of
                        // spare/5, but at least the copy size, so the fifth copy still reaches the
                        // edge and gaps can open between copies.
                        if (xnn > allow_in_n2)
                        {
                            xnn = allow_in_n2;
                            if (xnn != 0)
                            {
                                xyy = (xx2 + xnn - 1) / xnn;
                                if (xyy < xh2)
                                    xyy = xh2;
                            }
                            else
                                xyy = xx2;
                        }
                        else
                            xyy = xh2;

                        // Offset 0 is skipped here because the centered copy is drawn last, on top
                        // of its neighbors.
                        for (int xp = -xnn; xp <= xnn; xp++)
                        {
                            if (xp == 0)
                                continue;
                            g.DrawImage(img, new
                                RectangleF(xz_x + xx1, xz_y + xx2 + xp * xyy,
                                xw2 + adddot_comma, xh2 + adddot_comma));
                        }
                    }
                    else
                    {
                        // Same count, cap and step as mode 0, applied along x.
                        int xnn = (xx1 + xw2 - 1) / xw2;
                        int xyy;
                        if (xnn > allow_in_n2)
                        {
                            xnn = allow_in_n2;
                            if (xnn != 0)
                            {
                                xyy = (xx1 + xnn - 1) / xnn;
                                if (xyy < xw2)
                                    xyy = xw2;
                            }
                            else
                                xyy = xx1;
                        }
                        else
                            xyy = xw2;

                        for (int xp = -xnn; xp <= xnn; xp++)
                        {
                            if (xp == 0)
                                continue;
                            g.DrawImage(img, new
                                RectangleF(xz_x + xx1 + xp * xyy, xz_y + xx2,
                                xw2 + adddot_comma, xh2 + adddot_comma));
                        }


                    }

                    // The centered copy is drawn after the repeats, so its edges overlap theirs.
                    g.DrawImage(img, new
                        RectangleF(xz_x + xx1, xz_y + xx2,
                        xw2 + adddot_comma, xh2 + adddot_comma));
                    // The caller's clip is put back, and the two regions used in between are
                    // disposed.
                    g.Clip = xr1;
                    xr1.Dispose();
                    xr2.Dispose();
                }
            }

            /// <summary>
            /// Renders one cell, sized like DrawImageH_Normal's, into a new bitmap and returns it
            /// undisposed. The bitmap copies g's interpolation and pixel offset, and the caller
            /// takes ownership.
            /// </summary>
            private Bitmap MakeBmpDrawImageH(Graphics g, Image img, FilmTmpVals prm, int ofsx, int ofsy, int idx, int idy)
            {
                int xz_x = ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.dcw);
                int xz_y = ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.dch);
                int xz_w = (int)Math.Round(prm.mw - prm.dcw2);
                int xz_h = (int)Math.Round(prm.mh - prm.dch2);

                // The Bitmap(Image, int, int) constructor starts the bitmap as img scaled to the
                // cell. The draws below then paint over it.
                Bitmap xbmp = new Bitmap(img, xz_w, xz_h);
                Graphics xg = Graphics.FromImage(xbmp);
                xg.InterpolationMode = g.InterpolationMode;
                xg.PixelOffsetMode = g.PixelOffsetMode;

                // A reference-sized image simply fills the bitmap.
                if (img.Width == prm.img_width && img.Height == prm.img_height)
                {
                    xg.DrawImage(img, new Rectangle(0, 0, xz_w, xz_h));
                }
                else
                {
                    // まえの座標を基準ね
                    xg.TranslateTransform(-xz_x,-xz_y);

                    // After the translation, the same cell-space coordinates as DrawImageH_Normal
                    // put the copies in the right place inside the bitmap, whose own bounds clip
                    // the overhang.
                    double xd1 = (double)xz_w / (double)img.Width;
                    double xd2 = (double)xz_h / (double)img.Height;

                    double xd3; // rate
                    int xmode;
                    if (xd1 <= xd2)
                    {
                        // xh is 1;
                        xd3 = xd1;
                        xmode = 0;
                    }
                    else
                    {
                        // xw is 1
                        xd3 = xd2;
                        xmode = 1;
                    }

                    int xw2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Width), 1);
                    int xh2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Height), 1);

                    int xx1 = (xz_w - xw2) / 2;
                    int xx2 = (xz_h - xh2) / 2;

                    if (xmode == 0)
                    {
                        int xnn = (xx2 + xh2 - 1) / xh2;
                        int xyy;

                        if (xnn > allow_in_n2)
                        {
                            xnn = allow_in_n2;
                            if (xnn != 0)
                            {
                                xyy = (xx2 + xnn - 1) / xnn;
                                if (xyy < xh2)
                                    xyy = xh2;
                            }
                            else
                                xyy = xx2;
                        }
                        else
                            xyy = xh2;

                        for (int xp = -xnn; xp <= xnn; xp++)
                        {
                            if (xp == 0)
                                continue;
                            
                            xg.DrawImage(img, new
                                RectangleF(xz_x + xx1, xz_y + xx2 + xp * xyy,
                                xw2 + adddot_comma, xh2 + adddot_comma));
                        }
                    }
                    else
                    {
                        int xnn = (xx1 + xw2 - 1) / xw2;
                        int xyy;
                        if (xnn > allow_in_n2)
                        {
                            xnn = allow_in_n2;
                            if (xnn != 0)
                            {
                                xyy = (xx1 + xnn - 1) / xnn;
                                if (xyy < xw2)
                                    xyy = xw2;
                            }
                            else
                                xyy = xx1;
                        }
                        else
                            xyy = xw2;

                        for (int xp = -xnn; xp <= xnn; xp++)
                        {
                            if (xp == 0)
                                continue;
                            
                            xg.DrawImage(img, new
                                RectangleF(xz_x + xx1 + xp * xyy, xz_y + xx2,
                                xw2 + adddot_comma, xh2 + adddot_comma));
                        }
                    }

                    // Centered copy last, on top, as in DrawImageH_Normal.
                    xg.DrawImage(img, new
                        RectangleF(xz_x + xx1, xz_y + xx2,
                        xw2 + adddot_comma, xh2 + adddot_comma));
                }

                // Only the Graphics is released. The bitmap is returned to the caller.
                xg.Dispose();
                xg = null;

                return xbmp;
            }

            /// <summary>
            /// Draws the cell at (idx, idy). Without pictwp it draws directly. With pictwp it
            /// renders the cell to a bitmap, draws that, and stores the rectangle and bitmap under
            /// grid index (ix, iy).
            /// </summary>
            public void DrawImageH(Graphics g, Image img, FilmTmpVals prm, int ofsx, int ofsy, int idx, int idy, PictWp_ViewFilm pictwp, int ix, int iy)
            {
                // The direct path creates no bitmap, so nothing needs disposing afterwards.
                if (pictwp == null)
                {
                    DrawImageH_Normal(g, img, prm, ofsx, ofsy, idx, idy);
                    return;
                }
                
                // The cell's image is copied into xb here, so the caller may dispose a getter
                // image right after this call.
                Bitmap xb = MakeBmpDrawImageH(g, img, prm, ofsx, ofsy, idx, idy);

                int xz_x = ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.dcw);
                int xz_y = ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.dch);
                int xz_w = (int)Math.Round(prm.mw - prm.dcw2);
                int xz_h = (int)Math.Round(prm.mh - prm.dch2);

                InterpolationMode xintermodeold = g.InterpolationMode;
                // The bitmap is already cell-sized, so Bilinear only has to copy it. The caller's
                // mode is restored right after.
                g.InterpolationMode = InterpolationMode.Bilinear;
                
                Rectangle xrectdest = new Rectangle(xz_x, xz_y, xz_w, xz_h);
                g.DrawImage(xb, xrectdest);

                g.InterpolationMode = xintermodeold;
                
                // pictwp receives the cell rectangle and the bitmap. This method does not dispose
                // xb.
                pictwp.SetSubPictRect(ix, iy, xrectdest);
                pictwp.SetSubPictBmp(ix, iy, xb, new Rectangle(0, 0, xb.Width, xb.Height));
            }

            /// <summary>
            /// Line-layout counterpart of DrawImageH. It stores the cell under a single line index.
            /// </summary>
            public void DrawImageH_Line(Graphics g, Image img, FilmTmpVals prm, int ofsx, int ofsy, int idx, int idy, PictWp_V2Film pictwp, int iline)
            {
                if (pictwp == null)
                {
                    DrawImageH_Normal(g, img, prm, ofsx, ofsy, idx, idy);
                    return;
                }

                Bitmap xb = MakeBmpDrawImageH(g, img, prm, ofsx, ofsy, idx, idy);

                int xz_x = ofsx + (int)Math.Round(prm.mw * (idx - 0.5d) + prm.dcw);
                int xz_y = ofsy + (int)Math.Round(prm.mh * (idy - 0.5) + prm.dch);
                int xz_w = (int)Math.Round(prm.mw - prm.dcw2);
                int xz_h = (int)Math.Round(prm.mh - prm.dch2);

                InterpolationMode xintermodeold = g.InterpolationMode;
                g.InterpolationMode = InterpolationMode.Bilinear;

                Rectangle xrectdest = new Rectangle(xz_x, xz_y, xz_w, xz_h);
                g.DrawImage(xb, xrectdest);

                g.InterpolationMode = xintermodeold;

                // iline runs from 0 to 4·ndx (or 4·ndy) as set by the caller.
                pictwp.SetSubPictRect(iline, xrectdest);
                pictwp.SetSubPictBmp(iline, xb, new Rectangle(0, 0, xb.Width, xb.Height));
            }
        }

        /// <summary>
        /// Tiles copies of img in a grid centered on destrect and rotated by rotateF. divF sets how
        /// many image heights fill destrect's height, and each tile keeps a frame-width gap around
        /// its picture. No background or strip is drawn, so the gaps show what g already holds.
        /// </summary>
        public void drawImageTileH(Graphics g, Rectangle destrect, Image img, float divF, float rotateF, 
            float frame_bar_per1000,
            IWPBmpGetter wpgetter = null, 
            PictWp_ViewTile pictwp = null,
            WPCallProgress callprogress = null)
        {
            if (img == null)
                return;

            var xprm = new TileTmpVals();
            // Negative values keep the default frame of 15 per thousand.
            if (frame_bar_per1000 >= 0)
                xprm.SetRate1000(frame_bar_per1000);
            
            // Tile offsets stay at zero here, so the grid is centered exactly on destrect.
            int xofsx = 0;
            int xofsy = 0;
            // See TileTmpVals.setupTileH for the cell counts with and without rotation.
            xprm.setupTileH(destrect, img.Width,img.Height, divF, rotateF, xofsx, xofsy);

            // The grid sizes pictwp and the progress steps. For example, ndx = 2 and ndy = 1 give
            // 5×3 = 15 tiles.
            int xline_n = xprm.ndx * 2 + 1;
            int xline_n2 = xprm.ndy * 2 + 1;
            int xped = xline_n * xline_n2;

            if (pictwp != null)
            {
                pictwp.SetSubPictNum(xline_n, xline_n2);
                pictwp.SetSubPictCenterIndex(xprm.ndx, xprm.ndy);
                pictwp.SetDestRect(destrect.X, destrect.Y, destrect.Width, destrect.Height);
            }

            // クリッピングを
            Region xclipsave = g.Clip;
            Region xclipregion = new Region(destrect);
            g.Clip = xclipregion;

            // draw
            InterpolationMode xi = g.InterpolationMode;
            g.InterpolationMode = mInterpolation;

            PixelOffsetMode xp = g.PixelOffsetMode;
            g.PixelOffsetMode = mPixelOffsetMode;

            SmoothingMode xs = g.SmoothingMode;
            g.SmoothingMode = mSmoothingMode;

            xprm.setupTransform(g, destrect, rotateF);

            if (wpgetter != null)
            {
                wpgetter.BeginInEffecter();
            }


            int xctr = 0;

            // Tiles are drawn row by row, left to right, under the rotated transform set just
            // above. Getter images are fetched, disposed and counted for progress as in the film
            // grid.
            for (int xy = -xprm.ndy; xy <= xprm.ndy; xy++)
            {
                for (int xx = -xprm.ndx; xx <= xprm.ndx; xx++)
                {
                    Image ximg;
                    if (wpgetter != null)
                    {
                        int xndx = WPBmpGetterFuncs.index_offset(xx, xy, xprm.ndx * 2 + 1, xprm.ndy * 2 + 1);
                        ximg = wpgetter.GetBmpInEffecter(xndx);

                        if (ximg == null)
                            ximg = img;
                    }
                    else
                        ximg = img;

                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw tile {0},{1}", xx, xy);
                    // Position and fit are handled by drawImageHV. ix and iy are zero-based grid
                    // indexes.
                    xprm.drawImageHV(g, ximg, xx, xy, xofsx, xofsy, pictwp, xx + xprm.ndx, xy + xprm.ndy);

                    xctr++;
                    if (callprogress != null)
                    {
                        float xval = callprogress.DDValue * xctr / xped + callprogress.StartValue;
                        callprogress.SetProgressValue(xval);
                    }

                    if (ximg != img && ximg != null)
                    {
                        ximg.Dispose();
                        ximg = null;
                    }
                }
            }

            if (wpgetter != null)
            {
                wpgetter.EndInEffecter();
            }


            // pictwp is given the frame width for both directions, which is the same number after
            // setup.
            if (pictwp != null)
                pictwp.CalcSubWrapRect(xprm.frmw1, xprm.frmh1);

            // The transform is restored before the clip, so the saved clip returns under the
            // transform it was read under.
            xprm.endTransform(g);

            // 後始末
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
            g.SmoothingMode = xs;

            g.Clip = xclipsave;
        }

        /// <summary>
        /// Width-driven counterpart of drawImageTileH: divF sets how many image widths fill
        /// destrect's width. The loops and cleanup are the same.
        /// </summary>
        public void drawImageTileV(Graphics g, Rectangle destrect, Image img, float divF, float rotateF,
            float frame_bar_per1000,
            IWPBmpGetter wpgetter = null, 
            PictWp_ViewTile pictwp = null,
            WPCallProgress callprogress = null)
        {
            if (img == null)
                return;

            var xprm = new TileTmpVals();
            if (frame_bar_per1000 >= 0)
                xprm.SetRate1000(frame_bar_per1000);

            int xofsx = 0;
            int xofsy = 0;
            // The only difference from drawImageTileH is here: the scale comes from destrect's
            // width.
            xprm.setupTileV(destrect, img.Width, img.Height, divF, rotateF, xofsx, xofsy);

            int xline_n = xprm.ndx * 2 + 1;
            int xline_n2 = xprm.ndy * 2 + 1;
            int xped = xline_n * xline_n2;

            if (pictwp != null)
            {
                pictwp.SetSubPictNum(xline_n, xline_n2);
                pictwp.SetSubPictCenterIndex(xprm.ndx, xprm.ndy);
                pictwp.SetDestRect(destrect.X, destrect.Y, destrect.Width, destrect.Height);
            }

            // クリッピングを
            Region xclipsave = g.Clip;
            Region xclipregion = new Region(destrect);
            g.Clip = xclipregion;

            // draw
            InterpolationMode xi = g.InterpolationMode;
            g.InterpolationMode = mInterpolation;

            PixelOffsetMode xp = g.PixelOffsetMode;
            g.PixelOffsetMode = mPixelOffsetMode;

            SmoothingMode xs = g.SmoothingMode;
            g.SmoothingMode = mSmoothingMode;

            xprm.setupTransform(g, destrect, rotateF);

            if (wpgetter != null)
            {
                wpgetter.BeginInEffecter();
            }


            int xctr = 0;

            for (int xy = -xprm.ndy; xy <= xprm.ndy; xy++)
            {
                for (int xx = -xprm.ndx; xx <= xprm.ndx; xx++)
                {
                    Image ximg;
                    if (wpgetter != null)
                    {
                        int xndx = WPBmpGetterFuncs.index_offset(xx, xy, xprm.ndx * 2 + 1, xprm.ndy * 2 + 1);
                        ximg = wpgetter.GetBmpInEffecter(xndx);

                        if (ximg == null)
                            ximg = img;
                    }
                    else
                        ximg = img;

                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "draw tile {0},{1}", xx, xy);
                    xprm.drawImageHV(g, ximg, xx, xy, xofsx, xofsy, pictwp, xx + xprm.ndx, xy + xprm.ndy);

                    xctr++;
                    if (callprogress != null)
                    {
                        float xval = callprogress.DDValue * xctr / xped + callprogress.StartValue;
                        callprogress.SetProgressValue(xval);
                    }

                    if (ximg != img && ximg != null)
                    {
                        ximg.Dispose();
                        ximg = null;
                    }
                }
            }

            if (wpgetter != null)
            {
                wpgetter.EndInEffecter();
            }


            if (pictwp != null)
                pictwp.CalcSubWrapRect(xprm.frmw1, xprm.frmh1);

            xprm.endTransform(g);

            // 後始末
            g.InterpolationMode = xi;
            g.PixelOffsetMode = xp;
            g.SmoothingMode = xs;

            g.Clip = xclipsave;
        }

        /// <summary>
        /// Tile-layout geometry in whole pixels: the picture size imgvw×imgvh, a frame width shared
        /// by both axes, the cell size mw×mh with its halves, and the cell counts beyond the
        /// center. It also draws one tile and holds the saved transform.
        /// </summary>
        private class TileTmpVals
        {
            /// <summary>
            /// Same cap on extra copies per side as in FilmTmpObjs.
            /// </summary>
            private const int allow_in_n2 = 5;
            /// <summary>
            /// Same 0.75 px overlap as in FilmTmpObjs.
            /// </summary>
            private const float adddot_comma = 0.75f;

            public double dd;

            public int mw, mh, imgvw, imgvh;

            private static float default_rate = 0.015f;
            /// <summary>
            /// Frame width as a fraction of the picture size.
            /// </summary>
            private float rate_frm = 0.015f;

            /// <summary>
            /// Takes the frame in parts per thousand: 15 becomes 0.015 and 20 becomes 0.02.
            /// </summary>
            public void SetRate1000(float val = 15)
            {
                rate_frm = val / 1000f;
            }

            /// <summary>
            /// Frame widths around each picture. Setup makes them equal.
            /// </summary>
            public int frmw1, frmh1;
            public int ndx, ndy;
            /// <summary>
            /// Half the cell size, used to center cell 0 on the origin.
            /// </summary>
            public int m2w, m2h;

            /// <summary>
            /// The reference image size. Tiles of any other size take the fit-and-repeat path.
            /// </summary>
            public int img_width, img_height;

            /// <summary>
            /// Traced for a 1920×1080 destrect, a 400×300 image and divF 3: dd = 1.2, the picture
            /// is 480×360, the frame is 6, and the cell is 492×372.
            /// </summary>
            public void setupTileH(Rectangle destrect, int img_Width, int img_Height, float divF, float rotateF, int ofsx, int ofsy)
            {
                img_width = img_Width;
                img_height = img_Height;

                // The scale makes divF picture heights equal destrect's height. The frames are
                // added on top of that.
                dd = (double)destrect.Height / (double)img_Height / divF;

                // Rounded to whole pixels, so cells and positions stay integers.
                imgvw = (int)Math.Round(dd * img_Width);
                imgvh = (int)Math.Round(dd * img_Height);

                // 画像の%で外枠
                frmw1 = (int)Math.Round((double)(imgvw * rate_frm));
                // The raw frames are 7 and 5 in the example. Averaging them gives 6 for both, so
                // the frame is even all round.
                frmh1 = (int)Math.Round((double)(imgvh * rate_frm));

                // 互いの値が混じる
                frmw1 = (frmw1 + frmh1) / 2;
                frmh1 = frmw1;

                // ますめの大きさ
                mw = imgvw + frmw1 * 2;
                // The cell is the picture plus a frame on each side. In the example, 480 + 12 =
                // 492 by 360 + 12 = 372.
                mh = imgvh + frmh1 * 2;

                // 回転させないなら増やす数を減らせる
                if (rotateF == 0f)
                {
                    // Without rotation, just enough cells to reach destrect's edges are counted.
                    // In the example, 2414/984 = 2 and 1454/744 = 1, so the rows span ±558 against
                    // a half height of 540.
                    ndx = (destrect.Width + mw + 2 + System.Math.Abs(ofsx)) / (mw * 2);
                    ndy = (destrect.Height + mh + 2 + System.Math.Abs(ofsy)) / (mh * 2);
                }
                else
                {
                    // With rotation, cells are counted out to the half-diagonal plus one. In the
                    // example, 1101.4 gives ndx = 3 and ndy = 3.
                    double xll = (double)destrect.Width * (double)destrect.Width + destrect.Height * destrect.Height;
                    xll = System.Math.Sqrt(xll + ofsx * ofsx + ofsy * ofsy) * 0.5;

                    ndx = (int)System.Math.Floor(xll / mw) + 1;
                    ndy = (int)System.Math.Floor(xll / mh) + 1;
                }

                // Integer halves. An odd cell size shifts the grid left or up by half a pixel.
                m2w = mw / 2;
                m2h = mh / 2;
            }

            /// <summary>
            /// Width-driven mirror of setupTileH. The frame, cell and count rules are the same.
            /// </summary>
            public void setupTileV(Rectangle destrect, int img_Width, int img_Height, float divF, float rotateF, int ofsx, int ofsy)
            {
                img_width = img_Width;
                img_height = img_Height;

                // The scale makes divF picture widths equal destrect's width.
                dd = (double)destrect.Width / (double)img_Width / divF;

                imgvw = (int)Math.Round(dd * img_Width);
                imgvh = (int)Math.Round(dd * img_Height);

                // 画像の%で外枠
                frmw1 = (int)Math.Round((double)(imgvw * rate_frm));
                frmh1 = (int)Math.Round((double)(imgvh * rate_frm));

                // 互いの値が混じる
                frmw1 = (frmw1 + frmh1) / 2;
                frmh1 = frmw1;

                // ますめの大きさ
                mw = imgvw + frmw1 * 2;
                mh = imgvh + frmh1 * 2;

                // 回転させないなら増やす数を減らせる
                if (rotateF == 0f)
                {
                    ndx = (destrect.Width + mw + 2 + System.Math.Abs(ofsx)) / (mw * 2);
                    ndy = (destrect.Height + mh + 2 + System.Math.Abs(ofsy)) / (mh * 2);
                }
                else
                {
                    double xll = (double)destrect.Width * (double)destrect.Width + destrect.Height * destrect.Height;
                    xll = System.Math.Sqrt(xll + ofsx * ofsx + ofsy * ofsy) * 0.5;

                    ndx = (int)System.Math.Floor(xll / mw) + 1;
                    ndy = (int)System.Math.Floor(xll / mh) + 1;
                }

                m2w = mw / 2;
                m2h = mh / 2;
            }

            /// <summary>
            /// Draws the tile at grid offset (idx, idy), with the picture inset by the frame inside
            /// its cell. A reference-sized image is stretched to the picture area, and other images
            /// are fitted and repeated. With pictwp the tile is also rendered to a bitmap and
            /// stored under (ix, iy) with its rectangle.
            /// </summary>
            public void drawImageHV(Graphics g, Image img, int idx, int idy, int ofsx, int ofsy, PictWp_ViewTile pictwp, int ix, int iy)
            {
                // 元画像と同じ大きさならそのまま描画
                if (img.Width == img_width && img.Height == img_height)
                {
                    // The picture's top-left is computed here. In the example, for idx = 1: 492 -
                    // 246 + 6 = 252, so the picture covers 252 to 732.
                    int xx1 = ofsx + idx * mw - m2w + frmw1;
                    int xy1 = ofsy + idy * mh - m2h + frmh1;

                    int xw1 = imgvw;
                    int xh1 = imgvh;

                    // The direct draw gets the 0.75 px overlap.
                    g.DrawImage(img, new RectangleF(xx1, xy1, xw1 + adddot_comma, xh1 + adddot_comma));

                    // A separate copy at the picture's size is rendered for pictwp, with the same
                    // quality settings as g.
                    if (pictwp != null)
                    {
                        pictwp.SetSubPictRect(ix, iy, new Rectangle(xx1, xy1, xw1, xh1));
                       
                        Bitmap xbmp = new Bitmap(xw1,xh1,g);
                        Graphics xg = Graphics.FromImage(xbmp);
                        xg.TranslateTransform(-xx1, -xy1);
                        xg.InterpolationMode = g.InterpolationMode;
                        xg.PixelOffsetMode = g.PixelOffsetMode;
                        xg.SmoothingMode = g.SmoothingMode;
                        xg.DrawImage(img, new Rectangle(xx1, xy1, xw1, xh1));
                        xg.Dispose();
                        xg = null;
                        pictwp.SetSubPictBmp(ix, iy, xbmp, new Rectangle(0, 0, xbmp.Width, xbmp.Height));
                    }
                }
                else
                {
                    // With pictwp, the fit-and-repeat picture is composed in a bitmap whose bounds
                    // do the clipping. The bitmap is then drawn onto g.
                    if (pictwp != null)
                    {
                        int xx1 = ofsx + idx * mw - m2w + frmw1;
                        int xy1 = ofsy + idy * mh - m2h + frmh1;

                        int xw1 = imgvw;
                        int xh1 = imgvh;

                        pictwp.SetSubPictRect(ix, iy, new Rectangle(xx1, xy1, xw1, xh1));

                        // The bitmap takes g's resolution and is translated so the tile's
                        // coordinates land at its origin.
                        Bitmap xbmp = new Bitmap(xw1, xh1, g);
                        Graphics xg = Graphics.FromImage(xbmp);
                        xg.TranslateTransform(-xx1, -xy1);

                        xg.InterpolationMode = g.InterpolationMode;
                        xg.PixelOffsetMode = g.PixelOffsetMode;
                        xg.SmoothingMode = g.SmoothingMode;

                        double xd1 = (double)xw1 / (double)img.Width;
                        double xd2 = (double)xh1 / (double)img.Height;

                        double xd3; // rate
                        int xmode;
                        if (xd1 <= xd2)
                        {
                            // xh is 1;
                            xd3 = xd1;
                            xmode = 0;
                        }
                        else
                        {
                            // xw is 1
                            xd3 = xd2;
                            xmode = 1;
                        }

                        // Fit and repeat follow the same rules as FilmTmpObjs, with a minimum copy
                        // size of 1 px to avoid dividing by zero.
                        int xw2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Width), 1);
                        int xh2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Height), 1);

                        int xx2 = (xw1 - xw2) / 2;
                        int xy2 = (xh1 - xh2) / 2;

                        if (xmode == 0)
                        {
                            // The copies needed per side are capped at allow_in_n2, with the step
                            // widened to reach the edge, as described in FilmTmpObjs.
                            int xnn = (xy2 + xh2 - 1) / xh2;
                            int xyy;

                            if (xnn > allow_in_n2)
                            {
                                xnn = allow_in_n2;
                                if (xnn != 0)
                                {
                                    xyy = (xy2 + xnn - 1) / xnn;
                                    if (xyy < xh2)
                                        xyy = xh2;
                                }
                                else
                                    xyy = xy2;

                            }
                            else
                                xyy = xh2;


                            for (int xp = -xnn; xp <= xnn; xp++)
                            {
                                if (xp == 0)
                                    continue;
                                xg.DrawImage(img, new RectangleF(xx1 + xx2, xy1 + xy2 + xp * xyy,
                                    xw2 + adddot_comma, xh2 + adddot_comma));
                            }
                        }
                        else
                        {
                            int xnn = (xx2 + xw2 - 1) / xw2;
                            int xyy;
                            if (xnn > allow_in_n2)
                            {
                                xnn = allow_in_n2;
                                if (xnn != 0)
                                {
                                    xyy = (xx2 + xnn - 1) / xnn;
                                    if (xyy < xw2)
                                        xyy = xw2;
                                }
                                else
                                    xyy = xx2;
                            }
                            else
                                xyy = xw2;

                            for (int xp = -xnn; xp <= xnn; xp++)
                            {
                                if (xp == 0)
                                    continue;
                                xg.DrawImage(img, new RectangleF(xx1 + xx2 + xp * xyy, xy1 + xy2,
                                    xw2 + adddot_comma, xh2 + adddot_comma));
                            }


                        }

                        xg.DrawImage(img, new RectangleF(xx1 + xx2, xy1 + xy2,
                                    xw2 + adddot_comma, xh2 + adddot_comma));

                        xg.Dispose();
                        xg = null;

                        // The composed bitmap is copied at its own size, plus the 0.75 px overlap,
                        // with Bilinear. The caller's mode is restored afterwards.
                        InterpolationMode xorgmode = g.InterpolationMode;
                        g.InterpolationMode = InterpolationMode.Bilinear;
                        g.DrawImage(xbmp, new RectangleF(xx1, xy1,
                            xw1 + adddot_comma, xh1 + adddot_comma));
                        g.InterpolationMode = xorgmode;

                        // pictwp receives the bitmap. This method does not dispose it.
                        pictwp.SetSubPictBmp(ix, iy, xbmp, new Rectangle(0, 0, xbmp.Width, xbmp.Height));
                    }
                    else
                    {
                        // Direct path for other-sized images: copies are drawn straight onto g
                        // under a clip limited to the tile.
                        int xx1 = ofsx + idx * mw - m2w + frmw1;
                        int xy1 = ofsy + idy * mh - m2h + frmh1;

                        int xw1 = imgvw;
                        int xh1 = imgvh;

                        Region xr1 = g.Clip;
                        // The clip is one pixel larger than the picture, so the 0.75 px overlap of
                        // edge copies is kept. It is intersected with the current clip so nothing
                        // lands outside destrect.
                        Region xr2 = new Region(new Rectangle(xx1,xy1,xw1 + 1,xh1 + 1));
                        xr2.Intersect(xr1);
                        g.Clip = xr2;

                        double xd1 = (double)xw1 / (double)img.Width;
                        double xd2 = (double)xh1 / (double)img.Height;

                        double xd3; // rate
                        int xmode;
                        if (xd1 <= xd2)
                        {
                            // xh is 1;
                            xd3 = xd1;
                            xmode = 0;
                        }
                        else
                        {
                            // xw is 1
                            xd3 = xd2;
                            xmode = 1;
                        }

                        int xw2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Width), 1);
                        int xh2 = (int)System.Math.Max(System.Math.Round(xd3 * img.Height), 1);

                        int xx2 = (xw1 - xw2) / 2;
                        int xy2 = (xh1 - xh2) / 2;

                        if (xmode == 0)
                        {
                            int xnn = (xy2 + xh2 - 1) / xh2;
                            int xyy;

                            if (xnn > allow_in_n2)
                            {
                                xnn = allow_in_n2;
                                if (xnn != 0)
                                {
                                    xyy = (xy2 + xnn - 1) / xnn;
                                    if (xyy < xh2)
                                        xyy = xh2;
                                }
                                else
                                    xyy = xy2;

                            }
                            else
                                xyy = xh2;


                            for (int xp = -xnn; xp <= xnn; xp++)
                            {
                                if (xp == 0)
                                    continue;
                                g.DrawImage(img, new RectangleF(xx1 + xx2, xy1 + xy2 + xp * xyy,
                                    xw2 + adddot_comma, xh2 + adddot_comma));
                            }
                        }
                        else
                        {
                            int xnn = (xx2 + xw2 - 1) / xw2;
                            int xyy;
                            if (xnn > allow_in_n2)
                            {
                                xnn = allow_in_n2;
                                if (xnn != 0)
                                {
                                    xyy = (xx2 + xnn - 1) / xnn;
                                    if (xyy < xw2)
                                        xyy = xw2;
                                }
                                else
                                    xyy = xx2;
                            }
                            else
                                xyy = xw2;

                            for (int xp = -xnn; xp <= xnn; xp++)
                            {
                                if (xp == 0)
                                    continue;
                                g.DrawImage(img, new RectangleF(xx1 + xx2 + xp * xyy, xy1 + xy2,
                                    xw2 + adddot_comma, xh2 + adddot_comma));
                            }


                        }

                        g.DrawImage(img, new RectangleF(xx1 + xx2, xy1 + xy2,
                                    xw2 + adddot_comma, xh2 + adddot_comma));

                        // The clip read before this tile is restored, under the same transform.
                        g.Clip = xr1;
                    }
                }
            }

            private Matrix mSavedTransform;

            /// <summary>
            /// Same as FilmTmpObjs.setupTransform: integer half of the size, then rotation in
            /// degrees. It must be paired with endTransform before the next call.
            /// </summary>
            public void setupTransform(Graphics g, Rectangle destrect, float rotateF)
            {
                mSavedTransform = g.Transform;
                g.TranslateTransform((float)(destrect.Width / 2) + destrect.X, (float)(destrect.Height / 2) + destrect.Y);
                g.RotateTransform(rotateF);
            }

            public void endTransform(Graphics g)
            {
                g.Transform = mSavedTransform;
            }
        }
    }
}
