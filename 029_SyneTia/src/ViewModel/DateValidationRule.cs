/*
 * Validates text entered as year digits followed by month digits. The first four characters must
 * form a year from 2000 to next year, and characters five and six must form a month from 1 to 12.
 * Shorter input passes the checks it cannot reach yet, so the field can be validated while it is
 * being typed.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 日期格式验证类
    /// </summary>
    public class DateValidationRule:ValidationRule
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture information.</param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string s = value as string;
            // Under four characters nothing is checked; for example, "202" is valid.
            if (s.Length < 4)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                string year = (string)s.Substring(0, 4);
                decimal yearNum;
                // The upper bound follows the clock: if the current year is Y, then Y+1 passes and
                // Y+2 fails.
                if (!decimal.TryParse(year, out yearNum) || yearNum > DateTime.Now.Year + 1)
                {
                    return new ValidationResult(false, "年份不能大于明年！"); ;
                }

                if (yearNum < 2000)
                {
                    return new ValidationResult(false, "年份不能大于明年！"); ;
                }
            }

            if (s.Length < 6)
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                // Characters after the sixth are never inspected, so "202413" fails on month 13
                // while "2024011" passes.
                string month = (string)s.Substring(4, 2);
                decimal monthNum;

                if (!decimal.TryParse(month, out monthNum) || monthNum > 12)
                {
                    return new ValidationResult(false, "月份不能大于12！"); ;
                }

                if (monthNum < 1)
                {
                    return new ValidationResult(false, "月份不能大于12！"); ;
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
