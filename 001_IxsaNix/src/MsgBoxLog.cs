/*
 * Collects the application's log output in one static place. Show and ShowLine format a message
 * and hand it to ShowText, which sends it to the registered progress window, appends it to
 * logIxsaNix.txt under the current config base path when file logging is on, and always writes it
 * to the console. BeginUpdateLogFile and EndUpdateLogFile bracket a batch so one StreamWriter
 * stays open across its messages; outside a batch each message reopens the file. Debug and remote
 * messages go to their own files, each trimmed by CheckTextFileSize, with syncLogWrite serialising
 * file access.
 */
using System;
using System.Text;
using System.IO;

namespace IxsaNix
{
    public class MsgBoxLog
    {
        /// <summary>
        /// MsgBoxLog.Show/ShowLineで使うレベルの定義
        /// MsgBoxLog.Showを使うものは、Format指定子{0},{1},..で可変引数とする。
        /// </summary>
        public enum Level
        {
            /// <summary>
            /// Show and ShowLine drop Debug before formatting, so it never reaches the window, the
            /// file or the console.
            /// </summary>
            Debug = -1,	    // (-1)... デバッグ用区別表示(普段は非表示にしておくもの)
            Default = 0,    // 普通のログレベル
            Log = 1,        // ログレベルのうち(操作記録)
            ErrLog = 2,     // エラーレベルのうちログ出力(処理が続けられない時などで想定していないエラー)
            ErrLogDetail = 3,  // エラー詳細(ex stack Trace) (ログ表示・ログファイルには出さない)
            /// <summary>
            /// The aliases share their target's value, so Level.Error == Level.ErrLog and DEBUG1 is
            /// filtered exactly like Debug; NOTICE equals ErrLogDetail and therefore reaches only
            /// the console.
            /// </summary>
            Info = Log,             // Logの別名
            Error = ErrLog,         // ErrLogの別名
            ERROR = ErrLog,         // ErrLogの別名
            DEBUG = Debug,          // Debugの別名
            DEBUG1 = Debug,         // Debugの別名
            NOTICE = ErrLogDetail,  // ErrLogDetailの別名
        };

        /// <summary>
        /// ログをファイルに書き出すか？
        /// </summary>
        private static bool mSaveLogFile = false;
        
        /// <summary>
        /// ファイルに書いているので、排他処理をかける。
        /// </summary>
        private static Object syncLogWrite = new Object();

        /// <summary>
        /// ファイルログでFileWriterを都度Openしないよう、BeginUpdateLogFileが呼ばれて設定されている間Openしておく。
        /// BeginUpdateLogFileは呼ばれるたびに+1する。EndUpdateLogFileでは-1する。
        /// EndUpdateLogFileで0以下になったらCloseする。
        /// </summary>
        private static int mLogFileBeginCnt = 0;

        /// <summary>
        /// ログファイル、FileWriterのインスタンス。
        /// </summary>
        private static StreamWriter mLogFileWriter = null;

        /// <summary>
        /// ファイルハンドラのオープンに失敗したか？
        /// -1 の時以外は有効。-1のときは保存しない。
        /// </summary>
        private static int mLogFileWriteOpenError = 0;

        /// <summary>
        /// ログ表示用のテキスト
        /// </summary>
        private static string mLogText = "";

        /// <summary>
        /// ログ表示用テキストの同期用オブジェクト
        /// </summary>
        private static object SyncLogText = new object();

        /// <summary>
        /// 設定して有効、ログファイルに保存するか？trueで保存する
        /// </summary>
        /// <param name="flg">変更する保存フラグ</param>
        /// <returns>変更前の値</returns>
        public static bool SaveLogFile( bool flg)
        {
            bool ret;
            lock (syncLogWrite)
            {
                // Swapped under the file lock and returns the old value, so a caller can turn file
                // logging off temporarily and restore it afterwards.
                ret = mSaveLogFile;
                mSaveLogFile = flg;
            }
            return ret;
        }

