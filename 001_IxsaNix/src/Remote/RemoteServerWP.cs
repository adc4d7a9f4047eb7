using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;


namespace IxsaNix.Remote
{
public class RemoteServerWP : RemoteServer
{

    protected IpcClientChannel mClientChannel;

    protected Dictionary<string, RemoteEvtData> mMap = new Dictionary<string, RemoteEvtData>();

    protected virtual string OpenClient(string uri)
    {
        string emess = null;

        RemoteEvtData evt1 = null;
        if (mClientChannel == null) {
            
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "Open Client Channel");

            // Mono では名前なしのチャンネルがすべて "unix" になり、サーバチャンネルと重なるので名前を付ける
            mClientChannel = new IpcClientChannel("ipc client", new BinaryClientFormatterSinkProvider());
            ChannelServices.RegisterChannel(mClientChannel, false);
        }
        if (!mMap.ContainsKey(uri))
        {
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "{0}Entry Client {1}", DateTime.Now.ToString()+" ", uri);
            
            evt1 = (RemoteEvtData)Activator.GetObject(typeof(RemoteEvtData), uri);
            try {
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "SendToServer Accept {0}", uri);
                evt1.DataTrans("Accept");
            } catch (Exception ex) {
                RemoteLogMsg.ShowException(ex);
                emess = ex.ToString();
            }
            mMap[uri] = evt1;
            evt1 = null;
        }
        return emess;
    }

    protected virtual void CloseClient(string uri)
    {
        if (mMap.ContainsKey(uri)) {
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "{0}Remove Client {1}", DateTime.Now.ToString()+" ", uri);
            mMap.Remove(uri);
        }
    }

    protected override void DoEvent(RemoteEvtData.MyEventArgs e)
    {
        if (e.Name == RemoteWPCommand.OpenClient) {
            if (e.Params != null && ((object[])e.Params).Length > 0) {
                string uri = ((object[])e.Params)[0] as string;
                if (uri != null) {
                    OpenClient(uri);
                    return;
                }
            }
        }
        else
        if (e.Name == RemoteWPCommand.CloseClient) {
            if (e.Params != null && ((object[])e.Params).Length > 0) {
                string uri = ((object[])e.Params)[0] as string;
                if (uri != null) {
                    CloseClient(uri);
                    return;
                }
            }
        }
        else {
            base.DoEvent(e);
        }
    }

    protected override int DoPreClose()
    {
        MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "{0}PreClose Server", DateTime.Now.ToString()+" ");
        if (mMap != null && mMap.Count > 0) {
            List<RemoteEvtData> evts = new List<RemoteEvtData>();
            try {
                foreach (KeyValuePair<string, RemoteEvtData> kv in mMap) {
                    evts.Add(kv.Value);
                }
            } catch (Exception) {
            }
            foreach (RemoteEvtData evt1 in evts) {
                if (evt1 != null) {
                    try {
                        evt1.DataTrans(RemoteWPCommand.CloseServer);
                    } catch (Exception ex) {
                        RemoteLogMsg.ShowException(ex);
                    }
                }
            }
        }
        mMap.Clear();
        return base.DoPreClose();
    }

    public virtual void DoCloseScreenSaver()
    {
        MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "{0}Close ScreenSaver", DateTime.Now.ToString()+" ");

        if (mMap != null && mMap.Count > 0) {
            List<RemoteEvtData> evts = new List<RemoteEvtData>();
            try {
                foreach (KeyValuePair<string, RemoteEvtData> kv in mMap) {
                    evts.Add(kv.Value);
                }
            } catch (Exception) {
            }
            foreach (RemoteEvtData evt1 in evts) {
                if (evt1 != null) {
                    try {
                        evt1.DataTrans(RemoteWPCommand.CloseClient);
                    } catch (Exception ex) {
                        RemoteLogMsg.ShowException(ex);
                    }
                }
            }
        }
        mMap.Clear();
    }


}

}
