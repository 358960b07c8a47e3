using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 纯数字或字母验证类
    /// </summary>
    public class OnlyNumOrCharValidationRule : ValidationRule
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture information.</param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Only ASCII letters and digits match; an empty string matches too, so blank input is
            // valid.
            if (!Regex.IsMatch((string)value, "^[0-9a-zA-Z]*$"))
            {
                // A failed result carries this message into the binding's validation errors.
                return new ValidationResult(false, "必须是纯数字或字母！"); ;
            }

            return ValidationResult.ValidResult;
        }
    }
}
