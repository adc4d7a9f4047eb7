/*
 * Draws a film strip: a background frame picture plus sub-pictures, rotated about the film's
 * center and scaled. Position, angle and scale come from mDrawInfo when it is set, otherwise from
 * the record with scale 1. A picture with no bitmap is drawn as a placeholder in its BoneColor,
 * which SetupSubBoneColor fills with random colors. The Graphics transform is saved first and
 * restored at the end, so later layers are not affected.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxsaNix.Character {
    class PictCh_V2Film : PictCh {
        PictChMedia.PictWp_V2Film mPictWp = null;
        public override void Dispose() {
            if (mPictWp != null) {
                mPictWp.Dispose();
                mPictWp = null;
            }
            base.Dispose();
        }
        public override PictChMedia.PictWpData GetPictWp() { return mPictWp; }
        public override void SetPictWp(PictChMedia.PictWpData pictwp) { mPictWp = pictwp as PictChMedia.PictWp_V2Film; }

        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {

            PictChMedia.PictWp_V2Film pw = mPictWp;
            if (pw == null) {
                return 0;
            }

            RectangleF destrect;
            float angle;
            float scale;
            if (mDrawInfo != null) {
                destrect = mDrawInfo.TargetRect();
                angle = mDrawInfo.TargetAngle();
                scale = mDrawInfo.Scale;
            } else {
                destrect = pw.DestRect;
                angle = pw.Angle;
                scale = 1.0f;
            }

            Matrix old = g.Transform;

            // The record's DestRect is the film's rest position, and paperOffX/Y is how far the
            // current target's center has moved from it. Example: paper (100,50,200,100) has its
            // center at (200,100), and target (150,50,200,100) has its center at (250,100), so
            // paperOffX is 50 and paperOffY is 0. The int casts drop any fractions.
            RectangleF paperrect = pw.DestRect;

            PointF filmCenter = PictChEnv.DrawInfo.GetRectCenterF(paperrect);

            int paperOffX = (int)((destrect.X + destrect.Width / 2) - (paperrect.X + paperrect.Width / 2));
            int paperOffY = (int)((destrect.Y + destrect.Height / 2) - (paperrect.Y + paperrect.Height / 2));

            int offsetx = 0;
            int offsety = 0;

            int tx, ty;
            tx = (int)filmCenter.X;
            ty = (int)filmCenter.Y;

            // Moves the origin to the paper center and rotates there, shifting both rectangles by
            // the same amount into that frame.
            if (angle != 0 || scale != 1.0f || tx != 0 || ty != 0) {
                destrect.Offset(-tx, -ty);
                paperrect.Offset(-tx, -ty);

                g.TranslateTransform(tx, ty);
                g.RotateTransform(angle);
            }

            // 背景
            PictChMedia.PictInfo bkinfo = pw.GetFilmPictInfo();
            if (bkinfo != null) {
                RectangleF drect = bkinfo.DestRect;
                if (drect != System.Drawing.RectangleF.Empty) {

                    // The background is recentered on its own center and the origin moves by the
                    // paper offset plus that center, then scale applies. offsetx/offsety keep that
                    // center so the sub-pictures below land in the same frame. If this block is
                    // skipped, or there is no background or its DestRect is empty, no scale or
                    // paper offset reaches the sub-pictures.
                    if (angle != 0 || scale != 1.0f || paperOffX != 0 || paperOffY != 0) {

                        PointF ct = PictChEnv.DrawInfo.GetRectCenterF(drect);
                        int offx = (int)(ct.X);
                        int offy = (int)(ct.Y);

                        offsetx += offx;
                        offsety += offy;

                        drect.Offset(-offx, -offy);

                        g.TranslateTransform(paperOffX + offx, paperOffY + offy);
                        g.ScaleTransform(scale, scale);
                    }
                    if (bkinfo.Bmp == null) {
                        // A background without a bitmap is only outlined, while sub-pictures
                        // without one are filled.
                        g.DrawRectangle(new Pen(bkinfo.BoneColor), drect.X, drect.Y, drect.Width, drect.Height);
                    } else {
                        // SrcRect picks the part of the bitmap, in pixels, that is stretched into
                        // drect.
                        RectangleF src = new RectangleF(bkinfo.SrcRect.X, bkinfo.SrcRect.Y, bkinfo.SrcRect.Width, bkinfo.SrcRect.Height);
                        g.DrawImage(bkinfo.Bmp, drect, src, GraphicsUnit.Pixel);
                    }
                }
            }

            // フィルム本体
            int childnum = pw.SubPictNum;
            for (int i = 0; i < childnum; i++) {
                PictChMedia.PictInfo child = pw.GetSubPictInfo(i);
                if (child != null) {
                    RectangleF drect = child.DestRect;

                    // Undoes the background's center shift so sub-pictures keep their place next
                    // to the frame.
                    drect.Offset(-offsetx, -offsety);

                    if (child.Bmp == null) {
                        Brush b = new SolidBrush(child.BoneColor);
                        g.FillRectangle(b, drect);
                        b.Dispose();
                    } else {
                        RectangleF src = new RectangleF(child.SrcRect.X, child.SrcRect.Y, child.SrcRect.Width, child.SrcRect.Height);
                        g.DrawImage(child.Bmp, drect, src, GraphicsUnit.Pixel);
                    }
                }
            }

            g.Transform = old;

            return 0;
        }
        /// <summary>
        /// Gives each sub-picture, then the frame, an opaque random color, using three draws from
        /// rnd for each. Does nothing when no record is set.
        /// </summary>
        public void SetupSubBoneColor(Random rnd) {
            PictChMedia.PictWp_V2Film pw = mPictWp;
            if (pw != null) {
                int childnum = pw.SubPictNum;
                for (int i = 0; i < childnum; i++) {
                    PictChMedia.PictInfo child = pw.GetSubPictInfo(i);
                    if (child != null) {
                        child.BoneColor = Color.FromArgb(255, rnd.Next(256), rnd.Next(256), rnd.Next(256));
                    }
                }

                PictChMedia.PictInfo bkinfo = pw.GetFilmPictInfo();
                if (bkinfo != null) {
                    bkinfo.BoneColor = Color.FromArgb(255, rnd.Next(256), rnd.Next(256), rnd.Next(256));
                }
            }
        }
    }
}
