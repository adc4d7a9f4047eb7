/*
 * Draws one bitmap region from a V2RoundFade record into its target rectangle, rotating about the
 * rectangle's center when the angle is not zero. The target comes from mDrawInfo when it is set,
 * otherwise from the record. The code itself applies no mask, alpha or image attributes; its steps
 * match PictCh_V2Photo.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxsaNix.Character {
    class PictCh_V2RoundFade : PictCh {
        PictChMedia.PictWp_V2RoundFade mPictWp = null;
        public override void Dispose() {
            if (mPictWp != null) {
                mPictWp.Dispose();
                mPictWp = null;
            }
            base.Dispose();
        }
        public override PictChMedia.PictWpData GetPictWp() { return mPictWp; }
        public override void SetPictWp(PictChMedia.PictWpData pictwp) { mPictWp = pictwp as PictChMedia.PictWp_V2RoundFade; }

        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {

            if (mPictWp != null) {

                Rectangle pictrect;
                Bitmap bmp = mPictWp.GetBmp(out pictrect);
                // A record whose GetBmp returns null draws nothing, and the base rendering is not
                // used in that case.
                if (bmp != null) {

                    RectangleF destrect;
                    float angle;

                    if (mDrawInfo != null) {
                        destrect = mDrawInfo.TargetRect();
                        angle = mDrawInfo.TargetAngle();
                    } else {
                        destrect = mPictWp.DestRect;
                        angle = mPictWp.Angle;
                    }
                    Matrix old = g.Transform;


                    // Centers the rectangle on the origin before rotating, so a nonzero angle
                    // turns the image about its own middle.
                    if (angle != 0) {
                        float x = destrect.X + destrect.Width / 2;
                        float y = destrect.Y + destrect.Height / 2;
                        g.TranslateTransform(x, y);
                        g.RotateTransform(angle);
                        destrect.Offset(-x, -y);
                    }

                    g.DrawImage(bmp, destrect, new RectangleF(pictrect.X, pictrect.Y, pictrect.Width, pictrect.Height), GraphicsUnit.Pixel);

                    // Restores the transform so the rotation does not carry into later drawing.
                    g.Transform = old;
                }

            } else {
                base.RenderPict(g, clientrect, env);
            }
            return 0;
        }
    }
}
