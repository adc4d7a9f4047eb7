// TEMPORARY COMPILE SKELETON - each type here is replaced by its real implementation; delete entries as they land.
using System;
using System.Drawing;
using System.Windows.Forms;
using IxsaNix.Character;
namespace IxsaNix
{
    internal class ChangeWallPaper
    {
        public enum WallpaperLocation { Center, Tile, Stretch, Fill }
        public static readonly object syncChgWP = new object();
        public int ShowWallPaperMulti(IWPFileLister wplister, WallParams prms) { throw new NotImplementedException(); }
        public static int SetWallpaper(string fname, WallpaperLocation loc, int a, int b) { throw new NotImplementedException(); }
        public static int NumScreens() { throw new NotImplementedException(); }
        public static PictChMedia.PictWpScreenList GetPictWpScreenList() { throw new NotImplementedException(); }
        public static ListOfOneScreenPictChMap GetListOfScreenPictChMap() { throw new NotImplementedException(); }
    }
    public class TextInputForm : Form { public void SetToCenterPosition(Form f, Control c) { } public string Desc; public string InputText; }
    public class LogTextForm : Form { public void SetText(string s) { } }
    public class HolidayDlg : Form { public bool IsUseFile; public string CurrentHolydayFile; public bool ExistLocalUserHolydayFile; public bool AlreadyExistHolydayFile; public string ResultHolydayFile; }
    public class SavePathDlg : Form { public string UserDefinePath; public bool UseUserDefinePath; }
    public class AboutDlg : Form { public string MessageText; public string UserConfigPath; }
    public class SelFileExtsAdd : Form { public string ExtName; public string Desc; }
    internal class PictFileListMovieCtrl : UserControl { public void SetIMovie(MovieBmpDexter m) { } public void CloseMovie() { } public void Close() { } public void panelInvalidate() { } public Bitmap GetBitmap() { return null; } }
}
namespace DexterLib
{
    public struct _AMMediaType { public Guid majortype; public IntPtr pbFormat; }
    public interface IMediaDet { string Filename { get; set; } int OutputStreams { get; } int CurrentStream { get; set; } _AMMediaType StreamMediaType { get; } double StreamLength { get; } double FrameRate { get; } void GetBitmapBits(double t, ref int size, ref byte buf, int w, int h); }
    public class MediaDetClass : IMediaDet { public string Filename { get; set; } public int OutputStreams { get; } public int CurrentStream { get; set; } public _AMMediaType StreamMediaType { get; } public double StreamLength { get; } public double FrameRate { get; } public void GetBitmapBits(double t, ref int size, ref byte buf, int w, int h) { } }
}
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut { string TargetPath { get; set; } string WorkingDirectory { get; set; } int WindowStyle { get; set; } string Description { get; set; } string IconLocation { get; set; } void Save(); }
    public class WshShellClass { public object CreateShortcut(string p) { return null; } }
}
