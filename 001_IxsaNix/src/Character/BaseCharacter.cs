namespace IxsaNix.Character
{
	using System;

	public abstract class BaseCharacter : ICharacter, IRenderObj, IMoveObj, IDisposable
	{
		//
		// 状態管理
		//   実行状態
		//   動作状態
		//   描画状態
		// 
		protected int	mLiveState	= 0;

		/// <summary>
		/// Bits 0x01 (ready) and 0x02 (dead flag) make up the life state. A character counts as
		/// dead only when both are set, so 3 is tested as one whole mask.
		/// </summary>
		protected static int MaskDeadChara	= 3;
		protected static int MaskLiveReady	= 1;
		protected static int MaskLiveDead	= 2;

		/// <summary>
		/// The activity bits sit above the life bits. 0x04, 0x08 and 0x10 gate rendering, moving
		/// and the character as a whole.
		/// </summary>
		public static int MaskActiveRender	= 0x04;
		public static int MaskActiveMove	= 0x08;
		public static int MaskActiveChara	= 0x10;
		/// <summary>
		/// 0x04 | 0x08 | 0x10 = 0x1C. SetActiveChara uses this set when its mode is negative.
		/// </summary>
		public static int MaskActives	= MaskActiveRender | MaskActiveMove | MaskActiveChara;

		/// <summary>
		/// Render registration has its own bit outside MaskActives, so SetActiveChara with a
		/// negative mode leaves it unchanged.
		/// </summary>
		public static int MaskEntryRender	= 0x20;

		//
		// a.
		//    CharaName
		//    EntryChild
		//    
		//
		// IRenderObj
		//   1.レンダリング
		// 
		//IEventable
		// IMoveObj
		//   1.動作処理
		//   1)移動
		//     当たり判定
		//   2)エフェクト動作
		//   3)表情変化
		//   4)音声再生
		//   5)データ保存
		//
		// IDisposable
		//   1.解放処理
		//

		protected BaseCharacter()
		{

		}

		/// <summary>
		/// キャラクター名を取得する。
		/// </summary>
		/// <returns>The name.</returns>
		public abstract string CharaName();


		/// <summary>
		/// 子キャラクターの登録
		/// </summary>
		/// <returns>The child.</returns>
		/// <param name="ch">Ch.</param>
		public abstract int EntryChild(ICharacter ch);

		/// <summary>
		/// 子キャラクター登録解除
		/// </summary>
		/// <returns>The child.</returns>
		/// <param name="ch">Ch.</param>
		public abstract int RemoveChild(ICharacter ch);






		/// <summary>
		/// アクティブ条件
		/// </summary>
		/// <returns><c>true</c>, if active render was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsActiveRender()
		{
			// Each activity mask is a single bit, so comparing against the whole mask is a plain
			// bit test.
			if((mLiveState & MaskActiveRender) != MaskActiveRender)
				return false;
			return true;
		}

		/// <summary>
		/// レンダー登録条件 
		/// </summary>
		/// <returns><c>true</c>, if entry render was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsEntryRender()
		{
			if((mLiveState & MaskEntryRender) != MaskEntryRender)
				return false;
			return true;
		}

		/// <summary>
		/// 動作フラグ取得
		/// </summary>
		/// <returns><c>true</c>, if active move was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsActiveMove()
		{
			if((mLiveState & MaskActiveMove) != MaskActiveMove)
				return false;
			return true;
		}

		/// <summary>
		/// キャラフラグ取得
		/// </summary>
		/// <returns><c>true</c>, if active chara was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsActiveChara()
		{
			if((mLiveState & MaskActiveChara) != MaskActiveChara)
				return false;
			return true;
		}

		// IsLiveChara
		//	true; 生きている
		//	false; 死亡(全滅)

		/// <summary>
		/// レンダー時の生死確認
		/// </summary>
		/// <returns><c>true</c>, if live render was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsLiveRender()
		{
			// The character is live unless the ready and dead bits are both set. For example,
			// state 0x02 gives 0x02 & 3 = 2, so it is still live, while 0x03 gives 3 and is dead.
			// A dead flag set before SetReadyChara has no effect until then.
			if((mLiveState & MaskDeadChara) != MaskDeadChara)
				return true;
			return false;
		}

		/// <summary>
		/// 動作時の生死確認
		/// </summary>
		/// <returns><c>true</c>, if live move was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsLiveMove()
		{
			// Move liveness and character liveness both use the render rule, so overriding
			// IsLiveRender changes all three.
			return IsLiveRender();
		}

		/// <summary>
		/// 生死確認
		/// </summary>
		/// <returns><c>true</c>, if live chara was ised, <c>false</c> otherwise.</returns>
		public virtual bool IsLiveChara()
		{
			return IsLiveRender();
		}



		/// <summary>
		/// レンダー登録時のフラグ条件 on/off
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		public virtual void SetEntryRender(bool flg)
		{
			if(flg)
				mLiveState |= MaskEntryRender;
			else
				mLiveState &= ~MaskEntryRender;
		}


		/// <summary>
		/// 動作フラグ on/off 
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		/// <param name="mode">Mode.</param>
		public virtual void SetActiveChara(bool flg, int mode)
		{
			int live;
			// A negative mode means all three activity bits. Any other value is applied as a raw
			// mask, so 0 changes nothing, and a value with bit 0x01 or 0x02 also changes the life
			// state.
			if(mode < 0)
				live	= MaskActives;
			else
				live	= mode;

			if(flg)
				mLiveState |= live;
			else
				mLiveState &= ~live;
		}

		/// <summary>
		/// レンダー登録
		/// </summary>
		public virtual void SetReadyChara()
		{
			// No method here clears the ready bit. Once it is set, the dead flag alone decides
			// liveness.
			mLiveState |= MaskLiveReady;
		}

		/// <summary>
		/// 生死 on/off
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		public virtual void SetLiveChara(bool flg)
		{
			// Only the dead flag changes and the ready bit stays, so killing again after reviving
			// needs no new SetReadyChara.
			if(flg)
				mLiveState &= ~MaskLiveDead;
			else
				mLiveState |= MaskLiveDead;
		}

		/// <summary>
		/// セットアップ(事前)
		/// </summary>
		/// <returns>The first.</returns>
		/// <param name="env">Env.</param>
		public abstract int SetupFirst	(IEnviron env);

		//
		//	IRenderObj
		//

		/// <summary>
		/// レンダー種別
		/// </summary>
		/// <returns>このオブジェクトのレンダー参照種別を返す</returns>
		public abstract int	TypeOfRender();

		/// <summary>
		/// Renders the layer.
		/// </summary>
		/// <returns>The layer.</returns>
		public abstract int	RenderLayer();

		// 参照優先度は TypeOf の値範囲を順位分けする

		/// <summary>
		/// Renders the priority.
		/// </summary>
		/// <returns>The priority.</returns>
		public abstract float	RenderPriority();


		/// <summary>
		/// 描画前準備
		/// </summary>
		/// <param name="env">Env.</param>
		public abstract int RenderBegin	(IEnviron env);

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="env">Env.</param>
		public abstract int	RenderMain	(IEnviron env);

		/// <summary>
		/// 描画終了
		/// </summary>
		/// <param name="env">Env.</param>
		public abstract int	RenderEnd	(IEnviron env);

		/// <summary>
		/// Renders the entry child.
		/// </summary>
		/// <returns>The entry child.</returns>
		/// <param name="renderobj">Renderobj.</param>
		public abstract int	RenderEntryChild	(IRenderObj renderobj);

		/// <summary>
		/// Renders the remove child.
		/// </summary>
		/// <returns>The remove child.</returns>
		/// <param name="renderobj">Renderobj.</param>
		public abstract int	RenderRemoveChild	(IRenderObj renderobj);





		/// <summary>
		/// 描画用のオブジェクトをコレクションに登録(追加)する。
		/// どちらかといえば、画面上に実際に描画するオブジェクト(のグループ)を登録(追加)させるような意味あいが強い。
		/// </summary>
		/// <param name="mask">フィルタ。</param>
		/// <param name="collection">コレクション</param>
		/// <returns>The render objects.</returns>
		public abstract int GetRenderObjects(int mask, IPictChRenderCollection collection);


		/// <summary>
		/// 移動実行のカテゴリー名を取得する。
		/// </summary>
		/// <returns>カテゴリー番号(種別)。useMoveCategory()コール時のparam値(bitmap値)に一致していること。</returns>
		/// <remarks>1.カテゴリーは並列実行可能な移動実行割り込み単位。
		/// 2.移動実行の実体は一つのキャラクタに対して、順序をもって同時に実行するができる。</remarks>
		public abstract int		TypeOfMove();

		/// <summary>
		/// 動作優先度を取得する。
		/// </summary>
		/// <returns>値が大きいほど高い。</returns>
		public abstract float	MovePriority();

		/// <summary>
		/// 移動実行/最初にOne-shot実行される一回のみ実行される
		/// </summary>
		/// <returns>The move pre execute.</returns>
		public abstract int	MoveBegin		(IEnviron env);


		/// <summary>
		/// 移動実行/メイン処理
		/// </summary>
		public abstract int	MoveMain		(IEnviron env);


		/// <summary>
		/// 移動実行/終了処理
		/// </summary>
		public abstract int	MoveEnd			(IEnviron env);

		/// <summary>
		/// Moves the entry child.
		/// </summary>
		/// <returns>The entry child.</returns>
		/// <param name="moveobj">Moveobj.</param>
		public abstract int	MoveEntryChild		(IMoveObj moveobj);

		/// <summary>
		/// Moves the remove child.
		/// </summary>
		/// <returns>The remove child.</returns>
		/// <param name="moveobj">Moveobj.</param>
		public abstract int	MoveRemoveChild		(IMoveObj moveobj);

		/// <summary>
		/// Resets the move position to 0
		/// </summary>
		/// <param name="env">Environ.</param>
		/// <returns>0.</returns>
		public abstract int	ResetMovePosition	(IEnviron env);


		/// <summary>
		/// Accepts the character visitor.
		/// </summary>
		/// <returns>The character visitor.</returns>
		/// <param name="visitor">Visitor.</param>
		public abstract int AcceptCharacterVisitor(ICharacterVisitor visitor);


		/// <summary>
		/// 解放処理
		/// </summary>
		public abstract void Dispose ();
	}
}
