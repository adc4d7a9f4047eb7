/*
 * Settings container for wallpaper rendering and the calendar overlay. It holds background and
 * alpha colors, interpolation and pixel offset modes, view-parameter objects, and the calendar's
 * position, fonts, colors and holiday table. The calendar property setters and DrawToWorkingArea
 * set the edited flag, which callers read with IsEdited and reset with ClearEdited. View
 * parameters are created lazily by SetupViewParams and SetupWPVwPrmsA1, so their accessors return
 * null until those have run.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace IxsaNix
{
    public class WallParams
    {
        public enum SelwpOrderType
        {
            Order_Random = 0,
            Order_Increment,
            Order_Decrement
        }
        public bool LastAlphaColorFlg = true;
        public Color LastAlphaColorWP = Color.FromArgb(96,0,0,0);
        public Color WP_BGColor = Color.FromArgb(255, 0, 0, 0);

        public int ExtMethod_ChgBmpInEffect;

        /// <summary>
        /// Set by the calendar setters and DrawToWorkingArea. The public fields, SelwpOrder and
        /// SetInterpolationMode do not set it.
        /// </summary>
        private bool mflgEdited;
        private DateTime mNowDateTime;//壁紙表示＆位置調整(Undo Redoのために使う)のための時刻
        private int mSelwpOrder;

        //# 壁紙の背景色指定(連結するバックグラウンドの色)
        public int WP_BGColorType;//マスタートグル（デフォルトは色変更なし）

        public InterpolationMode InterpolationMode { get { return mInterpolationMode; } }
        InterpolationMode mInterpolationMode = InterpolationMode.High;
        /// <summary>
        /// The mode starts as High.
        /// </summary>
        public void SetInterpolationMode(InterpolationMode mode) { mInterpolationMode = mode; }

        public bool IsEdited() { return mflgEdited; }
        public void ClearEdited() { mflgEdited = false; }

        public String GetBmpTmpPathName() { return Program.GetBmpTmpPathName(); }
        public DateTime GetNowDateTime() { return mNowDateTime; }
        public void SetNowDateTime(DateTime tm) { mNowDateTime = tm; }

        public int SelwpOrder
        {
            get { return mSelwpOrder; }
            set { mSelwpOrder = value; }
        }

        WPViewParams mViewParams = null;
        public void SetupViewParams() {
            // Creates the object and calls SetupRuns only on the first call; later calls keep the
            // existing instance.
            if (mViewParams == null)
            {
                mViewParams = new WPViewParams();
                mViewParams.SetupRuns();
            }
        }
        public WPViewParams ViewParams { get { return mViewParams; } }

        WPVwPrmsA1 mVwPrmsA1;
        public static int VersionViewParams = 102;
        //# 表示位置を調整したものをViewParamsから参照する。
        public void SetupWPVwPrmsA1() {
            // Created with viewcenter set. CloneWPVwPrmsA1 depends on this having run first,
            // otherwise it passes null to the WPVwPrmsA1 constructor.
            if (mVwPrmsA1 == null)
            {
                mVwPrmsA1 = new WPVwPrmsA1() {
                    viewcenter = true
                };
            }
        }
        public WPVwPrmsA1 RefWPVwPrmsA1() { return mVwPrmsA1; }
        public WPVwPrmsA1 CloneWPVwPrmsA1() { return new WPVwPrmsA1(mVwPrmsA1); }

        public static Color defaultLastAlphaColor = Color.FromArgb(96, 0, 0, 0);

        //### カレンダー表示関連
        private bool mFlgCalender = true;
        /// <summary>
        /// A 168×168 box at (1096, 16) on a 1280×720 base, with the right-top corner code.
        /// </summary>
        private SelRectParam mSelRect = new SelRectParam(1096, 16, 168, 168, 1280, 720, SelRectParam.PosCode.Code_RT);
        //壁紙用フォント
        private Font mBaseFont;
        private Font mWeekFont;
        private Color mColorDay = Color.FromArgb(255, 233, 233, 233);
        private Color mColorSat = Color.Aqua;
        private Color mColorHolyday = Color.FromArgb(255, 255, 40, 46);
        private Color mColorOtherday = Color.DimGray;
        private Color mColorShadow = Color.FromArgb(255, 0, 0, 64);
        private Color mBgColorToday = Color.Maroon;
        private Color mColorTodayFrame = Color.FromArgb(255, 128, 64, 0);
        private Holydays mHolys = new Holydays();
        private bool mDrawToWorkArea = true;
        public TextRenderingHint TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        private PixelOffsetMode mPixelOffsetMode = PixelOffsetMode.HighQuality;

        public bool ShowCalenderFlg
        {
            get { return mFlgCalender; }
            // Marks the object as edited on every assignment, even when the value is unchanged.
            // DrawToWorkingArea below does so only on an actual change.
            set
            {
                mFlgCalender = value;
                mflgEdited = true;
            }
        }
        public SelRectParam CalendarRect
        {
            get { return mSelRect; }
            // Stores the given SelRectParam reference itself, so later changes made through that
            // object alter the calendar rectangle without setting the edited flag.
            set
            {
                mSelRect = value;
                mflgEdited = true;
            }
        }
        public Font BaseFont
        {
            get { return mBaseFont; }
            set
            {
                mBaseFont = value;
                mflgEdited = true;
            }
        }
        public Font WeekFont
        {
            get { return mWeekFont; }
            set
            {
                mWeekFont = value;
                mflgEdited = true;
            }
        }
        public Color ColorDay
        {
            get { return mColorDay; }
            set
            {
                mColorDay = value;
                mflgEdited = true;
            }
        }
        public Color ColorSat
        {
            get { return mColorSat; }
            set
            {
                mColorSat = value;
                mflgEdited = true;
            }
        }
        public Color ColorHolyday
        {
            get { return mColorHolyday; }
            set
            {
                mColorHolyday = value;
                mflgEdited = true;
            }
        }
        public Color ColorOtherday
        {
            get { return mColorOtherday; }
            set
            {
                mColorOtherday = value;
                mflgEdited = true;
            }
        }
        public Color ColorShadow
        {
            get { return mColorShadow; }
            set
            {
                mColorShadow = value;
                mflgEdited = true;
            }
        }
        //カレンダーの今日の日付けの背景
        public Color BgColorToday
        {
            get { return mBgColorToday; }
            set
            {
                mBgColorToday = value;
                mflgEdited = true;
            }
        }
        //カレンダーの今日の日付けの枠
        public Color ColorTodayFrame
        {
            get { return mColorTodayFrame; }
            set
            {
                mColorTodayFrame = value;
                mflgEdited = true;
            }
        }

        //### 祝日
        public void SetupHolys()
        {
            // Makes the same call as InitHolydaysByDefaults.
            mHolys.InitByDefaults();
        }
        public void InitHolydaysByDefaults()
        {
            mHolys.InitByDefaults();
        }
        public void LoadHolydayFile(string fname)
        {
            mHolys.LoadTextFile(fname);
        }
        public Holydays Holys { get { return mHolys; } }

        /// <summary>
        /// Scans the results in order, and the first entry that is either a holiday or an explicit
        /// non-holiday decides. Entries that are neither are skipped. A null result, or no deciding
        /// entry, gives false.
        /// </summary>
        public bool IsAnyHolyday(int year, int month, int day)
        {
            if (mHolys == null) return false;
            Holydays.ResultElem[] results = mHolys.CalcHolyday(year, month, day);
            if (results == null) return false;
            foreach (Holydays.ResultElem elem in results)
            {
                if (elem.isAnyHolyday()) return true;
                if (elem.isNotHolyday()) return false;
            }
            return false;
        }

        public bool DrawToWorkingArea
        {
            get { return mDrawToWorkArea; }
            set
            {
                // Marks the object as edited only when the value actually changes.
                if (mDrawToWorkArea != value)
                {
                    mflgEdited = true;
                    mDrawToWorkArea = value;
                }
            }
        }
        /// <summary>
        /// Read-only here; the value starts as HighQuality.
        /// </summary>
        public PixelOffsetMode PixelOffsetMode { get { return mPixelOffsetMode; } }
    }
}
