/*
 * Wraps a time in seconds as a double, with arithmetic and comparison operators against other
 * counters and plain doubles; each operator returns a new value.
 */
namespace IxsaNix.Character
{
	/// <summary>
	/// キャラ等で使用する時間は秒単位で表現する。
	/// この項目は時間の差分を可変レートを適用して求めたものをサポートする。
	/// </summary>
	public struct TimeCounter
	{
		public double Time;
		public TimeCounter(double val)
		{
			Time = val;
		}
		public static TimeCounter operator -(TimeCounter src, TimeCounter dest)
		{
			return new TimeCounter(){  Time = src.Time - dest.Time};
		}
		public static TimeCounter operator -(TimeCounter src, double val)
		{
			return new TimeCounter() { Time = src.Time - val };
		}
		public static TimeCounter operator +(TimeCounter src, TimeCounter dest)
		{
			return new TimeCounter() { Time = src.Time + dest.Time };
		}
		public static TimeCounter operator +(TimeCounter src, double val)
		{
			return new TimeCounter() { Time = src.Time + val };
		}
		/// <summary>
		/// The &gt;= and &lt;= overloads take a plain double, while &lt; and &gt; take another
		/// counter.
		/// </summary>
		public static bool operator >=(TimeCounter src, double dest)
		{
			return src.Time >= dest;
		}
		public static bool operator <=(TimeCounter src,double dest)
		{
			return src.Time <= dest;
		}
		public static bool operator <(TimeCounter src, TimeCounter dest)
		{
			return src.Time < dest.Time;
		}
		public static bool operator >(TimeCounter src, TimeCounter dest)
		{
			return src.Time > dest.Time;
		}
		public static TimeCounter operator /(TimeCounter src, double val)
		{
			var ans = new TimeCounter();
			// A zero divisor returns the time unchanged instead of infinity: 3.0 / 2 gives 1.5,
			// and 3.0 / 0 gives 3.0.
			if( val != 0 ) {
				ans.Time = src.Time / val;
			}else {
				ans.Time = src.Time;
			}
			return ans;
		}
		public static TimeCounter Zero = new TimeCounter(0.0);
	}
}
