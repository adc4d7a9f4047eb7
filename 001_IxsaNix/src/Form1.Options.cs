/*
 * Handles the options tab, menus and wallpaper-group list of the main form, with most settings
 * read from and written to the shared mConfig object. Folder and extension dialogs change the
 * current wallpaper list or the extension sets in WPFileNameExt, then mark the configuration as
 * edited and clear the wallpaper file caches so later scans use the new settings. A 500 ms
 * one-shot timer in mCheckFirstTimer delays the warning shown when every file extension is
 * disabled. Saving to a new configuration path first copies data files there, asking before it
 * overwrites any. The group list can be reordered from menu commands or by dragging, and the
 * wallpaper list is owner-drawn so that cut and copied entries get altered colours.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace IxsaNix
{
     public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Asks for a folder, then appends it to the current group's wallpaper list and to
        /// listBoxWp, and remembers it as the next starting folder. The group name from mConfig is
        /// placed in the dialog description. Nothing changes if the dialog is not confirmed with
        /// OK.
        /// </summary>
        private void doAddWPFolder()
        {
            // Microsoft FolderBrowserダイアログ
            // ---------------------------------
            // System.Windows.Forms名前空間のFolderBrowserDialogクラスを
            // インスタンス化して[ShowDialog]メソッドを呼び出す。
             string initdir;
             initdir = null;
             // A null InitDirectory leaves initdir null, and the next check treats that the same
             // as an empty string.
             if (mConfig.InitDirectory != null)
             {
                 initdir = mConfig.InitDirectory;
             }
             if (initdir == null || initdir == "")
             {
                 // Falls back to the user's My Pictures folder when no starting folder has been
                 // remembered yet.
                 initdir = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
             }
             
             string name = mConfig.getCurrentWpGrpName();
             // FolderBrowserDialogクラスをインスタンス化
             FolderBrowserDialog fbd = new FolderBrowserDialog();
             // [フォルダの参照]ダイアログで最初に選択されるフォルダの設定
             // （システム定義のフォルダを指定したい場合は
             //   Environment.SpecialFolderの値を使用する）
             fbd.SelectedPath = initdir;
             // ダイアログのタイトルを設定
             fbd.Description = String.Format(Properties.Resources.addWPDirMsgFmt, name);
             
             // ダイアログを表示する
             if (fbd.ShowDialog(this) == DialogResult.OK)
             {
                 string selpath;
                 selpath = fbd.SelectedPath;
                 WPGroups.WPList wplist = mConfig.getCurrentWpList();
                 // The item count is taken before the add so that listBoxWp_DisplayHScroll gets
                 // both the old and the new count.
                 int numwp = listBoxWp.Items.Count;
                 wplist.Add(selpath);
                 listBoxWp_Add(selpath);

                 // ディレクトリ追加表示
                 listBoxWp_DisplayHScroll(numwp, listBoxWp.Items.Count);

                 // 壁紙ファイルのキャッシュクリア
                 int opt_file_refresh = 1;
                 // opt_file_refresh is set to 1 just above, so the list's cache is cleared after
                 // each added folder and the next scan of this group reads the folders again.
                 if (opt_file_refresh > 0)
                 {
                    wplist.Cache_Clear();
                 }
                 // 初期表示ディレクトリ名の記憶
                 if (selpath != null)
                 {
                     // Storing the chosen path makes the next call open the dialog in the same
                     // folder.
                     mConfig.InitDirectory = selpath;
                 }
             }
             // Runs after either dialog result and releases the dialog's resources.
             fbd.Dispose();
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void checkBoxFindSubDir_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is written to mConfig as soon as the box changes, so no separate save
            // step is needed here.
            bool is_checked = this.checkBoxFindSubDir.Checked;
            mConfig.SetFlgFindSubDirectory(is_checked);
        }

        private void textBoxFindMaxDepth_TextChanged(object sender, EventArgs e)
        {
            // Setting Text below moves the caret, so its position is saved here and restored after
            // the text is rewritten.
            int start = this.textBoxFindMaxDepth.SelectionStart;
            string s = onlyDigit(this.textBoxFindMaxDepth.Text, 0);
            // Null, empty or "0" input all become "0", which gives a depth of 0.
            if (s == null || s == "" || s == "0")
            {
                s = "0";
            }
            int v;
            try
            {
                v = int.Parse(s);
            }
            catch (OverflowException)
            {
                // A digit string too long for an int is treated as int.MaxValue, so the clamp
                // below turns it into 16.
                v = int.MaxValue;
            }
            if (v > 16)
            {
                // Depth is capped at 16 and the box shows the capped value; for example "25"
                // becomes 16 and the text becomes "16". Values of 16 or less keep their text as
                // typed, so "007" stays "007" while 7 is stored.
                v = 16;
                s = "" + v;
            }
            this.textBoxFindMaxDepth.Text = s;
            this.textBoxFindMaxDepth.SelectionStart = start;
            mConfig.SetWPFindMaxDepth(v);
        }

        private void SetupMovie()
        {
            // Turns on the use of movie file extensions in WPFileNameExt.
            WPFileNameExt.UseMovie = true;
        }

        private void checkBoxExtMovie_CheckedChanged(object sender, EventArgs e)
        {
            // Changing the movie setting changes which files count as wallpapers, so the
            // configuration is marked edited and every group's file cache is cleared to force a
            // new scan.
            WPFileNameExt.UseMovie = this.checkBoxExtMovie.Checked;
            mConfig.SetConfigEdited();
            mConfig.ClearAllWPFileCache();
        }

        /// <summary>
        /// Builds the picture extension table used to give each extension a description from the
        /// resources. ".jpg" and ".jpeg" share one description, as do ".tiff" and ".tif". The bool
        /// is stored with each entry and the map is passed whole to SelFileExts.SetDescDictionary;
        /// this file reads only the desc field of its entries.
        /// </summary>
        private SelFileExts.ElemMap GetDefaultDescsPict()
        {
            SelFileExts.ElemMap m = new SelFileExts.ElemMap();
            m.AddExt(".bmp", true, IxsaNix.Properties.Resources.extDesc_bmp);
            m.AddExt(".jpg", true, IxsaNix.Properties.Resources.extDesc_jpg);
            m.AddExt(".jpeg", true, IxsaNix.Properties.Resources.extDesc_jpg);
            m.AddExt(".gif", true, IxsaNix.Properties.Resources.extDesc_gif);
            m.AddExt(".png", true, IxsaNix.Properties.Resources.extDesc_png);
            m.AddExt(".tiff", false, IxsaNix.Properties.Resources.extDesc_tiff);
            m.AddExt(".tif", false, IxsaNix.Properties.Resources.extDesc_tiff);
            m.AddExt(".ico", false, IxsaNix.Properties.Resources.extDesc_icon);
            return m;
        }

        /// <summary>
        /// Builds the same kind of description table for movie extensions, each with a bool flag
        /// and a resource description.
        /// </summary>
        private SelFileExts.ElemMap GetDefaultDescsMovie()
        {
            SelFileExts.ElemMap m = new SelFileExts.ElemMap();
            m.AddExt(".asf", false, IxsaNix.Properties.Resources.extDesc_asf);
            m.AddExt(".wmv", true, IxsaNix.Properties.Resources.extDesc_wmv);
            m.AddExt(".mp4", false, IxsaNix.Properties.Resources.extDesc_mp4);
            m.AddExt(".avi", true, IxsaNix.Properties.Resources.extDesc_avi);
            m.AddExt(".divx", false, IxsaNix.Properties.Resources.extDesc_divx);
            m.AddExt(".rm", false, IxsaNix.Properties.Resources.extDesc_rm);
            m.AddExt(".mov", false, IxsaNix.Properties.Resources.extDesc_mov);
            m.AddExt(".mkv", false, IxsaNix.Properties.Resources.extDesc_mkv);
            m.AddExt(".flv", false, IxsaNix.Properties.Resources.extDesc_flv);
            m.AddExt(".mpg", false, IxsaNix.Properties.Resources.extDesc_mpg);
            return m;
        }

        /// <summary>
        /// Opens the extension selector for movie files. The current movie extensions are added
        /// with their descriptions, and the defaults from WPFileNameExt.DefaultMovieExts are added
        /// separately with empty descriptions. On OK the dialog's result list becomes the new
        /// extension array.
        /// </summary>
        private void buttonExtMovie1_Click(object sender, EventArgs e)
        {
            SelFileExts f = new SelFileExts();
            f.StartPosition = FormStartPosition.CenterParent;
            f.Desc = IxsaNix.Properties.Resources.extMovieSelMsg;
            SelFileExts.ElemMap desc;
            desc = GetDefaultDescsMovie();
            WPFileNameExt.ExtElem[] curExts = WPFileNameExt.GetMovieExts();
            if (curExts != null)
            {
                foreach (WPFileNameExt.ExtElem e1 in curExts)
                {
                    string desc1 = null;
                    // An extension that is missing from the description table is still added, with
                    // a null description.
                    if (desc.ContainsKey(e1.ext))
                    {
                        desc1 = desc[e1.ext].desc;
                    }
                    f.AddExt(e1.ext, e1.enable, desc1);
                }
            }
            WPFileNameExt.ExtElem[] defaultExts;
            defaultExts = WPFileNameExt.DefaultMovieExts;
            if (defaultExts != null)
            {
                foreach (WPFileNameExt.ExtElem e1 in defaultExts)
                {
                    f.AddDefaultElem(new SelFileExts.Elem(e1.ext, e1.enable, ""));
                }
            }
            f.SetDescDictionary(desc);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                SelFileExts.ElemList resultList;
                resultList = f.ResultList;
                WPFileNameExt.ExtElem[] newExts;
                // The new array is sized from the result list and filled in the list's order, so
                // the dialog's ordering and enable flags carry over unchanged.
                newExts = new WPFileNameExt.ExtElem[resultList.Count];
                int i = 0;
                foreach (SelFileExts.Elem e1 in resultList)
                {
                    newExts[i] = new WPFileNameExt.ExtElem(e1.ext, e1.enable);
                    i++;
                }
                // The configuration is marked edited and the caches are cleared only when
                // SetMovieExts returns a positive value.
                if (WPFileNameExt.SetMovieExts(newExts) > 0)
                {
                    mConfig.SetConfigEdited();
                    mConfig.ClearAllWPFileCache();
                }
            }
        }

        /// <summary>
        /// Same flow as buttonExtMovie1_Click but for picture extensions, using the picture
        /// description table, defaults and setter.
        /// </summary>
        private void buttonExtPict_Click(object sender, EventArgs e)
        {
            SelFileExts f = new SelFileExts();
            f.StartPosition = FormStartPosition.CenterParent;
            f.Desc = IxsaNix.Properties.Resources.extPictSelMsg;
            SelFileExts.ElemMap desc;
            desc = GetDefaultDescsPict();
            WPFileNameExt.ExtElem[] curExts = WPFileNameExt.GetPictExts();
            if (curExts != null)
            {
                foreach(WPFileNameExt.ExtElem e1 in curExts)
                {
                    string desc1 = null;
                    if (desc.ContainsKey(e1.ext))
                    {
                        desc1 = desc[e1.ext].desc;
                    }
                    f.AddExt(e1.ext, e1.enable, desc1);
                }
            }
            WPFileNameExt.ExtElem[] defaultExts;
            defaultExts = WPFileNameExt.DefaultPictExts;
            if (defaultExts != null)
            {
                foreach (WPFileNameExt.ExtElem e1 in defaultExts)
                {
                    f.AddDefaultElem(new SelFileExts.Elem(e1.ext, e1.enable, ""));
                }
            }
            f.SetDescDictionary(desc);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                SelFileExts.ElemList resultList;
                resultList = f.ResultList;
                WPFileNameExt.ExtElem[] newExts;
                newExts = new WPFileNameExt.ExtElem[resultList.Count];
                int i = 0;
                foreach (SelFileExts.Elem e1 in resultList)
                {
                    newExts[i] = new WPFileNameExt.ExtElem(e1.ext, e1.enable);
                    i++;
                }
                // As with movies, a positive result from SetPictExts is the only case that marks
                // the configuration edited and clears all caches.
                if (WPFileNameExt.SetPictExts(newExts) > 0)
                {
                    mConfig.SetConfigEdited();
                    mConfig.ClearAllWPFileCache();
                }
            }
        }

        /// <summary>
        /// Starts the delayed warning only while the form is not minimized and every file extension
        /// is switched off. The timer recheck happens in MyFirstCheck.
        /// </summary>
        private void CheckAllFileExtIsCheckOff()
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                if (WPFileNameExt.AllFileExtIsCheckOff())
                {
                    BeginCheckFirstTimer();
                }
            }
        }

        private void BeginCheckFirstTimer()
        {
            // A timer that is already pending is reused, so repeated calls before it fires start
            // only one warning.
            if (mCheckFirstTimer == null)
            {
                mCheckFirstTimer = new System.Windows.Forms.Timer();
                mCheckFirstTimer.Tick += new System.EventHandler(this.MyFirstCheck);
                mCheckFirstTimer.Interval = 500;
                mCheckFirstTimer.Start();
            }
        }

        /// <summary>
        /// Timer handler that runs only once: it stops, disposes and clears mCheckFirstTimer before
        /// doing anything else, so a later BeginCheckFirstTimer can create a fresh timer.
        /// </summary>
        private void MyFirstCheck(object sender, EventArgs e)
        {
            if (mCheckFirstTimer != null)
            {
                mCheckFirstTimer.Stop();
                mCheckFirstTimer.Dispose();
                mCheckFirstTimer = null;
                // Both conditions are checked again because the window may have been minimized, or
                // an extension enabled, during the 500 ms wait.
                if (this.WindowState != FormWindowState.Minimized)
                {
                    if (WPFileNameExt.AllFileExtIsCheckOff())
                    {
                        string msg;
                        msg = IxsaNix.Properties.Resources.extAllFalseMsg1;
                        msg += Environment.NewLine;
                        msg += IxsaNix.Properties.Resources.extAllFalseMsg2;
                        msg += Environment.NewLine;
                        msg += IxsaNix.Properties.Resources.extAllFalseMsg3;
                        msg += Environment.NewLine;
                        msg += Environment.NewLine;
                        msg += IxsaNix.Properties.Resources.extAllFalseMsgSetDef;
                        string cap;
                        cap = IxsaNix.Properties.Resources.extAllFalseCaption;

                        DialogResult r = MsgBoxOkCancel.Show(this, msg, cap, false);
                        if (r == DialogResult.OK)
                        {
                            // On OK the extension sets are replaced by
                            // WPFileNameExt.OverWriteDefault, and the change is recorded and
                            // caches cleared as in the extension dialogs.
                            WPFileNameExt.OverWriteDefault();
                            mConfig.SetConfigEdited();
                            mConfig.ClearAllWPFileCache();
                        }
                    }
                }
            }

        }

        private void viewVToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            string s;
            s = tabControl1.SelectedTab.Name;
            bool isWpList = s == "tabWPList";
        }

        private void timerFlgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item flips the state of checkBoxTimer through SetTimerFlgCtrls, so the menu
            // and the checkbox control one setting.
            bool opt = !(this.checkBoxTimer.Checked);
            SetTimerFlgCtrls(opt);
        }

        private void fileFToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Each time the File menu opens, the timer item's check mark is synced with
            // checkBoxTimer and its text is rebuilt with the minutes from textBoxTimer. The
            // appended "(&T)" gives the item the T access key.
            this.timerFlgToolStripMenuItem.Checked = this.checkBoxTimer.Checked;
            string s = this.textBoxTimer.Text;
            string m = String.Format(Properties.Resources.menuTimerMinuteFmt + "(&T)", s);
            this.timerFlgToolStripMenuItem.Text = m;
        }

        /// <summary>
        /// Asks for confirmation and then removes the configuration files under basepath, the log,
        /// and the startup shortcut if one exists. The message adds a startup line only when
        /// mStartupShortcutExist is set, and a note when basepath equals
        /// Application.LocalUserAppDataPath.
        /// </summary>
        private void DeleteConfigForUninstall(string basepath)
        {
            // Message Box for delete config
            // ------------------------------
            string mbcaption;
            mbcaption = Properties.Resources.deleteConfigCaption;
            string mbtext;
            mbtext = Properties.Resources.deleteConfigMsg1 + Environment.NewLine;
            mbtext += Properties.Resources.deleteConfigMsg2 + Environment.NewLine;
            if (mStartupShortcutExist)
            {
                mbtext += Properties.Resources.deleteConfigMsgStartup + Environment.NewLine;
            }
            mbtext += Environment.NewLine;
            mbtext += Properties.Resources.deleteConfigPathMsg;
            mbtext += Environment.NewLine + basepath;
            if (basepath == Application.LocalUserAppDataPath)
            {
                mbtext += Environment.NewLine;
                mbtext += Properties.Resources.deleteConfigItsLocalUserData;
            }
            DialogResult d;
            d = MsgBoxOkCancel.Show(this, mbtext, mbcaption, false);
            if (d == DialogResult.OK)
            {
                // config class にやらせる
                // config class に基底pathを与える
                mConfig.DeleteConfigForUninstall(this, basepath, 
                    GetConfig1FileName(), 
                    GetConfigWpLisBaseName(),
                    Program.GetBmpTmpFileName(),
                    Program.GetConfig0FileName()
                    );
                // Delete Log file.
                MsgBoxLog.DeleteLogForUninstall(basepath);
                // After removing the shortcut, checkStartupShortcutPath runs so the form's
                // shortcut state matches what is now on disk.
                if (mStartupShortcutExist)
                {
                    RemoveStartupShortcut(false);
                    checkStartupShortcutPath();
                }
            }
        }

        private void buttonDelReg_Click(object sender, EventArgs e)
        {
            // The deletion always targets the local user base path from Program, not a
            // user-defined save path.
            string basedir = Program.GetLocalUserBasePath();
            DeleteConfigForUninstall(basedir);
        }

        /// <summary>
        /// Rebuilds the current group's file cache and shows it in a modal PictFileList. use_timer
        /// and limitsec are passed to Cache_Setup, and the dialog gets the wall parameters stamped
        /// with the current time. When the current list is null, nothing is shown.
        /// </summary>
        private void ShowCurrentWPFileCache(bool use_timer, int limitsec)
        {
            string grpname = mConfig.getCurrentWpGrpName();
            WPGroups.WPList wpl = mConfig.getCurrentWpList();
            if (wpl != null)
            {
                // Holiday data is refreshed under Program.syncChangeWP, the lock this code shares
                // with wallpaper changes, so both never update it at the same time.
                lock (Program.syncChangeWP)
                {
                    mConfig.SetupHolydaysIfChanged();
                }
                // Expired cache entries are dropped before Cache_Setup, so the file list comes
                // from an up-to-date scan.
                wpl.Cache_ClearWhenTimeOver();
                wpl.Cache_Setup(mWPFileExt, mConfig.GetWPFindMaxDepth(), use_timer, limitsec);
                PictFileList dlg;
                dlg = new PictFileList();
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.SetExtChecker(mWPFileExt);
                dlg.SetGrpName(grpname);
                WallParams p;
                p = mConfig.GetWallParams();
                p.SetNowDateTime(DateTime.Now);
                dlg.SetWallParams(p);
                for (int i = 0; i < wpl.Cache_NumFiles(); i++)
                {
                    dlg.AddFileName(wpl.Cache_GetFileName(i));
                }
                // mPictFileList refers to the dialog only while it is open, letting other form
                // code reach it during ShowDialog; it is reset to null once the dialog closes.
                mPictFileList = dlg;
                dlg.ShowDialog(this);
                mPictFileList = null;
            }
        }

        private void pictFileListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu command builds the cache with the timer on and a 30 second limit.
            ShowCurrentWPFileCache(true, 30);
        }

        private void addFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            doAddWPFile();
        }

        private void addFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            doAddWPFolder();
        }

        /// <summary>
        /// Keeps the progress log window in step with this form: minimized together, restored
        /// together. The first restore while mProgressLog_IsFirstMinimized is set also moves the
        /// log to this form's top-left corner, once.
        /// </summary>
        private void CheckProgressLogForm()
        {
            if (mProgressLog != null)
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    mProgressLog.SetWindowState(FormWindowState.Minimized);
                }
                else
                {
                    // Restore
                    mProgressLog.SetWindowState(FormWindowState.Normal);
                    if (mProgressLog_IsFirstMinimized)
                    {
                        mProgressLog.SetPos(this.Left, this.Top);
                        mProgressLog_IsFirstMinimized = false;
                    }
                }
            }
        }

        private void checkBoxChgBmpInEffect_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox is stored as an int: 1 when checked, 0 when not.
            mConfig.ExtMethod_ChgBmpInEffect = checkBoxChgBmpInEffect.Checked ? 1 : 0;
        }

        private void logTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string text = MsgBoxLog.GetLogText();
            if (text == null)
            {
                // A null log is shown as an empty text rather than passed to the form.
                text = "";
            }
            LogTextForm f;
            f = new LogTextForm();
            f.StartPosition = FormStartPosition.CenterParent;
            f.SetText(text);
            f.ShowDialog(this);
        }

        private void usageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Help is looked for at document/index.html under the application's startup folder.
            string path = System.IO.Path.Combine(Application.StartupPath, "document", "index.html");
            if (File.Exists(path))
            {
                // On Unix the path is handed to xdg-open in quotes so paths with spaces stay one
                // argument.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // Mono の ShellExecute は文書を開けないので xdg-open に渡す
                    System.Diagnostics.Process.Start("xdg-open", "\"" + path + "\"");
                    return;
                }
                System.Diagnostics.Process.Start(path);
                return;
            }
            // A missing help file gives a message box instead of an error.
            MsgBoxOkCancel.Show(this,
                    Properties.Resources.aboutNotExistHelp, 
                    Properties.Resources.aboutNotExistHelpCaption,
                    true);
        }

        /// <summary>
        /// Moves each selected group up one place. SelectedIndices is read in ascending order and
        /// the list box is only rebuilt by ResetListBoxWpGrp after the loop, so the upper item
        /// moves first; with 2 and 3 selected, 2 moves to 1 and then 3 moves to 2. A selection at
        /// index 0 passes -1 as the target to MoveGroupName.
        /// </summary>
        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i;
            for (i = 0; i < listBoxWpGrp.SelectedIndices.Count; i++)
            {
                int srcindex = listBoxWpGrp.SelectedIndices[i];
                mConfig.MoveGroupName(srcindex, srcindex - 1);
            }
            ResetListBoxWpGrp();
        }

        /// <summary>
        /// Walks the selection from the last index down so the lower item moves first; with 3 and 4
        /// selected, 4 moves to 5 and then 3 moves to 4. The last row passes Items.Count as its
        /// target.
        /// </summary>
        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i;
            for (i = listBoxWpGrp.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int srcindex = listBoxWpGrp.SelectedIndices[i];
                mConfig.MoveGroupName(srcindex, srcindex + 1);
            }
            ResetListBoxWpGrp();
        }

        /// <summary>
        /// Sends each selected group to index 0, reading the indices in ascending order from the
        /// list box that is not rebuilt until after the loop.
        /// </summary>
        private void moveTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i;
            for (i = 0; i < listBoxWpGrp.SelectedIndices.Count; i++)
            {
                int srcindex = listBoxWpGrp.SelectedIndices[i];
                mConfig.MoveGroupName(srcindex, 0);
            }
            ResetListBoxWpGrp();
        }

        /// <summary>
        /// Sends each selected group to the last index, Items.Count - 1, working from the highest
        /// selected index down.
        /// </summary>
        private void moveBottomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int i;
            for (i = listBoxWpGrp.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int srcindex = listBoxWpGrp.SelectedIndices[i];
                mConfig.MoveGroupName(srcindex, listBoxWpGrp.Items.Count - 1);
            }
            ResetListBoxWpGrp();
        }

        private void checkBoxStopBusy_CheckedChanged(object sender, EventArgs e)
        {
            mConfig.StopBusyFlg = checkBoxStopBusy.Checked;
        }

        private void textBoxStopBusy_TextChanged(object sender, EventArgs e)
        {
            // The text goes through onlyDigit with mode 1 before parsing as a double.
            string s = textBoxStopBusy.Text;
            s = onlyDigit(s, 1);
            bool is_err = false;
            double v;
            try
            {
                v = double.Parse(s);
                // Only values from 0 to 100 inclusive are stored.
                if (v >= 0.0 && v <= 100.0)
                {
                    mConfig.StopBusyValue = v;
                }
                else
                {
                    is_err = true;
                }
            }
            catch (FormatException)
            {
                is_err = true;
            }
            if (is_err)
            {
                // Out-of-range or unparsable input puts the last stored value back in the box; for
                // example "150" with a stored 50 shows "50" again.
                s = mConfig.StopBusyValue.ToString();
            }
            // The caret position is saved and restored around the Text update so typing continues
            // where it was.
            int start = textBoxStopBusy.SelectionStart;
            textBoxStopBusy.Text = s;
            textBoxStopBusy.SelectionStart = start;
        }

        /// <summary>
        /// Opens the holiday settings with the current use-file flag, the current holiday file name
        /// and the two existence flags from GetCurrentHolydayFileName. On OK the flag is stored,
        /// and a non-null result file is passed to SetNewHolydayFileToLocalUserPath.
        /// </summary>
        private void buttonCalDef_Click(object sender, EventArgs e)
        {
            HolidayDlg d;
            d = new HolidayDlg();
            d.StartPosition = FormStartPosition.CenterParent;
            d.IsUseFile = mConfig.IsUseHolydayFile;
            bool is_exist, is_already_exist;
            string cur_holyday_file = mConfig.GetCurrentHolydayFileName(out is_already_exist, out is_exist);
            d.CurrentHolydayFile = cur_holyday_file;
            d.ExistLocalUserHolydayFile = is_exist;
            d.AlreadyExistHolydayFile = is_already_exist;
            if (d.ShowDialog(this) == DialogResult.OK)
            {
                mConfig.IsUseHolydayFile = d.IsUseFile;
                string res = d.ResultHolydayFile;
                if (res != null)
                {
                    mConfig.SetNewHolydayFileToLocalUserPath(res);
                }
            }
        }

        /// <summary>
        /// Changes where the configuration is saved. With a user-defined path chosen, that path is
        /// the target; otherwise the target comes from Config_CalcConfigBasePath. Data files are
        /// copied to a new target before the setting is saved.
        /// </summary>
        private void buttonSavePath_Click(object sender, EventArgs e)
        {
            SavePathDlg f = new SavePathDlg();
            f.StartPosition = FormStartPosition.CenterParent;
            f.UserDefinePath = Program.Config_UserDefinePath();
            f.UseUserDefinePath = Program.Config_UseUserDefinePath();
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                bool is_userpath = f.UseUserDefinePath;
                string path = f.UserDefinePath;
                Console.WriteLine("New UserPath = {0}", path);
                Console.WriteLine("Use UserPath = {0}", is_userpath);
                string newpath;
                if (is_userpath)
                {
                    newpath = path;
                }
                else
                {
                    newpath = Program.Config_CalcConfigBasePath(path, is_userpath);
                }
                if (newpath != null && newpath != "")
                {
                    // これが無いと、無限ループしちゃう場合がある。
                    string curpath;
                    curpath = Program.GetConfigBasePath();
                    if (newpath != curpath)
                    {
                        // A negative copy result, from a cancelled overwrite prompt or a failed
                        // copy, returns without saving the new path setting.
                        if (Copy_ConfigDatas(curpath, newpath) < 0)
                        {
                            return;
                        }
                    }
                    Program.Config_SetUserDefinePath(path, is_userpath);
                }
                else
                {
                    // With an empty target, the setting is still saved when the user path is
                    // turned off, and nothing is saved when it is on.
                    if (! is_userpath)
                    {
                        Program.Config_SetUserDefinePath(path, is_userpath);
                    }
                }
            }
        }

        /// <summary>
        /// Decides which files go to a new configuration folder: only names ending in .bmp, .txt or
        /// .xml in any letter case, for example "A.XML". The file named by
        /// Program.GetConfig0FileName() and names with no extension are never copied.
        /// </summary>
        private bool Copy_IsCopy(string filename)
        {
            if (Program.GetConfig0FileName() == filename)
            {
                return false;
            }
            string ext = Path.GetExtension(filename);
            if (ext == null || ext == "")
            {
                return false;
            }
            string extl = ext.ToLower();
            if (extl == ".bmp" || extl == ".txt" || extl == ".xml")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks whether to overwrite an existing file and returns one of the Overwrite_One or
        /// Overwrite_Cancel codes. While overwrite_all is still Overwrite_All_Init, one question
        /// naming the folder covers all files: Yes or No is written back into overwrite_all for
        /// later files. In any other state only the named file is asked about. An OK result counts
        /// as Yes, and any result that is not Yes, No, Cancel or OK counts as No.
        /// </summary>
        private int Copy_OverWrite(string fname, ref int overwrite_all)
        {
            string msg;
            string cap;
            DialogResult ret;
            if (overwrite_all == Overwrite_All_Init)
            {
                msg = "ファイルがすでに存在します。それらを上書きしますか？" + Environment.NewLine;
                msg += Path.GetDirectoryName(fname);
                cap = "上書き確認";
                ret = MsgBox.Show(this, msg, cap, MessageBoxButtons.YesNoCancel);
                if (ret == DialogResult.Yes)
                {
                    overwrite_all = Overwrite_All_Yes;
                    return Overwrite_One_Yes;
                }
                if (ret == DialogResult.No)
                {
                    overwrite_all = Overwrite_All_No;
                    return Overwrite_One_No;
                }
                if (ret == DialogResult.Cancel)
                {
                    return Overwrite_Cancel;
                }
                if (ret == DialogResult.OK)
                {
                    return Overwrite_One_Yes;
                }
                return Overwrite_One_No;
            }
            msg = String.Format("ファイル{0}がすでに存在します。上書きしますか？", fname);
            cap = "上書き確認";
            ret = MsgBox.Show(this, msg, cap, MessageBoxButtons.YesNoCancel);
            if (ret == DialogResult.Yes)
            {
                return Overwrite_One_Yes;
            }
            if (ret == DialogResult.No)
            {
                return Overwrite_One_No;
            }
            if (ret == DialogResult.Cancel)
            {
                return Overwrite_Cancel;
            }
            if (ret == DialogResult.OK)
            {
                return Overwrite_One_Yes;
            }
            return Overwrite_One_No;
        }

        /// <summary>
        /// Copies the configuration files chosen by Copy_IsCopy from curpath into newpath and
        /// returns how many were copied. It returns -1 for null or empty paths or a path containing
        /// "*.*", and 0 when both paths match. Only files directly in curpath are copied, not
        /// subfolders. For example, a.bmp, b.xml and c.log in an empty target give 2.
        /// </summary>
        private int Copy_ConfigDatas(string curpath, string newpath)
        {
            if (curpath == null || curpath == "")
            {
                return -1;
            }
            if (newpath == null || newpath == "")
            {
                return -1;
            }
            if (curpath == newpath)
            {
                return 0;
            }
            if (curpath.Contains("*.*") || newpath.Contains("*.*"))
            {
                return -1;
            }
            // The target folder is created if needed; errors from this call or from
            // Directory.GetFiles are not caught here.
            Directory.CreateDirectory(newpath);
            string[] fs = Directory.GetFiles(curpath);
            int copy_num = 0;
            int overwrite = Overwrite_All_Init;
            foreach (string f in fs)
            {
                string fname = Path.GetFileName(f);
                if (Copy_IsCopy(fname))
                {
                    string fname2;
                    fname2 = Path.Combine(newpath, fname);
                    if (File.Exists(fname2))
                    {
                        // After an answer of No for all files, existing files are skipped without
                        // asking again; after Yes for all they are overwritten without asking.
                        if (overwrite == Overwrite_All_No)
                        {
                            continue;
                        }
                        if (overwrite != Overwrite_All_Yes)
                        {
                            int overwrite_ret;
                            overwrite_ret = Copy_OverWrite(fname2, ref overwrite);
                            if (overwrite_ret == Overwrite_One_No)
                            {
                                // No
                                continue;
                            }
                            else if (overwrite_ret < 0)
                            {
                                // Cancel
                                return overwrite_ret;
                            }
                        }
                    }
                    try
                    {
                        File.Copy(f, fname2, true);
                        copy_num++;
                    }
                    catch (Exception)
                    {
                        // Any copy error ends the whole operation with -1, leaving earlier copies
                        // in place.
                        return -1;
                    }
                }
            }
            return copy_num;
        }

        /// <summary>
        /// Completes a reorder drag within listBoxWpGrp. Only a WpGrpDragItem whose source is this
        /// same list box is handled. A drop on an item moves the dragged group to that index; a
        /// drop below the last item, where IndexFromPoint gives a negative index, moves it to the
        /// end. The moved row is selected after ResetListBoxWpGrp rebuilds the list.
        /// </summary>
        private void listBoxWpGrp_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(WpGrpDragItem)))
            {
                // ドロップ先の ListBox
                WpGrpDragItem di = (WpGrpDragItem)e.Data.GetData(typeof(WpGrpDragItem));
                if (di != null)
                {
                    e.Effect = DragDropEffects.Copy;
                    ListBox lbox = (ListBox)sender;
                    if (di.mSrcList != null && di.mSrcList == lbox)
                    {
                        if (lbox == this.listBoxWpGrp)
                        {
                            Point p = lbox.PointToClient(new Point(e.X, e.Y));
                            int i = lbox.IndexFromPoint(p.X, p.Y);
                            if (i >= 0)
                            {
                                int srcindex = di.mIndex;
                                mConfig.MoveGroupName(srcindex, i);
                                ResetListBoxWpGrp();

                                this.listBoxWpGrp.SelectedIndex = i;
                            }
                            else
                            {
                                int srcindex = di.mIndex;
                                mConfig.MoveGroupName(srcindex, listBoxWpGrp.Items.Count - 1);
                                ResetListBoxWpGrp();

                                this.listBoxWpGrp.SelectedIndex = this.listBoxWpGrp.Items.Count - 1;
                            }
                        }
                    }
                }
            }
        }

        private void listBoxWpGrp_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(WpGrpDragItem)))
            {
                // Only group drag items are accepted, shown with the Move cursor; any other data
                // is refused.
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Auto-scrolls the list box while an item is dragged near its top or bottom edge. Within 3
        /// pixels of an edge it scrolls a page, and within 16 pixels a line. For a list 200 pixels
        /// high, Y = 190 scrolls one line down and Y = 198 scrolls a page down. This repeats with
        /// each DragOver event, so scrolling continues while the pointer stays near the edge.
        /// </summary>
        private void listBoxWpGrp_DragOver(object sender, DragEventArgs e)
        {
            ListBox listbox = this.listBoxWpGrp;
            Point cp = listbox.PointToClient(new Point(e.X, e.Y));
            double scrollTop = 3;   // スクロールを始める高さ 
            double scrollSlow = 16; // ゆっくりスクロールする高さ 
            // つかんだマウスがListBoxの上部であれば 
            if (cp.Y < scrollSlow)
            {
                // 上に 
                if (cp.Y < scrollTop)
                {
                    // 早く対処 
                    SendMessage(listbox.Handle, WM_VSCROLL, SB_PAGEUP, 0);
                }
                else
                {
                    // ゆっくり対処 
                    SendMessage(listbox.Handle, WM_VSCROLL, SB_LINEUP, 0);
                }
            }
            // つかんだマウスがListBoxの下部であれば 
            else if (cp.Y > listbox.Height - scrollSlow)
            {
                // 下に 
                if (cp.Y >= listbox.Height - scrollTop)
                {
                    // 早く対処 
                    SendMessage(listbox.Handle, WM_VSCROLL, SB_PAGEDOWN, 0);
                }
                else
                {
                    // ゆっくり対処 
                    SendMessage(listbox.Handle, WM_VSCROLL, SB_LINEDOWN, 0);
                }
            }
        }

        private void listBoxWpGrp_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Pressing the right mouse button during a drag cancels it.
            if (CheckKeyState(e.KeyState, KeyState.RButton))
            {
                e.Action = DragAction.Cancel;
            }
        }

        private void listBoxWpGrp_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Only a left press records a start point; other buttons clear it, so only the
                // left button can start a drag.
                this.wpgrpMousePos = new Point(e.X, e.Y);
            }
            else
            {
                this.wpgrpMousePos = Point.Empty;
            }
        }

        private void listBoxWpGrp_MouseUp(object sender, MouseEventArgs e)
        {
            this.wpgrpMousePos = Point.Empty;
        }

        /// <summary>
        /// Starts dragging a group once the pointer leaves a SystemInformation.DragSize rectangle
        /// centred on the press point. With a 4 by 4 drag size and a press at (10,10) the rectangle
        /// covers x 8 to 11, so moving to x = 12 starts the drag. The item under the press point is
        /// packed into a WpGrpDragItem with its text and index.
        /// </summary>
        private void listBoxWpGrp_MouseMove(object sender, MouseEventArgs e)
        {

            if (this.wpgrpMousePos != Point.Empty)
            {
                Rectangle dragX = new Rectangle(
                    this.wpgrpMousePos.X - SystemInformation.DragSize.Width / 2,
                    this.wpgrpMousePos.Y - SystemInformation.DragSize.Height / 2,
                    SystemInformation.DragSize.Width,
                    SystemInformation.DragSize.Height
                    );
                if (!dragX.Contains(e.X, e.Y))
                {
                    ListBox lbox = (ListBox)sender;
                    int i = lbox.IndexFromPoint(this.wpgrpMousePos);
                    if (i >= 0)
                    {
                        // Items in this list box are strings, so the cast gets the group name.
                        string text = (string)lbox.Items[i];
                        WpGrpDragItem di = new WpGrpDragItem();
                        di.mSrcList = this.listBoxWpGrp;
                        di.mData = text;
                        di.mIndex = i;
                        lbox.DoDragDrop
                            (
                                di,
                                DragDropEffects.Copy |
                                DragDropEffects.Move |
                                DragDropEffects.Link |
                                DragDropEffects.Scroll
                            );
                        // DoDragDrop returns only when the drag ends; clearing the start point
                        // afterwards stops the next mouse move from starting another drag.
                        this.wpgrpMousePos = Point.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Owner-draws each wallpaper list entry using listBoxWpItem_DispString. Cut entries get
        /// both colours XORed with fixed masks, copied entries get a smaller change, and other
        /// entries are drawn normally. The masks leave the alpha byte alone. A negative index means
        /// there is no item to draw, so only the background is painted.
        /// </summary>
        private void listBoxWp_DrawItem(object sender, DrawItemEventArgs e)
        {
            // 描画するアイテムのインデックスが0以上ならば、
            // リストに項目がある。
            // つまり、カーソルが項目上にもある。
            if (e.Index >= 0)
            {
                listBoxWpItem item;
                item = (listBoxWpItem) listBoxWp.Items[e.Index];

                String itemName;
                itemName = listBoxWpItem_DispString(item);
                if (item.State == listBoxWpItem.STATE_CUT)
                {
                    // 反転色
                    int bgcolor;
                    int fgcolor;
                    bgcolor = e.BackColor.ToArgb();
                    fgcolor = e.ForeColor.ToArgb();
                    // For a cut entry, a white background (0xFFFFFFFF) becomes 0xFFCAAAAA, and
                    // black text (0xFF000000) becomes 0xFF770000, a dark red.
                    bgcolor = bgcolor ^ 0x355555;
                    fgcolor = fgcolor ^ 0x770000;
                    Color colorbg, colorfg;
                    colorbg = Color.FromArgb(bgcolor);
                    colorfg = Color.FromArgb(fgcolor);
                    using (SolidBrush bgbrush = new SolidBrush(colorbg), fgbrush = new SolidBrush(colorfg))
                    {
                        e.Graphics.FillRectangle(bgbrush, e.Bounds);
                        e.Graphics.DrawString(itemName, e.Font, fgbrush, e.Bounds);
                    }
                    return;
                }
                if (item.State == listBoxWpItem.STATE_COPY)
                {
                    // 反転色 50%
                    int bgcolor;
                    int fgcolor;
                    bgcolor = e.BackColor.ToArgb();
                    fgcolor = e.ForeColor.ToArgb();
                    // XOR with 0x7F changes only the low seven bits of blue; white becomes
                    // 0xFFFFFF80, a light yellow.
                    int xor = 0x7F;
                    bgcolor = bgcolor ^ xor;
                    fgcolor = fgcolor ^ xor;
                    Color colorbg, colorfg;
                    colorbg = Color.FromArgb(bgcolor);
                    colorfg = Color.FromArgb(fgcolor);
                    using (SolidBrush bgbrush = new SolidBrush(colorbg), fgbrush = new SolidBrush(colorfg))
                    {
                        e.Graphics.FillRectangle(bgbrush, e.Bounds);
                        e.Graphics.DrawString(itemName, e.Font, fgbrush, e.Bounds);
                    }
                    return;
                }
                // Normal entries use the item's own background and text colours; all brushes are
                // released by the using blocks.
                using (SolidBrush bgbrush = new SolidBrush(e.BackColor), fgbrush = new SolidBrush(e.ForeColor))
                {
                    // 背景部分を描画する
                    e.Graphics.FillRectangle(bgbrush, e.Bounds);
                    // 項目を描画する
                    e.Graphics.DrawString(itemName, e.Font, fgbrush, e.Bounds);
                }
            }
            else
            {
                // ListBoxから出た場合、
                // 背景色を変える必要がないなら、
                // 以下のように、背景を現在の色で描画する
                e.DrawBackground();
            }
        }

        private void checkBoxDrawWorkingArea_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is written onto the WallParams object returned by mConfig.GetWallParams().
            mConfig.GetWallParams().DrawToWorkingArea = checkBoxDrawWorkingArea.Checked;
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer's components container when called with disposing true, then lets
        /// the base Form release the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
