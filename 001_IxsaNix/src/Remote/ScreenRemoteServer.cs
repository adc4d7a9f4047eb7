/*
 * Runs the screen-saver side of the remote server as a single static instance. CallStartListen
 * creates it on first use, sets it up and enables the screen saver; the other static calls stop
 * it, disable the screen saver or tell clients to close. A RunScreenSaver command shows the screen
 * saver only while it is enabled, and every other command goes on to RemoteServerWP.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;


namespace IxsaNix.Remote
{
class ScreenRemoteServer : RemoteServerWP
{

    private static ScreenRemoteServer mServer = null;

    /// <summary>
    /// Cleared by CallDisableScreenSaver and set again by each CallStartListen.
    /// </summary>
    private bool mEnableScreenSaver = true;

    public void EnableScreenSaver(bool flg)
    {
        mEnableScreenSaver = flg;
    }

    protected override void DoEvent(RemoteEvtData.MyEventArgs e)
    {
        MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, e.Name);
        if (e.Name == RemoteWPCommand.RunScreenSaver) {
            if (mEnableScreenSaver) {
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, "{0}Show Screen Saver", DateTime.Now.ToString()+Environment.NewLine);
                ScreenSaverProgram.ShowScreenSaver();
            }
        }
        else 
        {
            base.DoEvent(e);
        }
    }

    protected override int DoPreClose()
    {
        MsgBoxLog.ShowLine(MsgBoxLog.Level.Debug, "DoPreClose");
        return base.DoPreClose();
    }

    public static void CallStartListen(Form form)
    {
        if (mServer == null) {
            mServer = new ScreenRemoteServer();
        }
        mServer.Setup();
        mServer.EnableScreenSaver(true);
    }

    public static void CallStopListen()
    {
        // This and the following static calls do nothing before the first CallStartListen.
        if (mServer != null) {
            mServer.Close();
        }
    }

    public static void CallDisableScreenSaver()
    {
        if (mServer != null) {
            mServer.EnableScreenSaver(false);
        }
    }

    public static void CallCloseScreenSaver()
    {
        if (mServer != null) {
            mServer.DoCloseScreenSaver();
        }
    }
}

}