        public static string GetLogFileName()
        {
            return "logIxsaNix.txt";
        }
        public static string SaveLogFName()
        {
            // Resolved on every call, so the log follows whatever folder the current path mode and
            // settings select at that moment.
            return Path.Combine(Program.GetConfigBasePath(), GetLogFileName());
        }
        /// <summary>
        /// BeginUpdateLogFile..End.. の間、ログファイルへ記録ファイルを１回の
        /// オープンで済ませるように制御する。
        /// </summary>
        public static void BeginUpdateLogFile()
        {
            // Only counts; the first ShowText inside the batch opens the writer lazily. Calls can
            // nest.
            mLogFileBeginCnt ++;
        }

        /// <summary>
        /// BeginUpdateLogFile..End.. の間、ログファイルへ記録ファイルを１回の
        /// オープンで済ませるように制御する。
        /// </summary>
        public static void EndUpdateLogFile()
        {
            mLogFileBeginCnt--;
            // When the last nested batch ends, the writer is closed. Resetting the count to 0
            // keeps surplus End calls from driving it negative. Clearing mLogFileWriteOpenError
            // lets the next batch retry a file that failed to open.
            if (mLogFileBeginCnt <= 0)
            {
                lock (syncLogWrite)
                {
                    if (mLogFileWriter != null)
                    {
                        mLogFileWriter.Close();
                        mLogFileWriter = null;
                    }
                }
                mLogFileBeginCnt = 0;
                mLogFileWriteOpenError = 0;
            }
        }

        private const string SaveLogEncode = "UTF-8"; 
        /// <summary>
        /// Trim thresholds for the main log: reaching 131072 bytes triggers trimming down to about
        /// the newest 65536 bytes.
        /// </summary>
        private const int max_logfile2 = (1024 * 128); 
        private const int shrimp_logfile2 = (1024 * 64);

        /// <summary>
        /// ログファイルのサイズが、max_logfile2より大きくなっていたら
        /// 新しい方から見てshrimp_logfile2のデータになるように、シュリンクする。
        /// </summary>
        public static void CheckSaveLogFileSize()
        {
            CheckTextFileSize(SaveLogFName(), max_logfile2, shrimp_logfile2);
        }

        /// <summary>
        /// アンインストールの時は色々なファイルを削除する。
        /// ログファイルは他のものと異なるパスのため別途削除する必要がある。
        /// </summary>
        /// <param name="basepath"></param>
        public static void DeleteLogForUninstall(string basepath)
        {
            lock (syncLogWrite)
            {
                string path = Path.Combine(basepath, GetLogFileName());
                // The combined path is deleted only when it contains no "*.*" and still contains
                // the expected log file name; the debug log below is checked the same way.
                if (!path.Contains("*.*") && path.Contains("logIxsaNix.txt"))
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }

                string path2 = Path.Combine(basepath, DebugSaveLogFileName());
                if (!path2.Contains("*.*") && path2.Contains("logDbgIxsaNix.txt"))
                {
                    if (File.Exists(path2))
                    {
                        File.Delete(path2);
                    }
                }
            }
        }

        /// <summary>
        /// 文字列を表示。改行をされない。
        /// </summary>
        /// <param name="level">MsgBoxLog.Levelによる区別</param>
        /// <param name="fmt">Format文字列</param>
        /// <param name="prm">Format指定子{0},{1},..で使用するパラメータ列</param>
        public static void Show(Level level, string fmt, params object[] prm)
        {
            // 歯どめ
            if (level == Level.Debug) return;

            // string.Format throws FormatException to the caller when the placeholders in fmt do
            // not match prm.
            string str = string.Format(fmt, prm);
            ShowText(str, level);
        }

