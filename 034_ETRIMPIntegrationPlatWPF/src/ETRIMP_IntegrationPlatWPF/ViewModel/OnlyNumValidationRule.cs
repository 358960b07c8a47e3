/*
 * Accepts an optional minus, digits, at most one dot, then digits. Every part is optional, so
 * "-3.5", "-" and even an empty string pass, while "1.2.3" fails.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class OnlyNumValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!Regex.IsMatch((string)value, "^-?[0-9]*(\\.)?[0-9]*$"))
            {
                return new ValidationResult(false, "请输入数字！");
            }
            return ValidationResult.ValidResult;
        }
    }
}
