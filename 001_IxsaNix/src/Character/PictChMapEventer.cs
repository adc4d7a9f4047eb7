/*
 * PictChMapEventer keeps callbacks in a list ordered by due time, where each due time is the
 * environment time plus a delay. EntryTimer inserts entries, and MoveMain records the current
 * environment time.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace IxsaNix.Character {
    class PictChMapEventer {
        /// <summary>
        /// Kept in ascending order of due time by EntryTimer.
        /// </summary>
        private LinkedList<Elem> mMap = new LinkedList<Elem>();
        private TimeCounter mPrevTime;

        #region TimerCaller
        public delegate void TimerCaller(IEnviron ienv);
        #endregion

        #region Elem

        public class Elem {
            public TimeCounter time;
            public TimerCaller caller;

            public Elem() { }
            public Elem(TimeCounter tm,TimerCaller func) {
                time = tm;
                caller = func;
            }
        }
        #endregion

        #region PictChMapEventer

        /// <summary>
        /// ienv must be a PictChEnv. An entry goes in before the first entry due strictly later, so
        /// entries with equal times keep their registration order. Example: for due times 5 and 8,
        /// a new entry at 8 goes after the existing 8.
        /// </summary>
        public void EntryTimer(IEnviron ienv, TimerCaller func, float delaySec) {

            var env = ienv as PictChEnv;
            var timer = env.NowTime();
            timer += delaySec;

            var mapitem = mMap.First;
            for (; mapitem != null; mapitem = mapitem.Next) {
                if( timer < mapitem.Value.time ) {
                    break;
                }
            }
            if( mapitem == null ) {
                mMap.AddLast(new Elem(timer,func) );
            } else {
                mMap.AddBefore(mapitem, new Elem(timer, func));
            }
        }

        #endregion

        #region MoveMain

        public int MoveMain(IEnviron ienv) {
            var env = ienv as PictChEnv;
            var nowtime = env.NowTime();


            mPrevTime = nowtime;

            return 0;
        }

        #endregion
    }
}
