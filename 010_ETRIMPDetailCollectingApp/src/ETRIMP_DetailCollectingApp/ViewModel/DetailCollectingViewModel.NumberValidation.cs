/*
 * Two WPF validation rules for bound text, each returning a failure with a message or ValidResult.
 */
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
	//校验数字
	public class OnlyNumValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// Accepts signed decimals without leading zeros: "-12.5" and "0" pass, "012" and "1."
			// fail.
			if (!Regex.IsMatch((string)value, "^[-+]?(0|([1-9]\\d*))(\\.\\d+)?$"))
			{
				return new ValidationResult(false, "请输入4位及10位整数!");
			}

			return ValidationResult.ValidResult;
		}
	}
	//校验数字或字符
	public class OnlyNumOrCharValidationRule : ValidationRule
	{
		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// Only uppercase letters, digits, '-', '_' and '#'; empty input fails.
			if (!Regex.IsMatch((string)value, @"(^[A-Z0-9-_#]+$)"))
			{
				return new ValidationResult(false, "请在主体及工位填之前,输入正确的区号及手机号!");
			}
			return ValidationResult.ValidResult;
		}
	}
}
