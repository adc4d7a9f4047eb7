/*
 * Appends text to a UTF-8 log file in the directory given by Program.GetConfigBasePath and keeps
 * that file bounded in size. The formatting methods build a string and pass it to ShowRemoteText,
 * which appends it under a static lock and then calls CheckTextFileSize. Once the file reaches the
 * limit, only its tail is kept, starting after the first line break so the file begins on a whole
 * line. IO errors while appending or shrinking are swallowed.
 */
using System;
using System.IO;
using System.Text;

namespace IxsaNix {
	/// <summary>
	/// IPC通信ログのファイル出力
	/// </summary>
	public class MsgBoxLog {
		/// <summary>ログレベル</summary>
		public enum Level : int {
			Default = 0,
			Log = 1,
			ErrLog = 2,
			ErrLogDetail = 3,
			Debug = -1,
		}

		/// <summary>ログ保存時のエンコード</summary>
		private const string SaveLogEncode = "UTF-8";

		/// <summary>ログ書き込み排他用</summary>
		private static object syncLogWrite = new object();

		/// <summary>
		/// ログファイル名
		/// </summary>
		public static string GetLogRemoteFileName() {
			return "logRemoteIxsaNix.txt";
		}

		/// <summary>
		/// ログファイルのフルパス
		/// </summary>
		private static string LogRemoteFName() {
			return Path.Combine( QuataRen.Program.GetConfigBasePath(), GetLogRemoteFileName() );
		}

		/// <summary>
		/// 書式付きでログ出力
		/// </summary>
		public static void ShowRemote( Level level, string fmt, params object[] prm ) {
			string text = string.Format( fmt, prm );
			ShowRemoteText( text );
		}

		/// <summary>
		/// 書式付きでログ出力(改行付き)
		/// </summary>
		public static void ShowRemoteLine( Level level, string fmt, params object[] prm ) {
			string text = string.Format( fmt, prm ) + Environment.NewLine;
			ShowRemoteText( text );
		}

		/// <summary>
		/// ログファイルに追記
		/// </summary>
		public static void ShowRemoteText( string str ) {
			string fname = LogRemoteFName();
			lock( syncLogWrite ) {
				try {
					File.AppendAllText( fname, str, Encoding.GetEncoding( SaveLogEncode ) );
				} catch( IOException ) {
				}
				// The size check runs inside the lock, so no append can land between the read and
				// the rewrite. With these numbers, a file that reaches 128000 bytes is cut to at
				// most its last 64000 bytes.
				CheckTextFileSize( fname, 128000, 64000 );
			}
		}

		/// <summary>
		/// ファイルサイズが上限を超えたら末尾だけ残して縮める
		/// </summary>
		/// <param name="fname">ファイル名</param>
		/// <param name="maxsize">上限サイズ</param>
		/// <param name="shrimpsize">縮めた後のサイズ</param>
		public static void CheckTextFileSize( string fname, int maxsize, int shrimpsize ) {
			if( !File.Exists( fname ) ) return;

			FileStream fs = null;
			StreamReader reader = null;
			string text = null;
			bool isShrink = false;
			try {
				fs = new FileStream( fname, FileMode.Open );
				long len = fs.Length;
				// Files below maxsize are left untouched, so a file of exactly maxsize bytes is
				// shrunk.
				if( len < maxsize ) {
					isShrink = false;
					fs.Close();
					fs = null;
				} else {
					reader = new StreamReader( fs, Encoding.GetEncoding( SaveLogEncode ) );
					// For example, len 130000 and shrimpsize 64000 start reading at byte 66000.
					// pos is clamped to 0 when shrimpsize exceeds the length. The seek comes
					// before any read, so the reader has buffered nothing yet.
					long pos = len - shrimpsize;
					if( pos < 0 ) pos = 0;
					fs.Seek( pos, SeekOrigin.Begin );
					text = reader.ReadToEnd();
					// The seek can land mid-line, so everything up to and including the first
					// newline is dropped. If there is no newline, the whole tail is kept.
					int idx = text.IndexOf( Environment.NewLine );
					if( idx >= 0 ) {
						text = text.Substring( idx + Environment.NewLine.Length );
					}
					isShrink = true;
				}
			} catch( Exception ) {
			} finally {
				if( reader != null ) {
					reader.Close();
					reader = null;
				}
				if( fs != null ) {
					fs.Close();
					fs = null;
				}
			}

			// The rewrite happens only after the finally block has closed the read streams, so the
			// writer can open the file.
			if( isShrink ) {
				StreamWriter writer = null;
				try {
					if( text != null ) {
						writer = new StreamWriter( fname, false, Encoding.GetEncoding( SaveLogEncode ) );
						writer.Write( text );
						writer.Close();
					}
				} catch( Exception ) {
				} finally {
					if( writer != null ) {
						writer.Close();
						writer = null;
					}
				}
			}
		}
	}
}
