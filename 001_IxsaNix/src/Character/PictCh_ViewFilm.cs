/*
 * Draws a scrolling film view: a strip of film pictures plus a grid of sub-pictures, all held by a
 * PictWp_ViewFilm. RenderPict takes the target rectangle, angle and scale from mDrawInfo, or from
 * the wrapper with scale 1. It turns the gap between the target center and the wrapper's DestRect
 * center into a whole-pixel scroll offset, and draws inside a transform pivoting on that DestRect
 * center. With a SubWrapRect, pictures move by the offset and wrap back into it; otherwise each
 * sub-picture cell keeps its place and shows another cell's picture. SetupSubBoneColor gives
 * pictures random fill colors for cells lacking a bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IxsaNix.Character;
using static IxsaNix.Character.PictChMedia;

namespace IxsaNix.Character
{
/// <summary>
/// 画像文字<br/>
/// 遷移表示用画像
/// </summary>
class PictCh_ViewFilm :PictCh
{
    /// <summary>
    /// Owned by this character: disposed in Dispose and replaced by SetPictWp. Null means
    /// RenderPict draws nothing.
    /// </summary>
    private PictWp_ViewFilm mPictWp = null;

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
        // A wrapper of any other type becomes null through the as cast, so RenderPict then draws
        // nothing.
        mPictWp = pictwp as PictWp_ViewFilm;
    }

    protected override int RenderPict(Graphics g, System.Drawing.Rectangle clientrect, PictChEnv env)
    {
        // Read once into a local so the whole render works on a single wrapper reference.
        PictWp_ViewFilm pictwp = mPictWp;
        if (pictwp == null) {
            return 0;
        }

        RectangleF destrect;
        float angle;
        float scale;

        if (mDrawInfo != null) {
            destrect = mDrawInfo.TargetRect();
            angle = mDrawInfo.TargetAngle();
            scale = mDrawInfo.Scale;
        } 
        else {
            destrect = pictwp.DestRect;
            angle = pictwp.Angle;
            scale = 1.0f;
        }
        RectangleF maindestrect = pictwp.DestRect;
        // Scroll offset as the integer distance between the two centers; e.g. a target at
        // (30,0,100,50) against DestRect (0,0,100,50) has centers 80 and 50, so dx is 30 and dy is
        // 0. The cast truncates toward zero.
        int dx = (int)(destrect.X+destrect.Width/2 - (maindestrect.X+maindestrect.Width/2));
        int dy = (int)(destrect.Y+destrect.Height/2 - (maindestrect.Y+maindestrect.Height/2));
        // The pivot is DestRect's center, truncated to whole pixels in cx and cy.
        PointF centerpoint = PictChEnv.DrawInfo.GetRectCenterF(maindestrect);
        Matrix mat = g.Transform;
        int cx = (int)centerpoint.X;
        int cy = (int)centerpoint.Y;
        int fnum = pictwp.FilmLineCount;
        int subpnx = pictwp.SubPictNX;
        int subpny = pictwp.SubPictNY;
        // Chooses the axis along which the extra film copies are laid out in the wrapped branch.
        int horv = pictwp.GetHorV();
        bool renderpict = false;
        Rectangle clrect = pictwp.SubWrapRect;
        // A non-empty SubWrapRect selects the branch where pictures move by the scroll offset and
        // wrap around inside that rectangle.
        if (clrect != Rectangle.Empty) {
            // The transform is set up only when it would change something. destrect and
            // maindestrect are shifted by minus the pivot so that, once the origin moves to the
            // pivot, they map back to where they were before rotation and scaling apply.
            if (angle != 0 || scale != 1.0f || cx != 0 || cy != 0) {
                destrect.Offset(-cx, -cy);
                maindestrect.Offset(-cx, -cy);
                g.TranslateTransform(cx, cy);
                g.RotateTransform(angle);
                g.ScaleTransform(scale, scale);
            }
            // The film strip is drawn three times, at -1, 0 and +1 wrap sizes along the film axis,
            // so pictures leaving one end still show from a neighboring copy. Only the middle copy
            // (cn 0) uses the plain scroll offset.
            for (int cn=-1; cn<=1; cn++) {
                int addx = dx;
                int addy = dy;
                if (cn != 0) {
                    if (horv == PictWp_ViewFilm.HorV_Horizontal) {
                        addx += clrect.Width *cn;
                    }
                    else 
                    {
                        addy += clrect.Height *cn;
                    }
                }
                for (int jj=0; jj<fnum; jj++) {
                    PictInfo pinfo = pictwp.GetFilmPictInfo(jj);
                    if (pinfo == null) {
                        continue;
                    }
                    RectangleF destinfo = pinfo.DestRect;
                    // Film entries with an empty rectangle are skipped in both branches.
                    if (destinfo == RectangleF.Empty) {
                        continue;
                    }
                    destinfo.Offset(addx, addy);
                    // Each axis is corrected by at most one wrap size. A rectangle wholly left of
                    // the area moves right by its width, and one wholly right of it moves left;
                    // the same holds vertically. E.g. with an area from 0 to 200, a picture with
                    // Right -5 moves by +200, while one with Right -205 stays outside.
                    if (destinfo.Right < clrect.Left) {
                        destinfo.X += clrect.Width;
                    }
                    if (destinfo.Left > clrect.Right) {
                        destinfo.X -= clrect.Width;
                    }
                    if (destinfo.Bottom < clrect.Top) {
                        destinfo.Y += clrect.Height;
                    }
                    if (destinfo.Top > clrect.Bottom) {
                        destinfo.Y -= clrect.Height;
                    }
                    // Without a bitmap the cell is filled with its BoneColor.
                    if (pinfo.Bmp == null) {
                        using (Brush bonebrush = new SolidBrush(pinfo.BoneColor)) g.FillRectangle(bonebrush, destinfo);
                        // A half-transparent outline whose color marks the copy: red for cn -1,
                        // green for cn 0, blue for cn 1.
                        using (Pen pen = new Pen(Color.FromArgb(0x80, cn<0?0xff:0x00, cn==0?0xff:0x00, cn>0?0xff:0x00)))
                        g.DrawRectangle(pen,
                                    destinfo.X,destinfo.Y,destinfo.Width,destinfo.Height);
                    }
                    else {
                        // SrcRect is converted to float so the RectangleF overload of DrawImage
                        // can be used with pixel units.
                        RectangleF srcinfo = new RectangleF(pinfo.SrcRect.X, pinfo.SrcRect.Y, pinfo.SrcRect.Width, pinfo.SrcRect.Height);
                        g.DrawImage(pinfo.Bmp, destinfo, srcinfo, GraphicsUnit.Pixel);
                        renderpict = true;
                    }
                }
            }
            // Sub-pictures are drawn once, with the scroll offset and the same single-step wrap as
            // film pictures, but without extra copies.
            for (int ly=0; ly<subpny; ly++) {
                for (int lx=0; lx<subpnx; lx++) {
                    PictInfo pinfo = pictwp.GetSubPictInfo(lx, ly);
                    if (pinfo == null) {
                        continue;
                    }
                    RectangleF destinfo = pinfo.DestRect;
                    destinfo.Offset(dx, dy);
                    if (destinfo.Right < clrect.Left) {
                        destinfo.X += clrect.Width;
                    }
                    if (destinfo.Left > clrect.Right) {
                        destinfo.X -= clrect.Width;
                    }
                    if (destinfo.Bottom < clrect.Top) {
                        destinfo.Y += clrect.Height;
                    }
                    if (destinfo.Top > clrect.Bottom) {
                        destinfo.Y -= clrect.Height;
                    }
                    if (pinfo.Bmp == null) {
                        Brush bonebrush = new SolidBrush(pinfo.BoneColor);
                        g.FillRectangle(bonebrush, destinfo);
                        bonebrush.Dispose();
                    }
                    else {
                        RectangleF srcinfo = new RectangleF(pinfo.SrcRect.X, pinfo.SrcRect.Y, pinfo.SrcRect.Width, pinfo.SrcRect.Height);
                        g.DrawImage(pinfo.Bmp, destinfo, srcinfo, GraphicsUnit.Pixel);
                        renderpict = true;
                    }
                }
            }
        }
        else {
            // Without a wrap area the same transform is applied. Film pictures are drawn at their
            // own rectangles with no scroll offset, and entries without a bitmap are only
            // outlined.
            if (angle != 0 || scale != 1.0f || cx != 0 || cy != 0) {
                destrect.Offset(-cx, -cy);
                maindestrect.Offset(-cx, -cy);
                g.TranslateTransform(cx, cy);
                g.RotateTransform(angle);
                g.ScaleTransform(scale, scale);
            }
            for (int jj=0; jj<fnum; jj++) {
                PictInfo pinfo = pictwp.GetFilmPictInfo(jj);
                if (pinfo == null) {
                    continue;
                }
                Rectangle destinfo = pinfo.DestRect;
                if (destinfo == Rectangle.Empty) {
                    continue;
                }
                if (pinfo.Bmp == null) {
                    using (Pen pen = new Pen(pinfo.BoneColor))
                    g.DrawRectangle(pen,
                                destinfo);
                }
                else {
                    g.DrawImage(pinfo.Bmp, destinfo, pinfo.SrcRect, GraphicsUnit.Pixel);
                    renderpict = true;
                }
            }
            for (int ly=0; ly<subpny; ly++) {
                for (int lx=0; lx<subpnx; lx++) {
                    PictInfo pinfo = pictwp.GetSubPictInfo(lx, ly);
                    if (pinfo == null) {
                        continue;
                    }
                    RectangleF orgdestinfo = pinfo.DestRect;
                    // Rather than moving rectangles, each cell keeps its position and shows the
                    // picture of the cell that the offset shifts into it. The division is done in
                    // floats and the cast truncates toward zero; e.g. ly 0, dy 60 and height 50
                    // give -1.2, then -1, which the loops below wrap to subpny-1.
                    int koy = (int)(ly - dy/orgdestinfo.Height);
                    int kox = (int)(lx - dx/orgdestinfo.Width);
                    // These loops wrap both indices into the grid by adding or subtracting the
                    // count, so any offset maps to an existing cell.
                    while (koy >= subpny) {
                        koy -= subpny;
                    }
                    while (kox >= subpnx) {
                        kox -= subpnx;
                    }
                    while (koy < 0) {
                        koy += subpny;
                    }
                    while (kox < 0) {
                        kox += subpnx;
                    }
                    // The mapped picture is drawn into orgdestinfo, which is the rectangle of the
                    // cell being visited.
                    PictInfo orgpinfo = pictwp.GetSubPictInfo(kox, koy);
                    if (orgpinfo == null) {
                        continue;
                    }
                    if (orgpinfo.Bmp == null) {
                        Brush bonebrush = new SolidBrush(orgpinfo.BoneColor);
                        g.FillRectangle(bonebrush, orgdestinfo);
                        bonebrush.Dispose();
                    }
                    else {
                        RectangleF srcinfo = new RectangleF(orgpinfo.SrcRect.X,orgpinfo.SrcRect.Y,orgpinfo.SrcRect.Width,orgpinfo.SrcRect.Height);
                        g.DrawImage(orgpinfo.Bmp, orgdestinfo, srcinfo, GraphicsUnit.Pixel);
                        renderpict = true;
                    }
                }
            }
        }

        // If no bitmap was drawn at all, an outline of the target rectangle in mDrawInfo's
        // BoneColor marks where the character sits. Without mDrawInfo nothing more is drawn.
        if (!renderpict && mDrawInfo != null) {
            using (Pen pen = new Pen(mDrawInfo.BoneColor))
            g.DrawRectangle(pen,
                        destrect.X,destrect.Y,destrect.Width,destrect.Height);
        }
        // Restores the matrix saved before any translate, rotate or scale, so later drawing on the
        // same Graphics is unaffected.
        g.Transform = mat;
        return 0;
    }


    /// <summary>
    /// Assigns a random opaque color to each sub-picture and film picture; cells with no bitmap are
    /// filled with it. Does nothing without a wrapper.
    /// </summary>
    public void SetupSubBoneColor(Random rnd)
    {
        PictWp_ViewFilm pictwp = mPictWp;
        if (pictwp != null) {
            int subpnx = pictwp.SubPictNX;
            int subpny = pictwp.SubPictNY;
            for (int ly=0; ly<subpny; ly++) {
                for (int lx=0; lx<subpnx; lx++) {
                    PictInfo pinfo = pictwp.GetSubPictInfo(lx, ly);
                    if (pinfo != null) {
                        // Next(0x100) yields 0 to 255 for each channel, and alpha is fixed at
                        // 0xff.
                        pinfo.BoneColor = Color.FromArgb(0xff, rnd.Next(0x100), rnd.Next(0x100), rnd.Next(0x100));
                    }
                }
            }
            int fnum = pictwp.FilmLineCount;
            for (int ir=0; ir<fnum; ir++) {
                PictInfo pinfo = pictwp.GetFilmPictInfo(ir);
                if (pinfo != null) {
                    pinfo.BoneColor = Color.FromArgb(0xff, rnd.Next(0x100), rnd.Next(0x100), rnd.Next(0x100));
                }
            }
        }
    }

}
}
