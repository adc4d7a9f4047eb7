/*
 * Moves a picture character through a list of keyframes. Each keyframe gives a target position, Z
 * rotation and scale plus a duration, and the pose is interpolated linearly from the previous
 * keyframe. The Add methods build the keyframe list, and CreateMyContent makes a new instance that
 * shares that list but has its own Counter. Setup must run before Move, because it seeds the
 * counter with the start pose and the current clock. Each Move call advances the elapsed time,
 * writes the interpolated pose into the draw info and steps to the next keyframe once its duration
 * has passed. DefaultFinally snaps the run to the last keyframe.
 */
using System;
using System.Collections.Generic;


namespace IxsaNix.Character
{
    public class PictChMoveLines : PictChMove
    {
        /// <summary>
        /// One keyframe: the pose to reach after Duration seconds. MaskChange records which fields
        /// the Add call chose; the other fields were copied from the previous keyframe or set to
        /// defaults.
        /// </summary>
        public class MoveInf
        {
            public float X;//:移動先座標。
            public float Y;
            public float Z;
            public float Scale;
            public float RotateZ;
            public float Duration;//ある位置にとどまる時間（単位秒）。
            public int MaskChange;//〇マスク値
            /// <summary>
            /// Bit flags for MaskChange. MASK_POS combines the three axis bits into 7.
            /// </summary>
            public static readonly int MASK_X = 1;
            public static readonly int MASK_Y = 2;
            public static readonly int MASK_Z = 4;
            public static readonly int MASK_POS = MASK_X | MASK_Y | MASK_Z;
            public static readonly int MASK_Scale = 16;
            public static readonly int MASK_RotZ = 32;

            /// <summary>
            /// Builds a new PosInf from this keyframe's pose. Move uses it as the start pose of the
            /// next segment.
            /// </summary>
            public PictChEnv.PosInf ClonePosInf()
            {
                return new PictChEnv.PosInf(X, Y, Z, Scale, RotateZ);
            }
        }

        /// <summary>
        /// Per-run playback state. Index is the keyframe being approached, Time is the seconds
        /// elapsed within that segment, PrevTime is the clock reading at the last Move, StartPosInf
        /// is the pose the segment starts from, and CurPosInf is the last pose written.
        /// </summary>
        public class Counter
        {
            public int Index;
            public TimeCounter Time;
            public TimeCounter PrevTime;
            public bool EndFlag;
            public PictChEnv.PosInf StartPosInf;
            public PictChEnv.PosInf CurPosInf;//# setであり、addしない。
            public Counter()
            {
            }
        }

        /// <summary>
        /// The copy constructor shares this same list instance, so keyframes added after copying
        /// show up in both instances.
        /// </summary>
        List<MoveInf> mDatas = null;
        CallerInf mNextPhaseCaller = CallerInf.Empty;
        Counter mCounter = null;
        CallFinallyDelegate mCallFinally = null;

        public PictChMoveLines() { }
        /// <summary>
        /// Shares the keyframe list and next-phase caller but gives the copy a fresh Counter.
        /// mCallFinally is not carried over, so the copy has none until SetCallFinally is called.
        /// </summary>
        public PictChMoveLines(PictChMoveLines ori)
        {
            mDatas = ori.mDatas;
            mNextPhaseCaller = ori.mNextPhaseCaller;
            mCounter = new Counter();
        }

        //#コンテンツ作成  : rulenameは未使用です。
        public override PictChMove CreateMyContent(IEnviron env, CallerInf rulename, IRenderInf rinf, PictCh parent)
        {

            //#複製(浅いコピー)します(もともとの設定の複製。)
            return new PictChMoveLines(this);
        }

        public bool IsEnd()
        {
            // An instance that was never set up has no counter and counts as ended.
            if (mCounter == null) return true;
            return mCounter.EndFlag;
        }

