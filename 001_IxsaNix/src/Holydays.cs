/*
 * Computes the holidays of a month from a table of rules; the built-in table lists Japan's
 * national holidays. Rules (Elem) are kept per month in ElemMonths, split into ordinary rules and
 * forced overrides. They arrive through InitByDefaults, AddRange or AddClone, or through
 * LoadTextFile, which passes each UTF-8 line to AddRule and its table of rule parsers.
 * HolydaysOfMonth turns the ordinary rules of the requested month and both neighbouring months
 * into dated ResultElem entries. When IsCalcFurikae is set it then derives substitute and
 * in-between holidays, adds the overrides, and keeps only the requested month; CalcHolyday narrows
 * that result to one day. A new instance holds no rules, so one of the loading calls must run
 * before any calculation.
 */
using System;

using System.Collections;
using System.Windows.Forms;

using System.Collections.Generic;

using System.IO;
using System.Text;


namespace IxsaNix
{
    /// <summary>
    /// Holds one rule table and its settings. Instances are independent of each other, apart from
    /// the public static default tables and names, which every instance shares.
    /// </summary>
    public class Holydays
    {
        /// <summary>
        /// Kind of rule an Elem holds. Holyday, Weekday and the four Force kinds name a fixed month
        /// and day, Holyweek names the n-th given weekday of a month, and SyunbunSpring and
        /// SyubunAutumn take their day from the equinox formulas. ElemMonths.AddElem files the four
        /// Force kinds apart from the rest, and only the override pass of HolydaysOfMonth handles
        /// ForceKokuminHolyday.
        /// </summary>
        public enum CalcType
        {
            Holyday ,
            Holyweek ,
            SyunbunSpring ,
            SyubunAutumn ,
            ForceNotHolyday ,
            ForceHolyday ,
            ForceFurikae ,
            ForceKokuminHolyday ,
            Weekday ,
        }

        /// <summary>
        /// Kind of a computed entry. Values start at 1, so a default zero value matches none of
        /// ResultElem's predicates. FURIKAE and KOKUMINHOLYDAY are produced only by the derivation
        /// step in HolydaysOfMonth, never directly by a rule.
        /// </summary>
        public enum ResultType
        {
            HOLYDAY = 1,
            FURIKAE = 2,
            KOKUMINHOLYDAY = 3,
            ForceNOTHOLYDAY = 4,
            ForceHOLYDAY = 5,
            ForceFURIKAE = 6,
            ForceKOKUMINHOLYDAY = 7,
            WEEKDAY = 8,
        }

        /// <summary>
        /// One dated result: a kind, a calendar date and a display name. A day can hold several of
        /// these at once, for example a HOLYDAY and a ForceNOTHOLYDAY from an override, and the
        /// predicates below group kinds without resolving such pairs.
        /// </summary>
        public class ResultElem
        {
            public ResultType mType;    //結果種別
            public int mYear;       //年
            public int mMonth;      //月
            public int mDay;        //日
            public string mName;    //名称

            /// <summary>
            /// Copies every field; ResultMonth.Add(ResultElem) and AddRange use it so that stored
            /// entries are separate objects from the ones passed in.
            /// </summary>
            public ResultElem(ResultElem ori)
            {
                mType = ori.mType;
                mYear = ori.mYear;
                mMonth = ori.mMonth;
                mDay = ori.mDay;
                mName = ori.mName;
            }
            public ResultElem(ResultType typ, int year, int month, int day, string name)
            {
                mType = typ;
                mYear = year;
                mMonth = month;
                mDay = day;
                mName = name;

            }
            //祝日
            public Boolean isHolyday()
            {
                // Only HOLYDAY and ForceHOLYDAY count; substitute and in-between days need
                // isFurikae or isAnyHolyday. IsHolydayByResult and both derivation loops in
                // HolydaysOfMonth use this test.
                if (mType == ResultType.HOLYDAY)
                {
                    return true;
                }
                if (mType == ResultType.ForceHOLYDAY)
                {
                    return true;
                }
                return false;
            }

            //振り替え休日
            public Boolean isFurikae()
            {
                // True for derived and forced substitute days; Holydays.isFurikae uses it to tell
                // whether the day after a holiday is already a substitute.
                if (mType == ResultType.FURIKAE)
                {
                    return true;
                }
                if (mType == ResultType.ForceFURIKAE)
                {
                    return true;
                }
                return false;
            }

            //祝日(全て)
            public Boolean isAnyHolyday()
            {
                // Six kinds count here: both holiday kinds, both substitute kinds and both
                // in-between kinds. Only ForceNOTHOLYDAY and WEEKDAY give false.
                if (mType == ResultType.HOLYDAY)
                {
                    return true;
                }
                if (mType == ResultType.ForceHOLYDAY)
                {
                    return true;
                }
                if (mType == ResultType.FURIKAE)
                {
                    return true;
                }
                if (mType == ResultType.ForceFURIKAE)
                {
                    return true;
                }
                if (mType == ResultType.KOKUMINHOLYDAY)
                {
                    return true;
                }
                if (mType == ResultType.ForceKOKUMINHOLYDAY)
                {
                    return true;
                }
                return false;
            }

            //強制的に非祝日
            public Boolean isForceNotHolyday()
            {
                // Only the override that cancels a holiday; a plain WEEKDAY entry gives false
                // here.
                if (mType == ResultType.ForceNOTHOLYDAY)
                {
                    return true;
                }
                return false;
            }
            //非祝日
            public Boolean isNotHolyday()
            {
                // True for both non-holiday kinds. A date no rule named has no ResultElem at all,
                // so this only speaks for dates that carry an entry.
                if (mType == ResultType.WEEKDAY)
                {
                    return true;
                }
                if (mType == ResultType.ForceNOTHOLYDAY)
                {
                    return true;
                }

                return false;
            }
        }

        //月間計算結果
        public class ResultMonth
        {
            /// <summary>
            /// Year and month the result stands for, set through SetCalcMonth. HolydaysOfMonth also
            /// uses a ResultMonth as a scratch list spanning three months without calling
            /// SetCalcMonth, and there both stay 0.
            /// </summary>
            private int mYear;
            private int mMonth;

            public void SetCalcMonth(int year , int month)
            {
                mYear = year;
                mMonth = month;
            }
            public  int CalcYear
            {
                get
                {
                    return mYear;
                }
            }
            public  int CalcMonth
            {
                get
                {
                    return mMonth;
                }
            }
            /// <summary>
            /// Returns the entries stored under that date, or null when there are none, so callers
            /// test for null rather than for an empty list.
            /// </summary>
            public List<ResultElem>  GetByDay(int year, int month, int day)
            {
                Key key = new Key(year, month, day);
                if (List.ContainsKey(key))
                {
                    return List[key];
                }

                return null;
            }
            //リスト構造に要素が存在するかどうか。
            public bool IsExist()
            {
                // A month with no holiday rules and no overrides answers false.
                if (List != null && List.Count > 0)
                {
                    return true;    //存在
                }
                return false;   //存在しない
            }
            /// <summary>
            /// Builds a new entry from the parts and files it under its date; GetByDay hands back
            /// every entry of a date as one list.
            /// </summary>
            public void Add(ResultType type, int year, int month, int day, string name)
            {
                ResultElem res = new ResultElem(type, year, month, day, name);
                Key key = new Key(year, month, day);
                List.Add(key, res);
            }
            /// <summary>
            /// Stores a copy of elm, keyed by the copy's own date, so later changes to elm do not
            /// reach this result.
            /// </summary>
            public void Add(ResultElem elm)
            {

                ResultElem res = new ResultElem(elm);
                Key key = new Key(res.mYear, res.mMonth, res.mDay);

                List.Add(key, res);
            }
            /// <summary>
            /// Copies each element one by one, as Add(ResultElem) does.
            /// </summary>
            public void AddRange(List<ResultElem> list)
            {
                foreach (var item in list)
                {
                    ResultElem res = new ResultElem(item);
                    Key key = new Key(res.mYear, res.mMonth, res.mDay);

                    List.Add(key, res);
                }
            }

