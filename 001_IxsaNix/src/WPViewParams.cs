/*
 * Keeps the catalogue of display runs (views, v2 variants and effects), each with an enable flag
 * and weights, and builds weighted lists of the enabled ones for one showing. SetupRuns must run
 * first: it fills mRunDefs by name and mRunFlgs in definition order, and that order later becomes
 * each item's priority. CollectionEnableRun and WPCalcEnables return every enabled run of a type,
 * while calcRandomRun and WPCalcRandomRuns draw a random count and then a weighted random subset.
 * Results are grouped per type in WPRunWeightList under typeViews, typeV2s and typeEffs.
 */
using System;
using System.Collections.Generic;

namespace IxsaNix {
	public class WPViewParams {
        public WPViewParams() {

        }
        /// <summary>
        /// RunType values are bits, tested in CollectionEnableRun as (runtype &amp; filter) ==
        /// filter.
        /// </summary>
        static int  RunType_None = 0;
        static int RunType_Views = 1;
        static int RunType_V2 = 2;
        static int RunType_Eff = 4;
        public class RunFlg {
            public string name;
            public bool enable;
            public RunFlg() { }
            public RunFlg(RunFlg ori) {
                this.name = ori.name;
                this.enable = ori.enable;
            }
        }

        public class RunDefine {
            public string name;
            public int runtype; //RunType_XXX
            public float weight_do;
            public float weight_sel;
            public float weight_plife;
            /// <summary>
            /// flg is the same RunFlg object that is stored in mRunFlgs, so setEnableFlgOfRun and
            /// edits made through RunFlgList both reach it.
            /// </summary>
            public RunFlg flg;
        };

        // 表示全体のフラグ管理リスト。全体を出力して、実行前に中身を差し替え.
        public class RunFlgList {
            public void Add(RunFlg flg) {
                mList.Add(flg);
            }
            private System.Collections.Generic.List<RunFlg> mList
                = new List<RunFlg>();

            // old. foreach. 但し、中身ごとの書き換えは有効.
            public System.Collections.Generic.IEnumerator<RunFlg> GetEnumerator() {
                foreach (RunFlg fe in mList) {
                    yield return fe;
                }
            }
        }
 
        /// <summary>
        /// A snapshot of one RunDefine for a single showing. enable is copied as a bool, so later
        /// changes to the definition's flag do not reach an existing RunWeight. priority is its
        /// position among the collected runs.
        /// </summary>
        public class RunWeight {
            public string name;
            public bool enable;
            public float weight_do;
            public float weight_sel;
            public float weight_plife;
            public int priority;

            // from defines.
            public RunWeight(RunDefine def, int priority) {
                this.name = def.name;
                this.enable = def.flg.enable;
                this.weight_do = def.weight_do;
                this.weight_sel = def.weight_sel;
                this.weight_plife = def.weight_plife;
                this.priority = priority;
            }
        };

        // 演出に使うグループを送るクラス。
        public class RunWeightList {
            private List<RunWeight> mList = new List<RunWeight>();
            /// <summary>
            /// The totals and the count cover enabled entries only and are set by
            /// RecalcEnableWeight or CollectionEnableRun; Add does not update them.
            /// </summary>
            public float mSumWeightDo;
            public float mSumWeightSel;
            public int mNumEnable;
            //ランダム選択で選ばれた数をあらわす.
            public int mRandomSelectNum;

            public void Add(RunWeight rw) {
                mList.Add(rw);
            }

            public int NumList() { return mList.Count; }
            public RunWeight GetRunWeight(int index) {
                return mList[index];
            }

            /// <summary>
            /// With recalc left true the totals follow the removal, which calcRandomRun needs so
            /// that each later draw is scaled to the weights still present.
            /// </summary>
            public void Remove(int index, bool recalc=true) {
                mList.RemoveAt(index);
                if (recalc) {
                    RecalcEnableWeight();
                }
            }

            public void SwapRunWeight(int i, int j) {
                int num = mList.Count;
                // Equal or out-of-range indices are ignored instead of throwing.
                if (i == j ||
                    i < 0 || i >= num ||
                    j < 0 || j >= num) {
                    return;
                }
                RunWeight rwh = mList[i];
                mList[i] = mList[j];
                mList[j] = rwh;
            }