        /// <summary>
        /// Appends a keyframe that sets position, angle and scale together. A duration of 0 makes
        /// Move jump straight to it on the first call that reaches it. Always returns 1.
        /// </summary>
        public int AddData(float x, float y, float z, float angle, float scale = 1f, float duration = 0f)
        {
            MoveInf mv = new MoveInf();
            mv.Duration = duration;
            mv.X = x;
            mv.Y = y;
            mv.Z = z;
            mv.RotateZ = angle;
            mv.Scale = scale;
            mv.MaskChange = MoveInf.MASK_POS | MoveInf.MASK_Scale | MoveInf.MASK_RotZ;
            if (mDatas == null) mDatas = new List<MoveInf>();
            mDatas.Add(mv);
            return 1;
        }
        /// <summary>
        /// Appends a position-only keyframe. Scale and angle are carried over from the last
        /// keyframe, or set to 1 and 0 when the list is empty, so this segment neither rotates nor
        /// resizes. Example: after AddData(0,0,0,90,2), AddPoint(100,0,0,1) stores angle 90 and
        /// scale 2.
        /// </summary>
        public int AddPoint(float x, float y, float z, float duration)
        {
            MoveInf mv = new MoveInf();
            mv.Duration = duration;
            mv.X = x;
            mv.Y = y;
            mv.Z = z;
            if ((mDatas != null) && (mDatas.Count > 0))
            {
                MoveInf last = mDatas[mDatas.Count - 1];
                mv.Scale = last.Scale;
                mv.RotateZ = last.RotateZ;
            }
            else
            {
                mv.Scale = 1.0f;
                mv.RotateZ = 0.0f;
            }
            mv.MaskChange = MoveInf.MASK_POS;
            if (mDatas == null) mDatas = new List<MoveInf>();
            mDatas.Add(mv);
            return 1;
        }
        /// <summary>
        /// Appends a rotation-only keyframe. Position and scale come from the last keyframe, or the
        /// origin and scale 1 when the list is empty.
        /// </summary>
        public int AddAngle(float angle, float duration)
        {
            MoveInf mv = new MoveInf();
            mv.Duration = duration;
            mv.RotateZ = angle;
            if ((mDatas != null) && (mDatas.Count > 0))
            {
                MoveInf last = mDatas[mDatas.Count - 1];
                mv.X= last.X;
                mv.Y = last.Y;
                mv.Z = last.Z;
                mv.Scale = last.Scale;
            }
            else
            {
                mv.X= 0.0f;
                mv.Y = 0.0f;
                mv.Z = 0.0f;
                mv.Scale = 1.0f;
            }
            mv.MaskChange = MoveInf.MASK_RotZ;
            if (mDatas == null) mDatas = new List<MoveInf>();
            mDatas.Add(mv);
            return 1;
        }
        /// <summary>
        /// Appends a scale-only keyframe. Position and angle come from the last keyframe, or the
        /// origin and angle 0 when the list is empty.
        /// </summary>
        public int AddScale(float scale, float duration)
        {
            MoveInf mv = new MoveInf();
            mv.Duration = duration;
            mv.Scale = scale;
            if ((mDatas != null) && (mDatas.Count > 0))
            {
                MoveInf last = mDatas[mDatas.Count - 1];
                mv.X= last.X;
                mv.Y = last.Y;
                mv.Z = last.Z;
                mv.RotateZ = last.RotateZ;
            }
            else
            {
                mv.X = 0.0f;
                mv.Y = 0.0f;
                mv.Z = 0.0f;
                mv.RotateZ = 0.0f;
            }
            mv.MaskChange = MoveInf.MASK_Scale;
            if (mDatas == null) mDatas = new List<MoveInf>();
            mDatas.Add(mv);
            return 1;
        }
        //#セットアップ(開始直前に呼ばれる)
        public override int Setup(IEnviron ienv, IMoveInf moveinf)
        {
            PictChEnv.PosInf posinf = moveinf as PictChEnv.PosInf;
            PictChEnv env = ienv as PictChEnv;
            // Resets the counter to keyframe 0 with zero elapsed time. It records the current
            // clock so that the first Move measures its time step from here.
            if (mCounter == null) mCounter = new Counter();
            mCounter.PrevTime = env.NowTime();
            mCounter.Index = 0;
            mCounter.Time = TimeCounter.Zero;
            mCounter.EndFlag = false;
            mCounter.StartPosInf = posinf.Clone();//#終了を判定するところで、開始位置は更新していく。(移動後を記録)
            mCounter.CurPosInf = posinf.Clone();
            return 0;
        }