        /// <summary>
        /// 文字列を表示。改行込みで表示する。
        /// </summary>
        /// <param name="level">MsgBoxLog.Levelによる区別</param>
        /// <param name="fmt">Format文字列({0},{1},..)の書式文字列 </param>
        /// <param name="prm">fmt中の{0},{1},..に置き換える要素</param>
        public static void ShowLine(Level level, string fmt, params object[] prm)
        {
            // 歯どめ
            if (level == Level.Debug) return;

            // The newline is appended after formatting, so it is never interpreted as part of the
            // format string.
            string str = string.Format(fmt, prm) + Environment.NewLine;
            ShowText(str, level);
        }
        /// <summary>
        /// 内部使用のみ。
        /// ・ErrLogDetail以外はログ表示先とログファイルへ書き込む。
        /// ・いずれもConsoleに文字を出力する。
        /// </summary>
        /// <param name="str"></param>
        /// <param name="level"></param>
        private static void ShowText(string str, Level level)
        {
            // ErrLogDetailの時は、ログ欄に出さず隠しておく
            if (level != Level.ErrLogDetail)
            {
                // Copied to a local so that a concurrent ReleaseLogForm cannot null it between the
                // check and the call.
                ICallProgress iform = mCallProgress;
                if (iform != null)
                {
                    iform.ShowText(str);
                }

                if (mSaveLogFile == true)
                {
                    // Inside a Begin/End batch the shared writer is used; outside one, each
                    // message is appended by opening and closing the file.
                    if (mLogFileBeginCnt > 0)
                    {
                        // An earlier open failure (-1) blocks any further attempt until
                        // EndUpdateLogFile resets the flag at the end of the batch.
                        if (mLogFileWriteOpenError >= 0)
                        {
                            lock (syncLogWrite)
                            {
                                try
                                {
                                    if (mLogFileWriter == null)
                                    {
                                        // Opened in append mode, so existing log content is kept.
                                        mLogFileWriter = new StreamWriter(SaveLogFName(), true, Encoding.GetEncoding(SaveLogEncode));
                                    }
                                }
                                catch (IOException ex)
                                {
                                    ex.GetType(); // デバッグ用ダミーコード
                                    // Only IOException is caught here; other exceptions from
                                    // opening propagate to the caller of Show.
                                    mLogFileWriteOpenError = -1;
                                    mLogFileWriter = null;
                                }
                            }
                        }
                        if (mLogFileWriteOpenError >= 0)
                        {
                            lock (syncLogWrite)
                            {
                                if (mLogFileWriter != null)
                                {
                                    mLogFileWriter.Write(str);
                                }
                            }
                        }
                    }
                    else
                    {
                        lock (syncLogWrite)
                        {
                            try
                            {
                                // Each call opens, appends and closes the file; an IOException
                                // loses only this message.
                                File.AppendAllText(SaveLogFName(), str, Encoding.GetEncoding(SaveLogEncode));
                            }
                            catch (IOException ex)
                            {
                                ex.GetType(); // デバッグ用ダミーコード
                            }
                        }
                    }
                }
            }

            // Every level that reaches ShowText is written to the console, including ErrLogDetail.
            Console.Write(str);
        }

        /// <summary>
        /// ログ表示・進捗表示先(メインフォーム)。SetLogFormで設定する。
        /// </summary>
        private static ICallProgress mCallProgress;

        public static void SetLogForm(ICallProgress iform)
        {
            // Only one target is kept; a later call replaces the earlier one.
            mCallProgress = iform;
        }

        /// <summary>
        /// ログ表示・進捗表示先を解除する。
        /// </summary>
        public static void ReleaseLogForm()
        {
            mCallProgress = null;
        }

        /// <summary>
        /// 進捗バーの制御・モードのセット
        /// </summary>
        /// <param name="mode">0...デフォルト、1...指定数モード、2...マーキー</param>
        public static void SetProgressType(int mode)
        {
            ICallProgress iform = mCallProgress;
            if (iform != null)
            {
                // Without a registered target, these progress calls do nothing.
                iform.SetProgressType(mode);
            }
        }