            // mSum系再計算.
            public int RecalcEnableWeight() {
                float sumDo=0.0F, sumSel=0.0F;
                int numEnable = 0;
                foreach (RunWeight rw in mList) {
                    if (rw.enable) {
                        sumDo += rw.weight_do;
                        sumSel += rw.weight_sel;
                        numEnable++;
                    }
                }
                mSumWeightDo = sumDo;
                mSumWeightSel = sumSel;
                mNumEnable = numEnable;
                return numEnable;
            }

            // 動作指示値からルーレットを回して、有効な項目を取得する.
            public RunWeight RoletteDo(float val) {
                float rl = 0.0F;
                RunWeight last = null;
                foreach (RunWeight rw in mList) {
                    if (rw.enable) {
                        rl += rw.weight_do;
                        if (rl >= val) {
                            return rw;
                        }
                        last = rw;
                    }
                }
                return last;
            }
            /// <summary>
            /// Same roulette as RoletteDo, but over weight_sel.
            /// </summary>
            public RunWeight RoletteSel(float val) {
                float rl = 0.0F;
                RunWeight last=null;
                foreach (RunWeight rw in mList) {
                    if (rw.enable) {
                        rl += rw.weight_sel;
                        if (rl >= val) {
                            return rw;
                        }
                        last = rw;
                    }
                }
                return last;
            }
            /// <summary>
            /// Orders by ascending priority, then by name with string.CompareTo, so equal
            /// priorities still sort in a fixed order.
            /// </summary>
            public static int cmp_runweigh_priority(RunWeight s, RunWeight t) {
                if (s.priority < t.priority) { return -1; }
                if (t.priority < s.priority) { return 1; }
                int d = s.name.CompareTo(t.name);
                if (d != 0) { return d; }
                return 0;
            }
            public void SortByPriority()
            {
                mList.Sort(cmp_runweigh_priority);
            }
        }

        public class WPRunWeightList {
            private RunWeightList views, v2s, effs;
            /// <summary>
            /// An unknown type string or a list never set gives null, and calcRandomRun stores null
            /// when it picks zero runs.
            /// </summary>
            public RunWeightList getWeightList(string type) {
                if (type == WPViewParams.typeViews) { return views; }
                if (type == WPViewParams.typeV2s) { return v2s; }
                if (type == WPViewParams.typeEffs) { return effs; }
                return null;               
            }
            public void setWeightList(string type, RunWeightList list) {
                if (type == WPViewParams.typeViews) { this.views = list; }
                if (type == WPViewParams.typeV2s) { this.v2s = list; }
                if (type == WPViewParams.typeEffs) { this.effs = list; }
            }
        }

        public const string typeViews = "views";
        public const string typeV2s = "v2s";
        public const string typeEffs = "veffs";

        /// <summary>
        /// The flag object is shared by the definition and mRunFlgs. Reusing a name replaces the
        /// dictionary entry but appends a second flag, so an enabled run under that name is
        /// collected twice, both times from the newer definition.
        /// </summary>
        void AddRunDefine(int runtype, string name, bool enable, float weight_do=10.0f,
            float weight_sel=10.0f, float lifeprob=1.0f) {
            RunFlg flg = new RunFlg();
            flg.name = name;
            flg.enable = enable;
            RunDefine rd = new RunDefine();
            rd.runtype = runtype;
            rd.name = name;
            rd.weight_do = weight_do;
            rd.weight_sel = weight_sel;
            rd.weight_plife = lifeprob;
            rd.flg = flg;
            mRunDefs[name] = rd;
            mRunFlgs.Add(flg);
        }
        RunDefine GetRunDefine(string name) {
            if (name == null) { return null; }
            if (mRunDefs.ContainsKey(name)) {
                return mRunDefs[name];
            }
            return null;
        }

        private SortedDictionary<string, RunDefine> mRunDefs = new SortedDictionary<string, RunDefine>();
        private RunFlgList mRunFlgs = new RunFlgList();
        
