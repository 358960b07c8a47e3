/*
 * Checks a typed date string piece by piece: the first four characters must be a year from 2000 to
 * next year, and characters five and six a month from 1 to 12; shorter input passes, so partial
 * entry isn't flagged.
 */
using System;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    public class DateValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string s = value as string;
            if (s.Length < 4)
                return ValidationResult.ValidResult;

            string y = s.Substring(0, 4);
            decimal yNum;
            if (!decimal.TryParse(y, out yNum) || yNum > DateTime.Now.Year + 1 || yNum < 2000)
                return new ValidationResult(false, "单证年份错误!");
            if (s.Length < 6)
                return ValidationResult.ValidResult;

            string m = s.Substring(4, 2);
            decimal mNum;
            // For example, "202413" gives month 13 and fails.
            if (!decimal.TryParse(m, out mNum) || mNum > 12 || mNum < 1)
                return new ValidationResult(false, "单证月份错误!");
            return ValidationResult.ValidResult;
        }
    }
}
