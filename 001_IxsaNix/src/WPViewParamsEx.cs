/*
 * Holds the weighted effect entries used for random picks. Each EffecterFlg gives an effect name,
 * its group, an enable flag, a weight and a code. The default arrays list the view, V2 and effect
 * entries. FlgsList copies them in, totals the weight of a group with calcSumWeight, and
 * GetRoulete walks the same filter to find where a value falls in the running total. A type of -1
 * means all groups.
 */
using System.Collections.Generic;

namespace IxsaNix {
    public class WPViewParamsEx {
        /// <summary>
        /// GRP_Effs takes the next value, 2.
        /// </summary>
        public enum GrpType { GRP_Views = 0, GRP_V2 = 1, GRP_Effs }

        public class EffecterFlg {
            public int mGrpType;
            public string mName;
            public bool mEnable;
            public float mWeight;
            public int mRndCode;

            public EffecterFlg(GrpType type, string name, bool enable, float weight, int rndCode = 0) {
                mGrpType = (int)type; mName = name;
                mEnable = enable;
                mWeight = weight;
                mRndCode = rndCode;
            }
            /// <summary>
            /// Copy constructor; AddRange uses it so edits to list entries leave the shared default
            /// arrays unchanged.
            /// </summary>
            public EffecterFlg(EffecterFlg ori) {
                mGrpType = ori.mGrpType;
                mName = ori.mName;
                mEnable = ori.mEnable;
                mWeight = ori.mWeight;
                mRndCode = ori.mRndCode;
            }
        }
        /// <summary>
        /// Static initializers run in order, so the arrays below read this value once at type
        /// setup; changing baseWeight later does not change their weights.
        /// </summary>
        public static float baseWeight = 10.0f;
        public static EffecterFlg[] defaultViews = new EffecterFlg[]{
            new EffecterFlg(GrpType.GRP_Views, "viewcenter", true, baseWeight*2),
            new EffecterFlg(GrpType.GRP_Views, "viewtile", true, baseWeight),
            new EffecterFlg(GrpType.GRP_Views, "viewfilm", true, baseWeight*1.5f),
        };
        public static EffecterFlg[] defaultV2s = new EffecterFlg[]{
            new EffecterFlg(GrpType.GRP_V2, "v2photo", true, baseWeight*2),
            new EffecterFlg(GrpType.GRP_V2, "v2film", true, baseWeight),
        };
        public static EffecterFlg[] defaultEffects = new EffecterFlg[]{
            new EffecterFlg(GrpType.GRP_Effs, "veffsharp", true, baseWeight, -1),
            new EffecterFlg(GrpType.GRP_Effs, "veffsmooth", true, baseWeight, -1),
            new EffecterFlg(GrpType.GRP_Effs, "veffemboss", true, baseWeight, 0),
            new EffecterFlg(GrpType.GRP_Effs, "veffgray", true, baseWeight, 0),
            new EffecterFlg(GrpType.GRP_Effs, "veffsepia", true, baseWeight, 0),
        };

        public class FlgsList {
            List<EffecterFlg> mList = new List<EffecterFlg>();
            public IEnumerator<EffecterFlg> GetEnumerator() {
                foreach (var v in mList) { yield return v; }
            }
            /// <summary>
            /// Swaps in a fresh list rather than emptying the old one.
            /// </summary>
            public void Clear() { mList = new List<EffecterFlg>(); }
            public void AddRange(EffecterFlg[] list) {
                foreach (EffecterFlg ef in list) { mList.Add(new EffecterFlg(ef)); }
            }

            /// <summary>
            /// Returns the total weight and the count of non-null entries in the group. mEnable is
            /// not checked, so disabled entries still count. Example: defaultViews gives 20 + 10 +
            /// 15 = 45 over 3 entries.
            /// </summary>
            public KeyValuePair<float, int> calcSumWeight(int type) {
                float sum = 0;
                int count = 0;
                foreach (EffecterFlg ef in mList) {
                    if (ef != null) {
                        if (type == -1 || ef.mGrpType == type) {
                            sum += ef.mWeight;
                            count++;
                        }
                    }
                }
                return new KeyValuePair<float, int>(sum, count);
            }
            /// <summary>
            /// Returns the first matching entry whose running weight total reaches val, in list
            /// order. With defaultViews and val 30 the totals run 20, then 30, so viewtile is
            /// returned. A val of 0 or less returns the first match. A val above the group's total,
            /// such as 46, returns null. mEnable is not checked here either.
            /// </summary>
            public EffecterFlg GetRoulete(float val, int type, float sum) {
                float cur = 0;
                int count = 0;
                foreach (EffecterFlg ef in mList) {
                    if (ef != null) {
                        if (type == -1 || ef.mGrpType == type) {
                            cur += ef.mWeight;
                            count++;
                            if (val <= cur) {
                                return ef;
                            }
                        }
                    }
                }
                return null;
            }
        }
    }
}
