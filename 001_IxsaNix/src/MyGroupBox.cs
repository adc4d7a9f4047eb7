/*
 * A GroupBox that paints itself: a rounded frame in a configurable border color, an optional
 * interior fill, and the caption. The caption is drawn over a strip cleared in the back color, so
 * the frame line does not show through the text. OnPaint measures the caption and lowers the
 * frame's top edge to the caption's vertical middle. It then builds the outline with CreatePath,
 * fills and strokes it, and finally draws the text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxsaNix
{
    public class MyGroupBox : GroupBox
    {
        /// <summary>
        /// Used at paint time whenever BorderColor is empty.
        /// </summary>
        private static Color defaultBorderColor = Color.LightGray;
        private Color borderColor;
        private Color innerColor;//# 内部の塗りつぶし色(Emptyなら背景色)
        public MyGroupBox() : base()
        {
            borderColor = defaultBorderColor;
            innerColor = Color.Empty;
        }

        //枠線の色
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public Color InnerColor
        {
            get { return innerColor; }
            set { innerColor = value; }
        }

        //ペイントイベント
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            bool flgtext = true;

            string strtext = this.Text;
            // An empty caption is measured as a single space, so the frame still gets its top
            // offset. flgtext then suppresses the background strip.
            if ((strtext == null) || (strtext == ""))
            {
                strtext = " ";
                flgtext = false;
            }
            else
            {
                flgtext = true;
            }
            //テキストのサイズを計測する
            Size txtstrsize = System.Windows.Forms.TextRenderer.MeasureText(strtext, this.Font);

            //クライアント領域を取得
            Rectangle rctClient = this.ClientRectangle;

            //枠線の大きさ(上部はテキストの分だけ下にずらす)
            Rectangle rctBorder = rctClient;
            // Half the caption height, rounded up, moves the frame top to the caption's midline.
            // Example: a 15 px caption gives (15+1)/2 = 8, so the border starts 8 px down and is 8
            // px shorter. The path uses Width - 1 and Height - 1 so the right and bottom strokes
            // stay inside the control.
            int sizehalf = (txtstrsize.Height + 1) / 2;
            rctBorder.Y += sizehalf;
            rctBorder.Height -= sizehalf;

            //角を丸くする
            GraphicsPath path = CreatePath(0, rctBorder.Y, this.Width - 1, rctBorder.Height - 1, 5, true, true, true, true);

            //塗りつぶしを行う
            if (this.innerColor.IsEmpty)
            {
                // With no inner color set, the rounded interior is filled with BackColor.
                using (SolidBrush brs = new SolidBrush(this.BackColor)) e.Graphics.FillPath(brs, path);
            }
            else
            {
                using (SolidBrush brs = new SolidBrush(this.innerColor)) e.Graphics.FillPath(brs, path);
            }

            //枠線を描画する
            Color color = borderColor;
            // An empty BorderColor falls back to the light-gray default.
            if (color.IsEmpty)
                color = defaultBorderColor;
            using (Pen pen = new Pen(color)) e.Graphics.DrawPath(pen, path);
            // The path is disposed only after both the fill and the stroke have used it.
            path.Dispose();

            //テキストを塗りつぶす領域(テキストの先頭位置を少しずらす)
            Rectangle rctText = rctClient;
            // The caption strip starts 6 px in from the left, past the corner arc of radius 5. It
            // is one pixel wider than the measured text.
            rctText.X += 6;
            rctText.Width = txtstrsize.Width + 1;
            rctText.Height = txtstrsize.Height;

            //テキストを描画する前に、テキスト描画領域を背景色で塗りつぶす
            if (flgtext)
            {
                Color bkcolor = this.BackColor;
                // When an inner fill color differs from BackColor, the strip is skipped and the
                // frame line stays visible behind the caption.
                if ((!innerColor.IsEmpty) && (bkcolor.ToArgb() != innerColor.ToArgb()))
                {
                    flgtext = false;
                }
                // Color.Transparent is replaced by opaque white, the same RGB at alpha 255, so the
                // strip actually covers the frame line.
                if (bkcolor == Color.Transparent)
                {
                    bkcolor = Color.FromArgb(255, bkcolor.R, bkcolor.G, bkcolor.B);
                }
                if (flgtext)
                {
                    using (SolidBrush brs = new SolidBrush(bkcolor)) e.Graphics.FillRectangle(brs, rctText);
                }
            }

            //テキストを描画する
            if (this.ForeColor == SystemColors.ControlText)
            {
                // The default ControlText foreground is replaced by the MenuHighlight system
                // color; any other ForeColor is used as it is.
                using (SolidBrush brs = new SolidBrush(SystemColors.MenuHighlight)) e.Graphics.DrawString(
                            this.Text, this.Font,
                            brs, rctText);
            }
            else
            {
                using (SolidBrush brs = new SolidBrush(this.ForeColor)) e.Graphics.DrawString(this.Text, this.Font, brs, rctText);
            }
        }

        /// <summary>
        /// 矩形において指定した角を丸くしたGraphicsPathを作成します。
        /// </summary>
        /// <param name="x">矩形を定義する左上の隅の x 座標</param>
        /// <param name="y">矩形を定義する左上の隅の y 座標</param>
        /// <param name="width">矩形の幅</param>
        /// <param name="height">矩形の高さ</param>
        /// <param name="radius">角の半径</param>
        /// <param name="RoundTopLeft">左上の角を丸くする場合はtrue</param>
        /// <param name="RoundTopRight">右上の角を丸くする場合はtrue</param>
        /// <param name="RoundBottomRight">右下の角を丸くする場合はtrue</param>
        /// <param name="RoundBottomLeft">左下の角を丸くする場合はtrue</param>
        /// <returns></returns>
        public GraphicsPath CreatePath(
                float x, float y, float width, float height,
                float radius,
                bool RoundTopLeft, bool RoundTopRight, bool RoundBottomRight, bool RoundBottomLeft)
        {
            // X1/XR and Y1/YB are where the straight edges meet the corners, and Xd/Yd place each
            // diameter-sized arc box so the arc touches the far edges. Example: x 0, width 100,
            // radius 5 gives X1 5, XR 95 and Xd 90.
            float X2 = x + width;
            float Y2 = y + height;
            float XR = X2 - radius;
            float YB = Y2 - radius;
            float X1 = x + radius;
            float Y1 = y + radius;
            float diameter = radius * 2;
            float Xd = X2 - diameter;
            float Yd = Y2 - diameter;

            GraphicsPath gp = new GraphicsPath();

            //角を丸くして描画
            gp.StartFigure();

            // The outline is traced clockwise from the top-left corner. Each corner is either a
            // 90° arc or two straight segments meeting at the corner point, and each corner is
            // followed by the straight edge to the next one.
            if (RoundTopLeft == true)
            {
                gp.AddArc(x, y, diameter, diameter, 180, 90);
            }
            else
            {
                gp.AddLine(x, Y1, x, y);//左線
                gp.AddLine(x, y, X1, y);//上線
            }
            gp.AddLine(X1, y, XR, y);//上線

            if (RoundTopRight == true)
            {
                gp.AddArc(Xd, y, diameter, diameter, 270, 90);
            }
            else
            {
                gp.AddLine(XR, y, X2, y);//上線
                gp.AddLine(X2, y, X2, Y1);//右線
            }
            gp.AddLine(X2, Y1, X2, YB);//右線

            if (RoundBottomRight == true)
            {
                gp.AddArc(Xd, Yd, diameter, diameter, 0, 90);
            }
            else
            {
                gp.AddLine(X2, YB, X2, Y2);//右線
                gp.AddLine(X2, Y2, XR, Y2);//下線
            }
            gp.AddLine(XR, Y2, X1, Y2);//下線

            if (RoundBottomLeft == true)
            {
                gp.AddArc(x, Yd, diameter, diameter, 90, 90);
            }
            else
            {
                gp.AddLine(X1, Y2, x, Y2);//下線
                gp.AddLine(x, Y2, x, YB);//左線
            }
            gp.AddLine(x, YB, x, Y1);//左線

            // CloseFigure joins the final left edge back to the starting point.
            gp.CloseFigure();

            return gp;
        }
    }
}