        /// <summary>
        /// 進捗バーの制御・最大値の設定。　バー表示の値は 0...最大値
        /// </summary>
        /// <param name="val">設定する最大値</param>
        public static void SetMaxProgressValue(float val)
        {
            ICallProgress iform = mCallProgress;
            if (iform != null)
            {
                iform.SetMaxProgressValue(val);
            }
        }

        /// <summary>
        /// 進捗バーの制御・現在値の指定。
        /// バー表示の値は 0...最大値
        /// </summary>
        /// <param name="val">設定する現在値</param>
        public static void SetCurProgressValue(float val)
        {
            ICallProgress iform = mCallProgress;
            if (iform != null)
            {
                iform.SetCurProgressValue(val);
            }
        }

        /// <summary>
        /// ログ表示用のテキストに追加する。
        /// </summary>
        /// <param name="text"></param>
        public static void AddLogText(string text)
        {
            lock (SyncLogText)
            {
                // Appends without a size check; CheckLogTextSize must be called to trim the
                // buffer.
                mLogText += text;
            }
        }
        private const int max_logdisplaytext = 128000;
        public static void CheckLogTextSize()
        {
            // Example: at 130000 characters, the newline search starts at 65000, and everything up
            // to and including the first newline found is dropped, keeping roughly the newer half.
            // If no newline exists from the midpoint on, IndexOf returns -1 and the buffer is
            // cleared.
            if (mLogText.Length > max_logdisplaytext)
            {
                int idx;
                lock (SyncLogText)
                {
                    // 1/2位置から改行を探して新しい方を使う
                    idx = mLogText.Length / 2;
                    idx = mLogText.IndexOf(Environment.NewLine, idx);
                }
                if (idx > 0)
                {
                    // 見つかれば改行を外して前方を取り除く
                    lock (SyncLogText)
                    {
                        mLogText = mLogText.Substring(idx + Environment.NewLine.Length);
                    }
                }
                else
                {
                    // 見つからなければちょっと不自然だが表示をクリアする。
                    lock (SyncLogText)
                    {
                        mLogText = "";
                    }
                }
            }
        }

        public static string GetLogText()
        {
            // Returns the current string reference; later appends build a new string, so the value
            // handed out does not change underneath the caller.
            return mLogText;
        }

        private static string DebugSaveLogFileName()
        {
            return "logDbgIxsaNix.txt";
        }
        private static string DebugSaveLogFName()
        {
            return Path.Combine(Program.GetConfigBasePath(), DebugSaveLogFileName());
        }
        /// <summary>
        /// デバッグ表示を記録する。表示制限されているデバッグ表示も記録対象とする。
        /// </summary>
        /// <param name="msg"></param>
        public static void DebugSaveLog(string msg, bool checksize)
        {
            // The whole trim-and-append runs under the file lock shared with the main and remote
            // logs.
            lock (syncLogWrite)
            {
                string fname = DebugSaveLogFName();

                if (checksize)
                {
                    // The debug log is trimmed before appending, with thresholds of 128000 and
                    // 64000 bytes.
                    CheckTextFileSize(fname, 128000, 64000);
                }

                try
                {
                    File.AppendAllText(fname, msg, Encoding.GetEncoding(SaveLogEncode));
                }
                catch (IOException ex)
                {
                    ex.GetType(); // デバッグ用ダミーコード
                }
            }
        }

