/*
 * Holds the main form's handlers for editing wallpaper groups and their settings. It pastes cut or
 * copied picture entries into the shown group, creates and deletes groups, and rebuilds the
 * picture list box from the config list. It also registers or removes a startup shortcut through
 * Windows Script Host, and binds the selection-mode, order and interpolation combo boxes to config
 * through small DataTables. It validates the hour text boxes of the time tab. The methods share
 * mConfig, the clipboard object mClipWpFiles, listBoxWp_GrpName, textBoxTm_changFlg,
 * mControlKeyPressed and mStartupShortcutExist. After the current group changes, RedrawWpGrpList
 * must run so the list box matches the config list. Pending text box values are pushed to config
 * before DoChangeWP runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IWshRuntimeLibrary;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using IxsaNix.Properties;
using System.Runtime.Remoting;

namespace IxsaNix
{
    public partial class Form1 : Form
    {
        // リストボックスのクリップボードアイテムを貼り付け
        // index 負数時、終端に追加
        private void pasteListBoxWp_Clip(int index)
        {

            // クリップボードアイテムがない
            if (mClipWpFiles == null)
            {
                // With no clipboard object there is nothing to paste; every paste below ends by
                // setting mClipWpFiles to null, so each cut or copy can be pasted once.
                return;
            }



            // ピクチャリスト
            WPGroups.WPList currentWpList = mConfig.getCurrentWpList();
            // Counts the entries added, so the list cache is cleared only when something actually
            // changed.
            int addItenNum = 0;

            // hscroll用の項目数を取得
            int beforecount = listBoxWp.Items.Count;
            // Read now because mClipWpFiles can be set to null further down, before the count is
            // needed for the scroll range.
            int pasteCount = mClipWpFiles.Items.Count;

            // Painting stays suspended until the EndUpdate call, which runs before both exits of
            // the method.
            listBoxWp.BeginUpdate();

            // 終端に追加
            bool isGrpEdited;
            // A negative index means "append"; the right-click paste passes IndexFromPoint's
            // result, which is ListBox.NoMatches (-1) when the click falls below the last row.
            if (index < 0)
            {
                // A plain append does not rebuild the group list unless a same-group cut below
                // sets the flag.
                isGrpEdited = false;
                // Each path goes to the config list and to the list box in the same order, so row
                // i of the list box and entry i of currentWpList stay aligned.
                for (int i = 0; i < mClipWpFiles.Items.Count; i++)
                {
                    string path = mClipWpFiles.Items[i].FileName;

                    // wpリストに追加
                    currentWpList.Add(path);
                    // 画面リストに追加
                    listBoxWp_Add(path);

                    addItenNum++;
                }
            }
            else
            // リストボックスへ挿入
            {
                // An insertion always ends with RedrawWpGrpList, which rebuilds the list box from
                // the config list instead of updating only part of the scroll range.
                isGrpEdited = true;

                // ClipWpFilesから挿入用のリストを作る
                List<string> pathList = new List<string>();
                // Keeps the clipboard's order, e.g. clip [a,b] pasted at index 2 into [x,y,z,w]
                // gives [x,y,a,b,z,w].
                for (int i = 0; i < mClipWpFiles.Items.Count; i++)
                {
                    string path = mClipWpFiles.Items[i].FileName;
                    pathList.Add(path);
                    addItenNum++;
                }

                // wp管理リストへの挿入処理
                // 画面リストにも挿入
                currentWpList.InsertRange(index, pathList);
                // The same range goes in at the same index in both lists, so they keep matching
                // positions.
                listBoxWp_InsertRange(index, pathList);
            }


            // ピクチャパスリストのキャッシュをクリア
            if (addItenNum > 0)
            {
                // The list's cache is dropped whenever entries were added, so it is built again
                // from the changed list.
                currentWpList.Cache_Clear();
            }


            // カットして、ペーストした時、カットしたグループのリストからも削除
            if (mClipWpFiles.Stat == clipWpFiles.STAT_CUT)
            {
                // For a cut, the source entries are taken out of the group they were cut from;
                // GrpName records that group.
                string clipGrpName = mClipWpFiles.GrpName;

                // If the source group no longer exists, this returns null and nothing is removed,
                // so the cut then acts like a copy.
                WPGroups.WPList clipWpList = mConfig.getWpListByGrpName(clipGrpName);
                if (clipWpList != null)
                {
                    // Counts the entries actually removed, so the source cache is cleared only
                    // when it changed.
                    int deletedNum = 0; // 削除した数

                    // 別グループにペーストの場合
                    if (listBoxWp_GrpName != clipGrpName) // カット後グループが変更された
                    {
                        // 削除
                        for (int i = mClipWpFiles.Items.Count - 1; i >= 0; i--)
                        {
                            // Walks from last to first so each RemoveAt does not shift indexes
                            // still to be handled, e.g. cut indexes 1 and 3 are removed as 3 then
                            // 1.
                            listBoxWpItem item = mClipWpFiles.Items[i];
                            // An entry is removed only if its index is still in range and still
                            // holds the same path; an entry changed since the cut is left alone.
                            if (item.Index < clipWpList.Count)
                            {
                                string path = clipWpList.getPathName(item.Index);
                                if (item.FileName == path) // 以前と同じpath
                                {
                                    // Removes from the source group's config list only; that group
                                    // is not the one shown in the list box.
                                    clipWpList.RemoveAt(item.Index);
                                    deletedNum++;
                                }
                            }
                        }
                    }
                    else // カット後、グループ変更がない(グループ内移動)
                    {
                        // Within the same group, the paste has already shifted positions, so the
                        // stored clip indexes are stale; rows still marked STATE_CUT in the list
                        // box are used instead, with row i compared against config entry i,
                        // walking backwards so removals do not shift rows not yet visited.
                        for (int i = listBoxWp.Items.Count - 1; i >= 0; i--)
                        {
                            //  マーキング済みアイテム
                            listBoxWpItem litem = (listBoxWpItem)listBoxWp.Items[i];
                            if (litem.State == listBoxWpItem.STATE_CUT) // カットされた
                            {
                                // A row is removed from the config list only when the config entry
                                // at the same index still has that file name.
                                if (clipWpList.getPathName(i) == litem.FileName) // カットされたpath
                                {
                                    // 削除
                                    clipWpList.RemoveAt(i);
                                    deletedNum++;
                                }
                            }
                        }

                        // Clearing the clipboard here makes the later block skip clearing cut
                        // marks, because the rows are rebuilt anyway.
                        mClipWpFiles = null;

                        // The list box still shows the rows just removed from config, so a full
                        // rebuild from config is forced.
                        isGrpEdited = true;
                    }

                    // wp管理リストキャッシュクリア
                    if (deletedNum > 0)
                    {
                        // The source group's cache is cleared only when at least one entry was
                        // removed.
                        clipWpList.Cache_Clear();
                    }
                }

            }



            // カットマーキング削除
            if (mClipWpFiles != null)
            {
                // For a copy, or a cut pasted into another group, the marks are cleared on the
                // stored items and the clipboard is dropped.
                clearListBoxWpItemsState(mClipWpFiles);

                // クリップボードリストをクリア
                mClipWpFiles = null;
            }

            // リストボックス_更新終了
            listBoxWp.EndUpdate();

            // グループリスト再表示
            if (isGrpEdited)
            {
                // The rebuild also resets horizontal scrolling for all rows, so the partial scroll
                // update below is skipped.
                RedrawWpGrpList();
                return;
            }


            // 水平スクロールの準備

            if (index < 0) // 末尾に追加
            {
                // Only the newly appended rows, from the old count to the new count, are measured
                // for horizontal scrolling.
                listBoxWp_DisplayHScroll(beforecount, listBoxWp.Items.Count);

            }
            else
            // 末尾以外に挿入
            {
                listBoxWp_DisplayHScroll(index, index + pasteCount);
            }

        }


        // コンテキスト貼り付けメニュー
        private void pasteHereToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Point.Empty stands for "no right-click position recorded"; without it, or without a
            // clipboard, the paste does nothing.
            if (mClipWpFiles == null || listBoxWp_RButtonPoint == Point.Empty)
            {
                return;
            }

            // 位置から、アイテムインデックスを得る
            int index = listBoxWp.IndexFromPoint(listBoxWp_RButtonPoint);

            // リストボックスのクリップボードアイテムを貼り付け
            pasteListBoxWp_Clip(index);

            // クリックポイントをクリア
            listBoxWp_RButtonPoint = Point.Empty;

        }
        /// <summary>
        /// Sets the menu state each time the context menu opens: both paste items need a clipboard
        /// object, and delete needs at least one selected row.
        /// </summary>
        private void contextMenuListWP_Opening(object sender, CancelEventArgs e)
        {

            // クリップボードアイテムがない
            if (mClipWpFiles == null)
            {
                // メニュー 無効化
                pasteToolStripMenuItem.Enabled = false;

                // ペースト(ここに)
                pasteHereToolStripMenuItem.Enabled = false;


            }
            else
            {
                // メニュー 有効化
                pasteToolStripMenuItem.Enabled = true;

                // ペースト(ここに)
                pasteHereToolStripMenuItem.Enabled = true;
            }

            // A count of zero means no row is selected, so delete is disabled.
            if (listBoxWp.SelectedIndices.Count <= 0)
            {
                // メニュー 無効化
                deleteToolStripMenuItem.Enabled = false;
            }
            else
            {
                deleteToolStripMenuItem.Enabled = true;
            }
        }


        // 壁紙変更開始処理メソッド
        private void CallChangeWPNow()
        {
            // テキストボックスの値を、config変数へ
            textBoxTimer_updateToConfig();
            // Commits pending timer and hour text box edits to config before the change, so typed
            // values that were not yet confirmed still take effect.
            textBoxTm_updateToConfig();


            // 壁紙を変更
            if (DoChangeWP(-1) > 0)
            {
                // A full generation-2 collection is forced only when DoChangeWP returns a positive
                // result.
                System.GC.Collect(2);
            }

        }

        // メニュー 壁紙変更
        private void chgNowNToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item goes through the same path as the other change requests, so text box
            // values are committed first.
            CallChangeWPNow();
        }



        // 文字列が空白か
        private bool isEmptyOrSpace(string str)
        {
            // Null and the empty string both count as blank.
            if (str == null || str == "")
            {
                return true;
            }

            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c == ' ' || c == '　' || c == '\t')
                {
                    continue;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }


        // グループリスト新規作成
        private void btnWpGrpNew_Click(object sender, EventArgs e)
        {
            // テキストボックス入力dialog
            TextInputForm f = new TextInputForm();
            // 表示位置を設定
            f.SetToCenterPosition(this, btnWpGrpNew);


            // テキストボックス説明
            f.Text = Resources.msgNewGroup;
            // The dialog's caption and description come from resources; the dialog returns the
            // typed name through InputText.
            f.Desc = Resources.msgNewGroupDesc;


            // 名前入力開始
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                string name = f.InputText;
                // 名前のチェック
                name = mConfig.RepairGrpName(name);
                // A blank name cancels silently without a message.
                if (isEmptyOrSpace(name))
                {
                    return;
                }
                // A name that already exists cancels silently, so a group is never added twice.
                if (mConfig.IsWpGrp(name)) // もうすでにある場合
                {
                    return;
                }

                // 新規追加
                mConfig.AddIfNewWpGrp(name);


                // リストボックス アイテム追加
                listBoxWpGrp.Items.Add(name);

                // コンボボックス グループ名再セット
                setupGrpNameCombBoxes();

            }

        }


        // スタートアップショートカットパスを得る
        private string StartupShortcutPath()
        {
            // The shortcut lives in the current user's Startup folder and is named after
            // Application.ProductName, so a change of product name changes the path that is
            // checked and deleted.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup),
                    Application.ProductName + ".lnk");
        }

        // ショートカットの存在を調べ、ボタン表示を更新
        private void checkStartupShortcutPath()
        {
            // The button caption and mStartupShortcutExist are taken from the file on disk, so
            // they stay correct even when a dialog was cancelled.
            string path = StartupShortcutPath();

            // ファイル情報
            System.IO.FileInfo info = new System.IO.FileInfo(path);
            // The file exists: the button offers removal.
            if (info.Exists == true)
            {
                buttonStatup.Text = Resources.StrStartupRemove;
                // ショートカットが存在したフラッグ
                mStartupShortcutExist = true;
            }
            else
            {
                // No file: the button offers registration.
                buttonStatup.Text = Resources.StrStartupEntry;
                mStartupShortcutExist = false;
            }
        }


        // スタートアップショートカット登録
        private void EntryStartupShortcut()
        {
            // The same path is used by the check and the remove methods, so all three agree on one
            // file.
            string path = StartupShortcutPath();
            // exe実行パス
            string exepath = Application.ExecutablePath;

            System.IO.FileInfo info = new System.IO.FileInfo(path);
            // An existing file asks for overwrite and a missing one asks for creation; cancelling
            // either returns before anything is written.
            if (info.Exists == true)
            {
                // 上書きの確認
                if (MsgBoxOkCancel.Show(this, Resources.msgStartupOverwrite, Resources.msgStartupOverwriteCaption, false) != DialogResult.OK)
                {
                    return;
                }
            }
            else
            {
                // 新規作成の確認
                if (MsgBoxOkCancel.Show(this, Resources.msgStartupEntry, Resources.msgStartupEntryCaption, false) != DialogResult.OK)
                {
                    return;
                }
            }

            // Shell インスタンスを取得
            WshShellClass shell = new WshShellClass();

            // Shortcut オブジェクトを取得
            IWshShortcut newLink = (IWshShortcut)shell.CreateShortcut(path);

            // ショートカットプロパティ設定
            newLink.TargetPath = exepath;
            // The working directory is the executable's folder, so relative paths resolve the same
            // as a normal launch.
            newLink.WorkingDirectory = Application.StartupPath;
            // In Windows Script Host, WindowStyle 1 opens a normal window.
            newLink.WindowStyle = 1;
            newLink.Description = Resources.shortcutStartupDesc;
            // The ",0" suffix picks the first icon stored in the executable.
            newLink.IconLocation = Application.ExecutablePath + ",0";

            // ショートカットを保存
            newLink.Save();

            // 解放
            if (Marshal.IsComObject(newLink)) Marshal.ReleaseComObject(newLink);

            // ショートカットが存在したフラッグ
            mStartupShortcutExist = true;
        }


        // スタートアップショートカット削除
        private void RemoveStartupShortcut(bool askflg)
        {

            // With askflg false the shortcut is deleted without a prompt; the flag is cleared
            // whether or not the file existed.
            if (askflg != true
                || MsgBoxOkCancel.Show(this, Resources.msgStartupDelete, Resources.msgStartupDeleteCaption, false) == DialogResult.OK)
            {
                string path = StartupShortcutPath();

                // ファイル情報
                System.IO.FileInfo info = new System.IO.FileInfo(path);
                if (info.Exists == true)
                {
                    // ファイルを削除
                    File.Delete(path);
                }
                // 非存在
                mStartupShortcutExist = false;
            }
        }

        // スタートアップ登録・解除ボタン押下
        private void buttonStatup_Click(object sender, EventArgs e)
        {

            // The flag set by checkStartupShortcutPath decides between remove and register; the
            // check then runs again to match the result on disk.
            if (mStartupShortcutExist == true)
            {
                // ショートカット削除
                RemoveStartupShortcut(true);
            }
            else
            {
                // ショートカット登録
                EntryStartupShortcut();
            }

            // ボタン表示を更新
            checkStartupShortcutPath();
        }


        // 最小化起動チェックボックス
        private void checkBoxMinimizeStart_CheckedChanged(object sender, EventArgs e)
        {
            // Copied straight to config on every change of the check box.
            mConfig.MinimizeStart = checkBoxMinimizeStart.Checked;
        }

        // 起動時に壁紙変更
        private void checkChgWhenStart_CheckedChanged(object sender, EventArgs e)
        {
            // Copied straight to config on every change of the check box.
            mConfig.ChgWhenStart = checkChgWhenStart.Checked;
        }


        // インデックスでグループ変更
        private void listBoxWpGrp_ChangeCurrentByIndex(int index)
        {
            // リストの数を超えた
            if (index >= listBoxWpGrp.Items.Count)
            {
                // An index past the end is clamped to the last row, e.g. 5 groups and index 7
                // gives 4; an empty list gives -1 and returns below.
                index = listBoxWpGrp.Items.Count - 1;
            }


            // 負数
            if (index < 0)
            {
                return;
            }
            string grpName = (string)listBoxWpGrp.Items[index];

            // 以前のグループと同じ
            if (mConfig.getCurrentWpGrpName() == grpName)
            {
                // Selecting the group already current does not rebuild the picture list.
                return;
            }

            // グループを変更
            mConfig.setCurrentWpGrpName(grpName);


            // グループ変更に伴うリストの再描画
            RedrawWpGrpList();
        }


        // 選択変更
        private void listBoxWpGrp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, e.g. after ReselectWpGrpNames finds no
            // match, and that case is ignored.
            int index = listBoxWpGrp.SelectedIndex;
            if (index < 0)
            {
                return;
            }

            listBoxWpGrp_ChangeCurrentByIndex(index);
        }


        // グループ変更に伴うリストの再描画
        private void RedrawWpGrpList()
        {

            // 名前を取得
            string currentWpGrpName = mConfig.getCurrentWpGrpName();
            // A missing current group is shown as empty text.
            if (currentWpGrpName == null) { currentWpGrpName = ""; }


            // 表示中のグループ名
            textBoxWpgrp.Text = currentWpGrpName;
            // Records which group the list box shows; pasteListBoxWp_Clip compares this with the
            // clipboard's group to choose how a cut is removed.
            listBoxWp_GrpName = currentWpGrpName;


            // 画像ファイルリストを再表示
            WPGroups.WPList wplist = mConfig.getCurrentWpList();

            // 更新停止
            listBoxWp.BeginUpdate();

            // リストボックスをクリア
            listBoxWp.Items.Clear();


            // With no list for the current group, the list box stays empty.
            if (wplist != null)
            {
                for (int i = 0; i < wplist.Count; i++)
                {
                    listBoxWp_Add(wplist.getPathName(i));
                }
            }

            // 同じグループならカット情報を引き継ぐ
            if (mClipWpFiles != null
                && mClipWpFiles.GrpName == currentWpGrpName)
            {
                // Cut marks for the shown group are copied onto the new rows when index and file
                // name both still match; the clip entry is replaced by the new row object, so
                // later clearing of marks acts on the rows that are displayed.
                for (int i = 0; i < mClipWpFiles.Items.Count; i++)
                {
                    listBoxWpItem clipitem = mClipWpFiles.Items[i];
                    if (clipitem.Index < listBoxWp.Items.Count)
                    {
                        listBoxWpItem item = (listBoxWpItem)listBoxWp.Items[clipitem.Index];
                        if (clipitem.FileName == item.FileName)
                        {
                            item.State = clipitem.State;
                            mClipWpFiles.Items[i] = item;
                        }
                    }
                }
            }

            // 水平スクロール管理を初期化
            InitHScrollExtend(listBoxWp);

            // The scroll state is reset and then measured over every row, from 0 to the row count.
            listBoxWp_DisplayHScroll(0, listBoxWp.Items.Count);

            // 更新再開
            listBoxWp.EndUpdate();
        }


        // グループ名をリストSelect
        private void ReselectWpGrpNames()
        {

            // Selects the row whose text equals the current group name; with no current group or
            // no match, the selection is cleared.
            string currentGrpName = mConfig.getCurrentWpGrpName();

            if (currentGrpName != null)
            {
                for (int i = 0; i < listBoxWpGrp.Items.Count; i++)
                {
                    if ((string)listBoxWpGrp.Items[i] == currentGrpName)
                    {
                        // リストボックスのSelect変更
                        listBoxWpGrp.SelectedIndex = i;

                        // Stops at the first matching name.
                        return;
                    }
                }
            }

            // 非Select
            listBoxWpGrp.SelectedIndex = -1;
        }


        // リストグループ削除
        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // With no group selected, nothing is deleted.
            string grpName = (string)listBoxWpGrp.SelectedItem;
            if (grpName == null) { return; }

            // デフォルトの場合、終了。
            if (mConfig.IsDefaultGrpName(grpName))
            {
                // The default group cannot be deleted.
                return;
            }

            // The position is saved before removal so the next current group can be taken from the
            // same place.
            int selectIndex = listBoxWpGrp.SelectedIndex;

            string deleteMsg = string.Format(Resources.wpgrpDeleteFmt, grpName);
            // Only an OK in the confirmation box deletes the group from config, from the saved
            // group file and from the list box.
            if (MsgBoxOkCancel.Show(this, deleteMsg, Resources.wpgrpDeleteCaption, false) == DialogResult.OK)
            {
                // 現在のグループ名を削除するかどうか
                bool isSameAsCurrent = false;
                // Notes whether the deleted group was the one shown, before config removes it.
                if (grpName == mConfig.getCurrentWpGrpName())
                {
                    isSameAsCurrent = true;
                }


                // グループを削除
                mConfig.DeleteWpGrp(grpName);

                // グループリストを削除
                mConfig.DeleteConfigWpGrp(getConfigWpListPathName(), grpName);

                // リストボックスから削除
                listBoxWpGrp.Items.RemoveAt(selectIndex);


                // 現在のグループ名が無いとき
                if (mConfig.getCurrentWpGrpName() == null)
                {
                    // If config no longer has a current group, the group now at the same position
                    // becomes current, or the one before it when the last was deleted; e.g.
                    // deleting index 2 of [Default,A,B] finds nothing at 2 and takes A; with
                    // neither, "Default" is used.
                    string nextName = mConfig.GetWpGrpName(selectIndex);
                    if (nextName == null && selectIndex > 0)
                    {
                        // 数を超えた場合
                        nextName = mConfig.GetWpGrpName(selectIndex - 1);
                    }

                    if (nextName != null)
                    {
                        // 現在のグループを設定
                        mConfig.setCurrentWpGrpName(nextName);
                    }
                    else
                    {
                        mConfig.setCurrentWpGrpName("Default");
                    }
                    // A new current group was chosen, so the selection and the picture list must
                    // be refreshed.
                    isSameAsCurrent = true;
                }


                // 削除したグループが、現在表示していたグループの場合
                if (isSameAsCurrent == true)
                {
                    // グループ名をリストSelect
                    ReselectWpGrpNames();

                    // グループ変更に伴うリストの再描画
                    RedrawWpGrpList();

                }


                // グループ削除に伴うグループ名コンボボックスの再設定
                clearGrpNameCombBoxes(grpName);
                // Combo boxes are first cleared of the deleted name and then refilled from the
                // remaining groups.
                setupGrpNameCombBoxes();

            }
        }




        // 選択の壁紙SelectコンボボックスにItemをセットする
        private void comboBoxSelwp_SetupItems()
        {
            // コンボボックスアイテムを作成
            DataTable table = new DataTable();
            // Val holds the integer mode code and Disp the localized label, so SelectedValue
            // returns the code directly.
            DataColumn columnValue = new DataColumn("Val", typeof(int));
            DataColumn columnDisp = new DataColumn("Disp", typeof(string));
            table.Columns.Add(columnValue);
            table.Columns.Add(columnDisp);

            // Three modes are offered: one group, weekday and time.
            table.Rows.Add(new object[] { (int)Config.SelwpCodeType.Selwp_Default, Resources.selwp0_1Grp });
            table.Rows.Add(new object[] { (int)Config.SelwpCodeType.Selwp_Week, Resources.selwp1_Week });
            table.Rows.Add(new object[] { (int)Config.SelwpCodeType.Selwp_Time, Resources.selwp2_Time });




            // ValueMember and DisplayMember are set before DataSource, so the binding uses these
            // columns as soon as the table is attached.
            comboBoxSelwp.ValueMember = "Val";
            comboBoxSelwp.DisplayMember = "Disp";
            comboBoxSelwp.DataSource = table;
        }

        // config内容から選択の壁紙Selectコンボボックスを設定
        private void comboBoxSelwp_updateFromConfig()
        {
            // config情報
            int code = mConfig.SelwpCode;

            // 検索して選択
            for (int i = 0; i < comboBoxSelwp.Items.Count; i++)
            {
                // Items bound to a DataTable are DataRowView objects, so the code is read from the
                // Val column of each row.
                if (code == ((int)((DataRowView)comboBoxSelwp.Items[i]).Row["Val"]))
                {
                    comboBoxSelwp.SelectedIndex = i;
                    return;
                }
            }

            // 全て異なる場合、無選択
            comboBoxSelwp.SelectedIndex = -1;
        }

        // change 選択の壁紙Selectコンボボックスよりconfig内容を設定
        private void comboBoxSelwp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A negative selection resets config to Selwp_Default instead of leaving an unknown
            // code.
            if (comboBoxSelwp.SelectedIndex < 0)
            {
                mConfig.SelwpCode = (int)Config.SelwpCodeType.Selwp_Default; // 未選択異常時0に戻し
            }
            else
            {
                // SelectedValue is the Val column, so the cast to int is the mode code itself.
                mConfig.SelwpCode = (int)comboBoxSelwp.SelectedValue;
            }


            // 設定に応じてグループ枠ハイライト変更
            SelectGroupHilight(mConfig.SelwpCode);
            
        }









        // 選択の壁紙Order選択コンボボックスにItemをセットする
        private void comboBoxWpOrder_SetupItems()
        {
            // コンボボックスアイテムを作成
            DataTable table = new DataTable();
            // Same Val and Disp layout as the selection-mode table, holding order codes.
            DataColumn columnValue = new DataColumn("Val", typeof(int));
            DataColumn columnDisp = new DataColumn("Disp", typeof(string));
            table.Columns.Add(columnValue);
            table.Columns.Add(columnDisp);

            // Three orders are offered: random, ascending and descending.
            table.Rows.Add(new object[] { (int)WallParams.SelwpOrderType.Order_Random, Resources.selorder0_random });
            table.Rows.Add(new object[] { (int)WallParams.SelwpOrderType.Order_Increment, Resources.selorder1_ascend });
            table.Rows.Add(new object[] { (int)WallParams.SelwpOrderType.Order_Decrement, Resources.selorder2_descend });




            comboBoxWpOrder.ValueMember = "Val";
            comboBoxWpOrder.DisplayMember = "Disp";
            comboBoxWpOrder.DataSource = table;
        }

        // config内容から選択の壁紙Order選択コンボボックスを設定
        private void comboBoxWpOrder_updateFromConfig()
        {
            // config情報
            int code = mConfig.SelwpOrder;

            // 検索して選択
            for (int i = 0; i < comboBoxWpOrder.Items.Count; i++)
            {
                // Matches the config order code against the Val column of each bound row.
                if (code == ((int)((DataRowView)comboBoxWpOrder.Items[i]).Row["Val"]))
                {
                    comboBoxWpOrder.SelectedIndex = i;
                    return;
                }
            }

            // 全て異なる場合、無選択
            comboBoxWpOrder.SelectedIndex = -1;
        }

        // 選択の壁紙Order選択コンボボックスよりconfig内容を設定
        private void comboBoxWpOrder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxWpOrder.SelectedIndex < 0)
            {
                // A missing selection falls back to random order and skips the normal assignment.
                mConfig.SelwpOrder = (int)WallParams.SelwpOrderType.Order_Random; // 未選択異常時0に戻し
                return;
            }
            // SelectedValue is the Val column, so the cast to int is the order code itself.
            mConfig.SelwpOrder = (int)comboBoxWpOrder.SelectedValue;
        }






        // イメージ表示補間モード Setupコンボボックスアイテム
        private void comboBoxInterpolate_Setup()
        {
            // コンボボックスアイテムを作成
            DataTable table = new DataTable();
            // The display column comes first; the value column holds the InterpolationMode enum
            // value itself rather than an integer.
            DataColumn columnDisps = new DataColumn("Disp", typeof(string)); // 表示項目
            DataColumn columnValue = new DataColumn("Mode", typeof(InterpolationMode));// 値
            table.Columns.Add(columnDisps);
            table.Columns.Add(columnValue);

            // Each row's label is the enum member's name.
            table.Rows.Add(new object[] { "Default", InterpolationMode.Default });
            table.Rows.Add(new object[] { "Low", InterpolationMode.Low });
            table.Rows.Add(new object[] { "High", InterpolationMode.High });
            table.Rows.Add(new object[] { "Bilinear", InterpolationMode.Bilinear });
            table.Rows.Add(new object[] { "Bicubic", InterpolationMode.Bicubic });
            table.Rows.Add(new object[] { "NearestNeighbor", InterpolationMode.NearestNeighbor });
            table.Rows.Add(new object[] { "HighQualityBilinear", InterpolationMode.HighQualityBilinear });
            table.Rows.Add(new object[] { "HighQualityBicubic", InterpolationMode.HighQualityBicubic });





            comboBoxInterpolate.ValueMember = "Mode";
            comboBoxInterpolate.DisplayMember = "Disp";
            // After binding, the code right after this selects index 2, the High row, which is
            // also the fallback used by the change handler.
            comboBoxInterpolate.DataSource = table;

            // デフォルト値をセット
            comboBoxInterpolate.SelectedIndex = 2;
        }

        // config内容からイメージ表示補間モードコンボボックスを設定
        private void comboBoxInterpolate_updateFromConfig()
        {
            // config情報
            InterpolationMode code = mConfig.GetInterpolationMode();

            // 検索して選択 InterpolationMode
            for (int i = 0; i < comboBoxInterpolate.Items.Count; i++)
            {
                // Compares enum values from the Mode column, so the displayed order of rows does
                // not affect the match.
                if (code == ((InterpolationMode)((DataRowView)comboBoxInterpolate.Items[i]).Row["Mode"]))
                {
                    comboBoxInterpolate.SelectedIndex = i;
                    return;
                }
            }

            // 全て異なる場合、無選択
            comboBoxInterpolate.SelectedIndex = -1;
        }

        // イメージ表示補間モードコンボボックスよりconfig内容を設定
        private void comboBoxInterpolate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxInterpolate.SelectedIndex < 0)
            {
                // With no selection, config gets High as its interpolation mode.
                mConfig.SetInterpolationMode(InterpolationMode.High); // 未選択異常時高画質に戻す
                return;
            }
            // SelectedValue is the Mode column, so it casts directly to InterpolationMode.
            mConfig.SetInterpolationMode((InterpolationMode)comboBoxInterpolate.SelectedValue);
        }






        // 選択した設定でグループ枠ハイライト変更
        private void SelectGroupHilight(int code)
        {

            // Highlights the group box that matches the mode: one group, time or weekday; any
            // other code leaves all three in normal colors.
            switch (code)
            {
                case (int)Config.SelwpCodeType.Selwp_Default:// 0=1ｸﾞﾙｰﾌﾟ:
                    groupBox1Group.BorderColor = mGroupHilight;
                    groupBox1Group.InnerColor = mGroupBGHi;
                    groupBox1Group.ForeColor = mGroupForeHi;

                    groupBoxWeek.BorderColor = mGroupNormal;
                    groupBoxWeek.InnerColor = mGroupBGNormal;
                    groupBoxWeek.ForeColor = mGroupForeNormal;

                    groupBoxHour.BorderColor = mGroupNormal;
                    groupBoxHour.InnerColor = mGroupBGNormal;
                    groupBoxHour.ForeColor = mGroupForeNormal;
                    break;

                case (int)Config.SelwpCodeType.Selwp_Time:// 2=時刻:
                    groupBox1Group.BorderColor = mGroupNormal;
                    groupBox1Group.InnerColor = mGroupBGNormal;
                    groupBox1Group.ForeColor = mGroupForeNormal;

                    groupBoxWeek.BorderColor = mGroupNormal;
                    groupBoxWeek.InnerColor = mGroupBGNormal;
                    groupBoxWeek.ForeColor = mGroupForeNormal;


                    groupBoxHour.BorderColor = mGroupHilight;
                    groupBoxHour.InnerColor = mGroupBGHi;
                    groupBoxHour.ForeColor = mGroupForeHi;
                    break;

                case (int)Config.SelwpCodeType.Selwp_Week:// 1=曜日時刻:
                    groupBox1Group.BorderColor = mGroupNormal;
                    groupBox1Group.InnerColor = mGroupBGNormal;
                    groupBox1Group.ForeColor = mGroupForeNormal;

                    // Sets the same three properties as the other cases, only in a different
                    // order.
                    groupBoxWeek.InnerColor = mGroupBGHi;
                    groupBoxWeek.BorderColor = mGroupHilight;
                    groupBoxWeek.ForeColor = mGroupForeHi;

                    groupBoxHour.InnerColor = mGroupBGNormal;
                    groupBoxHour.BorderColor = mGroupNormal;
                    groupBoxHour.ForeColor = mGroupForeNormal;
                    break;

                default:
                    groupBox1Group.BorderColor = mGroupNormal;
                    groupBox1Group.InnerColor = mGroupBGNormal;
                    groupBox1Group.ForeColor = mGroupForeNormal;

                    groupBoxWeek.BorderColor = mGroupNormal;
                    groupBoxWeek.InnerColor = mGroupBGNormal;
                    groupBoxWeek.ForeColor = mGroupForeNormal;

                    groupBoxHour.BorderColor = mGroupNormal;
                    groupBoxHour.InnerColor = mGroupBGNormal;
                    groupBoxHour.ForeColor = mGroupForeNormal;
                    break;
            }

            // 再描画する
            groupBox1Group.Invalidate();
            // Each box is invalidated so the new colors are painted.
            groupBoxWeek.Invalidate();
            groupBoxHour.Invalidate();

        }


        // 1グループ選択のコンボボックス
        private void comboBoxSel1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, so config can receive null.
            string selstr = (string)comboBoxSel1.SelectedItem;
            mConfig.Sel1Grpname = selstr;
        }


        // 曜日の壁紙グループ選択
        private void comboBoxWk1_SelectedIndexChanged(object sender, EventArgs e)
        {

            string selstr = (string)comboBoxWk1.SelectedItem;
            // Slots 0 to 6 map to comboBoxWk1 to comboBoxWk7, and slot 7 to comboBoxWkHoly.
            mConfig.SetWeekGrpname(0, selstr);
        }


        private void comboBoxWk2_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWk2.SelectedItem;
            // Slot 1 for comboBoxWk2.
            mConfig.SetWeekGrpname(1, selstr);
        }



        private void comboBoxWk3_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWk3.SelectedItem;
            // Slot 2 for comboBoxWk3.
            mConfig.SetWeekGrpname(2, selstr);
        }

        private void comboBoxWk4_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWk4.SelectedItem;
            // Slot 3 for comboBoxWk4.
            mConfig.SetWeekGrpname(3, selstr);
        }

        private void comboBoxWk5_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWk5.SelectedItem;
            // Slot 4 for comboBoxWk5.
            mConfig.SetWeekGrpname(4, selstr);
        }

        private void comboBoxWk6_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWk6.SelectedItem;
            // Slot 5 for comboBoxWk6.
            mConfig.SetWeekGrpname(5, selstr);
        }

        private void comboBoxWk7_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWk7.SelectedItem;
            // Slot 6 for comboBoxWk7.
            mConfig.SetWeekGrpname(6, selstr);
        }

        private void comboBoxWkHoly_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selstr = (string)comboBoxWkHoly.SelectedItem;
            // Slot 7 for comboBoxWkHoly.
            mConfig.SetWeekGrpname(7, selstr);
        }









        // タブの領域をクリックした際の処理
        private void tabConfig1_MouseDown(object sender, MouseEventArgs e)
        {
            // タイマーテキストボックスの値をチェック
            if (textBoxTimer.Focused == true)
            {
                // The timer box is validated when the tab area is clicked while that box has
                // focus.
                checkTextBoxTimer();
            }
        }




        // 時刻変更タブの変更チェックボックス
        private void checkBoxTmX_CheckedChanged(object sender, EventArgs e, int index, CheckBox checkbox)
        {
            // config のアイテム
            Config.TmGrpElm item = mConfig.TmGrp(index);
            // TmGrp returns null for an index it doesn't know, and then the event is ignored.
            if (item == null) // エラー
            {
                return;
            }


            // 値が異なれば、変更済みにする
            if (checkbox.Checked != item.UseFlg)
            {
                // Config is marked edited only on a real change, so setting the same value again
                // does not flag it.
                mConfig.SetConfigEdited();
            }

            // 内部値を変更
            item.UseFlg = checkbox.Checked;
        }

        // グループ名設定
        private void comboBoxTmX_SelectedIndexChanged(object sender, EventArgs e, int index, ComboBox combobox)
        {
            // config のアイテム
            Config.TmGrpElm item = mConfig.TmGrp(index);
            if (item == null) // エラー
            {
                return;
            }


            // 選択なければnull
            string itemName;
            // No selection is stored as a null group name.
            if (combobox.SelectedIndex < 0)
            {
                itemName = null;
            }
            else
            {
                itemName = (string)combobox.SelectedItem;
            }

            // 値が異なれば、変更済みにする
            if (itemName != item.Grpname) // 名前が変更
            {
                // Config is marked edited only when the name differs from the stored one, null
                // included.
                mConfig.SetConfigEdited();
            }



            // 内部値を変更
            item.Grpname = itemName;

        }


        // 値チェック
        private void checkTextBoxTmX(int index, TextBox textbox)
        {

            // 今のカーソル位置を保存
            int mySelectionStart = textbox.SelectionStart;


            // バリデート
            string srctext = onlyDigit(textbox.Text, 0);
            // A null result from onlyDigit is treated as empty text.
            if (srctext == null) { srctext = ""; }


            // 数字へ変換
            if (srctext != "")
            {
                try
                {
                    // int.Parse throws on values too large for int, and the catch turns that into
                    // "0".
                    int val = int.Parse(srctext);

                    // 負数は0
                    if (val < 0) { val = 0; }

                    // 24以上を24未満へ変更
                    val = val % 24;


                    // Negative values become 0 and values of 24 or more wrap, e.g. 25 gives "1",
                    // 24 gives "0", and 23 stays "23".
                    srctext = val.ToString();
                }
                catch (System.Exception)
                {
                    srctext = "0";
                }
            }

            // Writing Text resets the caret, so the saved position is put back right after.
            textbox.Text = srctext;
            textbox.SelectionStart = mySelectionStart;

            // バリデートした結果を再設定
            textbox.Text = srctext;


            // 内部へ反映
            Config.TmGrpElm item = mConfig.TmGrp(index);
            // Empty text is stored as an empty time string; an unknown index leaves config alone.
            if (item != null)
            {
                item.TimeStr = srctext;
            }

            // 変更フラッグをクリア
            if (index >= 0 && index < textBoxTm_changFlg.Length)
            {
                // Cleared after Text was written, because that write fires TextChanged, which sets
                // the flag again.
                textBoxTm_changFlg[index] = false;
            }
        }


        // 変更フラッグをON
        private void textBoxTmX_setchangeFlg(int index)
        {
            // Indexes outside the flag array are ignored.
            if (index >= 0 && index < textBoxTm_changFlg.Length)
            {
                textBoxTm_changFlg[index] = true;
            }
        }

        // 時刻の値をチェックしてconfigに反映
        private void textBoxTm_updateToConfig()
        {
            // テキスト変更フラッグチェック
            for (int i = 0; i < textBoxTm_changFlg.Length; i++)
            {
                // Only boxes flagged as changed since their last check are validated again.
                if (textBoxTm_changFlg[i] == true)
                {
                    TextBox textbox = textBoxTmX_getTextBox(i);
                    if (textbox != null)
                    {
                        // 値をチェック
                        checkTextBoxTmX(i, textbox);
                    }
                }
            }
        }


        // index(0-9)から textBoxを取得
        private TextBox textBoxTmX_getTextBox(int index)
        {

            // Maps slot 0 to 9 onto textBoxTm1 to textBoxTm10; any other index gives null, which
            // callers skip.
            switch (index)
            {
                case 0:
                    return textBoxTm1;
                case 1:
                    return textBoxTm2;
                case 2:
                    return textBoxTm3;
                case 3:
                    return textBoxTm4;
                case 4:
                    return textBoxTm5;
                case 5:
                    return textBoxTm6;
                case 6:
                    return textBoxTm7;
                case 7:
                    return textBoxTm8;
                case 8:
                    return textBoxTm9;
                case 9:
                    return textBoxTm10;
                default:
                    return null;
            }
        }


        // テキスト変更
        private void textBoxTmX_TextChanged(object sender, EventArgs e, int index, TextBox textbox)
        {
            // Any edit marks the box as needing validation before the next wallpaper change.
            textBoxTmX_setchangeFlg(index);

            int isel = textbox.SelectionStart;

            if (isel >= 0 && isel < textbox.Text.Length && isDigit(textbox.Text[isel], 0) != true)
            {

            }
            else if (isel > 0 && isDigit(textbox.Text[isel - 1], 0) != true)
            {

            }
        }

        // 時刻テキストボックスのキー押下
        private void textBoxTmX_KeyDown(object sender, KeyEventArgs e, int index, TextBox textbox)
        {

            // ctrlキーの状態を記録
            mControlKeyPressed = (e.Control == true || e.Alt == true);


            // リターンキーで値チェック   
            if (e.KeyCode == Keys.Return)
            {
                // Return validates right away, without waiting for the box to lose focus.
                checkTextBoxTmX(index, textbox);
            }
        }


        // ctrlキーoff
        private void textBoxTmX_KeyUp(object sender, KeyEventArgs e, int index, TextBox textbox)
        {
            // Recomputed from the modifiers still held, so releasing Ctrl or Alt clears the flag.
            mControlKeyPressed = (e.Control == true || e.Alt == true);
        }


        // 時刻テキストボックスにて入力可能な文字を設定
        private void textBoxTmX_KeyPress(object sender, KeyPressEventArgs e, int index, TextBox textbox)
        {

            // ctrlキー押下時，無視
            if (mControlKeyPressed)
            {
                // While Ctrl or Alt is held, every character passes, e.g. the control code from
                // Ctrl+V is not blocked.
                return;
            }


            // 数字キーの場合、そのまま入力
            if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
                // Digits are always allowed.
                return;
            }
            else if (e.KeyChar == '.') // 小数記号が入った場合
            {
                // 存在する文字列に.がある場合か、もしくはTextが0バイトの時終了
                if (textbox.Text.IndexOf(".") >= 0 || textbox.Text.Length == 0)
                {
                    // Both branches set Handled, and the later '.' check only returns, so a period
                    // is never typed into the box.
                    e.Handled = true;
                    return;
                }
                else
                {
                    e.Handled = true;
                }
            }

            // 制御文字はそのまま入力
            if (e.KeyChar <= 8)
            {
                // Codes 0 to 8 pass, including backspace (8); Return is handled in KeyDown
                // instead.
                return;
            }


            if (e.KeyChar == '.')
            {
                return;
            }

            // その他の文字は入力させない
            e.Handled = true;
        }

        // テキストボックスからフォーカスが外れるイベント
        private void textBoxTmX_Leave(object sender, EventArgs e, int index, TextBox textbox)
        {
            // Losing focus validates the box and writes its value to config.
            checkTextBoxTmX(index, textbox);
        }





        // 時刻タブのチェックボックス
        private void checkBoxTm1_CheckedChanged(object sender, EventArgs e)
        {
            // Each time-tab wrapper passes its slot and its own control; slot 0 is the one
            // textBoxTmX_getTextBox maps to textBoxTm1.
            checkBoxTmX_CheckedChanged(sender, e, 0, checkBoxTm1);
        }

        // 時刻タブのコンボボックス
        private void comboBoxTm1_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxTmX_SelectedIndexChanged(sender, e, 0, comboBoxTm1);
        }

        // テキスト変更
        private void textBoxTm1_TextChanged(object sender, EventArgs e)
        {
            textBoxTmX_TextChanged(sender, e, 0, textBoxTm1);
        }
        // 時刻テキストボックスのキー押下
        private void textBoxTm1_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxTmX_KeyDown(sender, e, 0, textBoxTm1);
        }

        // 時刻テキストボックスにて入力可能な文字を設定
        private void textBoxTm1_KeyPress(object sender, KeyPressEventArgs e)
        {
            textBoxTmX_KeyPress(sender, e, 0, textBoxTm1);
        }


        // ctrlキーoff
        private void textBoxTm1_KeyUp(object sender, KeyEventArgs e)
        {
            textBoxTmX_KeyUp(sender, e, 0, textBoxTm1);
        }



        // テキストボックスからフォーカスが外れるイベント
        private void textBoxTm1_Leave(object sender, EventArgs e)
        {
            textBoxTmX_Leave(sender, e, 0, textBoxTm1);
        }





        // 時刻タブのチェックボックス
        private void checkBoxTm2_CheckedChanged(object sender, EventArgs e)
        {
            // The same wrappers for slot 1, matching textBoxTm2.
            checkBoxTmX_CheckedChanged(sender, e, 1, checkBoxTm2);
        }

        // 時刻タブのコンボボックス
        private void comboBoxTm2_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxTmX_SelectedIndexChanged(sender, e, 1, comboBoxTm2);
        }

        // テキスト変更
        private void textBoxTm2_TextChanged(object sender, EventArgs e)
        {
            textBoxTmX_TextChanged(sender, e, 1, textBoxTm2);
        }
        // 時刻テキストボックスのキー押下
        private void textBoxTm2_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxTmX_KeyDown(sender, e, 1, textBoxTm2);
        }

        // 時刻テキストボックスにて入力可能な文字を設定
        private void textBoxTm2_KeyPress(object sender, KeyPressEventArgs e)
        {
            textBoxTmX_KeyPress(sender, e, 1, textBoxTm2);
        }


        // ctrlキーoff
        private void textBoxTm2_KeyUp(object sender, KeyEventArgs e)
        {
            textBoxTmX_KeyUp(sender, e, 1, textBoxTm2);
        }



        // テキストボックスからフォーカスが外れるイベント
        private void textBoxTm2_Leave(object sender, EventArgs e)
        {
            textBoxTmX_Leave(sender, e, 1, textBoxTm2);
        }




        // 時刻タブのチェックボックス
        private void checkBoxTm3_CheckedChanged(object sender, EventArgs e)
        {
            // The same wrappers for slot 2, matching textBoxTm3.
            checkBoxTmX_CheckedChanged(sender, e, 2, checkBoxTm3);
        }

        // 時刻タブのコンボボックス
        private void comboBoxTm3_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxTmX_SelectedIndexChanged(sender, e, 2, comboBoxTm3);
        }

        // テキスト変更
        private void textBoxTm3_TextChanged(object sender, EventArgs e)
        {
            textBoxTmX_TextChanged(sender, e, 2, textBoxTm3);
        }
        // 時刻テキストボックスのキー押下
        private void textBoxTm3_KeyDown(object sender, KeyEventArgs e)
        {
            textBoxTmX_KeyDown(sender, e, 2, textBoxTm3);
        }

        // 時刻テキストボックスにて入力可能な文字を設定
        private void textBoxTm3_KeyPress(object sender, KeyPressEventArgs e)
        {
            textBoxTmX_KeyPress(sender, e, 2, textBoxTm3);
        }
    }
}
