/*
 * Collects file paths for wallpapers, either from a single file or by walking a folder tree level
 * by level. Each file is kept only if the extension checker accepts it and, during folder walks,
 * only if it is not hidden. Long scans can call an optional callback once a time limit has passed
 * since the scan began or since the last callback. A negative answer from that callback stops the
 * scan with whatever has been collected so far. The time stamp is also reset by EndAppends, so
 * after a scan it records when the scan finished.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IxsaNix
{
    // 壁紙ファイル名の一覧
    internal class WPFileNames
    {
        public delegate int TimerFunc();

        private DateTime mTime;
        private TimerFunc mTimerFunc;
        private List<string> mList = new List<string>();
        /// <summary>
        /// Time limit in milliseconds. A value of zero or less turns the callback check off.
        /// </summary>
        private double mTimeLimit = 5000d;

        public void BeginAppends()
        {
            mTime = DateTime.Now;
        }

        public void EndAppends()
        {
            mTime = DateTime.Now;
        }

        public DateTime GetLastAppendTime()
        {
            return mTime;
        }

        // ファイルまたはフォルダ以下のファイルを追加
        public int AppendFile(string pathname, WPFileNameExt ext, int maxdepth)
        {
            // Return codes are: 0 for a missing path or a rejected single file, 1 for one file
            // added, 2 for a folder scanned, and a negative callback value when the scan is
            // aborted.
            if (!File.Exists(pathname) && !Directory.Exists(pathname))
            {
                return 0;
            }
            FileAttributes attr;
            try
            {
                attr = File.GetAttributes(pathname);
            }
            catch (FileNotFoundException)
            {
                return 0;
            }
            int ret = 0;
            if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
            {
                // A path given directly as a file is checked only by its extension, and its hidden
                // attribute is ignored.
                if (ext.checkFileExt(Path.GetExtension(pathname)))
                {
                    mList.Add(pathname);
                    return 1;
                }
                return 0;
            }
            // Any maxdepth of 1 or less, including a negative value, lists only the folder's own
            // files. An access error here ends that listing quietly but still returns 2.
            if (maxdepth <= 1)
            {
                try
                {
                    foreach (string file in Directory.GetFiles(pathname))
                    {
                        if (ext.checkFileExt(Path.GetExtension(file))
                            && (File.GetAttributes(file) & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            mList.Add(file);
                        }
                        if ((ret = CheckTimer()) < 0)
                        {
                            return ret;
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
                return 2;
            }

            List<string> dirs = new List<string>();
            dirs.Add(pathname);
            int depth = 0;
            List<string> nextdirs;
            while (dirs.Count > 0)
            {
                nextdirs = new List<string>();
                foreach (string dir in dirs)
                {
                    try
                    {
                        foreach (string file in Directory.GetFiles(dir))
                        {
                            if (ext.checkFileExt(Path.GetExtension(file)))
                            {
                                attr = File.GetAttributes(file);
                                if ((attr & FileAttributes.Hidden) != FileAttributes.Hidden)
                                {
                                    mList.Add(file);
                                }
                            }
                            if ((ret = CheckTimer()) < 0)
                            {
                                return ret;
                            }
                        }
                        // Subfolders are gathered for the next level only while a deeper level is
                        // allowed. With maxdepth 2, the root is scanned and its visible subfolders
                        // are collected, those subfolders are scanned, and then depth reaches 2
                        // and the loop stops.
                        if (maxdepth < 0 || depth + 1 < maxdepth)
                        {
                            foreach (string subdir in Directory.GetDirectories(dir))
                            {
                                if ((ret = CheckTimer()) < 0)
                                {
                                    return ret;
                                }
                                attr = File.GetAttributes(subdir);
                                if ((attr & FileAttributes.Hidden) != FileAttributes.Hidden)
                                {
                                    nextdirs.Add(subdir);
                                }
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
                dirs = nextdirs;
                nextdirs = null;
                depth++;
                if (maxdepth >= 0 && depth >= maxdepth)
                {
                    break;
                }
            }
            return 2;
        }

        public int NumFiles
        {
            get { return mList.Count; }
        }

        public string GetFileName(int index)
        {
            return mList[index];
        }

        public void SetTimerFunc(TimerFunc func, float seclimit = 5f)
        {
            mTimerFunc = func;
            // The limit is given in seconds. A negative value such as -1 becomes -1000 ms, which
            // disables the check.
            mTimeLimit = seclimit * 1000f;
        }

        private int CheckTimer()
        {
            if (mTimerFunc != null && mTimeLimit > 0d)
            {
                if ((DateTime.Now - mTime).TotalMilliseconds > mTimeLimit)
                {
                    int ret = mTimerFunc();
                    if (ret < 0)
                    {
                        return ret;
                    }
                    // Restarting the clock after a non-negative answer means the callback runs
                    // again after each further full period.
                    mTime = DateTime.Now;
                }
            }
            return 0;
        }
    }
}
