// IWshRuntimeLibrary の代役: Windows Script Host のオブジェクトモデル (wshom.ocx) の WshShell / IWshShortcut の代わり。
// Form1.Groups.cs が使うものだけを持ち、Save はショートカットを .lnk バイナリではなく読める "名前=値" の UTF-8 テキストで指定パスに書く。
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// ショートカットの設定と保存
	/// </summary>
	public interface IWshShortcut
	{
		/// <summary>
		/// リンク先
		/// </summary>
		string TargetPath { get; set; }

		/// <summary>
		/// 作業フォルダ
		/// </summary>
		string WorkingDirectory { get; set; }

		/// <summary>
		/// ウィンドウの表示方法 (1:通常, 3:最大化, 7:最小化)
		/// </summary>
		int WindowStyle { get; set; }

		/// <summary>
		/// コメント
		/// </summary>
		string Description { get; set; }

		/// <summary>
		/// アイコンの場所 ("ファイル,番号")
		/// </summary>
		string IconLocation { get; set; }

		/// <summary>
		/// ショートカットファイルを書き込む
		/// </summary>
		void Save();
	}

	/// <summary>
	/// WshShell の代役
	/// </summary>
	public class WshShellClass
	{
		/// <summary>
		/// ショートカットオブジェクトを作る(ファイルは Save で書き込まれる)
		/// </summary>
		/// <param name="PathLink">ショートカットファイルのパス</param>
		/// <returns>IWshShortcut</returns>
		public object CreateShortcut(string PathLink)
		{
			// Any path is accepted here. The Windows Script Host CreateShortcut fails unless the
			// path ends in .lnk or .url.
			return new WshShortcut(PathLink);
		}
	}

	/// <summary>
	/// ショートカット、Save で "[Shortcut]" に続く "名前=値" の行を書く
	/// </summary>
	class WshShortcut : IWshShortcut
	{
		private string mFullName;

		public WshShortcut(string path)
		{
			mFullName = path;
			TargetPath = "";
			WorkingDirectory = "";
			WindowStyle = 1;
			Description = "";
			IconLocation = ",0";
		}

		public string TargetPath { get; set; }
		public string WorkingDirectory { get; set; }
		public int WindowStyle { get; set; }
		public string Description { get; set; }
		public string IconLocation { get; set; }

		public void Save()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[Shortcut]\n");
			sb.Append("TargetPath=" + OneLine(TargetPath) + "\n");
			sb.Append("WorkingDirectory=" + OneLine(WorkingDirectory) + "\n");
			sb.Append("WindowStyle=" + WindowStyle + "\n");
			sb.Append("Description=" + OneLine(Description) + "\n");
			sb.Append("IconLocation=" + OneLine(IconLocation) + "\n");
			File.WriteAllText(mFullName, sb.ToString(), new UTF8Encoding(false));
		}

		private static string OneLine(string s)
		{
			return (s ?? "").Replace("\r", " ").Replace("\n", " ");
		}
	}
}
