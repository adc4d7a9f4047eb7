/*
 * Extends RemoteServer with a registry of connected clients keyed by their remoting URI. The
 * OpenClient and CloseClient commands arriving through DoEvent add and remove entries. Adding one
 * registers a single shared IPC client channel on first use, obtains a proxy for the URI and sends
 * it "Accept". DoPreClose broadcasts CloseServer and DoCloseScreenSaver broadcasts CloseClient to
 * every registered client; each then empties the registry, and DoPreClose finally defers to the
 * base class.
 */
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

    /// <summary>
    /// Created and registered on the first OpenClient, then reused for every later client.
    /// </summary>
    protected IpcClientChannel mClientChannel;

    /// <summary>
    /// Maps each opened client's URI to its proxy; a URI already present is not opened again.
    /// </summary>
    protected Dictionary<string, RemoteEvtData> mMap = new Dictionary<string, RemoteEvtData>();

    protected virtual string OpenClient(string uri)
    {
        string emess = null;

        RemoteEvtData clientEvt = null;
        if (mClientChannel == null) {
            
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "Open Client Channel");

            // Mono では名前なしのチャンネルがすべて "unix" になり、サーバチャンネルと重なるので名前を付ける
            mClientChannel = new IpcClientChannel("ipc client", new BinaryClientFormatterSinkProvider());
            ChannelServices.RegisterChannel(mClientChannel, false);
        }
        // Repeated OpenClient calls for a URI that is already registered do nothing and return
        // null.
        if (!mMap.ContainsKey(uri))
        {
            MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "{0}Entry Client {1}", DateTime.Now.ToString()+" ", uri);
            
            // The proxy is created locally; the remote object is first contacted by the DataTrans
            // call below.
            clientEvt = (RemoteEvtData)Activator.GetObject(typeof(RemoteEvtData), uri);
            try {
                MsgBoxLog.ShowRemoteLine(MsgBoxLog.Level.Log, "SendToServer Accept {0}", uri);
                clientEvt.DataTrans("Accept");
            } catch (Exception ex) {
                RemoteLogMsg.ShowException(ex);
                emess = ex.ToString();
            }
            // The proxy is stored even when Accept failed, so the URI counts as open and later
            // broadcasts still try it. The exception text is what OpenClient returns.
            mMap[uri] = clientEvt;
            clientEvt = null;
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
            // Both client commands need a string as their first parameter; if it is missing or not
            // a string, the command is dropped without reaching the base class.
            if (e.Params != null && e.Params.Length > 0) {
                string uri = e.Params[0] as string;
                if (uri != null) {
                    OpenClient(uri);
                    return;
                }
            }
        }
        else
        if (e.Name == RemoteWPCommand.CloseClient) {
            if (e.Params != null && e.Params.Length > 0) {
                string uri = e.Params[0] as string;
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
            // The proxies are first copied into a list, and each remote call has its own try. One
            // unreachable client therefore does not stop the others from being notified, and the
            // enumeration is not disturbed.
            List<RemoteEvtData> evts = new List<RemoteEvtData>();
            try {
                foreach (KeyValuePair<string, RemoteEvtData> kv in mMap) {
                    evts.Add(kv.Value);
                }
            } catch (Exception) {
            }
            foreach (RemoteEvtData clientEvt in evts) {
                if (clientEvt != null) {
                    try {
                        clientEvt.DataTrans(RemoteWPCommand.CloseServer);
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

        // Same broadcast as DoPreClose, but it sends CloseClient and leaves the server running.
        // The registry is cleared, so clients have to open again.
        if (mMap != null && mMap.Count > 0) {
            List<RemoteEvtData> evts = new List<RemoteEvtData>();
            try {
                foreach (KeyValuePair<string, RemoteEvtData> kv in mMap) {
                    evts.Add(kv.Value);
                }
            } catch (Exception) {
            }
            foreach (RemoteEvtData clientEvt in evts) {
                if (clientEvt != null) {
                    try {
                        clientEvt.DataTrans(RemoteWPCommand.CloseClient);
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
