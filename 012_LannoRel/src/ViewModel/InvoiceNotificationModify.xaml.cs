/*
 * Two WPF validation rules that bindings can attach to text input. The first rejects text
 * containing a CJK ideograph. The second reads a leading four-digit year and an optional two-digit
 * month. It requires the year to fall between 2000 and next year, and the month between 1 and 12.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace LannoRel.ViewModel
{
    #region 数据验证规则
    public class OnlyNotChineseCharValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!Regex.IsMatch((string)value, "^[^(\u4E00-\u9FA5)]*$"))
            {
                return new ValidationResult(false, "不能有汉字!");
            }
            return ValidationResult.ValidResult;
        }
    }
    public class DateValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string date = value as string;
            // Input with fewer than four characters skips every check, so "20" is valid.
            if (date.Length >= 4)
            {
                String year = date.Substring(0, 4);
                decimal yearNum;
                // The upper bound is the current year plus one, read from the local clock on each
                // call.
                if (!decimal.TryParse(year, out yearNum) || yearNum > (DateTime.Now.Year + 1))
                {
                    return new ValidationResult(false, "不能大于当前年份!");
                }
                if (yearNum < 2000)
                {
                    return new ValidationResult(false, "不能大于当前年份!");
                }
                if (date.Length >= 6)
                {
                    // Only the two characters after the year count as the month, and anything
                    // after them is ignored; "200113" fails here on month 13.
                    String month = date.Substring(4, 2);
                    decimal monthNum;
                    if (!decimal.TryParse(month, out monthNum) || monthNum > 12 || monthNum < 1)
                    {
                        return new ValidationResult(false, "月份不能大于12!");
                    }
                }
            }
            return ValidationResult.ValidResult;
        }
    }
    #endregion
}
