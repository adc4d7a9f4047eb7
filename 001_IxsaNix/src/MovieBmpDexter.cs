/*
 * Opens a video file through the DexterLib media detector COM object, keeps the first video stream
 * found, and grabs frames from it at a given time as 24-bit Bitmaps. The static helpers do the
 * work: openVideoStream picks the stream, while getPixelSize and getBitmap read the frame size
 * from the VIDEOINFOHEADER that the media type's pbFormat points to. An instance holds one
 * detector with its media type, file name, duration and frame rate. It releases the COM object on
 * Close, Dispose or finalization.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxsaNix
{
	internal class MovieBmpDexter : IDisposable
	{
		private object syncObject = new object();

		/// <summary>
		/// Pack = 1 makes Marshal.SizeOf give 40 bytes, the header length that getBitmap skips in
		/// front of the pixel data.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BITMAPINFOHEADER
		{
			public uint biSize;
			public int biWidth;
			public int biHeight;
			public UInt16 biPlanes;
			public UInt16 biBitCount;
			public uint biCompression;
			public uint biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public uint biClrUsed;
			public uint biClrImportant;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct RECT
		{
			int left;
			int top;
			int right;
			int bottom;
		}

		/// <summary>
		/// Mirrors the native format block so Marshal.PtrToStructure can read the frame width and
		/// height from pbFormat.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct VIDEOINFOHEADER
		{
			// www.tcpmp.com/wiki/VIDEOINFOHEADER
			public RECT rcSource;
			public RECT rcTarget;
			public uint dwBitRate;
			public uint dwBitErrorRate;
			public long AvgTimePerFrame;
			public BITMAPINFOHEADER bmiHeader;
		}

		public static Guid MEDIATYPE_Video = new System.Guid(0x73646976, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);

		/// <summary>
		/// Returns 1 with the detector left on the first stream whose major type is video; if no
		/// stream matches or any call throws, the detector is released and 0 is returned with a
		/// default media type.
		/// </summary>
		static int openVideoStream(string fname, out DexterLib.IMediaDet idet, out DexterLib._AMMediaType ammtype)
		{
			idet = new DexterLib.MediaDetClass();
			try
			{

				idet.Filename = fname;
				int nout = idet.OutputStreams;
				for (int npinout = 0; npinout < nout; npinout++)
				{
					idet.CurrentStream = npinout;
					DexterLib._AMMediaType amtype = idet.StreamMediaType;
					if (amtype.majortype == MEDIATYPE_Video)
					{
						ammtype = amtype;
						return 1;
					}
				}
			}
			catch (Exception)
			{
			}
			if (Marshal.IsComObject(idet)) Marshal.ReleaseComObject(idet);
			else if (idet is IDisposable) ((IDisposable)idet).Dispose();
			idet = null;
			ammtype = new DexterLib._AMMediaType();
			return 0;
		}

		static Size getPixelSize(DexterLib.IMediaDet idet, DexterLib._AMMediaType mediatype)
		{
			if (idet == null) return new Size(0, 0);

			// UDTを格納
			VIDEOINFOHEADER amvif = (MovieBmpDexter.VIDEOINFOHEADER)
				Marshal.PtrToStructure(mediatype.pbFormat,
					typeof(MovieBmpDexter.VIDEOINFOHEADER));
			int nWidth = amvif.bmiHeader.biWidth;
			int nHeight = amvif.bmiHeader.biHeight;
			return new Size(nWidth, nHeight);
		}

		/// <summary>
		/// 指定の時間でのビデオを描画
		/// </summary>
		/// <param name="tm">grabing time</param>
		/// <param name="idet">MediaDet DirectX系の特定の動画種別のオブジェクト</param>
		/// <param name="mediatype">GetStreamMediaType()で得られた要素</param>
		/// <returns></returns>
		public static Bitmap getBitmap(DexterLib.IMediaDet idet, double tm, DexterLib._AMMediaType mediatype)
		{
			if (idet == null) return null;
			VIDEOINFOHEADER amvif = (MovieBmpDexter.VIDEOINFOHEADER)
				Marshal.PtrToStructure(mediatype.pbFormat,
					typeof(VIDEOINFOHEADER));
			int nWidth = amvif.bmiHeader.biWidth;
			int nHeight = amvif.bmiHeader.biHeight;

			// Each row takes 3 bytes per pixel, padded up to a multiple of 4: a width of 101 gives
			// 303 bytes, padded to 304.
			int w3 = nWidth * 3;
			int nAryLineLen = (w3 + 3) / 4 * 4;		// 算出した配列のバイト数、これはライン長でなければならない

			int nHeaderLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(MovieBmpDexter.BITMAPINFOHEADER));
			// The buffer holds the bitmap header followed by all padded rows, the layout that
			// GetBitmapBits fills.
			int nbuflen = nAryLineLen * nHeight + nHeaderLen;
			byte[] buf = new byte[nbuflen];
			idet.GetBitmapBits(tm, ref nbuflen, ref buf[0], nWidth, nHeight);

			Bitmap abmp = new Bitmap(nWidth, nHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			System.Drawing.Imaging.BitmapData bmpData
					= abmp.LockBits(new Rectangle(0, 0, nWidth, nHeight),
					System.Drawing.Imaging.ImageLockMode.ReadWrite,
					System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			// Bitmapの1ラインの長さゲット
			int nbmp_aryw = bmpData.Stride;
			// ビットマップと配列のラインの長さが等しい場合
			if (nAryLineLen == nbmp_aryw)
			{
				// When both strides match, all rows after the header are copied in one block.
				Marshal.Copy(buf, nHeaderLen, bmpData.Scan0, nAryLineLen * nHeight);
			}
			else
			{
				// ラインの長さが違うので1行づつコピー
                Int64 addrBase = (Int64)bmpData.Scan0;
				for (int nn = 0; nn < nHeight; nn++)
				{
                    // Otherwise each row is copied on its own, taking only the w3 pixel bytes and
                    // skipping the padding on both sides.
                    int nAddrSrc = nn * nAryLineLen + nHeaderLen;
                    int nAddrDst = nn * nbmp_aryw;
					IntPtr abase = new IntPtr(addrBase + nAddrDst );
					Marshal.Copy(buf, nAddrSrc, abase, w3);

					abase = IntPtr.Zero;
				}
			}

			abmp.UnlockBits(bmpData);
			bmpData = null;
			// Rotate180FlipX amounts to a vertical flip, which turns the bottom-up rows of DIB
			// data the right way up.
			abmp.RotateFlip(RotateFlipType.Rotate180FlipX);
			buf = null;
			return abmp;
		}
		public MovieBmpDexter()
		{
		}

		public string GetFileName()
		{
			lock (syncObject)
			{
				if (mMediaDet == null) return null;	// ファイルは開かれていない
				return mFileName;
			}
		}

		/// <summary>
		/// 無音のビデオをオープン
		/// </summary>
		/// <param name="fname"></param>
		/// <returns></returns>
		public int OpenFile(string fname)
		{
			// Any open file is closed first, so a failed open leaves the object closed with zero
			// duration and frame rate.
			Close();
			mDuration = 0.0;
			mFrameRate = 0.0;

			// Returns 1 when a video stream was opened, 0 when none was found, and -1 when a
			// detector call throws.
			int nret = -1;
			try
			{
				lock (syncObject)
				{
					if ((nret = openVideoStream(fname, out mMediaDet, out mMediaType)) > 0)
					{
						mFileName = fname;
						// openVideoStream left the detector on the video stream, so the index,
						// length and frame rate read here belong to that stream.
						mCurrentStream = mMediaDet.CurrentStream;
						mDuration = mMediaDet.StreamLength;
						mFrameRate = mMediaDet.FrameRate;
					}
				}
			}
			catch (Exception) { Close(); return -1; }
			return nret;
		}

		/// <summary>
		/// ビデオがオープンされているか
		/// </summary>
		/// <returns></returns>
		public bool IsOpen() { if (mMediaDet == null) return false; return true; }
		/// <summary>
		/// Duration and FrameRate report 0 whenever no detector is open, whatever values the fields
		/// still hold.
		/// </summary>
		public double Duration() { if (mMediaDet == null) return 0.0; return mDuration; }
		public double FrameRate() { if (mMediaDet == null) return 0.0; return mFrameRate; }
		public Size PixelSize()
		{
			lock( syncObject) {
				if (mMediaDet != null) return getPixelSize(mMediaDet, mMediaType);
			}
			return new Size( 0, 0 );
		}
		public Bitmap GetBmp(double tm)
		{
			lock (syncObject)
			{
				if (mMediaDet != null) return getBitmap(mMediaDet, tm, mMediaType);
			}
			return null;
		}

		/// <summary>
		/// 後始末を行う
		/// </summary>
		public void Close()
		{
			lock (syncObject)
			{
				if (mMediaDet != null)
				{
					// Dispose and the finalizer both route here; a second call finds mMediaDet
					// null and does nothing.
					if (Marshal.IsComObject(mMediaDet)) Marshal.ReleaseComObject(mMediaDet);
					else if (mMediaDet is IDisposable) ((IDisposable)mMediaDet).Dispose();
					mMediaDet = null;
					mFileName = null;
				}
			}
		}
		public void Dispose() { Close(); }
		~MovieBmpDexter() { Close(); }

		public DexterLib._AMMediaType  MediaType() {
			if (mMediaDet == null) return new DexterLib._AMMediaType(); return mMediaType;
		}

		private DexterLib.IMediaDet mMediaDet = null;
		private string mFileName = null;
		private DexterLib._AMMediaType mMediaType;

        private double mDuration;

        private double mFrameRate;

        private int mCurrentStream;

    }
}
