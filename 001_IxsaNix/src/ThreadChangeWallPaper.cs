/*
 * Runs one wallpaper change on a background thread. DoThread stores the ChangeWallPaper, lister
 * and parameters in fields and starts MyThreadMain, which calls ShowWallPaperMulti and logs any
 * exception. It then calls the end callback, closes the lister's movie and clears every field,
 * mThread included. IsThreadEnd is therefore true both before a start and after the thread
 * finishes. SetCallWhenEnd must be called before the thread reaches its finally block for the
 * callback to run, and each DoThread overwrites the fields left by the previous one.
 */
namespace IxsaNix
{
    using System;
    using System.Threading;

    /// <summary>
    /// 壁紙変更処理のマルチスレッド対応
    /// </summary>
    /// <remarks>
    /// 実際に壁紙を操作しているクラスは単一インスタンスで動作中のため、
    /// マルチスレッドにしてもいまいち意味がない。
    /// しかしGUIとして動作させる場合の場合は、マルチスレッドの方が望ましい。
    /// 呼び出し対象はこちらではなくてChangeWallPaperの各種処理で、
    /// こちらにはThread生成とプロパティだけしかない。
    /// </remarks>
    internal class ThreadChangeWallPaper
    {
        /// <summary>
        /// 壁紙チェンジ本
        /// </summary>
        private ChangeWallPaper mChgWP;

        /// <summary>
        /// 壁紙リスト取得クラス
        /// </summary>
        private IWPFileLister mWplister;

        /// <summary>
        /// 壁紙表示するのに必要なパラメータ達
        /// </summary>
        private WallParams mWallParams;

        /// <summary>
        /// スレッド
        /// </summary>
        private Thread mThread;

        /// <summary>
        /// スレッド終了時に呼ぶコールバックインタフェース
        /// </summary>
        private ICallWhenEnd mCallEnd;

        /// <summary>
        /// スレッドを動作させる＆開始
        /// </summary>
        /// <param name="chgwp">壁紙チェンジ本</param>
        /// <param name="wplister">壁紙リストを取りに行くやつ</param>
        /// <param name="prms">壁紙表示させるのに必要なパラメータ達</param>
        /// <returns>1=スレッド開始（終了は分からない）</returns>
        public int DoThread(ChangeWallPaper chgwp, IWPFileLister wplister, WallParams prms)
        {
            this.mChgWP = chgwp;
            this.mWplister = wplister;
            this.mWallParams = prms;
            this.mThread = new Thread(this.MyThreadMain);
            this.mThread.IsBackground = true; //起動中スレッドがいても、クローズできるように
            this.mThread.Start();

            return 1;
        }

        /// <summary>
        /// プロパティクリア
        /// </summary>
        private void Clear()
        {
            this.mChgWP = null;
            this.mWplister = null;
            this.mWallParams = null;
            this.mCallEnd = null;
            this.mThread = null;
        }

        /// <summary>
        /// スレッド開始のメイン
        /// </summary>
        public void MyThreadMain()
        {
            bool catched = false;
            string trace = null;

            try
            {
                // Returning here still runs the finally block, so the callback and cleanup happen
                // anyway.
                if (this.mChgWP == null)
                {
                    return;
                }

                this.mChgWP.ShowWallPaperMulti(this.mWplister, this.mWallParams);
            }
            catch (Exception ex)
            {
                // The exception is caught and only logged, because an unhandled exception on a
                // thread would end the process.
                catched = true;
                trace = ex.ToString();
            }
            finally
            {
                if (catched)
                {
                    MsgBoxLog.ShowLine(MsgBoxLog.Level.ErrLog, IxsaNix.Properties.Resources.threadWPChgAbortLog);
                    if (trace != null)
                    {
                        MsgBoxLog.ShowLine(MsgBoxLog.Level.ErrLogDetail, "error detail " + trace);
                    }
                }

                // The callback runs on the worker thread, not on the thread that called DoThread.
                if (this.mCallEnd != null)
                {
                    this.mCallEnd.DoCallWhenEnd();
                }

                if (this.mWplister != null)
                {
                    this.mWplister.CloseMovie();
                }

                // Also drops mCallEnd, so the callback has to be set again for the next run.
                Clear();
            }
        }

        /// <summary>
        /// スレッドが終るまで待つ
        /// </summary>
        public void WaitThreadEnd()
        {
            // mThread is read once into a local because the worker's Clear may null the field at
            // any moment; Join returns at once for a thread that has already ended.
            Thread th = this.mThread;
            if (th != null)
            {
                th.Join();
            }
        }

        /// <summary>
        /// スレッド終了時に叩くインタフェースのセット
        /// </summary>
        /// <param name="iform">インタフェース操作するクラス</param>
        public void SetCallWhenEnd(ICallWhenEnd iform)
        {
            this.mCallEnd = iform;
        }

        /// <summary>
        /// スレッドを動かしていないか？
        /// </summary>
        /// <returns>[true]動かしていない</returns>
        public bool IsThreadEnd()
        {
            lock (ChangeWallPaper.syncChgWP)
            {
                if (mThread == null)
                {
                    return true;
                }

                return this.mThread.IsAlive == false;
            }
        }

        /// <summary>
        /// スレッドを中断する（使わない予定）
        /// </summary>
        public void AbortThread()
        {
            lock (ChangeWallPaper.syncChgWP)
            {
                if (mThread != null)
                {
                    this.mThread.Abort();
                }
            }
        }
    }
}
