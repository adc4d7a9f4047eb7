/*
 * Holds one static client connection to the main program. CallWPChgBeta creates and sets it up
 * only once and sends the start notice, and CallCloseClient closes and clears it. Either close
 * notification from the connection exits the Windows Forms application.
 */
using System.Windows.Forms;
using IxsaNix.Remote;
using System.Threading;

namespace QuataRen {
	public class MyRemoteClient : RemoteClientWP {
		static MyRemoteClient mClient;

		/// <summary>
		/// サーバ切断通知
		/// </summary>
		protected override void DoServerIsClose() {	// エントリ切断通知（プロセス内完結）
			base.DoServerIsClose();
			Application.Exit();							// アプリケーション終了
		}

		/// <summary>
		/// 切断通知
		/// </summary>
		protected override void DoClose() {
			base.DoClose();
			Application.Exit();
		}

		public static void CallWPChgBeta() {
			if( mClient == null ) {
				mClient = new MyRemoteClient();
				mClient.SetupClient();
				mClient.SendStartScreenSaver();	// エントリ(サーバ)に通知
				Thread.Sleep( 500 );
			}
		}

		public static void CallCloseClient() {
			if( mClient == null ) return;
			mClient.CloseClient();
			// Clearing the field lets a later CallWPChgBeta create a fresh client.
			mClient = null;
		}

	}
}
