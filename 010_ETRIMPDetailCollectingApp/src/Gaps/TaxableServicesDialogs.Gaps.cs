// Names the taxable-services add/modify dialogs (AddUpdHtysInfoViewModel, AddUpdKyqdInfoViewModel,
// AddUpdTlhyInfoViewModel, AddUpdSyykSbViewModel) use and that stand nowhere, written from their uses.
using System;
using System.Data;
using ETRIMP_Common;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// The htys dialog's property-change names: "htys_info_" + the field whose list it raises.
    /// </summary>
    public enum Enm_Htys_info
    {
        htys_info_bicode,
        htys_info_sk_bicode,
        htys_info_cmcode,
        htys_info_gbcode
    }

    /// <summary>
    /// Table names the kyqd dialog reads.
    /// </summary>
    public static class CommonStrings
    {
        /// <summary>币种表 (the table the SC no-receipt dialog reads its currencies from).</summary>
        public const string SYS_CURRENCYTYPE = "currency_type";
    }

    /// <summary>
    /// Table and field names of the tlhy (铁路货运) dialog. Only the table name is shown by the
    /// dialog itself (its key tlhy_ID, entity tlhy_info); the amount field names are chosen plainly.
    /// </summary>
    public static class SCInfoConfigInfo
    {
        public const string TD_SC_TLHY_INFO_TABLENAME = "tlhy_info";
        /// <summary>Field-setting table of the entity (LoadEntitiesDictionary's second argument): the table itself, as the other dialogs pass theirs.</summary>
        public const string TNTlhyCodingtbl = "tlhy_info";
        /// <summary>减免税代码表.</summary>
        public const string TNJmsCodingtbl = "jms_code";
        public const string TLSMt = "tls_amt";
        public const string TLCMt = "tlc_amt";
        public const string TCEMt = "tce_amt";
        public const string TSCOMt = "tsco_amt";
        public const string TTotalMt = "total_amt";
    }

    public partial class AddUpdKyqdInfoViewModel
    {
        /// <summary>
        /// 加载具有特殊表规则的下拉框: the exemption-type list of the special code tables.
        /// </summary>
        private void LoadSpecialTable()
        {
            dtqshjlb = tableCode.Get_kyqshjlb_mb().Tables[0];
        }
    }

    internal static class ExceptionLogExtensions
    {
        /// <summary>Writes the exception to the program's exception log (CommonFunctions).</summary>
        internal static void WriteExceptionLog(this Exception ex, string where)
        {
            CommonFunctions.WriteExceptionLog(ex, where);
        }
    }
}

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// The dialog calls of the taxable-services opener (TaxableServicesViewModel.DetailModifyOrAddHandler), under the names it uses,
    /// onto the dialogs' own members.
    /// </summary>
    internal static class TaxableServicesDialogCalls
    {
        /// <summary>申报状态: every taxable-services dialog declares its own isDeclare property (some main-screen dialogs IsDeclare).</summary>
        internal static void BindParameter(this ElraDor.WPFWindow.AddUpdBaseVM dialog, bool isDeclare)
        {
            System.Reflection.PropertyInfo property = dialog.GetType().GetProperty("isDeclare") ?? dialog.GetType().GetProperty("IsDeclare");
            if (property != null)
            {
                property.SetValue(dialog, isDeclare, null);
            }
        }

        /// <summary>加载数据 (Initial).</summary>
        internal static void InitData(this ElraDor.WPFWindow.AddUpdBaseVM dialog)
        {
            dialog.Initial();
        }

        /// <summary>弹出页面 (ThisWin).</summary>
        internal static void SetWindow(this ElraDor.WPFWindow.AddUpdBaseVM dialog, System.Windows.Window window)
        {
            dialog.ThisWin = window;
        }

        /// <summary>the opener's exceptions go to the exception log with the operation's name.</summary>
        internal static void Handler(this Exception ex, string operation)
        {
            CommonFunctions.WriteExceptionLog(ex, operation);
        }
    }
}
