using System;
using System.Collections.Generic;
using IxsaNix.Character;

namespace IxsaNix.Character {
    /// <summary>
    /// Each screen map carries its own ScreenInfo instance, created together with the map.
    /// </summary>
    public class ScreenPictChMap:PictChMap {
        public ScreenInfo ScreenInfo = new ScreenInfo();
    }

	/// <summary>
	/// 1つのスクリーンのキャラクタクラス
	/// </summary>
    class OneScreenPictChMap : IDisposable {
        public ScreenPictChMap Screen;      // 背景の制御情報
        public PictChMap FirstList = new PictChMap();           // 最初のフレームの表示に必要なエフェクト
        public PictChMap AfterList = new PictChMap();           // 最初のフレームの後に必要なエフェクト
        /// <summary>
        /// ResetMovePosition uses this environment without a null check, so it must be set through
        /// SetAllScreenEnv before that call.
        /// </summary>
        public PictChEnv Env;

		/// <summary>
		/// Each owned part is disposed and its field set to null, so a second call skips them; Env
		/// is disposed here too, so the environment passed to SetAllScreenEnv is owned by this
		/// screen from then on.
		/// </summary>
		public virtual void Dispose() {
			if (FirstList != null) {
				FirstList.Dispose();
			}
			FirstList = null; 
			if (AfterList != null) {
				AfterList.Dispose();
			}
			AfterList = null;
            if (Screen != null) {
                Screen.Dispose();
            }
            Screen = null;
            if (Env != null) {
                Env.Dispose();
            }
            Env = null;
		}

        public void SetScreen(ScreenPictChMap pictmap) {
            // The previous screen is not disposed here; only the screen held when Dispose runs
            // gets disposed.
            Screen = pictmap;
        }
        public void FirstListAdd(PictChBase ch) {
            FirstList.EntryChild(ch);
        }
        public void AfterListAdd(PictChBase ch) {
            AfterList.EntryChild(ch);
        }
        public void SetAllScreenEnv(PictChEnv env) {
            Env = env;
        }
        /// <summary>
        /// 時刻や移動情報のリセット
        /// </summary>
        public void ResetMovePosition() {
            // One timestamp is read once and given to both the shared Env and the background's own
            // environment, so first-frame effects, background and after effects all restart from
            // the same instant.
            DateTime now = DateTime.Now;
            Env.InitNowTime(now);
            // The resets run in the same order the multi-screen visitor walks its lists:
            // first-frame effects, then the background screen, then the after effects.
            FirstList.ResetMovePosition(Env);
            if (Screen != null) {
                // The background uses its own environment from Env() rather than the shared Env;
                // when that returns null, the clock setup is skipped but the reset still runs and
                // receives null.
                PictChEnv env = Screen.Env();
                if (env != null) {
                    env.InitNowTime(now);
                }
                Screen.ResetMovePosition(env);
            }
            AfterList.ResetMovePosition(Env);
        }
    }

	/// <summary>
	/// 1つのスクリーンのリスト
	/// </summary>
    class ListOfOneScreenPictChMap : IDisposable {
        public List<OneScreenPictChMap> Screens = new List<OneScreenPictChMap>();
        public ListOfOneScreenPictChMap() {

        }
        public void ResetMovePosition() {
            if (Screens != null) {
                // Screens are reset in list order, and each one reads DateTime.Now itself, so the
                // start times of different screens can differ slightly.
                for (int i = 0; i < Screens.Count; i++) {
                    Screens[i].ResetMovePosition();
                }

            }
        }
        public virtual void Dispose() {
            if (Screens != null) {
                // Each non-null entry is disposed and its slot cleared before the list reference
                // itself is dropped; null entries are skipped.
                for(int i=0; i<Screens.Count; i++){
                    if (Screens[i] != null) {
                        Screens[i].Dispose();
                        Screens[i] = null;
                    }
                }
            }
            Screens = null;
         }

    }

	/// <summary>
	/// マルチスクリーンのキャラクタクラス
	/// </summary>
    abstract class MultiScreenPictChMap : BaseCharacter {
        /// <summary>
        /// Screens are kept in Add order, which is also the order AcceptCharacterVisitor visits
        /// them.
        /// </summary>
        public List<ScreenPictChMap> Screens = new List<ScreenPictChMap>();         // 背景の制御情報
        public PictChMap FirstList = new PictChMap();           // 最初のフレームの表示に必要なエフェクト
        public PictChMap AfterList = new PictChMap();           // 最初のフレームの後に必要なエフェクト

        // 他のスクリーン間で共通なもの
        public PictChEnv Env;


        /// <summary>
        /// After this runs, the lists are null, so Add, FirstListAdd, AfterListAdd and
        /// AcceptCharacterVisitor must not be called on a disposed object.
        /// </summary>
        public override void Dispose() {
            // 自分のリストをDISPOSEする
            if (FirstList != null) {
                FirstList.Dispose();
                FirstList = null;
            }
            if (AfterList != null) {
                AfterList.Dispose();
                AfterList = null;
            }
            if (Screens != null) {
                foreach (ScreenPictChMap screen in Screens) {
                    if (screen != null) {
                        screen.Dispose();
                    }
                }
                Screens = null;
            }
            if (Env != null) {
                Env.Dispose();
                Env = null;
            }
        }

		/// <summary>
		/// マップリストの追加
		/// </summary>
		/// <param name="pictmap"></param>
        public void Add(ScreenPictChMap pictmap) {
            Screens.Add(pictmap);
        }
        public void FirstListAdd(PictChBase ch) {
            FirstList.EntryChild(ch);
        }
        public void AfterListAdd(PictChBase ch) {
            AfterList.EntryChild(ch);
        }
		/// <summary>
		/// スクリーン共通の環境を設定する
		/// </summary>
		/// <param name="env"></param>
        public void SetAllScreenEnv(PictChEnv env) {
            Env = env;
        }
        #region -----ICharacter メンバ---------------------------
        /// <summary>
        /// Only ScreenPictChMap children are accepted: a screen is appended to Screens and 1 is
        /// returned; any other character, or null, returns 0 and is not stored.
        /// </summary>
        public override int EntryChild(ICharacter ch) {
            ScreenPictChMap screen =  ch as ScreenPictChMap;
            if (screen != null) {
				Add(screen); 
                return 1;
            }
            return 0;
        }
		#endregion

		#region IRenderCharacter メンバ

		/// <summary>
		/// Every instance reports the same fixed priority of zero.
		/// </summary>
		public override float RenderPriority() {
            return 0.0f;
        }
		#endregion

        #region ICharacter メンバ

        public override int AcceptCharacterVisitor(ICharacterVisitor visitor) {
            // First-frame effects are visited first, then each screen in Add order, then the after
            // effects; the children's return values are ignored and 1 is always returned.
            FirstList.AcceptCharacterVisitor(visitor);

            foreach (ScreenPictChMap pict in Screens) {
                pict.AcceptCharacterVisitor(visitor);
            }
            
            AfterList.AcceptCharacterVisitor(visitor);

            return 1;
        }
        #endregion
    }
}
