/*
 * Samples total processor load through a PerformanceCounter on a threading Timer and keeps an
 * average over blocks of samples. StartPerformanceCount builds the counter once, then creates the
 * timer or restarts it. Each tick, MyClock adds one sample, and after mNumAvrg samples it stores
 * their mean and clears the sums. Pause stops the timer and drops the partial sums, and Dispose
 * releases the timer and counter and resets every field so that Start builds them again. The
 * callback runs on a thread-pool thread and writes the same fields that IsAveragePC and
 * GetAveragePC read.
 */
using System;
using System.Diagnostics;
using System.Threading;


// マシンの負荷をチェックする。

namespace IxsaNix {
    public class ProcessorPC {
        /// <summary>
        /// mState holds one of these values, or a negative setup error: -1 for a missing category
        /// or failed timer creation, -2 for a missing counter.
        /// </summary>
        public const int STAT_PAUSE = 2;
        public const int STAT_RUNNING = 1;
        public const int STAT_NONE = 0;
        //-----   メンバ    ---------------
        private int mPhase = 0;         // 0=NONE 1=初期化済

        // プロセッサの負荷監視用
        private PerformanceCounter mPC;
        private DateTime mOldTime;
        private Timer mTimer;

        private int mDue = 3 * 1000;            // 3秒後に監視を開始する。
        private int mPeriod = 1 * 1000;         // 1秒ごとに監視する。

        private int mCheckCount;                // 何回チェックしたか

        // 状態。mAvrgPCなどの値が有効かどうかを表す。
        private int mState;

        // 平均プロセッサ負荷率(%)
        private int mNumAvrg = 3;       // 平均を求めるのに使う数。デフォルト=3
        private double mAvrgPC;         // 平均を求める。mNumAvrg回全部足して、mNumAvrgで割る。
        private bool mAvrgFlg;          // 一回でも平均出来たらTrue
        private double mTotalPC;        // 平均を出すのに使う。
        private int mTotalCount;        // 平均を出す時の足した回数





        // プロセッサ負荷率を求めるためのカウンタを設定する。
        private int SetupProcessorCounter() {

            // The counter is built only when mPC is null, which means the first call or a call
            // after Dispose. Later calls just return mPhase, which is 1 after a successful setup.
            // On failure mPC stays null, so the next call repeats the checks.
            if (mPC == null) {
                string machinename = ".";
                string category = "Processor";
                string counterName = "% Processor Time";
                string instanceName = "_Total";
                if (!PerformanceCounterCategory.Exists(category, machinename)) {
                    this.mPhase = -1;
                    Console.WriteLine("{0} 登録されていないカテゴリです。", category);
                    return -1;
                }
                if (!PerformanceCounterCategory.CounterExists(counterName, category, machinename)) {
                    this.mPhase = -2;
                    Console.WriteLine("{0} 登録されていないカウンタです。", counterName);
                    return -2;
                }
                // Machine "." with instance "_Total" reads the load of the whole local machine
                // across all processors.
                this.mPC = new PerformanceCounter(category, counterName, instanceName, machinename);
                this.mPhase = 1;

                this.mCheckCount = 0;
                this.mOldTime = DateTime.Now;

                return 1;
            }
            return this.mPhase;

        }

        // プロセッサ負荷率を求める。
        private float CheckCounter() {
            if (this.mPC != null) {
                DateTime date = DateTime.Now;
                double timeSpan = (date - this.mOldTime).TotalSeconds;
                float ret = this.mPC.NextValue();

                // mCheckCount advances only when at least one second has passed since mOldTime, so
                // ticks closer together than that are not counted.
                if (timeSpan >= 1) {
                    // クリアして、とりあえず
                    this.mOldTime = date;
                    this.mCheckCount ++;
                }
                return ret;
            }
            return (float)(-1.0);
        }

        public void SetPeriod(int millisec) {
            this.mPeriod = millisec;
        }
        public void Set1stPeriod(int millisec) {
            this.mDue = millisec;
        }

