/*
 * Whole-image effect layers that draw no picture of their own. PictCh_VEffNoPict accepts any
 * record, adds itself as one render object one layer above the base, and renders nothing. Each
 * subclass overrides RenderPict to run an EffectFilter pass in place over the bytes in
 * env.BmpLockAndBytes, switching the lock to byte access, filtering, then switching back to bitmap
 * use. When the environment has no lock, nothing happens.
 */
using System.Drawing;

namespace IxsaNix.Character {
    class PictCh_VEffNoPict : PictCh {
        PictChMedia.PictWpData mPictWp = null;
        public override void Dispose() {
            if (mPictWp != null) {
                mPictWp.Dispose();
                mPictWp = null;
            }
            base.Dispose();
        }
        public override PictChMedia.PictWpData GetPictWp() { return mPictWp; }
        /// <summary>
        /// Stores any record type without a cast, since these layers read nothing from it.
        /// </summary>
        public override void SetPictWp(PictChMedia.PictWpData pictwp) { mPictWp = pictwp; }

        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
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

    class PictCh_VEffSharp : PictCh_VEffNoPict {
        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            BitmapLock.LockAndBytes lck = env.BmpLockAndBytes;
            if (lck != null) {
                // Switches to byte access before the filter reads, and back with UseAsBmp
                // afterwards, so the bitmap can be used again.
                lck.UseAsBytes();

                // Sharpen and smooth also get a scratch buffer from GetTmpBytes; emboss, gray and
                // sepia are called without one.
                EffectFilter.EffectSharp(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes(), lck.GetTmpBytes());

                lck.UseAsBmp();
            }
            return 0;
        }
    }
    class PictCh_VEffSmooth : PictCh_VEffNoPict {
        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            BitmapLock.LockAndBytes lck = env.BmpLockAndBytes;
            if (lck != null) {
                lck.UseAsBytes();

                EffectFilter.EffectSmooth(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes(), lck.GetTmpBytes());

                lck.UseAsBmp();
            }
            return 0;
        }
    }
    class PictCh_VEffEmboss : PictCh_VEffNoPict {
        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            BitmapLock.LockAndBytes lck = env.BmpLockAndBytes;
            if (lck != null) {
                lck.UseAsBytes();

                EffectFilter.EffectEmboss(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes());

                lck.UseAsBmp();
            }
            return 0;
        }
    }
    class PictCh_VEffGray : PictCh_VEffNoPict {
        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            BitmapLock.LockAndBytes lck = env.BmpLockAndBytes;
            if (lck != null) {
                lck.UseAsBytes();

                EffectFilter.EffectGrayScale(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes());

                lck.UseAsBmp();
            }
            return 0;
        }
    }

    class PictCh_VEffSepia : PictCh_VEffNoPict {
        protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env) {
            BitmapLock.LockAndBytes lck = env.BmpLockAndBytes;
            if (lck != null) {
                lck.UseAsBytes();

                EffectFilter.EffectSepia(lck.GetBytes(), lck.GetWidth(), lck.GetHeight(), lck.GetStride(), lck.PixelBytes());

                lck.UseAsBmp();
            }
            return 0;
        }
    }
}
