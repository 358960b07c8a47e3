using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 纯数字验证类
    /// </summary>
    public class OnlyNumValidationRule : ValidationRule
    {
        /// <summary>
        /// Validates the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="cultureInfo">The culture information.</param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The star quantifier accepts an empty string, so a blank field passes and only
            // non-digit characters fail.
            if (!Regex.IsMatch((string)value, "^[0-9]*$"))
            {
                // Only this rule's message reaches the binding's validation error; the caller
                // decides how to show it.
                return new ValidationResult(false ,"必须是纯数字！"); ;
            }

            return ValidationResult.ValidResult;
        }
    }
}
