/*
 * Keeps two process-wide tables that map a file extension to an enabled flag, one table for
 * pictures and one for movies. The file-picking and type-checking code consult these tables.
 * Instance methods only forward to the static ones, so every instance sees the same tables. Setup
 * happens in order: SetupExtensions fills the default arrays, saved settings may add entries, and
 * then AfterLoadDefaultExts fills in defaults only for a table that is still empty. Matching
 * lowercases the queried extension but not the stored keys, so stored keys must already be
 * lowercase to match.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace IxsaNix
{
    // 壁紙として扱うファイルの拡張子
    internal class WPFileNameExt : IWPFileExtChecker
    {
        /// <summary>
        /// Extension with its leading dot mapped to whether it is enabled. The table stays null
        /// until the first Add call, and enumeration runs in the sorted key order.
        /// </summary>
        private static SortedList<string, bool> mPictExts;
        private static SortedList<string, bool> mMovieExts;

        public static ExtElem[] DefaultPictExts = null;
        public static ExtElem[] DefaultMovieExts = null;
        /// <summary>
        /// When false, movie extensions are ignored by the accept check, the filter string and the
        /// all-off check, but not by CheckExtType.
        /// </summary>
        public static bool UseMovie = false;

        public bool checkFileExt(string ext)
        {
            return defaultCheck(ext);
        }

        public int CheckExtType(string ext)
        {
            return defaultCheckExtType(ext);
        }

        // ファイルを開くダイアログ用のフィルタ文字列
        public string GetPictOpenFileExtFilter()
        {
            // Builds only the pattern part of a file dialog filter from enabled extensions in
            // sorted order. For example, enabled .bmp and .gif give "*.bmp;*.gif". The count check
            // inserts a separator only between items, including across the movie list.
            string filter = "";
            int count = 0;
            foreach (KeyValuePair<string, bool> kv in mPictExts)
            {
                if (kv.Value)
                {
                    if (count > 0)
                    {
                        filter += ";";
                    }
                    filter = filter + "*" + kv.Key;
                    count++;
                }
            }
            if (UseMovie)
            {
                foreach (KeyValuePair<string, bool> kv in mMovieExts)
                {
                    if (kv.Value)
                    {
                        if (count > 0)
                        {
                            filter += ";";
                        }
                        filter = filter + "*" + kv.Key;
                        count++;
                    }
                }
            }
            return filter;
        }

        public static ExtElem[] GetPictExts()
        {
            // Returns null rather than an empty array when the table is missing or empty.
            if (mPictExts == null || mPictExts.Count <= 0)
            {
                return null;
            }
            ExtElem[] exts = new ExtElem[mPictExts.Count];
            int i = 0;
            foreach (KeyValuePair<string, bool> kv in mPictExts)
            {
                exts[i] = new ExtElem(kv.Key, kv.Value);
                i++;
            }
            return exts;
        }

        public static ExtElem[] GetMovieExts()
        {
            if (mMovieExts == null || mMovieExts.Count <= 0)
            {
                return null;
            }
            ExtElem[] exts = new ExtElem[mMovieExts.Count];
            int i = 0;
            foreach (KeyValuePair<string, bool> kv in mMovieExts)
            {
                exts[i] = new ExtElem(kv.Key, kv.Value);
                i++;
            }
            return exts;
        }

        // 変更があれば1を返す
        public static int SetPictExts(ExtElem[] exts)
        {
            // Returns 1 when the new set differs from the current one. A shorter array, an unknown
            // key, or a flipped flag all count as a change, and the first difference found stops
            // the scan.
            int ret = (exts.Length < mPictExts.Count) ? 1 : 0;
            foreach (ExtElem elem in exts)
            {
                if (mPictExts.ContainsKey(elem.ext))
                {
                    if (mPictExts[elem.ext] == elem.enable)
                    {
                        continue;
                    }
                    ret = 1;
                    break;
                }
                ret = 1;
                break;
            }
            // The table is replaced outright. If exts repeats a key, the last entry wins.
            mPictExts.Clear();
            foreach (ExtElem elem in exts)
            {
                mPictExts[elem.ext] = elem.enable;
            }
            return ret;
        }

        public static int SetMovieExts(ExtElem[] exts)
        {
            int ret = (exts.Length < mMovieExts.Count) ? 1 : 0;
            foreach (ExtElem elem in exts)
            {
                if (mMovieExts.ContainsKey(elem.ext))
                {
                    if (mMovieExts[elem.ext] == elem.enable)
                    {
                        continue;
                    }
                    ret = 1;
                    break;
                }
                ret = 1;
                break;
            }
            mMovieExts.Clear();
            foreach (ExtElem elem in exts)
            {
                mMovieExts[elem.ext] = elem.enable;
            }
            return ret;
        }

        /// <summary>
        /// Accepts an extension only if it is enabled in one of the tables. Movies are checked
        /// first, and only while UseMovie is set.
        /// </summary>
        public static bool defaultCheck(string ext)
        {
            string lower = ext.ToLower();
            if (UseMovie && mMovieExts != null)
            {
                foreach (KeyValuePair<string, bool> kv in mMovieExts)
                {
                    if (kv.Value && lower == kv.Key)
                    {
                        return true;
                    }
                }
            }
            if (mPictExts != null)
            {
                foreach (KeyValuePair<string, bool> kv in mPictExts)
                {
                    if (kv.Value && lower == kv.Key)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // 1 - 画像, 2 - 動画
        public static int defaultCheckExtType(string ext)
        {
            // Any enabled movie extension gives the movie type, whatever UseMovie says. Everything
            // else, including unknown extensions, gives the picture type, so this method does not
            // say whether an extension is accepted.
            string lower = ext.ToLower();
            if (mMovieExts != null)
            {
                foreach (KeyValuePair<string, bool> kv in mMovieExts)
                {
                    if (kv.Value && lower == kv.Key)
                    {
                        return WPFileExtType.typeMovie;
                    }
                }
            }
            return WPFileExtType.typePict;
        }

        public static void AddPictExt(string str, bool flg = true)
        {
            if (mPictExts == null)
            {
                mPictExts = new SortedList<string, bool>();
            }
            // The indexer overwrites the flag of an existing key instead of adding a duplicate.
            mPictExts[str] = flg;
        }

        public static void AddMovieExt(string str, bool flg = true)
        {
            if (mMovieExts == null)
            {
                mMovieExts = new SortedList<string, bool>();
            }
            mMovieExts[str] = flg;
        }

        /// <summary>
        /// DefaultPictExts must already be set by SetupExtensions. Entries are merged, so extra
        /// extensions already in the table stay, and default flags overwrite those of matching
        /// keys.
        /// </summary>
        private static void AddDefaultPictExts()
        {
            foreach (ExtElem elem in DefaultPictExts)
            {
                AddPictExt(elem.ext, elem.enable);
            }
        }

        private static void AddDefaultMovieExts()
        {
            foreach (ExtElem elem in DefaultMovieExts)
            {
                AddMovieExt(elem.ext, elem.enable);
            }
        }

        public static void addSavePictExt(DataTable tbl)
        {
            if (mPictExts != null)
            {
                DataRow row;
                foreach (KeyValuePair<string, bool> kv in mPictExts)
                {
                    row = tbl.NewRow();
                    // Each extension becomes one row with NAME "PictExt", the extension as KEY and
                    // its flag as VALUE. The table must already have those columns.
                    row["NAME"] = "PictExt";
                    row["KEY"] = kv.Key;
                    row["VALUE"] = kv.Value;
                    tbl.Rows.Add(row);
                }
            }
        }

        public static void addSaveMovieExt(DataTable tbl)
        {
            if (mMovieExts != null)
            {
                DataRow row;
                foreach (KeyValuePair<string, bool> kv in mMovieExts)
                {
                    row = tbl.NewRow();
                    row["NAME"] = "MovieExt";
                    row["KEY"] = kv.Key;
                    row["VALUE"] = kv.Value;
                    tbl.Rows.Add(row);
                }
            }
        }

        // 既定の拡張子
        public static void SetupExtensions()
        {
            ExtElem[] pictexts = new ExtElem[8];
            pictexts[0] = new ExtElem(".bmp", true);
            pictexts[1] = new ExtElem(".jpg", true);
            pictexts[2] = new ExtElem(".jpeg", true);
            pictexts[3] = new ExtElem(".gif", true);
            pictexts[4] = new ExtElem(".png", true);
            // TIFF and icon files are known but disabled by default. On the movie side, only .avi
            // and .wmv start enabled.
            pictexts[5] = new ExtElem(".tiff", false);
            pictexts[6] = new ExtElem(".tif", false);
            pictexts[7] = new ExtElem(".ico", false);
            DefaultPictExts = pictexts;
            ExtElem[] movieexts = new ExtElem[8];
            movieexts[0] = new ExtElem(".avi", true);
            movieexts[1] = new ExtElem(".wmv", true);
            movieexts[2] = new ExtElem(".mp4", false);
            movieexts[3] = new ExtElem(".divx", false);
            movieexts[4] = new ExtElem(".rm", false);
            movieexts[5] = new ExtElem(".flv", false);
            movieexts[6] = new ExtElem(".mov", false);
            movieexts[7] = new ExtElem(".mkv", false);
            DefaultMovieExts = movieexts;
        }

        public static void AfterLoadDefaultExts()
        {
            // Defaults are loaded only into an empty table, so extensions restored from saved
            // settings are not overwritten.
            if (mPictExts == null || mPictExts.Count <= 0)
            {
                AddDefaultPictExts();
            }
            if (mMovieExts == null || mMovieExts.Count <= 0)
            {
                AddDefaultMovieExts();
            }
        }

        public static void OverWriteDefault()
        {
            AddDefaultPictExts();
            AddDefaultMovieExts();
        }

        /// <summary>
        /// Returns true when no extension with a non-empty name is enabled. A null table counts as
        /// having nothing enabled, and movies count only while UseMovie is set.
        /// </summary>
        public static bool AllFileExtIsCheckOff()
        {
            if (mPictExts != null)
            {
                foreach (KeyValuePair<string, bool> kv in mPictExts)
                {
                    if (kv.Key != null && kv.Key != "" && kv.Value)
                    {
                        return false;
                    }
                }
            }
            if (UseMovie && mMovieExts != null)
            {
                foreach (KeyValuePair<string, bool> kv in mMovieExts)
                {
                    if (kv.Key != null && kv.Key != "" && kv.Value)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Transfers one extension and its enabled flag in and out of the tables.
        /// </summary>
        public class ExtElem
        {
            public string ext;
            public bool enable;
            public ExtElem(string ext, bool enable)
            {
                this.ext = ext;
                this.enable = enable;
            }
        }
    }
}
