/*
 * A user control that shows one frame of a movie, picked by a slider whose 0 to 1000 range spans
 * the movie's duration. Moving the slider updates the time label at once but restarts a 200 ms
 * timer, so a frame is extracted only after the slider has been still that long. Each extracted
 * frame replaces and disposes the previous one, and the panel paints it scaled to fit and
 * centered. The movie object is only referenced here, never opened or closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace IxsaNix
{
    /// <summary>
    /// 画像・動画ファイルリスト選択フォームの動画再生コントロール
    /// <para>動画の長さの中でユーザが選んだ位置のフレームを表示する</para>
    /// </summary>
    internal class PictFileListMovieCtrl : System.Windows.Forms.UserControl
    {

        #region プロパティ・フィールド
        private System.ComponentModel.IContainer components;
        private Panel panelMovie;
        private TrackBar trackBarPos;
        private Label labelPos;
        private Timer timerFrame;

        /// <summary>
        /// 位置スライダーの刻み数
        /// </summary>
        private const int PosSteps = 1000;

        /// <summary>
        /// 表示中の動画(開閉は PictFileList が行う、借りているだけ)
        /// </summary>
        private MovieBmpDexter mMovie = null;

        /// <summary>
        /// 表示中のフレーム
        /// </summary>
        private Bitmap mFrameBmp = null;
        #endregion

        #region コード自動生成処理1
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

        #region コンポーネント デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelMovie = new System.Windows.Forms.Panel();
            this.trackBarPos = new System.Windows.Forms.TrackBar();
            this.labelPos = new System.Windows.Forms.Label();
            this.timerFrame = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPos)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMovie
            // 
            this.panelMovie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMovie.Location = new System.Drawing.Point(0, 0);
            this.panelMovie.Name = "panelMovie";
            this.panelMovie.Size = new System.Drawing.Size(396, 263);
            this.panelMovie.TabIndex = 0;
            this.panelMovie.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMovie_Paint);
            // 
            // trackBarPos
            // 
            this.trackBarPos.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.trackBarPos.Enabled = false;
            this.trackBarPos.LargeChange = 100;
            this.trackBarPos.Location = new System.Drawing.Point(0, 263);
            this.trackBarPos.Maximum = PosSteps;
            this.trackBarPos.Name = "trackBarPos";
            this.trackBarPos.Size = new System.Drawing.Size(396, 45);
            this.trackBarPos.SmallChange = 10;
            this.trackBarPos.TabIndex = 1;
            this.trackBarPos.TickFrequency = 100;
            this.trackBarPos.ValueChanged += new System.EventHandler(this.trackBarPos_ValueChanged);
            // 
            // labelPos
            // 
            this.labelPos.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelPos.Location = new System.Drawing.Point(0, 308);
            this.labelPos.Name = "labelPos";
            this.labelPos.Size = new System.Drawing.Size(396, 18);
            this.labelPos.TabIndex = 2;
            this.labelPos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timerFrame
            // 
            this.timerFrame.Interval = 200;
            this.timerFrame.Tick += new System.EventHandler(this.timerFrame_Tick);
            // 
            // PictFileListMovieCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMovie);
            this.Controls.Add(this.trackBarPos);
            this.Controls.Add(this.labelPos);
            this.Name = "PictFileListMovieCtrl";
            this.Size = new System.Drawing.Size(396, 326);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPos)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region メンバメソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PictFileListMovieCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示する動画を登録し、先頭のフレームを表示する
        /// </summary>
        /// <param name="movie">開かれた動画(null で登録解除)</param>
        public void SetMovie(MovieBmpDexter movie)
        {
            // The timer is stopped first so a pending tick cannot show a frame of the previous
            // movie.
            timerFrame.Stop();
            mMovie = movie;
            // The previous movie's frame is disposed before anything new is shown.
            SetFrameBmp(null);
            if (mMovie != null && mMovie.IsOpen())
            {
                trackBarPos.Enabled = true;
                // Resetting the slider fires ValueChanged, which starts the timer. The timer is
                // stopped again below and the first frame is shown at once instead.
                if (trackBarPos.Value != 0)
                {
                    trackBarPos.Value = 0; // ValueChanged で表示が更新される
                }
                timerFrame.Stop();
                ShowFrame();
            }
            else
            {
                // A movie that is not open is dropped, so the other methods treat the control as
                // empty.
                mMovie = null;
                trackBarPos.Enabled = false;
                labelPos.Text = "";
            }
            panelInvalidate();
        }

        /// <summary>
        /// 動画の表示を終了する(動画そのものは閉じない)
        /// </summary>
        public void CloseMovie()
        {
            SetMovie(null);
        }

        /// <summary>
        /// 後始末を行う(リスト画面を閉じる時)
        /// </summary>
        public void Close()
        {
            // CloseMovie already stops the timer; this second Stop runs after it.
            CloseMovie();
            timerFrame.Stop();
        }

        /// <summary>
        /// フレーム表示パネルの再描画を促す
        /// </summary>
        public void panelInvalidate()
        {
            panelMovie.Invalidate();
        }

        /// <summary>
        /// 選んだ位置のフレームを取り出す
        /// </summary>
        /// <returns>フレーム画像(動画がなければ null)</returns>
        public Bitmap GetBitmap()
        {
            // Without an open movie there is nothing to extract.
            if (mMovie == null || !mMovie.IsOpen())
            {
                return null;
            }
            try
            {
                return mMovie.GetBmp(CurrentSec());
            }
            catch (Exception)
            {
                // Any extraction error becomes null, so the panel shows nothing instead of the
                // error propagating.
                return null;
            }
        }

        /// <summary>
        /// スライダー位置の秒数
        /// </summary>
        /// <returns>動画の中の秒数</returns>
        private double CurrentSec()
        {
            if (mMovie == null)
            {
                return 0.0;
            }
            // The slider value maps linearly onto the duration. For a 120-second movie, a value of
            // 250 gives 120*250/1000 = 30.0 seconds.
            return mMovie.Duration() * trackBarPos.Value / PosSteps;
        }

        /// <summary>
        /// スライダー位置のフレームを取り出して表示する
        /// </summary>
        private void ShowFrame()
        {
            if (mMovie == null)
            {
                return;
            }
            double sec = CurrentSec();
            // The label shows the current position and total length with one decimal place.
            labelPos.Text = sec.ToString("0.0") + " / " + mMovie.Duration().ToString("0.0") + " 秒";
            SetFrameBmp(GetBitmap());
            panelInvalidate();
        }

        /// <summary>
        /// 表示中のフレームを入れ替える
        /// </summary>
        /// <param name="bmp">新しいフレーム</param>
        private void SetFrameBmp(Bitmap bmp)
        {
            // Frames passed in here are owned by the control from then on, and the old one is
            // disposed on each replacement.
            if (mFrameBmp != null)
            {
                mFrameBmp.Dispose();
            }
            mFrameBmp = bmp;
        }

        /// <summary>
        /// スライダー位置の変更時の処理(動かし終わるまで取り出しを待つ)
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        private void trackBarPos_ValueChanged(object sender, EventArgs e)
        {
            if (mMovie == null)
            {
                return;
            }
            labelPos.Text = CurrentSec().ToString("0.0") + " / " + mMovie.Duration().ToString("0.0") + " 秒";
            // Stop then Start resets the interval, so continuous dragging keeps postponing
            // extraction until 200 ms after the last change.
            timerFrame.Stop();
            timerFrame.Start();
        }

        /// <summary>
        /// フレーム取り出しタイマーの処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        private void timerFrame_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each slider pause extracts exactly one frame.
            timerFrame.Stop();
            ShowFrame();
        }

        /// <summary>
        /// フレーム表示パネルの描画時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        private void panelMovie_Paint(object sender, PaintEventArgs e)
        {
            // The size check keeps the ratio calculation below from dividing by zero.
            if (mFrameBmp != null && mFrameBmp.Width > 0 && mFrameBmp.Height > 0)
            {
                Rectangle clRect = this.panelMovie.ClientRectangle;

                float xRate = (float)(clRect.Width) / (float)(mFrameBmp.Width);
                float yRate = (float)(clRect.Height) / (float)(mFrameBmp.Height);
                // The smaller ratio keeps the whole frame visible and preserves its aspect ratio.
                float rate = (xRate < yRate) ? xRate : yRate;
                int width = (int)Math.Round(rate * mFrameBmp.Width);
                int height = (int)Math.Round(rate * mFrameBmp.Height);

                // The frame is centered in the panel. A 1920x1080 frame in a 396x263 panel scales
                // by 0.20625 to 396x223 and is drawn at (0,20).
                int fstX = (clRect.Width - width) / 2 + clRect.X;
                int fstY = (clRect.Height - height) / 2 + clRect.Y;

                e.Graphics.DrawImage(mFrameBmp, new Rectangle(fstX, fstY, width, height));
            }
        }
        #endregion
    }
}
