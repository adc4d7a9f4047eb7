/*
 * Small modal confirm box that the other dialogs use through the static Show. Show builds the
 * form, centres it on the owner or on the screen, and sets the caption and message. It can hide
 * Cancel, then returns the button the user pressed and disposes the form. The message setter makes
 * the form taller so wrapped text is not cut off.
 */
using System;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// OK/キャンセルの確認メッセージフォーム
    /// </summary>
    public class MsgBoxOkCancel : Form
    {
        private Label labelDesc;
        private Button buttonOK;
        private Button buttonCancel;

        public MsgBoxOkCancel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示するメッセージ(全部が見えるまでフォームを縦に伸ばす)
        /// </summary>
        public string Desc
        {
            get { return labelDesc.Text; }
            set
            {
                labelDesc.Text = value;
                // Limiting the width to the label's current width and leaving height 0 gives the
                // wrapped text height. Example: the label is 100 high and the text needs 148, so
                // the form grows by 48. The label, anchored top and bottom, grows with it, and the
                // bottom-anchored buttons move down. The form never shrinks.
                int h = labelDesc.GetPreferredSize(new System.Drawing.Size(labelDesc.Width, 0)).Height;
                if (h > labelDesc.Height)
                {
                    this.Height += h - labelDesc.Height;
                }
            }
        }

        /// <summary>
        /// メッセージを表示して、OK/キャンセルの結果を返す
        /// </summary>
        /// <param name="owner">親ウィンドウ(nullで親なし)</param>
        /// <param name="text">メッセージ</param>
        /// <param name="caption">タイトル</param>
        /// <param name="okOnly">trueでOKボタンのみ表示</param>
        /// <returns>押されたボタンの結果</returns>
        public static DialogResult Show(IWin32Window owner, string text, string caption, bool okOnly)
        {
            using (MsgBoxOkCancel mbox = new MsgBoxOkCancel())
            {
                mbox.StartPosition = (owner != null) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                mbox.Text = caption;
                // Desc is set before ShowDialog, so the resize happens before the form is first
                // shown.
                mbox.Desc = text;
                mbox.buttonCancel.Visible = !okOnly;
                return mbox.ShowDialog(owner);
            }
        }

        private void InitializeComponent()
        {
            this.labelDesc = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelDesc
            // 
            this.labelDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDesc.Location = new System.Drawing.Point(12, 12);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(376, 100);
            this.labelDesc.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(232, 120);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(313, 120);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // MsgBoxOkCancel
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 155);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelDesc);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgBoxOkCancel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
