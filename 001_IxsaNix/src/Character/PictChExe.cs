/*
 * Drives one character's motion as a chain of move rules. Setup stamps the start times and marks
 * the object as getting ready; the first rule is built there, or else on the first Move call. Each
 * Move then steps the current rule, and once that rule finishes, Move saves its end position and
 * builds the next rule from the name the rule returns. The draw info and end-position objects are
 * shared by every rule in the chain, so each phase starts where the last one stopped.
 */
using System;

namespace IxsaNix.Character
{
	/// <summary>
	/// キャラの動作用
	/// </summary>
	public class PictChExe : IDisposable
	{
		// 活動のスイッチ、以下の値と等しい場合はこれ以降の動作を止める
		public static readonly int ExecStat_HALT = -99;
		// 素
		public static readonly int ExecStat_NONE = 0;
		// 活動準備中
		public static readonly int ExecStat_READYTIME = 1;
		// 活動準備完了
		public static readonly int ExecStat_READY = 3;
		// 実行中
		public static readonly int ExecStat_RUN = 7;

		TimeCounter mStartTime = new TimeCounter();
        TimeCounter mRuleStartTime = new TimeCounter();
		/// <summary>
		/// Held weakly so this object does not keep its parent character alive; every read must
		/// allow Target to be null.
		/// </summary>
		WeakReference mParent = null;
		PictChMove.CallerInf mStartMoveName = PictChMove.CallerInf.Empty;
		PictChMove mMove = null;

		// 移動中のパラメータ
		PictChEnv.DrawInfo mDrawInf = null;

		// 移動中のモーション終了時点での位置情報
		PictChEnv.PosInf mPosInf = null;

		int mStatus = ExecStat_NONE;

		public virtual void Dispose()
		{
			mParent = null;
			mMove = null;
			mDrawInf = null;
			mPosInf = null;
		}

		public PictChExe(PictCh parent)
		{
			mParent = new WeakReference(parent);
		}

		public void SetStartMoveName(PictChMove.CallerInf name)
		{
			mStartMoveName = name;
		}

		public int Setup(IEnviron ienv)
		{
			PictChEnv env = ienv as PictChEnv;
			mStartTime = env.NowTime();
            mRuleStartTime = env.NowTime();
            mStatus = ExecStat_READYTIME;


			// Without a start move the status stays READYTIME, so Move retries SetupStartMove on
			// its calls.
			if (mStartMoveName.Equals(PictChMove.CallerInf.Empty)) return ExecStat_NONE;
			return SetupStartMove(env);

		}
		/// <summary>
		/// 開始時モーションの設定
		/// </summary>
		/// <param name="env"></param>
		/// <returns></returns>
		private int SetupStartMove(PictChEnv env)
		{
			PictCh parent = null;
			if (mParent != null) {
				parent = mParent.Target as PictCh;
			}
			if (parent != null)
				mDrawInf = parent.GetInitDrawInf();
			if (mDrawInf == null)
				mDrawInf = new PictChEnv.DrawInfo();
			mMove = env.MakeMoveRule(mStartMoveName, mDrawInf, parent);
			if (mMove == null) {
				return ExecStat_NONE;
			}
			if (mPosInf == null) mPosInf = new PictChEnv.PosInf();
			// The rule receives the shared position object, which carries the end position of any
			// earlier phase.
			mMove.Setup(env, mPosInf);		// 初期設定を行う
			mStatus = ExecStat_RUN;
			parent = null;
			return 1;
		}


		public int Move(IEnviron ienv)
		{
			if (mMove == null)
			{
				if (mStatus == ExecStat_READYTIME)
				{
					PictChEnv env = ienv as PictChEnv;
					SetupStartMove(env);
					if (mMove == null)
						return ExecStat_NONE;
				}
				else return ExecStat_NONE;
			}
			// A phase ends only when both this step result and the rule's own MoveStat are NONE;
			// the end position is then saved into mPosInf before the next rule is built from it.
			int nret = mMove.Move(ienv, mDrawInf);
			// 次の移動に移る
			if (nret == ExecStat_NONE && mMove.MoveStat() == ExecStat_NONE )
			{
				// 情報をダンプしておく
				mMove.GetLastPosInf(mPosInf);

				var actname = mMove.NextPhaseCaller();
				GoToNextPhase(ienv, actname);
			}
			return 0;
		}

		public int GoToNextPhase(IEnviron ienv, PictChMove.CallerInf actname)
		{
			// An empty caller name ends the chain: the status becomes HALT and the current rule is
			// left in place.
			if (actname.Equals(PictChMove.CallerInf.Empty))
			{
				mStatus = ExecStat_HALT;
				return 0;
			}

			PictChEnv env = ienv as PictChEnv;
			PictCh parent = null;
			if (mParent != null)
			{
				parent = mParent.Target as PictCh;
			}
			mMove = env.MakeMoveRule(actname, mDrawInf, parent);
			if (mMove != null)
				mMove.Setup(ienv, mPosInf);
			else
				mStatus = ExecStat_HALT;

			return 0;
		}

		public int ExecStat()
		{
			return mStatus;
		}

		/// <summary>
		/// 現在の描画の状態を取得
		/// </summary>
		/// <param name="inf"></param>
		/// <returns></returns>
		public int GetCurrentRenderInf(PictChEnv.DrawInfo inf)
		{
			inf.Set(mDrawInf);
			return 1;
		}

		public void CallFinally(IEnviron ienv)
		{
			// HALT is the only negative status, so this runs at most once and later calls do
			// nothing.
			if (mMove != null && mStatus >= ExecStat_NONE)
			{
				mMove.GetLastPosInf(mPosInf);
				mMove.CallFinally(ienv, mDrawInf, mPosInf);
				mStatus = ExecStat_HALT;
			}
		}
		/// <summary>
		/// 移動位置からデフォルトのリセット
		/// </summary>
		/// <param name="ienv"></param>
		/// <returns></returns>
		public int ResetMovePosition(IEnviron ienv)
		{
			// The next rule built by GoToNextPhase starts from this reset position; before the
			// first rule exists mPosInf is null and nothing changes.
			if (mPosInf != null)
			{
				mPosInf.SetPos(0.0f, 0.0f, 0.0f);
				mPosInf.RotateZ = 0.0f;
				mPosInf.Scale = 1.0f;
			}
			return 0;
		}
	}
}
