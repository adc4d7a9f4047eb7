/*
 * Drives Form1's wallpaper-list editing through its private handlers, as a user would, and checks
 * the list contents after each step. Each test starts from a fresh config folder and opens the
 * form with FormHarness. File drops are sent as DragEventArgs that carry a FileDrop DataObject.
 * Answers for the modal dialogs the handlers raise are armed before the handler is called. Each
 * test ends with FormHarness.Exit so settings are saved and the single-instance mutex is freed for
 * the next test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 壁紙リストへの追加と編集
    /// </summary>
    public class EditListTests
    {
        /// <summary>
        /// listBoxWp shows the group selected in listBoxWpGrp, so the test selects a group and
        /// pumps messages before any step that depends on which group is shown.
        /// </summary>
        [Fact]
        public void DropDeleteCutAndPasteIntoAnotherGroup()
        {
            FormHarness.NewConfigFolder();
            string dir = Path.Combine(FormHarness.DataHome, "edit-pics");
            Directory.CreateDirectory(dir);
            // Four 8x8 PNG images are written so the drop has real picture files; the fifth
            // dropped path, none.txt, is never created.
            string[] files = new string[4];
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = Path.Combine(dir, "p" + i + ".png");
                using (Bitmap b = new Bitmap(8, 8)) { b.Save(files[i]); }
            }
            Form1 f = FormHarness.OpenForm1();
            ListBox list = FormHarness.Field<ListBox>(f, "listBoxWp");
            ListBox groups = FormHarness.Field<ListBox>(f, "listBoxWpGrp");

            // 新規グループ "G2"
            FormHarness.AnswerNext<TextInputForm>(DialogResult.OK, d => d.InputText = "G2");
            // The answer is armed first because the handler opens TextInputForm modally and
            // returns only after the timer types "G2" and closes the form with OK.
            FormHarness.Call(f, "btnWpGrpNew_Click", f, EventArgs.Empty);
            // グループメニューで先頭へ移動
            groups.SelectedIndex = groups.Items.IndexOf("G2");
            FormHarness.Call(f, "moveTopToolStripMenuItem_Click", f, EventArgs.Empty);
            Assert.Equal("G2", groups.Items[0]);
            groups.SelectedIndex = groups.Items.IndexOf("Default");
            FormHarness.Pump();

            // ファイルをリストにドロップ（拡張子の対象外は入らない）
            string[] dropped = new string[] { files[0], files[1], files[2], files[3], Path.Combine(dir, "none.txt") };
            // The list control is passed as sender, the same as a real drop onto it.
            FormHarness.Call(f, "listBoxWp_DragDrop", list, new DragEventArgs(new DataObject(DataFormats.FileDrop, dropped), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            Assert.Equal(4, list.Items.Count);

            // 先頭を削除（確認に OK）
            list.ClearSelected();
            // After p0 is deleted the list is p1, p2, p3, so index 1 is p2.
            list.SetSelected(0, true);
            FormHarness.AnswerNext<MsgBoxOkCancel>(DialogResult.OK);
            FormHarness.Call(f, "deleteToolStripMenuItem_Click", f, EventArgs.Empty);
            Assert.Equal(3, list.Items.Count);

            // p2 を切り取り、G2 へ貼り付け
            list.ClearSelected();
            list.SetSelected(1, true);
            FormHarness.Call(f, "cutToolStripMenuItem_Click", f, EventArgs.Empty);
            groups.SelectedIndex = groups.Items.IndexOf("G2");
            FormHarness.Pump();
            FormHarness.Call(f, "pasteToolStripMenuItem_Click", f, EventArgs.Empty);
            // ItemNames compares item text, so this relies on each item's ToString being the full
            // path.
            Assert.Equal(new[] { files[2] }, ItemNames(list));

            // 切り取り元からは消えている
            groups.SelectedIndex = groups.Items.IndexOf("Default");
            FormHarness.Pump();
            Assert.Equal(new[] { files[1], files[3] }, ItemNames(list));
            FormHarness.Exit(f);
        }

        [Fact]
        public void MovieFiles_AreTakenOnlyWhileMovieSceneIsOn()
        {
            FormHarness.NewConfigFolder();
            string avi = Path.Combine(FormHarness.DataHome, "clip.avi");
            // An empty file is enough, since the drop accepts it once the movie option is on, so
            // content plays no part in the test.
            File.WriteAllText(avi, "");
            Form1 f = FormHarness.OpenForm1();
            ListBox list = FormHarness.Field<ListBox>(f, "listBoxWp");
            CheckBox movie = FormHarness.Field<CheckBox>(f, "checkBoxExtMovie");
            // The same DragEventArgs is used for both drops: with the checkbox off the list stays
            // empty, and with it on the clip is added.
            DragEventArgs drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { avi }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);

            movie.Checked = false;
            FormHarness.Call(f, "listBoxWp_DragDrop", list, drop);
            Assert.Equal(0, list.Items.Count);
            movie.Checked = true;
            FormHarness.Call(f, "listBoxWp_DragDrop", list, drop);
            Assert.Equal(1, list.Items.Count);
            FormHarness.Exit(f);
        }

        /// <summary>
        /// Returns each item's ToString in list order, so Assert.Equal can compare the list with an
        /// array of expected paths.
        /// </summary>
        static string[] ItemNames(ListBox list)
        {
            string[] r = new string[list.Items.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = list.Items[i].ToString();
            }
            return r;
        }
    }
}
