/*
 * Draws a character as a rectangle that can be rotated, and drives its motion through a PictChExe
 * executor. Placement lives in mDrawInfo, which is created on first use by SetInitDrawInf,
 * SetInitPictWp or SetBoneColor. SetAction stores a pending action. SetupFirst creates the
 * executor if needed, hands it that action, clears it, runs Setup and marks the character ready.
 * Each MoveMain then advances the executor and copies its render state into mDrawInfo, which
 * RenderPict and RenderPriority read; before SetupFirst has run, MoveMain does nothing.
 */
namespace IxsaNix.Character
{
	using System.Drawing;

	public abstract class PictCh : PictChBase
	{
	
		protected PictChEnv.DrawInfo mDrawInfo;

		private PictChExe  mMoveExe;

		/// <summary>
		/// 状態
		///  キャラのステータス(レンダリング状態) は基底クラスの mLiveStateを参照
		/// </summary>
		private int  mState;
		/// <summary>
		/// Set in mState, apart from the base mLiveState, while an action waits in mNextActionName;
		/// SetupFirst clears it.
		/// </summary>
		private static readonly int State_NextAction = 0x010;

		/// <summary>
		/// 次のステップでアクションするアクション名
		/// </summary>
		private PictChMove.CallerInf mNextActionName;


		
		public override void Dispose()
		{
			if(mMoveExe != null) {
				mMoveExe.Dispose();
				mMoveExe	= null;
			}
			mDrawInfo	= null;
		}

		public void SetInitDrawInf(int x, int y, int w, int h, float angle, float z)
		{
			if(mDrawInfo == null)
				mDrawInfo	= new PictChEnv.DrawInfo();

			mDrawInfo.SetBaseRect(x, y, w, h);
			mDrawInfo.SetBaseAngle(angle);
			mDrawInfo.SetBaseZ(z);
		}




		public override void SetInitPictWp(PictChMedia.PictWpData pictwp)
		{
			SetPictWp(pictwp);
			if(mDrawInfo == null)
				mDrawInfo	= new PictChEnv.DrawInfo();

			mDrawInfo.SetBaseRect(pictwp.DestRect);
			mDrawInfo.SetBaseAngle(pictwp.Angle);
			mDrawInfo.SetBaseZ(pictwp.Z);
		}

		public void SetBoneColor(System.Drawing.Color col)
		{
			if(mDrawInfo == null)
				mDrawInfo	= new PictChEnv.DrawInfo();
			mDrawInfo.BoneColor	= col;
		}

		/// <summary>
		/// 動作を実行させるように指示する
		/// </summary>
		/// <param name="ienv"></param>
		/// <returns></returns>
		public override int SetupFirst(IEnviron ienv)
		{
			if(mMoveExe == null) {
				mMoveExe	= new PictChExe(this);
			}
			// The pending action is reset to Empty after being handed over, so a later SetupFirst
			// without a new SetAction passes no named action.
			mMoveExe.SetStartMoveName(mNextActionName);
			mNextActionName	= PictChMove.CallerInf.Empty;
			mState &= ~State_NextAction;

			mMoveExe.Setup(ienv);
			SetReadyChara();	// レンダー表示する
			return 0;
		}

		/// <summary>
		/// アクションを登録する。
		/// </summary>
		/// <param name="ienv"></param>
		/// <param name="name"></param>
		/// <param name="mode">Now:即時にセットアップを実行する。それ以外:セットアップを実行しない。</param>
		public override int SetAction(IEnviron ienv, PictChMove.CallerInf name, CallMode mode)
		{
			// Only Now runs SetupFirst at once and returns 1; any other mode just stores the
			// action for the next SetupFirst and returns 0.
			if(mode == CallMode.Now) {
				mNextActionName	= name;
				mState |= State_NextAction;
				SetupFirst(ienv);
				return 1;
			}
			else {
				mNextActionName	= name;
				mState |= State_NextAction;
			}
			return 0;
		}


		public PictChEnv.DrawInfo GetInitDrawInf()
		{
			return mDrawInfo;
		}

		/// <param name="inf">Inf.</param>
		public int GetDrawInf(ref PictChEnv.DrawInfo inf)
		{
			if(inf == null)
				inf = new PictChEnv.DrawInfo();
			inf.Set		(mDrawInfo);
			return 0;
		}




		#region 継承


		public override float RenderPriority()
		{
			if(mDrawInfo == null)
				return 0;
			return mDrawInfo.TargetZ();
		}

		public override int MoveMain(IEnviron ienv)
		{
			if(mMoveExe != null) {
				mMoveExe.Move(ienv);
				mMoveExe.GetCurrentRenderInf(mDrawInfo);
			}
			return 0;
		}





		protected override int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env)
		{
			int sw = 0;
			if(mDrawInfo != null) {
				Rectangle rc	= mDrawInfo.TargetRect();

				float angle		= mDrawInfo.TargetAngle();

				System.Drawing.Drawing2D.Matrix mtSav = g.Transform;

				if(angle != 0) {
					// The rectangle is centred on the origin, then the origin is moved to that
					// centre and rotated, so the shape turns about its own centre; e.g. rect
					// (10,20,40,60) has centre (30,50) and becomes (-20,-30,40,60).
					int xcenter = rc.X + rc.Width / 2;
					int ycenter = rc.Y + rc.Height / 2;
					rc.Offset(-xcenter, -ycenter);
					g.TranslateTransform(xcenter, ycenter);
					g.RotateTransform(angle);
				}

				PictChMedia.PictWpData wp = GetPictWp();
				// Returns 1 when picture data exists and the rectangle is filled; otherwise only
				// an outline is drawn and 0 is returned.
				if(wp != null) {
					System.Drawing.Brush brs	= new SolidBrush(mDrawInfo.BoneColor);
					g.FillRectangle(brs, rc);
					brs.Dispose();
					sw = 1;
				}
				else {
					Pen pen = new Pen(mDrawInfo.BoneColor);
					g.DrawRectangle(pen, rc);
					pen.Dispose();
				}

				//マトリクス初期化
				g.Transform = mtSav;
			}
			return sw;
		}

		public override int RenderLayer()
		{
			return BaseLayerIndex;
		}


		/// <summary>
		/// Finalイベントをコールする。
		/// </summary>
		public override void CallActionFinally(IEnviron ienv)
		{
			if(mMoveExe != null) {
				mMoveExe.CallFinally(ienv);
			}
		}

#endregion

		/// <returns>0/成功、0以外/失敗</returns>
		public
		override int ResetMovePosition(IEnviron env)
		{
			if(mDrawInfo != null) {
				mDrawInfo.SetAngle(0);
				mDrawInfo.SetCenterPos(0, 0, 0);
				mDrawInfo.SetScale(1);
			}
			// After its position is reset, the executor is set up again with the same environment.
			if(mMoveExe != null) {
				mMoveExe.ResetMovePosition(env);
				mMoveExe.Setup(env);
			}
			return 0;
		}
	}
}
