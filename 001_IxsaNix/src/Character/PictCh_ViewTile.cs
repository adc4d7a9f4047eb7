/*
 * Draws a looping tile view: a grid of sub-pictures held by a PictWp_ViewTile. The grid is
 * scrolled by the distance between the target center and the wrapper's DestRect center, and drawn
 * in a transform that rotates and scales about that DestRect center. With a SubWrapRect, each tile
 * moves by the scroll offset and wraps once into the area. It is then drawn again past every area
 * edge it straddles, plus at corners where two edges meet, so the tiling looks seamless. Without
 * one, each cell keeps its place and shows the picture the offset maps into it. SetupSubBoneColor
 * colors tiles lacking a bitmap.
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
/// ループ表示用画像
/// </summary>
class PictCh_ViewTile :PictCh
{
    /// <summary>
    /// Extra width and height in pixels added to every tile drawn from a bitmap, so each image
    /// reaches 0.75 pixels past its right and bottom edges.
    /// </summary>
    private const float add_dot_comma = 0.75f;

    /// <summary>
    /// Owned by this character and disposed in Dispose. A null wrapper, which is also what
    /// SetPictWp leaves for any other wrapper type, makes RenderPict draw nothing.
    /// </summary>
    private PictWp_ViewTile mPictWp = null;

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
        mPictWp = pictwp as PictWp_ViewTile;
    }

    protected override int RenderPict(Graphics g, System.Drawing.Rectangle clientrect, PictChEnv env)
    {
        PictWp_ViewTile pictwp = mPictWp;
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
        // Whole-pixel scroll offset from DestRect's center to the target center; e.g. a target at
        // (0,40,100,50) against DestRect (0,0,100,50) gives dx 0 and dy 40.
        int dx = (int)(destrect.X+destrect.Width/2 - (maindestrect.X+maindestrect.Width/2));
        int dy = (int)(destrect.Y+destrect.Height/2 - (maindestrect.Y+maindestrect.Height/2));
        PointF centerpoint = PictChEnv.DrawInfo.GetRectCenterF(maindestrect);
        Matrix mat = g.Transform;
        int cx = (int)centerpoint.X;
        int cy = (int)centerpoint.Y;
        // The pivot is DestRect's center truncated to integers. When nothing would change, the
        // transform is left alone. Otherwise destrect and maindestrect are shifted by minus the
        // pivot, so they land where they were once the origin moves there, before rotation and
        // scaling.
        if (angle != 0 || scale != 1.0f || cx != 0 || cy != 0) {
            destrect.Offset(-cx, -cy);
            maindestrect.Offset(-cx, -cy);
            g.TranslateTransform(cx, cy);
            g.RotateTransform(angle);
            g.ScaleTransform(scale, scale);
        }
        int subpnx = pictwp.SubPictNX;
        int subpny = pictwp.SubPictNY;
        Rectangle clrect = pictwp.SubWrapRect;
        bool renderpict = false;
        if (clrect != Rectangle.Empty) {
            for (int ly=0; ly<subpny; ly++) {
                for (int lx=0; lx<subpnx; lx++) {
                    PictInfo pinfo = pictwp.GetSubPictInfo(lx, ly);
                    if (pinfo == null) {
                        continue;
                    }
                    RectangleF destinfo = pinfo.DestRect;
                    destinfo.Offset(dx, dy);
                    // Single-step wrap per axis. The right and bottom tests use >=, so a tile
                    // starting exactly on the area's right or bottom edge also moves back by one
                    // wrap size; e.g. in an area 0 to 200 wide, a tile at X 200 moves to X 0.
                    if (destinfo.Right < clrect.Left) {
                        destinfo.X += clrect.Width;
                    }
                    if (destinfo.Left >= clrect.Right) {
                        destinfo.X -= clrect.Width;
                    }
                    if (destinfo.Bottom < clrect.Top) {
                        destinfo.Y += clrect.Height;
                    }
                    if (destinfo.Top >= clrect.Bottom) {
                        destinfo.Y -= clrect.Height;
                    }
                    if (pinfo.Bmp == null) {
                        Brush bonebrush = new SolidBrush(pinfo.BoneColor);
                        g.FillRectangle(bonebrush, destinfo);
                        bonebrush.Dispose();
                    }
                    else {
                        // The enlargement is applied before destinfo is saved, so the edge tests
                        // and every repeated copy below use the enlarged rectangle.
                        destinfo.Width += add_dot_comma;
                        destinfo.Height += add_dot_comma;
                        RectangleF srcinfo = new RectangleF(pinfo.SrcRect.X, pinfo.SrcRect.Y, pinfo.SrcRect.Width, pinfo.SrcRect.Height);
                        g.DrawImage(pinfo.Bmp, destinfo, srcinfo, GraphicsUnit.Pixel);
                        renderpict = true;
                    }
                    // Bit flags for straddled edges: 0x01 left, 0x02 right, 0x04 top, 0x08 bottom.
                    // Each copy restarts from savedDestInfo so the shifts never accumulate.
                    int wrapEdges = 0;
                    RectangleF savedDestInfo = destinfo;
                    // A tile overlapping the left edge is drawn again one wrap width to the right,
                    // so its part outside the area reappears on the far side.
                    if (destinfo.Left < clrect.Left && clrect.Left <= destinfo.Right) {
                        wrapEdges |= 0x01;
                        destinfo.X += clrect.Width;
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
                    destinfo = savedDestInfo;
                    // If the tile overlaps the right edge, it is repeated one wrap width to the
                    // left.
                    if (destinfo.Left <= clrect.Right && clrect.Right < destinfo.Right) {
                        wrapEdges |= 0x02;
                        destinfo.X -= clrect.Width;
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
                    destinfo = savedDestInfo;
                    // If the tile overlaps the top edge, it is repeated one wrap height down.
                    if (destinfo.Top < clrect.Top && clrect.Top <= destinfo.Bottom) {
                        wrapEdges |= 0x04;
                        destinfo.Y += clrect.Height;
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
                    destinfo = savedDestInfo;
                    // If the tile overlaps the bottom edge, it is repeated one wrap height up.
                    if (destinfo.Top <= clrect.Bottom && clrect.Bottom < destinfo.Bottom) {
                        wrapEdges |= 0x08;
                        destinfo.Y -= clrect.Height;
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
                    // A tile on both the left and top edges also needs a diagonal copy shifted
                    // right and down, or the opposite corner would stay empty. E.g. a tile at
                    // (-10,-10,40,40) in a 200 by 200 area sets 0x01 and 0x04, so copies land at
                    // (190,-10), (-10,190) and (190,190).
                    if ((wrapEdges&0x05) == 0x05) {
                        destinfo = savedDestInfo;
                        destinfo.X += clrect.Width;
                        destinfo.Y += clrect.Height;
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
                    // For the left and bottom edges, the diagonal copy is shifted right and up.
                    if ((wrapEdges&0x09) == 0x09) {
                        destinfo = savedDestInfo;
                        destinfo.X += clrect.Width;
                        destinfo.Y -= clrect.Height;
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
                    // For the right and top edges, the diagonal copy is shifted left and down.
                    if ((wrapEdges&0x06) == 0x06) {
                        destinfo = savedDestInfo;
                        destinfo.X -= clrect.Width;
                        destinfo.Y += clrect.Height;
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
                    // For the right and bottom edges, the diagonal copy is shifted left and up.
                    if ((wrapEdges&0x0a) == 0x0a) {
                        destinfo = savedDestInfo;
                        destinfo.X -= clrect.Width;
                        destinfo.Y -= clrect.Height;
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
        }
        else {
            // Without a wrap area, each cell stays at its own rectangle and shows the picture of
            // the cell that the offset maps into it.
            for (int ly=0; ly<subpny; ly++) {
                for (int lx=0; lx<subpnx; lx++) {
                    PictInfo pinfo = pictwp.GetSubPictInfo(lx, ly);
                    if (pinfo == null) {
                        continue;
                    }
                    RectangleF orgdestinfo = pinfo.DestRect;
                    // Float division, then truncation toward zero; e.g. lx 1, dx 130 and width 100
                    // give 1 - 1.3 = -0.3, which truncates to 0, so cell 1 shows picture 0. The
                    // loops below wrap the indices into the grid.
                    int koy = (int)(ly - dy/orgdestinfo.Height);
                    int kox = (int)(lx - dx/orgdestinfo.Width);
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
                        // Only bitmap cells get the 0.75-pixel enlargement; plain fills keep the
                        // exact cell size.
                        orgdestinfo.Width += add_dot_comma;
                        orgdestinfo.Height += add_dot_comma;
                        RectangleF srcinfo = new RectangleF(orgpinfo.SrcRect.X,orgpinfo.SrcRect.Y,orgpinfo.SrcRect.Width,orgpinfo.SrcRect.Height);
                        g.DrawImage(orgpinfo.Bmp, orgdestinfo, srcinfo, GraphicsUnit.Pixel);
                        renderpict = true;
                    }
                }
            }
        }
        // When no bitmap was drawn, an outline of the target rectangle in mDrawInfo's BoneColor
        // acts as a placeholder.
        if (!renderpict && mDrawInfo != null) {
            using (Pen pen = new Pen(mDrawInfo.BoneColor))
            g.DrawRectangle(pen,
                        destrect.X,destrect.Y,destrect.Width,destrect.Height);
        }
        // Restores the matrix saved before the transform, so later drawing on the shared Graphics
        // is unaffected.
        g.Transform = mat;
        return 0;
    }

    /// <summary>
    /// Gives every existing sub-picture a random opaque color, 0 to 255 per channel, used to fill
    /// tiles without a bitmap. Does nothing without a wrapper.
    /// </summary>
    public void SetupSubBoneColor(Random rnd)
    {
        PictWp_ViewTile pictwp = mPictWp;
        if (pictwp != null) {
            int subpnx = pictwp.SubPictNX;
            int subpny = pictwp.SubPictNY;
            for (int ly=0; ly<subpny; ly++) {
                for (int lx=0; lx<subpnx; lx++) {
                    PictInfo pinfo = pictwp.GetSubPictInfo(lx, ly);
                    if (pinfo != null) {
                        pinfo.BoneColor = Color.FromArgb(0xff, rnd.Next(0x100), rnd.Next(0x100), rnd.Next(0x100));
                    }
                }
            }
        }
    }

}
}
