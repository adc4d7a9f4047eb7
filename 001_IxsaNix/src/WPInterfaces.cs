/*
 * Interfaces for getting bitmaps one after another, checking file extensions and walking an
 * indexed list of image or movie files.
 */
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace IxsaNix 
{
	/// <summary>
	/// BeginInEffecter and EndInEffecter bracket calls to GetBmpInEffecter, which takes an offset.
	/// </summary>
	public interface IWPBmpGetter
	{
		Bitmap GetNextBmp();
		void IncCurrentBmpUsed();
		void BeginInEffecter();
		Bitmap GetBmpInEffecter(int offset);
		void EndInEffecter();
	}
	public interface IWPFileExtChecker
	{
		int CheckExtType(string ext);
	}
	public interface IWPFileLister
	{
		int NumFiles();
		Bitmap GetBitmap(WPListIndexState index);
		WPListIndexState CurGetIndex();
		void CurSetIndex( WPListIndexState index);
		void CloseMovie();
	}
}
