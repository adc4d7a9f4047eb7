/*
 * Scales an image to fit a destination area, gives it a soft alpha fade toward its edges, and
 * draws it rotated about a point offset from the area's centre. The three public
 * drawImageRoundFade variants differ only in the scale factor they compute (fit both sides, fit
 * height, fit width). Each of them passes that factor to drawImageRoundFadeDD, which builds the
 * faded bitmap, draws it clipped to the destination, and returns it. The caller then either hands
 * the bitmap and its target rectangle to the optional view object, which keeps it, or disposes it.
 */
using System;
using System.Linq;
using System.Text;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// Bundles a drawing surface and its destination rectangle, a bitmap with its own destination
    /// rectangle, a locked-bytes helper and a source image, so they can be passed around as one
    /// value.
    /// </summary>
    internal class DrawWallTarget
    {
        public Graphics g;
        public Rectangle g_destrect;
        public Bitmap g_bmp;
        public Rectangle g_bmp_destrect;
        public BitmapLock.LockAndBytes g_lab;
        public Image srcimg;
    }

    /// <summary>
    /// Drawing settings read by the fade drawing code. Each value changes only through its setter,
    /// and the getters have no side effects.
    /// </summary>
    internal class DrawWallPaperParam
    {
        /// <summary>
        /// Used whenever a settings object is supplied; the drawing code falls back to High on its
        /// own when the settings object is null.
        /// </summary>
        private InterpolationMode mInterpolation = 
            InterpolationMode.High;
        public InterpolationMode Interpolation
        {
            get { return mInterpolation; }
        }
        public void SetInterpolation(InterpolationMode val)
        {
            mInterpolation = val;
        }

        /// <summary>
        /// Holds the enum's default value until SetPixelOffsetMode is called.
        /// </summary>
        PixelOffsetMode mPixelOffsetMode;
        public PixelOffsetMode PixelOffsetMode
        {
            get { return mPixelOffsetMode; }
        }
        public void SetPixelOffsetMode(PixelOffsetMode mode)
        {
            mPixelOffsetMode = mode;
        }

    }
    internal class DrawWallPaperF1
    {
        // destrect の中央を中心としてofs分だけズラした座標の原点として
        // bmpを拡大してtransrate,rotateをかけて表示します
        public static void drawImageRoundFade(
            Graphics g,
            Rectangle destrect,
            Image img,
            int ofsx,
            int ofsy,
            float divN,
            float rotateF,
            DrawWallPaperParam drawprm,
            IxsaNix.Character.PictChMedia.PictWp_ViewRoundFade pictwp = null
            )
        {
            if (img == null)
            {
                return;
            }
            // A zero divisor would give an infinite scale, so it is treated as 1, meaning no extra
            // shrink.
            if (divN == 0.0f)
            {
                divN = 1.0f;
            }

            // Per-axis ratios that make the image fill destrect, shrunk by divN. For an 800x600
            // area, a 1600x900 image and divN 1, hr is 0.667 and wr is 0.5.
            float hr = (float)destrect.Height / (float)img.Height / divN;
            float wr = (float)destrect.Width / (float)img.Width / divN;
            // Taking the smaller ratio makes the whole image fit. In the example the result is
            // 0.5, which gives an 800x450 bitmap.
            float rr = Math.Min(hr, wr);

            Rectangle tgtrect;
            // The returned bitmap belongs to this method from here on. It is null when nothing was
            // drawn.
            Bitmap bmptgt = drawImageRoundFadeDD(rr, g, destrect, img, ofsx, ofsy, rotateF,drawprm ,out tgtrect);
            if (bmptgt != null && pictwp!=null )
            {
                    // The view object receives the screen rectangle and the faded bitmap and keeps
                    // the bitmap, so it is not disposed on this path.
                    pictwp.SetDestRect(
                        tgtrect.X,
                        tgtrect.Y,
                        tgtrect.Width,
                        tgtrect.Height
                        );
                    pictwp.SetBmp(
                        bmptgt,
                        new System.Drawing.Rectangle(0,0,bmptgt.Width,bmptgt.Height)
                        );
            }
            else if (bmptgt != null)
            {
                // With no view object to own it, the bitmap was only needed for the draw that
                // already happened.
                bmptgt.Dispose();
            }
        }
        
        /// <summary>
        /// Scales by height alone, so the image fills the area's height divided by divN and any
        /// excess width is cut off by the clip in drawImageRoundFadeDD.
        /// </summary>
        public static void drawImageRoundFadeH(
            Graphics g,
            Rectangle destrect,
            Image img,
            int ofsx,
            int ofsy,
            float divN,
            float rotateF,
            DrawWallPaperParam drawprm,
            IxsaNix.Character.PictChMedia.PictWp_V2RoundFade pictwp = null
            )
        {
            if (img == null)
            {
                return;
            }
            if (divN == 0.0f)
            {
                divN = 1.0f;
            }
            float hr = (float)destrect.Height / (float)img.Height / divN;

            Rectangle tgtrect;
            Bitmap bmptgt = drawImageRoundFadeDD(hr, g, destrect, img, ofsx, ofsy, rotateF, drawprm, out tgtrect);
            if (bmptgt != null && pictwp != null)
            {
                pictwp.SetDestRect(
                    tgtrect.X,
                    tgtrect.Y,
                    tgtrect.Width,
                    tgtrect.Height
                    );
                pictwp.SetBmp(
                    bmptgt,
                    new System.Drawing.Rectangle(0, 0, bmptgt.Width, bmptgt.Height)
                    );
            }
            else if (bmptgt != null)
            {
                bmptgt.Dispose();
            }
        }

        /// <summary>
        /// Scales by width alone, so the image fills the area's width divided by divN and any
        /// excess height is clipped.
        /// </summary>
        public static void drawImageRoundFadeV(
            Graphics g,
            Rectangle destrect,
            Image img,
            int ofsx,
            int ofsy,
            float divN,
            float rotateF,
            DrawWallPaperParam drawprm,
            IxsaNix.Character.PictChMedia.PictWp_V2RoundFade pictwp = null
            )
        {
            if (img == null)
            {
                return;
            }
            if (divN == 0.0f)
            {
                divN = 1.0f;
            }
            float wr = (float)destrect.Width / (float)img.Width / divN;  

            Rectangle tgtrect;
            Bitmap bmptgt = drawImageRoundFadeDD(wr, g, destrect, img, ofsx, ofsy, rotateF, drawprm, out tgtrect);
            if (bmptgt != null && pictwp != null)
            {
                pictwp.SetDestRect(
                    tgtrect.X,
                    tgtrect.Y,
                    tgtrect.Width,
                    tgtrect.Height
                    );
                pictwp.SetBmp(
                    bmptgt,
                    new System.Drawing.Rectangle(0, 0, bmptgt.Width, bmptgt.Height)
                    );
            }
            else if (bmptgt != null)
            {
                bmptgt.Dispose();
            }
        }


        /// <summary>
        /// Does the shared work in a fixed order: scale the image into a new ARGB bitmap, overwrite
        /// its alpha channel with the fade mask, then draw it onto g and restore g's state. The out
        /// parameter tgtrect is always assigned, and it is Rectangle.Empty whenever null is
        /// returned.
        /// </summary>
        static Bitmap drawImageRoundFadeDD(
            float dd,
            Graphics g,
            Rectangle destrect,
            Image img,
            int ofsx,
            int ofsy,
            float rotateF,
            DrawWallPaperParam drawprm,
            out Rectangle tgtrect)
        {
            if (img == null)
            {
                tgtrect = Rectangle.Empty;
                return null;
            }
            // Truncation to int can reach 0 for very small scales, for example a 1-pixel-wide
            // image at dd 0.5, and the following check catches that case.
            int W = (int)(dd * img.Width);
            int H = (int)(dd * img.Height);
            if (W <= 0 || H <= 0)
            {
                tgtrect = Rectangle.Empty;
                return null;
            }

            // 中心
            int bW2 = W / 2;
            int bH2 = H / 2;

            // A 32bpp ARGB bitmap is needed so each pixel has an alpha byte that the mask can
            // write.
            Bitmap bmp = new System.Drawing.Bitmap(W, H, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Rectangle destrect2 = new Rectangle(0, 0, bmp.Width, bmp.Height);
            Graphics g2 = Graphics.FromImage(bmp);
            if (drawprm == null)
            {
                g2.InterpolationMode = InterpolationMode.High;
            }
            else
            {
                g2.InterpolationMode = drawprm.Interpolation;
            }
            // Draws the whole source image stretched into the W x H bitmap, so that the mask below
            // works in output pixels.
            g2.DrawImage(img, destrect2);
            g2.Dispose();

            // この辺でalphamask処理
            BitmapLock.LockAndBytes lab = new BitmapLock.LockAndBytes();
            lab.SetBmp(bmp,destrect2);

            {
                // The mask is applied only to 4-byte pixels. Any other layout leaves the bitmap
                // opaque, but it is still drawn and returned.
                if (lab.PixelBytes() == 4)
                {
                    lab.LockCopy();
                    {
                        byte[] textmap = lab.GetBytes();
                        int img_width = lab.GetWidth();
                        int img_height = lab.GetHeight();
                        int Stride = lab.GetStride();
                        int pixsize = lab.PixelBytes();
                        {
                            // Half sizes in pixels. Distances from the centre are divided by them
                            // so that the centre is 0 and each edge is about 1.
                            int imgHH = img_height / 2;
                            int imgWW = img_width / 2;

                            float yscale_base = 1.0f / (float)imgHH;
                            float xscale_base = 1.0f / (float)imgWW;

                            float aspectScaleX = 0.6f;
                            float aspectScaleY = 0.6f;

                            {
                                float ww = W * aspectScaleX;
                                float hh = H * aspectScaleY;
                                // Pushes the fade start outward on the longer axis, scaled by the
                                // square root of the aspect ratio. For 800x450 the root is 1.333,
                                // so aspectScaleX becomes 1 - 0.4/1.333 = 0.7 while aspectScaleY
                                // stays 0.6.
                                if (W > H)
                                {
                                    aspectScaleX = (1 - (float)((1 - aspectScaleX) / Math.Sqrt(ww / hh)));
                                }
                                else
                                {
                                    aspectScaleY = (1 - (float)((1 - aspectScaleY) / Math.Sqrt(hh / ww)));
                                }
                            }

                            // Turns the band between the fade start and the edge into a 0..1
                            // range. With aspectScaleX 0.7, xscaleB is 3.33.
                            float xscaleB = 1.0f / (1 - aspectScaleX);
                            float yscaleB = 1.0f / (1 - aspectScaleY);

                            for (int j = 0; j < img_height; j++)
                            {
                                int addx = Stride * j;

                                float cy = Math.Abs(j - imgHH) * yscale_base;

                                // Remaps the normalized distance so that 0 is the start of the
                                // fade band. Pixels nearer the centre are clamped to 0 and stay
                                // fully opaque.
                                cy = Math.Max(((cy - aspectScaleY) * yscaleB), 0.0f);

                                float cy2 = cy * cy;

                                for (int i = 0; i < img_width; i++)
                                {
                                    float cx = Math.Abs(i - imgWW) * xscale_base;

                                    cx = Math.Max(((cx - aspectScaleX) * xscaleB), 0.0f);


                                    // Combines the two axes as a radius, which rounds the corners
                                    // of the fade. Once the combined value reaches 1, the pixel
                                    // becomes fully transparent.
                                    float xx = (float)Math.Sqrt(cx * cx + cy2);

                                    float divresult = 1.0f - xx;

                                    // Example: at x = 760 in an 800-wide bitmap, the normalized
                                    // distance is 0.9. That remaps to (0.9 - 0.7) * 3.33 = 0.667,
                                    // and on the centre row the alpha is about 85.
                                    float alphamask_dst_r = divresult * 255;

                                    if (alphamask_dst_r > 255.0f)
                                    {
                                        alphamask_dst_r = 255.0f;
                                    }
                                    else if (alphamask_dst_r < 0.0f)
                                    {
                                        alphamask_dst_r = 0;
                                    }

                                    // Offset 3 is the alpha byte of a 32bpp ARGB pixel in memory
                                    // order. Only alpha is written, and the colour bytes keep the
                                    // scaled image.
                                    textmap[addx + 3] = (byte)alphamask_dst_r;

                                    addx += pixsize;
                                }
                            }

                        }
                    }

                    // Writes the modified bytes back into the bitmap and releases the lock.
                    // Without this step the mask would not show up when the bitmap is drawn.
                    lab.CopyUnlock();
                }
            }

            int destcx = destrect.X + destrect.Width / 2;
            int destcy = destrect.Y + destrect.Height / 2;
            // The bitmap is centred on destrect's centre plus the offset. For a (0,0,800,600)
            // area, an 800x450 bitmap and zero offset, this gives (0,75,800,450). Rotation is not
            // reflected here.
            tgtrect = new Rectangle(destcx + ofsx - bW2, destcy + ofsy - bH2, W, H);


            // 転送先の有効領域の設定
            Region hrgn = g.Clip;
            Region hrgn2 = new Region(destrect);
            // Limits drawing to the part of destrect that lies inside g's existing clip, so the
            // image cannot spill outside either of them.
            hrgn2.Intersect(hrgn);

            g.Clip = hrgn2;

            // 伸縮モード
            InterpolationMode omode = g.InterpolationMode;
            if (drawprm == null)
            {
                g.InterpolationMode = InterpolationMode.High;
            }
            else
            {
                g.InterpolationMode = 
                    drawprm.Interpolation;
            }

            MsgBoxLog.ShowLine(MsgBoxLog.Level.DEBUG1, "draw round fade pos {0},{1}", ofsx - bW2, ofsy - bH2);
            Matrix org = g.Transform;
            // Moves the origin to the rotation centre before rotating by rotateF degrees. Drawing
            // at minus half the size then spins the bitmap about its own centre.
            g.TranslateTransform(destcx + ofsx, destcy + ofsy);
            g.RotateTransform(rotateF);
            g.DrawImage(bmp, -bW2,-bH2);
            // The transform, interpolation mode and clip are put back, so the caller's Graphics is
            // left as it was found.
            g.Transform = org;

            // 元に戻す
            g.InterpolationMode = omode;
            g.Clip = hrgn;
            hrgn.Dispose();
            hrgn2.Dispose();

            // Ownership of the faded bitmap passes to the caller.
            return bmp;
        }

    }
    
}