        // 選択をする前に、一覧・ワークを書き出しはじめに操作.
        public void SetupRuns() {
            mRunDefs.Clear();
            mRunFlgs = new RunFlgList();
            AddRunDefine(RunType_None, "none", true);

            AddRunDefine(RunType_Views, "viewtile", false, 10.0f, 8.0f, 1.0f);
            AddRunDefine(RunType_Views, "viewfilm", false, 10.0f, 10.0f, 1.0f);
            AddRunDefine(RunType_Views, "viewcenter", true, 10.0f, 10.0f, 1.0f);
            AddRunDefine(RunType_Views, "viewroundFade", true, 10.0f, 10.0f, 1.0f);

            AddRunDefine(RunType_V2, "v2photo", true, 10.0f, 10.0f, 1.0f);
            AddRunDefine(RunType_V2, "v2film", false, 7.0f, 10.0f, 1.0f);
            AddRunDefine(RunType_V2, "v2roundFade", true, 10.0f, 10.0f, 1.0f);

            AddRunDefine(RunType_Eff, "veffsharp", false, 10.0f, 10.0f, 0.7f);
            AddRunDefine(RunType_Eff, "veffsmooth", false, 10.0f, 10.0f, 0.7f);
            AddRunDefine(RunType_Eff, "veffemboss", false, 10.0f, 10.0f, 0.4f);
            AddRunDefine(RunType_Eff, "veffgray", false, 10.0f, 10.0f, 0.4f);
            AddRunDefine(RunType_Eff, "veffsepia", false, 10.0f, 10.0f, 0.4f);

            AddRunDefine(RunType_None, "vallrandom", true);
        }
        public void setEnableFlgOfRun(string name, bool enable) {
            // An unknown or null name is ignored here, and the getter returns false for it.
            RunDefine rd = GetRunDefine(name);
            if (rd != null) {
                rd.flg.enable = enable;
            }
        }
        public bool getEnableFlgOfRun(string name) {
            RunDefine rd = GetRunDefine(name);
            if (rd != null) {
                return rd.flg.enable;
            }
            return false;
        }

        // 書き出し選択: 実行前に、指定する分だけ設定する.
        // runtypeでフィルタ。mNumEnableは有効数.
        public RunWeightList CollectionEnableRun(int runtype) {
            RunWeightList res = new RunWeightList();
            // compose、ランダムとき用.
            int num = 0;
            float sum_do = 0.0f, sum_select=0.0f;

            foreach (RunFlg flg in mRunFlgs) {
                if (flg.name != null) {
                    RunDefine def = GetRunDefine(flg.name);
                    if (def != null && def.flg.enable && ((def.runtype & runtype)==runtype)) {
                        sum_do += def.weight_do;
                        sum_select += def.weight_sel;
                        res.Add(new RunWeight(def, num));
                        num += 1;
                    }
                }
            }
            res.mSumWeightDo = sum_do;
            res.mSumWeightSel = sum_select;
            res.mNumEnable = num;
            return res;
        }

        /// <summary>
        /// In calcRandomRun, index k of each table is the weight for choosing k runs, so the six
        /// entries cap the count at 5.
        /// </summary>
        float[] mSelectW_View = new float[] { 0.1f, 10.0f, 5.0f, 1.0f, 0.5f, 0.5f };
        float[] mSelectW_V2 = new float[] { 10.0f, 10.0f, 10.0f, 10.0f, 10.0f, 10.0f };
        float[] mSelectW_Eff = new float[] { 8.0f, 10.0f, 8.0f, 6.0f, 2.0f, 0.5f };
        /// <summary>
        /// Each type gets its own draw from the same rnd, and any of the three lists can be null
        /// when zero runs were chosen.
        /// </summary>
        public WPRunWeightList WPCalcRandomRuns(Random rnd) {
            WPRunWeightList res = new WPRunWeightList();
            if (rnd == null) {
                rnd = new Random();
            }
            res.setWeightList(typeViews, calcRandomRun(RunType_Views, mSelectW_View, rnd));
            res.setWeightList(typeV2s, calcRandomRun(RunType_V2, mSelectW_V2, rnd));
            res.setWeightList(typeEffs, calcRandomRun(RunType_Eff, mSelectW_Eff, rnd));
            return res;
        }

        /// <summary>
        /// No randomness: each type gets every enabled run of that type.
        /// </summary>
        public WPRunWeightList WPCalcEnables() {
            WPRunWeightList res = new WPRunWeightList();
            res.setWeightList(typeViews, CollectionEnableRun(RunType_Views));
            res.setWeightList(typeV2s, CollectionEnableRun(RunType_V2));
            res.setWeightList(typeEffs, CollectionEnableRun(RunType_Eff));
            return res;
        }

