/*
 * Connects a child process to the parent's IPC remoting server and lets the parent call back into
 * it. SetupClient registers a named client channel, takes a proxy to the server's RemoteEvtData at
 * the RemoteInfo URI, then runs DoAfterSetup. In RemoteClientWP that hook opens a reply server
 * channel, publishes a RemoteEvtData there and sends OpenClient with the reply URI. Incoming
 * replies are dispatched by name: CloseServer and CloseClient close on a new thread, and anything
 * else goes to DoReplyEvent. CloseClient runs DoPreClose first, so the close notice and the reply
 * channel are handled before the client channel goes.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Windows.Forms;

namespace IxsaNix.Remote {
	/// <summary>
	/// IPC-Remoting 子プロセス側
	/// </summary>
	public class RemoteClient {
		/// <summary>サーバ未起動エラー</summary>
		public static int ErrNotExistServer = -101;

		/// <summary>IPCクライアントチャンネル</summary>
		protected IpcClientChannel mClientChannel;

		/// <summary>
		/// 扱えるオブジェクト
		/// </summary>
		protected RemoteEvtData mServerEvt;


		/// <summary>
		/// IPCサーバ情報
		/// </summary>
		protected RemoteInfo mRemoteInfo = new RemoteInfo();

		/// <summary>
		/// IPC接続URI
		/// </summary>
		/// <returns>uri</returns>
		protected string GetIpcUri() {
			return mRemoteInfo.GetUri();
		}

		/// <summary>
		/// IPCサーバに接続
		/// </summary>
		public int SetupClient() {
			// Already connected: returning 0 keeps a second client channel from being registered.
			if( mClientChannel != null ) return 0;
			try {
				// Mono では名前なしのチャンネルがすべて "unix" になり、返信用サーバチャンネルと重なるので名前を付ける
				mClientChannel = new IpcClientChannel( "ipc client", new BinaryClientFormatterSinkProvider() );
				ChannelServices.RegisterChannel( mClientChannel, false );
				string ipcuri = GetIpcUri();
				// Activator.GetObject only builds a proxy; nothing reaches the server until the
				// first DataTrans call, so an absent server shows up there as an exception.
				mServerEvt = ( RemoteEvtData )Activator.GetObject( typeof( RemoteEvtData ), ipcuri );
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Open Client Channel {1}", DateTime.Now.ToString() + " ",ipcuri );
				// Runs inside the try, so an exception escaping an override turns the result into
				// -1.
				DoAfterSetup();
				return 1;
			} catch( Exception ex ) {
				RemoteLogMsg.ShowException( ex );
			}
			return -1;
		}

		/// <summary>
		/// IPCサーバ接続後の処理
		/// </summary>
		protected virtual void DoAfterSetup() {
		}

		/// <summary>
		/// IPCサーバ切断前処理
		/// </summary>
		/// <returns>エラーがあれば<0(終了してはだめ)</returns>
		protected virtual int DoPreClose() {
			return 0;
		}

		/// <summary>
		/// IPCサーバから切断
		/// </summary>
		public int CloseClient() {
			if( mClientChannel == null ) return 0;
			// The pre-close step must run while the client channel is still registered, because
			// RemoteClientWP sends its CloseClient notice to the server through mServerEvt.
			int r = DoPreClose();
			if( r < 0 ) return r;	// 親の前処理で呼ばれたエラー戻り値があればそのまま戻る
			try {
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Close Client Channel {1}", DateTime.Now.ToString() + " " ,
										GetIpcUri()
					);
				ChannelServices.UnregisterChannel( mClientChannel );
				mClientChannel = null;
				mServerEvt = null;
				return 1;
			} catch( Exception ex ) {
				RemoteLogMsg.ShowException( ex );
			}
			return -1;
		}

	}

	/// <summary>
	/// IPC-Remoting 子プロセス側
	/// </summary>
	public class RemoteClientWP : RemoteClient {
		/// <summary>IPC サーバチャンネル</summary>
		protected IpcServerChannel mReplyServer;

		/// <summary>
		/// サーバから受け取るオブジェクト
		/// </summary>
		protected RemoteEvtData mReplyEvtData;

		/// <summary>
		/// エントリオ側登録用オブジェクト
		/// </summary>
		protected ObjRef mReplyObjRef;

		/// <summary>
		/// IPC接続情報
		/// </summary>
		protected RemoteInfo mReplyInfo = new RemoteReplyInfo();

		/// <summary>エントリ(サーバ)切断フラグ</summary>
		protected bool IsServerClose;


		/// <summary>
		/// サーバにスクリーンセーバーの起動を通知
		/// </summary>
		public int SendStartScreenSaver() {
			// Returns -1 when SetupClient has not succeeded or the client has been closed.
			if( mClientChannel == null ) return -1; // Remotingが開始できてない
			try {
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}SendToServer Run ScreenSaver", DateTime.Now.ToString() + " " );
				mServerEvt.DataTrans( RemoteWPCommand.RunScreenSaver );
				return 1;
			} catch( Exception ex ) {
				RemoteLogMsg.ShowException( ex );
				return ErrNotExistServer;
			}
		}

		/// <summary>
		/// 返信IPCサーバ接続
		/// </summary>
		protected override void DoAfterSetup() {
			try {
				string portname = mReplyInfo.GetPortName();
				string servname = mReplyInfo.GetServiceName();
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "Open Serve Channel {0}/{1}", portname, servname );
				// IPC サーバチャンネル作成
				System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseTime = TimeSpan.Zero;
				// Both lifetimes are zero so the reply object published below is not released by
				// lease expiry while the parent holds its proxy.
				System.Runtime.Remoting.Lifetime.LifetimeServices.RenewOnCallTime = TimeSpan.Zero;
				mReplyServer = CreateServerChannel( portname );
				ChannelServices.RegisterChannel( mReplyServer, false );
				// オブジェクトのインスタンス作成
				mReplyEvtData = new RemoteEvtData();
				mReplyEvtData.OnEvent += new RemoteEvtData.CallEventhandler( mReplyEvtData_OnEvent );
				// オブジェクトを servname のサービス名で公開
				mReplyObjRef = RemotingServices.Marshal( mReplyEvtData, servname, typeof( RemoteEvtData ) );

				// IPC サーバチャンネルの listen はコンストラクタで開始済み(StartListening すると Mono では二重 listen の例外)

				mServerEvt.DataTrans( RemoteWPCommand.OpenClient,mReplyInfo.GetUri() );
			} catch( Exception ex ) {
				RemoteLogMsg.ShowException( ex );
				Console.WriteLine( ex.ToString() );
				// On failure the reply channel is removed but the exception is not rethrown, so
				// SetupClient still returns 1 with only the client channel in place.
				if( mReplyServer != null ) {
					ChannelServices.UnregisterChannel( mReplyServer );
					mReplyServer = null;
					mReplyEvtData = null;
					mReplyObjRef = null;
				}
			}
		}

		/// <summary>
		/// 返信取得
		/// </summary>
		/// <param name="e">返信内容</param>
		private void mReplyEvtData_OnEvent( RemoteEvtData.MyEventArgs e ) {
			// Runs on the remoting thread serving the parent's call; any other name, such as the
			// "Accept" RemoteServerWP sends on registration, goes to DoReplyEvent.
			if( e.Name == RemoteWPCommand.CloseServer ) {
				//受信した返信がエントリ(親）からの切断要求であれば
				//既に切断しているので自分だけチャンネルを閉じる
				//(受信中の呼び出しの中でチャンネルを止めると Mono ではそのスレッドが中断されるので、別スレッドで閉じる)
				new System.Threading.Thread( DoServerIsClose ).Start();
			} else if( e.Name == RemoteWPCommand.CloseClient ) {
				//受信した返信がエントリ(親）からの終了要求であれば
				//チャンネルを閉じる(別スレッドで)
				new System.Threading.Thread( DoClose ).Start();
			} else {
				DoReplyEvent(e);
			}
		}

		/// <summary>
		/// 切断前処理
		/// </summary>
		/// <returns>エラーがあれば<0(終了してはだめ)</returns>
		protected override int DoPreClose() {
			if( mReplyServer != null ) {
				// After a CloseServer notice the parent has already dropped this client, so no
				// CloseClient notice is sent back.
				if( IsServerClose == false ) {
					try {
						//終了通知送る
						mServerEvt.DataTrans( RemoteWPCommand.CloseClient , mReplyInfo.GetUri() );
					} catch( Exception ex ) {
						RemoteLogMsg.ShowException(ex);
						Console.WriteLine( ex.ToString() );
					}
				}
				mReplyServer.StopListening( null );
				ChannelServices.UnregisterChannel( mReplyServer );
				mReplyServer = null;
				mReplyEvtData = null;
				mReplyObjRef = null;
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "Close Serve Channel {0}" , mReplyInfo.GetUri() );
			}
			return base.DoPreClose();
		}

		/// <summary>
		/// サーバ切断通知
		/// </summary>
		protected virtual void DoServerIsClose() {
			// Set before CloseClient so DoPreClose skips the notice to the parent.
			IsServerClose = true;
			CloseClient();
		}

		/// <summary>
		/// 切断通知
		/// </summary>
		protected virtual void DoClose() {
			CloseClient();
		}

		/// <summary>
		/// 返信内容
		/// </summary>
		/// <param name="e">返信イベントデータ</param>
		protected virtual void DoReplyEvent( RemoteEvtData.MyEventArgs e ) {
		}

		/// <summary>
		/// 現在のユーザーのみ接続できるIPCサーバチャンネルを作成
		/// </summary>
		private static IpcServerChannel CreateServerChannel( string portName ) {
			// Builds a channel listening on portName with authorizedGroup set to the current
			// Windows account name and a binary formatter at TypeFilterLevel.Low.
			IDictionary props = new Hashtable();
			props[ "portName" ] = portName;
			props[ "authorizedGroup" ] = WindowsIdentity.GetCurrent().Name;
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			provider.TypeFilterLevel = TypeFilterLevel.Low;
			return new IpcServerChannel( props, provider );
		}

	}

}
