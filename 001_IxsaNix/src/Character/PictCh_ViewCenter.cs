/*
 * Draws a picture character from a PictWp_ViewCenter wrapper. RenderPict gets a bitmap and source
 * rectangle from the wrapper, takes the target rectangle and angle from mDrawInfo if set or from
 * the wrapper otherwise, and draws the bitmap rotated about the target's center. Without a wrapper
 * the base class draws instead.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IxsaNix.Character;
using static IxsaNix.Character.PictChMedia;

namespace IxsaNix.Character
{
/// <summary>
/// 画像文字<br/>
/// 集約表示用画像
/// </summary>
public class PictCh_ViewCenter :PictCh
{
    private PictWp_ViewCenter mPictWp = null;

    public override void Dispose()
    {
        if (mPictWp != null) {
            mPictWp.Dispose();
            mPictWp = null;
        }
        base.Dispose();
    }

    public override PictWpData GetPictWp()
    {
        return mPictWp;
    }

    public override void SetPictWp(PictWpData pictwp)
    {
        // The as cast leaves mPictWp null for any other wrapper type, which makes RenderPict fall
        // back to the base rendering.
        mPictWp = pictwp as PictWp_ViewCenter;
    }

    protected override int RenderPict(Graphics g, System.Drawing.Rectangle clientrect, PictChEnv env)
    {
        if (mPictWp != null) {
            Rectangle srcrect;
            Bitmap bmp = mPictWp.GetBmp(out srcrect);
            if (bmp != null) {
                RectangleF destrect;
                float angle;
                if (mDrawInfo != null) {
                    destrect = mDrawInfo.TargetRect();
                    angle = mDrawInfo.TargetAngle();
                } 
                else {
                    destrect = mPictWp.DestRect;
                    angle = mPictWp.Angle;
                }
                Matrix mat = g.Transform;
                if (angle != 0) {
                    float bx = destrect.X + destrect.Width/2;
                    float by = destrect.Y + destrect.Height/2;
                    g.TranslateTransform(bx, by);
                    g.RotateTransform(angle);
                    // Moving the rectangle by minus its center puts it around the new origin, so
                    // the rotation turns it about its own center; e.g. (100,50,40,20) becomes
                    // (-20,-10,40,20).
                    destrect.Offset(-bx, -by);
                }
                g.DrawImage(bmp, destrect, new RectangleF(srcrect.X,srcrect.Y,srcrect.Width,srcrect.Height), GraphicsUnit.Pixel);
                g.Transform = mat;
            }
        }
        else {
            base.RenderPict(g, clientrect, env);
        }
        return 0;
    } 
}


}
