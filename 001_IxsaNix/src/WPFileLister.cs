/*
 * Serves bitmaps for entries of a cached file list. A still image is loaded straight from disk. A
 * movie is opened with a frame grabber, and one frame is pulled at a chosen or random time. The
 * file's lowercase extension picks the path, through the injected extension checker when one is
 * set or a built-in list otherwise. Movie reads either reuse one grabber kept open across calls,
 * or run a fresh grabber on a background thread that is given up after thirty seconds; both write
 * the time, duration, frame rate and type back into the caller's index state.
 */
using System;
using System.Drawing;
using System.IO;

namespace IxsaNix
{
    public abstract class WPCallProgress
    {
        public float StartValue;
        public float EndValue;

        /// <summary>
        /// Span of the progress range, e.g. StartValue 0.2 and EndValue 0.7 give 0.5.
        /// </summary>
        public float DDValue
        {
            get { return EndValue - StartValue; }
        }

        public abstract void SetProgressValue(float val);
    }

    class WPFileLister : IWPFileLister
    {
        /// <summary>
        /// Supplies file names and the count from its cache; null before SetWPList and after
        /// Dispose, which makes NumFiles return -1 and GetBitmap return null.
        /// </summary>
        private WPGroups.WPList mList = null;
        /// <summary>
        /// Picks the per-call background thread over the kept-open grabber; CloseMovie only
        /// releases the grabber when this is false.
        /// </summary>
        private bool use_thread = false;
        private IWPFileExtChecker mExtChecker = null;

        /// <summary>
        /// Grabber kept open between calls, with the file it has open; a request for another file
        /// reopens it.
        /// </summary>
        private MovieBmpDexter mDexter = null;
        private string mDexterFname;

        /// <summary>
        /// Static, so every instance shares one generator for random frame times.
        /// </summary>
        static Random mRnd = new Random();

        //----------------------
        public void SetWPList(WPGroups.WPList list,IWPFileExtChecker checker)
        {
            mList = list;
            mExtChecker = checker;
        }

        public void Dispose()
        {
            mList = null;
        }

        public void SetExtChecker(IWPFileExtChecker chk)
        {
            mExtChecker = chk;
        }


        public int NumFiles()
        {
            // -1 tells "no list" apart from an empty list's 0.
            if (mList == null) return -1;
            return mList.Cache_NumFiles();
        }

