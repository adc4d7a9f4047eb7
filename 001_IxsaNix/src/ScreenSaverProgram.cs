/*
 * Shows the screen saver as one ScreenSaverForm per monitor, each given that screen's bounds and
 * index. mSSaverMultiThreadFlg is set true at its declaration and not changed in this class. It
 * selects between running the forms on a background thread with its own message loop and showing
 * them on the calling thread. mScreenSavers is shared by both paths and by CloseScreenSaver, which
 * closes the forms still open and resets the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using IxsaNix.Remote;
using IxsaNix.Character;

namespace IxsaNix {
    internal class ScreenSaverProgram
    {
        private static Thread mSSaverThread;
        private static List<ScreenSaverForm> mScreenSavers;
        private static bool mSSaverMultiThreadFlg = true;

        public static bool ScreenSaverTypeIsMultiThread()
        {
            return mSSaverMultiThreadFlg;
        }
        public static bool ScreenSaverRunning()
        {
            if (mSSaverMultiThreadFlg && mSSaverThread != null) {
                if (mSSaverThread.IsAlive) { return true; }
            }
            return false;
        }
        public static void ShowScreenSaver()
        {
            // Only one saver thread runs at a time. A live thread makes this call return, while a
            // finished or missing one is replaced by a new background thread that does not keep
            // the process alive on exit.
            if (mSSaverMultiThreadFlg)
            {
                if (mSSaverThread != null)
                {
                    if (mSSaverThread.IsAlive)
                    {
                        return;
                    }
                }
                mSSaverThread = new Thread(SSThreadMain);
                mSSaverThread.IsBackground = true;
                mSSaverThread.Start();
            }
            else
            {
                // Without the thread, the forms are created and shown on the calling thread and
                // rely on that thread's message loop.
                Screen screen;
                ScreenSaverForm ssaver;

                if (mScreenSavers == null)
                {
                    mScreenSavers
                        = new List<ScreenSaverForm>();
                }
                for (int i = 0; i < Screen.AllScreens.Length; i++)
                {
                    screen = Screen.AllScreens[i];

                    ssaver = new ScreenSaverForm(screen.Bounds, i);
                    mScreenSavers.Add(ssaver);
                    ssaver.Show();
                }
            }
        }
        #region "スクリーン セーバーを終了"
        // スクリーン セーバーを終了します。
        public static void CloseScreenSaver()
        {
            ScreenRemoteServer.CallCloseScreenSaver();
            Cursor.Show();
            // The list is null before any saver was shown or after an earlier close; in that case
            // only the cursor call above runs.
            if (mScreenSavers == null) { return; }
            for (int i = 0; i < mScreenSavers.Count; i++)
            {
                ScreenSaverForm ssaver = mScreenSavers[i];

                if (ssaver != null)
                {
                    if (!ssaver.IsDisposed)
                    {
                        ssaver.Close();
                    }
                }
            }
            mScreenSavers = null;

            Cursor.Show();
        }
        #endregion
        private static Random rnd = new Random();
        public static void SSThreadMain() {
            if (mScreenSavers == null) {
                mScreenSavers
                    = new List<ScreenSaverForm>();
            }
            // Half the time, the movement positions of the picture map from ChangeWallPaper are
            // reset before the forms appear, when such a map exists.
            if (rnd.NextDouble() < 0.5)
            {
                ListOfOneScreenPictChMap picmap_active
                    = ChangeWallPaper.GetListOfScreenPictChMap();
                if (picmap_active != null)
                {
                    picmap_active.ResetMovePosition();
                }
            }
            Screen screen;
            ScreenSaverForm ssaver;

            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                screen = Screen.AllScreens[i];

                ssaver = new ScreenSaverForm(screen.Bounds, i);
                mScreenSavers.Add(ssaver);
                ssaver.Show();
            }
            if (mScreenSavers.Count > 0) {
                // Application.Run runs this thread's message loop until the first form is closed;
                // the forms were created on this thread, so their messages are handled here.
                // Clearing mSSaverThread afterwards lets ShowScreenSaver start a new thread.
                Application.Run(mScreenSavers[0]);
            }
            mSSaverThread = null;
        }
    }
}
