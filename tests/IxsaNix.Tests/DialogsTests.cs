/*
 * Opens Form1 or a dialog, queues the reply to each modal dialog with FormHarness.AnswerNext
 * before calling the handler that shows it, then checks controls, captured values and files under
 * the config folder. Values read inside a callback are copied into locals and asserted after the
 * handler returns. A nested AnswerNext inside a callback answers a message box that the dialog
 * itself opens. The constructor and Dispose give each test instance its own XDG_DATA_HOME folder.
 * Tests that change process-wide state, such as the picture extension list or the save path, put
 * it back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// Form1 から開くダイアログと、その結果の行き先
    /// </summary>
    public class DialogsTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits without hyphens, so each instance gets a new
        /// folder. xUnit makes one instance per test.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "ixsanix-dialogs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept so Dispose can put the variable back. If it was unset this is null, and setting
        /// null removes the variable again.
        /// </summary>
        private readonly string mOldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public DialogsTests()
        {
            Directory.CreateDirectory(mDir);
            // Mono は HOME を起動時に読むだけなので、設定フォルダは XDG_DATA_HOME で一時フォルダへ向ける
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", mDir);
        }

        public void Dispose()
        {
            // The mutex is released and the variable restored before the folder is deleted
            // recursively, so the next test starts with neither a held mutex nor this folder.
            FormHarness.ReleaseProgramMutex();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", mOldDataHome);
            Directory.Delete(mDir, true);
        }

        // ---- 手段 ----

        private static T Ctl<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls. Single throws when the name matches no control or more
            // than one, so a renamed or duplicated control fails the test here.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Press(Control parent, string button)
        {
            Ctl<Button>(parent, button).PerformClick();
        }

        // ---- 仕事ごと ----

        [Fact]
        public void NewGroup_IsSavedInConfigAndWpList_AndDeletedAfterConfirming()
        {
            string cfg;
            using (Form1 form = FormHarness.OpenForm1())
            {
                // The answer is None and the callback presses OK itself, so the dialog closes
                // through its own button code as it would for a user.
                FormHarness.AnswerNext<TextInputForm>(DialogResult.None, d => { Ctl<TextBox>(d, "textBoxInput").Text = "風景"; Press(d, "buttonOK"); });
                FormHarness.Call(form, "btnWpGrpNew_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                Assert.Contains("風景", Ctl<ListBox>(form, "listBoxWpGrp").Items.Cast<string>());
                form.Close();
                // The config path is read only after Close, because the checks below need what was
                // saved when the form closed.
                cfg = Program.GetConfigBasePath();
            }
            Assert.Contains("風景", File.ReadAllText(Path.Combine(cfg, "config1.xml")));
            // Each group gets its own list file named wplist.<group>.xml beside config1.xml.
            Assert.True(File.Exists(Path.Combine(cfg, "wplist.風景.xml")));

            // A second form is opened so the delete works on a group loaded back from the saved
            // config, not one still held in memory.
            using (Form1 form = FormHarness.OpenForm1())
            {
                ListBox groups = Ctl<ListBox>(form, "listBoxWpGrp");
                groups.SelectedItem = "風景";
                string asked = null;
                // The message box text is captured to check that the confirmation names the group
                // being deleted.
                FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.None, m => { asked = m.Desc; Press(m, "buttonOK"); });
                FormHarness.Call(form, "deleteToolStripMenuItem1_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                Assert.Contains("風景", asked);
                Assert.DoesNotContain("風景", groups.Items.Cast<string>());
                form.Close();
            }
            // After the second Close the saved config no longer holds the group, so the delete
            // reached the file as well as the list box.
            Assert.DoesNotContain("風景", File.ReadAllText(Path.Combine(cfg, "config1.xml")));
        }

        [Fact]
        public void LogMenu_ShowsTheLogReadOnly()
        {
            // The log line is added before the form opens, and the dialog is expected to show it.
            MsgBoxLog.AddLogText("壁紙ログのテスト行");
            using (Form1 form = FormHarness.OpenForm1())
            {
                string shown = null;
                bool readOnly = false;
                FormHarness.AnswerNext<LogTextForm>(DialogResult.None, d =>
                {
                    TextBox log = Ctl<TextBox>(d, "textBoxLog");
                    shown = log.Text;
                    readOnly = log.ReadOnly;
                    Press(d, "buttonClose");
                });
                FormHarness.Call(form, "logTextToolStripMenuItem_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                Assert.Contains("壁紙ログのテスト行", shown);
                Assert.True(readOnly);
                form.Close();
            }
        }

        [Fact]
        public void ProgressLog_TrimmedWhenLong_LeavesTheClipboardAlone()
        {
            using (ProgressLogForm f = new ProgressLogForm())
            {
                f.Show();
                Clipboard.SetText("keep");
                // 140 lines of 1000 characters come to more than 140,000 characters. The range
                // below, 1 to 128,000, passes only if the box trimmed old text without emptying
                // itself.
                for (int i = 0; i < 140; i++)
                {
                    f.AddTextLine("{0}", new string('x', 1000));
                }
                Assert.InRange(Ctl<RichTextBox>(f, "richTextBox1").TextLength, 1, 128 * 1000);
                // The clipboard still holds "keep", so trimming must not go through cut or copy.
                Assert.Equal("keep", Clipboard.GetText());
            }
        }

        [Fact]
        public void AboutMenu_ShowsItsTextAndTheConfigPath()
        {
            using (Form1 form = FormHarness.OpenForm1())
            {
                string message = null, path = null;
                FormHarness.AnswerNext<AboutDlg>(DialogResult.None, d =>
                {
                    message = Ctl<TextBox>(d, "textBoxMessage").Text;
                    path = Ctl<TextBox>(d, "textBoxConfigPath").Text;
                    Press(d, "buttonOK");
                });
                FormHarness.Call(form, "aboutToolStripMenuItem_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                // IntPtr.Size * 8 is 64 in a 64-bit process and 32 in a 32-bit one, so the text
                // must match the running process.
                Assert.Contains(string.Format(Properties.Resources.aboutBitRunFmt, IntPtr.Size * 8), message);
                Assert.Equal(Program.GetConfigBasePath(), path);
                form.Close();
            }
        }

        [Fact]
        public void UsageDocument_IsShippedBesideTheExe()
        {
            // CodeBase is a file URI, and LocalPath turns it into a path, so the document is
            // looked for beside the built assembly.
            string exedir = Path.GetDirectoryName(new Uri(typeof(Form1).Assembly.CodeBase).LocalPath);
            string doc = File.ReadAllText(Path.Combine(exedir, "document", "index.html"));
            Assert.Contains("壁紙リスト", doc);
            Assert.Contains("保存場所の変更", doc);
        }

        [Fact]
        public void HolidayFile_BecomesHolydaysTxt_AndColoursTheCalendar()
        {
            string src = Path.Combine(mDir, "myholidays.txt");
            File.WriteAllText(src, "# テスト\nHolyday\t6/10\t2000\t0\t記念日\n", new UTF8Encoding(false));
            using (Form1 form = FormHarness.OpenForm1())
            {
                Config config = FormHarness.Field<Config>(form, "mConfig");
                // 2031-06-10 is checked before and after, so the change can only come from the new
                // file.
                Assert.False(config.GetWallParams().IsAnyHolyday(2031, 6, 10));
                FormHarness.AnswerNext<HolidayDlg>(DialogResult.None, d =>
                {
                    Ctl<TextBox>(d, "textBoxNewFile").Text = src;
                    Ctl<CheckBox>(d, "checkBoxUseFile").Checked = true;
                    Press(d, "buttonOK");
                });
                FormHarness.Call(form, "buttonCalDef_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                // The chosen file is copied with its text unchanged to Holydays.txt in the config
                // folder.
                Assert.Equal(File.ReadAllText(src), File.ReadAllText(Path.Combine(Program.GetConfigBasePath(), "Holydays.txt")));
                // The calendar does not see the new file until SetupHolydaysIfChanged has run.
                config.SetupHolydaysIfChanged();
                Assert.True(config.GetWallParams().IsAnyHolyday(2031, 6, 10));
                form.Close();
            }
        }

        [Fact]
        public void SavePath_MovesTheSettings_AndTheNextStartReadsThemThere()
        {
            string newdir = Path.Combine(mDir, "新しい設定", "IxsaNix");
            try
            {
                string olddir;
                using (Form1 form = FormHarness.OpenForm1())
                {
                    // A non-default setting is saved first so the third start can show it was read
                    // from the new folder.
                    Ctl<CheckBox>(form, "checkBoxStopBusy").Checked = true;
                    form.Close();
                    olddir = Program.GetConfigBasePath();
                }
                using (Form1 form = FormHarness.OpenForm1())
                {
                    FormHarness.AnswerNext<SavePathDlg>(DialogResult.None, d =>
                    {
                        Ctl<CheckBox>(d, "checkBoxUsePath").Checked = true;
                        Ctl<TextBox>(d, "textBoxPath").Text = newdir;
                        Press(d, "buttonOK");
                    });
                    FormHarness.Call(form, "buttonSavePath_Click", null, EventArgs.Empty);
                    FormHarness.AssertAnswered();
                    form.Close();
                }
                // Removing the old config1.xml means the third start can only have found the
                // setting under newdir.
                File.Delete(Path.Combine(olddir, "config1.xml"));
                using (Form1 form = FormHarness.OpenForm1())
                {
                    Assert.Equal(newdir, Program.GetConfigBasePath());
                    Assert.True(Ctl<CheckBox>(form, "checkBoxStopBusy").Checked);
                    form.Close();
                }
            }
            finally
            {
                // The user-defined save path is cleared even on failure, so later tests use the
                // default location again.
                Program.Config_SetUserDefinePath(null, false);
            }
        }

        [Fact]
        public void AddedExtension_AppearsInTheList_AndIsUsed()
        {
            WPFileNameExt.ExtElem[] before = null;
            try
            {
                using (Form1 form = FormHarness.OpenForm1())
                {
                    before = WPFileNameExt.GetPictExts();
                    string jpegDesc = null;
                    bool listed = false;
                    FormHarness.AnswerNext<SelFileExts>(DialogResult.None, s =>
                    {
                        ListView list = Ctl<ListView>(s, "listView1");
                        jpegDesc = list.Items.Cast<ListViewItem>().Single(i => i.Text == ".jpeg").SubItems[1].Text;
                        FormHarness.AnswerNext<SelFileExtsAdd>(DialogResult.None, a =>
                        {
                            // The extension is typed in upper case, and the check below expects it
                            // listed as ".webp" in lower case.
                            Ctl<TextBox>(a, "textBoxExt").Text = ".WEBP";
                            Ctl<TextBox>(a, "textBoxDesc").Text = "WebP画像";
                            Press(a, "buttonOK");
                        });
                        Press(s, "buttonAdd");
                        listed = list.Items.Cast<ListViewItem>().Any(i => i.Text == ".webp" && i.SubItems[1].Text == "WebP画像");
                        Press(s, "buttonOK");
                    });
                    FormHarness.Call(form, "buttonExtPict_Click", null, EventArgs.Empty);
                    FormHarness.AssertAnswered();
                    Assert.Equal(Properties.Resources.extDesc_jpg, jpegDesc);
                    Assert.True(listed);
                    // The new extension must be in the process-wide list and enabled, not only
                    // shown in the dialog.
                    Assert.Contains(WPFileNameExt.GetPictExts(), e => e.ext == ".webp" && e.enable);
                    form.Close();
                }
            }
            finally
            {
                if (before != null)
                {
                    // The extension list outlives the form, so it is put back for the tests that
                    // follow.
                    WPFileNameExt.SetPictExts(before);
                }
            }
        }

        [Fact]
        public void RemovedExtension_IsSavedAtExit()
        {
            WPFileNameExt.ExtElem[] before = null;
            try
            {
                Form1 form = FormHarness.OpenForm1();
                before = WPFileNameExt.GetPictExts();
                FormHarness.AnswerNext<SelFileExts>(DialogResult.None, s =>
                {
                    Ctl<ListView>(s, "listView1").Items.Cast<ListViewItem>().Single(i => i.Text == ".gif").Selected = true;
                    // The confirmation answer is queued before Remove is pressed, because Remove
                    // opens that message box while this callback is still running.
                    FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.None, m => Press(m, "buttonOK"));
                    Press(s, "buttonRemove");
                    Press(s, "buttonOK");
                });
                FormHarness.Call(form, "buttonExtPict_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                // Exit rather than Close is used here, and the extension list is expected to be
                // written to config1.xml when the program exits.
                FormHarness.Exit(form);
                string cfg = File.ReadAllText(Path.Combine(FormHarness.ConfigPath, "config1.xml"));
                // ".png" being present shows the list was written. ".gif" being absent shows the
                // removal was saved with it.
                Assert.Contains(".png", cfg);
                Assert.DoesNotContain(".gif", cfg);
            }
            finally
            {
                if (before != null)
                {
                    WPFileNameExt.SetPictExts(before);
                }
            }
        }

        // ---- 規則 ----

        [Fact]
        public void EmptyGroupName_AddsNoGroup()
        {
            using (Form1 form = FormHarness.OpenForm1())
            {
                ListBox groups = Ctl<ListBox>(form, "listBoxWpGrp");
                int count = groups.Items.Count;
                // A name of only spaces counts as empty, so the group count must stay the same.
                FormHarness.AnswerNext<TextInputForm>(DialogResult.None, d => { Ctl<TextBox>(d, "textBoxInput").Text = "  "; Press(d, "buttonOK"); });
                FormHarness.Call(form, "btnWpGrpNew_Click", null, EventArgs.Empty);
                FormHarness.AssertAnswered();
                Assert.Equal(count, groups.Items.Count);
                form.Close();
            }
        }

        [Fact]
        public void ExtensionWithoutDot_IsRefused()
        {
            // The dialog is made directly. The answer is queued first because ShowDialog blocks
            // until the callback closes it.
            using (SelFileExtsAdd dlg = new SelFileExtsAdd())
            {
                string refused = null;
                bool stayedOpen = false;
                FormHarness.AnswerNext<SelFileExtsAdd>(DialogResult.None, d =>
                {
                    Ctl<TextBox>(d, "textBoxExt").Text = "webp";
                    FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.None, m => { refused = m.Desc; Press(m, "buttonOK"); });
                    Press(d, "buttonOK");
                    // Visible still being true after the refused OK shows the dialog stayed open
                    // for a second try.
                    stayedOpen = d.Visible;
                    Ctl<TextBox>(d, "textBoxExt").Text = ".webp";
                    Press(d, "buttonOK");
                });
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                FormHarness.AssertAnswered();
                Assert.Equal(Properties.Resources.extAddNotDot, refused);
                Assert.True(stayedOpen);
                Assert.Equal(".webp", dlg.ExtName);
            }
        }

        [Fact]
        public void SavePath_RefusesAnEmptyOrReadOnlyFolder()
        {
            // New folders cannot be created under /proc on Linux, so this path acts as a read-only
            // place.
            string readOnly = "/proc/ixsanix-readonly";
            using (SavePathDlg dlg = new SavePathDlg())
            {
                List<string> seen = new List<string>();
                FormHarness.AnswerNext<SavePathDlg>(DialogResult.None, d =>
                {
                    Ctl<CheckBox>(d, "checkBoxUsePath").Checked = true;
                    FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.None, m => { seen.Add(m.Desc); Press(m, "buttonOK"); });
                    // The first OK is pressed with an empty path, which gives savePathDisableMsg1.
                    // The second uses the read-only path, which gives the message with %1
                    // replaced.
                    Press(d, "buttonOK");
                    Ctl<TextBox>(d, "textBoxPath").Text = readOnly;
                    FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.None, m => { seen.Add(m.Desc); Press(m, "buttonOK"); });
                    Press(d, "buttonOK");
                    seen.Add(d.Visible ? "open" : "closed");
                    Press(d, "buttonCancel");
                });
                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
                FormHarness.AssertAnswered();
                // The order matters: the empty-path message, then the read-only message, then
                // "open" from the visibility check.
                Assert.Equal(new[] {
                    Properties.Resources.savePathDisableMsg1,
                    Properties.Resources.savePathReadonlyMsg1.Replace("%1", readOnly),
                    "open" }, seen);
                // The refused path must not have been created.
                Assert.False(Directory.Exists(readOnly));
            }
        }

        // ---- 直した箇所 ----

        [Fact]
        public void FindSubDirectoryAndDepth_AreKeptAtExit()
        {
            using (Form1 form = FormHarness.OpenForm1())
            {
                Ctl<CheckBox>(form, "checkBoxFindSubDir").Checked = false;
                // Both values are read back after a fresh open, so they must be saved when the
                // form closes.
                Ctl<TextBox>(form, "textBoxFindMaxDepth").Text = "3";
                form.Close();
            }
            using (Form1 form = FormHarness.OpenForm1())
            {
                Assert.False(Ctl<CheckBox>(form, "checkBoxFindSubDir").Checked);
                Assert.Equal("3", Ctl<TextBox>(form, "textBoxFindMaxDepth").Text);
                form.Close();
            }
        }

        [Fact]
        public void OverlayOpacity_DropsADot()
        {
            using (Form1 form = FormHarness.OpenForm1())
            {
                TextBox alpha = Ctl<TextBox>(form, "textBoxEffFillAlpha");
                // The dot is dropped from the box as soon as it is typed, and 12 reaches the alpha
                // of LastAlphaColorWP right away.
                alpha.Text = "12.";
                Assert.Equal("12", alpha.Text);
                Assert.Equal(12, FormHarness.Field<Config>(form, "mConfig").GetWallParams().LastAlphaColorWP.A);
                form.Close();
            }
        }
    }
}
