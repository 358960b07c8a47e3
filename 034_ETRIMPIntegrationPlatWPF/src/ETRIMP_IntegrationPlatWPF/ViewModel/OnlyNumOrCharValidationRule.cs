/*
 * Accepts one or more ASCII letters, digits or dots. "ab.12" passes, while an empty string or
 * "a-b" fails and returns the message.
 */
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class OnlyNumOrCharValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!Regex.IsMatch((string)value, "^([a-zA-Z0-9]|[.])+$"))
            {
                return new ValidationResult(false, "请输入字母或数字！");
            }
            return ValidationResult.ValidResult;
        }
    }
}
