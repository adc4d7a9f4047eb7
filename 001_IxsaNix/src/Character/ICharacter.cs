/*
 * Interfaces for characters that render and move, form parent–child trees, hand their render
 * objects to a collection and accept visitors; environments are passed to each Begin/Main/End
 * phase.
 */
namespace IxsaNix.Character
{
	public interface ICharacterVisitor
	{
		int DoVisit(ICharacter ch);
	}
	/// <summary>
	/// A character is both a render object and a move object, so each role has its own child,
	/// active and live queries.
	/// </summary>
	public interface ICharacter : IRenderObj, IMoveObj
	{
		string CharaName();
		int EntryChild(ICharacter ch);
		int RemoveChild(ICharacter ch);
		/// <summary>
		/// mask selects which render objects are added to the collection.
		/// </summary>
		int GetRenderObjects( int mask, IPictChRenderCollection collection);
		int AcceptCharacterVisitor( ICharacterVisitor visitor);
		bool IsActiveChara();
		bool IsLiveChara();
	}

	public interface IRenderObj
	{
		int TypeOfRender();
		int RenderLayer();
		float RenderPriority();
		int RenderBegin(IEnviron env);
		int RenderMain(IEnviron env);
		int RenderEnd(IEnviron env);
		int RenderEntryChild(IRenderObj renderobj);
		int RenderRemoveChild(IRenderObj renderobj);
		bool IsActiveRender();
		bool IsLiveRender();
		bool IsEntryRender();
	}

	public interface IMoveObj 
	{
		int TypeOfMove();
		float MovePriority();
		int MoveBegin(IEnviron env);
		int MoveMain(IEnviron env);
		int MoveEnd(IEnviron env);
		int MoveEntryChild(IMoveObj moveobj);
		int MoveRemoveChild(IMoveObj moveobj);
		bool IsActiveMove();
		bool IsLiveMove();
	}
	/// <summary>
	/// キャラクタの環境（描画・移動で渡される）
	/// </summary>
	public interface IEnviron
	{
	}
	/// <summary>
	/// 描画情報
	/// </summary>
	public interface IRenderInf
	{
	}
	/// <summary>
	/// 移動情報
	/// </summary>
	public interface IMoveInf
	{
	}
	public interface IPictChRenderCollection
	{
		void Add( IRenderObj  obj); 
	}
}
