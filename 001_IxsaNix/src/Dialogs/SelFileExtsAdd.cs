/*
 * Small dialog for entering a file extension and an optional description. The OK handler closes
 * with DialogResult.OK only when the trimmed extension is empty or starts with a dot. Otherwise it
 * shows a message and keeps the dialog open.
 */
using System;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// ファイル拡張子を追加するフォーム
    /// </summary>
    public class SelFileExtsAdd : Form
    {
        private Label labelExt;
        private TextBox textBoxExt;
        private Label labelDesc;
        private TextBox textBoxDesc;
        private Button buttonOK;
        private Button buttonCancel;

        public SelFileExtsAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 追加する拡張子('.'で始まる)
        /// </summary>
        public string ExtName
        {
            // Trimmed on read, so " .txt " gives ".txt".
            get { return textBoxExt.Text.Trim(); }
            set { textBoxExt.Text = value; }
        }

        /// <summary>
        /// 拡張子の説明(空なら呼び出し側で既定の説明を探す)
        /// </summary>
        public string Desc
        {
            get { return textBoxDesc.Text; }
            set { textBoxDesc.Text = value; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string ext = this.ExtName;
            // An empty extension passes and still closes with OK, so callers must handle "".
            // Example: "txt" is rejected, while ".txt" and "" both pass.
            if (ext != "" && !ext.StartsWith("."))
            {
                MsgBoxOkCancel.Show(this,
                    Properties.Resources.extAddNotDot,
                    Properties.Resources.extAddNotDotCaption,
                    true);
                return;
            }
            // Set here because the designer gives OK no DialogResult, so the rejection above keeps
            // the form open.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelExt = new System.Windows.Forms.Label();
            this.textBoxExt = new System.Windows.Forms.TextBox();
            this.labelDesc = new System.Windows.Forms.Label();
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelExt
            // 
            this.labelExt.AutoSize = true;
            this.labelExt.Location = new System.Drawing.Point(12, 15);
            this.labelExt.Name = "labelExt";
            this.labelExt.Size = new System.Drawing.Size(100, 12);
            this.labelExt.TabIndex = 0;
            this.labelExt.Text = "ファイル拡張子";
            // 
            // textBoxExt
            // 
            this.textBoxExt.Location = new System.Drawing.Point(110, 12);
            this.textBoxExt.Name = "textBoxExt";
            this.textBoxExt.Size = new System.Drawing.Size(100, 19);
            this.textBoxExt.TabIndex = 1;
            // 
            // labelDesc
            // 
            this.labelDesc.AutoSize = true;
            this.labelDesc.Location = new System.Drawing.Point(12, 43);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(29, 12);
            this.labelDesc.TabIndex = 2;
            this.labelDesc.Text = "説明";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDesc.Location = new System.Drawing.Point(110, 40);
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Size = new System.Drawing.Size(238, 19);
            this.textBoxDesc.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(192, 76);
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
            this.buttonCancel.Location = new System.Drawing.Point(273, 76);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // SelFileExtsAdd
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 111);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.textBoxExt);
            this.Controls.Add(this.labelExt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelFileExtsAdd";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "拡張子の追加";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
