/*
 * PictChMapCtrl drives a chain of phase objects (ExeFunc) that the PictChEnv builds from an
 * ExeCaller name, passing this controller as their parent. On each MoveBegin the current phase is
 * advanced. Once it stops, the controller swaps in a successor: either the caller the phase itself
 * names or one queued earlier through SetAction with CallMode.Next. The controller holds only a
 * weak reference to its picture-character map. Phases such as PictChMapCtrl_Random read that map
 * through GetPictCh when they are created, so SetPictCh has to come before the phases that need it
 * are built.
 */
using System;

namespace IxsaNix.Character {
    #region PictChMapCtrl

    public class PictChMapCtrl : BaseCharacter {
        /// <summary>
        /// Environment time taken at each SetupFirst call.
        /// </summary>
        private TimeCounter mRuleStartTime;

        /// <summary>
        /// Name handed to PictChEnv.MakeExeFuncOfScreen to choose which phase object to build.
        /// </summary>
        public struct ExeCaller {
            public string Name;
            public ExeCaller(string rulename) {
                this.Name = rulename;
            }
        }

        /// <summary>
        /// Phase queued by SetAction in Next mode; mNextMode is 1 while it is pending and goes back
        /// to 0 once MoveBegin uses it.
        /// </summary>
        private ExeCaller mNextCaller;
        private int mNextMode=0;

        #region ExeFunc
        /// <summary>
        /// Phase contract as MoveBegin reads it: Move returning 0 means the phase stopped
        /// advancing, MoveStat 0 means it finished and NextPhaseCaller picks the successor, and a
        /// negative MoveStat hands over to a queued caller.
        /// </summary>
        public abstract class ExeFunc {
            public abstract int SetupFirst(IEnviron ienv);

            public abstract int Move(IEnviron ienv);

            public abstract int MoveStat();

            public abstract ExeCaller NextPhaseCaller();

            public abstract ExeFunc CreateMyContent(IEnviron ienv, ExeCaller rulename, BaseCharacter parent);
        }
        #endregion

        private ExeFunc mMove;
        /// <summary>
        /// Held weakly so the controller does not keep the map alive; GetPictCh yields null once
        /// the target has been collected.
        /// </summary>
        private WeakReference mPictCh;


        #region ICharacter メンバ


        /// <summary>
        /// Restarts the current phase through SetupFirst and reports 1 whether or not a phase
        /// exists.
        /// </summary>
        public override int ResetMovePosition(IEnviron env) {

            SetupFirst(env);

            return 1;
        }

        public override float MovePriority() {
            throw new NotImplementedException();
        }

        public override int RenderLayer() {
            throw new NotImplementedException();
        }

        public override float RenderPriority() {
            return 0;
        }

        public override string CharaName() {
            throw new NotImplementedException();
        }

        public override int EntryChild(ICharacter ch) {
            throw new NotImplementedException();
        }

        public override int MoveEnd(IEnviron env) {
            return 0;
        }

        public override int MoveEntryChild(IMoveObj moveobj) {
            throw new NotImplementedException();
        }

        public override int MoveMain(IEnviron env) {
            return 0;
        }

        public override int MoveRemoveChild(IMoveObj moveobj) {
            throw new NotImplementedException();
        }

        public override int RemoveChild(ICharacter ch) {
            throw new NotImplementedException();
        }

        public override int RenderBegin(IEnviron env) {
            throw new NotImplementedException();
        }

        public override int RenderEnd(IEnviron env) {
            throw new NotImplementedException();
        }

        public override int RenderEntryChild(IRenderObj renderobj) {
            throw new NotImplementedException();
        }

        public override int RenderMain(IEnviron env) {
            throw new NotImplementedException();
        }

        public override int RenderRemoveChild(IRenderObj renderobj) {
            throw new NotImplementedException();
        }


        public override int GetRenderObjects(int mask,IPictChRenderCollection collection) {
            return 0;
        }

        public override int TypeOfMove() {
            throw new NotImplementedException();
        }

        public override int TypeOfRender() {
            throw new NotImplementedException();
        }

        public override int SetupFirst(IEnviron ienv) {
            // ienv must be a PictChEnv, since the cast result is used without a null check.
            PictChEnv penv = ienv as PictChEnv;

            mRuleStartTime = penv.NowTime();

            // Returns 1 when a current phase was restarted and 0 when none is set.
            if (mMove != null) {
                mMove.SetupFirst(ienv);
                return 1;
            }

            return 0;
        }


        /// <summary>
        /// Only Next is told apart in SetAction; Now and Init both replace the current phase at
        /// once.
        /// </summary>
        public enum CallMode { Now=0,Init=1,Next=2 };
        /// <summary>
        /// Next mode only queues and returns 1. The other modes return 2 even when no phase could
        /// be built, leaving mMove null so MoveBegin does nothing.
        /// </summary>
        public int SetAction(IEnviron ienv, ExeCaller actname, CallMode mode) {
            if (mode == CallMode.Next) {
                mNextCaller = actname;
                mNextMode = 1;
                return 1;
            }

            mMove = FindExeFunc(ienv, actname);
            if (mMove != null) {
                mMove.SetupFirst(ienv);

            }

            return 2;
        }


        public ExeFunc FindExeFunc(IEnviron ienv, ExeCaller caller) {
            var env = ienv as PictChEnv;

            // Passing this as parent lets the new phase reach GetPictCh while it is being
            // constructed.
            return env.MakeExeFuncOfScreen(caller, this);
        }

        public override int MoveBegin(IEnviron ienv) {

            if (mMove == null)
                return 0;

            int ret = mMove.Move(ienv);

            // Example: a PictChMapCtrl_Random phase returns 0 from Move once its accumulated time
            // reaches its end time, MoveStat then gives 0, and its NextPhaseCaller is built next.
            if( ret == 0) {
                int r = mMove.MoveStat();
                if ( r == 0 ) {
                    var action = mMove.NextPhaseCaller();
                    GoToNextPhase(ienv,  action);

                } else if ( r < 0 && mNextMode > 0 ) {
                    GoToNextPhase(ienv, mNextCaller);
                    mNextMode = 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 whenever ienv is a PictChEnv, even if no phase was built; a null mMove then
        /// halts further moves.
        /// </summary>
        public int GoToNextPhase(IEnviron ienv,ExeCaller actname) {
            var env = ienv as PictChEnv;
            if (env != null) {
                mMove = env.MakeExeFuncOfScreen(actname, this);

                if (mMove != null) {
                    mMove.SetupFirst(ienv);
                }

                return 1;
            }
            return 0;
        }


        public BaseCharacter GetPictCh() {
            if (mPictCh != null) {
                return mPictCh.Target as BaseCharacter;
            }
            return null;
        }
        /// <summary>
        /// Phases built earlier keep the map they copied when created, so replacing it here affects
        /// only phases built afterwards.
        /// </summary>
        public void SetPictCh(BaseCharacter pictchmap) {
            mPictCh = new WeakReference(pictchmap);
        }


        public override int AcceptCharacterVisitor(ICharacterVisitor visitor) {
            // Only the controller itself is visited; the visit is not passed on to the map.
            if (visitor != null)
                visitor.DoVisit(this);
            return 0;
        }


        /// <summary>
        /// After the references are dropped, MoveBegin returns 0 at once and GetPictCh returns
        /// null.
        /// </summary>
        public override void Dispose() {
            mPictCh = null;
            mMove = null;
        }

        #endregion
    }
    #endregion
}
