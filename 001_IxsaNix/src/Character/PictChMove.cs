
/*
 * Defines the abstract contract for one phase of a character animation and the types that chain
 * one phase to the next. A phase is started by Setup with a position record and then advanced by
 * Move. When it is done, NextPhaseCaller reports how the following phase is to be built: either by
 * a rule name or by a factory delegate whose signature matches CreateMyContent. SetCallFinally
 * registers a delegate for CallFinally, which receives the same environment, render and position
 * objects.
 */
namespace IxsaNix.Character {
    // キャラクタアニメーション共通機能
    public abstract class PictChMove {


        // 次フェイズを呼ぶとき  (動きの名前か動きを作る関数)
        public struct CallerInf {
            /// <summary>
            /// Caller holds one of these values cast to int. A default-constructed instance, such
            /// as Empty, has Caller 0 (None) with Name and Factory both null.
            /// </summary>
            public enum Mode {  None=0, Name, FactoryFunc };
            public int Caller;
            public string Name;
            public PictChMoveFactoryFunc Factory;

            public static CallerInf Empty;

            public CallerInf(string name) {
                Caller = (int) Mode.Name;
                Name = name;
                Factory = null;
            }

            public CallerInf(PictChMoveFactoryFunc func) {
                Caller = (int) Mode.FactoryFunc;
                Name = null;
                Factory = func;
            }

            public void SetCaller(string name) {
                Caller = (int) Mode.Name;
                Name = name;
            }

            public void SetCaller(PictChMoveFactoryFunc func) {
                Caller = (int) Mode.FactoryFunc;
                Factory = func;
            }

        }


        // フェイズ変化の終了前に行う動作  (動き、ポジション等)
        public delegate void CallFinallyDelegate(PictChMove move,
            IEnviron ienv, IRenderInf rinf, IMoveInf posinf);

        // 新しいフェイズの動作作成関数
        public delegate PictChMove PictChMoveFactoryFunc(IEnviron env,
            CallerInf rulename, IRenderInf rinf, PictCh parent);




        // 開始 (戻り値<0 Error,  =0 動作継続,  >0 動作終了で次の動作へ)
        public abstract int Setup(IEnviron env, IMoveInf posinf);

        // 各Screenデータで呼ばれる動作
        public abstract int Move(IEnviron env, IRenderInf renderinf);

        // 動作の進み具合を知る
        public abstract int MoveStat();

        // 次を呼ぶ関数取得
        public abstract CallerInf NextPhaseCaller();

        // 最後のポジションを調べる
        public abstract int GetLastPosInf(IMoveInf posinf);

        // 新しいフェイズ作成
        public abstract PictChMove CreateMyContent(IEnviron env,
            CallerInf ruleinf, IRenderInf rinf, PictCh parent);


        public abstract void SetCallFinally(CallFinallyDelegate func);

        public abstract void CallFinally(IEnviron ienv, IRenderInf rinf, IMoveInf posinf);
    }

}
