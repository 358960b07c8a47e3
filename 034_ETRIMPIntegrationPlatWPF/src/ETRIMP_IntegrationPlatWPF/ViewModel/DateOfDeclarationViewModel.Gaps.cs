// Gap of DateOfDeclarationViewModel: string.Convert<T>() stands nowhere in the repository; written from its one
// caller (the year text "2024" read as 1 January 2024).
using System;
using System.Globalization;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    internal static class StringConvertExtensions
    {
        /// <summary>The text as a T; a date given as yyyy, yyyyMM or yyyyMMdd is read as the first day it names.</summary>
        internal static T Convert<T>(this string value)
        {
            DateTime date;
            if (typeof(T) == typeof(DateTime) && DateTime.TryParseExact(value, new[] { "yyyy", "yyyyMM", "yyyyMMdd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return (T)(object)date;
            }
            return (T)System.Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
