/*
 * Provides WPF validation rules that check bound text input as a whole number, a decimal, letters
 * and digits only, or a date prefix giving year then month. Each rule returns a failed
 * ValidationResult carrying a message or ValidationResult.ValidResult, and never changes the
 * value. A parameterless void delegate type is also declared on the partial view model.
 */
#region 引用命名空间
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using EvmeBex;
using TelriRix.Helper;
using MiroMex;
using System.Windows.Controls.Primitives;
#endregion

namespace TelriRix.ViewModel
{
    public partial class ImportDownloadVM : ObservableObject
    {
        public delegate void WBReadCard();
    }

    /// <summary>
    /// 验证只能输入数字
    /// </summary>
    public class OnlyNumValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The pattern accepts "0" or digits without a leading zero, so "12" passes while "012"
            // and the empty string fail.
            if (!Regex.IsMatch((value as String), "^([1-9]\\d*|0)$"))
                return new ValidationResult(false, "只能输入数字");
            return ValidationResult.ValidResult;
        }
    }
    /// <summary>
    /// 验证只能输入数字or小数点
    /// </summary>
    public class OnlyDecimalsValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // At most one dot and a leading digit are required: "12" and "12." pass, ".5" and
            // "1.2.3" fail.
            if (!Regex.IsMatch((value as String), "^[0-9]+\\.?[0-9]*$"))
                return new ValidationResult(false, "只能输入数字");
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// 验证只能输入数字or字母
    /// </summary>
    public class OnlyNumOrCharValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The match looks for any disallowed character, so the empty string passes.
            if (Regex.IsMatch((value as String), "[^0-9a-zA-Z]"))
                return new ValidationResult(false, "只能输入字母");
            return ValidationResult.ValidResult;
        }
    }
    /// <summary>
    /// 验证日期输入合法
    /// </summary>
    public class DateValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            var timeStr = value as String;
            // Only the prefix that has been typed is checked, so strings shorter than four
            // characters pass.
            if (timeStr.Length >= 4)
            {
                var year = timeStr.Substring(0, 4);
                decimal yearNum;
                // The year must lie from 2000 to next year inclusive.
                if (!decimal.TryParse(year, out yearNum) || yearNum > DateTime.Now.Year + 1 || yearNum < 2000)
                    return new ValidationResult(false, "年份输入不合法");
            }
            // A day part is never checked, so "20231399" fails on month 13 but "20230199" passes.
            if (timeStr.Length >= 6)
            {
                var month = timeStr.Substring(4, 2);
                decimal monthNum;
                if (!decimal.TryParse(month, out monthNum) || monthNum > 12 || monthNum < 1)
                    return new ValidationResult(false, "月份输入不合法");
            }
            return ValidationResult.ValidResult;
        }
    }
}
