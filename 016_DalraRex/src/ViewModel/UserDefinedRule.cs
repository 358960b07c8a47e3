/*
 * Three WPF validation rules that each test the bound value against a different regular expression
 * kept in DefinedCommonClass. Each returns an invalid result with the same error message when the
 * text does not match, and the valid result otherwise. They keep no state, so bindings can use
 * them independently.
 */
using ETRIMP_Common;
using System.Windows.Controls;


namespace DalraRex.ViewModel
{
    public class OnlyNumValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // Casting assumes the bound value is a string. The accepted format lives in
            // DefinedCommonClass, so changing what passes means editing that constant rather than
            // this rule.
            if (!(System.Text.RegularExpressions.Regex.IsMatch((string)value, DefinedCommonClass.RegularNumberPom))) 
                return new ValidationResult(false, "输入格式错误!");

            return ValidationResult.ValidResult;
        }
    }

    public class OnlyNumOrCharValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!(System.Text.RegularExpressions.Regex.IsMatch((string)value, DefinedCommonClass.RegularNumberOrCharNetWeight)))
                return new ValidationResult(false, "输入格式错误!");

            return ValidationResult.ValidResult;
        }

    }

    public class OnlyDecimalsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (!(System.Text.RegularExpressions.Regex.IsMatch((string)value, DefinedCommonClass.RegularNumberOrDecimalsPositive)))
                return new ValidationResult(false, "输入格式错误!");

            return ValidationResult.ValidResult;
        }

    }
}