        // calcRandomRun: とりあえず
        //  ランダム数を受け取る。流れ.
        //      enable項目の絞込. runtype で絞れるようにしておく.
        // !!!  20260206: ランダム数に合うように、重み付き選択も可. 先頭 _sel列(+10.0)
        // !!! 20260214: 先頭用に取れる確率 weight_plife [0.0 - 1.0]追加.
        public RunWeightList calcRandomRun(int runtype, float[] selectNumWeights, Random rnd) {
            if (rnd == null) {
                rnd = new Random();
            }
            RunWeightList wl = CollectionEnableRun(runtype);
            RunWeightList wl2 = new RunWeightList();
            // weight_plifeの確率でfilter.
            int d;
            // Each run with weight_plife below 1 survives with that probability; for example, 0.4
            // keeps veffemboss about four times in ten. A value of 1 or more always keeps the run.
            for (d = 0; d < wl.NumList(); d++) {
                RunWeight rw = wl.GetRunWeight(d);
                if (rw != null) {
                    if (rw.weight_plife < 1.0f) {
                        if (rnd.NextDouble() <= rw.weight_plife) {
                            wl2.Add(rw);
                        }
                    } else {
                        wl2.Add(rw);
                    }
                }
            }
            wl2.RecalcEnableWeight();

            // 選択数の重み付け
            int numEnable = wl2.mNumEnable; // 残りの総数.
            float weight_sum = 0.0f;
            int k;
            // Weights are summed for counts 0 up to the number of survivors, also cut off at the
            // table length. Example: mSelectW_View with 2 survivors sums 0.1 + 10 + 5 = 15.1. An
            // xrnd up to 0.1 then picks 0, above 0.1 up to 10.1 picks 1, and anything higher picks
            // 2.
            for (k = 0; k <= numEnable; k++) {
                if (k >= selectNumWeights.Length) { break; }
                weight_sum += selectNumWeights[k];
            }
            float xrnd = (float)rnd.NextDouble() * weight_sum;
            int select_i = 0;
            weight_sum = 0.0f;
            int n;
            for (n=0; n<=numEnable; n++) {
                if (n >= selectNumWeights.Length) { break; }
                weight_sum += selectNumWeights[n];
                if (weight_sum >= xrnd) {
                    select_i = n;
                    break;
                }
                select_i = n;
            }
            // A count of 0, the only possible choice when no run survives, returns null rather
            // than an empty list.
            if (select_i == 0) { return null; }

            // 重み付きランダムをかける事にする。（サイコロで候補要素を下げていく。）
            //     選択数はあらかじめ出してあるので、
            //     残りから weight_sel でランダムに選択し、最後にソート.
            WPViewParams.RunWeightList res = new WPViewParams.RunWeightList();
            int step;
            // Draws without replacement. Each step picks from the remaining runs by weight_sel and
            // removes the pick, which also recalculates mSumWeightSel for the next step. The loop
            // stops early if the list runs out.
            for (step = 0; step < select_i; step++) {
                int num_remain = wl2.NumList();
                if (num_remain <= 0) {
                    break;
                }
                float xrnd_s = (float)rnd.NextDouble() * wl2.mSumWeightSel;
                int select_i_s = 0;
                weight_sum = 0.0f;
                int m;
                for (m = 0; m < num_remain; m++) {
                    RunWeight rw = wl2.GetRunWeight(m);
                    if (rw != null) {
                        if (rw.enable == false) { continue; }
                        weight_sum += rw.weight_sel;
                        if (weight_sum >= xrnd_s) {
                            select_i_s = m;
                            break;
                        }
                        select_i_s = m;
                    }
                }
                // ランダム取得. select_i_s
                if (select_i_s >= 0 && select_i_s < num_remain) {
                    RunWeight r_dice
                        = wl2.GetRunWeight(select_i_s);
                    if (r_dice != null) {
                        res.Add(r_dice);
                    }
                    wl2.Remove(select_i_s);
                }
            }
            // ここで res を 中の項目ごとにsort.
            res.SortByPriority();
            // 選択数を代入しておく.
            res.mRandomSelectNum = select_i;
            return res;
        }
	}
}
