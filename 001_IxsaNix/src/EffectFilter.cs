/*
 * Pixel filters for 32-bit buffers laid out B,G,R,A per pixel, with each row starting stride bytes
 * after the previous one. The convolution workers EffectFilterNxNi and EffectFilterNxNf read one
 * buffer and write a separate result buffer. The emboss, smooth, sharpen and unsharp-mask wrappers
 * build a kernel, run a worker into a scratch buffer and copy the result back over the input. The
 * unsharp masks chain blur, signed difference into an Int16 buffer, dead-zone removal, optional
 * scaling, adding back the original, clamping and a final copy, and that order yields the original
 * plus amplified detail. Every method returns without touching any data unless pixbytes is 4.
 */
using System;
using System.Collections.Generic;

namespace IxsaNix
{
    /// <summary>
    /// All members are static and keep no state between calls; the caller supplies and owns every
    /// buffer.
    /// </summary>
    class EffectFilter
    {
        /// <summary>
        /// フィルタ：グレイスケール化
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectGrayScale(Byte[] bytes,
            int w, int h, int stride, int pixbytes)
        {
            // Any other pixel size leaves the array untouched and reports nothing.
            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                // Only the first w*4 bytes of each row are visited, so any padding between w*4 and
                // stride is never read or written.
                int pos = stride * y;
                for (int x = 0; x < w; ++x)
                {
                    // In memory pos+2 is red, pos+1 green and pos blue. The weights sum to about
                    // 1, so white stays 255, and the cast drops the fraction, e.g. 127.9 becomes
                    // 127. Alpha at pos+3 is left as it was.
                    Byte ci = (Byte)(0.298912f * bytes[pos + 2] + 
                        0.586611f * bytes[pos + 1] +
                        0.114478f * bytes[pos]);
                    bytes[pos] = ci;
                    bytes[pos + 1] = ci;
                    bytes[pos + 2] = ci;

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// フィルタ：セピア調化
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectSepia(Byte[] bytes,
            int w, int h, int stride, int pixbytes)
        {
            if (pixbytes != 4)
            {
                return;
            }

            // Tint reached at full brightness: luminance 255 maps to R 240, G 200, B 148.
            // Luminance 128 maps to 120, 100, 73, because integer division truncates (128*240/255
            // = 120.47 becomes 120).
            const uint colr = 240;
            const uint colg = 200;
            const uint colb = 148;

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;
                for (int x = 0; x < w; ++x)
                {
                    // Luminance is at most 255, so lum*240 is at most 61200 and the unsigned
                    // product cannot overflow.
                    uint lum = (uint)(0.298912f * bytes[pos + 2] +
                        0.586611f * bytes[pos + 1] +
                        0.114478f * bytes[pos]);
                    bytes[pos + 2] = (Byte)(lum * colr / 255);
                    bytes[pos + 1] = (Byte)(lum * colg / 255);
                    bytes[pos] = (Byte)(lum * colb / 255);

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// 任意サイズマトリクスを用いた疑似畳み込み処理(整数マトリクス)
        /// 範囲外は折り返し扱い
        /// </summary>
        /// <param name="src">入力画像</param>
        /// <param name="w">画像幅</param>
        /// <param name="h">画像測さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="res">出力画像</param>
        /// <param name="weight">疑似畳み込み行列</param>
        /// <param name="div">疑似畳み込み行列の要素一定除数</param>
        /// <param name="offset">出力値に一定値加算</param>
        /// <param name="wrap">折り返しの有無(1で折り返し)</param>
        /// <param name="absolute">絶対値化の有無</param>
        public static void EffectFilterNxNi(Byte[] src, int w, int h, int stride, int pixbytes,
            Byte[] res,
            int[,] weight, int div, int offset,
            int wrap = 1, Boolean absolute = false)
        {
            if (pixbytes != 4)
            {
                return;
            }

            //除数の除数
            if (div == 0)
            {
                div = 1;
            }

            // Kernel rows give y offsets and kernel columns give x offsets.
            int wh = weight.GetLength(0);
            int ww = weight.GetLength(1);

            // Offsets run from offi to iEnd-1 so the kernel sits on the pixel. For 3 rows, iEnd=2
            // and offi=-1, giving -1..1. For an even size such as 4, iEnd=2 and offi=-2, giving
            // -2..1, which puts one more tap above than below.
            int iEnd = (wh + 1) / 2;
            int jEnd = (ww + 1) / 2;

            int offi = iEnd - wh;
            int offj = jEnd - ww;

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    //アルファ値はコピー
                    res[pos + 3] = src[pos + 3];

                    // The three channel sums are built from the neighbours in src only; res is
                    // written solely at the current pixel, so src and res must be different
                    // arrays.
                    int rR = 0;
                    int rG = 0;
                    int rB = 0;

                    for (int i = offi; i < iEnd; ++i)
                    {
                        int y2 = y + i;

                        // With wrap 1, an out-of-range row is clamped to the nearest edge row, so
                        // border pixels are repeated. With any other value the kernel row is
                        // skipped, which drops those weights while div stays the same, so positive
                        // kernels give darker borders.
                        if (y2 < 0)
                        {
                            if (wrap != 1)
                            {
                                continue;
                            }
                            else
                            {
                                y2 = 0;
                            }
                        }
                        else if (y2 >= h)
                        {
                            if (wrap != 1)
                            {
                                continue;
                            }
                            else
                            {
                                y2 = h - 1;
                                if (y2 < 0)
                                {
                                    y2 = 0;
                                }
                            }
                        }

                        for (int j = offj; j < jEnd; ++j)
                        {
                            // Columns follow the same rule as rows: clamp to the first or last
                            // column when wrap is 1, otherwise skip the tap.
                            int x2 = x + j;

                            if (x2 < 0)
                            {
                                if (wrap != 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    x2 = 0;
                                }
                            }
                            else if (x2 >= w)
                            {
                                if (wrap != 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    x2 = w - 1;
                                    if (x2 < 0)
                                    {
                                        x2 = 0;
                                    }
                                }
                            }

                            // p addresses the neighbour's blue byte. Subtracting offi and offj
                            // turns the signed offsets back into 0-based kernel indices.
                            int p = y2 * stride + x2 * pixbytes;
                            int weig = weight[i - offi, j - offj];

                            rR += weig * src[p + 2];
                            rG += weig * src[p + 1];
                            rB += weig * src[p];
                        }
                    }

                    // Order matters: absolute value first, then integer division truncating toward
                    // zero (-7/5 is -1), then offset, then the clamp. Example: with the emboss
                    // kernel and offset 128, center 100 and upper-left 60 give 100-60+128 = 168.
                    if (absolute)
                    {
                        rR = Math.Abs(rR);
                        rG = Math.Abs(rG);
                        rB = Math.Abs(rB);
                    }
                    if (div != 1)
                    {
                        rR /= div;
                        rG /= div;
                        rB /= div;
                    }
                    if (offset != 0)
                    {
                        rR += offset;
                        rG += offset;
                        rB += offset;
                    }

                    // Each channel is clamped to 0..255 on its own, so an out-of-range result
                    // never wraps around when cast to Byte.
                    if (rR > 255)
                    {
                        rR = 255;
                    }
                    else if (rR < 0)
                    {
                        rR = 0;
                    }

                    if (rG > 255)
                    {
                        rG = 255;
                    }
                    else if (rG < 0)
                    {
                        rG = 0;
                    }

                    if (rB > 255)
                    {
                        rB = 255;
                    }
                    else if (rB < 0)
                    {
                        rB = 0;
                    }

                    res[pos + 2] = (Byte)rR;
                    res[pos + 1] = (Byte)rG;
                    res[pos] = (Byte)rB;

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// 任意サイズマトリクスを用いた疑似畳み込み処理(実数マトリクス)
        /// 範囲外は折り返し扱い
        /// </summary>
        /// <param name="src">入力画像</param>
        /// <param name="w">画像幅</param>
        /// <param name="h">画像測さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="res">出力画像</param>
        /// <param name="weight">疑似畳み込み行列</param>
        /// <param name="div">疑似畳み込み行列の要素一定除数</param>
        /// <param name="offset">出力値に一定値加算</param>
        /// <param name="wrap">折り返しの有無(1で折り返し)</param>
        /// <param name="absolute">絶対値化の有無</param>
        public static void EffectFilterNxNf(Byte[] src, int w, int h, int stride, int pixbytes,
            Byte[] res,
            float[,] weight, float div, float offset,
            int wrap = 1, Boolean absolute = false)
        {
            if (pixbytes != 4)
            {
                return;
            }

            //除数の除数
            if (div == 0.0f)
            {
                div = 1.0f;
            }

            int wh = weight.GetLength(0);
            int ww = weight.GetLength(1);

            // Same centring as the integer version: for 5 rows, iEnd=3 and offi=-2, giving offsets
            // -2..2.
            int iEnd = (wh + 1) / 2;
            int jEnd = (ww + 1) / 2;

            int offi = iEnd - wh;
            int offj = jEnd - ww;

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    //アルファ値はコピー
                    res[pos + 3] = src[pos + 3];

                    float rR = 0.0f;
                    float rG = 0.0f;
                    float rB = 0.0f;

                    for (int i = offi; i < iEnd; ++i)
                    {
                        int y2 = y + i;

                        if (y2 < 0)
                        {
                            if (wrap != 1)
                            {
                                continue;
                            }
                            else
                            {
                                y2 = 0;
                            }
                        }
                        else if (y2 >= h)
                        {
                            if (wrap != 1)
                            {
                                continue;
                            }
                            else
                            {
                                y2 = h - 1;
                                if (y2 < 0)
                                {
                                    y2 = 0;
                                }
                            }
                        }

                        for (int j = offj; j < jEnd; ++j)
                        {
                            int x2 = x + j;

                            if (x2 < 0)
                            {
                                if (wrap != 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    x2 = 0;
                                }
                            }
                            else if (x2 >= w)
                            {
                                if (wrap != 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    x2 = w - 1;
                                    if (x2 < 0)
                                    {
                                        x2 = 0;
                                    }
                                }
                            }

                            int p = y2 * stride + x2 * pixbytes;
                            float weig = weight[i - offi, j - offj];

                            rR += weig * src[p + 2];
                            rG += weig * src[p + 1];
                            rB += weig * src[p];
                        }
                    }

                    // Same order as the integer version, but the division keeps fractions until
                    // the final cast.
                    if (absolute)
                    {
                        rR = Math.Abs(rR);
                        rG = Math.Abs(rG);
                        rB = Math.Abs(rB);
                    }
                    if (div != 1.0f)
                    {
                        rR /= div;
                        rG /= div;
                        rB /= div;
                    }
                    if (offset != 0.0f)
                    {
                        rR += offset;
                        rG += offset;
                        rB += offset;
                    }

                    //丸めと飽和
                    if (rR > 255.0f)
                    {
                        rR = 255.0f;
                    }
                    else if (rR < 0.0f)
                    {
                        rR = 0.0f;
                    }

                    if (rG > 255.0f)
                    {
                        rG = 255.0f;
                    }
                    else if (rG < 0.0f)
                    {
                        rG = 0.0f;
                    }

                    if (rB > 255.0f)
                    {
                        rB = 255.0f;
                    }
                    else if (rB < 0.0f)
                    {
                        rB = 0.0f;
                    }

                    res[pos + 2] = (Byte)rR;
                    res[pos + 1] = (Byte)rG;
                    res[pos] = (Byte)rB;

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// 画像の差分を計算する(入力はBYTE) short, Floatはそのうち必要になったら。。。
        /// aption  : 絶対値減算が良かったり、ふつうの減算が良かったり。。。
        /// 明度差分画像は原画像よりデカイサイズのshortにするべし
        /// </summary>
        /// <param name="res">差分を入力する配列</param>
        /// <param name="src1">入力画像1(RGBAでバイト深度はshortに対して甘々)</param>
        /// <param name="src2">入力画像2(RGBAでバイト深度はshortに対して甘々)</param>
        /// <param name="w">画像幅</param>
        /// <param name="h">画像高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="absolute">絶対値化の有無</param>
        public static void EffectFilterSub(Byte[] res, Byte[] src1, Byte[] src2, int w, int h, int stride, int pixbytes,
            Boolean absolute)
        {
            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    //アルファ値はコピー
                    res[pos + 3] = src1[pos + 3];

                    // Differences range from -255 to 255. Without absolute, negative values clamp
                    // to 0, so only places where src1 is brighter than src2 survive.
                    int rR = src1[pos + 2] - src2[pos + 2];
                    int rG = src1[pos + 1] - src2[pos + 1];
                    int rB = src1[pos] - src2[pos];

                    if (absolute)
                    {
                        rR = Math.Abs(rR);
                        rG = Math.Abs(rG);
                        rB = Math.Abs(rB);
                    }

                    //丸めと飽和
                    if (rR > 255)
                    {
                        rR = 255;
                    }
                    else if (rR < 0)
                    {
                        rR = 0;
                    }

                    if (rG > 255)
                    {
                        rG = 255;
                    }
                    else if (rG < 0)
                    {
                        rG = 0;
                    }

                    if (rB > 255)
                    {
                        rB = 255;
                    }
                    else if (rB < 0)
                    {
                        rB = 0;
                    }

                    res[pos + 2] = (Byte)rR;
                    res[pos + 1] = (Byte)rG;
                    res[pos] = (Byte)rB;

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// 画像の差分を計算する(出力はint)
        /// 明度差分画像は原画像よりデカイサイズのshortにするべし
        /// </summary>
        /// <param name="res">差分を入力する配列</param>
        /// <param name="src1">入力画像1(差画像)</param>
        /// <param name="src2">入力画像2(RGBAでバイト深度はshortに対して甘々)</param>
        /// <param name="w">画像幅</param>
        /// <param name="h">画像高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="absolute">絶対値化の有無</param>
        public static void EffectFilterSub(Int16[] res, Byte[] src1, Byte[] src2, int w, int h, int stride, int pixbytes,
            Boolean absolute)
        {
            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                // res is indexed with the same byte positions as the sources, so it needs at least
                // as many elements as src1 has bytes.
                for (int x = 0; x < w; ++x)
                {
                    //アルファ値はコピー
                    res[pos + 3] = src1[pos + 3];

                    // The sign is kept and -255..255 fits in Int16; the unsharp masks rely on this
                    // signed detail so that both darker and brighter edges are amplified.
                    int rR = src1[pos + 2] - src2[pos + 2];
                    int rG = src1[pos + 1] - src2[pos + 1];
                    int rB = src1[pos] - src2[pos];

                    if (absolute)
                    {
                        rR = Math.Abs(rR);
                        rG = Math.Abs(rG);
                        rB = Math.Abs(rB);
                    }

                    //丸めと飽和
                    if (rR > 32767)
                    {
                        rR = 32767;
                    }
                    else if (rR < -32768)
                    {
                        rR = -32768;
                    }

                    if (rG > 32767)
                    {
                        rG = 32767;
                    }
                    else if (rG < -32768)
                    {
                        rG = -32768;
                    }

                    if (rB > 32767)
                    {
                        rB = 32767;
                    }
                    else if (rB < -32768)
                    {
                        rB = -32768;
                    }

                    res[pos + 2] = (Int16)rR;
                    res[pos + 1] = (Int16)rG;
                    res[pos] = (Int16)rB;

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// Adds the original bytes to the signed values in place, e.g. a difference of -20 on an
        /// original of 120 gives 100. Alpha is not touched, and results can fall outside 0..255
        /// until EffectFilterByte runs.
        /// </summary>
        public static void EffectFilterAdd(Int16[] res, Byte[] src, int w, int h, int stride, int pixbytes)
        {
            //明度増大用(嘘、足しただけ)

            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    //RGB足し算しちゃうよ
                    res[pos + 2] += src[pos + 2];
                    res[pos + 1] += src[pos + 1];
                    res[pos] += src[pos];

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// フィルタ：コピー用（強制式）
        /// </summary>
        /// <param name="res">コピー先</param>
        /// <param name="src">コピー元</param>
        /// <param name="w">画素幅</param>
        /// <param name="h">画素高さ</param>
        /// <param name="stride">ストライド幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectFilterCopy(Byte[] res, Int16[] src, int w, int h, int stride, int pixbytes)
        {
            // The cast keeps only the low 8 bits, so 300 would become 44. The unsharp masks
            // therefore run EffectFilterByte first so that every RGB value is already in 0..255.
            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    res[pos + 3] = (Byte)src[pos + 3];
                    
                    res[pos + 2] = (Byte)src[pos + 2];
                    res[pos + 1] = (Byte)src[pos + 1];
                    res[pos] = (Byte)src[pos];

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// フィルタ：色調を256に丸める
        /// </summary>
        /// <param name="res">色調の対象</param>
        /// <param name="w">画素幅</param>
        /// <param name="h">画文高さ</param>
        /// <param name="stride">ストライド幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectFilterByte(Int16[] res, int w, int h, int stride, int pixbytes)
        {
            // Clamps the RGB values in place to 0..255; alpha is left as it was.
            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    //丸めと飽和
                    short rR = res[pos + 2];
                    short rG = res[pos + 1];
                    short rB = res[pos];

                    if (rR > 255)
                    {
                        rR = 255;
                    }
                    else if (rR < 0)
                    {
                        rR = 0;
                    }

                    if (rG > 255)
                    {
                        rG = 255;
                    }
                    else if (rG < 0)
                    {
                        rG = 0;
                    }

                    if (rB > 255)
                    {
                        rB = 255;
                    }
                    else if (rB < 0)
                    {
                        rB = 0;
                    }

                    res[pos + 2] = rR;
                    res[pos + 1] = rG;
                    res[pos] = rB;

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// フィルタ：int[]型に、値を乗算する
        /// </summary>
        /// <param name="val">乗算値</param>
        /// <param name="res">対象のint配列</param>
        /// <param name="w">画素幅</param>
        /// <param name="h">画素高さ</param>
        /// <param name="stride">ストライド幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectFilterMult(float val, Int16[] res, int w, int h, int stride, int pixbytes)
        {
            if (pixbytes != 4)
            {
                return;
            }

            // A factor of 1 would leave every value unchanged, so the loop is skipped.
            if (val == 1.0f)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    // The cast truncates toward zero: 1.5 * -7 = -10.5 is stored as -10.
                    res[pos + 2] = (Int16)(val * res[pos + 2]);
                    res[pos + 1] = (Int16)(val * res[pos + 1]);
                    res[pos] = (Int16)(val * res[pos]);

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// フィルタ：int[]型に、入力値範囲内をゼロにロール
        /// </summary>
        /// <param name="min1">ゼロロール最小値</param>
        /// <param name="max1">ゼロロール最大値</param>
        /// <param name="res">対象のint配列</param>
        /// <param name="w">画素幅</param>
        /// <param name="h">画素高さ</param>
        /// <param name="stride">ストライド幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectFilterRangeZero(int min1, int max1, Int16[] res, int w, int h, int stride, int pixbytes)
        {
            if (pixbytes != 4)
            {
                return;
            }

            for (int y = 0; y < h; ++y)
            {
                int pos = stride * y;

                for (int x = 0; x < w; ++x)
                {
                    int rR = res[pos + 2];
                    int rG = res[pos + 1];
                    int rB = res[pos];

                    // Bounds are inclusive, and all three channels must be inside the range. With
                    // range 16, the triple (10,-5,16) is zeroed, but (10,-5,17) keeps all three
                    // values.
                    if (rR >= min1 && rR <= max1 && rG >= min1 && rG <= max1 && rB >= min1 && rB <= max1)
                    {
                        res[pos + 2] = 0;
                        res[pos + 1] = 0;
                        res[pos] = 0;
                    }

                    pos += pixbytes;
                }
            }
        }

        /// <summary>
        /// フィルタ：エンボス(バイトサイズ)
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        public static void EffectEmboss(Byte[] bytes, int w, int h, int stride, int pixbytes)
        {
            if (pixbytes != 4)
            {
                return;
            }

            // The result is the center minus the upper-left neighbour plus 128, so flat areas
            // become mid-grey.
            int[,] weight = new int[,]{
                    {-1, 0, 0}, {0, 1, 0}, {0, 0, 0}
                };

            //オフセット
            int offset = 128;

            //要素一定除数
            int div = 1;

            // A separate buffer lets the convolution read unmodified neighbours. Writing into
            // bytes directly would feed pixels that were already filtered into the next sums.
            Byte[] res = new Byte[bytes.Length];

            EffectFilterNxNi(bytes, w, h, stride, pixbytes,
                res,
                weight, div, offset,
                1, false);

            res.CopyTo(bytes, 0);
        }

        /// <summary>
        /// フィルタ：平滑化(バイトサイズ)
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="tmp">一時画像用配列(入力画像と同サイズの高速化用一時配列、アロケートが面倒なときに使用)</param>
        public static void EffectSmooth(Byte[] bytes, int w, int h, int stride, int pixbytes, Byte[] tmp)
        {
            if (pixbytes != 4)
            {
                return;
            }

            // Averages the center and its four direct neighbours: values 100,100,100,100,150 give
            // 550/5 = 110.
            int[,] weight = new int[,]{
                    {0, 1, 0}, {1, 1, 1}, {0, 1, 0}
                };

            //オフセット
            int offset = 0;

            //要素一定除数
            int div = 5;

            // The caller's tmp is reused only when its length matches. Otherwise a fresh array is
            // used and the caller's array is not written.
            if (tmp == null || tmp.Length != bytes.Length)
            {
                tmp = new Byte[bytes.Length];
            }

            EffectFilterNxNi(bytes, w, h, stride, pixbytes,
                tmp,
                weight, div, offset,
                1, false);

            tmp.CopyTo(bytes, 0);
        }

        /// <summary>
        /// フィルタ：シャープ化(バイトサイズ)
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">入力画像の幅</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="tmp">一時画像用配列(入力画像と同サイズの高速化用一時配列、アロケートが面倒なときに使用)</param>
        public static void EffectSharp(Byte[] bytes, int w, int h, int stride, int pixbytes, Byte[] tmp)
        {
            if (pixbytes != 4)
            {
                return;
            }

            // The weights sum to 1, so flat areas are unchanged. A center of 100 with four
            // neighbours of 80 gives 500-320 = 180.
            int[,] weight = new int[,]{
                    {0, -1, 0}, {-1, 5, -1}, {0, -1, 0}
                };

            //オフセット
            int offset = 0;

            //要素一定除数
            int div = 1;

            if (tmp == null || tmp.Length != bytes.Length)
            {
                tmp = new Byte[bytes.Length];
            }

            EffectFilterNxNi(bytes, w, h, stride, pixbytes,
                tmp,
                weight, div, offset,
                1, false);

            tmp.CopyTo(bytes, 0);
        }

        /// <summary>
        /// フィルタ：アンシャープマスク（常にストライド幅=バイト数×画素幅のインデックス渡し、絶対値・ゼロロールあり、バイトサイズ）オーバーフローチェックは無い
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">ストライドの値</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="range">ゼロロールの範囲</param>
        /// <param name="res">一時バイト配列(処理が重いので必要に応じて使用バイト配列、画像サイズより大きい必要あり、NULLならアロケートする）</param>
        /// <param name="tmp">一時ショート配列(処理が重いので必要に応じて使用ショート配列、画像サイズより大きい必要あり、NULLならアロケートする）</param>
        public static void EffectUnSharpMask(Byte[] bytes, int w, int h, int stride, int pixbytes, int range = 16, Byte[] res = null, Int16[] tmp = null)
        {
            if (pixbytes != 4)
            {
                return;
            }

            //相対距離3の近傍畳み込みを行う
            //重みは(1+1+1)(1+1+1)(1+1 1)の9なんで除数9(理論的には3×3を1回でやるのが良いが、コードが煩雑になるからやめる)
            //相対距離3の近傍畳み込み
            int[,] weight = new int[,]{
                    {1, 1, 1}, {1, 1, 1}, {1, 1, 1}
                };

            //オフセット
            int offset = 0;

            //要素一定除数
            int div = 9;

            if (res == null || res.Length != bytes.Length)
            {
                res = new Byte[bytes.Length];
            }

            // res now holds the blurred copy while bytes still holds the original, and the next
            // steps need both.
            EffectFilterNxNi(bytes, w, h, stride, pixbytes,
                res,
                weight, div, offset,
                1, false);

            if (tmp == null || tmp.Length != bytes.Length)
            {
                tmp = new Int16[bytes.Length];
            }

            // tmp becomes original minus blur, with the sign kept.
            EffectFilterSub(tmp, bytes, res, w, h, stride, pixbytes,
                false);
            // Detail whose three channels all lie within ±range is discarded, so small noise in
            // flat areas is not boosted.
            EffectFilterRangeZero(-range, range, tmp, w, h, stride, pixbytes);
            // Adding the original back gives 2*original - blur wherever detail survived. Original
            // 120 with blur 100 gives a difference of 20, which is above 16, so the result is 140.
            // A difference of 10 would be zeroed and leave 120.
            EffectFilterAdd(tmp, bytes, w, h, stride, pixbytes);
            EffectFilterByte(tmp, w, h, stride, pixbytes);
            // Alpha in tmp came from EffectFilterSub copying the original's alpha, so this copy
            // restores alpha unchanged.
            EffectFilterCopy(bytes, tmp, w, h, stride, pixbytes);
        }

        /// <summary>
        /// フィルタ：アンシャープマスク（常にストライド幅=バイト数×画素幅のインデックス渡し、絶対値・ゼロロールあり、バイトサイズ）浮動小数点で負高輝度だと変化しない。
        /// </summary>
        /// <param name="bytes">入力画像</param>
        /// <param name="w">出力幅</param>
        /// <param name="h">出力高さ</param>
        /// <param name="stride">ストライドの値</param>
        /// <param name="pixbytes">入力画素のバイト数(簡易のためARGBのみ対応)</param>
        /// <param name="pixelradius">エフェクト半径</param>
        /// <param name="threshold">閾値補正値</param>
        /// <param name="adaptval">適用強度</param>
        public static void EffectUnSharpMaskFloat(Byte[] bytes, int w, int h, int stride, int pixbytes,
            float pixelradius, float threshold, float adaptval)
        {
            if (pixbytes != 4)
            {
                return;
            }

            //エフェクト半径＝従来型Radius→行列の最大距離
            //エフェクト半径＝従来型Alpha→行列の係数値
            //エフェクト半径＝従来型Threshold→ゼロロールの値

            int rd = (int)Math.Ceiling(pixelradius); //切り上げ
            // Kernel side length: a radius of 1.5 rounds up to rd 2, giving 5x5.
            int whAll = rd * 2 + 1;

            // A radius of 0 or less gives a 1x1 kernel, and the method returns without changing
            // the image.
            if (whAll < 3)
            {
                return;
            }

            // Adding 1 gives full weight to taps within the radius, and taps up to one pixel
            // farther get weights that fade linearly.
            pixelradius += 1.0f;

            float[,] matrix = new float[whAll, whAll];

            int iEnd = (whAll + 1) / 2;
            int jEnd = (whAll + 1) / 2;

            int offi = iEnd - whAll;
            int offj = jEnd - whAll;

            float offset = 0.0f;
            float divAll = 0.0f;
            float divF;

            // i and j run from -rd to rd, so the matrix is centred on the pixel.
            for (int iy = 0; iy < whAll; ++iy)
            {
                for (int ix = 0; ix < whAll; ++ix)
                {
                    int j = ix + offj;
                    int i = iy + offi;

                    // For radius 1, the effective radius is 2: the center and the four direct
                    // neighbours get weight 1, and the diagonals (distance 1.414) get 0.586, so
                    // divAll is about 7.34.
                    divF = pixelradius - (float)Math.Sqrt(j * j + i * i);
                    if (divF >= 1.0)
                    {
                        matrix[iy, ix] = 1.0f;
                        divAll += 1.0f;
                    }
                    else if (divF > 0.0)
                    {
                        matrix[iy, ix] = divF;
                        divAll += divF;
                    }
                    else
                    {
                        matrix[iy, ix] = 0.0f;
                    }
                }
            }

            // Fresh buffers are allocated on every call; there are no scratch parameters here.
            byte[] res = new byte[bytes.Length];

            // Using divAll as the divisor makes the weights sum to 1, so the result is a weighted
            // average.
            EffectFilterNxNf(bytes, w, h, stride, pixbytes,
                res,
                matrix, divAll, offset,
                1, false);

            Int16[] res2 = new Int16[bytes.Length];
            // threshold is a fraction of 255: 0.05 gives 12.75, which rounds to 13.
            int roleRange = (int)Math.Round(threshold * 255.0f);

            EffectFilterSub(res2, bytes, res, w, h, stride, pixbytes,
                false);
            EffectFilterRangeZero(-roleRange, roleRange, res2, w, h, stride, pixbytes);

            // Scales only the surviving detail. With adaptval 0.5, a difference of 20 becomes 10,
            // and an original of 120 ends up as 130.
            EffectFilterMult(adaptval, res2, w, h, stride, pixbytes);
      
            EffectFilterAdd(res2, bytes, w, h, stride, pixbytes);
            EffectFilterByte(res2, w, h, stride, pixbytes);
            EffectFilterCopy(bytes, res2, w, h, stride, pixbytes);
        }
    }
}
