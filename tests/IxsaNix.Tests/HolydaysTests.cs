/*
 * Checks the default holiday rules against known 2015 dates: fixed and Monday-rule holidays, the
 * spring equinox, a substitute holiday and a citizens' holiday between two holidays.
 */
using System.Linq;
using Xunit;

namespace IxsaNix.Tests
{
    /// <summary>
    /// 祝日計算（カレンダーの休日表示が拠る規則）
    /// </summary>
    public class HolydaysTests
    {
        /// <summary>
        /// Builds a fresh Holydays with the default rules on each call and returns that day's
        /// entries, or an empty array when GetByDay gives null for a day with none.
        /// </summary>
        static Holydays.ResultElem[] Day(int y, int m, int d)
        {
            Holydays h = new Holydays();
            h.InitByDefaults();
            return (h.HolydaysOfMonth(y, m).GetByDay(y, m, d) ?? new System.Collections.Generic.List<Holydays.ResultElem>()).ToArray();
        }

        [Fact]
        public void FixedWeekAndEquinoxHolidays()
        {
            Assert.Contains(Day(2015, 1, 1), e => e.isHolyday() && e.mName == "元旦");
            Assert.Contains(Day(2015, 1, 12), e => e.isHolyday() && e.mName == "成人の日");    // 1月第2月曜
            Assert.Contains(Day(2015, 3, 21), e => e.isHolyday() && e.mName == "春分の日");
            Assert.DoesNotContain(Day(2015, 3, 20), e => e.isAnyHolyday());
        }

        [Fact]
        public void SubstituteAndCitizensHolidays()
        {
            // 2015/5/3(日) 憲法記念日 → 5/4,5/5 も祝日なので 5/6 が振り替え休日
            Assert.Contains(Day(2015, 5, 6), e => e.isFurikae());
            // 2015/9/21 敬老の日 と 9/23 秋分の日 に挟まれた 9/22 は国民の休日
            Assert.Contains(Day(2015, 9, 22), e => e.isAnyHolyday() && !e.isHolyday());
            Assert.DoesNotContain(Day(2015, 9, 24), e => e.isAnyHolyday());
        }
    }
}
