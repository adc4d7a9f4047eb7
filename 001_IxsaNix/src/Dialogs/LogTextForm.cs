/*
 * Read-only, non-wrapping log viewer whose single close button acts for both Enter and Esc.
 * SetText replaces the whole text and scrolls to the end.
 */
using System;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// 壁紙ログを表示するフォーム
    /// </summary>
    public class LogTextForm : Form
    {
        private TextBox textBoxLog;
        private Button buttonClose;

        public LogTextForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示するログのテキストを設定する(末尾を表示する)
        /// </summary>
        /// <param name="text">ログのテキスト</param>
        public void SetText(string text)
        {
            textBoxLog.Text = text;
            // Putting the caret after the last character and scrolling to it shows the newest
            // lines rather than the top.
            textBoxLog.SelectionStart = textBoxLog.TextLength;
            textBoxLog.ScrollToCaret();
        }

        private void InitializeComponent()
        {
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxLog
            // 
            this.textBoxLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLog.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxLog.Location = new System.Drawing.Point(12, 12);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxLog.Size = new System.Drawing.Size(560, 300);
            this.textBoxLog.TabIndex = 1;
            this.textBoxLog.WordWrap = false;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(497, 322);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "閉じる";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // LogTextForm
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 357);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.textBoxLog);
            this.MinimizeBox = false;
            this.Name = "LogTextForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "壁紙ログ";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
