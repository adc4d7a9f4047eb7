/*
 * Extracts a still frame from a movie file on a hidden form: it starts minimized, has no control
 * box and does not show in the taskbar. Calls made from other threads are passed to the form's own
 * thread with Invoke, so the shared mDexter is only used there. One MovieBmpDexter stays open and
 * is reused while the same file is asked for. GetBitmap picks a time, takes the frame, then writes
 * the chosen seconds, duration and frame rate back into the caller's WPListIndexState. CloseMovie
 * releases the dexter, and the form also calls it while closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxsaNix
{
    /// <summary>
    /// 動画の特定フレームを取り出すフォーム(ユーザに見せない)
    /// </summary>
    public class MovieBmpForm : System.Windows.Forms.Form
    {

        #region プロパティ・フィールド
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 動画の再生クラス
        /// </summary>
        private MovieBmpDexter mDexter = null;
        #endregion

        #region  コード自動生成処理1
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MovieBmpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 123);
            this.ControlBox = false;
            this.Name = "MovieBmpForm";
            this.ShowInTaskbar = false;
            this.Text = "MovieBmpForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MovieBmpForm_FormClosing);
            this.Load += new System.EventHandler(this.MovieBmpForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 乱数生成
        /// </summary>
        private System.Random mRnd = new System.Random();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MovieBmpForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// form Load のイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">データ</param>
        private void MovieBmpForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// FormClosingのイベントハンドラ
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">データ</param>
        private void MovieBmpForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the form releases the open movie so the file is not held after the form is
            // gone.
            CloseMovie();
        }

        /// <summary>
        /// Formを閉じる
        /// </summary>
        public void FormClose()
        {
            // From another thread this re-enters on the form's thread, but only while the form is
            // not disposed; Invoke on a disposed form would throw.
            if (this.InvokeRequired == true && this.IsDisposed == false)
            {
                this.Invoke(new MethodInvoker(FormClose));
                return;
            }

            if (this.IsDisposed == false)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 動画再生の指定書式の静止画を取り出す
        /// </summary>
        /// <param name="fname">動画ファイル名</param>
        /// <param name="index">取り出し状態</param>
        /// <returns>動画の静止画相当</returns>
        public Bitmap GetBitmap(string fname, WPListIndexState index)
        {
            if (this.InvokeRequired == true)
            {
                // Re-runs GetBitmap on the form's thread, and Invoke hands back the Bitmap as its
                // object result, which is cast back here.
                return (Bitmap)this.Invoke(new GetBitmapDelegate(GetBitmap), new object[] { fname, index });
            }

            // 動画Dexterの生成とファイルのオープン
            if (mDexter == null)
            {
                mDexter = new MovieBmpDexter();
            }
            // The file is reopened only when another name is asked for or the previous one was
            // closed, so repeated frames from one movie reuse the open dexter.
            if ((fname != mDexter.GetFileName()) || (mDexter.IsOpen() == false))
            {
                // A zero or negative OpenFile result counts as failure: null is returned and the
                // index is left unchanged.
                if (mDexter.OpenFile(fname) <= 0)
                {
                    return null;
                }
            }

            // 動画取り出し位置の設定と取り出し
            double durationSec = mDexter.Duration(); // 動画の秒数
            double getSec;
            // A positive SubPosState means the caller stored a position, which is clamped;
            // otherwise the position is chosen at random.
            if (index.SubPosState > 0) // 直接指定
            {
                getSec = index.SubPos; // 直接指定の秒数
                // With the normalize bit set, SubPos is a fraction of the length, e.g. 0.25 on a
                // 120-second movie gives 30 seconds.
                if ((index.SubPosState & WPListIndexState.SubPosState_Normalize)
                    == WPListIndexState.SubPosState_Normalize)
                { // 0.0-1.0
                    getSec *= durationSec;
                }
                // The result is clamped into [0, duration], e.g. 150 on a 120-second movie becomes
                // 120 and -5 becomes 0.
                if (getSec > durationSec)
                {
                    getSec = durationSec;
                }
                if (getSec < 0.0)
                {
                    getSec = 0.0;
                }
            }
            else
            { // ほぼランダム
                // NextDouble is in [0, 1), so on a 120-second movie the time is always below 118.8
                // seconds, within the first 99%.
                getSec = (mRnd.NextDouble() * durationSec) * (99.0 / 100.0);
            }
            Bitmap ret = mDexter.GetBmp(getSec);

            // 取り出し状態の設定
            index.SubPos = getSec;
            // Together with SubPos set just above, this records an absolute position in seconds,
            // so a later call with this index takes the same frame with no normalizing and no
            // random choice.
            index.SubPosState = WPListIndexState.SubPosState_DirectPos;
            index.SubPosDuration = durationSec;
            index.SubPosFrameRate = mDexter.FrameRate();
            index.FileExtType = WPFileExtType.typeMovie;

            return ret;
        }

        /// <summary>
        /// 動画再生中なら動画を終了する
        /// </summary>
        public void CloseMovie()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new MethodInvoker(CloseMovie));
                return;
            }
            // After closing, the dexter is dropped so the next GetBitmap builds a fresh one.
            if (mDexter != null && mDexter.IsOpen() == true)
            {
                mDexter.Close();
                mDexter = null;
            }
        }

        /// <summary>
        /// 別スレッドからの実行用
        /// </summary>
        /// <param name="fname">動画ファイル名</param>
        /// <param name="index">取り出し状態</param>
        /// <returns>動画の静止画相当</returns>
        private delegate System.Drawing.Bitmap
            GetBitmapDelegate(string fname, WPListIndexState index);
    }
}