            /// <summary>
            /// Date key for List. CompareTo orders by year, then month, then day: (2024,3,20) sorts
            /// before (2024,4,1) because 3 &lt; 4 decides at the month step before days are looked
            /// at.
            /// </summary>
            public class Key : IComparable<Key>
            {
                public int mYear;
                public int mMonth;
                public int mDay;

                //暦日での比較に対応させるための工夫
                public Key(int year, int month, int day)
                {
                    // No validation: a date such as 2/30 taken from a Holyday rule is stored as
                    // given.
                    mYear = year;
                    mMonth = month;
                    mDay = day;
                }

                /// <summary>
                /// Returns -1, 0 or 1. The comparison never converts to DateTime, so even
                /// impossible dates get a consistent place in the order.
                /// </summary>
                public int CompareTo(Key obj)
                {
                    //年・月・日の順に比較する
                    if (this.mYear < obj.mYear)
                    {
                        return (-1);
                    }
                    if (this.mYear > obj.mYear)
                    {
                        return (1);
                    }
                    if (this.mMonth < obj.mMonth)
                    {
                        return (-1);
                    }
                    if (this.mMonth > obj.mMonth)
                    {
                        return (1);
                    }
                    if (this.mDay < obj.mDay)
                    {
                        return (-1);
                    }
                    if (this.mDay > obj.mDay)
                    {
                        return (1);
                    }
                    return (0);
                }
            }


            /// <summary>
            /// Entries of the result, grouped by Key; each date maps to a list of ResultElem.
            /// </summary>
            private MultiMap<Key, ResultElem> List = new MultiMap<Key, ResultElem>();   //Key順に並べる

            /// <summary>
            /// A public GetEnumerator is enough for C#'s foreach, which is how HolydaysOfMonth
            /// walks a ResultMonth although the class does not implement IEnumerable.
            /// </summary>
            public IEnumerator<ResultElem> GetEnumerator()
            {
                return List.GetValueEnumerator();
            }


        }
        /// <summary>
        /// The rule table. It starts empty, so no holidays are computed until InitByDefaults,
        /// AddRange, AddClone or LoadTextFile fills it.
        /// </summary>
        private ElemMonths mMap = new ElemMonths();
        /// <summary>
        /// When true, HolydaysOfMonth derives substitute and in-between holidays. InitByDefaults
        /// sets it to true, a ClearHolydays rule sets it to false, and a JapanSubstitute rule sets
        /// it from its argument.
        /// </summary>
        public bool IsCalcFurikae = true;

        /// <summary>
        /// AddRule splits each line with this. A Separator rule replaces it for the lines that
        /// follow, and InitByDefaults does not reset it.
        /// </summary>
        private string[] mTextSeparator = new [] { "\t" }; //テキスト解析時のセパレーター
        private string[] defaultTextSeparator = new []{ "\t" }; //省略時は Tab

        /// <summary>
        /// Leaves the rule table empty; see mMap.
        /// </summary>
        public Holydays()
        {

        }

        //---------------------------------

        public static int WeekSunday = 0;
        /// <summary>
        /// Day codes follow System.DayOfWeek numbering, Sunday 0 to Saturday 6, which
        /// calcDayFromHolyweek compares against DateTime.DayOfWeek. UnknownWeek marks rules that
        /// have no weekday.
        /// </summary>
        public static int WeekMonday = 1;
        public static int UnknownWeek = -1;
        


        /// <summary>
        /// Names given to entries the code creates itself; the substitute and in-between names are
        /// used by HolydaysOfMonth.
        /// </summary>
        public static string defaultHolydayName = "休日";
        public static string defaultFurikaeName = "振り替え休日";
        public static string defaultKokuminHolydayName = "国民の休日";

        /// <summary>
        /// A short table with one entry of each ordinary kind (fixed date, n-th Monday, both
        /// equinoxes), a one-year holiday, and a forced substitute plus a forced non-holiday for
        /// 2009; equal yearstart and yearend pin those last three to a single year.
        /// </summary>
        static Elem[] sampleHolydays = {
			/*こどもの日*/new Elem(CalcType.Holyday, 5, 5, "こどもの日"),
            /*海の日*/new Elem(CalcType.Holyweek, 7, 3, "海の日", WeekMonday),
            /*春分の日*/new Elem(CalcType.SyunbunSpring, 3, 0, "春分の日"),
            /*秋分の日*/new Elem(CalcType.SyubunAutumn, 9,0,"秋分の日"),

            /*大喪の礼 1989年2月24日*/new Elem(CalcType.Holyday,2,24,"昭和天皇の大喪の礼",yearstart:1989,yearend:1989),

			/*2009年*/new Elem(CalcType.ForceFurikae,5,6,"振り替え（憲法記念日の）",yearstart:2009,yearend:2009),
			/*2009年*/new Elem(CalcType.ForceNotHolyday,5,7,"木曜日",yearstart:2009,yearend:2009),
        };
        //国民の祝日
        public static Elem[] defaultHolydays = {
            new Elem(CalcType.Holyday,  1, 1, "元旦", yearstart : 1948 ),

			/*成人の日*/new Elem(CalcType.Holyday, 1, 15, "成人の日", yearstart : 1948, yearend : 1999),
			/*建国記念の日*/new Elem(CalcType.Holyday,2,11, "建国記念の日",yearstart : 1966 ),
            /*天皇誕生日*/new Elem(CalcType.Holyday, 4, 29, "天皇誕生日", yearstart : 1948,yearend : 1988 ),
			/*みどりの日*/new Elem(CalcType.Holyday,4,29, "みどりの日", yearstart : 1989 ,yearend : 2006),
			/*昭和の日*/new Elem(CalcType.Holyday,4,29, "昭和の日",  yearstart : 2007 ),
			/*憲法記念日*/new Elem(CalcType.Holyday,5,3, "憲法記念日",yearstart : 1948 ),
			/*みどりの日(2007年～)*/new Elem(CalcType.Holyday,5,4, "みどりの日",yearstart : 2007 ),
			/*こどもの日*/new Elem(CalcType.Holyday,  5, 5, "こどもの日", yearstart : 1948 ),
			/*海の日(7月20日)*/new Elem(CalcType.Holyday,7,20, "海の日",yearstart : 1995 ,yearend : 2002),
			/*敬老の日(9月15日)*/new Elem(CalcType.Holyday,9,15, "敬老の日",yearstart : 1966 ,yearend : 2002),
			/*体育の日(10月10日 10月の第2月曜日)*/new Elem(CalcType.Holyday, 10, 10, "体育の日", yearstart : 1966, yearend : 1999),
			/*文化の日*/new Elem(CalcType.Holyday,11, 3, "文化の日", yearstart : 1948 ),
			/*勤労感謝の日*/new Elem(CalcType.Holyday,11, 23, "勤労感謝の日", yearstart : 1948 ),
			/*天皇誕生日*/new Elem(CalcType.Holyday,12, 23, "天皇誕生日",  yearstart : 1989 ),

			/*成人の日*/new Elem(CalcType.Holyweek,1, 2, "成人の日", WeekMonday, yearstart : 2000 ),
			/*海の日*/new Elem(CalcType.Holyweek,7, 3, "海の日", WeekMonday, yearstart : 2003 ),
			/*敬老の日*/new Elem(CalcType.Holyweek,9, 3, "敬老の日", WeekMonday, yearstart : 2003 ),
			/*体育の日*/new Elem(CalcType.Holyweek,10, 2, "体育の日", WeekMonday, yearstart : 2000 ),

			/*春分*/new Elem(CalcType.SyunbunSpring,3, 0,"春分の日" ),
			/*秋分*/new Elem(CalcType.SyubunAutumn,9, 0,"秋分の日"),

			/*皇太子明仁親王の結婚の儀 1959年4月10日*/new Elem(CalcType.Holyday,4,10,"皇太子明仁親王の結婚の儀",yearstart:1959,yearend:1959),
            /*大喪の礼 1989年2月24日*/new Elem(CalcType.Holyday,2,24,"昭和天皇の大喪の礼",yearstart:1989,yearend:1989),
            /*即位礼正殿の儀 1990年11月12日*/new Elem(CalcType.Holyday,11,12,"即位礼正殿の儀",yearstart:1990,yearend:1990),
            /*皇太子徳仁親王の結婚の儀 1993年6月9日*/new Elem(CalcType.Holyday,6,9,"皇太子徳仁親王の結婚の儀",yearstart:1993,yearend:1993),
		};

