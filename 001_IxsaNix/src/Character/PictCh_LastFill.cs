/*
 * Fills the client rectangle with the record's FillColor as a layer one above the base layer.
 * Unlike PictCh_FirstFill, it draws nothing when no record of its type is set, and it has no color
 * mode.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxsaNix.Character {
    class PictCh_LastFill : PictCh {
        PictChMedia.PictWp_LastFill mPictWp = null;
        public override void Dispose() {
            if (mPictWp != null) {
                mPictWp.Dispose();
                mPictWp = null;
            }
            base.Dispose();
        }
        public override PictChMedia.PictWpData GetPictWp() { return mPictWp; }
        /// <summary>
        /// A record of another type leaves the field null, which makes rendering draw nothing.
        /// </summary>
        public override void SetPictWp(PictChMedia.PictWpData pictwp) { mPictWp = pictwp as PictChMedia.PictWp_LastFill; }

        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            PictChMedia.PictWp_LastFill pictwp = mPictWp;
            if (pictwp != null) {
                Color col = pictwp.FillColor;
                // The brush keeps FillColor's alpha, so a partly transparent color lets lower
                // layers show through.
                using (SolidBrush brs = new SolidBrush(col)) g.FillRectangle(brs, clientrect);
            }
            return 0;
        }
        public override int GetRenderObjects(int mask, IPictChRenderCollection collection) {
            collection.Add(this);
            return 1;
        }

        public override int RenderLayer() {
            return PictChBase.BaseLayerIndex + 1; // 上から１番目
        }
    }
}
