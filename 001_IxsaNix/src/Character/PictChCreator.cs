/*
 * Builds one picture character per effect kind from a picture data record. Each static method
 * creates the matching PictCh subclass, passes it the record through SetInitPictWp, and returns it
 * as PictChBase. All builders share the CreateDelegate signature, so PictChFactory can keep them
 * in a table keyed by effect name. Only the tile, film and V2 film builders then call
 * SetupSubBoneColor. That call draws placeholder colors from the shared rnd generator and runs
 * after the record is set, because the colors go onto that record's sub-pictures.
 */
using System;


namespace IxsaNix.Character {
    class PictChCreator {

        /// <summary>
        /// One signature for every builder below, so each can be stored and called through the same
        /// delegate type in PictChFactory.
        /// </summary>
        public delegate PictChBase CreateDelegate(PictChMedia.PictWpData pwdata);

        /// <summary>
        /// Seeded with 0, so the same order of creations yields the same placeholder colors on
        /// every run. The generator is shared by all builders and is also read through
        /// PictChFactory.rnd.
        /// </summary>
        public static Random rnd = new Random(0);

        public static PictChBase CreateViewCenter(PictChMedia.PictWpData pwdata) {
            PictChBase pcb = new PictCh_ViewCenter();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateViewTile(PictChMedia.PictWpData pwdata) {
            PictCh_ViewTile pcb = new PictCh_ViewTile();
            pcb.SetInitPictWp(pwdata);
            // Runs after SetInitPictWp because it colors the sub-pictures of the record just set;
            // with no record it changes nothing, as PictCh_V2Film shows.
            pcb.SetupSubBoneColor(rnd);
            return pcb;
        }
        public static PictChBase CreateViewFilm(PictChMedia.PictWpData pwdata) {
            PictCh_ViewFilm pcb = new PictCh_ViewFilm();
            pcb.SetInitPictWp(pwdata);
            pcb.SetupSubBoneColor(rnd);
            return pcb;
        }
        public static PictChBase CreateViewRoundFade(PictChMedia.PictWpData pwdata) {
            PictCh_ViewRoundFade pcb = new PictCh_ViewRoundFade();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateV2Photo(PictChMedia.PictWpData pwdata) {
            PictCh_V2Photo pcb = new PictCh_V2Photo();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateV2Film(PictChMedia.PictWpData pwdata) {
            PictCh_V2Film pcb = new PictCh_V2Film();
            pcb.SetInitPictWp(pwdata);
            pcb.SetupSubBoneColor(rnd);
            return pcb;
        }
        public static PictChBase CreateV2RoundFade(PictChMedia.PictWpData pwdata) {
            PictCh_V2RoundFade pcb = new PictCh_V2RoundFade();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }

        public static PictChBase CreateFirstFill(PictChMedia.PictWpData pwdata) {
            PictCh_FirstFill pcb = new PictCh_FirstFill();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateLastFill(PictChMedia.PictWpData pwdata) {
            PictCh_LastFill pcb = new PictCh_LastFill();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }

        public static PictChBase CreateVEffSharp(PictChMedia.PictWpData pwdata) {
            PictCh_VEffSharp pcb = new PictCh_VEffSharp();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateVEffSmooth(PictChMedia.PictWpData pwdata) {
            PictCh_VEffSmooth pcb = new PictCh_VEffSmooth();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateVEffEmboss(PictChMedia.PictWpData pwdata) {
            PictCh_VEffEmboss pcb = new PictCh_VEffEmboss();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateVEffGray(PictChMedia.PictWpData pwdata) {
            PictCh_VEffGray pcb = new PictCh_VEffGray();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
        public static PictChBase CreateVEffSepia(PictChMedia.PictWpData pwdata) {
            PictCh_VEffSepia pcb = new PictCh_VEffSepia();
            pcb.SetInitPictWp(pwdata);
            return pcb;
        }
    }
}
