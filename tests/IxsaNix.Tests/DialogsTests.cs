using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace IxsaNix.Tests
{
    /// <summary>
    /// Form1 から開くダイアログ (issue 4) と、その結果の行き先
    /// </summary>
    public class DialogsTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "ixsanix-dialogs-" + Guid.NewGuid().ToString("N"));
        private readonly string mOldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly List<Timer> mTimers = new List<Timer>();
        private Exception mError;

        public DialogsTests()
        {
            Directory.CreateDirectory(mDir);
            // Mono は HOME を起動時に読むだけなので、設定フォルダは XDG_DATA_HOME で一時フォルダへ向ける
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", mDir);
        }

        public void Dispose()
        {
            mTimers.ForEach(t => t.Dispose());
            ReleaseProgramMutex();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", mOldDataHome);
            Directory.Delete(mDir, true);
        }

        // ---- 手段 ----

        /// <summary>Form1 が持つ多重起動防止の Mutex を放す(同じプロセスで何度も起動するため)</summary>
        private static void ReleaseProgramMutex()
        {
            FieldInfo field = typeof(Program).GetField("mMutex", BindingFlags.NonPublic | BindingFlags.Static);
            Mutex mutex = (Mutex)field.GetValue(null);
            if (mutex != null)
            {
                try
                {
                    mutex.ReleaseMutex();
                }
                catch (ApplicationException)
                {
                }
                mutex.Dispose();
                field.SetValue(null, null);
            }
        }

        private static Form1 OpenForm1()
        {
            ReleaseProgramMutex();
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        private static Config ConfigOf(Form1 form)
        {
            return (Config)typeof(Form1).GetField("mConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Form1 のボタン・メニューのハンドラを実行する</summary>
        private static void Perform(Form1 form, string handler)
        {
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static T Ctl<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Press(Control parent, string button)
        {
            Ctl<Button>(parent, button).PerformClick();
        }

        /// <summary>T のダイアログが開いたら answer で答える(モーダル表示中のタイマーで)</summary>
        private void WhenShown<T>(Action<T> answer) where T : Form
        {
            Timer timer = new Timer();
            mTimers.Add(timer);
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                T dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dlg == null)
                {
                    return;
                }
                timer.Stop();
                try
                {
                    answer(dlg);
                }
                catch (Exception ex)
                {
                    mError = ex;
                    dlg.Close();
                }
            };
            timer.Start();
        }

        private void AssertAnswered()
        {
            if (mError != null)
            {
                throw new Exception("answering the dialog failed", mError);
            }
        }

        // ---- 仕事ごと ----

        [Fact]
        public void NewGroup_IsSavedInConfigAndWpList_AndDeletedAfterConfirming()
        {
            string cfg;
            using (Form1 form = OpenForm1())
            {
                WhenShown<TextInputForm>(d => { Ctl<TextBox>(d, "textBoxInput").Text = "風景"; Press(d, "buttonOK"); });
                Perform(form, "btnWpGrpNew_Click");
                AssertAnswered();
                Assert.Contains("風景", Ctl<ListBox>(form, "listBoxWpGrp").Items.Cast<string>());
                form.Close();
                cfg = Program.GetConfigBasePath();
            }
            Assert.Contains("風景", File.ReadAllText(Path.Combine(cfg, "config1.xml")));
            Assert.True(File.Exists(Path.Combine(cfg, "wplist.風景.xml")));

            using (Form1 form = OpenForm1())
            {
                ListBox groups = Ctl<ListBox>(form, "listBoxWpGrp");
                groups.SelectedItem = "風景";
                string asked = null;
                WhenShown<MsgBoxOkCancel>(m => { asked = m.Desc; Press(m, "buttonOK"); });
                Perform(form, "deleteToolStripMenuItem1_Click");
                AssertAnswered();
                Assert.Contains("風景", asked);
                Assert.DoesNotContain("風景", groups.Items.Cast<string>());
                form.Close();
            }
            Assert.DoesNotContain("風景", File.ReadAllText(Path.Combine(cfg, "config1.xml")));
        }

        [Fact]
        public void LogMenu_ShowsTheLogReadOnly()
        {
            MsgBoxLog.AddLogText("壁紙ログのテスト行");
            using (Form1 form = OpenForm1())
            {
                string shown = null;
                bool readOnly = false;
                WhenShown<LogTextForm>(d =>
                {
                    TextBox log = Ctl<TextBox>(d, "textBoxLog");
                    shown = log.Text;
                    readOnly = log.ReadOnly;
                    Press(d, "buttonClose");
                });
                Perform(form, "logTextToolStripMenuItem_Click");
                AssertAnswered();
                Assert.Contains("壁紙ログのテスト行", shown);
                Assert.True(readOnly);
                form.Close();
            }
        }

        [Fact]
        public void AboutMenu_ShowsItsTextAndTheConfigPath()
        {
            using (Form1 form = OpenForm1())
            {
                string message = null, path = null;
                WhenShown<AboutDlg>(d =>
                {
                    message = Ctl<TextBox>(d, "textBoxMessage").Text;
                    path = Ctl<TextBox>(d, "textBoxConfigPath").Text;
                    Press(d, "buttonOK");
                });
                Perform(form, "aboutToolStripMenuItem_Click");
                AssertAnswered();
                Assert.Contains(string.Format(Properties.Resources.aboutBitRunFmt, IntPtr.Size * 8), message);
                Assert.Equal(Program.GetConfigBasePath(), path);
                form.Close();
            }
        }

        [Fact]
        public void UsageDocument_IsShippedBesideTheExe()
        {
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
            using (Form1 form = OpenForm1())
            {
                Config config = ConfigOf(form);
                Assert.False(config.GetWallParams().IsAnyHolyday(2031, 6, 10));
                WhenShown<HolidayDlg>(d =>
                {
                    Ctl<TextBox>(d, "textBoxNewFile").Text = src;
                    Ctl<CheckBox>(d, "checkBoxUseFile").Checked = true;
                    Press(d, "buttonOK");
                });
                Perform(form, "buttonCalDef_Click");
                AssertAnswered();
                Assert.Equal(File.ReadAllText(src), File.ReadAllText(Path.Combine(Program.GetConfigBasePath(), "Holydays.txt")));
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
                using (Form1 form = OpenForm1())
                {
                    Ctl<CheckBox>(form, "checkBoxStopBusy").Checked = true;
                    form.Close();
                    olddir = Program.GetConfigBasePath();
                }
                using (Form1 form = OpenForm1())
                {
                    WhenShown<SavePathDlg>(d =>
                    {
                        Ctl<CheckBox>(d, "checkBoxUsePath").Checked = true;
                        Ctl<TextBox>(d, "textBoxPath").Text = newdir;
                        Press(d, "buttonOK");
                    });
                    Perform(form, "buttonSavePath_Click");
                    AssertAnswered();
                    form.Close();
                }
                File.Delete(Path.Combine(olddir, "config1.xml"));
                using (Form1 form = OpenForm1())
                {
                    Assert.Equal(newdir, Program.GetConfigBasePath());
                    Assert.True(Ctl<CheckBox>(form, "checkBoxStopBusy").Checked);
                    form.Close();
                }
            }
            finally
            {
                Program.Config_SetUserDefinePath(null, false);
            }
        }

        [Fact]
        public void AddedExtension_AppearsInTheList_AndIsUsed()
        {
            WPFileNameExt.ExtElem[] before = null;
            try
            {
                using (Form1 form = OpenForm1())
                {
                    before = WPFileNameExt.GetPictExts();
                    string jpegDesc = null;
                    bool listed = false;
                    WhenShown<SelFileExts>(s =>
                    {
                        ListView list = Ctl<ListView>(s, "listView1");
                        jpegDesc = list.Items.Cast<ListViewItem>().Single(i => i.Text == ".jpeg").SubItems[1].Text;
                        WhenShown<SelFileExtsAdd>(a =>
                        {
                            Ctl<TextBox>(a, "textBoxExt").Text = ".WEBP";
                            Ctl<TextBox>(a, "textBoxDesc").Text = "WebP画像";
                            Press(a, "buttonOK");
                        });
                        Press(s, "buttonAdd");
                        listed = list.Items.Cast<ListViewItem>().Any(i => i.Text == ".webp" && i.SubItems[1].Text == "WebP画像");
                        Press(s, "buttonOK");
                    });
                    Perform(form, "buttonExtPict_Click");
                    AssertAnswered();
                    Assert.Equal(Properties.Resources.extDesc_jpg, jpegDesc);
                    Assert.True(listed);
                    Assert.Contains(WPFileNameExt.GetPictExts(), e => e.ext == ".webp" && e.enable);
                    form.Close();
                }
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
            using (Form1 form = OpenForm1())
            {
                ListBox groups = Ctl<ListBox>(form, "listBoxWpGrp");
                int count = groups.Items.Count;
                WhenShown<TextInputForm>(d => { Ctl<TextBox>(d, "textBoxInput").Text = "  "; Press(d, "buttonOK"); });
                Perform(form, "btnWpGrpNew_Click");
                AssertAnswered();
                Assert.Equal(count, groups.Items.Count);
                form.Close();
            }
        }

        [Fact]
        public void ExtensionWithoutDot_IsRefused()
        {
            using (SelFileExtsAdd dlg = new SelFileExtsAdd())
            {
                string refused = null;
                bool stayedOpen = false;
                WhenShown<SelFileExtsAdd>(d =>
                {
                    Ctl<TextBox>(d, "textBoxExt").Text = "webp";
                    WhenShown<MsgBoxOkCancel>(m => { refused = m.Desc; Press(m, "buttonOK"); });
                    Press(d, "buttonOK");
                    stayedOpen = d.Visible;
                    Ctl<TextBox>(d, "textBoxExt").Text = ".webp";
                    Press(d, "buttonOK");
                });
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                AssertAnswered();
                Assert.Equal(Properties.Resources.extAddNotDot, refused);
                Assert.True(stayedOpen);
                Assert.Equal(".webp", dlg.ExtName);
            }
        }

        [Fact]
        public void SavePath_RefusesAnEmptyOrReadOnlyFolder()
        {
            string readOnly = "/proc/ixsanix-readonly";
            using (SavePathDlg dlg = new SavePathDlg())
            {
                List<string> seen = new List<string>();
                WhenShown<SavePathDlg>(d =>
                {
                    Ctl<CheckBox>(d, "checkBoxUsePath").Checked = true;
                    WhenShown<MsgBoxOkCancel>(m => { seen.Add(m.Desc); Press(m, "buttonOK"); });
                    Press(d, "buttonOK");
                    Ctl<TextBox>(d, "textBoxPath").Text = readOnly;
                    WhenShown<MsgBoxOkCancel>(m => { seen.Add(m.Desc); Press(m, "buttonOK"); });
                    Press(d, "buttonOK");
                    seen.Add(d.Visible ? "open" : "closed");
                    Press(d, "buttonCancel");
                });
                Assert.Equal(DialogResult.Cancel, dlg.ShowDialog());
                AssertAnswered();
                Assert.Equal(new[] {
                    Properties.Resources.savePathDisableMsg1,
                    Properties.Resources.savePathReadonlyMsg1.Replace("%1", readOnly),
                    "open" }, seen);
                Assert.False(Directory.Exists(readOnly));
            }
        }

        // ---- 直した箇所 ----

        [Fact]
        public void FindSubDirectoryAndDepth_AreKeptAtExit()
        {
            using (Form1 form = OpenForm1())
            {
                Ctl<CheckBox>(form, "checkBoxFindSubDir").Checked = false;
                Ctl<TextBox>(form, "textBoxFindMaxDepth").Text = "3";
                form.Close();
            }
            using (Form1 form = OpenForm1())
            {
                Assert.False(Ctl<CheckBox>(form, "checkBoxFindSubDir").Checked);
                Assert.Equal("3", Ctl<TextBox>(form, "textBoxFindMaxDepth").Text);
                form.Close();
            }
        }

        [Fact]
        public void OverlayOpacity_DropsADot()
        {
            using (Form1 form = OpenForm1())
            {
                TextBox alpha = Ctl<TextBox>(form, "textBoxEffFillAlpha");
                alpha.Text = "12.";
                Assert.Equal("12", alpha.Text);
                Assert.Equal(12, ConfigOf(form).GetWallParams().LastAlphaColorWP.A);
                form.Close();
            }
        }
    }
}
