/*
 * Screen saver window with two modes. The preview constructor reparents the form into the given
 * preview window and sizes it to that window's client area; in that mode the form only paints a
 * resource image and ignores input. The full-screen constructor covers one screen. Once shown, the
 * form pauses and calls MyRemoteClient.CallWPChgBeta. Any key, click or mouse movement beyond 20
 * pixels then calls MyRemoteClient.CallCloseClient and exits the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuataRen.Properties;
using System.Runtime.InteropServices;

namespace QuataRen {
	public partial class Form1 : Form {
		bool IsPreviewMode = false;
		int ScreenNumber = 0;

		public Form1() {
			InitializeComponent();
		}

		/// <summary>
		/// プレビュー画面でスクリーンセーバを動かす場合
		/// </summary>
		/// <param name="PreviewHandle">プレビュー画面のハンドル</param>
		public Form1( IntPtr PreviewHandle ) {
			IsPreviewMode = true;
			InitializeComponent();
			FormBorderStyle = FormBorderStyle.None;
			SetParent( Handle, PreviewHandle );
			SetWindowLong( Handle, -16, ( IntPtr )( GetWindowLong( Handle, -16 ) | 0x40000000 ) );
			Rectangle parentRect;
			GetClientRect( PreviewHandle, out parentRect );
			// GetClientRect fills a left, top, right, bottom struct into Rectangle's X, Y, Width,
			// Height; a client rectangle starts at 0,0, so Size ends up as the client width and
			// height.
			Size = parentRect.Size;
			Location = new Point( 0, 0 );
		}

		/// <summary>
		/// 総ての画面で動かす場合
		/// </summary>
		/// <param name="bounds">画面の範囲</param>
		/// <param name="screenNumber">画面番号</param>
		public Form1( Rectangle bounds, int screenNumber ) {
			InitializeComponent();
			this.Bounds = bounds;
			ScreenNumber = screenNumber;
		}

		/// <summary>
		/// アプリケーションのタスクバー非表示設定
		/// </summary>
		private void Form1_Load( object sender, EventArgs e ) {
			if( IsPreviewMode ) return;

			ShowInTaskbar = false;
			// Load runs after the constructor, so this replaces the bounds passed in with the
			// working area of screen ScreenNumber.
			this.Bounds = System.Windows.Forms.Screen.AllScreens[ ScreenNumber ].WorkingArea;
		}

		/// <summary>
		/// WPChg起動確認及び起動
		/// </summary>
		private void Form1_Shown( object sender, EventArgs e ) {
			if( !IsPreviewMode ) {	// プレビュー以外
				Refresh();				// 画面再描画
				// Refresh repaints the black form at once, then the UI thread pauses 500 ms before
				// CallWPChgBeta.
				System.Threading.Thread.Sleep( 500 );
				CallWPChgBeta();
			}
		}

		/// <summary>
		/// キー入力でアプリ終了
		/// </summary>
		private void Form1_KeyDown( object sender, KeyEventArgs e ) {
			if( !IsPreviewMode ) {
				CloseClient();
				Application.Exit();
			}
		}

		/// <summary>
		/// マウスクリックでアプリ終了
		/// </summary>
		private void Form1_Click( object sender, EventArgs e ) {
			if( !IsPreviewMode ) {
				CloseClient();
				Application.Exit();
			}
		}

		/// <summary>
		/// int.MaxValue in both coordinates marks that no mouse position has been recorded yet.
		/// </summary>
		Point OriginalLocation = new Point( int.MaxValue, int.MaxValue );
		/// <summary>
		/// マウス移動でアプリ終了
		/// </summary>
		private void Form1_MouseMove( object sender, MouseEventArgs e ) {
			if( !IsPreviewMode ) {
				// The first MouseMove only records the start point; later ones are measured from
				// it.
				if( ( OriginalLocation.X == int.MaxValue & OriginalLocation.Y == int.MaxValue ) ) {
					OriginalLocation = e.Location;
				}

				// Exits when either axis moves more than 20 pixels: from (100,100), a move to
				// (115,122) exits because 22 > 20, while (120,80) does not.
				if( ( Math.Abs( e.X - OriginalLocation.X ) > 20 ) |
						( Math.Abs( e.Y - OriginalLocation.Y ) > 20 ) ) {
					CloseClient();
					Application.Exit();
				}
			}
		}

		/// <summary>
		/// WPChg起動(内部実装)
		/// ※scr時プロセス終了関連処理
		/// </summary>
		private void CallWPChgBeta() {
			MyRemoteClient.CallWPChgBeta();
		}

		/// <summary>
		/// WPChg切断通信
		/// </summary>
		private void CloseClient() {
			MyRemoteClient.CallCloseClient();
		}

		/// <summary>
		/// プレビュー画像の描画
		/// </summary>
		private void Form1_Paint( object sender, PaintEventArgs e ) {
			if( IsPreviewMode ) {
				// Windowsのスクリーンセーバのリストの上にマウスを持って行ったときに
				// 表示される静止画。Resourcesの中に「saverimg」を登録しておきます。
				Image img = Resources.saverimg;
				// Draws the whole image scaled into the clip rectangle, then disposes it.
				if( img != null ) {
					Rectangle destRect = e.ClipRectangle;
					Rectangle srcRect = new Rectangle( 0, 0, img.Width, img.Height );
					e.Graphics.DrawImage( img, destRect, srcRect, GraphicsUnit.Pixel );
					img.Dispose();
				}
			}
		}

		#region プライベートメソッド

		/// <summary>
		/// 指定したウィンドウの親ウィンドウのハンドルを設定
		/// </summary>
		/// <param name="hWndChild">子ウィンドウ</param>
		/// <param name="hWndNewParent">新しい親ウィンドウ</param>
		/// <returns>以前の親ウィンドウ</returns>
		[DllImport( "user32.dll", EntryPoint = "SetParent" )]
		private static extern IntPtr SetParent( IntPtr hWndChild, IntPtr hWndNewParent );

		[DllImport( "user32.dll", EntryPoint = "SetWindowLong" )]
		private static extern int SetWindowLong( IntPtr hWnd, int nIndex, IntPtr dwNewLong );

		[DllImport( "user32.dll", EntryPoint = "GetWindowLong", SetLastError = true )]
		private static extern int GetWindowLong( IntPtr hWnd, int nIndex );

		[DllImport( "user32.dll", EntryPoint = "GetClientRect" )]
		private static extern bool GetClientRect( IntPtr hWnd, out Rectangle lpRect );

		#endregion
	}
}
