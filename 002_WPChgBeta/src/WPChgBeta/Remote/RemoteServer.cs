/*
 * Hosts the parent's IPC endpoint. Setup listens on the RemoteInfo port and publishes one
 * RemoteEvtData under the service name. Every incoming event goes through mServerEvt_OnEvent,
 * which logs it and passes it to the DoEvent hook. Close runs the DoPreClose hook first and stops
 * if it returns a negative value; otherwise it stops and unregisters the channel and drops the
 * references. Both return 0 when already in the requested state, 1 on success and -1 on an
 * exception.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace IxsaNix.Remote {
	public class RemoteServer {
		/// <summary>サーバー未起動エラー</summary>
		public static int ErrNotExistServer = -101;

		/// <summary>IPCサーバチャンネル</summary>
		protected IpcServerChannel mServerChannel;

		/// <summary>受け取るオブジェクト</summary>
		protected RemoteEvtData mServerEvt;

		protected ObjRef mServerRefObj;

		/// <summary>IPCサーバ情報</summary>
		protected RemoteInfo mRemoteInfo = new RemoteInfo();

		/// <summary>
		/// IPCサーバ開始
		/// </summary>
		/// <returns>成否</returns>
		public int Setup() {
			if( mServerChannel != null ) return 0;
			try {
				// IPCサーバチャンネル作成
				System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseTime = TimeSpan.Zero;
				// Zero lifetimes keep the published object from being released by lease expiry;
				// they are set before Marshal publishes it.
				System.Runtime.Remoting.Lifetime.LifetimeServices.RenewOnCallTime = TimeSpan.Zero;

				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Open Serve Channel {1}/{2}",
											DateTime.Now.ToString() + " ",
											mRemoteInfo.GetPortName() , mRemoteInfo.GetServiceName()
						);
				mServerChannel = CreateServerChannel( mRemoteInfo.GetPortName() );
				ChannelServices.RegisterChannel( mServerChannel, false );
				mServerEvt = new RemoteEvtData();
				mServerEvt.OnEvent += new RemoteEvtData.CallEventhandler( mServerEvt_OnEvent );
				mServerRefObj = RemotingServices.Marshal( mServerEvt, mRemoteInfo.GetServiceName(), typeof( RemoteEvtData ) );
				// IPC サーバチャンネルの listen はコンストラクタで開始済み(StartListening すると Mono では二重 listen の例外)
				return 1;
			} catch( Exception ex ) {
				RemoteLogMsg.ShowException(ex);
				// Clearing mServerChannel lets a later Setup try again instead of returning 0.
				if( mServerChannel != null ) {
					ChannelServices.UnregisterChannel( mServerChannel );
					mServerEvt = null;
					mServerChannel = null;
					mServerRefObj = null;
					GC.Collect();
					GC.WaitForPendingFinalizers();
				}
				return -1;
			}
		}

		/// <summary>
		/// IPCサーバ停止
		/// </summary>
		/// <returns>成否</returns>
		public int Close() {
			int r = DoPreClose();
			// No state is checked before DoPreClose, so RemoteServerWP's pre-close step runs even
			// when no channel is open.
			if( r < 0 ) return r;	// 親の前処理でエラー戻り値があればそのまま戻る
			try {
				if( mServerChannel != null ) {
					MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Close Serve Channel {1}/{2}",
												DateTime.Now.ToString() + " " ,
												mRemoteInfo.GetPortName() , mRemoteInfo.GetServiceName()
							);
					mServerChannel.StopListening( null );
					ChannelServices.UnregisterChannel( mServerChannel );
					mServerEvt = null;
					mServerChannel = null;
					mServerRefObj = null;
					GC.Collect();
					GC.WaitForPendingFinalizers();
					return 1;
				}
				return 0;
			} catch( Exception ex ) {
				RemoteLogMsg.ShowException(ex);
				return -1;
			}
		}

		/// <summary>
		/// IPCイベント処理
		/// </summary>
		/// <param name="e">IPCイベントデータ</param>
		private void mServerEvt_OnEvent( RemoteEvtData.MyEventArgs e ) {
			MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "Server OnEvent {0}", e.Name );
			DoEvent(e);
		}

		/// <summary>
		/// IPCイベント用オーバーライド
		/// </summary>
		/// <param name="e">IPCイベントデータ</param>
		protected virtual void DoEvent( RemoteEvtData.MyEventArgs e ) {
		}

		/// <summary>
		/// Hook for subclasses; a negative return cancels Close and is passed on to its caller.
		/// </summary>
		protected virtual int DoPreClose() {
			return 0;
		}

		/// <summary>
		/// 現在のユーザーのみ接続できるIPCサーバチャンネルを作成
		/// </summary>
		private static IpcServerChannel CreateServerChannel( string portName ) {
			// Same channel setup as in RemoteClientWP: listens on portName, authorizedGroup set to
			// the current Windows account name, binary formatter at TypeFilterLevel.Low.
			IDictionary props = new Hashtable();
			props[ "portName" ] = portName;
			props[ "authorizedGroup" ] = WindowsIdentity.GetCurrent().Name;
			BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
			provider.TypeFilterLevel = TypeFilterLevel.Low;
			return new IpcServerChannel( props, provider );
		}

	}
}
