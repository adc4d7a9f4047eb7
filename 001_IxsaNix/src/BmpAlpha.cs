/*
 * Sets the alpha byte of each pixel in a rectangle of a 32bpp ARGB bitmap. Pixels whose blue,
 * green and red bytes match the given transparent color get alpha 0, and all others get the given
 * alpha. BitmapLock.LockAndBytes copies the locked region into a byte array, the loop edits that
 * copy, and CopyUnlock writes it back.
 */
using System;
using System.Text;

using System.Drawing;
using System.Drawing.Imaging;

namespace IxsaNix
{
    public class BmpAlpha
    {
        public static int SetAlphaBmp(Bitmap bmp, Rectangle rect, int alpha, Color transparent)
        {
            if (bmp == null) return -1;
            // Returns -1 for a null bitmap and -2 for any format other than 32bpp ARGB. Only that
            // format has the four bytes per pixel, in B, G, R, A order, that the loop indexes.
            if (bmp.PixelFormat != PixelFormat.Format32bppArgb) return -2;

            //対象の領域をロックし、書き込み用ビットマップデータを取得
            BitmapLock.LockAndBytes lockSrc = new BitmapLock.LockAndBytes();
            lockSrc.SetBmp(bmp, rect);
            lockSrc.LockCopy();
            byte[] bytSrc = lockSrc.GetBytes();

            int stridesrc = lockSrc.GetStride();
            int widthsrc = lockSrc.GetWidth();
            int heightsrc = lockSrc.GetHeight();

            //アルファ値
            byte dalpha = (byte)alpha;
            //透過色
            bool flgtrans = false;
            if (transparent.Equals(Color.Empty) == false) flgtrans = true;
            int transR = transparent.R;
            int transG = transparent.G;
            int transB = transparent.B;

            for (int y = 0; y < heightsrc; y++)
            {
                int po = y * stridesrc;
                for (int x = 0; x < widthsrc; x++)
                {
                    //透過色の値が入っていれば透過色扱い
                    if (flgtrans && (bytSrc[po] == transB) && (bytSrc[po + 1] == transG) && (bytSrc[po + 2] == transR))
                    {
                        bytSrc[po + 3] = 0; // alpha = 0
                    }
                    else
                    {
                        bytSrc[po + 3] = dalpha; // alpha
                    }
                    po += 4;
                }
            }
            lockSrc.CopyUnlock();
            return 0;
        }
    }
}
