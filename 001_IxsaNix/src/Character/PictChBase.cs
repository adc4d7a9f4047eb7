namespace IxsaNix.Character
{
	using System.Drawing;

	/// <summary>
	/// Abstract base for picture characters. RenderMain draws only through the PictChEnv target, so
	/// subclasses draw by overriding RenderPict instead of RenderMain.
	/// </summary>
	public abstract class PictChBase : BaseCharacter
	{
		/// <summary>
		/// Layer key shared by all picture characters. PictChMap.RenderLayer returns it, and
		/// PictChMap.RenderBegin sorts only this layer by priority. The field is static and
		/// writable, so changing it moves every map at once.
		/// </summary>
		public static int BaseLayerIndex = 1;

		/// <summary>
		/// アクション名(CallerInf)をセットさせる際のアクション実行タイミングを示すmode
		/// </summary>
		public enum CallMode
		{
			Now,	// 現時点で実行
			Init,	// セットアップ時で実行
			Next,	// 次のステップで実行
		}


		/// <summary>
		/// Sets the init pict wp.
		/// </summary>
		/// <param name="pictwp">Pictwp.</param>
		public abstract void SetInitPictWp(PictChMedia.PictWpData pictwp);

		/// <summary>
		/// Gets the pict wp.
		/// </summary>
		/// <returns>The pict wp.</returns>
		public abstract PictChMedia.PictWpData GetPictWp();

		/// <summary>
		/// Sets the pict wp.
		/// </summary>
		/// <param name="pictwp">Pictwp.</param>
		public abstract void SetPictWp(PictChMedia.PictWpData pictwp);





		/// <summary>
		/// アクションを登録する。
		/// </summary>
		/// <param name="env"></param>
		/// <param name="actinf"></param>
		/// <param name="mode">Now:即時にセットアップを実行。Init:セットアップ実行時/MoveBeginで実行。Next:次のステップ(moveMainの次のタイミング)で実行</param>
		public abstract int SetAction(IEnviron env, PictChMove.CallerInf actinf, CallMode mode);


		// Finally実行は独自実行利用

		/// <summary>
		/// Finalイベントをコールする。
		/// </summary>
		/// <param name="ienv">Ienv.</param>
		public abstract void CallActionFinally(IEnviron ienv);


#region INotImp
		// ----- while implementing, not to use -----

		public override int RenderBegin(IEnviron env)
		{
			return 0;
		}
		public override int RenderMain(IEnviron ienv)
		{
			PictChEnv env = ienv as PictChEnv;
			// Returns -1 and skips RenderPict when the environment is not a PictChEnv or has no
			// target Graphics.
			if(env == null || env.TgtGraphics == null)
				return -1;

			Graphics g = env.TgtGraphics;
			Rectangle rc = env.TgtRect;

			return RenderPict(g, rc, env);
		}
		public override int RenderEnd(IEnviron env)
		{
			return 0;
		}



		// --- 動作系

		public override int MoveBegin(IEnviron ienv)
		{
			return 0;
		}


		public override int MoveMain(IEnviron ienv)
		{
			return 0;
		}


		public override int MoveEnd(IEnviron ienv)
		{
			return 0;
		}

		/// <summary>
		/// Unless a subclass overrides it, the name is the runtime class name, such as
		/// PictCh_ViewTile.
		/// </summary>
		public override string CharaName() { return GetType().Name; }
		public override int EntryChild(ICharacter ch) { return 0; }
		public override int RemoveChild(ICharacter ch) { return 0; }
		public override int TypeOfRender() { return TypeValues.RENDER_ALONE; }
		public override int TypeOfMove() { return 0; }
		public override float MovePriority() { return 0; }
		public override int MoveEntryChild(IMoveObj moveobj) { return 0; }
		public override int MoveRemoveChild(IMoveObj moveobj) { return 0; }
		public override int RenderEntryChild(IRenderObj renderobj) { return 0; }
		public override int RenderRemoveChild(IRenderObj renderobj) { return 0; }



		/// <summary>
		/// get Render children.
		/// </summary>
		/// <returns>The render objects.</returns>
		/// <param name="mask">Mask.</param>
		/// <param name="collection">Collection.</param>
		public override int GetRenderObjects(int mask, IPictChRenderCollection collection)
		{
			// Adds only this object and no children. The returned count of 1 is summed by
			// PictChMap.GetRenderObjects.
			collection.Add(this);
			return 1;
		}


		/// <summary>
		/// Accepts the character visitor.
		/// </summary>
		/// <returns>The character visitor.</returns>
		/// <param name="visitor">Visitor.</param>
		public override int AcceptCharacterVisitor(ICharacterVisitor visitor)
		{
			// A null visitor counts as not visited (0). PictChMap only reports success for results
			// above 0.
			if(visitor != null)
				return visitor.DoVisit(this);
			else
				return 0;
		}
#endregion

		/// <summary>
		/// レンダリングのメイン
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="clientrect">描画領域</param>
		/// <param name="env">データ</param>
		/// <returns></returns>
		protected virtual int RenderPict(Graphics g, Rectangle clientrect, PictChEnv env)
		{
			// The default draws nothing and reports 0.
			return 0;
		}
	}
}
