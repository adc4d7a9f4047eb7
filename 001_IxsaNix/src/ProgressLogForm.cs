/*
 * A dialog that shows a progress bar and a collapsible log while background work runs. Worker
 * threads call ShowText, SetCurProgressValue and DoCallWhenEnd, which use Invoke to re-enter
 * themselves on the UI thread. Once mProgressIsClose is set, by DoCallWhenEnd or by closing, later
 * text and progress calls are ignored. Closing by the user asks for confirmation unless SafeClose
 * set mSilentEnd first. The log text is captured while closing so that LogText can still be read
 * afterwards.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;

namespace IxsaNix
{
    public class ProgressLogForm : Form
    {
        /// <summary>
        /// Delegate types used with Invoke to re-run the matching public method on the UI thread.
        /// </summary>
        private delegate void SafeCloseDelegate(DialogResult res);
        private delegate void SetProgressValueDelegate(float val);
        private delegate void ShowTextDelegate(string str);

        /// <summary>
        /// Serialises text and progress updates so that appends, trimming and scrolling are not
        /// interleaved.
        /// </summary>
        private Object syncObject = new Object();

        private Size mOriSize;
        private Size mSmallSize;

        /// <summary>
        /// Static, so the detail checkbox state carries over to later dialogs.
        /// </summary>
        public static Boolean ShowDetail = false;

        private String mResultText = "";
		
        /// <summary>
        /// Set by DoCallWhenEnd and FormClosing; ShowText and SetCurProgressValue return at once
        /// when it is true.
        /// </summary>
        private Boolean mProgressIsClose = false;
        /// <summary>
        /// 0 advances the bar one step per ShowText call; any other value positions it from
        /// SetCurProgressValue against mMaxProgressVal.
        /// </summary>
        private int mProgressType = 0;
        private float mMaxProgressVal = 0;
        private float mCurProgressVal = 0;
        private Boolean mSilentEnd = false;

        private System.ComponentModel.IContainer components = null;
        private RichTextBox richTextBox1;
        private ProgressBar progressBar1;
        private CheckBox checkBox1;
        private Button buttonCancel;

        public ProgressLogForm()
        {
            InitializeComponent();
        }

        public Boolean ProgressIsClose {
            get {
                return mProgressIsClose;
            }
        }

        private void ProgressLogForm_Load(object sender, EventArgs e)
        {
            // The collapsed size is the full size minus the log box height, and it is used when
            // details are hidden.
            mOriSize = this.Size;
            mSmallSize = mOriSize;
            mSmallSize.Height -= richTextBox1.Height;

            // A zero or minimized size would give unusable sizes, so fixed ones are used instead.
            if (mOriSize.Width == 0 || mOriSize.Height == 0 ||
                this.WindowState == FormWindowState.Minimized)
            {
                //システム側のバグ対象、適当な値で初期化して凌ぐ
                mOriSize = new Size(600, 347);
                mSmallSize = new Size(600, 108);
            }

            this.checkBox1.Checked = ShowDetail;
            updateShowDetail();
        }

        public void ShowText(String str)
        {
            if (mProgressIsClose)
            {
                return;
            }

            if (!IsDisposed)
            {
                // Called from a worker thread, the method re-runs itself on the UI thread through
                // Invoke and returns, so the code below always runs on the UI thread.
                if (InvokeRequired)
                {
                    if (!IsDisposed)
                    {
                        //Invoke:スレッドセーフ化
                        this.Invoke(new ShowTextDelegate(ShowText), new object[] { str });
                    }
                    return;
                }
                //must be on the UI thread if we've got this far

                lock (syncObject)
                {
                    if (IsHandleCreated && !IsDisposed)
                    {
                        this.richTextBox1.AppendText(str);
                        CheckTextSize();
                        richTextBox1.ScrollToCaret();

                        // In step mode each message moves the bar by one, and when it reaches
                        // Maximum it restarts at Minimum, so the bar cycles rather than showing a
                        // fraction.
                        if (mProgressType == 0)
                        {
                            //１つずつ進める場合
                            progressBar1.Value += 1;

                            if (progressBar1.Value >= progressBar1.Maximum)
                            {
                                progressBar1.Value = progressBar1.Minimum;
                            }
                        }
                    }
                }
            }
        }

        public void SetProgressType(int mode)
        {
            mProgressType = mode;
        }

        public void SetMaxProgressValue(float val)
        {
            mMaxProgressVal = val;
        }

        public void SetCurProgressValue(float val)
        {
            if (mProgressIsClose)
            {
                return;
            }

            if (!IsDisposed)
            {
                if (InvokeRequired)
                {
                    if (!IsDisposed)
                    {
                        //Invoke:スレッドセーフ化
                        this.Invoke(new SetProgressValueDelegate(SetCurProgressValue), new object[] { val });
                    }

                    return;
                }
                //must be on the UI thread if we've got this far

                {
                    mCurProgressVal = val;

                    // In mode 0 the value is only stored and the bar is left alone.
                    if (mProgressType != 0)
                    {
                        //パーセント指定で進める場合
                        float mv = mMaxProgressVal;
                        // A maximum of 0 is treated as 1 so that the division below cannot be by
                        // zero.
                        if (mv == 0)
                        {
                            mv = 1;
                        }

                        // The bar range is scaled by the fraction done: with a range of 0..100,
                        // max 40 and current 10 give 25.
                        float p = (progressBar1.Maximum - progressBar1.Minimum)
                            * mCurProgressVal / mv;

                        progressBar1.Value = (int)p;
                        progressBar1.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ShowText, these two methods do not marshal to the UI thread and ignore
        /// mProgressIsClose, so they must be called on the UI thread.
        /// </summary>
        public void AddText(String fmt, params object[] prm)
        {
            lock (syncObject)
            {
                String s = String.Format(fmt, prm);
                this.richTextBox1.AppendText(s);
            }
        }

        public void AddTextLine(String fmt, params object[] prm)
        {
            lock (syncObject)
            {
                //非同期だとIndexOutOfRangeException発生するかも
                String s = String.Format(fmt, prm) + Environment.NewLine;
                this.richTextBox1.AppendText(s);
                CheckTextSize();
                richTextBox1.ScrollToCaret();
            }
        }

        private void CheckTextSize()
        {
            // Above 128,000 characters, everything up to and including the first newline at or
            // after the midpoint is deleted, which drops about the older half. With 130,000
            // characters, the search starts at 65,000.
            if (richTextBox1.TextLength > 128 * 1000)
            {
                int pos0 = richTextBox1.TextLength / 2;
                int pos = richTextBox1.Find(Environment.NewLine, pos0, RichTextBoxFinds.MatchCase);

                // If no newline is found after the midpoint, the whole log is cleared.
                if (pos > 0)
                {
                    //カーソルと選択文字列を解放
                    richTextBox1.Select(0, pos + Environment.NewLine.Length);
                    richTextBox1.SelectedText = "";
                }
                else
                {
                    //カーソルと選択文字列を解放
                    richTextBox1.Clear();
                }
            }
        }

        public void SafeClose(DialogResult res)
        {
            if (!IsDisposed)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new SafeCloseDelegate(SafeClose), new object[] { res });
                    return;
                }
                //must be on the UI thread if we've got this far

                lock (syncObject)
                {
                    // Set before Close so that FormClosing skips the cancel confirmation.
                    mSilentEnd = true;
                    this.DialogResult = res;
                    this.Close();
                }
            }
        }

        public void DoCallWhenEnd()  //処理完了時
        {
            // Set before the Invoke hop, so further text and progress calls from any thread stop
            // at once.
            mProgressIsClose = true;  //テキスト・プログレス取得は以降無効

            if (!IsDisposed)
            {
                if (InvokeRequired)
                {
                    //Invoke:スレッドセーフ化
                    this.Invoke(new MethodInvoker(DoCallWhenEnd));
                    return;
                }
                //must be on the UI thread if we've got this far

                if (WindowState != FormWindowState.Minimized)
                {
                    // The bar is shown full for half a second on the UI thread before closing,
                    // unless the form is minimized.
                    lock (syncObject)
                    {
                        this.progressBar1.Value = this.progressBar1.Maximum;
                        this.progressBar1.Invalidate();

                        Thread.Sleep(500);  //フォームで最大値を見せる	
                    }
                }

                // Closes with OK through SafeClose, so no confirmation is asked.
                this.SafeClose(DialogResult.OK);
            }
        }

        /// <summary>
        /// Child controls are disposed first and the fields are cleared. mResultText is cleared
        /// too, so LogText returns null after disposal and must be read before.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //マルチスレッド時に最後の最後ここでエラーが出る場合がある。
            //解除するために全コントロールを前もって初期化してみる

            foreach (Control c in Controls)
            {
                c.Dispose();
            }

            richTextBox1 = null;
            progressBar1 = null;
            checkBox1 = null;
            buttonCancel = null;
            mResultText = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ProgressLogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user-initiated close asks for confirmation unless SafeClose started it. Declining
            // cancels the close and leaves mProgressIsClose unchanged, so the work can continue.
            if (e.CloseReason == CloseReason.UserClosing && !mSilentEnd)
            {
                if (MsgBoxOkCancel.Show(this,
                    Properties.Resources.progressWPCancelMsg,
                    Properties.Resources.progressWPCancelCaption,
                    false
                ) != DialogResult.OK)
                {
                    e.Cancel = true;
                    return;
                }

                // A confirmed user close always reports Cancel, even if the result had already
                // been set to OK.
                if (DialogResult == DialogResult.OK)
                {
                    //可能性としてはほとんどない
                    DialogResult = DialogResult.Cancel;
                }
            }

            // The log is copied here while the text box still exists, so LogText works after the
            // form is gone.
            mResultText = richTextBox1.Text;
            mProgressIsClose = true;
        }

        private void ProgressLogForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            ShowDetail = checkBox1.Checked;
            updateShowDetail();
        }

        /// <summary>
        /// Shows or hides the log and switches between the sizes computed in ProgressLogForm_Load.
        /// </summary>
        private void updateShowDetail()
        {
            if (checkBox1.Checked)
            {
                richTextBox1.Visible = true;
                Size = mOriSize;
            }
            else
            {
                richTextBox1.Visible = false;
                Size = mSmallSize;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Close runs ProgressLogForm_FormClosing, which may ask for confirmation and keep the
            // form open.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public string LogText {
            get {
                string res;
                lock (syncObject)
                {
                    // Read under the same lock that guards the text updates.
                    res = mResultText;
                }
                return res;
            }
        }

        /// <summary>
        /// Builds the controls and connects the Load, FormClosing, FormClosed, checkbox and button
        /// handlers that drive the behaviour above.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.richTextBox1.Location = new System.Drawing.Point(12, 62);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(568, 239);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.Text = "";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(428, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(12, 41);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(48, 16);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "詳細";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(505, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "強制終了";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ProgressLogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 313);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.richTextBox1);
            this.MaximizeBox = false;
            this.Name = "ProgressLogForm";
            this.ShowIcon = false;
            this.Text = "壁紙作成中";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressLogForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProgressLogForm_FormClosed);
            this.Load += new System.EventHandler(this.ProgressLogForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
