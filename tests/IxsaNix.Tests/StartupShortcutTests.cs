/*
 * Tests Form1's startup-registration button. After an OK answer, the first click writes one .lnk
 * file whose lines give the executable path, the startup folder and the description resource, and
 * the button text changes to the remove label. A second OK click deletes that file and restores
 * the entry label. The constructor creates a unique temp folder and makes it the current
 * directory, and Dispose restores the old directory and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// スタートアップに登録 (Form1 のボタンと IWshRuntimeLibrary の代役)
    /// </summary>
    public class StartupShortcutTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no dashes, so each test instance gets its
        /// own folder name.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "ixsanix-startup-" + Guid.NewGuid().ToString("N"));
        private readonly string mOldCwd = Environment.CurrentDirectory;

        public StartupShortcutTests()
        {
            Directory.CreateDirectory(mDir);
            // Mono のスタートアップフォルダは "" なので、ショートカットはカレントフォルダに置かれる
            Environment.CurrentDirectory = mDir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = mOldCwd;
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void StartupButton_AfterOk_WritesShortcutToProgram_ThenRemovesIt()
        {
            Form1 form = FormHarness.OpenForm1();
            try
            {
                Button button = FormHarness.Field<Button>(form, "buttonStatup");
                Assert.Equal(Properties.Resources.StrStartupEntry, button.Text);

                FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.OK);
                FormHarness.Call(form, "buttonStatup_Click", button, EventArgs.Empty);
                // Single throws unless the folder holds exactly one .lnk, so the click must create
                // one shortcut.
                string lnk = Directory.GetFiles(mDir, "*.lnk").Single();
                // The shortcut is read as plain Key=Value lines, so each property is checked by an
                // exact line match.
                string[] lines = File.ReadAllLines(lnk);
                Assert.Contains("TargetPath=" + Application.ExecutablePath, lines);
                Assert.Contains("WorkingDirectory=" + Application.StartupPath, lines);
                Assert.Contains("Description=" + Properties.Resources.shortcutStartupDesc, lines);
                Assert.Equal(Properties.Resources.StrStartupRemove, button.Text);

                FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.OK);
                FormHarness.Call(form, "buttonStatup_Click", button, EventArgs.Empty);
                Assert.False(File.Exists(lnk));
                Assert.Equal(Properties.Resources.StrStartupEntry, button.Text);
            }
            finally
            {
                // Exit sits in finally, so the form is closed even when an assertion fails.
                FormHarness.Exit(form);
            }
        }
    }
}
