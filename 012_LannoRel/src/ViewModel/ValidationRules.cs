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
    /// Requires a whole part of a single 0 or a number with a first digit of 1 to 9, so "05" and "1..2"
    /// fail while "0.5", "5", "12." and "1.25" pass. At most one dot may follow the leading digits.
    /// </summary>
    public class OnlyDecimalsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // At most one dot is allowed, because the "([.][0-9]*)?" group is optional and appears once.
            if (!Regex.IsMatch((string)value, "^(0|[1-9][0-9]*)([.][0-9]*)?$"))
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