        /// <summary>
        /// ファイルのサイズが、maxsizeより大きくなっていたら
        /// 新しい方から見てshrimpsizeのデータになるように、シュリンクする。
        /// </summary>
        public static void CheckTextFileSize(string fname, int maxsize, int shrimpsize)
        {
            if (File.Exists(fname))
            {
                FileStream fs = null;
                StreamReader sr = null;

                string txt = null;
                bool wrflg = false;
                try
                {
                    fs = new FileStream(fname, FileMode.Open);
                    long fileLength = fs.Length;

                    // A file shorter than maxsize is left alone; a file of exactly maxsize bytes
                    // or more is trimmed.
                    if (fileLength < maxsize)
                    {
                        wrflg = false; // 上書き無し

                        fs.Close();
                        fs = null;
                    }
                    else
                    {
                        sr = new StreamReader(fs, Encoding.GetEncoding(SaveLogEncode));
                        // Example: a 140000-byte file with shrimpsize 65536 is read from byte
                        // 74464 to the end; a file shorter than shrimpsize is read from the start.
                        // The offset is in bytes, so reading may begin inside a line or a
                        // multi-byte UTF-8 character.
                        long pos = fileLength - shrimpsize;
                        if (pos < 0L)
                            pos = 0;
                        fs.Seek(pos, SeekOrigin.Begin);
                        txt = sr.ReadToEnd();

                        // 途中から読んだ不完全な行は切り捨てる。
                        int idx = txt.IndexOf(Environment.NewLine);
                        // Cutting through the first newline removes that partial line; if there is
                        // no newline, the whole tail is kept as read.
                        if (idx >= 0)
                        {
                            txt = txt.Substring(idx + Environment.NewLine.Length);
                        }

                        wrflg = true; // 上書きする
                    }
                }
                catch (Exception ex)
                {
                    // Any read failure leaves wrflg false, so the file is not rewritten.
                    ex.GetType();
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                        sr = null;
                    }

                    if (fs != null)
                    {
                        fs.Close();
                        fs = null;
                    }
                }

                if (wrflg)
                {
                    StreamWriter sw = null;
                    try
                    {
                        if (txt != null)
                        {
                            // false replaces the file with only the retained tail.
                            sw = new StreamWriter(fname, false, Encoding.GetEncoding(SaveLogEncode));
                            sw.Write(txt);
                            sw.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.GetType();
                    }
                    finally
                    {
                        if (sw != null)
                        {
                            sw.Close();
                            sw = null;
                        }
                    }
                }
            }
        }

        public static string GetLogRemoteFileName()
        {
            return "logRemoteIxsaNix.txt";
        }
        private static string LogRemoteFName()
        {
            return Path.Combine(Program.GetConfigBasePath(), GetLogRemoteFileName());
        }

        /// <summary>
        /// 文字列を記録。改行をされない。
        /// </summary>
        /// <param name="level">MsgBoxLog.Levelによる区別</param>
        /// <param name="fmt">Format文字列</param>
        /// <param name="prm">Format指定子{0},{1},..で使用するパラメータ列</param>
        public static void ShowRemote(Level level, string fmt, params object[] prm)
        {
            // Remote messages skip the Debug filter, the progress window and the console, and go
            // only to the remote log file.
            string str = string.Format(fmt, prm);
            ShowRemoteText(str);
        }

        /// <summary>
        /// 文字列を記録。改行込みで記録する。
        /// </summary>
        /// <param name="level">MsgBoxLog.Levelによる区別</param>
        /// <param name="fmt">Format文字列({0},{1},..)の書式文字列 </param>
        /// <param name="prm">fmt中の{0},{1},..に置き換える要素</param>
        public static void ShowRemoteLine(Level level, string fmt, params object[] prm)
        {
            string str = string.Format(fmt, prm) + Environment.NewLine;
            ShowRemoteText(str);
        }

        public static void ShowRemoteText(string str)
        {
            // The file name is resolved outside the lock, from the config base path in effect at
            // the call.
            string fname = LogRemoteFName();	// 設定パスに記録

            lock (syncLogWrite)	// ばらけたアクセスに備えてLockしておく
            {
                try
                {
                    File.AppendAllText(fname, str, Encoding.GetEncoding(SaveLogEncode));
                }
                catch (IOException ex)
                {
                    ex.GetType(); // デバッグ用ダミーコード
                }
                // Trimmed after every append, so the remote log drops back to about its newest
                // 64000 bytes once it reaches 128000.
                CheckTextFileSize(fname, 128000, 64000);
            }
        }
    }
}
