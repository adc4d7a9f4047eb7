/*
 * Copies a bitmap's locked pixel region into a managed byte array and writes it back. LockBmp owns
 * the lock on the Bitmap. PixBytes sizes a byte buffer from that lock and copies rows between the
 * locked memory and the array. LockAndBytes ties the two together: SetBmp, then LockCopy (or
 * UseAsBytes), then edit the array, then CopyUnlock (or UseAsBmp) to write the pixels back and
 * release the lock.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace IxsaNix
{
	public class BitmapLock
	{
		/// <summary>
		/// Holds one Bitmap, the rectangle to lock and the BitmapData of the current lock; at most
		/// one lock is held at a time.
		/// </summary>
		public class LockBmp
		{
			public int SetBitmap(Bitmap bmp)
			{
				// Any lock on the previous bitmap is released first, and the rectangle is reset to
				// the whole image.
				UnlockBitmap();
				mBmp = bmp;
				mPixelFormat = mBmp.PixelFormat;
				mBit1Pix = Image.GetPixelFormatSize(mPixelFormat);
				// Rounds bits up to whole bytes: 24 bits gives 3, 32 gives 4, 1 gives 1.
				mBytes1Pix = (mBit1Pix + 7) / 8;
				mRect.X = 0;
				mRect.Y = 0;
				mRect.Width = mBmp.Width;
				mRect.Height = mBmp.Height;
				return 0;
			}
			public void SetLockRect(Rectangle rect)
			{
				mRect = rect;
			}

			public Bitmap GetBitmap()
			{
				return mBmp;
			}
			public int Width {
				get { return mRect.Width; }
			}
			public int Height {
				get { return mRect.Height; }
			}
			public System.Drawing.Imaging.PixelFormat PixelFormat {
				get { return mPixelFormat; }
			}
			public int PixelBytes {
				get { return mBytes1Pix; }
			}
			public int PixelBits {
				get { return mBit1Pix; }
			}
			public Rectangle LockRect {
				get { return mRect; }
			}
			/// <summary>
			/// Returns 0 without relocking when the same mode and rectangle are already locked;
			/// otherwise it drops any older lock and locks again in the bitmap's own pixel format,
			/// returning 1.
			/// </summary>
			public int LockBitmap(ImageLockMode mode = ImageLockMode.ReadWrite)
			{
				if(mIsLocked)	{
					if(mode == mMode && mLockedRect.Equals(mRect)){
						return 0;
					} else {
						mBmp.UnlockBits(mLockBmp);
					}
				}
				mMode = mode;
				mLockedRect = mRect;
				mLockBmp = mBmp.LockBits(mRect, mode, mBmp.PixelFormat);
				mIsLocked = true;
				return 1; // success then not equal 0
			}

			public int UnlockBitmap()
			{
				if(mIsLocked) {
					mBmp.UnlockBits(mLockBmp);
					mIsLocked = false;
					return 1;
				}
				else {
					// not locked
					return 0;
				} 
			}

			public int Dispose()
			{
				UnlockBitmap();
				mBmp = null;
				mLockBmp = null;
				mIsLocked = false;
				return 0;
			}
			public bool IsLocked {
				get { return mIsLocked; }
			}

			/// <summary>
			/// Scan0 and Stride read the current BitmapData, so they are only usable after
			/// LockBitmap has run.
			/// </summary>
			public System.IntPtr Scan0 {
				get { return mLockBmp.Scan0; }
			}
			public int Stride {
				get { return mLockBmp.Stride; }
			}
			/// <summary>
			/// The -1 rectangles mark "not set"; LockBitmap compares mLockedRect with mRect to
			/// decide whether it can reuse a lock.
			/// </summary>
			private Rectangle mRect    = new Rectangle(-1,-1,-1,-1);
			private Rectangle mLockedRect = new Rectangle(-1,-1,-1,-1);

			private Bitmap mBmp = null;
			private BitmapData mLockBmp = null;
			private bool mIsLocked = false;

			private ImageLockMode mMode = new ImageLockMode();

			private int mBit1Pix;
			private int mBytes1Pix;
			private PixelFormat mPixelFormat;
		}
		/// <summary>
		/// Managed pixel buffer for a LockBmp region, with optional scratch byte and short arrays
		/// of the same length.
		/// </summary>
		public class PixBytes
		{
			// alloctype =0 of -> row bytes : if bmp.stride - 16 <= width * pixelbytes
			// others -> line bytes = width * pixelbytes
			// bmp.stride >= with * pixelbytes
			private static int AllocTypeAll = 0;
			private static int AllocTypeLine = 1;
			private byte[] mPixbytes;
			private byte[] mTmpBytes;
			private short[] mTmpShort;
			private int mWidth;
			private int mHeight;
			private int mBits1Pix;
			private int mBytes1Pix;
			private PixelFormat mPixFmt;
			private int mStride;
			private int mBmpStride;
			private LockBmp mLockBmp;
			private int mPhase;
			public byte[] Bytes {
				get { return mPixbytes; }
			}
			public int Width {
				get { return mWidth; }
			}
			public int Height {
				get { return mHeight; }
			}
			public int PixelBytes {
				get { return mBytes1Pix; }
			}
			public System.Drawing.Imaging.PixelFormat PixelFormat {
				get { return mPixFmt; }
			}
			public int Stride {
				get { return mStride; }
			}
			public void Setup( LockBmp lbmp ){
				SetParam(lbmp);
				AllocBytes();
			}
			public void SetParam( LockBmp lbmp)
			{
				mLockBmp = lbmp;
				mWidth = lbmp.Width;
				mHeight = lbmp.Height;
				mPixFmt = lbmp.PixelFormat;
				mBits1Pix = lbmp.PixelBits;
				mBytes1Pix = lbmp.PixelBytes;
				mPhase = 1;
			}
			/// <summary>
			/// The layout is chosen once per SetParam and reads the locked stride. Example: width
			/// 100, 3 bytes, bitmap stride 320: 300 &lt; 304, so rows are packed with stride 300.
			/// With stride 312: 300 &lt; 296 fails, so the full bitmap stride is kept and copies
			/// run as one block. The array is reallocated only when its size changes.
			/// </summary>
			public int AllocBytes(){
				if( mPhase <= 1 ){
					mBmpStride = mLockBmp.Stride;
					int widthBytes = mWidth * mBytes1Pix;
					if( widthBytes < mBmpStride - 16){
						mAllocType = AllocTypeLine;
						mStride = widthBytes;
					}
					else {
						mAllocType = AllocTypeAll;
						mStride = mBmpStride;
					}
					mPhase = 2;
				}
				if( mPixbytes == null){
					mPixbytes = new byte[mStride*mHeight];
				} else if( mPixbytes.Length != mStride*mHeight){
					mPixbytes = new byte[mStride*mHeight];
				}
				if( mPixbytes == null){
					return -1;
				}
				return 1;
			}
			public void Dispose()
			{
				mPixbytes = null;
				mTmpBytes = null;
				mTmpShort = null;
				mLockBmp = null;
				mPhase = 0;
				mAllocType = 0;
			}
			/// <summary>
			/// Returns 1 when newly created, 2 when resized and 0 when reused; the length follows
			/// mStride, so call this after AllocBytes.
			/// </summary>
			public int AllocTmpBytes()
			{
				int len = mStride*mHeight;
				if( mTmpBytes == null){
					mTmpBytes = new byte[len];
					return 1;
				} else {
					if(mTmpBytes.Length != len){
						mTmpBytes = new byte[len];
						return 2;
					}
				}
				return 0;
			}
			public byte[] GetTmpBytes()
			{
				if( mTmpBytes == null){
					AllocTmpBytes();
				}
				return mTmpBytes;
			}
			public int AllocTmpShorts()
			{
				int len = mStride*mHeight;
				if( mTmpShort == null){
					mTmpShort = new short[len];
					return 1;
				} else {
					if(mTmpShort.Length != len){
						mTmpShort = new short[len];
						return 2;
					}
				}
				return 0;
			}
			public short[] GetTmpShorts()
			{
				if( mTmpShort == null){
					AllocTmpShorts();
				}
				return mTmpShort;
			}

			/// <summary>
			/// In line mode only mStride bytes of each row are copied while the source advances by
			/// the bitmap stride, so row padding is dropped; full mode copies the whole block in
			/// one call.
			/// </summary>
			public void CopyFrom(LockBmp lbmp)
			{
				if( mAllocType == AllocTypeLine) {
					int pidx = 0;
					long scan0 = (long)( lbmp.Scan0);
					for( int idx = 0; idx < mHeight; idx++){
						IntPtr s0 = new IntPtr(scan0);
						Marshal.Copy(s0, mPixbytes, pidx, mStride);
						pidx += mStride;
						scan0 += mBmpStride;
					}
				} else { // full bmp size
					Marshal.Copy(lbmp.Scan0, mPixbytes, 0, mPixbytes.Length);
				}
			}
			public void CopyTo(LockBmp lbmp)
			{
				if( mAllocType == AllocTypeLine) {
					int pidx = 0;
					long scan0 = (long)( lbmp.Scan0 );
					for( int idx = 0; idx < mHeight; idx++){
						IntPtr s0 = new IntPtr(scan0);
						Marshal.Copy( mPixbytes, pidx, s0, mStride);
						pidx += mStride;
						scan0 += mBmpStride;
					}
				} else { // full bmp size
					Marshal.Copy(mPixbytes, 0, lbmp.Scan0, mPixbytes.Length);
				}
			}
			/// <summary>
			/// Byte offset of a pixel in the array, e.g. x=2, y=1, stride 300, 3 bytes per pixel
			/// gives 306.
			/// </summary>
			public int getIndex( int x, int y)
			{
				return y * mStride + x * mBytes1Pix;
			}
			private int mAllocType = AllocTypeLine;
		}
		/// <summary>
		/// Keeps one LockBmp and its PixBytes in step; SetBmp must come first because it feeds the
		/// locker's size and format into the buffer.
		/// </summary>
		public class LockAndBytes 
		{
			private int mPhase;
			public void SetBmp(Bitmap bmp, Rectangle rect)
			{
				mLocker.SetBitmap(bmp);
				mLocker.SetLockRect(rect);
				mPixs.SetParam(mLocker);
				mPhase = 1;
			}
			public void LockCopy()
			{
				mLocker.LockBitmap( ImageLockMode.ReadWrite);
				// The buffer is allocated only on the first LockCopy after SetBmp, once a lock
				// exists to read the stride from; later calls reuse it.
				if( mPhase <= 1 ){
					mPixs.AllocBytes();
					mPhase = 2;
				}
				mPixs.CopyFrom(mLocker);
			}
			public int GetWidth()
			{
				return mPixs.Width;
			}
			public int GetHeight()
			{
				return mPixs.Height;
			}
			public int GetStride()
			{
				return mPixs.Stride;
			}
			public int PixelBytes()
			{
				return mPixs.PixelBytes;
			}
			public byte[] GetBytes()
			{
				return mPixs.Bytes;
			}
			public byte[] GetTmpBytes()
			{
				return mPixs.GetTmpBytes();
			}
			public short[] GetTmpShorts()
			{
				return mPixs.GetTmpShorts();
			}
			/// <summary>
			/// Writes back and unlocks only while locked, so calling it twice is harmless.
			/// </summary>
			public void CopyUnlock()
			{
				if( mLocker.IsLocked ){
					mPixs.CopyTo(mLocker);
					mLocker.UnlockBitmap();
				}
			}
			public void Dispose()
			{
				mPixs.Dispose();
				mLocker.Dispose();
			}
			/// <summary>
			/// UseAsBytes and UseAsBmp switch between the array and the bitmap view, returning 1
			/// when they switched and 0 when already in that state.
			/// </summary>
			public int UseAsBytes()
			{
				if( !mLocker.IsLocked ){
					LockCopy();
					return 1;
				}
				return 0;
			}
			public int UseAsBmp()
			{
				if( mLocker.IsLocked ){
					CopyUnlock();
					return 1;
				}
				return 0;
			}
			public Bitmap GetBitmap()
			{
				return mLocker.GetBitmap();
			}
			private LockBmp mLocker   = new LockBmp();
			private PixBytes mPixs    = new PixBytes();
		};
		public BitmapLock(){}
	}
}
