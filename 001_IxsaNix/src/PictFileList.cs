/*
 * Shows a list of image and movie paths and previews the selected one beside the list; callers add
 * the paths with AddFileName before the form loads. mPanelMode records what is previewed: 0 for an
 * image drawn scaled into panelPict, 1 for a movie played by a PictFileListMovieCtrl over the
 * form's MovieBmpDexter, and -1 for nothing. The paint and invalidate code branch on that mode.
 * The wallpaper button takes the preview bitmap, or the current movie frame, and sets it as the
 * wallpaper in one of two ways. It either saves a temporary BMP for the center, tile or stretch
 * styles, or runs the multi-change routine on a worker thread behind a modal log dialog. A static
 * flag, checked under Program.SyncChangeWPing together with Form1's flag, keeps two wallpaper
 * changes from overlapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace IxsaNix
{
    /// <summary>
    /// 画像・動画ファイルリスト選択フォーム
    /// </summary>
    public class PictFileList : System.Windows.Forms.Form
    {

        #region プロパティ・フィールド
        private System.ComponentModel.IContainer components;
        private ListView listView1;
        private SplitContainer splitContainer1;
        private Panel panelPict;
        private ColumnHeader columnFileName;
        private ColumnHeader columnPath;
        private Button buttonOK;
        private TextBox textBoxName;
        private TextBox textBoxStatus;
        private ColumnHeader columnIndex;
        private Button buttonSetWP;
        private ComboBox comboBoxSetWP;

        /// <summary>
        /// 表示ファイルの詳細状態チェッカー
        /// </summary>
        private IWPFileExtChecker mExtChecker = null;
        /// <summary>
        /// Holds full paths in the order they were added; it stays null until the first
        /// AddFileName, and Load then adds no rows.
        /// </summary>
        private List<string> mFileList = null;

        /// <summary>
        /// 画面に表示されてるBitmap(動画に切り替わりで)
        /// </summary>
        private Bitmap mPanelBmp = null;

        /// <summary>
        /// paintEventハンドラで判定に使う、画面に表示中のモード
        /// </summary>
        private int mPanelMode = -1;

        /// <summary>
        /// Created once and kept after the first movie selection; it shows whatever dexter SetMovie
        /// last gave it.
        /// </summary>
        private PictFileListMovieCtrl mMovieCtrl = null; // 動画再生コントロール
        /// <summary>
        /// Owned by this form and shared with mMovieCtrl through SetMovie; FormClosing closes it.
        /// </summary>
        private MovieBmpDexter mDexter = null; // 動画ファイル操作クラス

        /// <summary>
        /// 壁紙変更「中」の実行中は true
        /// </summary>
        private static bool mDoChangeWPing = false;

        /// <summary>
        /// 壁紙設定パラメータ
        /// </summary>
        private WallParams mPrms = null;

        /// <summary>
        /// ログ画面にて最初に最小化された時は真
        /// </summary>
        private bool mProgressLogForm_IsFirstMinimized = false;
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

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnFileName = new System.Windows.Forms.ColumnHeader();
            this.columnPath = new System.Windows.Forms.ColumnHeader();
            this.columnIndex = new System.Windows.Forms.ColumnHeader();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelPict = new System.Windows.Forms.Panel();
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonSetWP = new System.Windows.Forms.Button();
            this.comboBoxSetWP = new System.Windows.Forms.ComboBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFileName,
            this.columnPath,
            this.columnIndex});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(3, 31);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(359, 298);
            this.listView1.TabIndex = 3;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnFileName
            // 
            this.columnFileName.DisplayIndex = 1;
            this.columnFileName.Text = "ファイル名";
            this.columnFileName.Width = 200;
            // 
            // columnPath
            // 
            this.columnPath.DisplayIndex = 2;
            this.columnPath.Text = "パス名";
            this.columnPath.Width = 139;
            // 
            // columnIndex
            // 
            this.columnIndex.DisplayIndex = 0;
            this.columnIndex.Text = "No.";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panelPict);
            this.splitContainer1.Panel1.SizeChanged += new System.EventHandler(this.splitContainer1_Panel1_SizeChanged);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.textBoxStatus);
            this.splitContainer1.Panel2.Controls.Add(this.textBoxName);
            this.splitContainer1.Panel2.Controls.Add(this.listView1);
            this.splitContainer1.Size = new System.Drawing.Size(771, 332);
            this.splitContainer1.SplitterDistance = 402;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // panelPict
            // 
            this.panelPict.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPict.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPict.Location = new System.Drawing.Point(3, 3);
            this.panelPict.Name = "panelPict";
            this.panelPict.Size = new System.Drawing.Size(396, 326);
            this.panelPict.TabIndex = 0;
            this.panelPict.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPict_Paint);
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxStatus.Location = new System.Drawing.Point(265, 6);
            this.textBoxStatus.Name = "textBoxStatus";
            this.textBoxStatus.ReadOnly = true;
            this.textBoxStatus.Size = new System.Drawing.Size(97, 19);
            this.textBoxStatus.TabIndex = 2;
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(3, 7);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.ReadOnly = true;
            this.textBoxName.Size = new System.Drawing.Size(256, 19);
            this.textBoxName.TabIndex = 1;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(685, 335);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonSetWP
            // 
            this.buttonSetWP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSetWP.Location = new System.Drawing.Point(151, 335);
            this.buttonSetWP.Name = "buttonSetWP";
            this.buttonSetWP.Size = new System.Drawing.Size(82, 23);
            this.buttonSetWP.TabIndex = 2;
            this.buttonSetWP.Text = "壁紙に設定";
            this.buttonSetWP.UseVisualStyleBackColor = true;
            this.buttonSetWP.Click += new System.EventHandler(this.buttonSetWP_Click);
            // 
            // comboBoxSetWP
            // 
            this.comboBoxSetWP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxSetWP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSetWP.FormattingEnabled = true;
            this.comboBoxSetWP.Location = new System.Drawing.Point(4, 337);
            this.comboBoxSetWP.Name = "comboBoxSetWP";
            this.comboBoxSetWP.Size = new System.Drawing.Size(141, 20);
            this.comboBoxSetWP.TabIndex = 3;
            this.comboBoxSetWP.SelectedIndexChanged += new System.EventHandler(this.comboBoxSetWP_SelectedIndexChanged);
            // 
            // PictFileList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 366);
            this.Controls.Add(this.comboBoxSetWP);
            this.Controls.Add(this.buttonSetWP);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.splitContainer1);
            this.Name = "PictFileList";
            this.ShowIcon = false;
            this.Text = "リスト";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PictFileList_FormClosing);
            this.Load += new System.EventHandler(this.PictFileList_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region メンバメソッド
        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public PictFileList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示ファイルの状態をしらべるチェッカーを登録する
        /// </summary>
        /// <param name="chk">状態をしらべるチェッカー</param>
        public void SetExtChecker(IWPFileExtChecker chk)
        {
            // If no checker is set, the selection handler treats every file as a picture.
            mExtChecker = chk;
        }

        /// <summary>
        /// 表示するファイル名を登録する
        /// </summary>
        /// <param name="fname">ファイル名</param>
        public void AddFileName(string fname)
        {
            // The list is created lazily; names must be added before Load, because Load reads the
            // list only once.
            if (mFileList == null)
            {
                mFileList = new List<string>();
            }
            mFileList.Add(fname);
        }

        /// <summary>
        /// 壁紙グループ名を登録する
        /// </summary>
        /// <param name="name">壁紙グループ名</param>
        public void SetGrpName(string name)
        {
            textBoxName.Text = name;
        }

        /// <summary>
        /// Load時処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータを保持するオブジェクト</param>
        private void PictFileList_Load(object sender, System.EventArgs e)
        {
            // コンボボックス登録
            comboBoxSetWP.Items.Clear();
            // The order here fixes the index that buttonSetWP_Click switches on: 0 Center, 1 Tile,
            // 2 Stretch, 3 Selbera.
            comboBoxSetWP.Items.Add(Properties.Resources.pictFLComboCent);
            comboBoxSetWP.Items.Add(Properties.Resources.pictFLComboTile);
            comboBoxSetWP.Items.Add(Properties.Resources.pictFLComboStrech);
            comboBoxSetWP.Items.Add(Properties.Resources.pictFLComboSelbera);
            // Index 3, the Selbera path, is the default.
            comboBoxSetWP.SelectedIndex = 3;
            // The button stays disabled until a selection gives a usable preview.
            buttonSetWP.Enabled = false;

            // リスト登録
            if (mFileList != null)
            {
                // Numbering starts at 1, because i is incremented before use.
                int i = 0;
                foreach (string name in mFileList)
                {
                    i++;
                    string fname = System.IO.Path.GetFileName(name);
                    string dname = System.IO.Path.GetDirectoryName(name);
                    ListViewItem item = new ListViewItem();
                    item.Text = fname;
                    // Tag keeps the full path, which the selection handler reads back; the visible
                    // text is only the file name.
                    item.Tag = name;
                    item.SubItems.Add(dname);
                    // Sub-items follow the column order: directory under columnPath and number
                    // under columnIndex; DisplayIndex 0 shows the number first.
                    item.SubItems.Add(i.ToString());
                    listView1.Items.Add(item);
                }
                // The status box shows the row count followed by a resource word, e.g. "3 " plus
                // that word.
                textBoxStatus.Text = listView1.Items.Count + " " + Properties.Resources.pictFLFile;
            }
        }

        /// <summary>
        /// OK押下時の処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベントデータ</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so a ShowDialog caller sees OK.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 動画再生コントロールをセットアップ
        /// </summary>
        /// <param name="fname">動画ファイル名</param>
        private void SetupMovieCtrl(string fname)
        {
            // Enters movie mode and disables the button first, so a failed open leaves nothing
            // enabled.
            mPanelBmp = null;
            mPanelMode = 1;
            this.buttonSetWP.Enabled = false;

            // 動画ファイルを開く
            if (mDexter == null) // 再生コントロールと紐づく
            {
                // The dexter is reused across movie selections; OpenFile is called on it again for
                // each new file.
                mDexter = new MovieBmpDexter();
            }
            // On failure the control loses its movie, the mode becomes -1 and the dexter is closed
            // and dropped, so the next movie gets a new one.
            if (mDexter.OpenFile(fname) <= 0)
            {
                if (mMovieCtrl != null)
                {
                    mMovieCtrl.SetMovie(null);
                }
                mPanelBmp = null;
                mPanelMode = -1;
                HideMovieCtrl();
                this.buttonSetWP.Enabled = false;

                mDexter.Close();
                mDexter = null;
                return;
            }

            // コントロールを生成
            if (mMovieCtrl == null) // 再生コントロール
            {
                // The control is made once, sized to the panel's client area and anchored on all
                // sides so it follows panel resizes.
                mMovieCtrl = new PictFileListMovieCtrl();
                mMovieCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                mMovieCtrl.Size = this.panelPict.ClientSize;
                panelPict.Controls.Add(mMovieCtrl);
            }

            // The control plays from the same dexter this form holds, and the button becomes
            // usable for taking a frame.
            mMovieCtrl.SetMovie(mDexter);
            mMovieCtrl.Visible = true;
            this.buttonSetWP.Enabled = true;
        }

        /// <summary>
        /// 再生コントロールを非表示にする
        /// </summary>
        private void HideMovieCtrl()
        {
            if (mMovieCtrl != null)
            {
                mMovieCtrl.Visible = false;
            }
        }

        /// <summary>
        /// WallPaper設定対象の新規パネル描画を促す
        /// </summary>
        private void panelInvalidate()
        {
            // Image and empty modes repaint through panelPict_Paint; in movie mode the child
            // control covers the panel, so the control is asked to redraw.
            if (mPanelMode != 1) // 動画再生モードでない
            {
                this.panelPict.Invalidate();
            }
            else // 動画再生モード
            {
                if (mMovieCtrl != null)
                {
                    mMovieCtrl.Invalidate();
                    mMovieCtrl.panelInvalidate();
                }
            }
        }

        /// <summary>
        /// リスト選択行変更時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータを保持するオブジェクト</param>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection change with no item selected, as when a row is deselected, only repaints
            // and leaves the current mode and preview as they were.
            if (listView1.SelectedItems.Count > 0)
            {
                ListViewItem item = listView1.SelectedItems[0];
                string fname = (string)item.Tag;
                if (fname != null)
                {
                    string ext = System.IO.Path.GetExtension(fname);
                    int extType;
                    if (mExtChecker != null)
                    {
                        // The extension, dot included, decides the branch; without a checker every
                        // file is taken as a picture.
                        extType = this.mExtChecker.CheckExtType(ext);
                    }
                    else
                    {
                        extType = WPFileExtType.typePict;
                    }

                    if (extType == WPFileExtType.typePict)
                    {
                        Bitmap bmp = null;
                        try
                        {
                            // The Bitmap constructor throws on a missing or unreadable file; that
                            // gives a null preview and a disabled button.
                            bmp = new Bitmap(fname);
                        }
                        catch (Exception)
                        {
                            bmp = null;
                        }
                        // The previous preview bitmap is disposed before it is replaced.
                        if (this.mPanelBmp != null)
                        {
                            this.mPanelBmp.Dispose();
                        }
                        this.mPanelBmp = bmp;
                        this.mPanelMode = 0;
                        // Leaving movie mode hides the player and closes its movie.
                        HideMovieCtrl();
                        if (bmp != null)
                        {
                            this.buttonSetWP.Enabled = true;
                        }
                        else
                        {
                            this.buttonSetWP.Enabled = false;
                        }
                        if (mMovieCtrl != null)
                        {
                            mMovieCtrl.CloseMovie();
                        }
                    }
                    else if (extType == WPFileExtType.typeMovie)
                    {
                        SetupMovieCtrl(fname);
                    }
                    else
                    {
                        // Any other file type clears the preview and disables the button.
                        this.mPanelBmp = null;
                        this.mPanelMode = -1;
                        HideMovieCtrl();
                        this.buttonSetWP.Enabled = false;
                        if (mMovieCtrl != null)
                        {
                            mMovieCtrl.CloseMovie();
                        }
                    }
                }
            }
            panelInvalidate();
        }

        /// <summary>
        /// WallPaper設定対象のパネル描画時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        private void panelPict_Paint(object sender, PaintEventArgs e)
        {
            // Draws only in image mode with a non-empty bitmap, which also keeps the ratios below
            // from dividing by zero.
            if (mPanelMode == 0 && mPanelBmp != null
                && mPanelBmp.Width > 0 && mPanelBmp.Height > 0)
            {
                Rectangle clRect = this.panelPict.ClientRectangle;

                // The smaller ratio fits the whole image with its aspect kept, e.g. 400x300 into a
                // 200x200 client area gives 0.5 and 0.667, so the rate is 0.5 and the image is
                // drawn 200x150.
                float xRate = (float)(clRect.Width) / (float)(mPanelBmp.Width);
                float yRate = (float)(clRect.Height) / (float)(mPanelBmp.Height);
                float rate = (xRate < yRate) ? xRate : yRate;
                int width = (int)Math.Round(rate * mPanelBmp.Width);
                int height = (int)Math.Round(rate * mPanelBmp.Height);

                // This centers the image; in that example fstX = 0 and fstY = (200 - 150) / 2 =
                // 25.
                int fstX = (clRect.Width - width) / 2 + clRect.X;
                int fstY = (clRect.Height - height) / 2 + clRect.Y;

                e.Graphics.DrawImage(mPanelBmp, new Rectangle(fstX, fstY, width, height));
            }
        }

        /// <summary>
        /// 画像描画用パネルのサイズ変更時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータを保持するオブジェクト</param>
        private void splitContainer1_Panel1_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 画像描画用パネルのスプリットバー移動時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータを保持するオブジェクト</param>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Moving the splitter changes the preview area, so the preview is redrawn to rescale.
            panelInvalidate();
        }

        /// <summary>
        /// FormClosing時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータ</param>
        private void PictFileList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The player control is closed first, then the dexter it used, which is closed only if
            // still open.
            if (mMovieCtrl != null)
            {
                mMovieCtrl.Close();
                mMovieCtrl = null;
            }
            if (mDexter != null)
            {
                if (mDexter.IsOpen())
                {
                    mDexter.Close();
                }
                mDexter = null;
            }
        }

        /// <summary>
        /// 壁紙変更「中」の実行中は true
        /// </summary>
        public static bool DoChangeWPing
        {
            get
            {
                // The flag is static, so it is shared by every instance of this form.
                return mDoChangeWPing;
            }
        }

        /// <summary>
        /// 壁紙変更「中」実行中フラグオンの時は false を返し、
        /// <para>そうでない時は、フラグをオンにして true を返す。</para>
        /// </summary>
        /// <returns>フラグ切り替え完了時は真</returns>
        private bool SetRunChangeWP()
        {
            // Under the shared lock, this refuses if this form or Form1 is already changing the
            // wallpaper; otherwise it claims the flag.
            lock (Program.SyncChangeWPing)
            {
                if (mDoChangeWPing)
                {
                    return false;
                }
                if (Form1.DoChangeWPing)
                {
                    return false;
                }
                mDoChangeWPing = true;
            }
            return true;
        }

        /// <summary>
        /// 壁紙設定ボタン押下時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータを保持するオブジェクト</param>
        private void buttonSetWP_Click(object sender, EventArgs e)
        {
            // While another change is running, the click is ignored.
            if (!SetRunChangeWP())
            {
                return;
            }

            // Image mode uses the preview bitmap; movie mode asks the player control for its
            // current frame.
            Bitmap bmp = this.mPanelBmp;
            if (this.mPanelMode == 1)
            {
                if (mMovieCtrl != null)
                {
                    bmp = mMovieCtrl.GetBitmap();
                }
                else
                {
                    bmp = null;
                }
            }
            if (bmp != null)
            {
                // SelectedIndex is -1 when nothing is chosen, and that falls back to 3.
                int mode = this.comboBoxSetWP.SelectedIndex;
                if (mode < 0)
                {
                    mode = 3;
                }

                // The form is disabled during the change to stop a second click; finally
                // re-enables it and clears the flag even if the change throws.
                this.Enabled = false;
                try
                {
                    switch (mode)
                    {
                        case 0: // Center
                        case 1: // Tile
                        case 2: // Stretch
                            SetWallPaper(bmp, mode);
                            break;

                        case 3: // Selbera
                            DoChangeWP(bmp);
                            break;
                    }
                }
                finally
                {
                    this.Enabled = true;
                    mDoChangeWPing = false;
                }
            }
            // The flag is also cleared here, which covers the case where no bitmap was available.
            mDoChangeWPing = false;
        }

        /// <summary>
        /// 壁紙設定の変更時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベントデータを保持するオブジェクト</param>
        private void comboBoxSetWP_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 壁紙設定パラメータを指定する
        /// </summary>
        /// <param name="prms">壁紙設定パラメータ</param>
        public void SetWallParams(WallParams prms)
        {
            this.mPrms = prms;
        }

        /// <summary>
        /// BMPを一時保存するファイルのファイル名を取得する
        /// </summary>
        /// <returns>一時保存するファイルのファイル名</returns>
        private string GetBmpTmpPathName()
        {
            // The temporary path comes from the wallpaper parameters when they are set, otherwise
            // from Program.
            if (mPrms != null)
            {
                return mPrms.GetBmpTmpPathName();
            }
            return Program.GetBmpTmpPathName();
        }

        /// <summary>
        /// 壁紙を設定する
        /// </summary>
        /// <param name="bmp">壁紙画像</param>
        /// <param name="mode">設定方法</param>
        private void SetWallPaper(Bitmap bmp, int mode)
        {
            string fname;

            // Program.syncChangeWP serializes writing the temporary file and applying it with
            // other wallpaper changes.
            lock (Program.syncChangeWP)
            {
                fname = GetBmpTmpPathName();
                // The same temporary path is overwritten as a BMP each time before it is applied.
                bmp.Save(fname, System.Drawing.Imaging.ImageFormat.Bmp);

                switch (mode)
                {
                    case 0: // Center
                        ChangeWallPaper.SetWallpaper(fname,
                            ChangeWallPaper.WallpaperLocation.Center, 0, 0);
                        break;
                    case 1: // Tile
                        ChangeWallPaper.SetWallpaper(fname,
                            ChangeWallPaper.WallpaperLocation.Tile, 0, 0);
                        break;
                    case 2: // Stretch
                        ChangeWallPaper.SetWallpaper(fname,
                            ChangeWallPaper.WallpaperLocation.Stretch, 0, 0);
                        break;
                }
            }
        }


        /// <summary>
        /// ログを追加する
        /// </summary>
        /// <param name="text">ログ文字列</param>
        private void AppendNewLogToLogText(string text)
        {
            // The log text size is checked before the new text is appended.
            MsgBoxLog.CheckLogTextSize();
            MsgBoxLog.AddLogText(text);
        }

        /// <summary>
        /// 壁紙変更「中」を行う
        /// </summary>
        /// <param name="bmp">壁紙画像</param>
        private void DoChangeWP(Bitmap bmp)
        {
            lock (Program.syncChangeWP)
            {
                // Wraps the one bitmap as a one-entry IWPFileLister for ChangeWallPaper's
                // list-based routine.
                SingleLister lister = new SingleLister(bmp);
                ChangeWallPaper cw = new ChangeWallPaper();
                bool logCallBack = true;

                if (!logCallBack)
                {   // ログ画面を使わない
                    cw.ShowWallPaperMulti(lister, mPrms);
                }
                else
                {   // ログ画面を使う
                    // ログ(画面・ファイルマーカー)の準備完了
                    ProgressLogObj logobj = new ProgressLogObj();
                    // The log object is prepared before the thread is given it as the object to
                    // call when it ends.
                    logobj.Setup();
                    ThreadChangeWallPaper cwt = new ThreadChangeWallPaper();
                    cwt.SetCallWhenEnd(logobj);

                    // ログ(ファイル)のバックアップ・削除
                    MsgBoxLog.SetLogForm(logobj);
                    MsgBoxLog.CheckSaveLogFileSize();
                    // The result of SaveLogFile(true) is kept and passed back to SaveLogFile after
                    // the thread work, at the restore step.
                    bool saveLogFile = MsgBoxLog.SaveLogFile(true);
                    MsgBoxLog.BeginUpdateLogFile();

                    // スレッド起動
                    bool bAbort = false;
                    string userAbortMsg = null;
                    // A positive result leads to the modal log dialog; otherwise the log form is
                    // released at once.
                    int ret = cwt.DoThread(cw, lister, mPrms);
                    if (ret > 0)
                    {   // ログ出力画面を表示(Dialog)
                        // この画面を最小化している時は、
                        // 最小化された状態で表示する
                        if (this.WindowState == FormWindowState.Minimized)
                        {
                            // If this form is minimized, the log dialog opens minimized too, and
                            // that is recorded in the flag.
                            this.mProgressLogForm_IsFirstMinimized = true;
                            logobj.SetWindowState(FormWindowState.Minimized);
                        }

                        // ShowDialog blocks until the dialog closes; a negative return is taken as
                        // a user cancel, and the thread is aborted if it has not ended.
                        int showret = logobj.ShowDialog(this);

                        MsgBoxLog.ReleaseLogForm();
                        // 「中止:ユーザ操作」の確認
                        if (showret < 0)
                        {   // ユーザ操作による中止
                            bAbort = true;
                            if (!cwt.IsThreadEnd())
                            {
                                cwt.AbortThread();
                            }
                        }

                        // ログ出力の取り出し
                        userAbortMsg = logobj.GetLogText();
                    }
                    else
                    {
                        MsgBoxLog.ReleaseLogForm();
                    }
                    // userAbortMsg holds the dialog's log text; on a cancel, the cancel message is
                    // logged and also appended to that text.
                    if (bAbort) // ユーザ操作による中止
                    {
                        string msg = IxsaNix.Properties.Resources.msgCancelChgWPByUser;
                        MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, msg);
                        if (userAbortMsg != null)
                        {
                            userAbortMsg = userAbortMsg + msg + Environment.NewLine;
                        }
                    }

                    // ログ(ファイル)の復帰・クローズ
                    MsgBoxLog.EndUpdateLogFile();
                    // Log file updating ends before the saved setting is passed back.
                    MsgBoxLog.SaveLogFile(saveLogFile);
                    // The dialog's text, with any cancel line, is appended to the running log
                    // after the file logging ends.
                    if (userAbortMsg != null)
                    {
                        // ユーザ操作のログを再度表示する
                        AppendNewLogToLogText(userAbortMsg);
                    }
                    logobj = null;
                }
            }
        }
#endregion

        #region 内部クラス
        /// <summary>
        /// 一つの画像のみを保持したリストクラス
        /// </summary>
        public class SingleLister : IWPFileLister
        {
            /// <summary>
            /// 壁紙画像
            /// </summary>
            private Bitmap mBmp = null;

            /// <summary>
            /// 画像/動画のファイルパス数を返す
            /// <para>常に１</para>
            /// </summary>
            /// <returns>ファイルパス数</returns>
            public int NumFiles()
            {
                // Always one entry, the bitmap given to the constructor.
                return 1;
            }

            /// <summary>
            /// 保持している画像を取り出す
            /// </summary>
            /// <param name="index">取り出し状態</param>
            /// <returns>静止画の画像</returns>
            public Bitmap GetBitmap(WPListIndexState index)
            {
                // The index is ignored; every call returns the same bitmap reference.
                return this.mBmp;
            }

            /// <summary>
            /// リストの現在位置を取得する
            /// </summary>
            /// <returns>リストの現在位置</returns>
            public WPListIndexState CurGetIndex()
            {
                return this.index;
            }

            /// <summary>
            /// リストの現在位置を設定する
            /// </summary>
            /// <param name="index">リストの現在位置</param>
            public void CurSetIndex(WPListIndexState index)
            {
                // The index is passed to Set on the held object, so the field keeps the same
                // instance.
                this.index.Set(index);
            }

            /// <summary>
            /// リスト位置
            /// </summary>
            private WPListIndexState index = new WPListIndexState();

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="bmp">壁紙画像</param>
            public SingleLister(Bitmap bmp)
            {
                // Stores the reference as given, so the caller's bitmap must stay alive while the
                // lister is used.
                this.mBmp = bmp;
            }

            /// <summary>
            /// 動画ファイルを再生中なら再生を終了する
            /// </summary>
            public void CloseMovie()
            {
            }
        }
        #endregion
    }
}
