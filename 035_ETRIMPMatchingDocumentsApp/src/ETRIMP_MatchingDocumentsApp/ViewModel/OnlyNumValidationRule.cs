namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    using System;
    using System.Windows.Controls;
    using System.Text.RegularExpressions;
    
    /// <summary>
    /// Indicates Only numbers of validation
    /// </summary>
    public class OnlyNumValidationRule : ValidationRule
    {
        /// <summary>
        /// Validate method of verification rules
        /// </summary>
        /// <param name="value">Input value</param>
        /// <param name="cultureInfo">The current Culture</param>
        /// <returns>Validation results</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Determine whether the string is a number
            bool isDecimal = Regex.IsMatch((string)value, "^[0-9]*$");
            // The pattern allows zero digits, so an empty string passes; a non-string value throws
            // at the cast rather than failing validation.
            if (isDecimal == false)
            {
                return new ValidationResult(false, "请输入数字");
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
    }

    /// <summary>
    /// 小数验证
    /// </summary>
    public class OnlyDecimalsValidationRule : ValidationRule
    {
        /// <summary>
        /// Validate method of verification rules
        /// </summary>
        /// <param name="value">Input value</param>
        /// <param name="cultureInfo">The current Culture</param>
        /// <returns>Validation results</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Determine whether the string is a number
            bool isDecimal = Regex.IsMatch(value.ToString(), "^(0|[1-9][0-9]*)([.][0-9]*)?$");
            // The whole part is a single 0 or starts with 1 to 9, and at most one dot follows it,
            // so "0.5" passes while "05", "1.2.3" and an empty input fail.
            if (isDecimal == false)
            {
                return new ValidationResult(false, "请输入数字");
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
    }

    /// <summary>
    /// Accepts only ASCII digits and Latin letters; an empty string passes, and a non-string value
    /// throws at the cast.
    /// </summary>
    public class OnlyNumOrCharValidationRule : ValidationRule
    {
        /// <summary>
        /// Validate method of verification rules
        /// </summary>
        /// <param name="value">Input value</param>
        /// <param name="cultureInfo">The current Culture</param>
        /// <returns>Validation results</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Determine whether the string is a number
            bool isDecimal = Regex.IsMatch((string)value, "^[0-9a-zA-Z]*$");
            if (isDecimal == false)
            {
                return new ValidationResult(false, "请输入数字或字母");
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
    }

    /// <summary>
    /// 日期验证
    /// </summary>
    public class DateValidationRule : ValidationRule
    {
        /// <summary>
        /// Validate method of verification rules
        /// </summary>
        /// <param name="value">Input value</param>
        /// <param name="cultureInfo">The current Culture</param>
        /// <returns>Validation results</returns>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string date = value as string;
            int tempdate;
            // int.TryParse fails for null, empty text or values past the int range, so all of
            // these return the digits message.
            bool isdate = int.TryParse(date, out tempdate);
            string year;
            string month;
            if (!isdate)
            {
                return new ValidationResult(false, "请输入数字");
            }
            // Input shorter than four characters passes, so partial typing such as "20" is
            // accepted.
            if (date.Length >= 4)
            {
                year = date.Substring(0, 4);
                // The year is the first four characters and must lie from 2000 to the current year
                // plus one, so in 2024 "2026" fails.
                if (Convert.ToDecimal(year) < 2000)
                {
                    return new ValidationResult(false, "日期格式不合法");
                }

                // The upper year bound follows the current system clock.
                if (Convert.ToDecimal(year) > DateTime.Now.Year + 1)
                {
                    return new ValidationResult(false, "日期格式不合法");
                }
            }
            else
            {
                return ValidationResult.ValidResult;
            }

            // With four or five characters only the year is checked; characters after the sixth
            // are never checked, so "2020011" passes.
            if (date.Length >= 6)
            {
                // Characters 5 and 6 are the month, from 01 to 12; "202013" fails and "202000"
                // fails.
                month = date.Substring(4, 2);
                if (Convert.ToDecimal(month) < 1)
                {
                    return new ValidationResult(false, "日期格式不合法");
                }

                if (Convert.ToDecimal(month) > 12)
                {
                    return new ValidationResult(false, "日期格式不合法");
                }

                return ValidationResult.ValidResult;
            }

            return ValidationResult.ValidResult;
        }
    }
}
