/*
 * Fills the whole client rectangle with one color as a layer just below the base layer. With no
 * record it fills red. A FillColorMode of 0 uses the system desktop color; any other mode uses the
 * record's FillColor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxsaNix.Character {
    class PictCh_FirstFill : PictCh {
        PictChMedia.PictWp_FirstFill mPictWp = null;
        public override void Dispose() {
            if (mPictWp != null) {
                mPictWp.Dispose();
                mPictWp = null;
            }
            base.Dispose();
        }
        public override PictChMedia.PictWpData GetPictWp() { return mPictWp; }
        /// <summary>
        /// The as-cast leaves the field null when a record of another type is passed, and rendering
        /// then falls to the red fill.
        /// </summary>
        public override void SetPictWp(PictChMedia.PictWpData pictwp) { mPictWp = pictwp as PictChMedia.PictWp_FirstFill; }

        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            PictChMedia.PictWp_FirstFill pictwp = mPictWp;
            if (pictwp == null) {
                using (SolidBrush brs = new SolidBrush(Color.Red)) g.FillRectangle(brs, clientrect);
            } else {
                int mode = pictwp.FillColorMode;
                Color col = pictwp.FillColor;
                if (mode == 0) { col = SystemColors.Desktop; }
                using (SolidBrush brs = new SolidBrush(col)) g.FillRectangle(brs, clientrect);
            }
            return 0;
        }

        /// <summary>
        /// Adds only itself to the collection and reports one object, whatever the mask.
        /// </summary>
        public override int GetRenderObjects(int mask, IPictChRenderCollection collection) {
            collection.Add(this);
            return 1;
        }

        public override int RenderLayer() {
            return PictChBase.BaseLayerIndex - 1; // 下から２番目
        }
    }
}
