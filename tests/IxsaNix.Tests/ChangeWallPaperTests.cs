using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using IxsaNix.Character;
using Microsoft.Win32;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 壁紙変更(ChangeWallPaper)：描画、保存、デスクトップへの受け渡し、スクリーンセーバー用キャラクタ
    /// </summary>
    public class ChangeWallPaperTests
    {
        /// <summary>
        /// The three colours are far apart, so the centre pixel shows which picture was drawn.
        /// </summary>
        static readonly Color[] PictColors = { Color.FromArgb(220, 30, 30), Color.FromArgb(30, 200, 40), Color.FromArgb(40, 60, 230) };

        /// <summary>
        /// 色違いの画像のグループを作り、Form1.DoChangeWP と同じく WPFileLister を用意する
        /// </summary>
        static WPFileLister MakeLister(out WPGroups.WPList list, int num = 3)
        {
            // A new folder per call keeps tests from sharing or overwriting each other's pictures.
            string dir = Path.Combine(FormHarness.DataHome, "pict-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            WPFileNameExt.SetupExtensions();
            WPFileNameExt.AfterLoadDefaultExts();
            WPFileNameExt ext = new WPFileNameExt();
            list = new WPGroups.WPList("test");
            for (int i = 0; i < num; i++)
            {
                string fname = Path.Combine(dir, "p" + i + ".png");
                using (Bitmap b = new Bitmap(320, 240))
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        g.Clear(i < PictColors.Length ? PictColors[i] : Color.FromArgb(i * 5 % 256, 255 - i * 5 % 256, 128));
                    }
                    b.Save(fname, ImageFormat.Png);
                }
                list.Add(fname);
            }
            list.Cache_Setup(ext, 5);
            WPFileLister lister = new WPFileLister();
            lister.SetWPList(list, ext);
            return lister;
        }

        /// <summary>
        /// 表示方法 only だけを有効にした設定(背景黒、重ね色なし、カレンダーなし)
        /// </summary>
        internal static WallParams MakeParams(params string[] only)
        {
            WallParams prms = new WallParams();
            prms.SetupViewParams();
            prms.SetupHolys();
            // A fixed date keeps calendar and holiday output independent of the day the test runs.
            prms.SetNowDateTime(new DateTime(2025, 5, 5));
            foreach (string name in new[] { "viewcenter", "viewtile", "viewfilm", "viewroundFade", "v2photo", "v2film", "v2roundFade",
                "veffsharp", "veffsmooth", "veffemboss", "veffgray", "veffsepia", "vallrandom" })
            {
                // Every run name is set explicitly, so only the listed ones are enabled whatever
                // SetupViewParams enables by default.
                prms.ViewParams.setEnableFlgOfRun(name, Array.IndexOf(only, name) >= 0);
            }
            prms.WP_BGColorType = 1;
            prms.WP_BGColor = Color.Black;
            prms.LastAlphaColorFlg = false;
            prms.ShowCalenderFlg = false;
            prms.SelwpOrder = (int)WallParams.SelwpOrderType.Order_Increment;
            return prms;
        }

        static Bitmap LoadWallpaper()
        {
            // The copy lets the using release the file, so the next change can overwrite it.
            using (Bitmap b = new Bitmap(Program.GetBmpTmpPathName()))
            {
                return new Bitmap(b);
            }
        }

        static bool Near(Color c, Color d, int tol = 6)
        {
            return Math.Abs(c.R - d.R) <= tol && Math.Abs(c.G - d.G) <= tol && Math.Abs(c.B - d.B) <= tol;
        }

        static int CountNear(Bitmap b, Color col, Rectangle rect)
        {
            int n = 0;
            // Only every second pixel in each direction is sampled, so counts are about a quarter
            // of the matching pixels.
            for (int y = rect.Top; y < rect.Bottom; y += 2)
            {
                for (int x = rect.Left; x < rect.Right; x += 2)
                {
                    if (Near(b.GetPixel(x, y), col, 2))
                    {
                        n++;
                    }
                }
            }
            return n;
        }

        [Fact]
        public void ChangeNow_DrawsNextPicture_SavesIndex_HandsFileToDesktop_PublishesCharacters()
        {
            WPGroups.WPList list;
            WPFileLister lister = MakeLister(out list);
            WallParams prms = MakeParams("viewcenter");
            Point center = new Point(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2);

            // The saved index starts at 0 and the order is increment, so the first change shows
            // picture 1 and the second shows picture 2.
            for (int n = 1; n <= 2; n++)
            {
                Assert.NotEqual(0, new ChangeWallPaper().ShowWallPaperMulti(lister, prms));
                using (Bitmap wp = LoadWallpaper())
                {
                    Assert.True(Near(wp.GetPixel(center.X, center.Y), PictColors[n]), "picture " + n + " at the centre");
                }
                Assert.Equal(n, list.SavedCurIndexState.Index);
            }

            string recorded = File.ReadAllText(Path.Combine(Program.GetConfigBasePath(), "desktop_wallpaper.txt")).Trim();
            Assert.Equal(Program.GetBmpTmpPathName(), recorded);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop"))
            {
                Assert.Equal("1", key.GetValue("TileWallpaper"));
            }

            ListOfOneScreenPictChMap chmaps = ChangeWallPaper.GetListOfScreenPictChMap();
            Assert.Equal(Screen.AllScreens.Length, chmaps.Screens.Count);
            for (int i = 0; i < Screen.AllScreens.Length; i++)
            {
                Assert.Equal(Screen.AllScreens[i].Bounds, chmaps.Screens[i].Screen.ScreenInfo.Bounds);
                Assert.Equal(1, chmaps.Screens[i].FirstList.SetupFirst(chmaps.Screens[i].Env));
            }
            Assert.Equal("viewcenter", ChangeWallPaper.GetPictWpScreenList().ScreenList[0].DataList[0].EffectName);
        }

        [Theory]
        [InlineData("viewcenter")]
        [InlineData("viewtile")]
        [InlineData("viewfilm")]
        [InlineData("viewroundFade")]
        [InlineData("v2photo")]
        [InlineData("v2film")]
        [InlineData("v2roundFade")]
        public void EachDisplayMethod_DrawsThePictureAndRecordsIt(string name)
        {
            WPGroups.WPList list;
            WPFileLister lister = MakeLister(out list);
            WallParams prms = MakeParams(name);

            new ChangeWallPaper().ShowWallPaperMulti(lister, prms);

            using (Bitmap wp = LoadWallpaper())
            {
                // Picture 1 is expected because one increment step from index 0 is taken.
                Assert.True(CountNear(wp, PictColors[1], new Rectangle(0, 0, wp.Width, wp.Height)) > 500);
            }
            PictChMedia.PictWpData data = ChangeWallPaper.GetPictWpScreenList().ScreenList[0].DataList[0];
            Assert.Equal(name, data.EffectName);
            Assert.True(data.LayerCount() > 0 && data.GetPict(0, 0) != null);
            // 画面の一覧は XML に保存できる
            string xml = Path.Combine(FormHarness.DataHome, name + ".xml");
            Assert.Equal(0, PictChMedia.SavePictWpScreenList(ChangeWallPaper.GetPictWpScreenList(), xml));
            Assert.Contains(name, File.ReadAllText(xml));
        }

        [Fact]
        public void GrayEffectOn_WallpaperIsGray()
        {
            WPGroups.WPList list;
            WPFileLister lister = MakeLister(out list);
            WallParams prms = MakeParams("viewcenter", "veffgray");

            new ChangeWallPaper().ShowWallPaperMulti(lister, prms);

            using (Bitmap wp = LoadWallpaper())
            {
                Color c = wp.GetPixel(wp.Width / 2, wp.Height / 2);
                // R == G == B shows the gray effect ran, and R > 60 rules out the black
                // background.
                Assert.True(c.R == c.G && c.G == c.B && c.R > 60, c.ToString());
            }
            // The effect is recorded after the display method, as the second entry.
            Assert.Equal("veffgray", ChangeWallPaper.GetPictWpScreenList().ScreenList[0].DataList[1].EffectName);
        }

        [Fact]
        public void RoundFadeIntoAnEmptyRectangle_DrawsNothing()
        {
            using (Bitmap img = new Bitmap(40, 30))
            using (Bitmap dst = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(dst))
            {
                // An empty destination must neither throw nor draw, so the pixel keeps a new
                // Bitmap's initial value.
                DrawWallPaperF1.drawImageRoundFade(g, Rectangle.Empty, img, 0, 0, 1.0f, 0, null);
                Assert.Equal(0, dst.GetPixel(50, 50).ToArgb());
            }
        }

        [Fact]
        public void CalendarOn_DrawnAtItsCornerWithHolidaysColoured()
        {
            WallParams prms = MakeParams();
            prms.ShowCalenderFlg = true;
            prms.ColorHolyday = Color.FromArgb(255, 0, 0);

            // グループが空(Form1 がカレンダーだけで変更する場合)
            new ChangeWallPaper().ShowWallPaperMulti(new WPFileLister(), prms);

            using (Bitmap wp = LoadWallpaper())
            {
                // The holiday colour is expected in the top-right region and nowhere in the left
                // half.
                Rectangle right = new Rectangle(wp.Width * 3 / 4, 0, wp.Width / 4, wp.Height / 3);
                Rectangle left = new Rectangle(0, 0, wp.Width / 2, wp.Height);
                Assert.True(CountNear(wp, prms.ColorHolyday, right) > 20);
                Assert.Equal(0, CountNear(wp, prms.ColorHolyday, left));
            }
        }

        /// <summary>
        /// The rectangle's corner is taken inside the area, then moved back by the calendar size
        /// where needed. For example, LT gives (100+16, 100+32) = (116,132). RT gives 116+64-16 =
        /// 164, and LB gives 132+64-24 = 172.
        /// </summary>
        [Theory]
        [InlineData(SelRectParam.PosCode.Code_LT, 116, 132)]
        [InlineData(SelRectParam.PosCode.Code_RT, 164, 132)]
        [InlineData(SelRectParam.PosCode.Code_LB, 116, 172)]
        [InlineData(SelRectParam.PosCode.Code_RB, 164, 172)]
        public void CalendarPosition_AlignsThePosCodeCorner(SelRectParam.PosCode code, int x, int y)
        {
            // 領域(100,100,1024,1024)内の矩形(16,32,64,64)、カレンダー 16x24
            SelRectParam prm = new SelRectParam(16, 32, 64, 64, 1024, 1024, code);
            Rectangle area = new Rectangle(100, 100, 1024, 1024);

            Assert.Equal(new Point(x, y), ChangeWallPaper.CalcCalendarPos(prm, area, new Size(16, 24)));
            // はみ出すなら領域に収める
            Assert.Equal(new Point(100, 100), ChangeWallPaper.CalcCalendarPos(prm, area, new Size(1100, 1100)));
        }

        [Fact]
        public void CalendarRect_IsReadBackUnderACommaDecimalCulture()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so the string round-trip must not depend on the
            // current culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                SelRectParam prm = new SelRectParam(16, 32, 64, 64, 1024, 1024, SelRectParam.PosCode.Code_RB);
                SelRectParam read = new SelRectParam();
                Assert.Equal(0, read.SetValueByString(prm.GetValueString()));
                Assert.Equal(prm.GetShowString(), read.GetShowString());
                // Fields that are not numbers make the parse return -1.
                Assert.Equal(-1, read.SetValueByString("Norm,a,b,c,d,LT"));
            }
            finally
            {
                // The culture is restored in finally so that later tests on this thread are not
                // affected.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OrderSetting_StepsTheIndex()
        {
            // With 3 files, incrementing from 2 wraps to 0.
            WPListIndexState st = new WPListIndexState() { NumFiles = 3, Index = 2 };
            ChangeWallPaper.StepIndex(st, (int)WallParams.SelwpOrderType.Order_Increment, new Random());
            Assert.Equal(0, st.Index);
            // Decrementing from 0 wraps to 2.
            ChangeWallPaper.StepIndex(st, (int)WallParams.SelwpOrderType.Order_Decrement, new Random());
            Assert.Equal(2, st.Index);
            for (int i = 0; i < 20; i++)
            {
                ChangeWallPaper.StepIndex(st, (int)WallParams.SelwpOrderType.Order_Random, new Random(i));
                Assert.InRange(st.Index, 0, 2);
            }
        }

        /// <summary>
        /// 範囲内の乱数を求められるといつも 0 を返す
        /// </summary>
        class AlwaysFirstRandom : Random
        {
            /// <summary>
            /// Random order then always picks file 0, which the test makes unreadable.
            /// </summary>
            public override int Next(int maxValue) { return 0; }
        }

        [Fact]
        public void RandomOrder_AfterAnUnreadableFile_TriesTheNextInListOrder()
        {
            WPGroups.WPList list;
            WPFileLister lister = MakeLister(out list, 2);
            // Overwriting the PNG with text makes loading picture 0 fail.
            File.WriteAllText(list.Cache_GetFileName(0), "not a picture");
            WallParams prms = MakeParams("viewcenter");
            prms.SelwpOrder = (int)WallParams.SelwpOrderType.Order_Random;
            Random rnd = ChangeWallPaper.mRnd;
            // mRnd is static, so it is swapped here and restored in finally for the other tests.
            ChangeWallPaper.mRnd = new AlwaysFirstRandom();
            try
            {
                Assert.NotEqual(0, new ChangeWallPaper().ShowWallPaperMulti(lister, prms));
            }
            finally
            {
                ChangeWallPaper.mRnd = rnd;
            }
            // Index 1 shows that the next file in list order was used after picture 0 failed.
            Assert.Equal(1, list.SavedCurIndexState.Index);
            using (Bitmap wp = LoadWallpaper())
            {
                Assert.True(Near(wp.GetPixel(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2), PictColors[1]));
            }
        }

        [Fact]
        public void RunSelection_PicksEnabledRunsPerGroup()
        {
            WPViewParams vp = MakeParams("viewtile", "v2film", "veffsepia").ViewParams;
            // Each group has exactly one enabled run, so the result does not depend on the seed.
            List<string>[] runs = ChangeWallPaper.SelectRuns(vp, new Random(1));
            Assert.Equal(new[] { "viewtile" }, runs[0]);
            Assert.Equal(new[] { "v2film" }, runs[1]);
            Assert.Equal(new[] { "veffsepia" }, runs[2]);

            // With vallrandom, a group may return several runs, but only enabled ones. The effect
            // group has none enabled, so it stays empty.
            vp = MakeParams("viewcenter", "viewfilm", "v2photo", "vallrandom").ViewParams;
            for (int i = 0; i < 30; i++)
            {
                runs = ChangeWallPaper.SelectRuns(vp, new Random(i));
                Assert.Subset(new HashSet<string> { "viewcenter", "viewfilm" }, new HashSet<string>(runs[0]));
                Assert.Subset(new HashSet<string> { "v2photo" }, new HashSet<string>(runs[1]));
                Assert.Empty(runs[2]);
            }

            // 一覧を作り直しても定義は重ならない
            vp.SetupRuns();
            vp.SetupRuns();
            // Calling SetupRuns twice must not add the definitions twice, so the count stays at
            // the two enabled views.
            Assert.Equal(2, vp.WPCalcEnables().getWeightList(WPViewParams.typeViews).NumList());
        }

        [Fact]
        public void EffectFilters_ChangePixelsAsNamed()
        {
            Func<string, Bitmap> apply = name =>
            {
                // 左半分(100,150,200)、右半分(200,120,40)
                Bitmap b = new Bitmap(8, 4, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(Color.FromArgb(100, 150, 200));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(200, 120, 40)), 4, 0, 4, 4);
                }
                ChangeWallPaper.ApplyEffect(name, new DrawWallTarget() { g_bmp = b, g_bmp_destrect = new Rectangle(0, 0, 8, 4) });
                return b;
            };
            // (1,1) lies in the flat left half.
            Color gray = apply("veffgray").GetPixel(1, 1);
            Assert.True(gray.R == gray.G && gray.G == gray.B);
            Color sepia = apply("veffsepia").GetPixel(1, 1);
            Assert.True(sepia.R > sepia.G && sepia.G > sepia.B);
            // On a flat area, the emboss filter gives mid gray.
            Assert.Equal(Color.FromArgb(128, 128, 128), apply("veffemboss").GetPixel(1, 1));
            // (3,1) is next to the edge at x=4, so smoothing mixes both halves and R ends up
            // strictly between 100 and 200.
            Color smooth = apply("veffsmooth").GetPixel(3, 1);
            Assert.InRange(smooth.R, 101, 199);
            Color sharp = apply("veffsharp").GetPixel(3, 1);
            // Sharpening pushes the dark side of the edge below its own value of 100, while the
            // flat area at (1,1) stays unchanged.
            Assert.True(sharp.R < 100);
            Assert.Equal(Color.FromArgb(100, 150, 200), apply("veffsharp").GetPixel(1, 1));

            // 1 行 3 列の行列: 右隣の画素を写す
            byte[] src = { 10, 20, 30, 255, 40, 50, 60, 255, 70, 80, 90, 255 };
            byte[] resi = new byte[12], resf = new byte[12];
            EffectFilter.EffectFilterNxNi(src, 3, 1, 12, 4, resi, new int[,] { { 0, 0, 1 } }, 1, 0);
            EffectFilter.EffectFilterNxNf(src, 3, 1, 12, 4, resf, new float[,] { { 0, 0, 1 } }, 1, 0);
            // Each pixel takes its right neighbour's value, and the last pixel, which has none,
            // keeps its own value. Alpha stays 255.
            Assert.Equal(new byte[] { 40, 50, 60, 255, 70, 80, 90, 255, 70, 80, 90, 255 }, resi);
            Assert.Equal(resi, resf);
        }

        [Fact]
        public void BitmapLock_IsReleasedOnDisposeAndOnANewBitmap()
        {
            using (Bitmap a = new Bitmap(8, 8))
            using (Bitmap b = new Bitmap(8, 8))
            {
                BitmapLock.LockAndBytes lab = new BitmapLock.LockAndBytes();
                lab.SetBmp(a, new Rectangle(0, 0, 8, 8));
                lab.UseAsBytes();
                lab.SetBmp(b, new Rectangle(0, 0, 8, 8));
                // Locking a GDI+ bitmap that is still locked fails, so this proves that SetBmp(b)
                // unlocked a.
                a.UnlockBits(a.LockBits(new Rectangle(0, 0, 8, 8), ImageLockMode.ReadOnly, a.PixelFormat));
                lab.UseAsBytes();
                lab.Dispose();
                // This likewise proves that Dispose unlocked b.
                b.UnlockBits(b.LockBits(new Rectangle(0, 0, 8, 8), ImageLockMode.ReadOnly, b.PixelFormat));
            }
        }

        [Fact]
        public void PicturesChangingInsideOneTile_EachTileGetsItsOwnPicture()
        {
            // 効果内で画像を変える(ExtMethod_ChgBmpInEffect)時、タイル毎のオフセットは重ならない
            RecordingGetter tile = new RecordingGetter();
            RecordingGetter film = new RecordingGetter();
            using (Bitmap img = new Bitmap(40, 30))
            using (Bitmap dst = new Bitmap(640, 400))
            using (Graphics g = Graphics.FromImage(dst))
            {
                new DrawWallPaper().drawImageTileH(g, new Rectangle(0, 0, 640, 400), img, 3, 0, -1, tile);
                new DrawWallPaper().drawImageFilm(g, new Rectangle(0, 0, 640, 400), img, 3, 0, film);
            }
            foreach (RecordingGetter getter in new[] { tile, film })
            {
                Assert.True(getter.Offsets.Count > 4);
                // Every offset must be distinct, or two tiles would be given the same picture.
                Assert.Equal(getter.Offsets.Count, new HashSet<int>(getter.Offsets).Count);
            }
        }

        class RecordingGetter : IWPBmpGetter
        {
            public List<int> Offsets = new List<int>();
            public Bitmap GetNextBmp() { return null; }
            public void IncCurrentBmpUsed() { }
            public void BeginInEffecter() { }
            public Bitmap GetBmpInEffecter(int offset) { Offsets.Add(offset); return null; }
            public void EndInEffecter() { }
        }
    }
}
