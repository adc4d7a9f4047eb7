/*
 * Dialog for choosing a holiday definition file. Before showing it, the caller sets IsUseFile,
 * CurrentHolydayFile and the two existence flags, and Load turns the flags into a status line.
 * Browsing fills the new-file box and ticks the checkbox. After OK, the caller reads IsUseFile and
 * ResultHolydayFile. The OK button closes the dialog without checking the typed path.
 */
using System;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// 休日の定義ファイルを設定するフォーム
    /// </summary>
    public class HolidayDlg : Form
    {
        private CheckBox checkBoxUseFile;
        private Label labelCurrent;
        private TextBox textBoxCurrent;
        private Label labelState;
        private Label labelNewFile;
        private TextBox textBoxNewFile;
        private Button buttonBrowse;
        private Button buttonOK;
        private Button buttonCancel;

        public HolidayDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 休日の定義ファイルを使用するか
        /// </summary>
        public bool IsUseFile
        {
            get { return checkBoxUseFile.Checked; }
            set { checkBoxUseFile.Checked = value; }
        }

        /// <summary>
        /// 現在の休日の定義ファイル(設定フォルダのHolydays.txt)
        /// </summary>
        public string CurrentHolydayFile
        {
            get { return textBoxCurrent.Text; }
            set { textBoxCurrent.Text = value; }
        }

        /// <summary>
        /// 設定フォルダに休日の定義ファイルがあるか
        /// </summary>
        public bool ExistLocalUserHolydayFile { get; set; }

        /// <summary>
        /// 休日の定義ファイルがすでにあるか
        /// </summary>
        public bool AlreadyExistHolydayFile { get; set; }

        /// <summary>
        /// 新しく選ばれた休日の定義ファイル(選ばれていなければnull)
        /// </summary>
        public string ResultHolydayFile
        {
            // An empty box gives null, so callers can tell "no new file" apart from a path. The
            // text is not trimmed, so a box holding only spaces is returned as it is.
            get
            {
                if (textBoxNewFile.Text == "")
                {
                    return null;
                }
                return textBoxNewFile.Text;
            }
        }

        /// <summary>
        /// Load reads the existence flags, so they must be set before ShowDialog.
        /// ExistLocalUserHolydayFile is tested first; if it is true, the message ignores
        /// AlreadyExistHolydayFile.
        /// </summary>
        private void HolidayDlg_Load(object sender, EventArgs e)
        {
            if (ExistLocalUserHolydayFile)
            {
                labelState.Text = "設定フォルダの休日の定義ファイルを使います。";
            }
            else if (AlreadyExistHolydayFile)
            {
                labelState.Text = "休日の定義ファイルがあります。";
            }
            else
            {
                labelState.Text = "休日の定義ファイルはまだありません。下で選ぶと、ここへコピーします。";
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = Properties.Resources.extFiltHolydayFile;
                // FilterIndex is 1-based, so this preselects the second filter pair in the
                // resource string.
                ofd.FilterIndex = 2;
                ofd.CheckFileExists = true;
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxNewFile.Text = ofd.FileName;
                    // Choosing a file also turns on its use, so a picked file is not ignored by
                    // mistake.
                    checkBoxUseFile.Checked = true;
                }
            }
        }

        private void InitializeComponent()
        {
            this.checkBoxUseFile = new System.Windows.Forms.CheckBox();
            this.labelCurrent = new System.Windows.Forms.Label();
            this.textBoxCurrent = new System.Windows.Forms.TextBox();
            this.labelState = new System.Windows.Forms.Label();
            this.labelNewFile = new System.Windows.Forms.Label();
            this.textBoxNewFile = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxUseFile
            // 
            this.checkBoxUseFile.AutoSize = true;
            this.checkBoxUseFile.Location = new System.Drawing.Point(12, 12);
            this.checkBoxUseFile.Name = "checkBoxUseFile";
            this.checkBoxUseFile.Size = new System.Drawing.Size(220, 16);
            this.checkBoxUseFile.TabIndex = 0;
            this.checkBoxUseFile.Text = "休日の定義ファイルを使う（組み込みの祝日に追加）";
            this.checkBoxUseFile.UseVisualStyleBackColor = true;
            // 
            // labelCurrent
            // 
            this.labelCurrent.AutoSize = true;
            this.labelCurrent.Location = new System.Drawing.Point(12, 40);
            this.labelCurrent.Name = "labelCurrent";
            this.labelCurrent.Size = new System.Drawing.Size(120, 12);
            this.labelCurrent.TabIndex = 1;
            this.labelCurrent.Text = "現在の休日の定義ファイル";
            // 
            // textBoxCurrent
            // 
            this.textBoxCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCurrent.Location = new System.Drawing.Point(12, 58);
            this.textBoxCurrent.Name = "textBoxCurrent";
            this.textBoxCurrent.ReadOnly = true;
            this.textBoxCurrent.Size = new System.Drawing.Size(456, 19);
            this.textBoxCurrent.TabIndex = 2;
            // 
            // labelState
            // 
            this.labelState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelState.Location = new System.Drawing.Point(12, 82);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(456, 16);
            this.labelState.TabIndex = 3;
            // 
            // labelNewFile
            // 
            this.labelNewFile.AutoSize = true;
            this.labelNewFile.Location = new System.Drawing.Point(12, 110);
            this.labelNewFile.Name = "labelNewFile";
            this.labelNewFile.Size = new System.Drawing.Size(150, 12);
            this.labelNewFile.TabIndex = 4;
            this.labelNewFile.Text = "新しい休日の定義ファイル";
            // 
            // textBoxNewFile
            // 
            this.textBoxNewFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNewFile.Location = new System.Drawing.Point(12, 128);
            this.textBoxNewFile.Name = "textBoxNewFile";
            this.textBoxNewFile.Size = new System.Drawing.Size(375, 19);
            this.textBoxNewFile.TabIndex = 5;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowse.Location = new System.Drawing.Point(393, 126);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "参照...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(312, 166);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(393, 166);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // HolidayDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 201);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.textBoxNewFile);
            this.Controls.Add(this.labelNewFile);
            this.Controls.Add(this.labelState);
            this.Controls.Add(this.textBoxCurrent);
            this.Controls.Add(this.labelCurrent);
            this.Controls.Add(this.checkBoxUseFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HolidayDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "休日の定義";
            this.Load += new System.EventHandler(this.HolidayDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
