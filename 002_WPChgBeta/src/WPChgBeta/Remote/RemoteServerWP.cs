/*
 * Keeps a callback proxy for each child process on top of RemoteServer. An OpenClient event
 * carrying a reply URI registers one shared client channel on first use, proxies that URI, sends
 * "Accept" and stores the proxy in mMap under the URI. A CloseClient event with the URI removes
 * that entry. DoCloseScreenSaver sends CloseClient to every child, asking it to disconnect.
 * DoPreClose, run by Close, sends CloseServer so children close without answering. Both empty the
 * map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;


namespace IxsaNix.Remote {
	/// <summary>
	/// Event names shared by both sides; they are compared with ==, which for strings compares
	/// contents.
	/// </summary>
	public class RemoteWPCommand {
		public static readonly string RunScreenSaver = "RunScreenSaver";
		public static readonly string CloseServer = "CloseServer";
		public static readonly string OpenClient = "OpenClient";
		public static readonly string CloseClient = "CloseClient";
	}

	public class RemoteServerWP : RemoteServer {
		/// <summary>IPCクライアントチャンネル</summary>
		protected IpcClientChannel mClientChannel;

		/// <summary>
		/// 子IPCキー URI - 子クライアント
		/// </summary>
		protected Dictionary<string,RemoteEvtData> mMap = new Dictionary<string, RemoteEvtData>();

		/// <summary>
		/// IPCクライアント接続
		/// </summary>
		/// <param name="uri">クライアントのURI</param>
		/// <returns>エラー内容(なければnull)</returns>
		protected virtual string OpenClient( string uri ) {
			string errmes = null;
			if( mClientChannel == null ) {
				// IPC クライアントチャンネルの作成
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "Open Client Channel" );
				// Mono では名前なしのチャンネルがすべて "unix" になり、サーバチャンネルと重なるので名前を付ける
				mClientChannel = new IpcClientChannel( "ipc client", new BinaryClientFormatterSinkProvider() );
				ChannelServices.RegisterChannel( mClientChannel, false );
			}
			// A repeated OpenClient for a known URI sends no second Accept and keeps the first
			// proxy.
			if( mMap.ContainsKey( uri ) == false ) {
				// uri で登録されたオブジェクトへの参照を取得
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Entry Client {1}",
											DateTime.Now.ToString() + " ",
											uri
						);
				RemoteEvtData clientEvt = ( RemoteEvtData )Activator.GetObject( typeof( RemoteEvtData ), uri );

				try {
					MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "SendToServer Accept {0}" , uri );
					clientEvt.DataTrans( "Accept" );
				} catch(Exception ex) {
					RemoteLogMsg.ShowException(ex);
					errmes = ex.ToString();
				}

				// クライアント情報をput（追加）
				mMap[ uri ] = clientEvt;
				clientEvt = null;
			}
			return errmes;
		}

		/// <summary>
		/// IPCクライアント切断
		/// </summary>
		/// <param name="uri">クライアントのURI</param>
		protected virtual void CloseClient( string uri ) {
			if( mMap.ContainsKey( uri ) == true ) {
				MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Remove Client {1}" , DateTime.Now.ToString() + " ",
											uri
						);
				mMap.Remove( uri );
			}
		}

		protected override void DoEvent( RemoteEvtData.MyEventArgs e ) {
			if( e.Name == RemoteWPCommand.OpenClient ) {
				// An OpenClient or CloseClient without a string first parameter is dropped without
				// reaching the base hook.
				if( e.Params != null && e.Params.Length > 0 ) {
					string s = e.Params[ 0 ] as string;
					if( s != null ) {
						OpenClient( s );
						return;
					}
				}
			} else if( e.Name == RemoteWPCommand.CloseClient ) {
				if( e.Params != null && e.Params.Length > 0 ) {
					string s = e.Params[ 0 ] as string;
					if( s != null ) {
						CloseClient( s );
						return;
					}
				}
			} else {
				base.DoEvent( e );
			}
		}

		protected override int DoPreClose() {
			MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}PreClose Server" , DateTime.Now.ToString() + " " );
			if( mMap != null && mMap.Count > 0 ) {
				// 送信先を先に一覧へ写しておく
				List<RemoteEvtData> exitlist = new List<RemoteEvtData>();
				try {	// ENUMが重なって使えないことがあるので、except
					foreach( KeyValuePair<string,RemoteEvtData> kvp in mMap ) {
						exitlist.Add( kvp.Value );
					}
				} catch( Exception ) {
				}
				// A child receiving CloseServer closes without sending CloseClient back, so this
				// loop triggers no removals from mMap.
				foreach( RemoteEvtData rd in exitlist ) {
					if( rd != null ) {
						try {
							rd.DataTrans( RemoteWPCommand.CloseServer );
						} catch( Exception ex ) {
							RemoteLogMsg.ShowException( ex );
						}
					}
				}
			}
			// Cleared whether or not each send succeeded, so unreachable children are forgotten
			// too.
			mMap.Clear();
			return base.DoPreClose();
		}

		/// <summary>
		/// IPCクライアントに切断を依頼
		/// </summary>
		public virtual void DoCloseScreenSaver() {
			MsgBoxLog.ShowRemoteLine( MsgBoxLog.Level.Log, "{0}Close ScreenSaver" , DateTime.Now.ToString() + " " );
			if( mMap != null && mMap.Count > 0 ) {
				// 送信先を先に一覧へ写しておく
				List<RemoteEvtData> exitlist = new List<RemoteEvtData>();
				try {	// ENUMが重なって使えないことがあるので、except
					foreach( KeyValuePair<string,RemoteEvtData> kvp in mMap ) {
						exitlist.Add( kvp.Value );
					}
				} catch(Exception) {
				}
				// Each child answers CloseClient by sending CloseClient back with its URI, which
				// removes it from mMap on another thread; sending from the copy keeps the loop off
				// the live map.
				foreach( RemoteEvtData rd in exitlist ) {
					if( rd != null ) {
						try {
							rd.DataTrans( RemoteWPCommand.CloseClient );
						} catch( Exception ex ) {
							RemoteLogMsg.ShowException( ex );
						}
					}
				}
			}
			mMap.Clear();
		}
	}
}
