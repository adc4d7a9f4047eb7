/*
 * Turns a picture data record into a character by looking up its EffectName in a table of
 * PictChCreator builders. SetupDefaultCreators has to run before Create; while the table is null,
 * Create throws for every name. CreateScreenCh is a separate path: it wraps a character map in a
 * PictChMapCtrl and starts it with the "screen" action in Init mode.
 */
using System;

using System.Collections.Generic;

namespace IxsaNix.Character {
    class PictChFactory {

        /// <summary>
        /// Static, so one table is shared by all factory instances. Lookups use the dictionary's
        /// default comparer and are case-sensitive: "viewroundFade" needs its capital F.
        /// </summary>
        static Dictionary<string, PictChCreator.CreateDelegate> Creators;
        static Random rnd { get { return PictChCreator.rnd; } }

        public static void SetupDefaultCreators() {

            // Later calls keep the existing table as it is, so setup runs only once.
            if (Creators == null) {

                Creators = new Dictionary<string, PictChCreator.CreateDelegate>();
                Creators["viewcenter"] = PictChCreator.CreateViewCenter;
                Creators["viewtile"] = PictChCreator.CreateViewTile;
                Creators["viewfilm"] = PictChCreator.CreateViewFilm;
                Creators["viewroundFade"] = PictChCreator.CreateViewRoundFade;

                Creators["v2photo"] = PictChCreator.CreateV2Photo;
                Creators["v2film"] = PictChCreator.CreateV2Film;
                Creators["v2roundFade"] = PictChCreator.CreateV2RoundFade;

                Creators["firstfill"] = PictChCreator.CreateFirstFill;
                Creators["lastfill"] = PictChCreator.CreateLastFill;

                Creators["veffsharp"] = PictChCreator.CreateVEffSharp;
                Creators["veffsmooth"] = PictChCreator.CreateVEffSmooth;
                Creators["veffemboss"] = PictChCreator.CreateVEffEmboss;
                Creators["veffgray"] = PictChCreator.CreateVEffGray;
                Creators["veffsepia"] = PictChCreator.CreateVEffSepia;
            }
        }
        /// <summary>
        /// Returns the built character only for a registered, non-null entry. An unknown name, a
        /// null entry or an unset table ends in NotSupportedException carrying the name. When the
        /// table exists, a null EffectName makes ContainsKey throw ArgumentNullException instead.
        /// </summary>
        public virtual PictChBase Create(PictChMedia.PictWpData pwdata) {

            if (Creators != null) {
                string effname = pwdata.EffectName;
                if (Creators.ContainsKey(effname)) {
                    PictChCreator.CreateDelegate del = Creators[effname];
                    if (del != null) {
                        return del(pwdata);
                    }
                }
            }

            throw new NotSupportedException(pwdata.EffectName);
        }
        public BaseCharacter CreateScreenCh(IEnviron ienv, BaseCharacter pictchmap) {
            PictChMapCtrl pictchctrl = new PictChMapCtrl();
            pictchctrl.SetPictCh(pictchmap); // 情報を設定
            // The controller gets the map first, so the Init call that follows already has it to
            // work on.
            pictchctrl.SetAction(ienv, new PictChMapCtrl.ExeCaller("screen"), PictChMapCtrl.CallMode.Init);
            return pictchctrl;
        }
    }
}
