/*
 * Visitors that restart a character's movement. Each checks that the visited object is a PictCh
 * with picture data, ends its current action through CallActionFinally, then starts a rule at once
 * with CallMode.Now. PictChVisitorFactory picks the visitor by name and gives it the environment,
 * so SetEnv, and SetCaller for the same-rule visitor, must happen before DoVisit. DoVisit returns
 * 1 when it restarted the character and 0 when it skipped it. The rule names used here must match
 * keys registered by PictChMoveFactory.EntryRules.
 */
using System;

namespace IxsaNix.Character
{
    internal abstract class PictChVisitor : ICharacterVisitor, IDisposable
    {
        protected PictChEnv mEnv;
        protected PictChMove.CallerInf mRule;

        /// <summary>
        /// Returns how many characters were acted on, which is 1 or 0 in the visitors below.
        /// </summary>
        public abstract int DoVisit(ICharacter ch);

        /// <summary>
        /// Visiterに実行環境を設定する
        /// </summary>
        /// <param name="env">実行環境の設定</param>
        public void SetEnv(PictChEnv env)
        {
            mEnv = env;
        }

        public void SetCaller(PictChMove.CallerInf rulename)
        {
            mRule = rulename;
        }

        /// <summary>
        /// Only the environment reference is dropped; mRule stays set.
        /// </summary>
        public virtual void Dispose()
        {
            mEnv = null;
        }
    }

    internal class PictChVisit_CallDefault : PictChVisitor
    {
        public override int DoVisit(ICharacter ch)
        {
            PictCh pch = ch as PictCh;
            if (pch == null)
            {
                return 0;
            }

            PictChMedia.PictWpData pwp = pch.GetPictWp();
            if (pwp == null)
            {
                return 0;
            }

            // The running action is finished before the new one is set, so the old rule's final
            // step runs with the same environment.
            pch.CallActionFinally(mEnv);

            // Only pictures whose EffectName is exactly "viewcenter" (case-sensitive) get
            // randomViewCenter. Any other name, including an empty one, falls back to Default.
            if (pwp.EffectName == "viewcenter")
            {
                pch.SetAction(mEnv, new PictChMove.CallerInf("randomViewCenter"), PictChBase.CallMode.Now);
            }
            else
            {
                pch.SetAction(mEnv, new PictChMove.CallerInf("Default"), PictChBase.CallMode.Now);
            }

            return 1;
        }
    }

    internal class PictChVisit_CallSameRule : PictChVisitor
    {
        public override int DoVisit(ICharacter ch)
        {
            PictCh pch = ch as PictCh;
            if (pch == null)
            {
                return 0;
            }

            PictChMedia.PictWpData pwp = pch.GetPictWp();
            if (pwp == null)
            {
                return 0;
            }

            pch.CallActionFinally(mEnv);

            // Restarts whatever rule SetCaller stored; if SetCaller was never called, mRule is
            // null here.
            pch.SetAction(mEnv, mRule, PictChBase.CallMode.Now);

            return 1;
        }
    }

    /// <summary>
    /// PictChBaseの静的メソッドを使うのは好きじゃないので別のファクトリクラスを書いてごまかす
    /// </summary>
    internal static class PictChVisitorFactory
    {
        /// <summary>
        /// 現在の動作環境にあわせて、適切なVisiterを返す
        /// </summary>
        /// <param name="ienv">動作環境</param>
        /// <param name="name">Visiterの名前</param>
        /// <returns>指定された名前に合致するVisiter</returns>
        public static PictChVisitor Create(IEnviron ienv, String name)
        {
            // The as cast yields null when ienv is not a PictChEnv, and the visitor is then built
            // with a null environment.
            PictChEnv env = ienv as PictChEnv;

            if (name == "Default")
            {
                PictChVisit_CallDefault defVisit = new PictChVisit_CallDefault();
                defVisit.SetEnv(env);

                return defVisit;
            }
            else if (name == "Rotate")
            {
                PictChVisit_CallSameRule sameRule = new PictChVisit_CallSameRule();
                sameRule.SetEnv(env);
                sameRule.SetCaller(new PictChMove.CallerInf("Rotate"));

                return sameRule;
            }

            // Names other than "Default" and "Rotate" get no visitor, so callers must check the
            // result for null.
            return null;
        }
    }
}
