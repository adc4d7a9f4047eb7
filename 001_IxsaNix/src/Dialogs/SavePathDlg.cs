/*
 * Dialog for choosing a custom settings folder. Browse fills the path and ticks the checkbox. The
 * OK click handler checks the path only when the checkbox is ticked. It rejects a blank path or a
 * folder it cannot write to, and shows a message in each case. Only a passing check sets
 * DialogResult.OK and closes. After that, the caller reads UseUserDefinePath and UserDefinePath.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// 設定の保存場所を変更するフォーム
    /// </summary>
    public class SavePathDlg : Form
    {
        private Label labelDesc;
        private CheckBox checkBoxUsePath;
        private TextBox textBoxPath;
        private Button buttonBrowse;
        private Button buttonOK;
        private Button buttonCancel;

        public SavePathDlg()
        {
            InitializeComponent();
            labelDesc.Text = Properties.Resources.savePathDesc;
        }

        /// <summary>
        /// ユーザーが指定した保存場所のフォルダ
        /// </summary>
        public string UserDefinePath
        {
            get { return textBoxPath.Text; }
            set { textBoxPath.Text = value; }
        }

        /// <summary>
        /// ユーザーが指定した保存場所を使用するか
        /// </summary>
        public bool UseUserDefinePath
        {
            get { return checkBoxUsePath.Checked; }
            set { checkBoxUsePath.Checked = value; }
        }

        /// <summary>
        /// フォルダに書き込めるか(無ければ、作成できるか)確かめる
        /// </summary>
        /// <param name="path">フォルダ</param>
        /// <returns>書き込めればtrue</returns>
        private bool IsWritableFolder(string path)
        {
            try
            {
                string dir = Path.GetFullPath(path);
                while (dir != null && !Directory.Exists(dir))
                {
                    dir = Path.GetDirectoryName(dir);
                }
                if (dir == null)
                {
                    return false;
                }
                string tmpname = Path.Combine(dir, "~IxsaNix.tmp");
                using (FileStream fs = File.Create(tmpname))
                {
                }
                File.Delete(tmpname);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = textBoxPath.Text;
                fbd.ShowNewFolderButton = true;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxPath.Text = fbd.SelectedPath;
                    checkBoxUsePath.Checked = true;
                }
            }
        }

        /// <summary>
        /// The designer gives this button no DialogResult, so returning early leaves the dialog
        /// open for the user to correct the path.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (checkBoxUsePath.Checked)
            {
                string path = textBoxPath.Text;
                // Whitespace-only paths count as blank. The writability test below gets the
                // untrimmed text.
                if (path.Trim() == "")
                {
                    MsgBoxOkCancel.Show(this,
                        Properties.Resources.savePathDisableMsg1,
                        Properties.Resources.savePathDisableCaption,
                        true);
                    return;
                }
                if (!IsWritableFolder(path))
                {
                    MsgBoxOkCancel.Show(this,
                        Properties.Resources.savePathReadonlyMsg1.Replace("%1", path),
                        Properties.Resources.savePathReadonlyCaption,
                        true);
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelDesc = new System.Windows.Forms.Label();
            this.checkBoxUsePath = new System.Windows.Forms.CheckBox();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDesc
            // 
            this.labelDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDesc.Location = new System.Drawing.Point(12, 12);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(456, 32);
            this.labelDesc.TabIndex = 0;
            // 
            // checkBoxUsePath
            // 
            this.checkBoxUsePath.AutoSize = true;
            this.checkBoxUsePath.Location = new System.Drawing.Point(12, 50);
            this.checkBoxUsePath.Name = "checkBoxUsePath";
            this.checkBoxUsePath.Size = new System.Drawing.Size(220, 16);
            this.checkBoxUsePath.TabIndex = 1;
            this.checkBoxUsePath.Text = "指定したフォルダに設定を保存する";
            this.checkBoxUsePath.UseVisualStyleBackColor = true;
            // 
            // textBoxPath
            // 
            this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPath.Location = new System.Drawing.Point(12, 74);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.Size = new System.Drawing.Size(375, 19);
            this.textBoxPath.TabIndex = 2;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(393, 72);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "参照...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(312, 112);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(393, 112);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SavePathDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 147);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.checkBoxUsePath);
            this.Controls.Add(this.labelDesc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SavePathDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "保存場所の変更";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
