using System;

namespace ShareTable
{
    /// <summary>
    /// 資料型別轉換 for the DAO classes: a null value, or text that is empty or not a number/date,
    /// gives 0 (or null for a date), so a missing search value or an empty total reads as nothing.
    /// </summary>
    public static class DBConver
    {
        public static int ToInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }

        /// <summary>
        /// Rounds to the nearest whole number.
        /// </summary>
        public static int ToInt(decimal? value)
        {
            return Convert.ToInt32(value ?? 0);
        }

        public static short ToShort(short value)
        {
            return value;
        }

        public static short ToShort(short? value)
        {
            return value ?? 0;
        }

        /// <summary>
        /// Throws OverflowException past Int16's range, rather than giving a wrong number.
        /// </summary>
        public static short ToShort(int value)
        {
            return Convert.ToInt16(value);
        }

        public static short ToShort(string value)
        {
            short result;
            return short.TryParse(value, out result) ? result : (short)0;
        }

        public static DateTime? ToDate(string value)
        {
            DateTime result;
            return DateTime.TryParse(value, out result) ? result : (DateTime?)null;
        }

        public static decimal ToDecimal(decimal? value)
        {
            return value ?? 0;
        }
    }
}
