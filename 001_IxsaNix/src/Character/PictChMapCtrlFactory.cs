namespace IxsaNix.Character {
    static class PictChMapCtrlFactory { 

        public static void EntryRules(PictChEnv env) {
            // Each call hands env a new PictChMapCtrl_Random under the name "screen".
            env.EntryExeFuncOfScreen("screen", new PictChMapCtrl_Random());
        }
    }
}