        public void SetNumAverage(int num) {
            // Zero becomes 1, so an average is produced on every tick. A negative value acts the
            // same way, because the first sample already meets the count.
            if (num == 0) {
                this.mNumAvrg = 1;
            } else { 
                this.mNumAvrg = num;
            }
        }



        // プロセッサ処理負荷のチェックを開始する。
        public int Status {
            get { return mState; }
        }
        public int StartPerformanceCount() {

            int ret = this.SetupProcessorCounter();
            // A setup error is stored in mState and returned, and no timer is created.
            if (ret <= 0) {
                this.mState = ret;
                return ret;
            }

            // The first NextValue of a rate counter returns 0, so an early read before the timer
            // starts keeps later samples from holding that 0.
            if (mTimer == null) {
                // 最初に１回プロセッサ負荷率を求めておく。よく分からないので念のため。
                CheckCounter();

                // コールバック関数(デリゲート)をセットする
                TimerCallback callback = new TimerCallback(MyClock);

                // タイマーの生成
                // オブジェクトの引数はない
                // mDueミリ秒後にタイマーをスタート
                // mPeriodミリ秒ごとにタイマーを発動
                this.mTimer = new Timer(callback, null, this.mDue, this.mPeriod);
                if (this.mTimer != null) {
                    this.mState = STAT_RUNNING;
                    return STAT_RUNNING;
                }
                this.mState = -1;
                return -1;
            }
            // 既にタイマが作ってあったらtimerを再開する。

            if (mAvrgFlg) {     
                // 過去に平均が求めてあったら直ぐに。
                this.mTimer.Change(0, this.mPeriod);
            } else {
                this.mTimer.Change(this.mDue, mPeriod);
            }
            if (mState > 0) {
                mState = STAT_RUNNING;
            }
            return mState;
        }

        // 計測を休止する。
        public void Pause() {  
            if (this.mTimer != null) {
                this.mTimer.Change(System.Threading.Timeout.Infinite,
                     System.Threading.Timeout.Infinite);
                // Partial sums are cleared, so the first average after resuming uses only new
                // samples. mAvrgPC and mAvrgFlg are kept, so the last average can still be read
                // while paused.
                this.mTotalPC = 0;  // リセットする。
                this.mTotalCount = 0;
                this.mCheckCount = 0;
                if (mState > 0) {
                    this.mState = STAT_PAUSE;
                }
            }
        }

        // 計測ポイント
        public void MyClock(object obj) {
            if (this.mPC != null) {
                float pc = this.CheckCounter();
                this.mTotalPC += pc;
                this.mTotalCount ++;

                // With mNumAvrg=3, samples 10, 20 and 30 give 60/3 = 20. The sums then reset, so
                // each average covers a separate block rather than a sliding window.
                if (this.mTotalCount >= this.mNumAvrg) {
                    this.mAvrgPC = this.mTotalPC / this.mTotalCount;
                    this.mAvrgFlg = true;
                    this.mTotalCount = 0;
                    this.mTotalPC = 0;
                }
            }
       }

       // 計測を終了する。Start～Dispose()は対の関係になっている。
       public void Dispose() {
           if (mTimer != null) {
               mTimer.Dispose();
                mTimer = null;
           }
           // Clearing mPC and mPhase lets a later StartPerformanceCount set up the counter from
           // the start.
           if (mPC != null) {
               mPC.Dispose();
           }
           mPC = null;

           this.mPhase = 0;
           this.mCheckCount = 0;
           this.mTotalCount = 0;
           this.mTotalPC = 0;
           this.mAvrgFlg = false;
           this.mState = STAT_NONE;
       }

       // プロセッサ負荷率を平均は出来ていたかどうか
       public bool IsAveragePC() {
           return this.mAvrgFlg;
       }

       //	プロセッサ負荷率の平均を求める。
       public double GetAveragePC() {
           if (this.mAvrgFlg) {
               return this.mAvrgPC;
           }
           // -1 cannot be a valid load percentage, so it marks that no average exists yet.
           return (-1);     // 計測できていない
       }
    }
}
