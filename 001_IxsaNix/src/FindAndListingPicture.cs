/*
 * Collects the paths of picture files found in a file or folder tree into a list that grows with
 * every AddPictureFile call and is never cleared. FindFiles does the walk, with chkext as the
 * extension filter and opfile as the action for each file. When more than mTimeLimit seconds have
 * passed, opfile calls mTimerFunc, and a negative result stops the search.
 */
using System;
using System.Collections.Generic;

namespace IxsaNix {
    // 指定したフォルダ以下の画像ファイルを探してリストに載せる.
    public class FindAndListingPicture {
        public delegate int TimerFunc();

        private List<string> mList = new List<string>();
        private FindFiles mFinder = new FindFiles();
        public int mTimeLimit = 5;
        private DateTime mStartTm;
        public TimerFunc mTimerFunc = null;

        /// <summary>
        /// Matches .jpg, .jpeg, .bmp and .gif whatever their case; any other extension, including
        /// an empty one, is skipped.
        /// </summary>
        private bool chkext(string ext) {
            string lowerExt = ext.ToLower();
            if (lowerExt == ".jpg" || lowerExt == ".bmp" ||
                 lowerExt == ".gif" || lowerExt == ".jpeg") {
                return true;
            }
            return false;
        }
        private int opfile(string fname) {
            if (mTimerFunc != null) {
                // The time check runs before the add, so when mTimerFunc returns a negative value
                // the current file is not listed and -1 goes back through FindFiles to the caller
                // of AddPictureFile.
                if ((DateTime.Now - mStartTm).TotalSeconds > mTimeLimit) {
                    if (mTimerFunc() < 0) { return -1; }
                    mStartTm = DateTime.Now;
                }
            }
            mList.Add(fname);
            return 0;
        }

        public void SetMaxDepth(int depth) {
            mFinder.MaxDepth = depth;
        }

        public int AddPictureFile(string name) {
            mStartTm = DateTime.Now;
            return mFinder.ListingFileNameWith(name, opfile, chkext, "*.*");
        }

        public int NumFiles() { return mList.Count; }
        public string GetFileName(int index) { return mList[index]; }
    }

}
