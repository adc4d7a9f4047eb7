/*
 * Tests the screen saver in two ways: the IPC between Form1 and the separate WPChgScreenSaver.exe,
 * and the character classes that move and draw pictures. The saver is launched under mono from the
 * assembly referenced through the Saver extern alias. The IPC test reads the remote log in the
 * config folder for events sent by the saver and watches ScreenSaverProgram.ScreenSaverRunning
 * while pumping messages. The drawing tests render a character into a black bitmap through
 * PictChEnv and check pixels. The motion test steps a simulated clock and reads back positions.
 */
extern alias Saver;

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxsaNix.Character;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// スクリーンセーバー: IxsaNix と WPChgScreenSaver.exe の IPC と、キャラクターの動き
    /// </summary>
    public class ScreenSaverTests
    {
        /// <summary>
        /// The assembly behind the Saver alias is the exe that is run.
        /// </summary>
        static string SaverExe { get { return typeof(Saver::QuataRen.MyRemoteClient).Assembly.Location; } }

        static string RemoteLog()
        {
            string f = Path.Combine(FormHarness.ConfigPath, MsgBoxLog.GetLogRemoteFileName());
            // Returns an empty string when no log exists yet, so Contains fails with a plain
            // mismatch instead of a file error.
            return File.Exists(f) ? File.ReadAllText(f) : "";
        }

        static bool WaitFor(Func<bool> cond, int ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // Pumping between checks keeps this thread's forms and timers running; the condition
            // is checked once more at the end so a last-moment change still counts.
            while (!cond() && DateTime.Now < end)
            {
                FormHarness.Pump(50);
            }
            return cond();
        }

        static Process StartSaver()
        {
            // The path is quoted so spaces in it survive, and no shell is used.
            return Process.Start(new ProcessStartInfo("mono", "\"" + SaverExe + "\"") { UseShellExecute = false });
        }

        /// <summary>
        /// IxsaNix のスクリーンセーバーの上でマウスを動かす（最初の動きは基準位置、次に 100px）
        /// </summary>
        static void MoveMouse()
        {
            ScreenSaverForm ss = null;
            // Waits for a ScreenSaverForm whose handle exists, since Invoke needs one.
            Assert.True(WaitFor(() => (ss = Application.OpenForms.OfType<ScreenSaverForm>().FirstOrDefault(x => x.IsHandleCreated)) != null));
            // Invoke runs both handler calls on the thread that owns the form.
            ss.Invoke((Action)(() =>
            {
                FormHarness.Call(ss, "ScreenSaverForm_MouseMove", ss, new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                // Only this second event moves away from the base point, so the first event alone
                // would leave the saver running.
                FormHarness.Call(ss, "ScreenSaverForm_MouseMove", ss, new MouseEventArgs(MouseButtons.None, 0, 110, 110, 0));
            }));
        }

        /// <summary>
        /// キャラクターを w x h の黒い画像に描く
        /// </summary>
        static Bitmap Render(PictCh ch, int w, int h)
        {
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                PictChEnv env = new PictChEnv();
                env.TgtGraphics = g;
                // TgtRect spans the whole bitmap, so the character draws in bitmap coordinates.
                env.TgtRect = new Rectangle(0, 0, w, h);
                ch.RenderMain(env);
            }
            return bmp;
        }

        [Fact]
        public void SaverRunsIxsaNixScreenSaverAndBothCloseTogether()
        {
            Form1 f = FormHarness.OpenForm1();
            // p is reassigned later, so the finally block acts on whichever saver process is
            // current.
            Process p = StartSaver();
            try
            {
                // 起動した WPChgScreenSaver.exe が OpenClient, RunScreenSaver を送り、IxsaNix のスクリーンセーバーが出る
                Assert.True(WaitFor(ScreenSaverProgram.ScreenSaverRunning));
                Assert.Contains("Server OnEvent OpenClient", RemoteLog());
                Assert.Contains("Server OnEvent RunScreenSaver", RemoteLog());
                // マウスを動かすと IxsaNix のスクリーンセーバーが閉じ、CloseClient で WPChgScreenSaver.exe も終わる
                MoveMouse();
                Assert.True(WaitFor(() => !ScreenSaverProgram.ScreenSaverRunning()));
                Assert.True(p.WaitForExit(10000));

                // IxsaNix が終わると CloseServer で WPChgScreenSaver.exe も終わる
                p = StartSaver();
                Assert.True(WaitFor(ScreenSaverProgram.ScreenSaverRunning));
                FormHarness.Exit(f);
                // f is cleared so the finally block does not exit the form a second time.
                f = null;
                Assert.True(p.WaitForExit(10000));
                // The IxsaNix screen saver is still up after the saver process exits, so a mouse
                // move is still needed to close it.
                MoveMouse();
                Assert.True(WaitFor(() => !ScreenSaverProgram.ScreenSaverRunning()));
            }
            finally
            {
                // Kills any saver process left running when an assertion fails.
                if (!p.HasExited)
                {
                    p.Kill();
                }
                if (f != null)
                {
                    FormHarness.Exit(f);
                }
            }
        }

        [Fact]
        public void MoveLinesInterpolatesToEachPointThenEnds()
        {
            PictChEnv env = new PictChEnv();
            PictChEnv.DrawInfo di = new PictChEnv.DrawInfo();
            PictChMoveLines lines = new PictChMoveLines();
            lines.AddPoint(100, 50, 0, 2.0f);
            lines.AddData(100, 50, 0, 90, 2.0f, 1.0f);
            env.SetNowTime(new TimeCounter(0));
            // Setup at time 0 sets the start of the first segment, which begins at the default
            // PosInf.
            lines.Setup(env, new PictChEnv.PosInf());

            // 2 秒で (100,50) へ: 1 秒後は中間
            env.SetNowTime(new TimeCounter(1.0));
            Assert.Equal(1, lines.Move(env, di));
            // Movement is linear: at 1 s of 2 s, halfway from (0,0) to (100,50) is (50,25).
            Assert.Equal(new PointF(50, 25), di.CenterPointF);
            // 着いたら次の点（1 秒で 90 度回転・2 倍）へ。超えた時間は次の区間に持ち越す
            env.SetNowTime(new TimeCounter(2.25));
            // The first segment ended at 2.0 s, and the extra 0.25 s goes to the next segment,
            // which starts at (100,50).
            Assert.Equal(1, lines.Move(env, di));
            Assert.Equal(new PointF(100, 50), di.CenterPointF);
            env.SetNowTime(new TimeCounter(2.75));
            Assert.Equal(1, lines.Move(env, di));
            // At 2.75 s the second segment is 0.75 s in: angle 0 + 0.75×90 = 67.5 and scale 1 +
            // 0.75×(2−1) = 1.75.
            Assert.Equal(67.5f, di.Angle, 3);
            Assert.Equal(1.75f, di.Scale, 3);
            // 最後の点で終わり、以後は動かない
            env.SetNowTime(new TimeCounter(3.5));
            // The second segment ended at 3.0 s; Move returns 0 on the step that finishes the line
            // and -1 on any later step.
            Assert.Equal(0, lines.Move(env, di));
            Assert.Equal(90f, di.Angle);
            Assert.True(lines.IsEnd());
            Assert.Equal(-1, lines.Move(env, di));

            // 途中で打ち切ると最後の点へ飛び、最終位置もそこになる
            env.SetNowTime(new TimeCounter(0));
            // Calling Setup again resets the line, so the same object replays from time 0.
            lines.Setup(env, new PictChEnv.PosInf());
            env.SetNowTime(new TimeCounter(1.0));
            lines.Move(env, di);
            lines.SetCallFinally(lines.DefaultFinally);
            // DefaultFinally jumps to the last point although only 1 s has passed; GetLastPosInf
            // then reports that point along with the 90 degree rotation of the second segment.
            lines.CallFinally(env, di, null);
            PictChEnv.PosInf last = new PictChEnv.PosInf();
            lines.GetLastPosInf(last);
            Assert.Equal(new PointF(100, 50), di.CenterPointF);
            Assert.Equal(100f, last.X);
            Assert.Equal(90f, last.RotateZ);
        }

        [Fact]
        public void CharacterSwitchedOnWithoutAMode_IsActiveAndAlive()
        {
            PictCh_V2Film ch = new PictCh_V2Film();
            // -1 is passed as the mode; switching the character on also makes it active for moving
            // and rendering.
            ch.SetActiveChara(true, -1);
            Assert.True(ch.IsActiveChara() && ch.IsActiveMove() && ch.IsActiveRender());
            Assert.True(ch.IsLiveChara());
            ch.SetActiveChara(false, -1);
            Assert.False(ch.IsActiveChara());
        }

        [Fact]
        public void TileAndFilmMovedWithoutWrap_ShowTheShiftedPictures()
        {
            Bitmap red = new Bitmap(8, 8), green = new Bitmap(8, 8);
            using (Graphics rg = Graphics.FromImage(red)) rg.Clear(Color.Red);
            using (Graphics gg = Graphics.FromImage(green)) gg.Clear(Color.Lime);
            // 紙の中心から左右に 2 枚並べ、右へ 1 枚分ずらす
            void TwoPictures(PictChMedia.PictWpData wp, Action<int, int, Rectangle> setRect, Action<int, int, Bitmap, Rectangle> setBmp)
            {
                // The 200x100 destination has its centre at (100,50), and sub-picture rectangles
                // are relative to that centre, so red lies left of it and green right of it.
                wp.SetDestRect(0, 0, 200, 100);
                setRect(0, 0, new Rectangle(-100, -50, 100, 100));
                setRect(1, 0, new Rectangle(0, -50, 100, 100));
                setBmp(0, 0, red, new Rectangle(0, 0, 8, 8));
                setBmp(1, 0, green, new Rectangle(0, 0, 8, 8));
            }
            PictChMedia.PictWp_ViewTile tile = new PictChMedia.PictWp_ViewTile();
            tile.SetSubPictNum(2, 1);
            TwoPictures(tile, tile.SetSubPictRect, tile.SetSubPictBmp);
            PictChMedia.PictWp_ViewFilm film = new PictChMedia.PictWp_ViewFilm();
            film.SetSubPictNum(2, 1);
            TwoPictures(film, film.SetSubPictRect, film.SetSubPictBmp);
            foreach (PictCh ch in new PictCh[] { new PictCh_ViewTile(), new PictCh_ViewFilm() })
            {
                ch.SetInitPictWp(ch is PictCh_ViewTile ? (PictChMedia.PictWpData)tile : film);
                // Shifting the centre by 100 moves the pictures by one picture width; the asserts
                // expect green on the left and red on the right, the reverse of their set-up
                // order.
                ch.GetInitDrawInf().SetCenterPos(100, 0, 0);
                using (Bitmap bmp = Render(ch, 200, 100))
                {
                    Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(50, 50).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(150, 50).ToArgb());
                }
            }
        }

        [Fact]
        public void V2FilmIsDrawnWhereItsCharacterMoved()
        {
            PictChMedia.PictWp_V2Film wp = new PictChMedia.PictWp_V2Film();
            wp.SetSubPictNum(1);
            wp.SetDestRect(0, 0, 100, 100);
            // フィルムと中の写真は紙の中心からの位置で持つ
            wp.SetFilmRect(new Rectangle(-50, -50, 100, 100));
            Bitmap red = new Bitmap(8, 8);
            using (Graphics rg = Graphics.FromImage(red)) rg.Clear(Color.Red);
            wp.SetSubPictRect(0, new Rectangle(-40, -40, 80, 80));
            wp.SetSubPictBmp(0, red, new Rectangle(0, 0, 8, 8));
            PictCh_V2Film ch = new PictCh_V2Film();
            ch.SetInitPictWp(wp);
            ch.GetInitDrawInf().SetCenterPos(200, 0, 0);    // 右へ 200 動いた

            using (Bitmap bmp = Render(ch, 400, 100))
            {
                // The red picture's centre, 50, plus the 200 shift gives 250; x 50 stays black, so
                // the picture is drawn only at its moved position.
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(250, 50).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(50, 50).ToArgb());
            }
            ch.Dispose();
        }
    }
}
