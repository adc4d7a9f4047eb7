/*
 * Main window logic for a wallpaper changer. The constructor adds screen-saver entries to the View
 * menu and the tray menu. Load does one-time setup and stops a second running instance through a
 * mutex. It then starts or stops a 5-second WinForms timer according to the timer check box. On
 * each tick, MyClock adds up the elapsed seconds and shows the time left in the title bar and tray
 * tooltip. Near the end of the period it starts a CPU-load counter, and at expiry it calls
 * DoChangeWP unless the load says to wait or postpone. Minimizing hides the window to the tray.
 * The list helpers at the end wrap file names in listBoxWpItem entries for listBoxWp.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using IWshRuntimeLibrary;

namespace IxsaNix
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Win32 scroll-bar request codes, passed as wParam with WM_VSCROLL or WM_HSCROLL through
        /// SendMessage; the vertical LINE codes are public, the rest private.
        /// </summary>
        public const int SB_LINEUP = 0;
        public const int SB_LINEDOWN = 1;

        private const int SB_PAGEUP = 2;
        private const int SB_PAGEDOWN = 3;
        /// <summary>
        /// Win32 message ids for horizontal and vertical scroll requests.
        /// </summary>
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        private const int SB_LINELEFT = 0;
        private const int SB_LINERIGHT = 1;
        private const int SB_PAGELEFT = 2;
        private const int SB_PAGERIGHT = 3;

        /// <summary>
        /// Overwrite answer codes: answers that cover every remaining item sit in the 10s, single
        /// answers at 1 and 2, asking each time at 20, a fresh state at 0 and cancel at -1.
        /// </summary>
        private const int Overwrite_All_Yes = 10;
        private const int Overwrite_All_No = 11;
        private const int Overwrite_Each = 20;
        private const int Overwrite_All_Init = 0;
        private const int Overwrite_One_Yes = 1;
        private const int Overwrite_One_No = 2;
        private const int Overwrite_Cancel = -1;

        /// <summary>
        /// User32 SendMessage import with int wParam and lParam, so only values that fit in 32 bits
        /// can be passed.
        /// </summary>
        [DllImport("User32.Dll")]
        public static extern bool SendMessage
            (IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Returns true only when every bit of val is set in state, for example val 0x0C with state
        /// 0x04 gives 0x04, which is not 0x0C, so the result is false.
        /// </summary>
        private bool CheckKeyState(int state, KeyState val)
        {
            if ((state & (int)val) != (int)val)
            {
                return false;
            }
            return true;
        }


        // config
        private Config mConfig = new Config();
        /// <summary>
        /// Helper object for changing the desktop wallpaper, created once with the form.
        /// </summary>
        private ChangeWallPaper mChgWP = new ChangeWallPaper();
        private bool mControlKeyPressed = false;
        /// <summary>
        /// Replaced in Form1_Load by the designer's window text; it is the plain title that the
        /// countdown text is appended to and that StopTimer restores.
        /// </summary>
        private string mFormTitleBase = "GetWPChgBeta";
        /// <summary>
        /// Created lazily by BeginTimer and kept for the rest of the form's life; stopping only
        /// disables it.
        /// </summary>
        private System.Windows.Forms.Timer mTimer = null;
        private DateTime mStartTime;
        /// <summary>
        /// Time of the last tick counted into mTotalTime; MyClock measures each step from here.
        /// </summary>
        private DateTime mPrevTime;
        /// <summary>
        /// Seconds before expiry at which the CPU-load counter is started; periods at least this
        /// long also dispose the counter after each cycle.
        /// </summary>
        private int mPerformanceStartDur = 60;
        /// <summary>
        /// Seconds counted toward mConfig.TimePeriodValue since the last start or wallpaper change,
        /// built from capped per-tick steps rather than wall-clock time.
        /// </summary>
        private double mTotalTime = 0.0;
        /// <summary>
        /// CPU-load sampler, null until the remaining time first drops below mPerformanceStartDur.
        /// </summary>
        private ProcessorPC mPerformCounter = null;
        private WPFileNameExt mWPFileExt = new WPFileNameExt();
        private bool textBoxTimer_changeFlg = false;

        private clipWpFiles mClipWpFiles;
        private bool mStartupShortcutExist;
        private System.Windows.Forms.Timer mCheckFirstTimer;
        private PictFileList mPictFileList;
        private ProgressLogObj mProgressLog;
        private bool mProgressLog_IsFirstMinimized;

        private IContainer components;
        private ToolStripContainer toolStripContainer1;
        private TabControl tabControl1;
        private TabPage tabConfig1;
        private TabPage tabWPList;
        private TabPage tabEffect;
        private TabPage tabCalendar;
        private TabPage tabConfig2;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileFToolStripMenuItem;
        private ToolStripMenuItem exitXToolStripMenuItem;
        private Label labelSelwp;
        private MyGroupBox groupBoxHour;
        private MyGroupBox groupBoxWeek;
        private ComboBox comboBoxWk1;
        private Label labelWk1;
        private Label labelWk7;
        private Label labelWk6;
        private Label labelWk5;
        private Label labelWk4;
        private Label labelWk3;
        private Label labelWk2;
        private ComboBox comboBoxWk7;
        private ComboBox comboBoxWk6;
        private ComboBox comboBoxWk5;
        private ComboBox comboBoxWk4;
        private ComboBox comboBoxWk3;
        private ComboBox comboBoxWk2;
        private ComboBox comboBoxSel1;
        private ComboBox comboBoxSelwp;
        private ComboBox comboBoxTm8;
        private ComboBox comboBoxTm7;
        private ComboBox comboBoxTm6;
        private ComboBox comboBoxTm5;
        private ComboBox comboBoxTm4;
        private ComboBox comboBoxTm3;
        private ComboBox comboBoxTm2;
        private ComboBox comboBoxTm1;
        private ComboBox comboBoxTm10;
        private ComboBox comboBoxTm9;
        private TextBox textBoxTm1;
        private CheckBox checkBoxTm1;
        private GroupBox groupBoxTimer;
        private CheckBox checkBoxTimer;
        private Label labelTimerTm;
        private TextBox textBoxTimer;
        private TextBox textBoxTm10;
        private CheckBox checkBoxTm10;
        private TextBox textBoxTm9;
        private CheckBox checkBoxTm9;
        private TextBox textBoxTm8;
        private CheckBox checkBoxTm8;
        private TextBox textBoxTm7;
        private CheckBox checkBoxTm7;
        private TextBox textBoxTm6;
        private CheckBox checkBoxTm6;
        private TextBox textBoxTm5;
        private CheckBox checkBoxTm5;
        private TextBox textBoxTm4;
        private CheckBox checkBoxTm4;
        private TextBox textBoxTm3;
        private CheckBox checkBoxTm3;
        private TextBox textBoxTm2;
        private CheckBox checkBoxTm2;
        private SplitContainer splitContainer1;
        private ListBox listBoxWp;
        private Button btnWpListAdd;
        private ListBox listBoxWpGrp;
        private Button btnWpGrpNew;
        private Label labelWpGrp;
        private Label labelWplist;
        private TextBox textBoxWpgrp;
        private CheckBox checkBoxMinimizeStart;
        private Button buttonStatup;
        private Button buttonDelReg;
        private GroupBox groupBoxEffCol;
        private GroupBox groupBoxView;
        private CheckBox chkBoxViewCenter;
        private CheckBox checkBoxViewRnd;
        private CheckBox chkBoxViewFilm;
        private CheckBox chkBoxViewTile;
        private Label labelBGColSel;
        private ColorDialog colorDialog1;
        private Button buttonBGColSel;
        private Label labelBGCol;
        private ComboBox comboBoxBG;
        private CheckBox checkBoxEffFill;
        private Button buttonEffFillCol;
        private Label labelEffFillAlpha;
        private TextBox textBoxEffFillAlpha;
        private CheckBox chkBoxEffSmooth;
        private CheckBox chkBoxEffEmboss;
        private CheckBox checkBoxEffSepia;
        private CheckBox checkBoxEffGray;
        private CheckBox checkBoxCal;
        private Label labelCalPos;
        private TextBox textBoxCalFont;
        private Label labelCalFont;
        private TextBox textBoxCalPos;
        private Label labelCalShadow;
        private Label labelCalFontCol;
        private Button buttonCalShadow;
        private Button buttonCalFontCol;
        private Label labelCalHoly;
        private Label labelCalSat;
        private Button buttonCalHoly;
        private Button buttonCalSat;
        private Label labelCalToday;
        private Button buttonCalDef;
        private GroupBox groupBoxCal;
        private GroupBox groupBoxMemo;
        private CheckBox checkBoxMemo;
        private TextBox textBoxMemo;
        private Button buttonMemo;
        private Label labelMemo;
        private Button buttonMemoOpen;
        private Button buttonCalToday;
        private Button buttonCalPosSel;
        private Button buttonCalFont;
        private Panel panelEffFillCol;
        private Panel panelBgCol;
        private Panel panelCalToday;
        private Panel panelCalHoly;
        private Panel panelCalSat;
        private Panel panelCalShadow;
        private Panel panelCalFontCol;
        private GroupBox groupBoxEtc;
        private GroupBox groupBoxUninst;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem exitEToolStripMenuItem;
        private ToolStripMenuItem showWindowVToolStripMenuItem;
        private CheckBox checkChgWhenStart;
        private ToolStripMenuItem viewVToolStripMenuItem;
        private ToolStripMenuItem chgNowNToolStripMenuItem;
        private ToolStripMenuItem minimizeMToolStripMenuItem;
        private ContextMenuStrip contextMenuListWP;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem clearSelectToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ContextMenuStrip contextMenuWpGrpNames;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private Label labelTmHour;
        private Label labelTmK1;
        private Label labelTmK10;
        private Label labelTmK9;
        private Label labelTmK8;
        private Label labelTmK7;
        private Label labelTmK6;
        private Label labelTmK5;
        private Label labelTmK4;
        private Label labelTmK3;
        private Label labelTmK2;
        private Label labelCalTodayFrame;
        private Panel panelCalTodayFrame;
        private Button buttonCalTodayFrame;
        private Panel panelCalOther;
        private Button buttonCalOther;
        private Label labelCalOther;
        private ToolStripMenuItem chgNowToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private GroupBox groupBoxViewBgColor;
        private ToolStripMenuItem helpHToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem noneToolStripMenuItem;
        private GroupBox groupBoxEffect;
        private CheckBox chkBoxEffSharp;
        private CheckBox chkBoxV2Film;
        private CheckBox chkBoxV2Photo;
        private Button btnWpListFolderAdd;
        private ToolTip toolTip1;
        private CheckBox chkBoxViewRoundFade;
        private CheckBox chkBoxV2roundFade;
        private GroupBox groupBoxFindFile;
        private CheckBox checkBoxFindSubDir;
        private Label labelFindMaxDepth;
        private TextBox textBoxFindMaxDepth;
        private Label labelFindMaxDepth2;
        private MyGroupBox groupBox1Group;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private GroupBox groupBoxExtMovie;
        private Label labelExtMovie1;
        private CheckBox checkBoxExtMovie;
        protected NotifyIcon notifyIcon1;
        private Button buttonExtMovie1;
        private Label labelExtPict;
        private Button buttonExtPict;
        private GroupBox groupBoxExtPict;
        private ToolStripMenuItem pictFileListToolStripMenuItem;
        private ToolStripSeparator pictFileListSeparator;
        private ToolStripMenuItem timerFlgToolStripMenuItem;
        private ToolStripMenuItem addFileToolStripMenuItem;
        private ToolStripMenuItem addFolderToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private Label labelWpOrder;
        private ComboBox comboBoxWpOrder;
        private Label label1Groupname;
        private Label labelTmGrpname;
        private ComboBox comboBoxWkHoly;
        private Label labelWkHoly;
        private GroupBox groupBoxNewMethods;
        private CheckBox checkBoxChgBmpInEffect;
        private ToolStripMenuItem logTextToolStripMenuItem;
        private Label labelWkGrp;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem usageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem moveUpToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private ToolStripMenuItem moveTopToolStripMenuItem;
        private ToolStripMenuItem moveBottomToolStripMenuItem;
        private PictureBox pictBoxViewTile;
        private PictureBox pictBoxViewCenter;
        private PictureBox pictBoxV2Round;
        private PictureBox pictBoxV2Film;
        private PictureBox pictBoxV2Photo;
        private PictureBox pictBoxViewRound;
        private PictureBox pictBoxViewFilm;
        private PictureBox pictBoxEffEmboss;
        private PictureBox pictBoxEffSepia;
        private PictureBox pictBoxEffGray;
        private PictureBox pictBoxEffSmooth;
        private PictureBox pictBoxEffSharp;
        private ComboBox comboBoxInterpolate;
        private Label labelInterpolate;
        private CheckBox checkBoxStopBusy;
        private Label labelStopBusy;
        private TextBox textBoxStopBusy;
        private GroupBox groupBoxSavePath;
        private Button buttonSavePath;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem pasteHereToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private CheckBox checkBoxDrawWorkingArea;

        private void ScreenSaverClick(object sender, EventArgs e)
        {
            BeginScreenSaver();
        }

        private void BeginScreenSaver()
        {
            ScreenSaverProgram.ShowScreenSaver();
        }

        /// <summary>
        /// Runs InitializeComponent first, because the menus it extends must already exist.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            var strScreenSaver = Properties.Resources.menuScreenSaver;
            viewVToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            // This Add overload builds the menu item from the resource text, no image and the
            // click handler.
            viewVToolStripMenuItem.DropDownItems.Add(strScreenSaver, null, ScreenSaverClick);

            ToolStripMenuItem screenSaverMenuItem;
            screenSaverMenuItem = new ToolStripMenuItem();
            screenSaverMenuItem.Text = strScreenSaver;
            screenSaverMenuItem.Click += new System.EventHandler(ScreenSaverClick);
            // Both inserts use index 1, so the separator inserted second pushes the new item down
            // to index 2, leaving whatever was at index 0 first, then the separator, then the
            // screen-saver item.
            contextMenuStrip1.Items.Insert(1, screenSaverMenuItem);
            contextMenuStrip1.Items.Insert(1, new ToolStripSeparator());
        }

        /// <summary>
        /// Pushes pending edits from the timer text boxes into mConfig before the form closes.
        /// </summary>
        private void exitXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            textBoxTimer_updateToConfig();
            textBoxTm_updateToConfig();
            this.Close();
        }

        /// <summary>
        /// Minimizing first saves the text-box edits, then swaps the taskbar button for the tray
        /// icon; any other state reverses the swap. CheckProgressLogForm runs in both cases.
        /// </summary>
        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                textBoxTimer_updateToConfig();
                textBoxTm_updateToConfig();
                notifyIcon1.Visible = true;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.ShowInTaskbar = true;
                notifyIcon1.Visible = false;
            }
            CheckProgressLogForm();
        }

        private void minimizeMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void showWindowVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }

        private void exitEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Activates the form, then pops up the menu assigned to the tray icon at the cursor; the
        /// icon must have a ContextMenuStrip set.
        /// </summary>
        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            this.Activate();

            notifyIcon1.ContextMenuStrip.Show(Control.MousePosition);
        }

        private void noneToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With checksize set, MsgBoxLog is asked to check the log text size before the new text is
        /// appended.
        /// </summary>
        private void AppendNewLogToLogText(string text, bool checksize)
        {
            if (checksize)
            {
                MsgBoxLog.CheckLogTextSize();
            }
            MsgBoxLog.AddLogText(text);
        }

        private bool mLoaded = false;   // Monoでは ShowInTaskbar の変更でハンドルが作り直され Load が再び呼ばれる

        /// <summary>
        /// Setup order: base config, file extensions, movie support, title capture, config
        /// defaults, combo-box items and the startup-shortcut check, then LoadConfig. The
        /// single-instance check comes after that, and SetupAfterConfig and the timer run only when
        /// this instance passes it.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            if (mLoaded)
            {
                return;
            }
            mLoaded = true;

            Program.LoadConfig0();
            WPFileNameExt.SetupExtensions();
            SetupMovie();
            this.groupBoxExtMovie.Visible = true;

            mFormTitleBase = this.Text;

            mConfig.SetupFirst();
            comboBoxSelwp_SetupItems();
            comboBoxWpOrder_SetupItems();
            comboBoxInterpolate_Setup();

            checkStartupShortcutPath();

            LoadConfig();


            // A result of zero or less means another instance already holds the mutex; its window
            // is brought forward, a message is logged and this form closes without starting the
            // timer.
            if (Program.CreateMutex() <= 0)
            {
                SetForeMultiProcess.WakeupWindow(this);
                string msg0 = "";
                msg0 += Properties.Resources.msgAlreadyStart;
                msg0 += Environment.NewLine;
                msg0 += Application.ProductName;
                MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, msg0);
                this.Close();
                return;
            }
            SetupAfterConfig();
            CheckAllFileExtIsCheckOff();

            // Starts or stops the countdown from the check box state as it stands after LoadConfig
            // and SetupAfterConfig.
            doCheckBoxTimer();
        }

        /// <summary>
        /// Only mirrors the flag onto the menu check mark and the check box; neither mConfig nor
        /// the timer is set directly here.
        /// </summary>
        private void SetTimerFlgCtrls(bool flg)
        {
            this.timerFlgToolStripMenuItem.Checked = flg;
            this.checkBoxTimer.Checked = flg;
        }

        /// <summary>
        /// Stores the flag, but doCheckBoxTimer reads checkBoxTimer.Checked, so the check box state
        /// decides whether the timer runs.
        /// </summary>
        private void SetTimerFlgConfig(bool flg)
        {
            mConfig.TimerFlg = flg;
            doCheckBoxTimer();
        }

        private void checkBoxTimer_CheckedChanged(object sender, EventArgs e)
        {
            SetTimerFlgConfig(this.checkBoxTimer.Checked);
        }

        private void doCheckBoxTimer()
        {
            if (this.checkBoxTimer.Checked)
            {
                BeginTimer();
            }
            else
            {
                StopTimer();
            }
        }

        /// <summary>
        /// The first call creates the timer with a 5000 ms interval and MyClock as its handler.
        /// Every call resets the start time, previous tick and total, so enabling the timer again
        /// restarts the full period.
        /// </summary>
        private void BeginTimer()
        {
            if (mTimer == null)
            {
                mTimer = new System.Windows.Forms.Timer();
                mTimer.Tick += new EventHandler(MyClock);
                mTimer.Interval = 5000;    // 5秒
            }
            mStartTime = DateTime.Now;
            mPrevTime = mStartTime;
            mTotalTime = 0.0;
            mTimer.Enabled = true;
        }

        /// <summary>
        /// Does nothing before the first BeginTimer; otherwise it stops ticking and removes the
        /// countdown text from the title and tray tooltip. mTotalTime is left as is until
        /// BeginTimer clears it.
        /// </summary>
        private void StopTimer()
        {
            if (mTimer != null)
            {
                mTimer.Stop();
                this.Text = mFormTitleBase;
                this.notifyIcon1.Text = mFormTitleBase;
            }
        }

        /// <summary>
        /// Returns the interval in seconds, or 5 when no timer exists yet, which matches the 5000
        /// ms that BeginTimer sets.
        /// </summary>
        private double getTimerInterval()
        {
            if (mTimer != null)
            {
                return mTimer.Interval / 1000.0; // 単位が ms なので、秒に変換。
            }
            return 5;
        }

        /// <summary>
        /// Tick handler. Each step is the time since mPrevTime, capped at two intervals (10 s), so
        /// after a 3-hour sleep a step of 10800 s adds only 10 s and the countdown is not cut
        /// short.
        /// </summary>
        public void MyClock(object sender, System.EventArgs e)
        {
            DateTime now = System.DateTime.Now;
            double maxStepSec = getTimerInterval() * 2.0;
            double stepSec = (now - mPrevTime).TotalSeconds;
            if (stepSec > maxStepSec)
            {
                stepSec = maxStepSec;
            }
            mTotalTime += stepSec;
            double remainSec = mConfig.TimePeriodValue - mTotalTime;
            string timeStr0;
            // Under 65 s the display rounds up to a multiple of 5: 62.3 gives (62+4)/5*5 = 65 and
            // 3 gives 5. Integer division truncates toward zero, so -7 gives -3/5 = 0; -12 gives
            // -5, which the clamp raises to 0.
            if (remainSec < 65)
            {
                int iinsec = ((int)remainSec + 4) / 5 * 5;
                if (iinsec < 0)
                {
                    iinsec = 0;
                }
                timeStr0 = string.Format(Properties.Resources.FormWaitSec, iinsec);
            }
            else
            {
                // Otherwise it shows minutes in half-minute steps rounded up: 100 s gives
                // ceil(3.33) = 4, so 2.0 minutes, and 90 s gives 3, so 1.5. Math.Round trims
                // floating-point noise to one decimal.
                double inmin0 = Math.Ceiling(remainSec / 30) * 0.5;
                inmin0 = Math.Round(inmin0, 1);
                timeStr0 = string.Format(Properties.Resources.FormWaitMinite, inmin0);
            }
            string title = mFormTitleBase + " " + timeStr0;
            this.Text = title;
            // The tray tooltip is updated only while minimized; the title bar always gets the new
            // text.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.notifyIcon1.Text = title;
            }
            // The CPU counter starts once less than mPerformanceStartDur seconds remain. It is
            // created once and later only resumed when paused, so the average can build up before
            // expiry.
            if (remainSec < mPerformanceStartDur)
            {
                if (mPerformCounter == null)
                {
                    mPerformCounter = new ProcessorPC();
                    mPerformCounter.Set1stPeriod(3000);
                    mPerformCounter.SetPeriod(2000);
                    mPerformCounter.SetNumAverage(2);
                    mPerformCounter.StartPerformanceCount();
                }
                else
                {
                    if (mPerformCounter.Status == ProcessorPC.STAT_PAUSE)
                    {
                        mPerformCounter.StartPerformanceCount();
                    }
                }
            }
            // Expiry: chgAction is 1 to change now, 0 to wait and test again on the next tick, or
            // -1 to skip this period because the CPU is busy. Without StopBusyFlg, or without a
            // counter, the change always goes ahead.
            if (mTotalTime > mConfig.TimePeriodValue)
            {
                textBoxTimer_updateToConfig();
                textBoxTm_updateToConfig();
                int chgAction = 1; // 1=changeWP,0=nothng,-1=notChange
                if (mConfig.StopBusyFlg)
                {
                    if (mPerformCounter != null)
                    {
                        if (mPerformCounter.IsAveragePC())
                        {
                            // Busy when the averaged CPU value is at or above the configured
                            // limit, for example limit 50 and average 63.
                            if (mConfig.StopBusyValue <= mPerformCounter.GetAveragePC())
                            {
                                chgAction = -1;
                            }
                        }
                        else
                        {
                            // No average is ready yet, but the counter is running, so the decision
                            // waits for a later tick.
                            if (mPerformCounter.Status > 0)
                            {
                                chgAction = 0;
                            }
                        }
                    }
                }
                if (chgAction > 0)
                {
                    // The counter is paused and the timer disabled while DoChangeWP runs, and the
                    // timer's earlier Enabled state is put back afterward, so a timer the user
                    // disabled stays disabled.
                    if (mPerformCounter != null)
                    {
                        mPerformCounter.Pause();
                    }
                    bool timerNow = true;
                    if (mTimer != null)
                    {
                        timerNow = mTimer.Enabled;
                        mTimer.Enabled = false;
                    }
                    if (DoChangeWP(0) > 0)
                    {
                        GC.Collect(2);
                        // ここで GC.Collect(2); をしないと、メモリが解放されず減らない
                        // 下にも書いてあるように、1時間だとか、２時間などで設定したときに
                        // メモリ使用量が増える
                        // 理由としては、カウントダウンの値が大きい時は CPU使用量カウンター は動かさないので
                        // gc.collect が行われないため
                        // CheckBox が off のままでリストが変更されても、gc.collect されない
                        // 起動時の強制チェンジの場合も exclude * をしないままだと gc.collect されない
                        // まあ、Excel や Word のように使っていたら解放されないのかもしれない
                    }
                    // For periods of at least 60 s the counter is dropped and recreated near the
                    // next expiry. Shorter periods start below 60 s remaining, for example 30 s,
                    // so the counter is kept running.
                    if (mConfig.TimePeriodValue >= mPerformanceStartDur)
                    {
                        if (mPerformCounter != null)
                        {
                            mPerformCounter.Dispose();
                            mPerformCounter = null;
                        }
                    }
                    else
                    {
                        if (mPerformCounter != null)
                        {
                            mPerformCounter.StartPerformanceCount();
                        }
                    }
                    // The countdown restarts from now after the change.
                    mStartTime = System.DateTime.Now;
                    mPrevTime = mStartTime;
                    mTotalTime = 0.0;
                    if (mTimer != null)
                    {
                        mTimer.Enabled = timerNow;
                    }
                }
                else
                {
                    if (chgAction < 0)
                    {
                        // When CheckNotRunChangeWP allows it, the busy skip is logged with a
                        // timestamp. SaveLogFile(true) forces writing to the log file for this one
                        // line and returns the old setting, which is then put back.
                        if (CheckNotRunChangeWP())
                        {
                            string msg1 = string.Format(Properties.Resources.msgStopBusy, Math.Round(mConfig.StopBusyValue, 1));
                            string msg0 = string.Format("{0} : {1}", DateTime.Now.ToString(), msg1);
                            bool oldsaveflg = MsgBoxLog.SaveLogFile(true);
                            MsgBoxLog.ShowLine(MsgBoxLog.Level.Log, msg0);
                            MsgBoxLog.SaveLogFile(oldsaveflg);
                            AppendNewLogToLogText(msg0 + Environment.NewLine, false);
                            GC.Collect(2);
                        }

                        // Same counter handling as after a change, then a full new period begins,
                        // so a busy CPU postpones the change by a whole period.
                        if (mConfig.TimePeriodValue >= mPerformanceStartDur)
                        {
                            if (mPerformCounter != null)
                            {
                                mPerformCounter.Dispose();
                                mPerformCounter = null;
                            }
                        }
                        else
                        {
                            if (mPerformCounter != null)
                            {
                                mPerformCounter.StartPerformanceCount();
                            }
                        }

                        mStartTime = System.DateTime.Now;
                        mPrevTime = mStartTime;
                        mTotalTime = 0.0;
                    }
                    else
                    {
                        // Waiting case: only the tick time moves on. mTotalTime stays past the
                        // period, so the next tick makes the decision again.
                        mPrevTime = now;
                    }
                }
            }
            else
            {
                // Ordinary tick before expiry: only the reference time for the next step is
                // advanced.
                mPrevTime = now;
            }
        }

        private static bool mDoChangeWPing = false;

        /// <summary>
        /// One changed-flag per timer text box, ten entries, matching textBoxTm1 to textBoxTm10.
        /// </summary>
        private bool[] textBoxTm_changFlg = new bool[10];

        private Point listBoxWp_RButtonPoint = Point.Empty;
        private string listBoxWp_GrpName = "";

        /// <summary>
        /// Colours for highlighted and normal group entries, taken from the current system colours
        /// when the form is built.
        /// </summary>
        private Color mGroupHilight = SystemColors.ActiveBorder;
        private Color mGroupNormal = SystemColors.Window;
        private Color mGroupBGHi = SystemColors.Window;
        private Color mGroupBGNormal = SystemColors.Control;
        private Color mGroupForeHi = SystemColors.ControlText;
        private Color mGroupForeNormal = SystemColors.WindowText;

        private Point wpgrpMousePos = Point.Empty;

        /// <summary>
        /// Dropped files or text are accepted as a copy; any other data format is refused.
        /// </summary>
        private void listBoxWp_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop) ||
            e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Index is the item count before the add, which is the position the new item takes.
        /// </summary>
        private listBoxWpItem listBoxWp_Add(string name)
        {
            listBoxWpItem tmpItem = new listBoxWpItem(name);
            tmpItem.Index = listBoxWp.Items.Count;
            listBoxWp.Items.Add(tmpItem);
            return tmpItem;

        }
        /// <summary>
        /// The new item gets the insertion position as its Index; the Index values of items already
        /// at or after that position are not changed here.
        /// </summary>
        private listBoxWpItem listBoxWp_Insert(int index, string name)
        {
            listBoxWpItem tmpItem = new listBoxWpItem(name);
            tmpItem.Index = index;
            listBoxWp.Items.Insert(index, tmpItem);
            return tmpItem;
        }
        /// <summary>
        /// Keeps the order of names: starting at index 2, names a and b land at 2 and 3. An empty
        /// sequence inserts nothing.
        /// </summary>
        private void listBoxWp_InsertRange(int index, IEnumerable<string> names)
        {
            foreach (string name in names)
            {
                listBoxWpItem tmpItem = new listBoxWpItem(name);
                tmpItem.Index = index;
                listBoxWp.Items.Insert(index, tmpItem);
                index++;
            }
        }

        // string listBoxWpItem.ToString()
        // override した時の代替動作
        private string listBoxWpItem_DispString(listBoxWpItem item)
        {
            // The list text is only the item's FileName.
            return item.FileName;
        }

    }
}
