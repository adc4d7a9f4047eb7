/*
 * Decides which folder the application keeps its settings and data files in, and persists that
 * choice in a small config0.xml. Two storage schemes exist, chosen by mPathMode. ExecLocal keeps
 * one flag in <startup folder>\Settings\<user name>\config0.xml. Every other mode keeps a
 * user-chosen path and its use flag in config0.xml under the per-user local application data
 * folder. LoadConfig0, SaveConfig0 and DeleteConfig0 dispatch to the matching scheme, and
 * GetConfigBasePath resolves the folder currently in effect, creating it on demand; setters raise
 * edited flags so a save writes only after a change, and loading clears them.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace IxsaNix
{
    /// <summary>
    /// 環境設定などのパスのベースを管理するクラス
    /// </summary>
    public class ConfigBasePath
    {
        /// <summary>
        /// 定数。Config0等の保存する場合の文字コードを指定する。
        /// </summary>
        private const string TextEncode = "UTF-8";

        /// <summary>
        /// 定数。
        /// Config0等の指定するパスのMyDocumentsは$MyDocuments$の文字列を設定する。
        /// 読み込む時はここで記述されているのをAPIで調べて置換する。
        /// </summary>
        private const string mydocuments = "$MyDocuments$";

        /// <summary>
        /// Config0等で設定するテーブル名“UserDefinePath”を定数に定義する。
        /// </summary>
        private const string userDefinePathTable = "UserDefinePath";

        /// <summary>
        /// 実行ファイル下のユーザー固有パスを使うか？
        /// </summary>
        private bool mExec_UseExecLocal;

        /// <summary>
        /// 実行ファイル下のユーザー固有パスの使用フラグを変更したか？
        /// trueの時にConfig0を保存する。
        /// </summary>
        private bool mExec_EditedUseLocal;

        /// <summary>
        /// ユーザー指定のパス。マイドキュメント配下は$MyDocuments$で保持する。
        /// </summary>
        private string mUserDefinePath_local;

        /// <summary>
        /// ユーザー固有のパスを使うか？
        /// </summary>
        private bool mFlgUserDefinePath;

        /// <summary>
        /// ユーザー固有のパスの設定を変更したか？のフラグ
        /// trueの時にConfig0を保存する。
        /// </summary>
        private bool mEditedUserDefinePath;

        /// <summary>
        /// 実行ファイルフォルダのパスを返す
        /// </summary>
        /// <returns></returns>
        private string GetApplicationPath()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// 実行フォルダのパスからユーザ固有の設定のパスを返す
        /// </summary>
        /// <returns></returns>
        private string Exec_LocalUserPath()
        {
            // Builds <startup folder>\Settings\<Windows user name>, so each account running the
            // same copy of the program gets its own subfolder; started from C:\App this yields
            // C:\App\Settings\<user>. Nothing here creates the folder;
            // Exec_CheckExistExecLocalUserPath does that.
            return Path.Combine(GetApplicationPath(), Path.Combine("Settings", Environment.UserName));
        }

        /// <summary>
        /// アプリケーション固有のユーザーフォルダを返す。
        /// </summary>
        /// <returns></returns>
        private string GetLocalUserAppDataPath()
        {
            return Application.LocalUserAppDataPath;
        }

        /// <summary>
        /// マイドキュメントのパスを返す
        /// </summary>
        /// <returns></returns>
        private string GetMyDocuments()
        {
            // SpecialFolder.Personal is the My Documents folder; this value is the prefix that
            // convertUserDefinePath replaces with the $MyDocuments$ token and UserDefinePath()
            // puts back.
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// テーブルのデータから指定のセルレイアウトのbool値を取得する。
        /// NULLを含めて変換エラーは指定された値を設定する。
        /// </summary>
        /// <param name="row"></param>
        /// <param name="name">キーワードに相当する列名</param>
        /// <param name="val_ifnull">ヌル値（または変換エラー）の時のデフォルト値</param>
        /// <returns>取得値</returns>
        private bool GetRowBool(DataRow row, string name, bool val_ifnull)
        {
            // A missing or DBNull cell yields the default without parsing. The cell is cast to
            // string because the config XML columns hold text; bool.Parse accepts True or False in
            // any letter case, which is the text a bool becomes when the save methods write it
            // into these untyped columns.
            if (row.IsNull(name)) return val_ifnull;

            try
            {
                return bool.Parse((string)row[name]);
            }
            catch (FormatException)
            {
                // Text that is not a boolean, such as yes or 1, falls back to the supplied default
                // instead of failing the whole load.
                return val_ifnull;
            }
        }

        /// <summary>
        /// テーブルのデータから指定のセルレイアウトのstring値を取得する。
        /// NULLを含めて変換エラーは指定された値を設定する。
        /// </summary>
        /// <param name="row"></param>
        /// <param name="name"></param>
        /// <param name="val_ifnull"></param>
        /// <returns></returns>
        private string GetRowString(DataRow row, string name, string val_ifnull)
        {
            // The loader passes a null default, so an absent VALUE cell leaves the stored user
            // path null, which later reads as no user path.
            if (row.IsNull(name)) return val_ifnull;

            try
            {
                return (string)row[name];
            }
            catch (FormatException)
            {
                return val_ifnull;
            }
        }

        /// <summary>
        /// config0のファイル名を返す
        /// </summary>
        /// <returns></returns>
        public string GetConfig0Name()
        {
            // Both storage schemes use this same file name; only the folder it is combined with
            // differs.
            return "config0.xml";
        }

        /// <summary>
        /// Every method that branches on the mode tests only for PathMode_ExecLocal, so
        /// PathMode_UserLocalApp, PathMode_UserDefine and any other number all take the
        /// config0-under-local-app-data branch.
        /// </summary>
        public static readonly int PathMode_UserLocalApp = 0; // 環境設定相当でGetLocalUserAppDataPathと同じ

        public static readonly int PathMode_UserDefine = 1; // ユーザーが指定したパス

        public static readonly int PathMode_ExecLocal = 2; // Setting/ユーザー名
        /// <summary>
        /// Stays 0 (PathMode_UserLocalApp) when the parameterless constructor is used.
        /// </summary>
        private int mPathMode = PathMode_UserLocalApp;

        /// <summary>
        /// mode=PathMode_UserLocalApp で初期化。
        /// </summary>
        public ConfigBasePath()
        {
        }

        /// <summary>
        /// mode は PathMode_UserLocalApp.. などを設定すること。
        /// </summary>
        /// <param name="mode"></param>
        public ConfigBasePath(int mode)
        {
            // The value is not validated; an unknown number behaves like the non-ExecLocal modes.
            mPathMode = mode;
        }

        /// <summary>
        /// アプリケーション固有のユーザーフォルダーが存在するか確認する。
        /// 存在しない時は作成する。
        /// </summary>
        private void CheckExistLocalUserAppDataPath()
        {
            string path = GetLocalUserAppDataPath();

            // A null or empty path is skipped, and failures from creating the folder are
            // swallowed, so callers proceed even when the folder could not be made.
            if (path != null && path != "")
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// copy from srcpath to destpath
        /// 成功したコピー数を返す。
        /// </summary>
        /// <param name="srcpath"></param>
        /// <param name="destpath"></param>
        /// <returns>0以上...サブパスの成功数、-1...パス不正エラー</returns>
        public int CopyFiles(string srcpath, string destpath, bool overwrite, CopyFuncs funcs)
        {
            // Returns -1 for a null or empty source or destination, 0 when both strings are
            // identical, and -1 when either contains "*.*". The identity test is an exact string
            // compare, so paths differing only in case or a trailing separator still run the copy
            // loop.
            if (srcpath == null || srcpath == "") return (-1);
            if (destpath == null || destpath == "") return (-1);

            if (srcpath == destpath) return 0; //同じならコピー不要

            if (srcpath.Contains("*.*") || destpath.Contains("*.*"))
                return -1;

            // srcpathのファイル数取得
            string[] ary = Directory.GetFiles(srcpath);
            // The listing just above covers only files directly in srcpath, not subfolders, and a
            // missing source folder makes it throw to the caller since it sits outside any try.
            // retval counts files whose File.Copy returned without an exception.
            int retval = 0;
            string filename;
            string destfname;

            foreach (string fname in ary)
            {
                // ファイル名取得
                filename = Path.GetFileName(fname);
                // With no funcs every file is copied; otherwise IsCopy receives the bare file
                // name, for example config0.xml, and filters the set.
                if (funcs == null || funcs.IsCopy(filename))
                {
                    destfname = Path.Combine(destpath, filename);
                    // OverWrite is asked only when funcs exists and the destination already
                    // exists, and it receives the full destination path. The overwrite argument
                    // still governs File.Copy: when it is false, an existing file approved by
                    // OverWrite makes File.Copy throw, which is caught and not counted.
                    if (funcs == null || !File.Exists(destfname) || funcs.OverWrite(destfname))
                    {
                        try
                        {
                            File.Copy(fname, destfname, overwrite);
                            retval++;
                        }
                        catch (Exception ex)
                        {
                            // A failed copy is skipped without counting, and the loop moves on to
                            // the next file.
                            ex.GetType(); // デバッグ用にダミーコード
                        }
                    }
                }
            }

            // Example: three files listed, one rejected by IsCopy and one failing to copy, returns
            // 1.
            return retval;
        }

        /// <summary>
        /// モードをUserDefineに設定する
        /// </summary>
        public void PathModeIsUserDefine()
        {
            // Switches only the scheme used by later Load, Save, Delete and GetConfigBasePath
            // calls; nothing is reloaded here.
            mPathMode = PathMode_UserDefine;
        }

        /// <summary>
        /// ユーザーパスの$MyDocuments$を置換え
        /// </summary>
        /// <returns></returns>
        private string UserDefinePath()
        {
            if (mUserDefinePath_local == null)
            {
                return null;
            }

            // The token is expanded only when it starts the stored string. Example: stored
            // "$MyDocuments$\Ixsa" with My Documents at D:\Docs returns "D:\Docs\Ixsa".
            if (mUserDefinePath_local.IndexOf(mydocuments) == 0)
            {
                return GetMyDocuments() + mUserDefinePath_local.Substring(mydocuments.Length);
            }

            return mUserDefinePath_local;
        }

        /// <summary>
        /// マイドキュメント配下のパスを$MyDocuments$の形に変換する。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string convertUserDefinePath(string str)
        {
            if (str != null)
            {
                string mydocPath = GetMyDocuments();
                // Any string starting with the My Documents path is tokenised, even one that
                // merely shares the prefix: "D:\DocsOld" becomes "$MyDocuments$Old".
                // UserDefinePath() turns it back into the same text, so the round trip is exact.
                if (str.IndexOf(mydocPath) == 0)
                {
                    return mydocuments + str.Substring(mydocPath.Length);
                }
            }
            return str;
        }

        /// <summary>
        /// ユーザー固有指定のパスを設定する。
        /// マイドキュメントのパスの場合は$MyDocuments$で保存する。
        /// </summary>
        /// <param name="str"></param>
        private void UserDefinePath(string str)
        {
            // Null is stored as null; any other value goes through the My Documents tokenisation
            // before being kept in mUserDefinePath_local.
            if (str != null)
            {
                mUserDefinePath_local = convertUserDefinePath(str);
                return;
            }
            mUserDefinePath_local = str;
        }

        /// <summary>
        /// フラグがtrueならUserDefinePath()を返す。
        /// </summary>
        /// <returns></returns>
        private string GetUserDefinePathChkFlg()
        {
            // Returns the expanded user path only while the use flag is on; null tells the caller
            // to fall back to another folder.
            if (mFlgUserDefinePath)
            {
                return UserDefinePath();
            }
            return null;
        }

        /// <summary>
        /// ユーザー指定されたパスが存在するか確認する。
        /// 存在しない時は作成する。
        /// </summary>
        private void CheckExistUserDefinePath()
        {
            // Works on the expanded user path regardless of the use flag.
            string path = UserDefinePath();

            if (path != null && path != "")
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// ユーザー指定PATHを使用する⇔しない　を設定する。
        /// </summary>
        /// <param name="flg"></param>
        public void UseUserDefinePath(bool flg)
        {
            // The edited flag is raised only on an actual change and is never cleared here.
            // Toggling on and back off still leaves it set until the next successful save or a
            // load.
            if (mFlgUserDefinePath != flg)
            {
                mEditedUserDefinePath = true;
            }
            mFlgUserDefinePath = flg;
        }

        /// <summary>
        /// ユーザー指定PATHを使用する⇔しない　を取得する。
        /// </summary>
        public bool UseUserDefinePath()
        {
            return mFlgUserDefinePath;
        }

        /// <summary>
        /// ユーザー指定PATHと使用⇔不使用の設定を行う。
        /// </summary>
        /// <param name="path"></param>
        /// <param name="flg"></param>
        public void SetUserDefinePath(string path, bool flg)
        {
            // The comparison uses the expanded current path, so passing the same path that was
            // stored with the My Documents token counts as unchanged. The flag update after it can
            // raise the edited flag on its own.
            if (UserDefinePath() != path)
            {
                mEditedUserDefinePath = true;
            }
            UserDefinePath(path);
            UseUserDefinePath(flg);
        }

        /// <summary>
        /// ユーザー指定パスが使用しない設定でも指定されたパスを返す。
        /// Config0のユーザーパス取得が目的。
        /// </summary>
        /// <returns></returns>
        public string Config_UserDefinePath()
        {
            // Ignores the use flag, so a settings screen can show the saved path even while it is
            // switched off.
            return UserDefinePath();
        }

        /// <summary>
        /// ユーザー指定の使用フラグが立っていて指定パスが設定されていればそのパスを返す。
        /// そうでなければアプリケーション固有のローカルユーザーパスを戻す。
        /// </summary>
        /// <param name="userpath"></param>
        /// <param name="flg"></param>
        /// <returns></returns>
        public string CalcConfigBasePath(string userpath, bool flg)
        {
            // A pure calculation with no stored state. A non-empty userpath with flg true wins;
            // anything else gives the local application data folder. Example: ("", true) returns
            // the local folder.
            if (flg && userpath != null && userpath != "")
            {
                return userpath;
            }
            else
            {
                return GetLocalUserAppDataPath();
            }
        }

        // ローカルアプリケーションパスのConfig0のフルパスを返す。
        private string UserDefine_Config0FileName()
        {
            // This config0 always lives in the local application data folder, not in the
            // user-defined folder it describes, so it can be found before that path is known.
            string dir = GetLocalUserAppDataPath();
            return Path.Combine(dir, GetConfig0Name());
        }

        /// <summary>
        /// Config0からユーザー固有パスの指定設定を取り込む。
        /// </summary>
        /// <param name="dtSet"></param>
        private void LoadConfig0_UserDefinePathDataSet(DataSet dtSet)
        {
            // Expected rows are NAME/VALUE pairs in a table named UserDefinePath. One row with
            // NAME UserDefinePath holds the stored, tokenised path, and one with NAME
            // FlgUserDefinePath holds the flag.
            DataTable dtUserDefinePath = dtSet.Tables[userDefinePathTable];

            if (dtUserDefinePath != null)
            {
                foreach (DataRow row in dtUserDefinePath.Rows)
                {
                    // Rows without NAME and rows with unknown names are ignored; if a name
                    // repeats, the last row wins. The raw value is assigned directly, so the token
                    // stays unexpanded in memory just as it was saved.
                    if (row.IsNull("NAME")) continue;

                    string type = (string)row["NAME"];
                    if (type == userDefinePathTable)    // UserDefinePath
                    {
                        mUserDefinePath_local = GetRowString(row, "VALUE", null);
                    }
                    else if (type == "FlgUserDefinePath")
                    {
                        mFlgUserDefinePath = GetRowBool(row, "VALUE", false);
                    }
                }
                // The loaded values match the file, so nothing is pending. This reset happens only
                // when the table exists; otherwise earlier edits stay pending.
                mEditedUserDefinePath = false;
            }
        }

        /// <summary>
        /// LocalUserAppDataPathのconfig0からユーザー固有のパスの設定を読み込む。
        /// </summary>
        private void LoadConfig0_UserDefinePath()
        {
            string filename = UserDefine_Config0FileName();
            if (filename != null)
            {
                DataSet dtset = new DataSet();

                try
                {
                    // A missing or unreadable file, or XML the DataSet cannot parse, lands in the
                    // catch below and returns with every field unchanged.
                    StreamReader sr = new StreamReader(filename, Encoding.GetEncoding(TextEncode));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs are refused and no resolver is set, so parsing fetches no external
                    // entities.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    // CloseInput makes disposing the XmlReader close the StreamReader as well.
                    settings.CloseInput = true;
                    using (XmlReader xr = XmlReader.Create(sr, settings))
                    {
                        dtset.ReadXml(xr);
                    }
                    sr.Close();
                }
                catch (Exception ex)
                {
                    ex.GetType(); // デバッグ用にダミーコード
                    return;
                }

                // Applied only after a complete successful read, so a file that fails to parse
                // never changes the fields.
                LoadConfig0_UserDefinePathDataSet(dtset);
            }
        }

        /// <summary>
        /// ユーザー固有のパス情報をdatasetにセットする
        /// </summary>
        /// <param name="dtset"></param>
        private void SaveConfig0_UserDefinePathDataSet(DataSet dtset)
        {
            // Tables.Add needs the DataSet not to contain a UserDefinePath table already;
            // SaveConfig0_UserDefinePath always passes a fresh DataSet.
            DataTable dtabwrk = dtset.Tables.Add(userDefinePathTable);
            dtabwrk.Columns.Add("NAME");
            dtabwrk.Columns.Add("VALUE");

            DataRow dtrow = dtabwrk.NewRow();
            dtrow["NAME"] = userDefinePathTable;
            dtrow["VALUE"] = mUserDefinePath_local;
            dtabwrk.Rows.Add(dtrow);

            dtrow = dtabwrk.NewRow();
            dtrow["NAME"] = "FlgUserDefinePath";
            // The bool goes into an untyped column and is written as True or False, which
            // GetRowBool parses back.
            dtrow["VALUE"] = mFlgUserDefinePath;
            dtabwrk.Rows.Add(dtrow);
        }

        /// <summary>
        /// LocalUserAppDataPathのConfig0にユーザー固有のパスの情報を保存する。
        /// </summary>
        private void SaveConfig0_UserDefinePath()
        {
            string filename = UserDefine_Config0FileName();
            // Nothing is written unless an edit is pending.
            if (mEditedUserDefinePath)
            {
                // The user folder is created at save time when it is non-empty, although the file
                // below goes to the local application data folder.
                CheckExistUserDefinePath();

                // The DataSet name becomes the XML root element, with one UserDefinePath element
                // per row.
                DataSet dtset = new DataSet("Config0");
                SaveConfig0_UserDefinePathDataSet(dtset);

                //　保存
                StreamWriter sw = null;
                try
                {
                    // false means the whole file is replaced instead of appended to.
                    sw = new StreamWriter(filename, false, Encoding.GetEncoding(TextEncode));
                    dtset.WriteXml(sw);

                    // Cleared only after WriteXml succeeds, so a failed write keeps the change
                    // pending for the next SaveConfig0.
                    mEditedUserDefinePath = false;
                }
                catch (Exception ex)
                {
                    // Write errors are swallowed; the finally block still closes the writer.
                    ex.GetType(); // デバッグ用ダミー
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

        /// <summary>
        /// LocalUserAppDataPathのconfig0を削除する。
        /// アンインストール時などに使用すること。
        /// </summary>
        public void DeleteConfig0_LocalUserAppDataPath()
        {
            string filename = UserDefine_Config0FileName();
            // Deletion errors, such as a locked file, are not caught and reach the caller.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// 実行ファイルからみたユーザー固有パスがなければ作成する。
        /// </summary>
        private void Exec_CheckExistExecLocalUserPath()
        {
            string path = Exec_LocalUserPath();

            // Creation errors are swallowed, so a caller cannot tell from this method whether the
            // folder exists afterwards.
            if (path != null && path != "")
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 作業パスが無いときに作成を呼ぶ。
        /// </summary>
        private void Exec_CheckExistExecLocalUserConfig()
        {
            string filename = GetConfig0Name();
            if (filename != null && filename != "")
            {
                Exec_CheckExistExecLocalUserPath();

                string fullname = Path.Combine( Exec_LocalUserPath(), filename);

                // Only an absent file is created, as a zero-length config0.xml; an existing file
                // is left untouched.
                if (!File.Exists(fullname))
                {
                    FileStream fs = null;
                    try
                    {
                        fs = File.Create(fullname);
                    }
                    catch( Exception ex)
                    {
                        ex.GetType();  // デバッグ用のダミーコード
                    }
                    finally
                    {
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exec_UseExecLocal... フラグを取得する。
        /// </summary>
        /// <returns></returns>
        public bool Exec_UseExecLocal()
        {
            return mExec_UseExecLocal;
        }

        /// <summary>
        /// Exec_UseExecLocal.. フラグをセットする
        /// </summary>
        /// <param name="flg"></param>
        public void Exec_SetUseExecLocal(bool flg)
        {
            // Raises the edited flag only on a real change, but creates the folder whenever the
            // flag is set to true, even if it was already true.
            if (mExec_UseExecLocal != flg)
            {
                mExec_EditedUseLocal = true;
            }
            mExec_UseExecLocal = flg;

            if (flg)
            {
                // フラグを立てた時は作る事にしてみる。
                Exec_CheckExistExecLocalUserPath();
            }
        }

        /// <summary>
        /// ユーザー固有パスを作り、Config0を保存対象にする。
        /// </summary>
        public void ExecLocalUser_CreatePath()
        {
            Exec_CheckExistExecLocalUserPath();
            // Marks the setting dirty without checking for a change, so the next SaveConfig0 in
            // ExecLocal mode rewrites the file.
            mExec_EditedUseLocal = true;
        }

        /// <summary>
        /// 実行ファイルからみた設定パスに使用フラグを書き込む。
        /// </summary>
        private void Exec_SaveConfig0()
        {
            // Unlike the other scheme, this config0 sits inside the folder it controls, so the
            // folder is created before writing.
            string filename = Path.Combine(Exec_LocalUserPath(), GetConfig0Name());

            if (mExec_EditedUseLocal)
            {
                Exec_CheckExistExecLocalUserPath();

                DataSet dtset = new DataSet("Config0");
                // Table Setting with a single row named Exec_UseExecLocaluser;
                // Exec_LoadConfig0From reads back these same names.
                DataTable dtabwrk = dtset.Tables.Add("Setting");
                dtabwrk.Columns.Add("NAME");
                dtabwrk.Columns.Add("VALUE");

                DataRow dtrow = dtabwrk.NewRow();
                dtrow["NAME"] = "Exec_UseExecLocaluser";
                dtrow["VALUE"] = mExec_UseExecLocal;
                dtabwrk.Rows.Add(dtrow);

                //　保存
                StreamWriter sw = null;
                try
                {
                    sw = new StreamWriter(filename, false, Encoding.GetEncoding(TextEncode));
                    dtset.WriteXml(sw);

                    // Cleared only when the write succeeds.
                    mExec_EditedUseLocal = false;
                }
                catch (Exception ex)
                {
                    ex.GetType(); // デバッグ用ダミー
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

        /// <summary>
        /// 指定された名称で設定を読み込む
        /// </summary>
        /// <param name="fname"></param>
        private void Exec_LoadConfig0From(string fname)
        {
            DataSet dtSet = new DataSet();
            StreamReader sr;

            try
            {
                // Uses the same restricted XML read as LoadConfig0_UserDefinePath; any read or
                // parse failure returns without touching mExec_UseExecLocal.
                sr = new StreamReader(fname, Encoding.GetEncoding(TextEncode));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                settings.CloseInput = true;
                using (XmlReader xr = XmlReader.Create(sr, settings))
                {
                    dtSet.ReadXml(xr);
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                ex.GetType(); // デバッグ用にダミーコード
                return;
            }

            // A file lacking the Setting table or the Exec_UseExecLocaluser row also leaves the
            // flag unchanged; an unparsable VALUE sets it to false.
            DataTable config = dtSet.Tables["Setting"];

            if (config != null)
            {
                foreach (DataRow row in config.Rows)
                {
                    if (row.IsNull("NAME")) continue;

                    string type = (string)row["NAME"];
                    if (type == "Exec_UseExecLocaluser")    // Exec_UseExecLocaluser
                    {
                        mExec_UseExecLocal = GetRowBool(row, "VALUE", false);
                    }
                }
            }
        }

        /// <summary>
        /// 実行ファイルからみた設定パスのファイルより設定を読み込む。
        /// ファイルが無ければ使用フラグをfalseにする
        /// </summary>
        private void Exec_LoadConfig0()
        {
            string filename = Path.Combine(Exec_LocalUserPath(), GetConfig0Name());

            // A missing file forces the flag off, so ExecLocal mode falls back to the local
            // application data folder until the flag is set and saved.
            if (File.Exists(filename))
            {
                Exec_LoadConfig0From(filename);
            }
            else
            {
                mExec_UseExecLocal = false;
            }
            // Cleared in both branches, so a load discards any earlier unsaved change.
            mExec_EditedUseLocal = false;
        }

        /// <summary>
        /// 実行ファイルからみた設定パスのConfig0を削除する。
        /// </summary>
        public void Exec_DeleteConfig0()
        {
            string filename = Path.Combine(Exec_LocalUserPath(), GetConfig0Name());

            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// 実行ファイルからみた設定パスを削除する。
        /// </summary>
        public void Exec_DeleteLocalPath()
        {
            string path = Exec_LocalUserPath();
            if (Directory.Exists(path))
            {
                // Directory.Delete without the recursive argument removes only an empty folder; if
                // config0.xml or other files remain, it throws and nothing here catches it.
                // Exec_DeleteConfig0 removes the config file.
                Directory.Delete(path);
            }
        }

        /// <summary>
        /// 実行ファイルからみた設定パスのConfig0が存在するか？
        /// </summary>
        /// <returns></returns>
        public bool Exec_ExistConfig0()
        {
            string filename = Path.Combine(Exec_LocalUserPath(), GetConfig0Name());

            if (File.Exists(filename))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 実行ファイルからみた設定パスが存在するか？
        /// </summary>
        /// <returns></returns>
        public bool Exec_ExistLocalPath()
        {
            string path = Exec_LocalUserPath();
            if (Directory.Exists(path))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 実行ファイルからみた固有パスのフラグが立っていればパスを返す
        /// </summary>
        /// <returns>合致以外nullを返す</returns>
        private string Exec_GetLocalPathAsConfig0()
        {
            // Returns null when the flag is off, so GetConfigBasePath falls back to the local
            // application data folder.
            if (mExec_UseExecLocal)
            {
                return Exec_LocalUserPath();
            }
            return null;
        }

        /// <summary>
        /// パスのモードによってConfig0を読み込む
        /// </summary>
        public void LoadConfig0()
        {
            // Only ExecLocal differs; every other mode value reads the config0 in the local
            // application data folder.
            if (mPathMode != PathMode_ExecLocal)
            {
                LoadConfig0_UserDefinePath();
            }
            else
            {
                Exec_LoadConfig0();
            }
        }

        /// <summary>
        /// パスのモードによってConfig0を保存する
        /// </summary>
        public void SaveConfig0()
        {
            if (mPathMode != PathMode_ExecLocal)
            {
                SaveConfig0_UserDefinePath();
            }
            else
            {
                Exec_SaveConfig0();
            }
        }

        /// <summary>
        /// パスのモードによってConfig0を削除する
        /// </summary>
        public void DeleteConfig0()
        {
            if (mPathMode != PathMode_ExecLocal)
            {
                DeleteConfig0_LocalUserAppDataPath();
            }
            else
            {
                Exec_DeleteConfig0();
            }
        }

        /// <summary>
        /// 実行モード（この時点）で使用する設定のパスを取得する。
        /// 設定ファイル・データベースファイルの保管先パスとして使用。
        /// </summary>
        /// <returns>指定パスが使えない時はアプリケーション固有のユーザーパス</returns>
        public string GetConfigBasePath()
        {
            // Resolution order: in non-ExecLocal modes, the user path if its use flag is on and it
            // is not null; in ExecLocal mode, the Settings\<user> folder if its flag is on;
            // otherwise the local application data folder. The chosen folder is created on each
            // call before being returned.
            if (mPathMode != PathMode_ExecLocal)
            {
                string path = GetUserDefinePathChkFlg();
                if (path != null)
                {
                    CheckExistUserDefinePath();
                    return path;
                }
            }
            else
            {
                string path = Exec_GetLocalPathAsConfig0();
                if (path != null)
                {
                    Exec_CheckExistExecLocalUserPath();
                    return path;
                }
            }

            return GetLocalUserAppDataPath();
        }

        /// <summary>
        /// 実行モード・環境設定画面設定に非依存の方法で
        /// アプリケーション固有のユーザーローカルパスを取得する
        /// </summary>
        /// <returns></returns>
        public string GetLocalUserBasePath()
        {
            // Ignores the mode and all flags and always returns the local application data folder.
            return GetLocalUserAppDataPath();
        }

        /// <summary>
        /// コピー処理実行時のコピー確認、上書き要求用のインターフェース
        /// </summary>
        public interface CopyFuncs
        {
            // コピーするファイルか？
            bool IsCopy(string filename);

            // 上書きするファイルか？の問い合わせ
            bool OverWrite(string destfname);
        }
    }
}
