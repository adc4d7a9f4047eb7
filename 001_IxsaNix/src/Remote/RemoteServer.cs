/*
 * Publishes a RemoteEvtData object over a Windows IPC channel so other processes can raise its
 * OnEvent, which is logged and passed to the virtual DoEvent. Setup opens the channel and
 * publishes the object under the service name from RemoteInfo. Close first asks DoPreClose, then
 * stops listening, unregisters the channel and disconnects the object, so a later Setup can use
 * the same names. mServerChannel marks the open state: it is non-null only between a successful
 * Setup and the next successful Close.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace IxsaNix.Remote {
    // IPCでイベントを受け取るサーバー.
    public class RemoteServer {
        public static int ErrNotExistServer = -101;

        protected IpcServerChannel mServerChannel;
        protected RemoteEvtData mServerEvt;
        protected ObjRef mServerRefObj;
        protected RemoteInfo mRemoteInfo = new RemoteInfo();

        // 1: 開始, 0: 既に開始済み, -1: error.
        public int Setup() {
            if (mServerChannel != null) {
                return 0;
            }
            int res;
            try {
                // In .NET Remoting a LeaseTime of TimeSpan.Zero gives published objects an
                // unlimited lifetime, so the marshalled event object is not collected while the
                // server is open.
                if (LifetimeServices.LeaseTime != TimeSpan.Zero) {    // 一度しか設定できない(Close 後の Setup では設定済み).
                    LifetimeServices.LeaseTime = TimeSpan.Zero;
                    LifetimeServices.RenewOnCallTime = TimeSpan.Zero;
                }
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "{0}Open Serve Channel {1}/{2}",
                    DateTime.Now.ToString() + " ", mRemoteInfo.GetPortName(), mRemoteInfo.GetServiceName());
                // Channel settings: the IPC port name from RemoteInfo, exclusive use of that port,
                // and connections authorized for the account running this process.
                IDictionary props = new Hashtable();
                props["portName"] = mRemoteInfo.GetPortName();
                props["exclusiveAddressUse"] = true;
                using (WindowsIdentity ident = WindowsIdentity.GetCurrent()) {
                    props["authorizedGroup"] = ident.Name;
                }
                BinaryServerFormatterSinkProvider sinkProvider = new BinaryServerFormatterSinkProvider();
                // TypeFilterLevel.Low is the stricter of the two binary formatter levels and
                // limits which types incoming calls may carry.
                sinkProvider.TypeFilterLevel = TypeFilterLevel.Low;
                mServerChannel = new IpcServerChannel(props, sinkProvider);
                ChannelServices.RegisterChannel(mServerChannel, false);
                mServerEvt = new RemoteEvtData();
                mServerEvt.OnEvent += new RemoteEvtData.CallEventhandler(mServerEvt_OnEvent);
                // Marshal publishes mServerEvt under the service name; the returned ObjRef is kept
                // until Close.
                mServerRefObj = RemotingServices.Marshal(mServerEvt, mRemoteInfo.GetServiceName(), typeof(RemoteEvtData));
                // listen はコンストラクタで開始済み(StartListening すると Mono では二重 listen の例外).
                res = 1;
            } catch (Exception ex) {
                RemoteLogMsg.ShowException(ex);
                // Only a channel that was already created is unregistered and the fields reset, so
                // the next Setup starts again from nothing; a failure before the channel exists
                // leaves the fields null anyway.
                if (mServerChannel != null) {
                    ChannelServices.UnregisterChannel(mServerChannel);
                    mServerEvt = null;
                    mServerChannel = null;
                    mServerRefObj = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                res = -1;
            }
            return res;
        }

        // 1: 終了, 0: 開始していない, 負: error.
        public int Close() {
            int r;
            // A negative value from DoPreClose cancels the close and is returned unchanged, and
            // the channel stays open.
            if ((r = DoPreClose()) < 0) {
                return r;
            }
            int res;
            try {
                if (mServerChannel != null) {
                    MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "{0}Close Serve Channel {1}/{2}",
                        DateTime.Now.ToString() + " ", mRemoteInfo.GetPortName(), mRemoteInfo.GetServiceName());
                    mServerChannel.StopListening(null);
                    ChannelServices.UnregisterChannel(mServerChannel);
                    RemotingServices.Disconnect(mServerEvt);    // 公開したサービス名を外す(次の Setup で同じ名前を公開できるように).
                    mServerEvt = null;
                    mServerChannel = null;
                    mServerRefObj = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    res = 1;
                } else {
                    res = 0;
                }
            } catch (Exception ex) {
                RemoteLogMsg.ShowException(ex);
                res = -1;
            }
            return res;
        }

        private void mServerEvt_OnEvent(RemoteEvtData.MyEventArgs e) {
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Info, "Server OnEvent {0}", e.Name);
            DoEvent(e);
        }

        // 継承してイベントの動作を作る.
        protected virtual void DoEvent(RemoteEvtData.MyEventArgs e) {
        }

        // 継承して終了前の動作を作る. 負で終了を中止.
        protected virtual int DoPreClose() {
            return 0;
        }
    }
}