        //# 位置補正をする。 移動中は1、最終点に到達したら0、終了後は-1を返す。
        public override int Move(IEnviron ienv, IRenderInf rinf)
        {
            PictChEnv env = ienv as PictChEnv;
            PictChEnv.DrawInfo drinf = rinf as PictChEnv.DrawInfo;

            TimeCounter now = env.NowTime();
            // Time since the previous Move. It is clamped at zero so a clock that goes backwards
            // never rewinds the animation.
            double prevDiff = (now - mCounter.PrevTime).Time;
            if (prevDiff < 0.0) prevDiff = 0.0;
            mCounter.PrevTime = now;
            mCounter.Time += prevDiff;

            if (mCounter.EndFlag == false)
            {
                // mDatas must hold at least one keyframe here; an empty or null list makes this
                // index throw.
                MoveInf inf = mDatas[mCounter.Index];
                //# 座標更新
                if (mCounter.Time >= inf.Duration)
                {
                    // Leftover time carries into the next segment. Example: Time 1.25 with
                    // Duration 1.0 leaves 0.25. Only one keyframe is consumed per call, so a long
                    // frame that crosses several short segments catches up over later calls.
                    mCounter.Time -= inf.Duration;
                    mCounter.Index++;

                    // The reached keyframe becomes the start of the next segment, and the draw
                    // info is set exactly to it, so no interpolation rounding remains.
                    mCounter.StartPosInf = inf.ClonePosInf();
                    mCounter.CurPosInf.Set(mCounter.StartPosInf);
                    drinf.SetCenterPos(mCounter.StartPosInf.X, mCounter.StartPosInf.Y, mCounter.StartPosInf.Z);
                    drinf.SetAngle(mCounter.StartPosInf.RotateZ);
                    drinf.SetScale(mCounter.StartPosInf.Scale);

                    // Returns 0 only on the call that reaches the final keyframe; after that,
                    // EndFlag makes later calls return -1.
                    if (mCounter.Index >= mDatas.Count)
                    {
                        mCounter.EndFlag = true;
                        return 0;//#終了
                    }
                }
                else
                {//# 移動中
                    double inc;
                    // In this branch Time is below Duration, so the ratio stays under 1. Example:
                    // Time 0.3 of Duration 1.2 gives 0.25, which puts x a quarter of the way from
                    // start to target.
                    if (inf.Duration != 0.0f)
                    {
                        inc = (mCounter.Time / inf.Duration).Time;//#進行比　0 ～ 1
                    }
                    else
                    {
                        inc = 1.0;
                    }
                    // Linear interpolation, start + ratio × (target − start), applied the same way
                    // to position, angle and scale.
                    float movex = (float)(inc * (inf.X - mCounter.StartPosInf.X) + mCounter.StartPosInf.X);
                    float movey = (float)(inc * (inf.Y - mCounter.StartPosInf.Y) + mCounter.StartPosInf.Y);
                    float movez = (float)(inc * (inf.Z - mCounter.StartPosInf.Z) + mCounter.StartPosInf.Z);
                    drinf.SetCenterPos(movex, movey, movez);

                    // The angle is interpolated numerically, so going from 350 to 10 sweeps
                    // through every value in between.
                    float movedeg = (float)(inc * (inf.RotateZ - mCounter.StartPosInf.RotateZ) + mCounter.StartPosInf.RotateZ);
                    drinf.SetAngle(movedeg);

                    float movescale = (float)(inc * (inf.Scale - mCounter.StartPosInf.Scale) + mCounter.StartPosInf.Scale);
                    drinf.SetScale(movescale);

                    // CurPosInf mirrors the pose just drawn, so GetLastPosInf reports where the
                    // character is even in the middle of a segment.
                    mCounter.CurPosInf.SetPos(movex, movey, movez);
                    mCounter.CurPosInf.RotateZ = movedeg;
                    mCounter.CurPosInf.Scale = movescale;
                }
                return 1;//#移動継続
            }
            return -1;
        }

        public override int MoveStat()
        {
            // Returns 0 once ended and 1 while the run is active.
            if (IsEnd() == true) return 0;
            return 1;
        }
        public void SetNextPhase(CallerInf inf)
        {
            // NextPhaseCaller returns this value; it starts as CallerInf.Empty.
            mNextPhaseCaller = inf;
        }
        public override CallerInf NextPhaseCaller()
        {
            return mNextPhaseCaller;
        }
        //#最終位置を返却
        public override int GetLastPosInf(IMoveInf inf)
        {
            // Copies the current pose into the caller's PosInf. Setup must have run first so that
            // mCounter exists.
            PictChEnv.PosInf posinf = inf as PictChEnv.PosInf;
            posinf.Set(mCounter.CurPosInf);
            return 0;
        }

        public override void SetCallFinally(CallFinallyDelegate func)
        {
            mCallFinally = func;
        }
        public override void CallFinally(IEnviron ienv, IRenderInf rinf, IMoveInf posinf)
        {
            // The callback runs at most once, because the first call sets EndFlag. A run that
            // already reached its end naturally skips the callback entirely.
            if (mCounter.EndFlag == false)
            {
                mCounter.EndFlag = true;
                if (mCallFinally != null)
                {
                    mCallFinally(this, ienv, rinf, posinf);
                }
            }
        }
        /// <summary>
        /// Ends the run at the last keyframe by setting the counter and the draw info to its pose,
        /// so the character lands on the final position even when stopped mid-path. Does nothing
        /// when there are no keyframes, and acts on this instance, not on the move argument.
        /// </summary>
        public void DefaultFinally(PictChMove move, IEnviron ienv, IRenderInf rinf, IMoveInf posinf)
        {
            if (mDatas != null)
            {
                if (mDatas.Count > 0)
                {
                    MoveInf inf = mDatas[mDatas.Count - 1];
                    if (inf != null)
                    {
                        mCounter.Index = mDatas.Count - 1;
                        mCounter.StartPosInf = inf.ClonePosInf();
                        mCounter.CurPosInf.Set(mCounter.StartPosInf);
                        mCounter.EndFlag = true;
                        PictChEnv.DrawInfo drinf = rinf as PictChEnv.DrawInfo;
                        if (drinf != null)
                        {
                            drinf.SetCenterPos(mCounter.StartPosInf.X, mCounter.StartPosInf.Y, mCounter.StartPosInf.Z);
                            drinf.SetAngle(mCounter.StartPosInf.RotateZ);
                            drinf.SetScale(mCounter.StartPosInf.Scale);
                        }
                    }
                }
            }
        }
    }
}
