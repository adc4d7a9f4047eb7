/*
 * Drives Form1 as a user would and checks the result through the bitmap file at
 * Program.GetBmpTmpPathName() and the current list's saved index. Form1's private controls, fields
 * and handlers are reached by name through FormHarness. Each test starts with NewConfigFolder,
 * opens the form and ends with FormHarness.Exit, and any pictures it needs are made on the spot
 * with System.Drawing under FormHarness.DataHome. The first test chains a menu change and a timer
 * change on one list. The second checks the timer box fallback, and the third answers the
 * PictFileList dialog from a callback queued before its menu handler is called.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 窓からの壁紙変更・タイマー・画像ファイル一覧
    /// </summary>
    public class ChangeFromWindowTests
    {
        [Fact]
        public void ChangeNowMenuThenTimerPeriodEnd_ChangeTheWallpaperInOrder()
        {
            FormHarness.NewConfigFolder();
            string dir = Path.Combine(FormHarness.DataHome, "timer-pics");
            Directory.CreateDirectory(dir);
            string[] files = new string[3];
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = Path.Combine(dir, "c" + i + ".png");
                using (Bitmap b = new Bitmap(64, 64)) { b.Save(files[i]); }
            }
            Form1 f = FormHarness.OpenForm1();
            ListBox list = FormHarness.Field<ListBox>(f, "listBoxWp");
            FormHarness.Call(f, "listBoxWp_DragDrop", list, new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // Ascending order makes the saved index predictable: the checks below expect 1 after
            // the menu change and 2 after the timer tick, one step per change.
            FormHarness.Field<ComboBox>(f, "comboBoxWpOrder").SelectedIndex = 1;   // 昇順

            // 表示→壁紙変更
            WPGroups.WPList wplist = FormHarness.Field<Config>(f, "mConfig").getCurrentWpList();
            FormHarness.Call(f, "chgNowNToolStripMenuItem_Click", f, EventArgs.Empty);
            // Pump gives the form time to finish the change before the file and the index are
            // checked.
            FormHarness.Pump(300);
            Assert.True(File.Exists(Program.GetBmpTmpPathName()));
            Assert.Equal(1, wplist.SavedCurIndexState.Index);
            // Deleting the bitmap means the next File.Exists can only pass if the timer path
            // writes it again.
            File.Delete(Program.GetBmpTmpPathName());

            // タイマー: 期間（0.01分）が過ぎた次の刻みで変わる
            FormHarness.Field<TextBox>(f, "textBoxTimer").Text = "0.01";
            FormHarness.Call(f, "textBoxTimer_KeyDown", f, new KeyEventArgs(Keys.Return));
            FormHarness.Field<CheckBox>(f, "checkBoxTimer").Checked = true;
            Thread.Sleep(1000);
            f.MyClock(f, EventArgs.Empty);
            FormHarness.Pump(300);
            Assert.True(File.Exists(Program.GetBmpTmpPathName()));
            Assert.Equal(2, wplist.SavedCurIndexState.Index);
            // The timer is unchecked before Exit so no tick runs while the form shuts down.
            FormHarness.Field<CheckBox>(f, "checkBoxTimer").Checked = false;
            FormHarness.Exit(f);
        }

        [Fact]
        public void TimerBoxThatDoesNotParse_MeansOneMinute()
        {
            FormHarness.NewConfigFolder();
            Form1 f = FormHarness.OpenForm1();
            // A lone dot does not parse, and the checks expect the box to fall back to "1" minute,
            // stored as 60 in TimePeriodValue.
            FormHarness.Field<TextBox>(f, "textBoxTimer").Text = ".";
            FormHarness.Call(f, "textBoxTimer_KeyDown", f, new KeyEventArgs(Keys.Return));
            Config cfg = FormHarness.Field<Config>(f, "mConfig");
            Assert.Equal("1", cfg.TimerPeriodStr);
            Assert.Equal(60, cfg.TimePeriodValue);
            FormHarness.Exit(f);
        }

        [Fact]
        public void PictFileList_ListsTheGroupAndSetsTheSelectedPicture()
        {
            FormHarness.NewConfigFolder();
            string file = Path.Combine(FormHarness.DataHome, "list-pic.png");
            string before = Path.Combine(FormHarness.DataHome, "list-pic0.png");
            using (Bitmap b = new Bitmap(20, 20)) { b.Save(before); }
            using (Bitmap b = new Bitmap(40, 30))
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.Lime);
                b.Save(file);
            }
            Form1 f = FormHarness.OpenForm1();
            ListBox list = FormHarness.Field<ListBox>(f, "listBoxWp");
            // Both pictures go into one group. The later checks expect the last list item to be
            // list-pic.png, the 40×30 lime image.
            FormHarness.Call(f, "listBoxWp_DragDrop", list, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { before, file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // The temporary wallpaper is removed so the file read at the end can only come from
            // the dialog's set button.
            File.Delete(Program.GetBmpTmpPathName());

            int listed = -1;
            bool released = false;
            // The callback runs inside the dialog that pictFileListToolStripMenuItem_Click opens
            // further down. It copies what it sees into listed and released so the asserts can run
            // after the dialog closes.
            FormHarness.AnswerNext<PictFileList>(DialogResult.Cancel, d =>
            {
                ListView view = FormHarness.Field<ListView>(d, "listView1");
                listed = view.Items.Count;
                view.Items[view.Items.Count - 2].Selected = true;
                FormHarness.Pump(300);
                Bitmap shown = FormHarness.Field<Bitmap>(d, "mPanelBmp");
                view.Items[view.Items.Count - 2].Selected = false;
                view.Items[view.Items.Count - 1].Selected = true;
                FormHarness.Pump(300);
                // Width on a disposed System.Drawing Bitmap throws ArgumentException, so true here
                // means selecting another item disposed the bitmap shown before.
                released = Record.Exception(() => shown.Width) is ArgumentException;   // 前に選んだ画像は手放している
                FormHarness.Field<ComboBox>(d, "comboBoxSetWP").SelectedIndex = 0;   // 中央
                FormHarness.Call(d, "buttonSetWP_Click", d, EventArgs.Empty);
            });
            FormHarness.Call(f, "pictFileListToolStripMenuItem_Click", f, EventArgs.Empty);

            Assert.Equal(list.Items.Count, listed);
            Assert.True(released);
            using (Bitmap wp = new Bitmap(new MemoryStream(File.ReadAllBytes(Program.GetBmpTmpPathName()))))
            {
                Assert.Equal(new Size(40, 30), wp.Size);
                // (20, 15) is the centre of the 40×30 picture, and the size check shows the
                // centred wallpaper came out at the picture's own size.
                Assert.Equal(Color.Lime.ToArgb(), wp.GetPixel(20, 15).ToArgb());
            }
            FormHarness.Exit(f);
        }
    }
}
