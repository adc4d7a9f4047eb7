using System;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;



namespace IxsaNix.Remote {
    // ログメッセージ  メッセージボックス
    public class RemoteLogMsg {
        public static void ShowException(Exception e) {
            // Logs the exception type, its message and the throwing method in that order; the
            // method text follows the message with no separator.
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Error, "error {0}: {1}{2}",
                e.GetType().ToString(), e.Message, e.TargetSite.ToString());
        }

    }



    // リモートクラス情報
    public class RemoteInfo {
        protected string mPortName = "SelberaWPChgB";
        protected string mServName = "screensaver";

        // プロトコル ipc: プロセスパイプ  http: http:// tcp: mono
        // 現在ユーザー名+IPCチャンネル名となっている
        protected string UserName() { return Environment.UserName; }
        public virtual string GetPortName() { return mPortName + "_" + UserName(); }
        public virtual string GetServiceName() { return mServName; }
        public virtual string GetUri() { return "ipc://" + GetPortName()
                                                + "/" + GetServiceName(); }
    }


    // リモートクラス情報  返事用
    public class RemoteReplyInfo : RemoteInfo {
        /// <summary>
        /// Placed between the port name and the user suffix. With the default "1" the reply port is
        /// SelberaWPChgC1_&lt;user&gt; and the URI ends in /toclient; another value gives a
        /// distinct reply port.
        /// </summary>
        public string mClientCode = "1";
        public RemoteReplyInfo() {
            mPortName = "SelberaWPChgC";
            mServName = "toclient";
        }
        public override string GetPortName()
            { return mPortName + mClientCode + "_" + UserName(); }
    }


    // リモート通信  クライアント
    public class RemoteClient {
        protected RemoteInfo mRemoteInfo = new RemoteInfo();

        protected IpcClientChannel mClientChannel;
        protected RemoteEvtData mServerEvt;

        protected string GetIpcUri() { return mRemoteInfo.GetUri(); }


        // クライアント初期化  戻り値 < 0: error  その他: 普通
        public int SetupClient() {
            // Calling again while a channel exists does nothing and returns 0, so at most one
            // client channel is registered per instance.
            if (mClientChannel != null)  return 0;

            try {
                // Mono では名前なしのチャンネルがすべて "unix" になり、返信用サーバチャンネルと重なるので名前を付ける
                mClientChannel = new IpcClientChannel("ipc client", new BinaryClientFormatterSinkProvider());
                ChannelServices.RegisterChannel(mClientChannel, false);
                string uri = GetIpcUri();
                // Activator.GetObject only builds a proxy without contacting the server, so a
                // missing server first shows up on the first DataTrans call.
                mServerEvt =
                    (RemoteEvtData) Activator.GetObject(typeof(RemoteEvtData), uri);

                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info,
                    "{0}Open Client Channel {1}",
                    DateTime.Now.ToString() + " ", uri);

                // This must follow proxy creation because RemoteClientWP's override sends through
                // mServerEvt. That override catches its own exceptions, so a failed reply setup
                // still lets SetupClient return 1.
                DoAfterSetup();
            }
            catch (Exception e) {
                RemoteLogMsg.ShowException(e);
                return -1;
            }

            return 1;
        }


        protected virtual void DoAfterSetup() { }


        protected virtual int DoPreClose() { return 0; }

        // クライアント終了  戻り値 < 0: error  その他: 普通
        public int CloseClient() {
            if (mClientChannel == null) return 0;

            // The hook runs while mServerEvt still exists, so it can still notify the server. A
            // negative result aborts the close and leaves the channel registered.
            int r = DoPreClose();
            if (r < 0)  return r;

            try {
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "{0}Close Client Channel {1}",
                    DateTime.Now.ToString() + " ", GetIpcUri());

                ChannelServices.UnregisterChannel(mClientChannel);
                // Clearing both fields lets a later SetupClient register a fresh channel and
                // proxy.
                mClientChannel = null;
                mServerEvt = null;
            }
            catch (Exception e) {
                RemoteLogMsg.ShowException(e);
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Returned by SendStartScreenSaver whenever sending throws, which is treated as the server
        /// being absent.
        /// </summary>
        public static int ErrNotExistServer = -101;
    }




    // リモート通信  コマンド名

    public class RemoteWPCommand {
        /// <summary>
        /// Incoming command names are compared by value with == in mReplyEvtData_OnEvent, so both
        /// sides must use these exact strings.
        /// </summary>
        public static readonly string RunScreenSaver = "RunScreenSaver";
        public static readonly string CloseServer = "CloseServer";

        public static readonly string OpenClient = "OpenClient";
        public static readonly string CloseClient = "CloseClient";
    }



    // WP用  クライアント
    public class RemoteClientWP : RemoteClient {
        protected RemoteInfo mReplyInfo = new RemoteReplyInfo();
        protected IpcServerChannel mReplyServer;
        protected RemoteEvtData mReplyEvtData;
        protected System.Runtime.Remoting.ObjRef mReplyObjRef;

        /// <summary>
        /// Set only in DoServerIsClose; when true, DoPreClose skips sending CloseClient to a server
        /// that has itself announced closing.
        /// </summary>
        protected bool IsServerClose;


        // サーバにスクリーンセーバー起動を依頼する
        //  戻り値 < 0: error  RemoteClient.ErrNotExistServer: サーバがない
        public int SendStartScreenSaver() {
            // Returns -1 without sending unless SetupClient has registered a channel.
            if (mClientChannel == null)  return -1;

            try {
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "{0}SendToServer Run ScreenSaver",
                    DateTime.Now.ToString() + " ");
                mServerEvt.DataTrans(RemoteWPCommand.RunScreenSaver);
            }
            catch (Exception e) {
                RemoteLogMsg.ShowException(e);
                return RemoteClient.ErrNotExistServer;
            }

            return 1;
        }


        // サーバからの通信受け口作成
        protected override void DoAfterSetup() {
            try {
                string port = mReplyInfo.GetPortName();
                string name = mReplyInfo.GetServiceName();
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "Open Serve Channel {0}/{1}",
                    port, name);

                // Time out無し
                System.Runtime.Remoting.Lifetime.LifetimeServices.LeaseTime =
                    TimeSpan.Zero;
                System.Runtime.Remoting.Lifetime.LifetimeServices.RenewOnCallTime =
                    TimeSpan.Zero;

                // Constructing the server channel opens the reply port and starts listening at
                // once.
                mReplyServer = new IpcServerChannel(port);
                ChannelServices.RegisterChannel(mReplyServer, false);
                mReplyEvtData = new RemoteEvtData();
                // The handler is attached and the object published under the service name before
                // OpenClient carries the reply URI to the server, so callbacks find a ready
                // receiver.
                mReplyEvtData.OnEvent += mReplyEvtData_OnEvent;
                // Marshalを必ずしなければならない  フルの名前書かないとExceptionがおかしなものになる
                mReplyObjRef = RemotingServices.Marshal(mReplyEvtData,
                    name, typeof(RemoteEvtData));
                // listen はコンストラクタで開始済み(StartListening すると Mono では二重 listen の例外).

                mServerEvt.DataTrans(RemoteWPCommand.OpenClient, mReplyInfo.GetUri());
            }
            catch (Exception e) {
                RemoteLogMsg.ShowException(e);

                Console.WriteLine(e.ToString());
                // Rollback undoes only the reply side; the client channel and proxy stay, so
                // sending still works without a reply path.
                if (mReplyServer != null) {
                    ChannelServices.UnregisterChannel(mReplyServer);
                    mReplyServer = null;
                    mReplyEvtData = null;
                    mReplyObjRef = null;
                }
            }
        }


        // コマンド処理  受け口にきた通信を分解
        private void mReplyEvtData_OnEvent(RemoteEvtData.MyEventArgs e) {
            // サーバの終了処理  サーバへ送るシステムが閉じられたので
            // (受信中の呼び出しの中でチャンネルを止めると Mono ではそのスレッドが中断されるので、別スレッドで閉じる)
            if (e.Name == RemoteWPCommand.CloseServer) { new System.Threading.Thread(DoServerIsClose).Start();  return; }
            // Clientを閉じる  起動側(ログイン時)上げて終わり
            if (e.Name == RemoteWPCommand.CloseClient) { new System.Threading.Thread(DoClose).Start();  return; }

            // Any other command name goes to the overridable DoReplyEvent, which does nothing in
            // this class.
            DoReplyEvent(e);
        }


        // クライアント終了前処理
        protected override int DoPreClose() {
            // Skipped when DoAfterSetup failed or never ran, since mReplyServer is then null.
            if (mReplyServer != null) {
                // サーバへクライアント終了を通知
                if (!IsServerClose)
                    try {
                        mServerEvt.DataTrans(RemoteWPCommand.CloseClient,
                            mReplyInfo.GetUri());
                    }
                    catch (Exception e) {
                        RemoteLogMsg.ShowException(e);
                        Console.WriteLine(e.ToString());
                    }

                // Serverを閉じる
                mReplyServer.StopListening(null);
                ChannelServices.UnregisterChannel(mReplyServer);
                mReplyServer = null;
                mReplyEvtData = null;
                mReplyObjRef = null;
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "Close Serve Channel {0}",
                    mReplyInfo.GetUri());
            }

            // The base hook returns 0, so CloseClient goes on to unregister the client channel.
            return base.DoPreClose();
        }


        // サーバ終了時処理
        protected virtual void DoServerIsClose() {
            // Runs on its own thread. The flag must be set before CloseClient because CloseClient
            // calls DoPreClose synchronously, and DoPreClose reads it.
            IsServerClose = true;
            CloseClient();
        }

        // 終了処理
        protected virtual void DoClose() {
            // Also runs on a separate thread. If the client is already closed, CloseClient's null
            // check makes this return 0 without effect.
            CloseClient();
        }

        protected virtual void DoReplyEvent(RemoteEvtData.MyEventArgs e) { }
    }
}
