/*
 * Handles the settings side of the main wallpaper form. It loads the saved settings and copies
 * them into the tab controls, checks and commits the timer text box, and saves only the parts
 * whose edited flags are set when the form closes. It runs a wallpaper change under a shared busy
 * flag and a lock, either directly or on a worker thread shown through a modal progress dialog. It
 * also edits the current wallpaper list: drag and drop, delete, select all, and copy, cut and
 * paste that mark items in place. A horizontal extent helper sizes the list scroll bars to the
 * widest text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace IxsaNix
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Drag and Drop
        /// </summary>
        private void listBoxWp_DragDrop(object sender, DragEventArgs e)
        {
            // Takes names either from an Explorer file drop or from dropped text split into one
            // name per line, empty lines removed. Each name must exist; directories are always
            // accepted, while files are accepted only when mWPFileExt approves their extension. A
            // name that throws during the checks is skipped without stopping the rest.
            string[] strs = null;

            // ファイル名の取得
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // えくすぷろーらから
                strs = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            }
            else if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // A single line of text is still treated as a candidate path, even if it does not
                // look like one; the existence check below filters it.
                string strdata = (string)e.Data.GetData(DataFormats.Text);
                if (strdata != null)
                {
                    // １行だけの場合、ファイル名のように格好していなくても入る
                    strs = strdata.Split(
                            new string[] { Environment.NewLine, "\r\n", "\n\r", "\n", "\r" },
                            StringSplitOptions.RemoveEmptyEntries);
                }
            }
            if (strs != null)
            {
                // With no current wallpaper list, nothing is added and the drop is ignored.
                WPGroups.WPList wplist = mConfig.getCurrentWpList();
                if (wplist != null)
                {
                    listBoxWp.BeginUpdate();

                    // Remembers the first new row so that only the appended entries are measured
                    // for the horizontal scroll bar afterwards.
                    int startindex = listBoxWp.Items.Count;
                    int cnt = 0;
                    foreach (string s in strs)
                    {
                        bool addok = false;
                        try
                        {
                            // File.GetAttributes would throw on a missing path, so existence is
                            // checked first; either kind of entry passes this gate.
                            if (File.Exists(s) || Directory.Exists(s))
                            {
                                if ((File.GetAttributes(s) & FileAttributes.Directory)
                                  == FileAttributes.Directory)
                                {
                                    addok = true;
                                }
                                else
                                {
                                    String ext = Path.GetExtension(s);
                                    if (mWPFileExt.checkFileExt(ext))
                                    {
                                        addok = true;
                                    }
                                }
                            }
                            if (addok)
                            {
                                // The name is added both to the stored list and to the visible
                                // list box, keeping the two in the same order so row indices match
                                // list positions.
                                wplist.Add(s);
                                listBoxWp_Add(s);
                                cnt++;
                            }
                        }
                        catch (Exception) { }
                    }
                    // Measures rows from startindex to the new end; for example 3 old rows plus 2
                    // dropped ones measures rows 3 and 4 only.
                    listBoxWp_DisplayHScroll(startindex, listBoxWp.Items.Count);
                    listBoxWp.EndUpdate();
                    if (cnt > 0)
                    {
                        // The file cache is dropped only when something was actually added, so a
                        // drop of rejected names keeps the existing cache.
                        wplist.Cache_Clear();
                    }
                }
            }
        }


        /// <summary>
        /// コンフィグ　ベースパスのname取得
        /// </summary>
        /// <returns></returns>
        private string GetConfigBasePath()
        {
            // The main settings file and the wallpaper list files share this same base directory.
            return Program.GetConfigBasePath();
        }


        /// <summary>
        /// コンフィグファイル名を取得
        /// </summary>
        /// <returns></returns>
        private string GetConfig1FileName()
        {
            return "config1.xml";
        }

        /// <summary>
        /// コンフィグファイルフルパス取得
        /// </summary>
        private string GetConfigFName()
        {
            // For example, a base path of C:\cfg gives C:\cfg\config1.xml.
            return Path.Combine(GetConfigBasePath(), GetConfig1FileName());
        }

        /// <summary>
        /// wklist　ベースパス
        /// </summary>
        private string GetConfigWpListBasePath()
        {
            return Program.GetConfigBasePath();
        }

        /// <summary>
        /// wklist　ベースネーム
        /// </summary>
        private string GetConfigWpLisBaseName()
        {
            return "wplist";
        }

        /// <summary>
        /// wklist　フルパス
        /// </summary>
        private string getConfigWpListPathName()
        {
          // Gives the path prefix used both for the wallpaper list and for its index state, passed
          // unchanged to the load and save calls for both.
          return Path.Combine(GetConfigWpListBasePath(),GetConfigWpLisBaseName());
        }

        private void setupWeekComboBox(ComboBox combo, int index, string[] grpnames)
        {
            // The saved group name for this weekday slot, read before the items are replaced so it
            // can be selected again afterwards.
            string selname = mConfig.WeekGrpname(index);

            combo.BeginUpdate();
            // Clearing the items also clears the selection, so if the saved name is null or no
            // longer in grpnames, the combo ends with nothing selected.
            combo.Items.Clear();
            combo.Items.AddRange(grpnames);
            combo.EndUpdate();
            if (selname != null)
            {
                for (int i = 0; i < combo.Items.Count; i++)
                {

                    // Exact, case-sensitive string match; the first matching group wins.
                    if ((string)combo.Items[i] == selname)
                    {
                        combo.SelectedIndex = i;
                        break;
                    }
                }
            }
        }
        private void setupTmGrpComboBox(ComboBox combo, int index, string[] grpnames)
        {
            // For a slot with no time-group entry, the combo is left untouched, and that includes
            // its old items.
            Config.TmGrpElm tmpgrp = mConfig.TmGrp(index);
            if (tmpgrp == null) { return; }
            string selname = tmpgrp.Grpname;

            combo.BeginUpdate();
            combo.Items.Clear();
            combo.Items.AddRange(grpnames);
            combo.EndUpdate();
            if (selname != null)
            {
                for (int i = 0; i < combo.Items.Count; i++)
                {

                    if ((string)combo.Items[i] == selname)
                    {
                        combo.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Shows whether time-group slot index is enabled; a missing slot leaves the check box as
        /// it was.
        /// </summary>
        private void setupTmGrpCheckBox(CheckBox checkbox, int index)
        {
            Config.TmGrpElm tmpgrp = mConfig.TmGrp(index);
            if (tmpgrp == null) { return; }
            
            checkbox.Checked = tmpgrp.UseFlg;
        }

        /// <summary>
        /// Copies the slot's time string unchanged into the box; a missing slot leaves the text as
        /// it was.
        /// </summary>
        private void setupTmGrpTextBox(TextBox textbox, int index)
        {
            Config.TmGrpElm tmpgrp = mConfig.TmGrp(index);
            if (tmpgrp == null) { return; }

            textbox.Text = tmpgrp.TimeStr;
        }

        /// <summary>
        /// まだ残っているかもしれない SEL1,1-1 〜 1-7,HOLY グループ名を置換
        /// </summary>
        /// <param name="name"></param>
        public void clearGrpNameCombBoxes(string name)
        {
            // Passes the removed group name to the SEL1, time-group and weekday settings so each
            // can drop its reference to it.
            mConfig.clearSel1Grpname(name);
            mConfig.clearTmGrpGrpname(name);
            mConfig.clearWeekGrpname(name);
        }

        /// <summary>
        /// GrpName　ComboBox 更新
        /// </summary>
        public void setupGrpNameCombBoxes()
        {
            // One snapshot of the group names fills every combo, so all of them offer the same
            // choices in the same order.
            string[] grps = mConfig.GetWpGrpNames();

            comboBoxSel1.BeginUpdate();
            comboBoxSel1.Items.Clear();
            comboBoxSel1.Items.AddRange(grps);
            comboBoxSel1.EndUpdate();
            if (mConfig.Sel1Grpname != null)
            {
                for (int i = 0; i < comboBoxSel1.Items.Count; i++)
                {
                    
                    // Reselects the stored SEL1 group by exact name; if it is gone, the combo
                    // stays unselected.
                    if ((string)comboBoxSel1.Items[i] == mConfig.Sel1Grpname)
                    {
                        comboBoxSel1.SelectedIndex = i;
                        break;
                    }
                }
            }

            // Indices 0 to 6 are the seven weekday combos and index 7 is the holiday combo, each
            // reselecting its own stored group.
            setupWeekComboBox(comboBoxWk1, 0, grps);
            setupWeekComboBox(comboBoxWk2, 1, grps);
            setupWeekComboBox(comboBoxWk3, 2, grps);
            setupWeekComboBox(comboBoxWk4, 3, grps);
            setupWeekComboBox(comboBoxWk5, 4, grps);
            setupWeekComboBox(comboBoxWk6, 5, grps);
            setupWeekComboBox(comboBoxWk7, 6, grps);
            setupWeekComboBox(comboBoxWkHoly, 7, grps);

            // The ten time-group combos map to slots 0 to 9 in order.
            setupTmGrpComboBox(comboBoxTm1, 0, grps);
            setupTmGrpComboBox(comboBoxTm2, 1, grps);
            setupTmGrpComboBox(comboBoxTm3, 2, grps);
            setupTmGrpComboBox(comboBoxTm4, 3, grps);
            setupTmGrpComboBox(comboBoxTm5, 4, grps);
            setupTmGrpComboBox(comboBoxTm6, 5, grps);
            setupTmGrpComboBox(comboBoxTm7, 6, grps);
            setupTmGrpComboBox(comboBoxTm8, 7, grps);
            setupTmGrpComboBox(comboBoxTm9, 8, grps);
            setupTmGrpComboBox(comboBoxTm10, 9, grps);


        }

        /// <summary>
        /// 設定読み出し
        /// </summary>
        private void LoadConfig()
        {
            // Reads the timer settings from config1.xml first, then the wallpaper list and its
            // index state, both from the same wplist path prefix.
            mConfig.LoadConfigTimer(GetConfigFName());
            mConfig.LoadConfigWpList(getConfigWpListPathName());
            mConfig.LoadConfigWpListIndexState(getConfigWpListPathName());

        }

        /// <summary>
        /// grouplist の更新のため呼び出し
        /// </summary>
        private void ResetListBoxWpGrp()
        {
            // Rebuilds the group list and selects the current group. If several entries carry the
            // same name, the last one is selected. If no entry matches, or there are no names,
            // SelectedIndex is set to -1.
            string[] strs = mConfig.GetWpGrpNames();
            int selindex = -1;
            string name = mConfig.getCurrentWpGrpName();

            // With a null name array the old rows stay, but the selection is still cleared below.
            if (strs != null)
            {
                listBoxWpGrp.BeginUpdate();
                listBoxWpGrp.Items.Clear();

                for (int i = 0; i < strs.Length; i++)
                {
                  listBoxWpGrp.Items.Add(strs[i]);
                  if (strs[i] == name)
                  {
                    selindex = i;
                  }
                }
                listBoxWpGrp.EndUpdate();
            }
            listBoxWpGrp.SelectedIndex = selindex;
        }

        // 設定を読み出した後
        private void SetupAfterConfig()
        {
            // The default extensions are set up before mConfig.SetupAfterConfig and before any
            // control reads the extension state, such as the movie check box further down.
            WPFileNameExt.AfterLoadDefaultExts();

            mConfig.SetupAfterConfig();

            checkBoxTimer.Checked = mConfig.TimerFlg;
            textBoxTimer.Text = mConfig.TimerPeriodStr;

            comboBoxSelwp_updateFromConfig();
            comboBoxWpOrder_updateFromConfig();
            comboBoxInterpolate_updateFromConfig();
            checkBoxMinimizeStart.Checked = mConfig.MinimizeStart;
            checkChgWhenStart.Checked = mConfig.ChgWhenStart;

            // wplist
            {
                // Same rebuild as ResetListBoxWpGrp: the last row matching the current group name
                // is selected, otherwise -1.
                string[] strs = mConfig.GetWpGrpNames();
                int selindex = -1;
                string name = mConfig.getCurrentWpGrpName();

                if (strs != null)
                {
                    listBoxWpGrp.BeginUpdate();
                    listBoxWpGrp.Items.Clear();

                    for (int i = 0; i < strs.Length; i++)
                    {
                        listBoxWpGrp.Items.Add(strs[i]);
                        if (strs[i] == name)
                        {
                            selindex = i;
                        }
                    }
                    listBoxWpGrp.EndUpdate();
                }
                listBoxWpGrp.SelectedIndex = selindex;
            }

            // グループＮａｍｅ
            setupGrpNameCombBoxes();

            // Check boxes and text boxes for the ten time-group slots use the same 0 to 9 order as
            // the time-group combos.
            setupTmGrpCheckBox(checkBoxTm1, 0);
            setupTmGrpCheckBox(checkBoxTm2, 1);
            setupTmGrpCheckBox(checkBoxTm3, 2);
            setupTmGrpCheckBox(checkBoxTm4, 3);
            setupTmGrpCheckBox(checkBoxTm5, 4);
            setupTmGrpCheckBox(checkBoxTm6, 5);
            setupTmGrpCheckBox(checkBoxTm7, 6);
            setupTmGrpCheckBox(checkBoxTm8, 7);
            setupTmGrpCheckBox(checkBoxTm9, 8);
            setupTmGrpCheckBox(checkBoxTm10, 9);

            setupTmGrpTextBox(textBoxTm1, 0);
            setupTmGrpTextBox(textBoxTm2, 1);
            setupTmGrpTextBox(textBoxTm3, 2);
            setupTmGrpTextBox(textBoxTm4, 3);
            setupTmGrpTextBox(textBoxTm5, 4);
            setupTmGrpTextBox(textBoxTm6, 5);
            setupTmGrpTextBox(textBoxTm7, 6);
            setupTmGrpTextBox(textBoxTm8, 7);
            setupTmGrpTextBox(textBoxTm9, 8);
            setupTmGrpTextBox(textBoxTm10, 9);

            // ファイル検索
            checkBoxFindSubDir.Checked = mConfig.FlgFindSubDirectory;
            // The maximum search depth is shown as plain decimal text.
            textBoxFindMaxDepth.Text = mConfig.WPFindMaxDepth.ToString();

            // 壁紙（拡張） エフェクトUI
            checkBoxExtMovie.Checked =  WPFileNameExt.UseMovie;

            // Redraws the group list after the group combos and lists are filled.
            RedrawWpGrpList();

            checkBoxCal.Checked = mConfig.ShowCalenderFlg;

            Font calfont = mConfig.GetWallParams().BaseFont;
            // The calendar font is shown as text, and each colour is shown as the background of
            // its own panel.
            textBoxCalFont.Text = Font_ToDispString(calfont);
            panelCalFontCol.BackColor = mConfig.GetWallParams().ColorDay;
            panelCalShadow.BackColor  = mConfig.GetWallParams().ColorShadow;
            panelCalSat.BackColor     = mConfig.GetWallParams().ColorSat;
            panelCalHoly.BackColor    = mConfig.GetWallParams().ColorHolyday;
            panelCalToday.BackColor      = mConfig.GetWallParams().BgColorToday;
            panelCalTodayFrame.BackColor = mConfig.GetWallParams().ColorTodayFrame;
            panelCalOther.BackColor   = mConfig.GetWallParams().ColorOtherday;

            textBoxCalPos.Text = mConfig.GetWallParams().CalendarRect.GetShowString();

            // Version 101 view settings are held as plain fields. Any other version looks each
            // effect up by name, and only that branch sets the round-fade check boxes, so under
            // 101 they keep their previous state.
            if (mConfig.VersionViewParams == 101)
            {
                WPVwPrmsA1 viewparams1 = mConfig.RefWPVwPrmsA1();
                if (viewparams1 != null)
                {
                    // 効果
                    chkBoxViewCenter.Checked = viewparams1.viewcenter;
                    chkBoxViewTile.Checked = viewparams1.viewtile;
                    chkBoxViewFilm.Checked = viewparams1.viewfilm;
                    chkBoxV2Film.Checked = viewparams1.v2film;
                    chkBoxV2Photo.Checked = viewparams1.v2photo;
                    // フィルタ
                    chkBoxEffEmboss.Checked = viewparams1.veffemboss;
                    chkBoxEffSharp.Checked = viewparams1.veffsharp;
                    chkBoxEffSmooth.Checked = viewparams1.veffsmooth;
                    checkBoxEffGray.Checked = viewparams1.veffgray;
                    checkBoxEffSepia.Checked = viewparams1.veffsepia;
                    // 全部同時
                    checkBoxViewRnd.Checked = viewparams1.vallrandom;
                }

            }
            else
            {
                WPViewParams viewparams = mConfig.WPViewParams;
                if (viewparams != null)
                {
                    // 効果
                    chkBoxViewCenter.Checked = viewparams.getEnableFlgOfRun("viewcenter");
                    chkBoxViewTile.Checked = viewparams.getEnableFlgOfRun("viewtile");
                    chkBoxViewFilm.Checked = viewparams.getEnableFlgOfRun("viewfilm");
                    chkBoxViewRoundFade.Checked = viewparams.getEnableFlgOfRun("viewroundFade");
                    chkBoxV2Film.Checked = viewparams.getEnableFlgOfRun("v2film");
                    chkBoxV2Photo.Checked = viewparams.getEnableFlgOfRun("v2photo");
                    chkBoxV2roundFade.Checked = viewparams.getEnableFlgOfRun("v2roundFade");
                    // フィルタ
                    chkBoxEffEmboss.Checked = viewparams.getEnableFlgOfRun("veffemboss");
                    chkBoxEffSharp.Checked = viewparams.getEnableFlgOfRun("veffsharp");
                    chkBoxEffSmooth.Checked = viewparams.getEnableFlgOfRun("veffsmooth");
                    checkBoxEffGray.Checked = viewparams.getEnableFlgOfRun("veffgray");
                    checkBoxEffSepia.Checked = viewparams.getEnableFlgOfRun("veffsepia");
                    // 全部同時
                    checkBoxViewRnd.Checked = viewparams.getEnableFlgOfRun("vallrandom");
                }
            }

            // 切り替え時に前との画像を半透明合成
            checkBoxEffFill.Checked = mConfig.GetWallParams().LastAlphaColorFlg;
            Color wpcolor = mConfig.GetWallParams().LastAlphaColorWP;
            // The panel shows the fill colour fully opaque, while its alpha goes to the text box.
            // For example, ARGB (128, 10, 20, 30) gives a panel of (255, 10, 20, 30) and the text
            // "128".
            panelEffFillCol.BackColor = Color.FromArgb(255, wpcolor.R, wpcolor.G, wpcolor.B);
            textBoxEffFillAlpha.Text = wpcolor.A.ToString();

            // The background type is used directly as the combo index, so it must lie within the
            // combo's item range.
            comboBoxBG.SelectedIndex = mConfig.GetWallParams().WP_BGColorType;
            panelBgCol.BackColor = mConfig.GetWallParams().WP_BGColor;

            {
                // Any positive method value shows as checked; zero or a negative value shows as
                // unchecked.
                checkBoxChgBmpInEffect.Checked = mConfig.ExtMethod_ChgBmpInEffect > 0;
            }

            checkBoxStopBusy.Checked = mConfig.StopBusyFlg;
            textBoxStopBusy.Text = mConfig.StopBusyValue.ToString();

            {
                checkBoxDrawWorkingArea.Checked = mConfig.GetWallParams().DrawToWorkingArea;
            }

            // 設定フラグリセット
            mConfig.ClearConfigEdited();

            if (mConfig.MinimizeStart)
            {
                // BeginInvoke queues the minimise until after the form has been shown.
                this.BeginInvoke((MethodInvoker)delegate { this.WindowState = FormWindowState.Minimized; });   // 表示後に最小化する(Monoでは表示前の最小化が効かない)
            }

            // 起動時に変更フラグが立ってたら、変更する
            // Program での呼び出しではSetupConfig後に、即、DoChangeWPしてしまうのでここに移動
            if (mConfig.ChgWhenStart)
            {
                // Runs one wallpaper change at start-up. A full collection follows only when
                // DoChangeWP returned a positive value, which means it got the busy flag rather
                // than finding a change already running.
                if (DoChangeWP(1) > 0)
                {
                    System.GC.Collect(2);
                }
            }

           //こちらから通信開始するとForm読み込みの途中となり
            //通信を受け取ったら動く起動ハンドラーでハングするため。
            IxsaNix.Remote.ScreenRemoteServer.CallStartListen(this);
        }

        /// <summary>
        /// Config保存
        /// </summary>
        private void SaveConfig()
        {
            // Program.SaveConfig0 is called first and unconditionally. The three groups below are
            // each written only when their own edited flag is set, and each flag is cleared after
            // its save so an unchanged group is not written again.
            Program.SaveConfig0();

            if (mConfig.IsConfigEdited())
            {
              mConfig.SaveConfigTimer(GetConfigFName());
              mConfig.ClearConfigEdited();
            }

            if (mConfig.IsChangedWpGrp())
            {
              // The list and its index state go to the same wplist path prefix; they are tracked
              // by separate flags and can be saved independently.
              mConfig.SaveConfigWpList(getConfigWpListPathName());
              mConfig.ClearWpListEdited();
            }

            if (mConfig.IsChangedWpListIndexState())
            {
              mConfig.SaveConfigWpListIndexState(getConfigWpListPathName());
              mConfig.ClearWpListIndexStateEdited();
            }

        }
        /// <summary>
        /// 数値かチェック
        /// </summary>
        /// <param name="code"></param>
        /// <param name="flg"> 0:bit0 小数可,bit1 マイナス可,bit2 時間形式可 </param>
        /// <returns></returns>
        private bool isDigit(char code, int flg)
        {
            // flg is a bit mask: bit 0 allows '.', bit 1 allows '-', bit 2 allows ':' and ','.
            // Digits are always accepted. For example flg 1 accepts '.' but rejects '-', and flg 4
            // accepts ':' and ','.
            if (code >= '0' && code <= '9')
            {
                return true;
            }
            else if (flg == 0)
            {
                return false;
            }
            else if (code == '.' && (flg & (1 << 0)) == (1 << 0))
            {
                return true;
            }
            else if (code == '-' && (flg & (1 << 1)) == (1 << 1))
            {
                return true;
            }
            else if ((flg & (1 << 2)) == (1 << 2))
            {
                if (code == ':' || code == ',') { return true; }
            }
            return false;
        }

        /// <summary>
        /// 数値以外を取る
        /// </summary>
        /// <param name="str"></param>
        /// <param name="flg"> 0:bit0 小数可,bit1 マイナス可,bit2 時間形式可 </param>
        /// <returns></returns>
        private string onlyDigit(string str, int flg)
        {
            // Unlike isDigit, this also checks position. Only the first '.' is kept, and a '-' is
            // kept only before any digit, dot or separator. With flg 3, "a-1.2.3" traces to
            // "-1.23": 'a' is dropped, '-' is kept because nothing came before it, and the second
            // '.' is dropped.
            List<char> code = new List<char>();
            bool dotflg = false;    // 小数点
            bool digitflg = false;  // 数字
            foreach (char c in str)
            {
                if (c >= '0' && c <= '9')
                {
                    code.Add(c);
                    digitflg = true;
                }
                else if (c == '.' && (flg & (1 << 0)) == (1 << 0))
                {
                    if (!dotflg)
                    {
                        code.Add(c);
                        dotflg = true;
                        digitflg = true;
                    }
                }
                else if (c == '-' && (flg & (1 << 1)) == (1 << 1))
                {
                    // digitflg marks that a number has started; once it is set, a later '-' such
                    // as the one in "1-2" is dropped, giving "12" with flg 2.
                    if (!digitflg)
                    {
                        code.Add(c);
                        digitflg = true;
                    }
                }
                else if ((flg & (1 << 2)) == (1 << 2))
                {
                    // In time format, ':' and ',' are kept however many times they appear.
                    if (c == ':' || c == ',') { code.Add(c); digitflg = true; }
                }
            }
            return new string(code.ToArray());
        }

        #region textBoxTimer ChangeTimer
        /// <summary>
        /// TimerのPeriodの設定
        /// </summary>
        /// <returns></returns>
        private int checkTextBoxTimer()
        {
            // Cleans the text with decimals allowed and writes it back, keeping the caret
            // position. Empty or "0" becomes "1"; for example "12a" becomes "12". It returns 1
            // when the stored period changed and 0 otherwise, and in both cases the pending change
            // flag is cleared.
            int ssel = textBoxTimer.SelectionStart;
            string str = onlyDigit(textBoxTimer.Text, 1);
            // Only the exact text "0" is replaced here; other spellings of zero are kept as
            // cleaned.
            if (str == null || str == "" || str == "0") { str = "1"; }
            textBoxTimer.Text = str;
            textBoxTimer.SelectionStart = ssel;
            textBoxTimer_changeFlg = false;
            if (mConfig.TimerPeriodStr != str)
            {
                mConfig.TimerPeriodStr = str;
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "Change Timer " + str);
                return 1;
            }
            else
            {
                return 0;
            }
        }


        private void textBoxTimer_setChangeFlg()
        {
            // Typing only marks the text as pending. It is committed on Enter, on leaving the box,
            // or when the form closes.
            textBoxTimer_changeFlg = true;
        }

        private void textBoxTimer_updateToConfig()
        {
            if (textBoxTimer_changeFlg)
            {
                checkTextBoxTimer();
            }

        }

        /// <summary>
        /// textbox Timer TextChange
        /// </summary>
        private void textBoxTimer_TextChanged(object sender, EventArgs e)
        {
            textBoxTimer_setChangeFlg();

        }
        /// <summary>
        /// textbox Timer Key Pressed 
        /// </summary>
        private void textBoxTimer_KeyDown(object sender, KeyEventArgs e)
        {
            // Remembers Control or Alt so that KeyPress lets shortcut characters through
            // unfiltered.
            mControlKeyPressed = e.Control | e.Alt;
            if (e.KeyCode == Keys.Return)
            {
                checkTextBoxTimer();
            }
        }

        /// <summary>
        /// textbox Timer Key Pressed 
        /// </summary>
        private void textBoxTimer_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits and control characters up to 0x08, which includes backspace, pass through. A
            // '.' is rejected when the box is empty or already holds one. All other characters are
            // swallowed by setting Handled.
            if (mControlKeyPressed) { return; }
            if (e.KeyChar >= '0' && e.KeyChar <= '9') { return; }
            else if (e.KeyChar == '.')
            {
                if (textBoxTimer.Text.IndexOf(".") >= 0 || textBoxTimer.Text.Length == 0) { e.Handled = true; }
                return;
            }
            else if (e.KeyChar <= 0x08) { return; }
            else if (e.KeyChar == '.') { return; }
            else
            {
                e.Handled = true;
            }
        }
        private void textBoxTimer_KeyUp(object sender, KeyEventArgs e)
        {
            // The modifier state is refreshed on key release too, so it does not stay set after
            // Control or Alt is let go.
            mControlKeyPressed = e.Control | e.Alt;
        }
        private void textBoxTimer_Leave(object sender, EventArgs e)
        {
            checkTextBoxTimer();
        }
        #endregion

        /// <summary>
        /// FormClosing　終了するときに呼ばれる
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pending edits in the timer box and the time-group boxes are committed to the config
            // before SaveConfig, so edits that were never confirmed with Enter or by leaving the
            // box are still saved.
            textBoxTimer_updateToConfig();

            textBoxTm_updateToConfig();
            SaveConfig();
            WPFileLister.CloseAll();

            // The remote listener started at the end of SetupAfterConfig is stopped last, after
            // the settings are saved.
            IxsaNix.Remote.ScreenRemoteServer.CallStopListen();
        }



        /// <summary>
        /// wp設定が変わっていたら壁紙切り替え 別スレッド
        /// </summary>
        /// <param name="prms"> 壁紙設定</param>
        /// <param name="use_threadchangewp"> 別スレ行う場合は、 true</param>
        public void DoChangeWallPaper(IWPFileLister wplister, WallParams prms, bool use_threadchangewp)
        {



            // Called from another thread, this re-enters itself on the UI thread through Invoke
            // and waits there, since it touches the form and shows a modal dialog.
            if (InvokeRequired)
            {
                DoChangeWallPaperDelegate del = new DoChangeWallPaperDelegate(DoChangeWallPaper);
                Invoke(del,wplister, prms, use_threadchangewp);
                return;
            }


            if (use_threadchangewp == false)
            {
                // In direct mode the change runs on the calling UI thread with the prms passed in.
                // The threaded path below uses mConfig.GetWallParams() instead.
                mChgWP.ShowWallPaperMulti(wplister,prms);
            }
            else
            {
                //********** スレッドを別に呼ぶ場合
                // 進捗ログ
                mProgressLog = new ProgressLogObj();
                mProgressLog.Setup();

                ThreadChangeWallPaper thchgwp = new ThreadChangeWallPaper();

                thchgwp.SetCallWhenEnd(mProgressLog);

                MsgBoxLog.SetLogForm(mProgressLog);
                MsgBoxLog.CheckSaveLogFileSize();
                // Log file saving is forced on for the run, and the previous setting is put back
                // after EndUpdateLogFile.
                bool oldsaveflg = MsgBoxLog.SaveLogFile(true);
                MsgBoxLog.BeginUpdateLogFile();

                bool abort_flg = false;

                string logstr = null;

                // スレッド起動
                int ret = thchgwp.DoThread(mChgWP, wplister, mConfig.GetWallParams());


                // The progress dialog is shown only when the worker thread was started, that is
                // when DoThread returned a positive value; otherwise the log redirection is simply
                // released.
                if (ret > 0)
                {
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        // If the main form is minimised, the progress dialog starts minimised too,
                        // and the first-minimised flag is set.
                        mProgressLog_IsFirstMinimized = true;
                        mProgressLog.SetWindowState(FormWindowState.Minimized);
                    }
                    //プログレスダイアログ
                    int dlogret = mProgressLog.ShowDialog(this);
                    MsgBoxLog.ReleaseLogForm();

                    //中断
                    if (dlogret < 0)
                    {
                        abort_flg = true;
                        try
                        {
                            if (thchgwp.IsThreadEnd() == false)
                            {
                                // Aborting a thread can throw, so the abort is wrapped in its own
                                // try with the exception discarded.
                                thchgwp.AbortThread();
                            }
                        }
                        catch (Exception)
                        {
                            // 何か例外発行することあり
                        }
                    }

                    // スレッドにリダイレクトしていたログを回収して
                    // ApendLogText(ログのtextbox)に追記
                    logstr = mProgressLog.GetLogText();
                }
                else
                {
                    MsgBoxLog.ReleaseLogForm();
                }
                if (abort_flg)
                {
                    string oldlog = IxsaNix.Properties.Resources.msgCancelChgWPByUser;
                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, oldlog);

                    if (logstr != null)
                    {
                        // On a cancel, the cancel message is written to the log and also appended
                        // to the collected thread log, so both copies show it.
                        logstr = logstr + oldlog + Environment.NewLine;
                    }
                }
                MsgBoxLog.EndUpdateLogFile();

                MsgBoxLog.SaveLogFile(oldsaveflg);

                if (logstr != null)
                {
                    AppendNewLogToLogText(logstr, true);
                }
                // The progress log object is disposed and set back to null, so each threaded run
                // creates a new one.
                if (mProgressLog != null)
                {
                    mProgressLog.Dispose();
                    mProgressLog = null;
                }
            }

        }

        public static bool DoChangeWPing
        {
            get
            {

                // Static, so every form shares a single busy flag for wallpaper changes.
                return mDoChangeWPing;
            }
        }
        private bool SetRunChangeWP()
        {
            // Checks and sets the flag under one lock, so two callers cannot both see it free and
            // both start. It also refuses while PictFileList reports a change in progress. It
            // returns true only when this caller now owns the flag.
            lock (Program.SyncChangeWPing)
            {
                if (DoChangeWPing)
                {
                    return false;
                }
                if (PictFileList.DoChangeWPing)
                {
                    return false;
                }
                mDoChangeWPing = true;
                return true;
            }
        }
        private bool CheckNotRunChangeWP()
        {
            // The same two checks as SetRunChangeWP, under the same lock, but read-only: it
            // returns true when neither flag is set and takes nothing.
            lock (Program.SyncChangeWPing)
            {
                if (DoChangeWPing)
                {
                    return false;
                }
                if (PictFileList.DoChangeWPing)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// なんかメニュー操作で実行の場合のエラー時
        /// </summary>
       private void SetEnableForChangeWP(bool enable)
        {

            // Enables or disables the form, the change-now menu item and the picture list window
            // together, so none of them can start a second change while one runs.
            if (enable)
            {
                Enabled = true;
                chgNowToolStripMenuItem.Enabled = true;
                if (mPictFileList != null)
                {
                    mPictFileList.Enabled = true;
                }

            }
            else
            {
                Enabled = false;
                chgNowToolStripMenuItem.Enabled = false;
                if (mPictFileList != null)
                {
                    mPictFileList.Enabled = false;
                }
            }
        }


        /// <summary>
        /// すぐに壁紙を変更
        /// </summary>
        /// <returns>bool</returns>
        public int DoChangeWP(int mode)
        {
            // A call from another thread is logged, then marshalled to the UI thread; the result
            // comes back through Invoke.
            if (InvokeRequired)
            {
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, "Invoke DoChangeWP");

                DoChangWPDelegate del = new DoChangWPDelegate(DoChangeWP);
                return (int)Invoke(del, mode);
            }
           
            //何か、変更中ならリターン
            if (!SetRunChangeWP())
            {
                return 0;
            }
            lock (Program.syncChangeWP)
            {
            mDoChangeWPing = true;

            SetEnableForChangeWP(false);
            //メニューの壁紙切り替えを無効


                bool timer_started = false;
                // A running timer is paused during the change and restarted in the finally block,
                // so a tick cannot start another change before this one ends.
                if (mTimer != null)
                {
                    timer_started = mTimer.Enabled;
                }
                if (timer_started)
                {
                    mTimer.Stop();
                }
                try
                {
                    DateTime nowdate = DateTime.Now;
                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, IxsaNix.Properties.Resources.logChgWP + " " + nowdate);
                    // The current time is stored in the config before the holiday check and the
                    // list choice, so both use the same moment.
                    mConfig.SetNowDateTime(nowdate);

                    //祝日再設定チェック
                    mConfig.SetupHolydaysIfChanged();


                    // The selected list may be null; the change still goes on when IsShowOtherItem
                    // is true.
                    WPGroups.WPList selwplist = mConfig.SelectWpListByMethod();

                    if (mConfig.IsShowOtherItem() || (selwplist != null && selwplist.Count > 0))
                    {
                        int ScreensNum = ChangeWallPaper.NumScreens();

                        if (ScreensNum > 0)
                        {

                            //キャッシュ
                            if (selwplist != null)
                            {
                                //有効期限付きならキャッシュクリア
                                selwplist.Cache_ClearWhenTimeOver();
                                // Stale cache entries are cleared before the cache is rebuilt with
                                // the configured extensions and search depth. The second check
                                // below then uses the cached file count rather than the raw entry
                                // count, because a folder entry can expand to any number of files.
                                selwplist.Cache_Setup(mWPFileExt,mConfig.GetWPFindMaxDepth(),  false, -1);
                            }

                            
                            if (mConfig.IsShowOtherItem() || (selwplist != null && selwplist.Cache_NumFiles() > 0))
                            {
                           
                                // リストをインターリーブしたり取っ替えしたり
                                // した物を返してくれるILister作る
                                WPFileLister wplister
                                    = new WPFileLister();
                                wplister.SetWPList(selwplist, mWPFileExt);

                                // Always runs in threaded mode here. When DoChangeWallPaper
                                // returns the change has ended, so the lister is disposed and all
                                // listers are closed straight away.
                                bool use_threadchangewp = true;
                           
                                DoChangeWallPaper(wplister,mConfig.GetWallParams(), use_threadchangewp);
                                wplister.Dispose();
                                wplister = null;
                                WPFileLister.CloseAll(); // WPINFO 終了
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged and not rethrown, so the UI is re-enabled, the timer
                    // restarted and the busy flag cleared in the finally block.
                    MsgBoxLog.ShowLine(MsgBoxLog.Level.Error, "Error {0}", ex.ToString());
                }
                finally
                {
                    SetEnableForChangeWP(true);
                    if (timer_started && mTimer != null)
                    {
                        mTimer.Start();
                    }

                    mDoChangeWPing = false;
                }
            }// lock

            return 1;
        }



        private void listBoxWp_SelectedIndexChanged(object sender, EventArgs e)
        {

        }







        /// <summary>
        /// HScrollbarの補助
        /// ListBoxのHExtentを初期化
        /// </summary>
        /// <param name="listbox">list box</param>
        private void InitHScrollExtend(ListBox listbox)
        {
            // Resets the extent to zero so it can shrink; the measuring helpers only ever raise
            // it.
            listbox.HorizontalExtent = 0;
        }
        /// <summary>
        /// HScrollbarの補助
        /// ListBoxのHExtentを更新
        /// </summary>
        /// <param name="listbox">list box</param>
        /// <param name="startindex">更新するエントリ番号</param>
        /// <param name="endindex">更新するエントリ番号</param>
        private void DisplayHScrollBasic(ListBox listbox, int startindex, int endindex)
        {
            // A negative startindex measures only the last row, and a negative endindex means the
            // row count. For example startindex -1 with 5 rows measures row 4 only, and with no
            // rows the method returns before creating a Graphics object.
            listbox.IntegralHeight = true;
            listbox.HorizontalScrollbar = true;


            if (startindex < 0)
            {
                startindex = listbox.Items.Count - 1;
                if (startindex < 0)
                {
                    return; // 中身なし
                }
            }
            if (endindex < 0)
            {
                endindex = listbox.Items.Count;
            }

            Graphics graphics = listbox.CreateGraphics();

            for (int index = startindex; index < endindex; ++index)
            {
                // If endindex is past the last row the loop stops early; the Graphics object is
                // disposed on this path as well.
                if (index >= listbox.Items.Count)
                {
                    graphics.Dispose();
                    return;	// もう無い
                }
                string wk = listbox.Items[index].ToString();
                int px =(int)( graphics.MeasureString(wk, listbox.Font).Width);
                // The extent only grows, so measuring some of the rows never shrinks an extent set
                // by rows not measured.
                if (listbox.HorizontalExtent < px)
                {
                    listbox.HorizontalExtent = px;
                }
            }
            graphics.Dispose();


        }

        /// <summary>
        /// HScrollbarの補助
        /// 壁紙リストボックスのHExtentを更新
        /// </summary>
        /// <param name="startindex">更新するエントリ番号</param>
        /// <param name="endindex">更新するエントリ番号</param>
        private void listBoxWp_DisplayHScroll(int startindex, int endindex)
        {

            // Same as DisplayHScrollBasic, but measures the display string of each wallpaper item
            // rather than its ToString, so the scroll width matches the drawn text.
            ListBox listbox = listBoxWp;

            listbox.IntegralHeight = true;
            listbox.HorizontalScrollbar = true;


            if (startindex < 0)
            {
                startindex = listbox.Items.Count - 1;
                if (startindex < 0)
                {
                    return; // 中身なし
                }
            }
            if (endindex < 0)
            {
                endindex = listbox.Items.Count;
            }

            Graphics graphics = listbox.CreateGraphics();

            for (int index = startindex; index < endindex; ++index)
            {
                if (index >= listbox.Items.Count)
                {
                    graphics.Dispose();
                    return;	// もう無い
                }
                // The cast assumes every row in the wallpaper list box is a listBoxWpItem.
                string wk = listBoxWpItem_DispString((listBoxWpItem)listbox.Items[index]);


                int px = (int)(graphics.MeasureString(wk, listbox.Font).Width);
                if (listbox.HorizontalExtent < px)
                {
                    listbox.HorizontalExtent = px;
                }
            }
            graphics.Dispose();


        }

        private void listBoxWp_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Stores the point of a right click in client coordinates; any other button resets
                // it to Point.Empty.
                listBoxWp_RButtonPoint = new Point(e.X, e.Y);
            }
            else
            {
                listBoxWp_RButtonPoint = Point.Empty;
            }
        }

        private void listBoxWp_MouseUp(object sender, MouseEventArgs e)
        {
            // 右クリックかどうか調べる
            if (e.Button == MouseButtons.Right)
            {
                // Recorded again on release, so the stored point reflects the button that was
                // released last.
                listBoxWp_RButtonPoint = new Point(e.X, e.Y);
            }
            else
            {
                listBoxWp_RButtonPoint = Point.Empty;
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < listBoxWp.Items.Count; i++)
            {
                // Adds every index to the selection, so the list box must allow multiple
                // selection.
                listBoxWp.SelectedIndices.Add(i);
            }
        }

        private void clearSelectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listBoxWp.SelectedItems.Clear();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The confirmation lists at most five selected names and stops early once the text
            // passes 1000 characters, ending with "....". For example, 8 selected files show the
            // first five names and then "....".
            string msg = IxsaNix.Properties.Resources.msgDeleteFromList;
            for (int i=0;i<listBoxWp.SelectedItems.Count;i++)
            {
                if (msg.Length > 1000 || i >= 5)
                {
                    msg += "\r\n....";
                    break;
                }
                listBoxWpItem item = (listBoxWpItem)listBoxWp.SelectedItems[i];
                msg += "\r\n" + item.FileName;
            }

            // Anything other than OK cancels, and nothing is removed.
            if (MsgBoxOkCancel.Show(this, msg, IxsaNix.Properties.Resources.msgDeleteCaption,false)
                != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            WPGroups.WPList wplist = mConfig.getCurrentWpList();
            if (wplist == null)
            {
                return;
            }

            int id;
            int cnt = 0;
            this.listBoxWp.BeginUpdate();
            // Walks the selected indices from last to first so that each removal does not shift
            // the indices still waiting to be removed; the same index is removed from the stored
            // list and from the list box.
            for (int i = listBoxWp.SelectedIndices.Count - 1; i >= 0; i--)
            {
                id = listBoxWp.SelectedIndices[i];
                wplist.RemoveAt(id);
                listBoxWp.Items.RemoveAt(id);
                cnt++;
            }
            // After the removals every remaining item's Index is renumbered to its new row, so it
            // matches its position in the stored list again.
            for (int i = 0; i < listBoxWp.Items.Count; i++)
            {
                ((listBoxWpItem)listBoxWp.Items[i]).Index = i;   // 削除後の位置に振り直す
            }
            this.listBoxWp.EndUpdate();
            if (cnt > 0)
            {
                wplist.Cache_Clear();

                // Widths are measured again from zero, so the scroll extent can shrink after long
                // names are removed.
                InitHScrollExtend(listBoxWp);
                listBoxWp_DisplayHScroll(0, listBoxWp.Items.Count);
            }

            // A pending copy or cut is dropped and its items' marks reset, since it may refer to
            // rows that were just removed or renumbered.
            if (mClipWpFiles != null)
            {
                clearListBoxWpItemsState(mClipWpFiles);
                mClipWpFiles = null;
            }
        }

        private void CancelClipWpFiles()
        {
            // Drops the pending clip without resetting its items' marks, unlike
            // clearListBoxWpItemsState.
            mClipWpFiles = null;
            
        }

        private void clearListBoxWpItemsState(clipWpFiles clipfiles)
        {
            if (clipfiles == null) { return; }

            // Resets every clipped item to normal so the list no longer draws it as copied or cut.
            for (int i = 0;i < clipfiles.Items.Count;i++)
            {
                clipfiles.Items[i].State =listBoxWpItem.STATE_NORMAL;
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            if (listBoxWp.SelectedIndices.Count > 0)
            {
                // Any marks from an earlier copy or cut are cleared first, so only one clip is
                // marked at a time.
                clearListBoxWpItemsState(mClipWpFiles);


                string grpname = listBoxWp_GrpName;
                // The clip records the source group and holds the item objects themselves, so
                // marking them changes what the list box draws.
                mClipWpFiles =new clipWpFiles(clipWpFiles.STAT_COPY,grpname);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < listBoxWp.SelectedIndices.Count; i++)
                {
                    int cc;
                    cc= listBoxWp.SelectedIndices[i];

                    listBoxWpItem item =(listBoxWpItem) listBoxWp.Items[cc];
                    item.State = listBoxWpItem.STATE_COPY;
                    mClipWpFiles.Items.Add(item);
                    sb.AppendLine(item.FileName);
                }

                // The file names also go to the system clipboard as text, one per line. Invalidate
                // then repaints the list so the new marks show.
                Clipboard.SetText(sb.ToString());
                listBoxWp.Invalidate();
            }
        }

        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
          
            if (listBoxWp.SelectedIndices.Count > 0)
            {
                clearListBoxWpItemsState(mClipWpFiles);

                string grpname = listBoxWp_GrpName;
                // Works like copy, except that the items are marked as cut and the clip records
                // the cut state.
                mClipWpFiles = new clipWpFiles(clipWpFiles.STAT_CUT,grpname);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < listBoxWp.SelectedIndices.Count; i++)
                {
                    int cc;
                    cc = listBoxWp.SelectedIndices[i];

                    listBoxWpItem item = (listBoxWpItem)listBoxWp.Items[cc];
                    item.State = listBoxWpItem.STATE_CUT;
                    mClipWpFiles.Items.Add(item);
                    sb.AppendLine(item.FileName);
                }

                Clipboard.SetText(sb.ToString());
                listBoxWp.Invalidate();
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
          
            if (mClipWpFiles != null)
            {
                // Pastes only when an in-app clip exists; clipboard text alone is not used here.
                // The -1 is passed as the target to pasteListBoxWp_Clip.
                pasteListBoxWp_Clip(-1);
            }
        }
    }

}
