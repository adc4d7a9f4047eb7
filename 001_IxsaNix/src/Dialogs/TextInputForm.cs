/*
 * Shows a fixed-size dialog that asks for one line of text: callers set Desc and InputText, may
 * place it over a control with SetToCenterPosition, then show it, and read InputText back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// 一行のテキストを入力するフォーム
    /// </summary>
    public class TextInputForm : Form
    {
        private Label labelDesc;
        private TextBox textBoxInput;
        private Button buttonOK;
        private Button buttonCancel;

        public TextInputForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 入力欄の説明
        /// </summary>
        public string Desc
        {
            get { return labelDesc.Text; }
            set { labelDesc.Text = value; }
        }

        /// <summary>
        /// 入力されたテキスト
        /// </summary>
        public string InputText
        {
            get { return textBoxInput.Text; }
            set { textBoxInput.Text = value; }
        }

        /// <summary>
        /// 指定コントロールの中央に重なる位置に表示するよう設定する
        /// </summary>
        /// <param name="parent">親フォーム</param>
        /// <param name="ctrl">中央に重ねるコントロール</param>
        public void SetToCenterPosition(Form parent, Control ctrl)
        {
            // Works in screen coordinates: a 400x200 control at (100,100) with a 336x142 form
            // gives x = 100 + 32 = 132 and y = 100 + 29 = 129.
            Rectangle rc = ctrl.RectangleToScreen(ctrl.ClientRectangle);
            Rectangle area = Screen.FromControl(parent).WorkingArea;
            int x = rc.Left + (rc.Width - this.Width) / 2;
            int y = rc.Top + (rc.Height - this.Height) / 2;
            // Clamps the form inside the working area of the parent's screen; if the form is wider
            // than that area, its left edge wins.
            x = Math.Max(area.Left, Math.Min(x, area.Right - this.Width));
            y = Math.Max(area.Top, Math.Min(y, area.Bottom - this.Height));
            // Without Manual, the Location set below would be replaced when the form is shown.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(x, y);
        }

        private void InitializeComponent()
        {
            this.labelDesc = new System.Windows.Forms.Label();
            this.textBoxInput = new System.Windows.Forms.TextBox();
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
            this.labelDesc.Size = new System.Drawing.Size(296, 20);
            this.labelDesc.TabIndex = 0;
            // 
            // textBoxInput
            // 
            this.textBoxInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxInput.Location = new System.Drawing.Point(12, 36);
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.Size = new System.Drawing.Size(296, 19);
            this.textBoxInput.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(152, 68);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(233, 68);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // TextInputForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 103);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.labelDesc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TextInputForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
