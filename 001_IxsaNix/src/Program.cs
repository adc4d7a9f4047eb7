/*
 * Starts the Windows Forms application and exposes static helpers built around one shared
 * ConfigBasePath. That instance is created in PathMode_UserDefine, so config0 loading and saving
 * always use the file in the local application data folder. The data folder comes from the
 * user-defined path when its flag is on. CreateMutex reports whether another instance already
 * holds the named mutex, and Main releases it after the main form closes.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using IxsaNix;

namespace IxsaNix
{
    static class Program
    {

        /// <summary>
        /// OSのバージョン
        /// </summary>
        public enum OSVer
        {
            XPSeries = 0,   // XP系
            /// <summary>
            /// The numbers do not follow release order (OlderThanXP is 1, VistaOrLater is 2), so
            /// compare members by name rather than with &lt; or &gt;.
            /// </summary>
            VistaOrLater = 2,   // Vista以降
            OlderThanXP = 1,    // XPより古い
        };

        /// <summary>
        /// アプリケーションのメインのエントリーポイント。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());

            // リソース解放
            if (mMutex != null)
            {
                // Runs on the main thread after Application.Run returns. A Mutex must be released
                // by its owning thread, which holds when CreateMutex was called on this same
                // thread.
                mMutex.ReleaseMutex();
            }
        }
        private static Mutex mMutex = null;
        public static int CreateMutex()
        {
            bool rc;
            // initiallyOwned is true, and rc reports whether this call created the mutex. When it
            // already existed, rc is false and the reference is dropped, so Main does not release
            // a mutex this process never acquired. The return value is -1 in that case and 1 when
            // this process owns it.
            mMutex = new Mutex( true, "IxsaNix0100", out rc);
            if (rc == false)
            {
                mMutex = null;
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// bmp 反映ファイルのフルパス名を得る。
        /// </summary>
        /// <returns></returns>
        public static string GetBmpTmpPathName()
        {
            // Follows the current config base path, so the bitmap's location changes with the user
            // path setting.
            return Path.Combine(GetConfigBasePath(), GetBmpTmpFileName());
        }
        public static string GetBmpTmpFileName()
        {
            return "wallpaper.bmp";
        }

        public static object syncChangeWP = new object();

        public static object SyncChangeWPing = new object();

        // config0等記録に関するパス管理
        private static ConfigBasePath mConfigBase = new ConfigBasePath(ConfigBasePath.PathMode_UserDefine);

        /// <summary>
        /// パス情報を読み込む
        /// </summary>
        public static void LoadConfig0()
        {
            mConfigBase.LoadConfig0();
        }

        /// <summary>
        /// パス情報を保存する
        /// </summary>
        public static void SaveConfig0()
        {
            mConfigBase.SaveConfig0();
        }

        /// <summary>
        /// 設定ファイルやデータベースファイルの保存先のパスを得る。
        /// </summary>
        /// <returns></returns>
        public static string GetConfigBasePath()
        {
            return mConfigBase.GetConfigBasePath();
        }

        /// <summary>
        /// ユーザー固有のローカルパスを得る。この時点の設定・環境に依存しない。
        /// </summary>
        /// <returns></returns>
        public static string GetLocalUserBasePath()
        {
            return mConfigBase.GetLocalUserBasePath();
        }

        /// <summary>
        /// 環境設定のユーザー指定固有パスを使用するかを得る。
        /// </summary>
        public static bool Config_UseUserDefinePath()
        {
            return mConfigBase.UseUserDefinePath();
        }

        /// <summary>
        /// 環境設定のユーザー指定固有パスを得る。
        /// </summary>
        /// <returns></returns>
        public static string Config_UserDefinePath()
        {
            return mConfigBase.Config_UserDefinePath();
        }

        public static void Config_SetUserDefinePath(string newpath, bool useflg)
        {
            mConfigBase.SetUserDefinePath(newpath, useflg);
            // Saved at once; SaveConfig0 writes only if the path or the flag actually changed.
            mConfigBase.SaveConfig0();
        }

        public static string GetConfig0FileName()
        {
            return mConfigBase.GetConfig0Name();
        }

        public static string Config_CalcConfigBasePath(string userpath, bool useflg)
        {
            return mConfigBase.CalcConfigBasePath(userpath, useflg);
        }

        public static OSVer GetOSVersion()
        {
            int mjr = Environment.OSVersion.Version.Major;
            // Major version 5 maps to XPSeries, anything above 5 to VistaOrLater, and anything
            // below 5 to OlderThanXP.
            if (mjr == 5) return OSVer.XPSeries;
            else if (mjr > 5) return OSVer.VistaOrLater;
            else if (mjr < 5) return OSVer.OlderThanXP;
            return OSVer.XPSeries;
        }
    }
}
