/*
 * PictChMapCtrl_Random is a timed phase. On its first Move it randomly picks one of two rules and
 * a random duration, then sends the child map a visitor named after the chosen rule. After that it
 * adds up elapsed environment time until the duration is reached and reports finished, so the
 * controller moves on to the caller stored when this instance was made through CreateMyContent.
 */
using System;

namespace IxsaNix.Character {
    public class PictChMapCtrl_Random : PictChMapCtrl.ExeFunc {
        private TimeCounter mPrevTime;
        private int mPhase;
        private bool mEndFlag;
        /// <summary>
        /// Shares PictChCreator's random source rather than seeding its own.
        /// </summary>
        private static Random rnd {
            get { return PictChCreator.rnd; }
        }
        private PictChMapCtrl.ExeCaller mNextPhaseCaller;

        private int mRule = 0;

        private double mTimeCount;
        private double mEndTime;



        #region PictChMapCtrl.ExeFunc メンバ

        /// <summary>
        /// Setting mPhase to 0 makes the next Move draw a fresh rule and duration; nothing is reset
        /// if ienv is not a PictChEnv.
        /// </summary>
        public override int SetupFirst(IEnviron ienv) {
            var env = ienv as PictChEnv;
            if (env != null) {
                mPrevTime = env.NowTime();
                mPhase = 0;
                mEndFlag = false;
            }

            return 0;
        }

        public override int Move(IEnviron ienv) {
            var env = ienv as PictChEnv;
            if (env == null)
                return -1;


            var time = env.NowTime();

            double df;
            if (mPhase==0) {
                // The frame that draws the rule counts as zero elapsed time.
                df = 0;
                mPhase = 1;
                mEndFlag = false;
                // NextDouble lies in [0,1), so rule 0 lasts [10,20) and rule 1 lasts [30,90) in
                // TimeCounter.Time units, each with even odds.
                if ( rnd.NextDouble() <0.5 ) {
                    mRule = 0;

                    mEndTime = 10 + rnd.NextDouble()*10;

                } else {
                    mRule = 1;

                    mEndTime = 30 + rnd.NextDouble()*60;
                }

                mTimeCount = 0;

                VisitChilds(ienv,mRule);

            } else {
                df = (time - mPrevTime).Time;
                // Keeps a backwards step in time from shortening the count already made.
                if (df < 0) {
                    df = 0;
                }
            }
            mPrevTime = time;

            mTimeCount += df;
            // Example: with mEndTime 12.5 and frames 0.5 apart, 25 timed frames after the first
            // bring the count to 12.5, and that call returns 0.
            if( mTimeCount >= mEndTime) {
                mEndFlag = true;
                return 0;
            }

            return 1;

        }

        private bool IsEnd() {
            return mEndFlag;
        }


        public override int MoveStat() {
            if (IsEnd())
                return 0;
            return 1;
        }

 
        public override PictChMapCtrl.ExeCaller NextPhaseCaller() {
            return mNextPhaseCaller;
        }

        public void SetNextPhase(PictChMapCtrl.ExeCaller inf) {
            mNextPhaseCaller = inf;
        }

        ScreenPictChMap mChildPictCh;

        public void SetChildPictCh(ScreenPictChMap ch) {
            mChildPictCh = ch;
        }

        /// <summary>
        /// Rule 0 maps to the "Rotate" visitor and any other rule to "Default". The visitor is
        /// disposed after the visit, and the method returns the visit's result or 0 when there is
        /// no child map.
        /// </summary>
        private int VisitChilds(IEnviron ienv, int rule) {
            if (mChildPictCh != null) {

                int r;

                string rulename;
                if (rule == 0)
                    rulename = "Rotate";
                else
                    rulename = "Default";

                using(var visitor = PictChVisitorFactory.Create(ienv, rulename)) {
                    r = mChildPictCh.AcceptCharacterVisitor(visitor);
                }
                return r;
            }
            else {
                return 0;
            }
        }


        public override PictChMapCtrl.ExeFunc CreateMyContent(IEnviron ienv, PictChMapCtrl.ExeCaller rulename, BaseCharacter parent) {

            var next = new PictChMapCtrl_Random();

            // The caller that asked for this phase becomes its successor.
            next.SetNextPhase(rulename);


            var parentn = parent as PictChMapCtrl;
            // The child stays null unless the parent is a PictChMapCtrl whose map is a
            // ScreenPictChMap, and VisitChilds then does nothing.
            if (parentn != null) {
                var ch = parentn.GetPictCh() as ScreenPictChMap;
                next.SetChildPictCh(ch);
            }

            return next;
        }
        #endregion
    }
}
