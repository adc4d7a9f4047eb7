/*
 * Checks that Form1 opens with its five tabs, and that a timer value and the minimize-at-start
 * flag come back after a close and reopen. Each test starts with FormHarness.NewConfigFolder and
 * looks for saved files under FormHarness.ConfigPath. The second test checks that the
 * delete-settings handler removes config1.xml and wplist.Default.xml once its confirmation is
 * answered OK.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 起動・終了時の保存・トレイ
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartShowsTabsAndSettingsSurviveRestart()
        {
            FormHarness.NewConfigFolder();
            Form1 f = FormHarness.OpenForm1();
            TabControl tabs = FormHarness.Field<TabControl>(f, "tabControl1");
            Assert.Equal(new[] { "壁紙リスト", "タイマー設定", "表示エフェクト", "カレンダー", "起動その他" },
                new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text, tabs.TabPages[3].Text, tabs.TabPages[4].Text });
            // Both values are set before Exit and read again after reopening, so they must pass
            // through the saved config1.xml.
            FormHarness.Field<TextBox>(f, "textBoxTimer").Text = "7";
            FormHarness.Field<CheckBox>(f, "checkBoxMinimizeStart").Checked = true;
            FormHarness.Exit(f);
            Assert.True(File.Exists(Path.Combine(FormHarness.ConfigPath, "config1.xml")));

            f = FormHarness.OpenForm1();
            Assert.Equal("7", FormHarness.Field<TextBox>(f, "textBoxTimer").Text);
            Assert.True(FormHarness.Field<CheckBox>(f, "checkBoxMinimizeStart").Checked);
            // 最小化でタスクバーから外すと Mono はハンドルを作り直して Load を再び呼ぶ: 二重起動扱いで閉じてはならない
            f.ShowInTaskbar = false;
            // Pump lets the handle re-creation and the repeated Load run before the form's state
            // is asserted.
            FormHarness.Pump();
            Assert.False(f.IsDisposed);
            Assert.True(f.Visible);
            // Clearing the flag before the final Exit leaves minimize-at-start off in the saved
            // config.
            FormHarness.Field<CheckBox>(f, "checkBoxMinimizeStart").Checked = false;
            FormHarness.Exit(f);
        }

        [Fact]
        public void DeleteSettings_RemovesTheSavedFilesAfterConfirming()
        {
            FormHarness.NewConfigFolder();
            Form1 f = FormHarness.OpenForm1();
            FormHarness.Field<TextBox>(f, "textBoxTimer").Text = "3";
            FormHarness.Exit(f);
            string config1 = Path.Combine(FormHarness.ConfigPath, "config1.xml");
            Assert.True(File.Exists(config1));

            f = FormHarness.OpenForm1();
            // The OK answer is queued before the handler is called, so the OK/Cancel prompt it
            // raises gets OK.
            FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.OK);
            FormHarness.Call(f, "buttonDelReg_Click", f, System.EventArgs.Empty);
            Assert.False(File.Exists(config1));
            Assert.False(File.Exists(Path.Combine(FormHarness.ConfigPath, "wplist.Default.xml")));
            // The form is disposed directly instead of through Exit, so the program mutex is
            // released by a separate call.
            f.Dispose();
            FormHarness.ReleaseProgramMutex();
        }
    }
}
