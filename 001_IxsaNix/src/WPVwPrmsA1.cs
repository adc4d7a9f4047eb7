/*
 * Holds one on/off flag per named display run and trims these flags at random for a single
 * showing. WPVwPrmsA1 builds, per group, a list of the names whose flags are set, and can reduce a
 * group to one named flag. WPVwPrmsA1_Funcs uses those lists with a Random to clear flags, so each
 * selectRandom method changes the passed object in place. A name list reflects the flags only as
 * they were at its last Setup call.
 */
using System;
using System.Collections.Generic;

namespace IxsaNix {
    // 表示・演出のフラグ一式.
    public class WPVwPrmsA1 {
        public bool viewcenter;
        public bool viewtile;
        public bool viewfilm;
        public bool viewroundFade;
        public bool v2photo;
        public bool v2film;
        public bool v2roundFade;
        public bool veffsharp;
        public bool veffsmooth;
        public bool veffemboss;
        public bool veffgray;
        public bool veffsepia;
        public bool vallrandom;

        /// <summary>
        /// Bit masks for SetupFlagedEffects: 1 selects sharp and smooth, 2 selects emboss, gray and
        /// sepia, and 255 contains both bits.
        /// </summary>
        public static int EffModeMask_LevelSharp = 1;
        public static int EffModeMask_LevelSepia = 2;
        public static int EffModeMask_LevelALL = 255;

        private List<string> mFlagedViews = new List<string>();
        private List<string> mFlagedV2 = new List<string>();
        private List<string> mFlagedEffs = new List<string>();

        public WPVwPrmsA1() {
        }
        /// <summary>
        /// Copies the flags only; the name lists start empty, and a null source leaves every flag
        /// false.
        /// </summary>
        public WPVwPrmsA1(WPVwPrmsA1 ori) {
            if (ori != null) {
                this.viewcenter = ori.viewcenter;
                this.viewtile = ori.viewtile;
                this.viewfilm = ori.viewfilm;
                this.viewroundFade = ori.viewroundFade;
                this.v2photo = ori.v2photo;
                this.v2film = ori.v2film;
                this.v2roundFade = ori.v2roundFade;
                this.veffsharp = ori.veffsharp;
                this.veffsmooth = ori.veffsmooth;
                this.veffemboss = ori.veffemboss;
                this.veffgray = ori.veffgray;
                this.veffsepia = ori.veffsepia;
                this.vallrandom = ori.vallrandom;
            }
        }

        // 有効なviewの名前一覧を作る.
        public void SetupFlagedViews() {
            // Lists only viewcenter, viewtile and viewfilm, in that order; viewroundFade is part
            // neither of this list nor of SelectOnlyNameFlagedViews.
            mFlagedViews.Clear();
            if (viewcenter) { mFlagedViews.Add("viewcenter"); }
            if (viewtile) { mFlagedViews.Add("viewtile"); }
            if (viewfilm) { mFlagedViews.Add("viewfilm"); }
        }
        public int NumFlagedViews() { return mFlagedViews.Count; }
        public string GetNameFlagedViews(int index) { return mFlagedViews[index]; }

        // 有効なv2の名前一覧を作る.
        public void SetupFlagedV2() {
            mFlagedV2.Clear();
            if (v2photo) { mFlagedV2.Add("v2photo"); }
            if (v2film) { mFlagedV2.Add("v2film"); }
            if (v2roundFade) { mFlagedV2.Add("v2roundFade"); }
        }
        public int NumFlagedV2() { return mFlagedV2.Count; }
        public string GetNameFlagedV2(int index) { return mFlagedV2[index]; }

        // 有効な効果の名前一覧を作る. mode: -1 で全部.
        public void SetupFlagedEffects(int mode) {
            mFlagedEffs.Clear();
            // Example: mode 2 lists only the set flags among emboss, gray and sepia, mode 0 lists
            // nothing, and -1 or 255 list both groups.
            if (mode == -1 || (mode & EffModeMask_LevelSharp) > 0) {
                if (veffsharp) { mFlagedEffs.Add("veffsharp"); }
                if (veffsmooth) { mFlagedEffs.Add("veffsmooth"); }
            }
            if (mode == -1 || (mode & EffModeMask_LevelSepia) > 0) {
                if (veffemboss) { mFlagedEffs.Add("veffemboss"); }
                if (veffgray) { mFlagedEffs.Add("veffgray"); }
                if (veffsepia) { mFlagedEffs.Add("veffsepia"); }
            }
        }
        public int NumFlagedEffects() { return mFlagedEffs.Count; }
        public string GetNameFlaggedEffects(int index) { return mFlagedEffs[index]; }

