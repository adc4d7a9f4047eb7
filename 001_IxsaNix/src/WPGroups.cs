/*
 * Keeps named wallpaper groups, each a WPList of folder or file paths. A sorted map finds a group
 * by name, and a separate list holds the user-visible order, so adding or deleting a group touches
 * both. One group is current, by name, and that name becomes null if the group is deleted. Edits
 * are tracked by change flags: one for group additions and deletions, one per list for path edits,
 * and one per list for index state. Each list can expand its paths into a cached file list,
 * guarded by a single lock shared by every list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;

namespace IxsaNix
{
    // 壁紙グループの一覧
    internal class WPGroups
    {
        public const string defaultGrpName = "Default";

        private bool mFlgChanged;
        private SortedList<string, WPList> mMap = new SortedList<string, WPList>();
        private List<string> mGrpNames = new List<string>();
        private string mCurWpGrpname = defaultGrpName;

        public bool IsWpGrp(string name)
        {
            if (mMap == null)
            {
                return false;
            }
            if (mMap.IndexOfKey(name) >= 0)
            {
                return true;
            }
            return false;
        }

        public string[] GetWpGrpNames()
        {
            if (mGrpNames == null)
            {
                return null;
            }
            return mGrpNames.ToArray();
        }

        public string GetWpGrpName(int index)
        {
            if (mGrpNames == null)
            {
                return null;
            }
            if (index < 0 || index >= mGrpNames.Count)
            {
                return null;
            }
            return mGrpNames[index];
        }

        public void DeleteWpGrp(string name)
        {
            // Removes the name from both the order list and the map. Deleting the current group
            // leaves no current group.
            mGrpNames.Remove(name);
            mMap.Remove(name);
            if (mCurWpGrpname == name)
            {
                mCurWpGrpname = null;
            }
            mFlgChanged = true;
        }

        // グループ名の並び替え
        public int MoveGroupName(int srcindex, int tgtindex)
        {
            if (srcindex == tgtindex)
            {
                return 0;
            }
            if (srcindex < 0 || srcindex >= mGrpNames.Count)
            {
                return 0;
            }
            if (tgtindex < 0 || tgtindex >= mGrpNames.Count)
            {
                return 0;
            }
            string srcname = mGrpNames[srcindex];
            // Shifts the items between the two positions by one and puts the moved name in the
            // gap. For example, moving index 3 to 1 in [A,B,C,D] gives [A,D,B,C]. Only the order
            // list changes; the map and the change flag stay as they are.
            if (srcindex > tgtindex)
            {
                for (int i = srcindex; i > tgtindex; i--)
                {
                    mGrpNames[i] = mGrpNames[i - 1];
                }
                mGrpNames[tgtindex] = srcname;
            }
            else
            {
                for (int i = srcindex; i < tgtindex; i++)
                {
                    mGrpNames[i] = mGrpNames[i + 1];
                }
                mGrpNames[tgtindex] = srcname;
            }
            return 1;
        }

        public WPList getCurrentWpList()
        {
            // Returns null when there is no current group or its name is no longer in the map.
            return getWpGrp(mCurWpGrpname);
        }

        public WPList getWpGrp(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (mMap.ContainsKey(name))
            {
                return mMap[name];
            }
            return null;
        }

        public WPList GetNewWpGrp(string name)
        {
            // Creates a fresh empty list even when the name already exists, which replaces the old
            // one. The name is appended to the order only when it is new.
            if (mMap.IndexOfKey(name) < 0)
            {
                mGrpNames.Add(name);
                mFlgChanged = true;
            }
            WPList list = new WPList(name);
            mMap[name] = list;
            return list;
        }

        /// <summary>
        /// Returns the new group count, or -1 if the name already exists. An existing group is left
        /// untouched.
        /// </summary>
        public int AddIfNewWpGrp(string name)
        {
            if (mMap.IndexOfKey(name) < 0)
            {
                mMap[name] = new WPList(name);
                int count = mMap.Count;
                mGrpNames.Add(name);
                mFlgChanged = true;
                return count;
            }
            return -1;
        }

        public string getCurrentWpGrpName()
        {
            return mCurWpGrpname;
        }

        public void setCurrentWpGrpName(string str)
        {
            mCurWpGrpname = str;
        }

        /// <summary>
        /// Reports true if groups were added or deleted, or if any list had its paths edited.
        /// </summary>
        public bool IsChangedWpGrp()
        {
            if (mFlgChanged)
            {
                return true;
            }
            foreach (WPList list in mMap.Values)
            {
                if (list.IsChanged())
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearWpListEdited()
        {
            mFlgChanged = false;
            foreach (WPList list in mMap.Values)
            {
                list.ClearChanged();
            }
        }

        public bool IsChangedWpGrpIndexState()
        {
            foreach (WPList list in mMap.Values)
            {
                if (list.IsChangedIndexState())
                {
                    return true;
                }
            }
            return false;
        }

        public void ClearWpListIndexStateEdited()
        {
            foreach (WPList list in mMap.Values)
            {
                list.ClearChangedIndexState();
            }
        }

        public void ClearAllWPFileCache()
        {
            foreach (WPList list in mMap.Values)
            {
                list.Cache_Clear();
            }
        }

        // 1グループ分の壁紙パス一覧
        public class WPList
        {
            /// <summary>
            /// Created on the first add, so an untouched group has a null list, and Count and
            /// getPathName handle that case.
            /// </summary>
            private List<ListElem> mList;
            private int mMaxDepth;
            private string mName;
            private bool mFlgChanged;
            private WPFileNames mCache;
            private bool mIsCurIndexStateChanged;
            private WPListIndexState mSavedCurIndexState = new WPListIndexState();

            /// <summary>
            /// Static, so cache building and reading in every list of every group share one lock.
            /// </summary>
            private static object syncObject = new object();
            /// <summary>
            /// Age in hours after which Cache_ClearWhenTimeOver drops a cache.
            /// </summary>
            public static double TimeOverHour = 24d;

            public WPList(string grp)
            {
                mName = grp;
            }

            public bool IsChanged()
            {
                return mFlgChanged;
            }

            public void ClearChanged()
            {
                mFlgChanged = false;
            }

            public int Add(string path)
            {
                if (mList == null)
                {
                    mList = new List<ListElem>();
                }
                ListElem elem = new ListElem();
                elem.PathName = path;
                mList.Add(elem);
                mFlgChanged = true;
                return 0;
            }

            public int Insert(int index, string path)
            {
                if (mList == null)
                {
                    mList = new List<ListElem>();
                }
                ListElem elem = new ListElem();
                elem.PathName = path;
                mList.Insert(index, elem);
                mFlgChanged = true;
                return 0;
            }

            public int InsertRange(int index, IEnumerable<string> path)
            {
                if (mList == null)
                {
                    mList = new List<ListElem>();
                }
                List<ListElem> elems = new List<ListElem>();
                ListElem elem;
                foreach (string p in path)
                {
                    elem = new ListElem();
                    elem.PathName = p;
                    elems.Add(elem);
                }
                mList.InsertRange(index, elems);
                mFlgChanged = true;
                return 0;
            }

            public int RemoveAt(int index)
            {
                // Requires at least one earlier add and a valid index; no check is made here.
                mList.RemoveAt(index);
                mFlgChanged = true;
                return 0;
            }

            public string getPathName(int index)
            {
                if (mList == null)
                {
                    return "";
                }
                // An out-of-range index or an empty group returns an empty string instead of
                // throwing.
                if (index < 0 || index >= mList.Count)
                {
                    return "";
                }
                return mList[index].PathName;
            }

            public int Count
            {
                get
                {
                    if (mList != null)
                    {
                        return mList.Count;
                    }
                    return 0;
                }
            }

            // ファイル一覧のキャッシュ作成
            public int Cache_Setup(WPFileNameExt ext, int maxdepth, bool use_timer = false, int limitsec = -1)
            {
                lock (syncObject)
                {
                    // Rebuilds only when there is no cache or the depth has changed. Otherwise it
                    // returns 0, not the cached count, so callers read the size through
                    // Cache_NumFiles.
                    if (mCache == null || maxdepth != mMaxDepth)
                    {
                        mMaxDepth = maxdepth;
                        mCache = new WPFileNames();
                        mCache.BeginAppends();
                        if (mList == null)
                        {
                            // An empty cache is kept, so a later call with the same depth does not
                            // rescan.
                            return 0;
                        }
                        if (use_timer)
                        {
                            mCache.SetTimerFunc(new WPFileNames.TimerFunc(MyTimerFunc), limitsec);
                        }
                        foreach (ListElem elem in mList)
                        {
                            // A negative result means the user chose to stop at the prompt. Paths
                            // after that point are skipped, but the files found so far stay in the
                            // cache.
                            if (mCache.AppendFile(elem.PathName, ext, mMaxDepth) < 0)
                            {
                                break;
                            }
                        }
                        if (use_timer)
                        {
                            // The prompt callback is removed again, so later use of the cache
                            // object cannot show the dialog.
                            mCache.SetTimerFunc(null, 5f);
                        }
                        mCache.EndAppends();
                        return mCache.NumFiles;
                    }
                }
                return 0;
            }

            // 時間がかかっているときに続行するか確認する
            public int MyTimerFunc()
            {
                string msg = IxsaNix.Properties.Resources.wpgrpAddFileContMsg;
                string caption = IxsaNix.Properties.Resources.wpgrpAddFileContCaption;
                // OK continues the scan for another time period. Any other answer returns -1,
                // which aborts it.
                if (MsgBoxOkCancel.Show(Form.ActiveForm, msg, caption, false) == DialogResult.OK)
                {
                    return 1;
                }
                return -1;
            }

            public int Cache_NumFiles()
            {
                lock (syncObject)
                {
                    if (mCache == null)
                    {
                        return 0;
                    }
                    return mCache.NumFiles;
                }
            }

            public string Cache_GetFileName(int index)
            {
                lock (syncObject)
                {
                    // The index must be below Cache_NumFiles, and a cache must exist.
                    return mCache.GetFileName(index);
                }
            }

            public void Cache_Clear()
            {
                lock (syncObject)
                {
                    mCache = null;
                }
            }

            public WPListIndexState SavedCurIndexState
            {
                get
                {
                    // Returns a copy, so changes made by the caller do not alter the saved state
                    // or skip the change flag.
                    return mSavedCurIndexState.Clone();
                }
                set
                {
                    // Stores a copy and sets the flag only when the new state differs, so setting
                    // an equal state is not recorded as an edit.
                    if (mSavedCurIndexState.IsChanged(value))
                    {
                        mSavedCurIndexState = value.Clone();
                        mIsCurIndexStateChanged = true;
                    }
                }
            }

            public WPListIndexState RefSavedCurIndexState
            {
                // Returns the stored instance itself, so changes made through it are not tracked
                // by the change flag.
                get { return mSavedCurIndexState; }
            }

            public bool IsChangedIndexState()
            {
                return mIsCurIndexStateChanged;
            }

            public void ClearChangedIndexState()
            {
                mIsCurIndexStateChanged = false;
            }

            // 一定時間経ったキャッシュを破棄
            public void Cache_ClearWhenTimeOver()
            {
                lock (syncObject)
                {
                    if (mCache != null)
                    {
                        try
                        {
                            // Measures from the time the last scan ended. With the default of 24,
                            // a cache built 25 hours ago is dropped and rebuilt on the next
                            // Cache_Setup.
                            TimeSpan span = DateTime.Now - mCache.GetLastAppendTime();
                            if (span.TotalHours > TimeOverHour)
                            {
                                mCache = null;
                            }
                        }
                        catch (Exception)
                        {
                            // If the age cannot be worked out, the cache is dropped so that it
                            // gets rebuilt.
                            mCache = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Holds one stored path for the list.
            /// </summary>
            private class ListElem
            {
                public string PathName;
            }
        }
    }
}
