/*
 * Keeps a playback clock for character rendering, advanced from wall-clock readings, together with
 * name-keyed registries that produce movement rules and screen hit functions. InitNowTime,
 * SetPlayFlag and SetNowTimeByDateTime share mCurTime and mCurDateTime (the base time and the
 * moment it was taken), mPrevDateTime (the previous reading) and the pause-state bits. Registered
 * prototypes stay in dictionaries, and each request returns whatever the prototype's
 * CreateMyContent builds for this environment. The nested DrawInfo combines a base rectangle,
 * angle and depth with per-draw offsets to get final placement, and PosInf holds a plain position,
 * rotation and scale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxsaNix.Character {
    /// <summary>
    /// キャラクター空間環境
    /// 画面レンダリングから見たキャラクター空間(DrawInfo)と、キャラクター空間内のPictChが保持する物(PictChMove, PosInf)を持つ
    /// </summary>
    /// 
    public class PictChEnv : IEnviron, IDisposable {
        /// <summary>描画先のGraphics</summary>
        public Graphics TgtGraphics;
        /// <summary>画像を描画する矩形サイズ</summary>
        public Rectangle TgtRect;

        /// <summary>BitmapLock</summary>
        public BitmapLock.LockAndBytes BmpLockAndBytes;

        /// <summary>内部タイマ</summary>
        private TimeCounter mNowTime;

        /// <summary>最新の次元切り替えからの相対時間</summary>
        //再スタート時に差分をとるのに使う
        private double mCurTime;
        /// <summary>最新の次元切り替えの絶対時間(DateTimeの今の時刻参照位置)</summary>
        //再スタート時に差分をとるのに使う
        private System.DateTime mCurDateTime;
        /// <summary>前回時刻を設定した時の絶対時間</summary>
        private System.DateTime mPrevDateTime;
        /// <summary>一時停止状態管理(1:初期化直後, 2:一時停止中)</summary>
        private int mCurTimePausState = 0;

        /// <summary>内部タイマを取得する</summary>
        public TimeCounter NowTime() { return mNowTime; }
        /// <summary>
        /// Replaces the whole timer object, whereas the overload below writes only its Time on the
        /// object already held.
        /// </summary>
        public void SetNowTime(TimeCounter tm) { mNowTime = tm; }
        public void SetNowTime(double tm) { mNowTime.Time = tm; }
        public void InitNowTime(DateTime tm) {
            mNowTime.Time = 0;
            mCurTime = 0;
            mCurDateTime = tm;
            mPrevDateTime = tm;
            // Sets bit 1 alongside any pause bit, so the next SetNowTimeByDateTime can take its
            // first reading as the base.
            mCurTimePausState |= 1;
        }

        /// <summary>再生で続行再生なら、今を基準時点に設定して、停止で停止再生になったら、今までの次元を保存して停止状態フラグを有効にする</summary>
        public void SetPlayFlag(System.DateTime tm, bool playflag) {
            if (playflag) {
                // On resume the base moments move to tm, but mCurTime keeps the value saved at
                // pause, so counting continues from the stopped time.
                if (mCurTimePausState > 0) {
                    mCurDateTime = tm;
                    mPrevDateTime = tm;
                    mCurTimePausState = 0;
                }
            } else {
                // Keeps the time reached so far as the base that later readings add to.
                mCurTime = mNowTime.Time;
                mCurDateTime = tm;
                mPrevDateTime = tm;
                mCurTimePausState |= 2;
            }
        }

        /// <summary>次元時間を変更する。前回設定から200ミリ秒以上経過していたら、時間は0.2秒だけ進める</summary>
        public void SetNowTimeByDateTime(DateTime tm) {
            // Only the exact value 1 resets the base here; once bit 2 is set, the state is cleared
            // only by SetPlayFlag with playflag true.
            if (mCurTimePausState > 0) {//再始動時でだけ使われる場合
                if (mCurTimePausState == 1) {
                    mCurDateTime = tm;
                    mPrevDateTime = tm;
                    mCurTimePausState = 0;
                }
            }
            double tm_diff_peek, tm_diff_prev;
            // Converts tick differences to seconds: peek is measured from the current base moment,
            // prev from the previous call.
            tm_diff_peek = new System.TimeSpan(tm.Ticks - mCurDateTime.Ticks).TotalMilliseconds / 1000.0;
            tm_diff_prev = new System.TimeSpan(tm.Ticks - mPrevDateTime.Ticks).TotalMilliseconds / 1000.0;
            if (tm_diff_prev < 0.0) {//参照位置が戻った時
                tm_diff_prev = 0.0;
            }
            // A reading earlier than the base moment rebases at the current time, so the clock
            // holds still rather than going backwards.
            if (tm_diff_peek < 0.0) {//一時停止が有効な場合などでtmsの参照位置が戻った時
                tm_diff_peek = 0d;
                mCurTime = mNowTime.Time;
                mCurDateTime = tm;
            }
            // For calls under 0.2 s apart, time is base plus elapsed; for example, base 5.0 set at
            // t0 and called at t0+0.15 s gives 5.15.
            if (tm_diff_prev < 0.2) {       //200ms以内の間隔で呼ばれたなら
                mNowTime.Time = mCurTime + tm_diff_peek;
                // Every 60 s of steady calls, the base moves to the current reading, so peek never
                // grows past about a minute.
                if (tm_diff_peek > 60.0) {  //基準時間刻みは1分間に限定する
                    mCurTime = mNowTime.Time;
                    mCurDateTime = tm;
                    // Once the base reaches this constant, the constant is subtracted once from
                    // both the base and the timer.
                    if (mCurTime >= 117440512.0) {
                        mCurTime -= 117440512.0;
                        mNowTime.Time = mCurTime;
                    }
                }
            } else {
                // A gap of 0.2 s or more counts as only 0.2 s; for example, a timer at 0.15 that
                // is next called 1.0 s later becomes 0.35, and that becomes the new base.
                mNowTime.Time += 0.2;          //200ms以上の間隔で呼ばれたなら0.2秒だけ進めて、現在時刻の基準を更新する
                mCurTime = mNowTime.Time;
                mCurDateTime = tm;
                if (mCurTime >= 117440512.0) {
                    mCurTime -= 117440512.0;
                    mNowTime.Time = mCurTime;
                }
            }
            // Updated on every call, so the 0.2 s test always compares against the call just
            // before.
            mPrevDateTime = tm; //いつもtmの測定最新値に更新してみる
        }

        /// <summary>名前で登録したPictChMoveのコピー作成(inllustrator専用)</summary>
        private Dictionary<string, PictChMove> mMapRules = new Dictionary<string, PictChMove>();
        /// <summary>PictChMoveを作成:rulenameで指定する名前の発生器で作る(inllustrator専用)</summary>
        public virtual PictChMove MakeMoveRule(PictChMove.CallerInf rulename, IRenderInf rinf, PictCh parent) {
            // Returns null for the empty caller, a null name, a name that was never registered, a
            // null factory, or any other caller mode.
            if (mMapRules == null) {
                return null;
            }
            if (rulename.Equals(PictChMove.CallerInf.Empty)) {
                return null;
            }
            if (rulename.Caller == (int)PictChMove.CallerInf.Mode.Name) {
                string n = rulename.Name;
                if (n == null) {
                    return null;
                }
                // The registered rule acts as a prototype; the result is whatever its
                // CreateMyContent builds for this environment, caller and parent.
                if (mMapRules.ContainsKey(n)) {
                    return mMapRules[n].CreateMyContent(this, rulename, rinf, parent);
                }
            } else if (rulename.Caller == (int)PictChMove.CallerInf.Mode.FactoryFunc) {
                // In factory mode the registry is skipped and the delegate carried by the caller
                // builds the rule directly.
                PictChMove.PictChMoveFactoryFunc f = rulename.Factory;
                if (f == null) {
                    return null;
                }
                return f(this, rulename, rinf, parent);
            }
            return null;
        }
        /// <summary>
        /// Registering a name that already exists replaces the earlier rule; the dictionary is
        /// recreated if it has been set to null.
        /// </summary>
        public virtual void EntryMoveRule(string name, PictChMove rule) {
            if (mMapRules == null) {
                mMapRules = new Dictionary<string, PictChMove>();
            }
            mMapRules[name] = rule;
        }

        /// <summary>カーソル指させおよび背面当たり判定で実行する機能のdelegate(名前で登録したPictChMapCtrlのコピー作成)(inllustrator専用)</summary>
        private Dictionary<string, PictChMapCtrl.ExeFunc> mMapExeFuncOfScreen = new Dictionary<string, PictChMapCtrl.ExeFunc>();
        /// <summary>カーソル指させおよび背面当たり判定で実行する機能の作成(名前で登録したPictChMapCtrlのコピー作成)(inllustrator専用)</summary>
        public virtual PictChMapCtrl.ExeFunc MakeExeFuncOfScreen(PictChMapCtrl.ExeCaller rulename, BaseCharacter parent) {
            // Gives null for a null map, a null name or an unregistered name; otherwise it returns
            // the product of the registered function's CreateMyContent.
            if (mMapExeFuncOfScreen == null) {
                return null;
            }
            if (rulename.Name == null) {
                return null;
            }
            if (mMapExeFuncOfScreen.ContainsKey(rulename.Name)) {
                return mMapExeFuncOfScreen[rulename.Name].CreateMyContent(this, rulename, parent);
            }
            return null;
        }
        /// <summary>
        /// Same replace-on-duplicate behavior as EntryMoveRule.
        /// </summary>
        public virtual void EntryExeFuncOfScreen(string name, PictChMapCtrl.ExeFunc func) {
            if (mMapExeFuncOfScreen == null) {
                mMapExeFuncOfScreen = new Dictionary<string, PictChMapCtrl.ExeFunc>();
            }
            mMapExeFuncOfScreen[name] = func;
        }

        /// <summary>
        /// 描画行列の基点と差分値を表す
        /// </summary>
        public class DrawInfo : IRenderInf {
            /// <summary>描画行列の基点 Outlineに喰わせる板の中心(UN側で基準になる)</summary>
            private Rectangle mBaseRect;          //内部的にはそのままrectangle
            /// <summary>描画行列の基点 Outlineに喰わせる角度</summary>
            private float mBaseAngle;
            /// <summary>描画行列の基点 Outlineに喰わせる深さ</summary>
            private float mBaseZ;
            /// <summary>描画行列の差分値(描画時特定点からの変位げ図形中心位置)</summary>
            private PointF mCenterPos;
            /// <summary>描画行列の差分値(描画時基点より加算する角度)</summary>
            private float mAngle;
            /// <summary>描画行列の差分値(描画時)(Onlineに喰わせる図形の倍率)</summary>
            private float mScale = 1.0f;
            /// <summary>描画行列の差分値(描画時Onlineに喰わせる深さの加算)</summary>
            private float mZ;

            //------基本のパラメータ

            /// <summary>ボーン情報で使用する色</summary>
            public Color BoneColor = Color.Red;

            public Rectangle GetBaseRect() { return mBaseRect; }
            public float GetBaseAngle() { return mBaseAngle; }
            public float GetBaseZ() { return mBaseZ; }
            public void SetBaseRect(int x, int y, int w, int h) { mBaseRect = new Rectangle(x, y, w, h); }
            /// <summary>
            /// Each component is cast to int, which cuts off the fraction toward zero.
            /// </summary>
            public void SetBaseRect(RectangleF rectf) {
                mBaseRect = new Rectangle((int)rectf.X, (int)rectf.Y, (int)rectf.Width, (int)rectf.Height);
            }
            public void SetBaseAngle(float angle) { mBaseAngle = angle; }
            public void SetBaseZ(float z) { mBaseZ = z; }

            //------描画行列の差分値

            public PointF CenterPointF {
                get { return mCenterPos; }
            }
            public float Angle {
                get { return mAngle; }
            }
            public float Scale {
                get { return mScale; }
            }
            public float Z { get { return mZ; } }

            public void SetCenterPos(float x, float y, float z) {
                mCenterPos.X = x;
                mCenterPos.Y = y;
                mZ = z;
            }
            /// <summary>
            /// This overload and the three-float one also set Z; the PointF-only overload leaves Z
            /// as it was.
            /// </summary>
            public void SetCenterPos(PointF pos, float z) {
                mCenterPos.X = pos.X;
                mCenterPos.Y = pos.Y;
                mZ = z;
            }
            public void SetCenterPos(PointF pos) {
                mCenterPos.X = pos.X;
                mCenterPos.Y = pos.Y;
            }
            public void SetZ(float z) { mZ = z; }
            public void SetAngle(float angle) { mAngle = angle; }
            public void SetScale(float scale) { mScale = scale; }

            /// <summary>
            /// Copies every field, base and offset alike, plus BoneColor; all are value types, so
            /// the two objects share no state afterwards.
            /// </summary>
            public void Set(DrawInfo ori) {
                mBaseRect = ori.mBaseRect;
                mBaseAngle = ori.mBaseAngle;
                mBaseZ = ori.mBaseZ;

                mCenterPos = ori.mCenterPos;
                mAngle = ori.mAngle;
                mScale = ori.mScale;
                mZ = ori.mZ;

                BoneColor = ori.BoneColor;
            }

            /// <summary>
            /// Gives an independent copy built through Set.
            /// </summary>
            public DrawInfo CloneDrawInfo() {
                DrawInfo n = new DrawInfo();
                n.Set(this);
                return n;
            }

            //------最終描画位置(BaseRect, BaseAngleからCenterPos, Angleへの基準の移動を反映させた値。ただしZは除く)
            /// <summary>描画行列の基点とさらにオフセット値を考慮した矩形位置</summary>
            public Rectangle TargetRect() {
                // Scales the base size around the center of the base rectangle, then shifts it by
                // the center offset; Z is not used here.
                float w = mBaseRect.Width * mScale;
                float h = mBaseRect.Height * mScale;
                // Example: base (10,20,100,50), scale 2 and offset (5,0) give w=200 and h=100,
                // x=5+60-100=-35 and y=0+45-50=-5, so the result is (-35,-5,200,100); the half
                // sizes of the base use integer division.
                float x = mCenterPos.X + (mBaseRect.X + mBaseRect.Width / 2) - w / 2; //中央から幅の半分を引いた左端
                float y = mCenterPos.Y + (mBaseRect.Y + mBaseRect.Height / 2) - h / 2; //中央から高さの半分を引いた上端
                return new Rectangle((int)x, (int)y, (int)w, (int)h);
            }
            /// <summary>描画行列の基点とさらにオフセット値を考慮した角度</summary>
            public float TargetAngle() {
                return mBaseAngle + mAngle;
            }
            public float TargetZ() {
                return mBaseZ + mZ;
            }
            /// <summary>描画行列の基点とさらにオフセットを考慮した矩形の中心位置</summary>
            public PointF GetTargetCenterF() {
                Rectangle r = TargetRect();
                // Uses the truncated integer rectangle and integer halving, so the result is whole
                // numbers; the rectangle above gives (65,45).
                return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
            }
            /// <summary>矩形の中心位置</summary>
            public static PointF GetRectCenterF(Rectangle rect) {
                return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            }
            /// <summary>
            /// Unlike the Rectangle overloads, this one divides in float, so odd sizes keep their
            /// half pixel.
            /// </summary>
            public static PointF GetRectCenterF(RectangleF rect) {
                return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            }
            public static Point GetRectCenter(Rectangle rect) {
                return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            }
        }


        /// <summary>実体に必須の情報</summary>
        //座標x、座標y、座標z、RotateZ、Scale。
        public class PosInf : IMoveInf {
            public float X;
            public float Y;
            public float Z;
            public float RotateZ;
            public float Scale = 1f;

            public PosInf() { }
            /// <summary>
            /// The copy constructor and Set both copy all five fields, and Scale defaults to 1 when
            /// the empty constructor is used.
            /// </summary>
            public PosInf(PosInf ori) {
                X = ori.X;
                Y = ori.Y;
                Z = ori.Z;
                Scale = ori.Scale;
                RotateZ = ori.RotateZ;
            }
            public PosInf(float x, float y, float z, float scale, float rotz) {
                X = x;
                Y = y;
                Z = z;
                Scale = scale;
                RotateZ = rotz;
            }

            public PosInf Clone() {
                return new PosInf(this);
            }
            public void Set(PosInf ori) {
                X = ori.X;
                Y = ori.Y;
                Z = ori.Z;
                Scale = ori.Scale;
                RotateZ = ori.RotateZ;
            }
            public void SetPos(float x, float y, float z) {
                X = x;
                Y = y;
                Z = z;
            }
        }

        #region IDisposable メンバ

        /// <summary>
        /// Clears only the two references and calls no Dispose on the Graphics or the lock object;
        /// the timer and registries stay as they are.
        /// </summary>
        public virtual void Dispose() {
            TgtGraphics = null;
            BmpLockAndBytes = null;
        }

        #endregion IDisposable メンバ
    }
}