        // 指定したviewだけを有効にする.
        public void SelectOnlyNameFlagedViews(string viewname) {
            // An unknown name leaves all three view flags false.
            viewcenter = false;
            viewtile = false;
            viewfilm = false;
            if (viewname == "viewcenter") {
                viewcenter = true;
            } else if (viewname == "viewtile") {
                viewtile = true;
            } else if (viewname == "viewfilm") {
                viewfilm = true;
            }
        }
        // 指定した効果だけを有効にする.
        public void SelectOnlyNameFlagedEffects(string effname) {
            // Only emboss, gray and sepia are reset, so sharp and smooth keep their values; an
            // unknown name leaves the three false.
            veffemboss = false;
            veffgray = false;
            veffsepia = false;
            if (effname == "veffemboss") {
                veffemboss = true;
            } else if (effname == "veffgray") {
                veffgray = true;
            } else if (effname == "veffsepia") {
                veffsepia = true;
            }
        }
    }

    // フラグをランダムに落として、演出を絞り込む.
    public class WPVwPrmsA1_Funcs {
        public WPVwPrmsA1_Funcs() {
        }

        public static void selectRandomViews(WPVwPrmsA1 flgs, Random rnd) {
            flgs.SetupFlagedViews();
            // With at most one of the three views set, nothing changes. Otherwise, with
            // probability 0.4 one of the set views is kept alone; if not, each of the three is
            // cleared independently with probability 0.5, which can clear all of them.
            if (flgs.NumFlagedViews() > 1) {
                if (rnd.NextDouble() < 0.4) {
                    string name = flgs.GetNameFlagedViews(rnd.Next(flgs.NumFlagedViews()));
                    flgs.SelectOnlyNameFlagedViews(name);
                    return;
                }
                if (rnd.NextDouble() < 0.5) { flgs.viewcenter = false; }
                if (rnd.NextDouble() < 0.5) { flgs.viewtile = false; }
                if (rnd.NextDouble() < 0.5) { flgs.viewfilm = false; }
            }
        }

        public static void selectRandomV2(WPVwPrmsA1 flgs, Random rnd) {
            flgs.SetupFlagedV2();
            if (flgs.NumFlagedV2() > 0) {
                if (rnd.NextDouble() < 0.5) {
                    // Within this half, x below about 0.667 leaves only roundFade, because the
                    // first two ranges both clear film and photo. x up to about 0.833 leaves only
                    // film, and the rest leaves only photo. If the one flag left was already
                    // false, none ends up set.
                    double x = rnd.NextDouble();
                    if (x < 0.5) {
                        flgs.v2film = false;
                        flgs.v2photo = false;
                    } else if (x < 0.6666666666666666) {
                        flgs.v2film = false;
                        flgs.v2photo = false;
                    } else if (x < 0.8333333333333333) {
                        flgs.v2photo = false;
                        flgs.v2roundFade = false;
                    } else {
                        flgs.v2roundFade = false;
                        flgs.v2film = false;
                    }
                    return;
                }
                // In the other half, each of the three is cleared independently with probability
                // 0.5.
                if (rnd.NextDouble() < 0.5) { flgs.v2film = false; }
                if (rnd.NextDouble() < 0.5) { flgs.v2photo = false; }
                if (rnd.NextDouble() < 0.5) { flgs.v2roundFade = false; }
            }
        }

        public static void selectRandomEffects(WPVwPrmsA1 flgs, Random rnd) {
            // Sharp and smooth are each cleared with probability 0.5, whatever happens to the
            // other group.
            if (rnd.NextDouble() < 0.5) { flgs.veffsharp = false; }
            if (rnd.NextDouble() < 0.5) { flgs.veffsmooth = false; }
            // Only emboss, gray and sepia are considered below, and nothing more happens when none
            // of them is set.
            flgs.SetupFlagedEffects(WPVwPrmsA1.EffModeMask_LevelSepia);
            if (flgs.NumFlagedEffects() > 0) {
                double x = rnd.NextDouble();
                // x below 0.3 clears all three, up to about 0.65 clears each with probability 0.5,
                // and the remaining 0.35 keeps one randomly chosen set effect alone.
                if (x < 0.3) {
                    flgs.veffemboss = false;
                    flgs.veffgray = false;
                    flgs.veffsepia = false;
                } else if (x < 0.6499999999999999) {
                    if (rnd.NextDouble() < 0.5) { flgs.veffemboss = false; }
                    if (rnd.NextDouble() < 0.5) { flgs.veffgray = false; }
                    if (rnd.NextDouble() < 0.5) { flgs.veffsepia = false; }
                } else {
                    string name = flgs.GetNameFlaggedEffects(rnd.Next(flgs.NumFlagedEffects()));
                    flgs.SelectOnlyNameFlagedEffects(name);
                }
            }
        }
    }
}
