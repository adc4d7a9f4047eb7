/*
 * Entry point of the screensaver, which picks a mode from the first two characters of the
 * lower-cased, trimmed first argument. "/p" runs one Form1 inside the preview window whose handle
 * is the second argument. "/c" shows a message that there are no settings. Any other argument, or
 * none, opens a Form1 on every monitor.
 */
using System;
using System.Windows.Forms;

namespace QuataRen {
	static class Program {
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main( string[] args ) {
			if( 0 < args.Length ) {
				string prefix = args[ 0 ].ToLower().Trim().Substring( 0, 2 );

				if( prefix == "/p" ) {
					// The handle is parsed as a long so 64-bit handle values fit.
					IntPtr PreviewHandle = new IntPtr( long.Parse( args[ 1 ] ) );
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault( false );
					Application.Run( new Form1( PreviewHandle ) ); // プレビュー画面でスクリーンセーバを動かす場合
					return;
				} else if( prefix == "/c" ) {
					// 設定ダイアログ表示
					MessageBox.Show(
						"This screensaver has no options that you can set",
						"SelberaWPChg Screen Saver",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information
					);
					return;
				}
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault( false );
			RunMultiForms(); // 総ての画面で動かす生成法
		}

		/// <summary>
		/// すべてのモニタでセーバーの画面を表示させる
		/// </summary>
		private static void RunMultiForms() {
			Form1 mainForm = null;

			for( int i = 0; i < Screen.AllScreens.Length; i++ ) {
				Screen screen = Screen.AllScreens[ i ];
				Form1 form = new Form1( screen.Bounds, i );
				form.Show();
				if( mainForm == null ) {
					mainForm = form;
				}
			}

			// The message loop ends when the first monitor's form closes. The other forms were
			// already shown and share this loop.
			Application.Run( mainForm );
		}

		public static string GetConfigBasePath() {
			return Application.StartupPath;
		}
	}
}