        /// <summary>
        /// Day in March of the vernal equinox for 1851 to 2150, or -1 outside that range. The
        /// fraction grows by 0.242194 a year and the integer term (year - 1980) / 4, or (year -
        /// 1983) / 4 before 1980, takes a day back every four years; the cast truncates. For 2024:
        /// 20.8431 + 0.242194 * 44 - 44 / 4 = 20.8431 + 10.6565 - 11 = 20.4996, giving March 20.
        /// </summary>
        public int DayOfSyunbunSpring(int year)
        {
            if (year >= 1851 && year <= 1899)  //OK
            {
                return ((int)(19.8277 + 0.242194 * ((year) - 1980) - (year - 1983) / 4));
            }
            if (year >= 1900 && year <= 1979)
            {
                return ((int)(20.8357 + 0.242194 * ((year) - 1980) - (year - 1983) / 4));
            }
            if (year >= 1980 && year <= 2099)
            {
                return ((int)(20.8431 + 0.242194 * ((year) - 1980) - (year - 1980) / 4));
            }
            else if (year >= 2100 && year <= 2150)
            {
                return ((int)(21.851 + 0.242194 * ((year) - 1980) - (year - 1980) / 4));
            }
            else
            {
                return (-1);
            }
        }
        /// <summary>
        /// Same scheme for the autumn equinox in September, with the same range and -1 result. For
        /// 2024: 23.2488 + 10.6565 - 11 = 22.9053, giving September 22; for 2009: 23.2488 + 7.0236
        /// - 7 = 23.2724, giving September 23.
        /// </summary>
        public int DayOfSyubunAutumn(int year)
        {
            if (year >= 1851 && year <= 1899)  //OK
            {
                return ((int)(22.2588 + 0.242194 * ((year) - 1980) - (year - 1983) / 4));
            }
            if (year >= 1900 && year <= 1979)  //OK
            {
                return ((int)(23.2588 + 0.242194 * ((year) - 1980) - (year - 1983) / 4));
            }
            if (year >= 1980 && year <= 2099)  //OK
            {
                return ((int)(23.2488 + 0.242194 * ((year) - 1980) - (year - 1980) / 4));
            }
            else if(year >= 2100 && year <= 2150)
            {
                return ((int)(24.2488 + 0.242194 * ((year) - 1980) - (year - 1980) / 4));
            }
            else
            {
                return (-1);
            }
        }
        /// <summary>
        /// Resets to the built-in rules: empties the table, turns derivation on, drops DispWeek
        /// names and loads copies of defaultHolydays. That table gives some dates several entries
        /// with year ranges: 4/29 appears under three names for 1948–1988, 1989–2006 and from 2007,
        /// and 成人の日 moves from a fixed 1/15 up to 1999 to the second Monday from 2000. The equinox
        /// entries have no range and so cover every year the formulas support.
        /// </summary>
        public void InitByDefaults()
        {
            mMap.ClearHolydays();
            this.IsCalcFurikae = true;   //振り替え休日計算を行う。

            this.mDispWeeks = null; //曜日表示用の文字列の配列

            this.AddRange(defaultHolydays);
        }
        /// <summary>
        /// Stores a copy of elm, so the caller's object and the static default tables stay
        /// unchanged; returns 0, or -1 when the month is outside 1–12.
        /// </summary>
        public int AddClone(Holydays.Elem elm)
        {
            return (mMap.AddClone(elm));
        }
        /// <summary>
        /// Stores newelm itself without copying; the rule parsers use it because each builds a
        /// fresh Elem.
        /// </summary>
        int AddElem(Holydays.Elem newelm)
        {
            return (mMap.AddElem(newelm));
        }
        /// <summary>
        /// Adds copies of all items and returns the array length; the count includes items that
        /// AddClone refused for a bad month.
        /// </summary>
        public int AddRange(Elem[] list)
        {
            int cnt = 0;
            foreach (Elem item in list)
            {
                AddClone(item);
                cnt++;
            }
            return (cnt);
        }

        // isInYear() 年による適用判断
        // 引数: year  : 計算年
        // s/e : 計算する年の範囲

        int isInYear(int year,int s, int e)
        {
            // Returns 1 when year lies in s..e and 0 otherwise, with 0 meaning an open bound. With
            // s=1948 and e=1999, year 2000 fails the year > e test and gives 0; with s=1948 and
            // e=0, any year from 1948 gives 1; with s=0 and e=1999, any year up to 1999 gives 1.
            if (s == 0 && e == 0)
            {
                return (1);	// 開始年・終了年が 0 の場合
            }
            if (year < s )
            {
                return (0);	// 年が指定の範囲外の場合
            }
            if (e == 0)
            {
                return (1);	// 開始年は指定されているが、終了年が 0 の場合
            }
            if (year > e)
            {
                return (0);	// 年が指定の範囲外の場合
            }
            return (1); 	// 年が指定の範囲内の場合
        }	


