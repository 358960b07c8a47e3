/*
 * Validation rule that limits the text to 80 bytes as counted by Encoding.Default, not to 80
 * characters.
 */
using System.Text;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public  class OnlyCpnameMaxLengthValidationRule:ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {  if (Encoding.Default.GetByteCount((string)value) > 80)
            
            {
                // The message's limit of 40 holds when each character takes two bytes in that
                // encoding.
                return new ValidationResult(false, "不能超过40个字符！");
            }
            return ValidationResult.ValidResult;

        }
    }
}
