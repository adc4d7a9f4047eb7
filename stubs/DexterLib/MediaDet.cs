// DexterLib の代役: DirectShow 編集サービス (qedit.dll) の MediaDet COM ライブラリ (DexterLib 相互運用) の代わり。
// MovieBmpDexter.cs が使うものだけを持ち、動画の調査は ffprobe、フレームの取り出しは ffmpeg (Debian の ffmpeg パッケージ) に任せる。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DexterLib
{
	/// <summary>
	/// ストリームのメディアタイプ (AM_MEDIA_TYPE)
	/// </summary>
	public struct _AMMediaType
	{
		/// <summary>
		/// メジャータイプ (MEDIATYPE_Video など)
		/// </summary>
		public Guid majortype;

		/// <summary>
		/// フォーマットブロック (ビデオなら VIDEOINFOHEADER) へのポインタ、MediaDetClass が持つ
		/// </summary>
		public IntPtr pbFormat;
	}

	/// <summary>
	/// メディアファイルの情報とフレームを取り出す
	/// </summary>
	public interface IMediaDet
	{
		/// <summary>
		/// 調べるファイル名、設定で開く
		/// </summary>
		string Filename { get; set; }

		/// <summary>
		/// ストリーム数
		/// </summary>
		int OutputStreams { get; }

		/// <summary>
		/// 対象のストリーム番号
		/// </summary>
		int CurrentStream { get; set; }

		/// <summary>
		/// 対象ストリームのメディアタイプ
		/// </summary>
		_AMMediaType StreamMediaType { get; }

		/// <summary>
		/// 対象ストリームの長さ(秒)
		/// </summary>
		double StreamLength { get; }

		/// <summary>
		/// 対象ストリームのフレームレート
		/// </summary>
		double FrameRate { get; }

		/// <summary>
		/// 指定時間のフレームを BITMAPINFOHEADER とボトムアップの BGR24 ビット列で buffer に書き込む
		/// </summary>
		void GetBitmapBits(double streamTime, ref int pBufferSize, ref byte pBuffer, int width, int height);
	}

	/// <summary>
	/// MediaDet の代役 (ffprobe / ffmpeg を呼び出す)、フォーマットブロックを持つので Dispose で解放する
	/// </summary>
	public class MediaDetClass : IMediaDet, IDisposable
	{
		/// <summary>
		/// MEDIATYPE_Video
		/// </summary>
		static readonly Guid MEDIATYPE_Video = new Guid("73646976-0000-0010-8000-00AA00389B71");

		/// <summary>
		/// MEDIATYPE_Audio
		/// </summary>
		static readonly Guid MEDIATYPE_Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");

		/// <summary>
		/// VIDEOINFOHEADER の大きさ (RECT*2, DWORD*2, REFERENCE_TIME, BITMAPINFOHEADER)
		/// </summary>
		const int VideoInfoHeaderSize = 88;

		/// <summary>
		/// ffprobe で調べたストリーム
		/// </summary>
		class StreamInfo
		{
			public string CodecType;
			public int Width;
			public int Height;
			public double FrameRate;
			public double Length;
			public IntPtr Format = IntPtr.Zero;
		}

		private string mFilename;
		private List<StreamInfo> mStreams = new List<StreamInfo>();
		private int mCurrentStream;

		/// <summary>
		/// ファイル名、設定時に ffprobe でストリームを調べる(読めなければ例外)
		/// </summary>
		public string Filename
		{
			get { return mFilename; }
			set
			{
				FreeStreams();
				mFilename = null;
				mCurrentStream = 0;
				mStreams = Probe(value);
				mFilename = value;
			}
		}

		public int OutputStreams
		{
			get { return mStreams.Count; }
		}

		public int CurrentStream
		{
			get { return mCurrentStream; }
			set
			{
				if (value < 0 || value >= mStreams.Count) throw new ArgumentOutOfRangeException("CurrentStream");
				mCurrentStream = value;
			}
		}

		public _AMMediaType StreamMediaType
		{
			get
			{
				StreamInfo s = Current();
				_AMMediaType mt = new _AMMediaType();
				if (s.CodecType == "video")
				{
					mt.majortype = MEDIATYPE_Video;
					if (s.Format == IntPtr.Zero)
					{
						// This format block stays owned by the stub and is freed by Dispose, the
						// finalizer or the next Filename set. In DirectShow, by contrast, the
						// caller frees the media type it receives.
						s.Format = Marshal.AllocHGlobal(VideoInfoHeaderSize);
						byte[] vih = new byte[VideoInfoHeaderSize];
						BitConverter.GetBytes((long)(s.FrameRate > 0 ? 10000000.0 / s.FrameRate : 0)).CopyTo(vih, 40);
						BitConverter.GetBytes(40).CopyTo(vih, 48);		// biSize
						BitConverter.GetBytes(s.Width).CopyTo(vih, 52);
						BitConverter.GetBytes(s.Height).CopyTo(vih, 56);
						BitConverter.GetBytes((short)1).CopyTo(vih, 60);	// biPlanes
						BitConverter.GetBytes((short)24).CopyTo(vih, 62);	// biBitCount
						Marshal.Copy(vih, 0, s.Format, VideoInfoHeaderSize);
					}
					mt.pbFormat = s.Format;
				}
				else if (s.CodecType == "audio")
				{
					// Audio streams get only the major type here and pbFormat stays zero.
					// DirectShow's MediaDet also fills a format block for audio streams.
					mt.majortype = MEDIATYPE_Audio;
				}
				return mt;
			}
		}

		public double StreamLength
		{
			get { return Current().Length; }
		}

		public double FrameRate
		{
			get { return Current().FrameRate; }
		}

		/// <summary>
		/// 指定時間のフレームを ffmpeg で取り出し、BMP ファイルヘッダの後ろ(BITMAPINFOHEADER とビット列)を buffer に書き込む
		/// </summary>
		/// <param name="streamTime">時間(秒)、末尾を越える時は最後のフレーム</param>
		/// <param name="pBufferSize">buffer の大きさ、書き込んだ大きさが返る</param>
		/// <param name="pBuffer">書き込み先の先頭</param>
		/// <param name="width">幅</param>
		/// <param name="height">高さ</param>
		public unsafe void GetBitmapBits(double streamTime, ref int pBufferSize, ref byte pBuffer, int width, int height)
		{
			StreamInfo s = Current();
			// ffmpeg は末尾ちょうどの時間ではフレームを返さないので、最後のフレームの時間までにする
			double last = s.Length - (s.FrameRate > 0 ? 1.0 / s.FrameRate : 0.0);
			double tm = Math.Max(0.0, Math.Min(streamTime, last));
			// ffmpeg は指定時間以降の最初のフレームを返すので、その時間に表示中のフレームの開始時間(の少し前)にする
			if (s.FrameRate > 0)
			{
				tm = Math.Max(0.0, Math.Floor(tm * s.FrameRate + 1e-6) / s.FrameRate - 0.0005);
			}
			byte[] bmp = GrabBmp(tm, width, height);
			if (bmp.Length == 0 && tm > 0.0)
			{
				bmp = GrabBmp(Math.Max(0.0, tm - 1.0), width, height);
			}
			if (bmp.Length <= 14) throw new IOException("ffmpeg: no frame at " + tm + " in " + mFilename);

			int len = Math.Min(pBufferSize, bmp.Length - 14);
			fixed (byte* dst = &pBuffer)
			{
				Marshal.Copy(bmp, 14, (IntPtr)dst, len);
			}
			pBufferSize = len;
		}

		/// <summary>
		/// フォーマットブロックを解放する
		/// </summary>
		public void Dispose()
		{
			FreeStreams();
			GC.SuppressFinalize(this);
		}

		~MediaDetClass()
		{
			FreeStreams();
		}

		private StreamInfo Current()
		{
			if (mFilename == null) throw new InvalidOperationException("Filename is not set");
			return mStreams[mCurrentStream];
		}

		private void FreeStreams()
		{
			foreach (StreamInfo s in mStreams)
			{
				if (s.Format != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(s.Format);
					s.Format = IntPtr.Zero;
				}
			}
		}

		/// <summary>
		/// ffprobe でファイルのストリームを調べる
		/// </summary>
		private static List<StreamInfo> Probe(string fname)
		{
			string outText = Encoding.UTF8.GetString(Run("ffprobe",
				"-v error -show_entries stream=codec_type,width,height,avg_frame_rate,r_frame_rate,duration:format=duration "
				+ "-of default " + Quote("file:" + fname)));

			List<StreamInfo> streams = new List<StreamInfo>();
			StreamInfo cur = null;
			double formatLength = 0.0;
			bool inFormat = false;
			foreach (string line in outText.Split('\n'))
			{
				string l = line.Trim();
				if (l == "[STREAM]") { cur = new StreamInfo(); streams.Add(cur); continue; }
				if (l == "[FORMAT]") { inFormat = true; continue; }
				if (l.StartsWith("[/")) { cur = null; inFormat = false; continue; }
				int eq = l.IndexOf('=');
				if (eq < 0) continue;
				string key = l.Substring(0, eq);
				string val = l.Substring(eq + 1);
				if (inFormat)
				{
					if (key == "duration") formatLength = ParseDouble(val);
					continue;
				}
				if (cur == null) continue;
				switch (key)
				{
					case "codec_type": cur.CodecType = val; break;
					case "width": cur.Width = (int)ParseDouble(val); break;
					case "height": cur.Height = (int)ParseDouble(val); break;
					case "duration": cur.Length = ParseDouble(val); break;
					case "avg_frame_rate": if (ParseRate(val) > 0) cur.FrameRate = ParseRate(val); break;
					case "r_frame_rate": if (cur.FrameRate <= 0) cur.FrameRate = ParseRate(val); break;
				}
			}
			foreach (StreamInfo s in streams)
			{
				if (s.Length <= 0) s.Length = formatLength; // ストリームに長さが無い形式(mkv など)
			}
			return streams;
		}

		/// <summary>
		/// ffmpeg で指定時間の1フレームを BMP (BGR24) で取り出す、フレームが無ければ空
		/// </summary>
		private byte[] GrabBmp(double tm, int width, int height)
		{
			return Run("ffmpeg", "-v error -nostdin -noautorotate -ss " + tm.ToString("0.######", CultureInfo.InvariantCulture)
				+ " -i " + Quote("file:" + mFilename) + " -map 0:" + mCurrentStream
				+ " -frames:v 1 -vf scale=" + width + ":" + height
				+ " -f image2pipe -c:v bmp -pix_fmt bgr24 -");
		}

		/// <summary>
		/// ツールを実行して標準出力を返す、失敗すれば例外
		/// </summary>
		private static byte[] Run(string tool, string args)
		{
			ProcessStartInfo psi = new ProcessStartInfo(tool, args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.CreateNoWindow = true;
			using (Process p = Process.Start(psi))
			{
				StringBuilder err = new StringBuilder();
				p.ErrorDataReceived += (o, e) => { if (e.Data != null) lock (err) err.AppendLine(e.Data); };
				p.BeginErrorReadLine();
				MemoryStream ms = new MemoryStream();
				p.StandardOutput.BaseStream.CopyTo(ms);
				p.WaitForExit();
				if (p.ExitCode != 0)
				{
					string msg;
					lock (err) msg = err.ToString().Trim();
					throw new IOException(tool + ": " + msg);
				}
				return ms.ToArray();
			}
		}

		private static string Quote(string s)
		{
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		private static double ParseDouble(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
		}

		private static double ParseRate(string s)
		{
			int slash = s.IndexOf('/');
			if (slash < 0) return ParseDouble(s);
			double den = ParseDouble(s.Substring(slash + 1));
			return den > 0 ? ParseDouble(s.Substring(0, slash)) / den : 0.0;
		}
	}
}