        /// <summary>
        /// Day of the month of the n-th given weekday, or -1 when there is none. dec is the number
        /// of days from the 1st to the first such weekday, wrapped into 0..6. January 2023 began on
        /// a Sunday (0), so for the second Monday dec = 1 - 0 = 1 and day = 7*1 + 1 + 1 = 9. A
        /// fifth occurrence past month end, or a year or month that DateTime rejects, gives -1; an
        /// n of 0 or less gives a day of 0 or less, which AddHolyday also discards.
        /// </summary>
        public int calcDayFromHolyweek(int year , int month , int n , int weekday)
        {
            try
            {
                DateTime dt = new DateTime(year, month, 1);
                int day1 = ((int)dt.DayOfWeek);
                int dec = weekday - day1;
                if (dec < 0)
                {
                    dec += 7;
                }


                int day = (7*(n-1) +1) + dec;
                if (day > DateTime.DaysInMonth(year, month))
                {
                    return (-1);    //月末を超える(第5週がない)
                }
                return (day);
            }catch( ArgumentOutOfRangeException )
            {
                return (-1);    //処理せずに終了する
            }


        }
        public Holydays.ResultElem[] CalcHolyday(int year , int month , int day)
        {
            // The whole month, with its derived days and overrides, is computed on every call, so
            // one date costs as much as a month.
            Holydays.ResultMonth rm = HolydaysOfMonth(year, month);

            List<Holydays.ResultElem> list = rm.GetByDay(year, month, day);

            // null, not an empty array, when the date has no entry.
            if (list == null)
            {
                return (null);
            }

            return (list.ToArray());
        }
        /// <summary>
        /// Turns the rules in tgt into dated entries for year and month and adds them to res,
        /// skipping rules outside their year range. tgt is null only when month is outside 1–12.
        /// </summary>
        void AddHolyday(Holydays.ResultMonth res , int year,  int month, List<Holydays.Elem> tgt )
        {
            if (tgt == null)
            {
                return;
            }
            for (int cnt = tgt.Count - 1; cnt >= 0; cnt--)
            {
                Holydays.Elem elm = tgt[cnt];
                if (isInYear(year, elm.mYearstart, elm.mYearend) <= 0)
                {
                    continue;   //指定された年は処理しない
                }

                //elmにセットされた計算を行う
                int day2;
                // A continue inside this switch moves on to the next rule, dropping entries whose
                // day could not be computed. Fixed-day kinds take mDayn as it is, so a rule for
                // 2/30 yields an entry for a date that does not exist.
                switch (elm.mType)
                {
                    case Holydays.CalcType.Holyday:
                        res.Add(Holydays.ResultType.HOLYDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                        break;
                    case Holydays.CalcType.Holyweek:
                        day2 = calcDayFromHolyweek(year, elm.mMonth, elm.mDayn, elm.mWeekday);    //n基準で1日を求めて、週のズレを考慮し、計算する。
                        if (day2 <= 0)
                        {
                            continue;   //生成できない場合。
                        }
                        res.Add(Holydays.ResultType.HOLYDAY, year, elm.mMonth, day2, elm.mName);
                        break;
                    case Holydays.CalcType.SyunbunSpring:
                        // Equinox rules take their month from the rule, 3 or 9 as the Spring and
                        // Autumn parsers set it, and their day from the formula; -1 outside
                        // 1851–2150 drops the entry.
                        day2 = DayOfSyunbunSpring(year);
                        if (day2 <= 0)
                        {
                            continue;   //生成できない場合。
                        }
                        res.Add(Holydays.ResultType.HOLYDAY, year, elm.mMonth, day2, elm.mName);
                        break;
                    case Holydays.CalcType.SyubunAutumn:
                        day2 = DayOfSyubunAutumn(year);
                        if (day2 <= 0)
                        {
                            continue;   //生成できない場合。
                        }
                        res.Add(Holydays.ResultType.HOLYDAY, year, elm.mMonth, day2, elm.mName);
                        break;
                    case Holydays.CalcType.ForceFurikae:
                        res.Add(Holydays.ResultType.ForceFURIKAE, year, elm.mMonth, elm.mDayn, elm.mName);
                        break;
                    case Holydays.CalcType.ForceHolyday:
                        res.Add(Holydays.ResultType.ForceHOLYDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                        break;
                    case Holydays.CalcType.ForceNotHolyday:
                        res.Add(Holydays.ResultType.ForceNOTHOLYDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                        break;
                    case Holydays.CalcType.Weekday:
                        res.Add(Holydays.ResultType.WEEKDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                        break;
                }
            }
        }
        //HolydaysOfMonth() 月間表示用のデータをリスト形式で算出する。
        //引数で与えられた月の前後の月も合わせて計算する。
        public ResultMonth HolydaysOfMonth( int year, int month)
        {
            // The result: only entries dated in the requested year and month end up here, and
            // overrides are added first.
            ResultMonth elmlist = new ResultMonth();
            elmlist.SetCalcMonth(year, month);

            {
                //引数、対象月のリストを検索する
                List<Elem> elmCalcs = mMap.GetMonthMap( month);

                // Scratch list spanning three months: the rules of the requested month and of the
                // months before and after, each with its own year. The neighbours are needed
                // because a holiday at the edge of one month can push a substitute or in-between
                // day across the border, e.g. a Sunday holiday on the last day of a month has its
                // substitute on the 1st of the next.
                ResultMonth monthlist = new ResultMonth();
                AddHolyday(monthlist, year, month, elmCalcs);

                //指定月の前の月・後ろの月・を計算する
                int bm = month - 1;
                // The month before January is December of year - 1, and the month after December
                // is January of year + 1, so neighbour rules are checked against the right year's
                // range.
                int by;
                if (bm < 1)
                {
                    by = year - 1;
                    bm = 12;    //１月の前の月→前の年の１２月 
                }
                else
                {
                    by = year;
                }
                List<Elem> prevHolydays = mMap.GetMonthMap( bm);
                AddHolyday( monthlist, by, bm, prevHolydays);

                int am = month + 1;
                int ay;
                if (am > 12)
                {
                    ay = year + 1;
                    am = 1;
                }
                else
                {
                    ay = year;
                }
                List<Elem> postHolydays = mMap.GetMonthMap( am);
                AddHolyday( monthlist, ay, am, postHolydays);

                // Derived entries are kept apart from monthlist, so the holiday lookups below see
                // only rule-made holidays and a derived day never leads to another derived day.
                List<ResultElem> tmpHolydays = null;    //振り替え休日・国民の休日の計算結果

                if (this.IsCalcFurikae == true)
                {
                    /*以下は、月間情報を走査し、振り替え休日・国民の休日を求める
                     * */

                    tmpHolydays = new List<ResultElem>();

                    //祝日なのに、日曜である
                    foreach(ResultElem ri in monthlist)
                    {
                        // Substitute rule: a HOLYDAY or ForceHOLYDAY falling on a Sunday on or
                        // after 12 April 1973 (isFurikaeYear1973 is true before that date). Before
                        // 2007 the substitute is simply the next day; from 2007 it is the first
                        // day after the Sunday that is not itself a rule-made holiday.
                        if (ri.isHolyday() == true && isFurikaeYear1973(ri.mYear, ri.mMonth, ri.mDay) == false  && isSunday(ri.mYear, ri.mMonth, ri.mDay) == true)
                        {
                            if (ri.mYear < 2007)
                            {
                                try
                                {
                                    // DateTime throws for an entry with an impossible date, and
                                    // the catch then skips only that entry.
                                    DateTime dt = new DateTime(ri.mYear, ri.mMonth, ri.mDay);
                                    DateTime dt2 = dt.AddDays(1);

                                    ResultElem furikaeElem = new ResultElem(ResultType.FURIKAE, dt2.Year, dt2.Month, dt2.Day, defaultFurikaeName);
                                    tmpHolydays.Add(furikaeElem);
                                }
                                catch( ArgumentOutOfRangeException)
                                {
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Sunday 4 May 2008 as a worked case: 5 May is a holiday, so
                                    // dt2 advances, and 6 May is not, so 6 May becomes the
                                    // substitute. The search stops before dt7, so at most six days
                                    // after the Sunday are tried, and none is added if all six are
                                    // holidays.
                                    DateTime dt = new DateTime(ri.mYear, ri.mMonth, ri.mDay);
                                    DateTime dt2 = dt.AddDays(1);
                                    DateTime dt7 = dt.AddDays(7);
                                    while (dt2 < dt7)
                                    {
                                        if (IsHolydayByResult(monthlist, dt2.Year, dt2.Month, dt2.Day) == true)
                                        {
                                            dt2 = dt2.AddDays(1);   //更に次の日を調べる
                                        }
                                        else
                                        {
                                            ResultElem furikaeElem = new ResultElem(ResultType.FURIKAE, dt2.Year, dt2.Month, dt2.Day, defaultFurikaeName);
                                            tmpHolydays.Add(furikaeElem);

                                            break;	//振り替え休日は1日だけ設定する
                                        }
                                    }
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                }
                            }

                        }
                    }

                    //国民の休日
                    foreach (ResultElem ri in monthlist)
                    {
                        // In-between rule from 27 December 1985 on (isKokuminHolyday1985 is true
                        // before it): a single day lying between two holidays becomes
                        // KOKUMINHOLYDAY. Every rule-made holiday in monthlist is tried as the
                        // earlier of the two.
                        if (ri.isHolyday() == true && isKokuminHolyday1985(ri.mYear, ri.mMonth, ri.mDay) == false)
                        {
                            // Before 2007 the day after is passed over when it is a Sunday or
                            // already a substitute, derived or stored; otherwise it becomes an
                            // in-between day if the day after it is a rule-made holiday.
                            if (ri.mYear < 2007)
                            {
                                try
                                {
                                    DateTime dt = new DateTime(ri.mYear, ri.mMonth, ri.mDay);
                                    DateTime dt1 = dt.AddDays(1);   //次の日 
                                    if (isSunday(dt1.Year, dt1.Month, dt1.Day) == true)
                                    {
                                        continue;    //日曜日である
                                    }
                                    if (isFurikae(monthlist, tmpHolydays, dt1.Year, dt1.Month, dt1.Day) == true)
                                    {
                                        continue; //振替休日である  
                                    }
                                    DateTime dt2 = dt.AddDays(2);

                                    if (IsHolydayByResult(monthlist, dt2.Year, dt2.Month, dt2.Day) == true)
                                    {
                                        //次の日は祝日でなく、２日後は祝日

                                        ResultElem kokuminElem = new ResultElem(ResultType.KOKUMINHOLYDAY, dt1.Year, dt1.Month, dt1.Day, defaultKokuminHolydayName);

                                        tmpHolydays.Add(kokuminElem);
                                    }

                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                }
                            }
                            else
                            {
                                // From 2007 the day after is passed over when it is itself a
                                // rule-made holiday. In 2009, 敬老の日 on Monday 21 September and the
                                // equinox on Wednesday 23 September make 22 September an
                                // in-between day.
                                try
                                {
                                    DateTime dt = new DateTime(ri.mYear, ri.mMonth, ri.mDay);
                                    DateTime dt1 = dt.AddDays(1);   //次の日 
                                    if (IsHolydayByResult(monthlist, dt1.Year, dt1.Month, dt1.Day) == true)
                                    {
                                        continue;    //祝日である
                                    }

                                    DateTime dt2 = dt.AddDays(2);

                                    if (IsHolydayByResult(monthlist, dt2.Year, dt2.Month, dt2.Day) == true)
                                    {
                                        //次の日は祝日でなく、２日後は祝日
                                        ResultElem kokuminElem = new ResultElem(ResultType.KOKUMINHOLYDAY, dt1.Year, dt1.Month, dt1.Day, defaultKokuminHolydayName);

                                        tmpHolydays.Add(kokuminElem);
                                    }

                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                }
                            }


                        }
                    }

                }

                //強制休日の処理
                {
                    // Overrides come only from the requested month's force list and are dated in
                    // the requested year. They bypass the scratch list, so they take no part in
                    // the derivation above, and a ForceNOTHOLYDAY does not remove a rule entry:
                    // both stay under the same date.
                    List<Elem> forceElems = mMap.GetForceMap( month);

                    foreach (Elem elm in forceElems)
                    {
                        if (isInYear(year, elm.mYearstart, elm.mYearend) <= 0)
                        {
                            continue;   //指定された年は処理しない
                        }

                        //elmにセットされた計算を行う
                        switch (elm.mType)
                        {
                            case Holydays.CalcType.ForceHolyday:
                                elmlist.Add(Holydays.ResultType.ForceHOLYDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                                break;
                            case Holydays.CalcType.ForceNotHolyday:
                                elmlist.Add(Holydays.ResultType.ForceNOTHOLYDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                                break;
                            case Holydays.CalcType.ForceFurikae:
                                elmlist.Add(Holydays.ResultType.ForceFURIKAE, year, elm.mMonth, elm.mDayn, elm.mName);
                                break;
                            case Holydays.CalcType.ForceKokuminHolyday:
                                elmlist.Add(Holydays.ResultType.ForceKOKUMINHOLYDAY, year, elm.mMonth, elm.mDayn, elm.mName);
                                break;
                        }
                    }

                    //強制休日以外の追加
                    foreach (ResultElem ri in monthlist)
                    {
                        // Neighbour-month entries were only needed for the derivation and are
                        // dropped here.
                        if (ri.mYear == year && ri.mMonth == month)
                        {
                            elmlist.Add(ri);
                        }
                    }
                    // tmpHolydays stays null when IsCalcFurikae is false, so nothing derived is
                    // added.
                    if (tmpHolydays != null)
                    {
                        foreach (ResultElem ri in tmpHolydays)
                        {
                            if (ri.mYear == year && ri.mMonth == month)
                            {
                                elmlist.Add(ri);
                            }
                        }
                    }

                }
            }

            return (elmlist);
        }
        /// <summary>
        /// True when the date is already a substitute, either derived earlier in this
        /// HolydaysOfMonth call (tmp) or stored in res.
        /// </summary>
        bool isFurikae(ResultMonth res , List<ResultElem> tmp , int year , int month , int day)
        {
            foreach( ResultElem elm in tmp )
            {
                if (elm.isFurikae() == true)
                {
                    if (elm.mYear == year && elm.mMonth == month && elm.mDay == day )
                    {
                        return (true);
                    }
                }
            }

            //指定の日を検索
            List<ResultElem> lst = res.GetByDay(year, month, day);
            if (lst == null)
            {
                return (false);
            }
            foreach (ResultElem elm in lst)
            {
                if (elm.isFurikae() == true)
                {
                    return (true);
                }                                
            }

            return (false);
        }
        bool IsHolydayByResult(ResultMonth res, int year, int month, int day)
        {
            // Only HOLYDAY and ForceHOLYDAY entries in res count; derived days are held elsewhere
            // and are not seen here.
            List<ResultElem> lst = res.GetByDay(year, month, day);
            if(lst == null )
            {
                return (false);
            }

            foreach (ResultElem elm in lst)
            {
                if (elm.isHolyday() == true)
                {
                    return (true);
                }
            }

            return (false);
        }


        bool isSunday(int year, int month , int day)
        {
            try
            {
                DateTime dt = new DateTime(year, month, day);
                if (dt.DayOfWeek == DayOfWeek.Sunday)
                {
                    return (true);  //日曜日ならtrue
                }
                else
                {
                    return (false);
                }
            }catch( ArgumentOutOfRangeException)
            {
                return (false); //ありえない日付では当然違う
            }
        }

        bool isFurikaeYear1973(int year , int month , int day)
        {
            // True for dates before 12 April 1973: 11 April 1973 gives true and 12 April 1973
            // gives false. HolydaysOfMonth derives substitutes only where this is false.
            if (year < 1973 || (year == 1973 && (month < 4 || (month == 4 && day < 12))))
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }
        bool isKokuminHolyday1985(int year, int month, int day)
        {
            // True for dates before 27 December 1985; HolydaysOfMonth derives in-between days only
            // where this is false.
            if (year < 1985 || (year == 1985 && (month < 12 || (month == 12 && day < 27))))
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }

        /// <summary>
        /// Display names per weekday code, filled by DispWeek rules; null until the first such
        /// rule, and set back to null by InitByDefaults and ClearHolydays.
        /// </summary>
        string[] mDispWeeks; //曜日表示用の文字列の配列
        //曜日文字列を取得する
        public string GetDispWeek(int wkcode )
        {
            // null both when no names are loaded and when wkcode is out of range or its slot was
            // never set.
            if( mDispWeeks == null )
            {
                return (null);  //計算用に限定。
            }
            if (wkcode >= 0 && wkcode < mDispWeeks.Length)
            {
                return (mDispWeeks[wkcode]);
            }

            return (null);
        }

        /// <summary>
        /// Maps upper-case English weekday names and abbreviations to DayOfWeek codes; built on
        /// first use by SetupWeekStrings.
        /// </summary>
        SortedDictionary<string, int> mWeekStrings;

        //テーブルのルールを読み込む
        int ruleSeparator(string[] strs)
        {
            // Needs the new separator as the second field, split with the current one: with a tab
            // separator, the line Separator, tab, comma makes every later line split on commas.
            // The separator is matched as a whole string, not as a set of characters.
            if (strs.Length < 2)
            {
                return (-1);	// 一行の指定に不足がある
            }
            this.mTextSeparator = new[] { strs[1] };

            return (1); //読み込み成功
        }
        //曜日の文字列と曜日コードの対応を用意する
        void SetupWeekStrings()
        {
            // Built once per instance; later calls return at once. Both THUR. and THU. map to
            // Thursday.
            if( mWeekStrings == null )
            {
                mWeekStrings = new SortedDictionary<string, int>();
                mWeekStrings.Add("SUNDAY", (int)DayOfWeek.Sunday);
                mWeekStrings.Add("SUN.", (int)DayOfWeek.Sunday);
                mWeekStrings.Add("MONDAY", (int)DayOfWeek.Monday);
                mWeekStrings.Add("MON.", (int)DayOfWeek.Monday);
                mWeekStrings.Add("TUESDAY", (int)DayOfWeek.Tuesday);
                mWeekStrings.Add("TUE.", (int)DayOfWeek.Tuesday);
                mWeekStrings.Add("WEDNESDAY", (int)DayOfWeek.Wednesday);
                mWeekStrings.Add("WED.", (int)DayOfWeek.Wednesday);
                mWeekStrings.Add("THURSDAY", (int)DayOfWeek.Thursday);
                mWeekStrings.Add("THUR.", (int)DayOfWeek.Thursday);
                mWeekStrings.Add("THU.", (int)DayOfWeek.Thursday);
                mWeekStrings.Add("FRIDAY", (int)DayOfWeek.Friday);
                mWeekStrings.Add("FRI.", (int)DayOfWeek.Friday);
                mWeekStrings.Add("SATURDAY", (int)DayOfWeek.Saturday);
                mWeekStrings.Add("SAT.", (int)DayOfWeek.Saturday);

            }

        }
        /// <summary>
        /// Names are matched after upper-casing, so monday and Mon. both give 1. Other text is read
        /// as a number: 3 gives 3, while 9 or non-numeric text gives -1, and a negative number is
        /// returned as it is, so callers range-check the result.
        /// </summary>
        int GetWeekCode(string str)
        {
            SetupWeekStrings();

            string strU = str.ToUpper();
            if (mWeekStrings.ContainsKey(strU))
            {
                return (mWeekStrings[strU]);
            }

            int value = GetParseInt(str, -1);
            if (value < 7)
            {
                return (value);
            }

            return (-1);	//生成失敗
        }

        //曜日の表示文字列を設定する
        int ruleDispWeek(string[] strs)
        {


            // Expects DispWeek, a weekday name or code, and the display text. Only codes 0–6 are
            // stored, and an unknown weekday returns 0 with nothing set.
            if (strs.Length < 3)
            {
                return (-1);	// 一行の指定に不足がある
            }

            if (mDispWeeks == null)
            {
                mDispWeeks = new string[8];
            }


            int wk = GetWeekCode(strs[1]);
            if (wk>= 0 && wk < mDispWeeks.Length)
            {
                mDispWeeks[wk] = strs[2];

                return (1); //ok
            }

            return (0);	// 処理しない
        }


        /// <summary>
        /// Only FormatException falls back to def_val; a number too large for int raises
        /// OverflowException, which passes out of AddRule and LoadTextFile.
        /// </summary>
        int GetParseInt(string str, int def_val)
        {
            try
            {
                return int.Parse(str);
            }
            catch (FormatException)
            {

            }


            return (def_val);
        }
        /// <summary>
        /// bool.Parse accepts true or false in any letter case; other text gives def_val.
        /// </summary>
        bool GetParseBool(string str, bool def_val)
        {
            try
            {
                return bool.Parse(str);
            }
            catch (FormatException)
            {

            }


            return (def_val);
        }
        //国民の祝日をクリアする。
        int ruleClearHolydays(string[] strs)
        {
            // Besides emptying the rule table, this turns the derivation off and drops DispWeek
            // names, so a file that starts over with ClearHolydays needs a JapanSubstitute line
            // with True to get substitute and in-between days back. The separator is left as it
            // is.
            if (strs.Length < 1)
            {
                return (-1);	// 一行の指定に不足がある
            }

            mMap.ClearHolydays();
            this.IsCalcFurikae = false;   //振り替え休日計算を行わない。

            this.mDispWeeks = null; //曜日表示用の文字列の配列

            return (1); //読み込み成功
        }
        int ruleJapanSubstitute(string[] strs)
        {
            if (strs.Length < 2)
            {
                return (-1);	// 一行の指定に不足がある
            }

            // Any text that bool.Parse rejects turns the derivation off.
            this.IsCalcFurikae = GetParseBool(strs[1], false);   //国民の祝日（日本）、初期値なし

            return (1); //読み込み成功
        }

        //テーブルのルールを読み込む
        //Holyday	1/1	1948	0	元旦
        int ruleHolyday(string[] strs)
        {
            
            // Line layout: Holyday, month/day, start year, optional end year, optional name. The
            // start year is required and must be 0 or more, 0 meaning no lower bound; a missing,
            // negative or non-numeric end year becomes 0, open-ended. The tab-separated line
            // Holyday 1/1 1948 0 元旦 stores a 1 January rule from 1948 on. Returns AddElem's 0 on
            // success, or -1 for a malformed line or a month outside 1–12; the day is not checked
            // against the month's length.
            if (strs.Length < 3)
            {
                return (-1);	// 一行の指定に不足がある
            }

            //1/1	の 部分
            string mdstr = strs[1];
            string[] mdstrs;
            int month, day;
            {
                // Exactly one slash is accepted; 1/1/2000 or 11 returns -1.
                mdstrs = mdstr.Split('/');
                if (mdstrs.Length == 2)
                {
                    month = GetParseInt(mdstrs[0], -1);
                    day = GetParseInt(mdstrs[1], -1);
                }
                else
                {
                    return (-1);
                }
            }
            if (month <= 0)
            {
                return (-1);
            }
            if (day <= 0)
            {
                return (-1);
            }


            int yearstart;
            yearstart = GetParseInt(strs[2], -1);
            if (yearstart < 0)
            {
                return (-1);
            }
            int yearend = 0;
            if (strs.Length > 3)
            {
                yearend = GetParseInt(strs[3], 0);
                if (yearend < 0)
                {
                    yearend = 0;
                }
            }

            string name = null;
            if (strs.Length > 4)
            {
                name = strs[4];
            }

            Elem line = new Elem(CalcType.Holyday, month, day, name, UnknownWeek ,yearstart ,yearend );

            return ( AddElem( line )); //読み込み成功
        }

        int ruleHolydayByWeek(string[] strs)
        {
            // Layout: HolydayByWeek, month/n, weekday, start year, optional end year, optional
            // name. HolydayByWeek 1/2 MONDAY 2000 0 成人の日 stores the second Monday of January from
            // 2000, weekday code 1, with n kept in mDayn. cnt steps through the fields in order.
            if (strs.Length < 4)
            {
                return (-1);	// 一行の指定に不足がある
            }
            int cnt = 1;	// 項目数を数えるワークの値
            //月/第n週	の 部分
            string mdstr = strs[cnt];
            string[] mdstrs;
            int month, n;
            {
                mdstrs = mdstr.Split('/');
                if (mdstrs.Length == 2)
                {
                    month = GetParseInt(mdstrs[0], -1);
                    n = GetParseInt(mdstrs[1], -1);
                }
                else
                {
                    return (-1);
                }
            }
            if (month <= 0)
            {
                return (-1);
            }
            if (n <= 0)
            {
                return (-1);
            }
            cnt++;

            //曜日の部分

            int wk = GetWeekCode(strs[cnt]);
            // Only 0–6 pass, so a number such as 7 or a negative code is refused here.
            if (wk < 0 || wk > 6)
            {
                return (-1);	// week code is Wrong
            }

            cnt++;
            int yearstart;
            yearstart = GetParseInt(strs[cnt], -1);
            if (yearstart < 0)
            {
                return (-1);
            }
            int yearend = 0;
            cnt++;
            if (strs.Length > cnt)
            {
                yearend = GetParseInt(strs[cnt], 0);
                if (yearend < 0)
                {
                    yearend = 0;
                }
            }

            cnt++;
            string name = null;
            if (strs.Length > cnt)
            {
                name = strs[cnt];
            }

            Elem line = new Elem(CalcType.Holyweek, month, n, name, wk, yearstart, yearend);

            return ( AddElem( line ) ); //読み込み成功

        }
        //Weekday	月/日	開始年	終了年	名称
        int ruleWeekday(string[] strs)
        {
            // Same layout and checks as ruleHolyday, but the rule yields WEEKDAY entries, which
            // count as non-holidays and take no part in the substitute or in-between derivation.
            if (strs.Length < 3)
            {
                return (-1);	// 一行の指定に不足がある
            }

            //月/日   の 部分
            string mdstr = strs[1];
            string[] mdstrs;
            int month, day;
            {
                mdstrs = mdstr.Split('/');
                if (mdstrs.Length == 2)
                {
                    month = GetParseInt(mdstrs[0], -1);
                    day = GetParseInt(mdstrs[1], -1);
                }
                else
                {
                    return (-1);
                }
            }
            if (month <= 0)
            {
                return (-1);
            }
            if (day <= 0)
            {
                return (-1);
            }


            int yearstart;
            yearstart = GetParseInt(strs[2], -1);
            if (yearstart < 0)
            {
                return (-1);
            }
            int yearend = 0;
            if (strs.Length > 3)
            {
                yearend = GetParseInt(strs[3], 0);
                if (yearend < 0)
                {
                    yearend = 0;
                }
            }

            string name = null;
            if (strs.Length > 4)
            {
                name = strs[4];
            }

            Elem line = new Elem(CalcType.Weekday, month, day, name, UnknownWeek , yearstart, yearend);

            return ( AddElem( line )); //読み込み成功
        }

        //春分の日
        int ruleSpringHolyday(string[] strs)
        {
            // Field 1 is not read, and field 2, if present, is the name. The rule always lands in
            // March with no year range, so it yields a day in every year from 1851 to 2150 and
            // nothing outside that range.
            string name = null;
            if (strs.Length > 2)
            {
                name = strs[2];
            }

            Elem line = new Elem(CalcType.SyunbunSpring, 3, 0, name);

            return ( AddElem( line )); //読み込み成功
        }
        //秋分の日
        int ruleAutumnHolyday(string[] strs)
        {

            // As ruleSpringHolyday, but in September with the autumn formula.
            string name = null;
            if (strs.Length > 2)
            {
                name = strs[2];
            }

            Elem line = new Elem(CalcType.SyubunAutumn, 9, 0, name);

            return ( AddElem( line )); //読み込み成功

        }


        SortedDictionary<string, ruleFuncDelegate> mRuleMap;
        delegate int ruleFuncDelegate(string[] strs);


        //テーブルの読み込みルール一覧を作成する
        void SetupRuleMap()
        {
            // Keys are stored upper-case and AddRule upper-cases the command before looking it up,
            // so command words are case-insensitive. AutumnEquinoxDay and VernalEquinoxDay are
            // aliases for the two equinox parsers.
            mRuleMap = new SortedDictionary<string, ruleFuncDelegate>();

            mRuleMap.Add("Separator".ToUpper(), ruleSeparator);
            mRuleMap.Add("JapanSubstitute".ToUpper(), ruleJapanSubstitute);
            mRuleMap.Add("ClearHolydays".ToUpper(), ruleClearHolydays);
            mRuleMap.Add("DispWeek".ToUpper(), ruleDispWeek);
            mRuleMap.Add("Holyday".ToUpper(), ruleHolyday);
            mRuleMap.Add("Weekday".ToUpper(), ruleWeekday);
            mRuleMap.Add("HolydayByWeek".ToUpper(), ruleHolydayByWeek);
            mRuleMap.Add("SpringHolyday".ToUpper(), ruleSpringHolyday);
            mRuleMap.Add("AutumnHolyday".ToUpper(), ruleAutumnHolyday);

            mRuleMap.Add("AutumnEquinoxDay".ToUpper(), ruleAutumnHolyday);
            mRuleMap.Add("VernalEquinoxDay".ToUpper(), ruleSpringHolyday);
        }

        //1行を入力とするルールの分析を行い、どのような動作を行うか決める。
        int AddRule(string cmd)
        {
            // Return codes: -1 for a null or empty line, 0 for a comment line starting with #, -2
            // for an unknown command, otherwise the parser's own result.
            if (cmd == null || cmd.Length <= 0)
            {
                return (-1);
            }

            if (cmd[0] == '#')
            {
                return (0); //'コメント行は読まない
            }

            //文字列の分析を行う

            string[] strs;
            // StringSplitOptions.None keeps empty fields, so two separators in a row leave an
            // empty field: an empty required number fails parsing and rejects the line, while an
            // empty end year becomes 0.
            strs = cmd.Split(mTextSeparator , StringSplitOptions.None);

            //RuleMapの準備
            if (mRuleMap == null)
            {
                // Built lazily on the first line, once per instance.
                SetupRuleMap();
            }

            if (mRuleMap != null)
            {
                // Only the command is upper-cased; the other fields, names included, keep their
                // case.
                string rcmd = strs[0].ToUpper();
                if (mRuleMap.ContainsKey(rcmd))
                {
                    return (mRuleMap[rcmd](strs));
                }
            }

            return (-2);    //指令語を見つけられないケース
        }


        public int LoadTextFile(string fname)
        {
            // Returns -1 when the file is missing; otherwise returns the number of lines read,
            // counting comment and rejected lines alike, since the result of each line is not
            // reported.
            if (!File.Exists(fname))
            {
                return (-1);    //ファイルが存在しない
            }

            //読み込みutf8固定、フォームの標準値であるshift-jisにはしない
            string line ;
            int cntrows = 0;
            // Lines are added to whatever rules are already loaded, so loading the defaults and
            // then a file listing the same holidays gives each such date two entries unless the
            // file begins with ClearHolydays.
            using (StreamReader sr = new StreamReader(fname, System.Text.Encoding.GetEncoding("UTF-8")))
            {
                while ((line = sr.ReadLine()) != null)
                {
                    cntrows++;
                    AddRule(line);
                }
            }

            return (cntrows);
        }



        //月毎の計算要素

        class ElemMonths
        {
            //月の計算ロジック
            public List<Elem>  GetMonthMap(int month)
            {
                // The month must be 1–12; anything else returns null instead of a list.
                if (month < 1 || month > 12)
                {
                    return (null);    //範囲外
                }

                return (mMonthMap[month - 1]);
            }
            public List<Elem> GetForceMap(int month)
            {
                if (month < 1 || month > 12)
                {
                    return (null);    //範囲外
                }

                return (mForceMap[month - 1]);
            }
            /// <summary>
            /// Twelve buckets each, indexed by month - 1: mMonthMap holds the ordinary rules that
            /// AddHolyday expands, and mForceMap holds the four Force kinds that only the override
            /// pass of HolydaysOfMonth reads.
            /// </summary>
            public List<Elem>[]  mMonthMap = new List<Elem>[12];
            public List<Elem>[] mForceMap = new List<Elem>[12];
            public ElemMonths()
            {
                for (int i = 0; i < mMonthMap.Length; i++)
                {
                    mMonthMap[i] = new List<Elem>();
                }
                for (int i = 0; i < mForceMap.Length; i++)
                {
                    mForceMap[i] = new List<Elem>();
                }
            }
            /// <summary>
            /// Replaces every list with a new one instead of clearing it, so a list handed out
            /// earlier by GetMonthMap or GetForceMap keeps its old rules.
            /// </summary>
            public void ClearHolydays()
            {
                for (int i = 0; i < mMonthMap.Length; i++)
                {
                    mMonthMap[i] = new List<Elem>();
                }
                for (int i = 0; i < mForceMap.Length; i++)
                {
                    mForceMap[i] = new List<Elem>();
                }
            }
            /// <summary>
            /// The copy, not elm, is stored, so later edits to elm, for instance to an entry of
            /// defaultHolydays, do not change this table.
            /// </summary>
            public int  AddClone(Elem elm)
            {
                Holydays.Elem newelm = new Elem(elm);

                return (AddElem(newelm));
            }
            public int AddElem(Elem newelm)
            {
                // Months outside 1–12 are refused with -1 and nothing is stored; the day is not
                // checked.
                if (newelm.mMonth < 1 || newelm.mMonth > 12)
                {
                    return (-1);  //範囲外
                }
                // Routes by kind: the four Force kinds go to mForceMap, and every other kind,
                // Weekday included, goes to mMonthMap.
                switch(newelm.mType)
                {
                    default:
                        mMonthMap[newelm.mMonth-1].Add(newelm);
                        break;

                    case CalcType.ForceNotHolyday:
                    case CalcType.ForceHolyday:
                    case CalcType.ForceFurikae:
                    case CalcType.ForceKokuminHolyday:
                        mForceMap[newelm.mMonth - 1].Add(newelm);
                        break;
                }

                return (0);
            }
        }

        //繰り返し参照される値。
        public class Elem
        {
            /// <summary>
            /// A rule. mDayn is the day of the month for fixed-day kinds, the week number n for
            /// Holyweek, and 0 and unread for the equinox kinds. mWeekday matters only for
            /// Holyweek, and a year bound of 0 leaves that side open, as isInYear reads it.
            /// </summary>
            public CalcType mType;    //計算種別
            public int mMonth;        //月 1-12
            public int mDayn;         //日、または第n週
            public string mName;   //名称
            public int mWeekday = -1;    //曜日 0:日曜日 … 6:土曜日
            public int mYearstart; //適用開始年 (0:指定なし)
            public int mYearend;   //適用終了年 (0:指定なし)

            /// <summary>
            /// The defaults leave the weekday unknown (-1) and both year bounds open.
            /// </summary>
            public Elem(CalcType ct,int m, int d, string n, int w = -1 , int yearstart = 0 , int yearend = 0 )
            {
                mType = ct;
                mMonth = m;
                mDayn = d;
                mName = n;
                mWeekday = w;
                mYearstart = yearstart;
                mYearend = yearend;
            }
            /// <summary>
            /// Field-by-field copy used by AddClone.
            /// </summary>
            public Elem(Elem ori )
            {
                mType = ori.mType;
                mMonth = ori.mMonth;
                mDayn = ori.mDayn;
                mName = ori.mName;
                mWeekday = ori.mWeekday;
                mYearstart = ori.mYearstart;
                mYearend = ori.mYearend;
            }
        }


    }
}
