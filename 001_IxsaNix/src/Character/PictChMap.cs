/*
 * Holds an ordered list of BaseCharacter objects and passes each lifecycle call on to every entry
 * in the order they were added: setup, the move steps, position reset, visitors, render-object
 * collection and disposal. Rendering takes three calls in order. RenderBegin gathers render
 * objects from all characters into a per-layer collection, sorts the base layer by RenderPriority
 * and starts each object. RenderMain draws them layer by layer. RenderEnd finishes them and drops
 * the collection, so RenderMain or RenderEnd without a preceding RenderBegin does nothing.
 * Characters enter only through EntryChild; RemoveChild and the render/move child methods throw
 * NotImplementedException.
 */
namespace IxsaNix.Character
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// 壁紙の上に表示するキャラクタマップ
    /// </summary>
    public class PictChMap : CharacterMap
    {
        /// <summary>
        /// 描画環境
        /// </summary>
        private PictChEnv mEnv;
        /// <summary>
        /// 表示するキャラクタデータの集合
        /// </summary>
        private List<BaseCharacter> mMap;

        /// <summary>
        /// 描画があるキャラクタのリスト
        /// </summary>
        private RenderObjects mRenderObjs;

        /// <summary>
        /// 再生環境を取得する
        /// </summary>
        /// <returns>再生環境</returns>
        public PictChEnv Env()
        {
            return mEnv;
        }

        /// <summary>
        /// 再生環境のセット
        /// </summary>
        /// <param name="env">再生環境</param>
        public void SetEnv(PictChEnv env)
        {
            mEnv = env;
        }

        /// <summary>
        /// 資源を解放する
        /// </summary>
        public override void Dispose()
        {
            // Disposes every non-null character and drops the list; a later EntryChild starts a
            // new empty list.
            if (mMap != null)
            {
                foreach (BaseCharacter ch in mMap)
                {
                    if (ch != null)
                    {
                        ch.Dispose();
                    }
                }

                mMap = null;
            }
            
            mEnv = null;
        }

        /// <summary>
        /// キャラクタのマップに訪問させる
        /// </summary>
        /// <param name="visitor">訪問者</param>
        /// <returns>成功満の場合0以上</returns>
        public override int AcceptCharacterVisitor(ICharacterVisitor visitor)
        {
            if (mMap == null)
            {
                return 0; //何もしない
            }
            // 1 when at least one character reports a positive result, else 0; every character is
            // visited even after one succeeds.
            int val = 0;
            foreach (BaseCharacter ch in mMap)
            {
                if (ch.AcceptCharacterVisitor(visitor) > 0)
                {
                    val = 1;
                }
            }
            return val;
        }

        /// <summary>
        /// キャラを最初の状態に戻す
        /// </summary>
        /// <param name="env">再生環境</param>
        /// <returns>キャラがあれば1、なければ0</returns>
        public override int SetupFirst(IEnviron env)
        {
            if (mMap != null)
            {
                foreach (BaseCharacter ch in mMap)
                {
                    // EntryChild rejects null, so the list holds no null entries to check here.
                    ch.SetupFirst(env);
                }
            }

            SetReadyChara();
            // 1 whenever a list exists, even an empty one.
            return mMap != null ? 1 : 0;
        }

        /// <summary>
        /// 描画方法
        /// </summary>
        /// <returns>RENDER_ALONE</returns>
        public override int TypeOfRender()
        {
            return TypeValues.RENDER_ALONE;
        }

        /// <summary>
        /// それ自身の描画優先データ
        /// </summary>
        /// <returns>0</returns>
        public override float RenderPriority()
        {
            return 0;
        }

        /// <summary>
        /// 描画優先データを比較する
        /// </summary>
        /// <param name="src">自身</param>
        /// <param name="tgt">比較対象</param>
        /// <returns>比較結果</returns>
        private static int CmpRenderPriority(IRenderObj src, IRenderObj tgt)
        {
            if (src == null)
            {
                if (tgt == null)
                {
                    return 0;
                }
                else
                {
                    return 1; //tgtの方が前
                }
            }

            if (tgt == null)
            {
                return -1; //srcの方が後
            }

            // Differences within 0.001 count as equal, e.g. 1.0004 against 1.0 compares 0. Because
            // of this tolerance the comparison is not transitive (0, 0.0008, 0.0016), so List.Sort
            // may report an inconsistent comparison; that, and the NaN exception thrown above,
            // reach the catch in RenderObjects.Sort.
            float res = src.RenderPriority() - tgt.RenderPriority();
            if (float.IsNaN(res))
            {
                throw new ArgumentException("RenderPriority is NaN");
            }

            if (res < -0.001)
            {
                return -1;
            }

            if (res > 0.001)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 描画開始
        /// </summary>
        /// <param name="env">描画環境</param>
        /// <returns>1</returns>
        public override int RenderBegin(IEnviron env)
        {
            //描画可能なオブジェクトを集める
            mRenderObjs = new RenderObjects();
            // The count from GetRenderObjects is not used further; res is overwritten by the sort
            // result.
            int res = GetRenderObjects(-1, mRenderObjs);

            //描画可能オブジェクトのチェック
            if (mRenderObjs != null)
            {
                // Only the base layer is sorted; other layers keep the order in which characters
                // added their objects. Sort returns 0 (layer missing or fewer than two objects), 1
                // (sorted) or -1 (comparison failed).
                res = mRenderObjs.Sort(PictChBase.BaseLayerIndex, CmpRenderPriority);

                if (res < 0)
                {
                    // On -1 no RenderBegin is called, but mRenderObjs stays set, so RenderMain and
                    // RenderEnd still iterate it.
                    return res;
                }

                //描画初期化の実行
                foreach (IRenderObj ro in mRenderObjs)
                {
                    ro.RenderBegin(env);
                }
            }

            // 0 or 1 here, the result of Sort.
            return res;
        }

        /// <summary>
        /// キャラクタの描画メイン
        /// </summary>
        /// <param name="env">描画環境</param>
        /// <returns>0</returns>
        public override int RenderMain(IEnviron env)
        {
            if (mRenderObjs != null)
            {
                // Draw order is ascending layer key, then list order within a layer.
                foreach (IRenderObj ro in mRenderObjs)
                {
                    ro.RenderMain(env);
                }
            }
            return 0;
        }

        /// <summary>
        /// キャラクタの描画終了
        /// </summary>
        /// <param name="env">描画環境</param>
        /// <returns>0</returns>
        public override int RenderEnd(IEnviron env)
        {
            //描画終了の実行
            if (mRenderObjs != null)
            {
                foreach (IRenderObj ro in mRenderObjs)
                {
                    ro.RenderEnd(env);
                }
                // Dropping the collection makes the next RenderBegin gather fresh objects.
                mRenderObjs = null;
            }
            return 0;
        }

        /// <summary>
        /// 描画オブジェクトを追加する
        /// </summary>
        /// <param name="renderobj">描画オブジェクト</param>
        /// <returns>何か</returns>
        public override int RenderEntryChild(IRenderObj renderobj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 描画オブジェクトを削除する
        /// </summary>
        /// <param name="renderobj">描画オブジェクト</param>
        /// <returns>何か</returns>
        public override int RenderRemoveChild(IRenderObj renderobj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// キャラクタの移動方法
        /// </summary>
        /// <returns>移動方法</returns>
        public override int TypeOfMove()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 移動プライオリティ
        /// </summary>
        /// <returns>なにか</returns>
        public override float MovePriority()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 移動処理開始
        /// </summary>
        /// <param name="env">環境データ</param>
        /// <returns>0</returns>
        public override int MoveBegin(IEnviron env)
        {
            if (mMap != null)
            {
                foreach (BaseCharacter ch in mMap)
                {
                    // Each move step (begin, main, end) goes to every character in list order; all
                    // three return 0.
                    ch.MoveBegin(env);
                }
            }
            return 0;
        }

        /// <summary>
        /// 移動処理メイン
        /// </summary>
        /// <param name="env">環境データ</param>
        /// <returns>0</returns>
        public override int MoveMain(IEnviron env)
        {
            if (mMap != null)
            {
                foreach (BaseCharacter ch in mMap)
                {
                    ch.MoveMain(env);
                }
            }
            return 0;
        }

        /// <summary>
        /// 移動処理終了
        /// </summary>
        /// <param name="env">環境データ</param>
        /// <returns>0</returns>
        public override int MoveEnd(IEnviron env)
        {
            if (mMap != null)
            {
                foreach (BaseCharacter ch in mMap)
                {
                    ch.MoveEnd(env);
                }
            }
            return 0;
        }

        /// <summary>
        /// 移動オブジェクト追加
        /// </summary>
        /// <param name="moveobj">移動オブジェクト</param>
        /// <returns>何か</returns>
        public override int MoveEntryChild(IMoveObj moveobj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 移動オブジェクト削除
        /// </summary>
        /// <param name="moveobj">移動オブジェクト</param>
        /// <returns>何か</returns>
        public override int MoveRemoveChild(IMoveObj moveobj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// キャラ名
        /// </summary>
        /// <returns>キャラ名</returns>
        public override string CharaName()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// キャラクタの追加
        /// </summary>
        /// <param name="ch">追加するキャラクタ</param>
        /// <returns>成功時0</returns>
        public override int EntryChild(ICharacter ch)
        {
            // Only BaseCharacter instances are accepted; anything else, including null, gives -1.
            // The same character can be added twice and then gets every call twice.
            BaseCharacter bch = ch as BaseCharacter;
            if (bch == null)
            {
                return -1;
            }

            if (mMap == null)
            {
                mMap = new List<BaseCharacter>();
            }
            
            mMap.Add(bch);
            return 0;
        }

        /// <summary>
        /// キャラクタの削除
        /// </summary>
        /// <param name="ch">削除するキャラクタ</param>
        /// <returns>成功時0</returns>
        public override int RemoveChild(ICharacter ch)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 描画オブジェクトを取得する
        /// </summary>
        /// <param name="mask">マスク</param>
        /// <param name="collection">描画オブジェクトの集まり</param>
        /// <returns>0以上で成功</returns>
        public override int GetRenderObjects(int mask, IPictChRenderCollection collection)
        {
            int val = 0;
            if (mMap != null)
            {
                foreach (BaseCharacter ch in mMap)
                {
                    // The characters' results are summed.
                    val += ch.GetRenderObjects(mask, collection);
                }
            }
            return val;
        }

        /// <summary>
        /// レイヤ。
        /// </summary>
        /// <returns>BaseLayerIndex</returns>
        public override int RenderLayer()
        {
            return PictChBase.BaseLayerIndex;
        }

        /// <summary>
        /// 移動位置を再初期化する
        /// </summary>
        /// <remarks>使用しない予定</remarks>
        /// <param name="env">再生環境</param>
        /// <returns>1</returns>
        public override int ResetMovePosition(IEnviron env)
        {
            // 0 with no list, else 1 after resetting every character.
            if (mMap == null)
            {
                return 0;
            }
            
            foreach (BaseCharacter ch in mMap)
            {
                ch.ResetMovePosition(env);
            }
            return 1;
        }

        /// <summary>
        /// 描画オブジェクトを保持するリスト
        /// </summary>
        private class RenderObjects : IPictChRenderCollection
        {
            /// <summary>
            /// データをソートした時に比較が矛盾する問題
            /// </summary>
            public static bool Error_Sort = false;

            /// <summary>
            /// 描画オブジェクトの集合を追加する
            /// </summary>
            /// <param name="obj">オブジェクト集合</param>
            public void Add(IRenderObj obj)
            {
                // Objects are grouped by their RenderLayer; a list is created when the layer is
                // missing or mapped to null.
                int layer = obj.RenderLayer();
                List<IRenderObj> list;
                if (!Map.ContainsKey(layer))
                {
                    list = new List<IRenderObj>();
                    Map[layer] = list;
                }
                else
                {
                    list = Map[layer];
                    if (list == null)
                    {
                        list = new List<IRenderObj>();
                        Map[layer] = list;
                    }
                }
                list.Add(obj);
            }

            /// <summary>
            /// 順に取り出す
            /// </summary>
            /// <returns>第1戻り値</returns>
            public IEnumerator<IRenderObj> GetEnumerator()
            {
                // SortedDictionary yields layers in ascending key order; each layer's objects come
                // out by index.
                foreach (KeyValuePair<int, List<IRenderObj>> pair in Map)
                {
                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        yield return pair.Value[i];
                    }
                }
            }

            /// <summary>
            /// 集合をクリアする
            /// </summary>
            public void Clear()
            {
                Map.Clear();
            }

            /// <summary>
            /// 指定レイヤから順序を取得して並び替える
            /// </summary>
            /// <param name="layer">レイヤ</param>
            /// <param name="comparison">比較関数</param>
            /// <returns>1=正常終了。-1=比較誤り</returns>
            public int Sort(int layer, Comparison<IRenderObj> comparison)
            {
                if (Map == null)
                {
                    return 0;
                }

                if (!Map.ContainsKey(layer))
                {
                    return 0; //指定レイヤがない
                }

                List<IRenderObj> list = Map[layer];
                if (list == null || list.Count < 2)
                {
                    return 0; //指定レイヤ空であり、ソートの必要なし
                }

                // Count is taken before sorting for the log below.
                int sz = list.Count;
                try
                {
                    list.Sort(comparison);
                }
                catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException)
                {
                    // On failure, logs the time and exception, then index, type and priority of
                    // each object, then the layer and count; only the last log call passes true.
                    DateTime dtm = DateTime.Now;
                    MsgBoxLog.DebugSaveLog(dtm.ToString() + " " + ex.ToString() + System.Environment.NewLine, false);
                    for (int i = 0; i < list.Count; i++)
                    {
                        IRenderObj ro = list[i];
                        if (ro != null)
                        {
                            float prio = ro.RenderPriority();
                            MsgBoxLog.DebugSaveLog(i.ToString() + " : " + ro.GetType().FullName + " pirority:" + prio + System.Environment.NewLine, false);
                        }
                    }
                    MsgBoxLog.DebugSaveLog("layer " + layer + " count " + sz + System.Environment.NewLine, true);
                    // Static, so shared by all instances; nothing here resets it once set.
                    Error_Sort = true;
                    return -1;
                }

                return 1;
            }

            /// <summary>
            /// 全レイヤの順序を取得して並び替える
            /// </summary>
            /// <param name="comparison">比較関数</param>
            public void Sort(Comparison<IRenderObj> comparison)
            {
                if (Map == null)
                {
                    return;
                }

                // Sorts every layer; unlike the layer overload it catches nothing, so a comparison
                // exception reaches the caller.
                foreach (KeyValuePair<int, List<IRenderObj>> pair in Map)
                {
                    List<IRenderObj> list = pair.Value;
                    if (list != null)
                    {
                        list.Sort(comparison);
                    }
                }
            }

            /// <summary>
            /// キーを描画レイヤとして、整列されたディクショナリ
            /// </summary>
            private SortedDictionary<int, List<IRenderObj>> Map
                = new SortedDictionary<int, List<IRenderObj>>();
        }
    }
}
