/*
 * Registers move-rule objects with a PictChEnv under string keys, and keeps shared rule objects
 * whose CreateMyContent builds the move for one character. EntryRules must run against an
 * environment before any rule is looked up there by name. The nested Create helpers need no
 * registration: each makes its rule object on the first call and reuses it after that.
 */
namespace IxsaNix.Character
{
    internal static class PictChMoveFactory
    {
        //依存クラスをまとめて初期化する
        public static void EntryRules(PictChEnv env)
        {
            // These keys are the names that callers pass in CallerInf. PictChVisitors asks for
            // "Default", "randomViewCenter" and "Rotate", so renaming one of those keys here
            // breaks its lookup.
            env.EntryMoveRule("randomView", new PictChMoveRandom());
            env.EntryMoveRule("randomV2", new PictChMoveRandomV2());
            env.EntryMoveRule("randomViewCenter", new PictChMoveRandomViewCenter());
            env.EntryMoveRule("Rotate", new PictChMoveRandomRotate());
            env.EntryMoveRule("Default", new PictChMoveRandomDefault());
        }

        public static class ViewCenter
        {
            private static PictChMoveRandomViewCenter mViewCenter = null;

            public static PictChMove Create(IEnviron ienv, PictChMove.CallerInf ruleinf, IRenderInf rinf, PictCh parent)
            {
                // The object is created on the first call only, and every later call shares it.
                // Each call just forwards the caller's arguments to CreateMyContent.
                if (mViewCenter == null)
                {
                    mViewCenter = new PictChMoveRandomViewCenter();
                }
                return mViewCenter.CreateMyContent(ienv, ruleinf, rinf, parent);
            }
        }

        public static class ViewRandoms
        {
            private static PictChMoveRandom mMoveRandom = null;
            private static PictChMoveRandomV2 mMoveRandomV2 = null;

            public static PictChMove Create(IEnviron ienv, PictChMove.CallerInf ruleinf, IRenderInf rinf, PictCh parent)
            {
                // Each of the two rule objects is created on the first use of its own Create
                // method, independently of the other.
                if (mMoveRandom == null)
                {
                    mMoveRandom = new PictChMoveRandom();
                }
                return mMoveRandom.CreateMyContent(ienv, ruleinf, rinf, parent);
            }

            public static PictChMove CreateV2(IEnviron ienv, PictChMove.CallerInf ruleinf, IRenderInf rinf, PictCh parent)
            {
                if (mMoveRandomV2 == null)
                {
                    mMoveRandomV2 = new PictChMoveRandomV2();
                }
                return mMoveRandomV2.CreateMyContent(ienv, ruleinf, rinf, parent);
            }
        }
    }
}