        public Bitmap GetBitmap(WPListIndexState index)
        {
            if (mList == null) return null;

            // A null name from the cache gives no bitmap.
            string fname = mList.Cache_GetFileName(index.Index);
            if (fname == null) return null;

            // GetExtension keeps the dot, so "Clip.MP4" becomes ".mp4" before the type check.
            string lowext = Path.GetExtension(fname).ToLower();
            int exttype = checkExtType(lowext);

            switch (exttype)
            {
                // Any type other than movie falls into this branch, so unknown files are tried as
                // images, and a load failure returns null.
                case WPFileExtType.typePict:
                default:
                    try
                    {
                        MsgBoxLog.ShowLine(MsgBoxLog.Level.DEBUG, "pict : {0} :: {1}", index.Index, fname);
                        index.FileExtType = exttype;
                        // The caller owns the returned bitmap.
                        return new Bitmap(fname);
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                case WPFileExtType.typeMovie:
                    try
                    {
                        MsgBoxLog.ShowLine(MsgBoxLog.Level.DEBUG, "movie: {0} :: {1}", index.Index, fname);
                        Bitmap bmpmovie;
                        if (use_thread)
                        {
                            bmpmovie = GetBmpByDexterByThread(fname, index);
                        }
                        else
                        {
                            bmpmovie = GetBmpByDexter(fname,index);
                        }
                        MsgBoxLog.ShowLine(MsgBoxLog.Level.DEBUG, "movie time : {1} / {2}", index.Index, Math.Round(index.SubPos,2), Math.Round( index.SubPosDuration,2));
                        if (bmpmovie != null)
                        {
                            return bmpmovie;
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                    // A null frame without an exception falls through to the final null.
                    break;
            }
            return null;
        }
        public WPListIndexState CurGetIndex()
        {
            // Needs SetWPList first; the saved state lives on the list, not here.
            return mList.SavedCurIndexState;
        }
        public void CurSetIndex(WPListIndexState index)
        {
            mList.SavedCurIndexState = index;
        }

        public static void CloseAll()
        {
        }

        private int checkExtType(string lowext)
        {
            // When set, the injected checker replaces the built-in list entirely.
            if (mExtChecker != null) return mExtChecker.CheckExtType(lowext);
            if (lowext == ".avi") return WPFileExtType.typeMovie;
            if (lowext == ".mp4") return WPFileExtType.typeMovie;
            if (lowext == ".wmv") return WPFileExtType.typeMovie;
            if (lowext == ".divx") return WPFileExtType.typeMovie;
            if (lowext == ".flv") return WPFileExtType.typeMovie;
            if (lowext == ".mpeg") return WPFileExtType.typeMovie;
            if (lowext == ".mov") return WPFileExtType.typeMovie;
            // Anything else, including a file with no extension, counts as a picture.
            return WPFileExtType.typePict;
        }

        public void CloseMovie()
        {
            // In threaded mode each read opens and closes its own grabber, so nothing is kept open
            // here.
            if (use_thread == false)
            {
                mDexterFname = null;
                if (mDexter != null && mDexter.IsOpen())
                {
                    mDexter.Close();
                }
                mDexter = null;
            }
        }

        private Bitmap GetBmpByDexter(string fname, WPListIndexState index)
        {
            Bitmap rbmp = null;
            if (mDexter == null)
            {
                mDexter = new MovieBmpDexter();
            }
            // Reopens when the file changed or the grabber was closed; an OpenFile result of zero
            // or less counts as failure and returns null.
            if (fname != this.mDexterFname || !mDexter.IsOpen())
            {
                if (mDexter.OpenFile(fname) <= 0)
                {
                    return null;
                }
                else
                {
                    mDexterFname = fname;
                }
            }


            double durationSec = mDexter.Duration();
            double getSec;
            // A state above zero means a position is given. With the Normalize flag, SubPos is a
            // fraction of the duration, e.g. 0.25 of 120 s gives 30 s. The result is clamped to 0
            // through the duration. With no position, a random time is chosen, e.g. 0.5 × 120 ×
            // 0.99 = 59.4 s; the 0.99 keeps it just short of the end.
            if (index.SubPosState > 0)
            {
                getSec = index.SubPos;
                if ((index.SubPosState & WPListIndexState.SubPosState_Normalize) == WPListIndexState.SubPosState_Normalize)
                {
                    getSec = getSec * durationSec;
                }
                if (getSec > durationSec) getSec = durationSec;
                if (getSec < 0) getSec = 0;
            }
            else
            {
                //乱数につかいます
                getSec = mRnd.NextDouble() * durationSec * 0.99;
            }

            rbmp = mDexter.GetBmp(getSec);
            
            // The state becomes DirectPos, so SubPos now holds seconds rather than a fraction.
            index.SubPos = getSec;
            index.SubPosState = WPListIndexState.SubPosState_DirectPos;
            index.SubPosDuration = durationSec;
            index.SubPosFrameRate = mDexter.FrameRate();
            index.FileExtType = WPFileExtType.typeMovie;

            return rbmp;
        }
        
        /// <summary>
        /// Same time choice as GetBmpByDexter, but with a grabber created and disposed per call, so
        /// it shares no grabber with other reads. The index is only updated when the open succeeds.
        /// </summary>
        private Bitmap GetBmpByDexterAlwaysNew(string fname, WPListIndexState index)
        {
            Bitmap rbmp = null;
            using (MovieBmpDexter dexter = new MovieBmpDexter())
            {
                if (dexter.OpenFile(fname) > 0)
                {
                    double durationSec = dexter.Duration();
                    double getSec;
                    if (index.SubPosState > 0)
                    {
                        getSec = index.SubPos;
                        if ((index.SubPosState & WPListIndexState.SubPosState_Normalize) == WPListIndexState.SubPosState_Normalize)
                        {
                            getSec = getSec * durationSec;
                        }
                        if (getSec > durationSec) getSec = durationSec;
                        if (getSec < 0) getSec = 0;
                    }
                    else
                    {
                        //乱数につかいます
                        getSec = mRnd.NextDouble() * durationSec * 0.99;
                    }

                    rbmp = dexter.GetBmp(getSec);

                    index.SubPos = getSec;
                    index.SubPosState = WPListIndexState.SubPosState_DirectPos;
                    index.SubPosDuration = durationSec;
                    index.SubPosFrameRate = dexter.FrameRate();
                    dexter.Close();
                    index.FileExtType=WPFileExtType.typeMovie;
                }
            }

            return rbmp;
        }

        private Bitmap GetBmpByDexterByThread(string fname, WPListIndexState index)
        {
            //Thread で別スレッド処理にして、タイムアウトを発生させてみる。
            MyThreadDexter thr = new MyThreadDexter();
            // DoThread returns 1 whenever it starts the worker.
            int started = thr.DoThread(this, fname, index);
            if (started > 0)
            {
                // Waits up to 30000 ms for the worker's signal, then returns its bitmap, which is
                // null if the read failed. On timeout the worker is aborted and null is returned.
                if (thr.MyAutoEvent.WaitOne(30000,false))
                {
                    return thr.mBmp;
                }
                thr.Abort();
            }
            return null;
        }

        /// <summary>
        /// One worker per call, holding its inputs, the result bitmap and the event the caller
        /// waits on.
        /// </summary>
        class MyThreadDexter
        {
            string mFileName;
            WPListIndexState mIndexState;
            WPFileLister mWplister;
            System.Threading.Thread mThread;

            public System.Threading.AutoResetEvent MyAutoEvent = null;
            public Bitmap mBmp = null;

            public int DoThread(WPFileLister wplister, string fname, WPListIndexState indexState)
            {
                MyAutoEvent = new System.Threading.AutoResetEvent(false);
                mWplister = wplister;
                mFileName = fname;
                mIndexState = indexState;
                mThread = new System.Threading.Thread(MyMain);
                // A background thread does not keep the process alive on exit.
                mThread.IsBackground = true;
                mThread.Start();
                return 1;
            }

            private void MyMain()
            {
                try
                {
                    if (mWplister != null)
                    {
                        mBmp = mWplister.GetBmpByDexterAlwaysNew(mFileName, mIndexState);
                    }
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    // Only a thread abort, as after the caller's timeout, is caught and logged
                    // here.
                    MsgBoxLog.ShowLine(MsgBoxLog.Level.ERROR, "Error Dextorタイムアウト {0}", mFileName);
                    MsgBoxLog.ShowLine(MsgBoxLog.Level.NOTICE, "{0}", ex.ToString());
                }
                finally
                {
                    // Set in finally, so the waiting caller is released however the worker ends.
                    MyAutoEvent.Set();
                }
            }

            public void Abort()
            {
                // Null only if DoThread was never called.
                if (mThread != null)
                {
                    mThread.Abort();
                }
            }
        }

        

    }
}
