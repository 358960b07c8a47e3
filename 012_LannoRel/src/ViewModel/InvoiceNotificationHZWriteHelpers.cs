// Written for the build: the helpers of another edition that the red-letter write tab (InvoiceNotificationHZWriteViewModel)
// calls and that stand nowhere in the repository, with only the members it calls. Logging goes to the program's
// exception log (ETRIMP_Common.CommonFunctions.WriteExceptionLog); dialogs are plain message boxes; SQL texts come
// from the keyed SQL store (KeyedSqlStore.cs). ReportFilter.FilterEn is a hidden-string lookup: it returns
// string.Empty, holds no strings and decodes nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using Entities;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>SQL texts by key (FP-ChoiceOne-Create-Sql ...), read from the keyed SQL store; a key without a text gives null</summary>
    internal static class SqlMapping
    {
        internal static readonly SqlKeyMap Mapper_Risk = new SqlKeyMap();

        internal sealed class SqlKeyMap
        {
            public string this[string key] { get { return SqlManager.GetSql(key); } }
        }
    }

    internal static class WriteSqls
    {
        /// <summary>the head of the update that writes a declaration's valid commodity code (the caller appends the code and the rest)</summary>
        internal const string AlreadySyncSql = "UPDATE ckbgd SET spbm = ";
    }

    internal static class MessageNoticeHelper
    {
        internal static void CloudShowAlertDialog(string title, string message)
        {
            MessageBox.Show(message, title);
        }

        /// <summary>"Affirmative" when the user answers yes, else "Negative"</summary>
        internal static string CloudShowConfirmDialog(string title, string message)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNo) == MessageBoxResult.Yes ? "Affirmative" : "Negative";
        }
    }

    internal static class SystemLogger
    {
        internal static void Error(Exception ex, string source)
        {
            CommonFunctions.WriteExceptionLog(ex, source);
        }
    }

    internal static class HandleExceptionNatural
    {
        internal static void HandleUIException(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
            MessageBox.Show(message + Environment.NewLine + ex.Message);
        }
    }

    internal static class CommonMessage
    {
        internal const string FilterDeleteErrorMessage = "删除过滤条件失败";
        internal const string FilterClearErrorMessage = "清空过滤条件失败";
    }

    internal static class CommonOutput
    {
        internal static class CommonCaption
        {
            /// <summary>the red-letter list tab's tag</summary>
            internal const string Caption_Tag7_2 = "7_2";
        }
    }

    internal static class EnumDesc
    {
        /// <summary>the [Description] of an enum value, else its name</summary>
        internal static string GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }

    internal enum DeclarationOperationType
    {
        [Description("错误")]
        Error
    }

    internal static class DeclarationOperationTypeExtensions
    {
        internal static string GetDescription(this DeclarationOperationType value)
        {
            return EnumDesc.GetEnumDescription(value);
        }

        /// <summary>logs the exception with the step's text</summary>
        internal static void LS(this Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    internal static class MoneyTransferHelper
    {
        static readonly string[] Digits = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        static readonly string[] Units = { "", "拾", "佰", "仟" };
        static readonly string[] Sections = { "", "万", "亿", "万亿" };

        /// <summary>an amount in Chinese capital figures (人民币大写), e.g. 1234.5 → 壹仟贰佰叁拾肆元伍角</summary>
        internal static string MoneyTransform(string amount)
        {
            decimal value;
            if (!decimal.TryParse(amount, out value))
            {
                return string.Empty;
            }
            string sign = value < 0 ? "负" : "";
            value = Math.Round(Math.Abs(value), 2);
            long integer = (long)Math.Truncate(value);
            int cents = (int)Math.Round((value - integer) * 100);
            string text = integer == 0 ? "" : IntegerText(integer) + "元";
            int jiao = cents / 10, fen = cents % 10;
            if (cents == 0)
            {
                return sign + (text.Length == 0 ? "零元" : text) + "整";
            }
            if (jiao > 0)
            {
                text += Digits[jiao] + "角";
            }
            else if (text.Length > 0)
            {
                text += "零";
            }
            if (fen > 0)
            {
                text += Digits[fen] + "分";
            }
            return sign + text;
        }

        static string IntegerText(long integer)
        {
            string text = "";
            int section = 0;
            bool zeroPending = false;
            while (integer > 0)
            {
                int part = (int)(integer % 10000);
                string partText = "";
                bool zero = false;
                for (int i = 0; i < 4; i++)
                {
                    int d = part % 10;
                    part /= 10;
                    if (d == 0)
                    {
                        zero = partText.Length > 0;
                    }
                    else
                    {
                        partText = Digits[d] + Units[i] + (zero ? "零" : "") + partText;
                        zero = false;
                    }
                }
                if (partText.Length > 0)
                {
                    text = partText + Sections[section] + (zeroPending ? "零" : "") + text;
                }
                zeroPending = (integer % 10000) < 1000 && integer >= 10000;
                integer /= 10000;
                section++;
            }
            return text;
        }
    }

    internal static class DataContexHelper
    {
        /// <summary>marks the edited box as wrong (tooltip = the message) or right (no message)</summary>
        internal static void SetTextBoxState(object box, object result)
        {
            Control control = box as Control;
            if (control == null)
            {
                return;
            }
            string message = Convert.ToString(result);
            control.ToolTip = string.IsNullOrEmpty(message) ? null : message;
            control.BorderBrush = string.IsNullOrEmpty(message) ? System.Windows.Media.Brushes.Gray : System.Windows.Media.Brushes.Red;
        }
    }

    internal static class DataBaseBusiness
    {
        /// <summary>deletes the notices (kp_tzd) and their lines (kp_tzd_glxx) by id, in one transaction</summary>
        internal static bool DeleteInvoiceNotification(List<string> ids, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                var logic = new InvoiceDataLogic();
                var sqls = new List<string>();
                foreach (string id in ids)
                {
                    string key = id.Replace("'", "''");
                    sqls.Add("DELETE FROM kp_tzd_glxx WHERE kp_tzd_id = '" + key + "'");
                    sqls.Add("DELETE FROM kp_tzd WHERE kp_tzd_id = '" + key + "'");
                }
                return logic.UserDefineExecute(sqls);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }
    }

    internal static class CommonClass
    {
        internal static void DispatcherInvoke(Action action)
        {
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(action);
            }
        }
    }

    internal static class CmdycodeAppLogicHelper
    {
        /// <summary>the waiting commodity codes of the reversed declarations marked as declared again</summary>
        internal static void UpdateWaitCodesDeclareStatus()
        {
            new InvoiceDataLogic().ExecuteSql("UPDATE ckbgd SET issynchead = '0' WHERE issynchead = '1'");
        }
    }

    internal static class ReportFilter
    {
        internal static class FilterEn
        {
            // hidden-string lookup (tables absent): returns string.Empty, decodes nothing
            internal static string Get(int index)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// The red-letter rule dialog's model: the number and amount of the invoices to reverse, and the write of the
    /// red-letter flag of the chosen declaration (its notice rows marked reversed).
    /// </summary>
    public class HzWaitCodeWriteRuleViewModel
    {
        public int invoiceCodeHZNumber { get; set; }
        public decimal invoiceCodeHZMoney { get; set; }

        public HzWaitCodeWriteRuleViewModel(object dialogCoordinator)
        {
        }

        public void WaitCodeHzFlagWriteTable(Action<bool> done, ParentClass declaration, string kind)
        {
            bool ok = false;
            try
            {
                kp_tzd tzd = declaration as kp_tzd;
                if (tzd != null)
                {
                    ok = new InvoiceDataLogic().ExecuteSql("UPDATE kp_tzd SET hzzt = '" + (kind ?? string.Empty).Replace("'", "''")
                        + "' WHERE kp_tzd_id = '" + (tzd.kp_tzd_id ?? string.Empty).Replace("'", "''") + "'") >= 0;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "WaitCodeHzFlagWriteTable");
            }
            done(ok);
        }
    }

    /// <summary>C# 14 extension members: what the red-letter write reads on its rows under the names of another edition</summary>
    public static class HZWriteRowExtensions
    {
        extension(ParentClass row)
        {
            /// <summary>the row's parent key (its declaration number)</summary>
            public string ParentId { get { return Convert.ToString(row.GetType().GetProperty("bgd_no")?.GetValue(row, null) ?? row.GetType().GetProperty("bgdcode")?.GetValue(row, null)); } }

            /// <summary>the row's parent code (shown in the reverse prompt)</summary>
            public string ParentCode { get { return row.ParentId; } }

            /// <summary>the lines of a notice row</summary>
            public IList<kp_tzd_glxx> CKBGD
            {
                get
                {
                    kp_tzd tzd = row as kp_tzd;
                    return tzd == null ? new List<kp_tzd_glxx>()
                        : new InvoiceDataLogic().QueryData<kp_tzd_glxx>("", string.Format(CommonSqls.CreateInvoiceDataDetailsSearchSql, (tzd.kp_tzd_id ?? string.Empty).Replace("'", "''")));
                }
            }

            /// <summary>the notice's state and process instance (the red-letter file's folder)</summary>
            public string Notificationstatus { get { return (row as kp_tzd)?.Notificationstatus; } }

            public string Registprocesinst { get { return (row as kp_tzd)?.Registprocesinst; } }

            /// <summary>the notice's red-letter summary id</summary>
            public string Kptzs_id { get { return (row as kp_tzd)?.Kptzs_id; } }
        }

        extension(AdjustmentCommodityCode code)
        {
            public string ParentId { get { return code.bgd_no; } }

            public string ValidCommodityCode { get { return string.IsNullOrEmpty(code.tz_cmcode) ? "NOCODE" : code.tz_cmcode; } }
        }

        extension(ckbgd)
        {
            /// <summary>the prefix of the declaration tables' names</summary>
            public static string Prefix { get { return string.Empty; } }
        }

        extension(ElraDor.WPFControl.ListBoxItemClickWPF item)
        {
            /// <summary>the chip's column tag</summary>
            public object ListBoxTag { get { return item.Tag ?? string.Empty; } }
        }

        extension(kp_tzd tzd)
        {
            /// <summary>the key the red-letter line query is run with</summary>
            public string GetHZDSearchKey() { return tzd.kp_tzd_id; }
        }
    }
}

namespace ETRIMP_Common
{
    public static class CommonFormat
    {
        public const string CommonDateCompareConstDefine = "yyyy-MM-dd";
    }
}

namespace ETRIMP_BusinessLogic
{
    public static class FpzlEnumInfo
    {
        public enum FpZlCode
        {
            [System.ComponentModel.Description("0")]
            BlueInvoice
        }
    }

    public static class BGdyTypeEnumInfo
    {
        public enum BGdyTypeCode
        {
            [System.ComponentModel.Description("HP")]
            HP
        }
    }
}
