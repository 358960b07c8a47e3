/*
 * WPF validation rule that checks a CCYYMMDD string one prefix at a time, so text that is too
 * short to judge is accepted while the user is still typing.
 */
using System;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
   public class DateValidationRule:ValidationRule
    {
        //进出口日期验证 格式：CCYYMMDD
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string date = value as string;
            // Input under four characters, such as "20", passes unchecked, and the day digits are
            // never checked at all.
            if (date.Length >= 4)
            {
                string strYear = date.Substring(0, 4);
                decimal year;
                // The year must lie between 2000 and the current year plus one, so "1999" is
                // rejected.
                if (!decimal.TryParse(strYear, out year) || year > (decimal)(DateTime.Now.Year + 1)
                    || year < (decimal)2000)
                {
                    return new ValidationResult(false, "输入日期无效！");
                }
                // The month is checked only once six characters exist: "201513" fails on month 13,
                // and "2015" alone is accepted.
                if (date.Length >= 6)
                {
                    string strMonth = date.Substring(4, 2);
                    decimal month;
                    if (!decimal.TryParse(strMonth, out month) || month > 12
                        || month < 1)
                    {
                        return new ValidationResult(false, "输入日期无效！");
                    }
                }
            }
            return ValidationResult.ValidResult;

        }
    }
}
