/*
 * Read-only "about" dialog that shows the product name and version, a caller-supplied message and
 * the settings-file location. The OK button is both AcceptButton and CancelButton, so Enter, Esc
 * and a click all close it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// バージョン情報を表示するフォーム
    /// </summary>
    public class AboutDlg : Form
    {
        private Label labelProduct;
        private TextBox textBoxMessage;
        private Label labelConfigPath;
        private TextBox textBoxConfigPath;
        private Button buttonOK;

        public AboutDlg()
        {
            InitializeComponent();
            // This runs after InitializeComponent because the label only exists once that call has
            // created it.
            labelProduct.Text = Application.ProductName + "  Version " + Application.ProductVersion;
        }

        /// <summary>
        /// 表示する情報のテキスト
        /// </summary>
        public string MessageText
        {
            get { return textBoxMessage.Text; }
            set { textBoxMessage.Text = value; }
        }

        /// <summary>
        /// 設定ファイルの保存場所
        /// </summary>
        public string UserConfigPath
        {
            get { return textBoxConfigPath.Text; }
            set { textBoxConfigPath.Text = value; }
        }

        private void InitializeComponent()
        {
            this.labelProduct = new System.Windows.Forms.Label();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.labelConfigPath = new System.Windows.Forms.Label();
            this.textBoxConfigPath = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProduct
            // 
            this.labelProduct.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelProduct.Location = new System.Drawing.Point(12, 12);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(456, 16);
            this.labelProduct.TabIndex = 1;
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMessage.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxMessage.Location = new System.Drawing.Point(12, 34);
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.ReadOnly = true;
            this.textBoxMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessage.Size = new System.Drawing.Size(456, 160);
            this.textBoxMessage.TabIndex = 2;
            // 
            // labelConfigPath
            // 
            this.labelConfigPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelConfigPath.AutoSize = true;
            this.labelConfigPath.Location = new System.Drawing.Point(12, 204);
            this.labelConfigPath.Name = "labelConfigPath";
            this.labelConfigPath.Size = new System.Drawing.Size(120, 12);
            this.labelConfigPath.TabIndex = 3;
            this.labelConfigPath.Text = "設定ファイルの保存場所";
            // 
            // textBoxConfigPath
            // 
            this.textBoxConfigPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxConfigPath.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxConfigPath.Location = new System.Drawing.Point(12, 222);
            this.textBoxConfigPath.Name = "textBoxConfigPath";
            this.textBoxConfigPath.ReadOnly = true;
            this.textBoxConfigPath.Size = new System.Drawing.Size(456, 19);
            this.textBoxConfigPath.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(393, 254);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // AboutDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 289);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxConfigPath);
            this.Controls.Add(this.labelConfigPath);
            this.Controls.Add(this.textBoxMessage);
            this.Controls.Add(this.labelProduct);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "バージョン情報";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
