using System;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Conversion helpers the pieces call as value.ConvertTo&lt;int&gt;(), row.GetString(column), scalar.ToInt32() (written for the build).
    /// </summary>
    internal static class StringExtensions
    {
        /// <summary>
        /// Converts the text to T; an empty text gives default(T). A text that does not convert throws.
        /// </summary>
        internal static T ConvertTo<T>(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return default(T);
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// The column's value as text (DBNull gives an empty text).
        /// </summary>
        internal static string GetString(this System.Data.DataRow row, string column)
        {
            return Convert.ToString(row[column]);
        }

        /// <summary>
        /// A scalar result as int (null or DBNull gives 0).
        /// </summary>
        internal static int ToInt32(this object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }
    }
}
