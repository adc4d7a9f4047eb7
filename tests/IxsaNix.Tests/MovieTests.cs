/*
 * Tests frame extraction from movies, and the wallpaper change built on it, using short videos
 * made on the fly by the ffmpeg command line, which must be on PATH. Each instance gets its own
 * temp folder, created in the constructor and deleted with its contents in Dispose, which xUnit
 * calls after each test. Videos use ffmpeg's testsrc at 10 fps for 2 s in lossless ffv1, so a
 * decoded frame can be compared pixel for pixel with a PNG of the same testsrc frame.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 動画の１シーン (MovieBmpDexter と DexterLib の代役、ffmpeg で作った動画)
    /// </summary>
    public class MovieTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test instance a folder of its own, so runs do not share files.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "ixsanix-movie-" + Guid.NewGuid().ToString("N"));

        public MovieTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        [Fact]
        public void GetBmp_GivesFrameOfVideoSizeAndContentAtAskedTime()
        {
            string avi = MakeVideo("test.avi", 150, 100);
            using (MovieBmpDexter dexter = new MovieBmpDexter())
            {
                Assert.True(dexter.OpenFile(avi) > 0);
                // Precision 1 rounds both values to one decimal place before comparing, which
                // allows small rounding in the reported duration.
                Assert.Equal(2.0, dexter.Duration(), 1);
                // 1.55秒に表示されているのは 1.5秒からの15番目のフレーム
                using (Bitmap bmp = dexter.GetBmp(1.55))
                {
                    Assert.Equal(new Size(150, 100), bmp.Size);
                    // At 10 fps, frame n covers n/10 to (n+1)/10 s, so 1.55 s falls in frame 15,
                    // which covers 1.5 to 1.6 s.
                    AssertSamePixels(TestsrcFrame(150, 100, 15), bmp);
                }
                // 位置が長さちょうど(WPFileLister が末尾で切った位置)なら最後のフレーム
                using (Bitmap bmp = dexter.GetBmp(dexter.Duration()))
                {
                    // 2.0 s is the end of frame 19 (1.9 to 2.0 s), and the expected picture is
                    // that last frame.
                    AssertSamePixels(TestsrcFrame(150, 100, 19), bmp);
                }
            }
        }

        [Fact]
        public void OpenFile_MissingOrNotVideo_GivesZeroOrLess_AndVideosOpenOneAfterAnother()
        {
            string wav = Path.Combine(mDir, "sound.wav");
            // A 1 s sine tone in a wav file gives a real media file with no video stream.
            Ffmpeg("-f lavfi -i sine=duration=1 \"" + wav + "\"");
            string avi1 = MakeVideo("one.avi", 150, 100);
            string avi2 = MakeVideo("two.avi", 64, 48);
            using (MovieBmpDexter dexter = new MovieBmpDexter())
            {
                Assert.True(dexter.OpenFile(Path.Combine(mDir, "missing.avi")) <= 0);
                Assert.True(dexter.OpenFile(wav) <= 0);
                Assert.False(dexter.IsOpen());

                Assert.True(dexter.OpenFile(avi1) > 0);
                // Opening a second file without closing the first replaces it, so the name and the
                // 64x48 size come from two.avi.
                Assert.True(dexter.OpenFile(avi2) > 0);
                Assert.Equal(avi2, dexter.GetFileName());
                Assert.Equal(new Size(64, 48), dexter.PixelSize());
            }
        }

        [Fact]
        public void GroupHoldingVideo_ChangesWallpaperToFrameAtKeptPosition()
        {
            // 最初の1秒が赤、次の1秒が青の動画
            string avi = Path.Combine(mDir, "redblue.avi");
            // Joins two 1 s solid-colour inputs into one 2 s video: frames 0 to 9 are red and
            // frames 10 to 19 are blue.
            Ffmpeg("-f lavfi -i \"color=red:s=160x120:r=10:d=1\" -f lavfi -i \"color=blue:s=160x120:r=10:d=1\" -filter_complex concat=n=2 -c:v ffv1 \"" + avi + "\"");
            // Reading the field runs FormHarness's static constructor, which sets XDG_DATA_HOME
            // before any settings path is used.
            string unused = FormHarness.DataHome; // 設定フォルダをテスト用にする
            WPFileNameExt.SetupExtensions();
            WPFileNameExt.AfterLoadDefaultExts();
            // The movie option is turned on after the extension tables are set up, before the list
            // and lister are built.
            WPFileNameExt.UseMovie = true;
            WPFileNameExt ext = new WPFileNameExt();
            WPGroups.WPList list = new WPGroups.WPList("movie");
            list.Add(avi);
            list.Cache_Setup(ext, 5);
            WPFileLister lister = new WPFileLister();
            lister.SetWPList(list, ext);
            WallParams prms = ChangeWallPaperTests.MakeParams("viewcenter");

            // The test only requires a nonzero result here; the saved index and the written bitmap
            // are checked next.
            Assert.NotEqual(0, new ChangeWallPaper().ShowWallPaperMulti(lister, prms));

            // The position in the movie is chosen by the code, so the test accepts any SubPos from
            // 0 to 2 and picks the expected colour from it.
            WPListIndexState index = list.SavedCurIndexState;
            Assert.Equal(WPFileExtType.typeMovie, index.FileExtType);
            Assert.Equal(WPListIndexState.SubPosState_DirectPos, index.SubPosState);
            Assert.Equal(2.0, index.SubPosDuration, 1);
            Assert.InRange(index.SubPos, 0.0, 2.0);
            using (Bitmap wp = new Bitmap(Program.GetBmpTmpPathName()))
            {
                Color c = wp.GetPixel(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2);
                Color expected = index.SubPos < 1.0 ? Color.Red : Color.Blue;
                // The sum of absolute channel differences must stay under 16 to allow for colour
                // conversion; for example, red read back as (250,3,2) differs by 10.
                Assert.True(Math.Abs(c.R - expected.R) + Math.Abs(c.G - expected.G) + Math.Abs(c.B - expected.B) < 16,
                    "at " + index.SubPos + ": " + c);
            }
        }

        /// <summary>
        /// lavfi testsrc の 10fps 2秒の動画を可逆(ffv1)で作る
        /// </summary>
        private string MakeVideo(string name, int w, int h)
        {
            string path = Path.Combine(mDir, name);
            Ffmpeg("-f lavfi -i testsrc=size=" + w + "x" + h + ":rate=10:duration=2 -c:v ffv1 \"" + path + "\"");
            return path;
        }

        /// <summary>
        /// testsrc の n 番目のフレームを直接作る(動画を通さない正解)
        /// </summary>
        private Bitmap TestsrcFrame(int w, int h, int n)
        {
            string path = Path.Combine(mDir, "frame" + n + ".png");
            // trim=start_frame=n drops the first n frames and -frames:v 1 writes the next one, so
            // the PNG is frame n taken straight from the generator.
            Ffmpeg("-f lavfi -i testsrc=size=" + w + "x" + h + ":rate=10:duration=2 -vf trim=start_frame=" + n + " -frames:v 1 \"" + path + "\"");
            return new Bitmap(path);
        }

        private static void AssertSamePixels(Bitmap expected, Bitmap actual)
        {
            Assert.Equal(expected.Size, actual.Size);
            int diff = 0;
            for (int y = 0; y < expected.Height; y++)
            {
                for (int x = 0; x < expected.Width; x++)
                {
                    // An exact ARGB match is expected since ffv1 is lossless; mismatches are
                    // counted so the assertion reports the total.
                    if (expected.GetPixel(x, y).ToArgb() != actual.GetPixel(x, y).ToArgb())
                    {
                        diff++;
                    }
                }
            }
            Assert.Equal(0, diff);
        }

        internal static void Ffmpeg(string args)
        {
            // -v error limits stderr to real errors, -nostdin keeps ffmpeg from reading input, and
            // -y overwrites existing output.
            ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", "-v error -nostdin -y " + args);
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                // stderr is read to the end before WaitForExit, so a full pipe cannot block
                // ffmpeg.
                string err = p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, "ffmpeg " + args + ": " + err);
            }
        }
    }
}
