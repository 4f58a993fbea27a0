// Stand-in for the Welririx framework (Core): lenient conversions; empty or bad input gives the default.
using System;
using System.Globalization;

namespace Welririx.Core
{
	public static class Converter
	{
		public static string CastToString(object p_Value)
		{
			if (p_Value == null || p_Value is DBNull)
			{
				return NullDefault.StringDefault;
			}
			return Convert.ToString(p_Value, CultureInfo.CurrentCulture);
		}

		public static int CastToInt(object p_Value)
		{
			double value = CastToDouble(p_Value);
			// Whole part only: 2.9 hours is 2 hours.
			return value > int.MaxValue || value < int.MinValue ? NullDefault.IntDefault : (int)Math.Truncate(value);
		}

		public static double CastToDouble(object p_Value)
		{
			if (p_Value is IConvertible && !(p_Value is string) && !(p_Value is DateTime) && !(p_Value is DBNull))
			{
				return Convert.ToDouble(p_Value, CultureInfo.InvariantCulture);
			}
			double value;
			return double.TryParse(CastToString(p_Value), NumberStyles.Any, CultureInfo.CurrentCulture, out value) ? value : NullDefault.DoubleDefault;
		}

		public static DateTime CastToDateTime(object p_Value)
		{
			if (p_Value is DateTime)
			{
				return (DateTime)p_Value;
			}
			DateTime value;
			return DateTime.TryParse(CastToString(p_Value), CultureInfo.CurrentCulture, DateTimeStyles.None, out value) ? value : NullDefault.DateTimeDefault;
		}
	}
}
