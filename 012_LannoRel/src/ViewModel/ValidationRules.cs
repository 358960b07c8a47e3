using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Accepts one or more ASCII digits. An empty string fails because of the plus, so the field
    /// cannot be left blank.
    /// </summary>
    public class OnlyNumValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The value is cast straight to string. A non-string value throws here, and a null
            // value is handed to Regex.IsMatch.
            if (!Regex.IsMatch((string)value, "^[0-9]+$"))
            {
                return new ValidationResult(false, "不能包含除数字之外的任何字符!");
            }
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Requires a first digit of 1 to 9, so "0.5" and "05" fail while "5", "12.", "1.25" and "1..2"
    /// pass. Any number of dots may follow the leading digits.
    /// </summary>
    public class OnlyDecimalsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Dots may repeat, because "[.]*" allows zero or more of them.
            if (!Regex.IsMatch((string)value, "^[1-9][0-9]*[.]*[0-9]*$"))
            {
                return new ValidationResult(false, "不能包含除数字之外的任何字符!");
            }
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Accepts one or more ASCII letters or digits. Other characters, including Chinese characters
    /// and spaces, fail, and so does an empty string.
    /// </summary>
    public class OnlyNumOrCharValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!Regex.IsMatch((string)value, "^[a-zA-Z0-9]+$"))
            {
                return new ValidationResult(false, "不能包含特殊字符和中文!");
            }
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Only ASCII letters pass this pattern; a single digit makes the value fail.
    /// </summary>
    public class OnlyNumAndCharValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!Regex.IsMatch((string)value, "^[a-zA-Z]+$"))
            {
                return new ValidationResult(false, "不能包含特殊字符和中文!");
            }
            return ValidationResult.ValidResult;
        }
    }
}
