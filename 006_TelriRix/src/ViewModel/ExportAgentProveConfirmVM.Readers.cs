using System;
using System.Collections.ObjectModel;
using ElraDor.Interactivity;
using ElraDor.Model;
using Entities;
using Entities.CustomsDeclaration;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    // The small readers and comparers the agent-proof pieces call, written
    // from their call sites: the commodity-check rows are CustomsDeclarationForCheckCmcode (code, name,
    // rebate rate the user chose), the declarations kjdl_info, the code table rows CommodityCode.
    public partial class ExportAgentProveConfirmVM
    {
        internal static object NormalizeText(object value) { return Convert.ToString(value).Trim(); }
        internal static object ToTrimmedText(object value) { return NormalizeText(value); }

        internal static bool TextNotEquals(object text, object other) { return !TextEquals(text, other); }
        internal static bool AreStringsEqual(object text, object other) { return string.Equals((string)text, (string)other); }
        internal static bool AmountEquals(object amount, decimal other) { return Convert.ToDecimal(amount) == other; }
        internal static bool IsOnOrBefore(object date, object limit) { return (DateTime)date <= (DateTime)limit; }
        internal static bool IsOnOrAfter(object date, object limit) { return (DateTime)date >= (DateTime)limit; }

        // commodity-check rows (.SaveCheck SaveCheck)
        internal static object GetCodeMember(object row) { return ((CustomsDeclarationForCheckCmcode)row).cmcode_EffectiveSelected; }
        internal static object GetNameMember(object row) { return ((CustomsDeclarationForCheckCmcode)row).cmname_EffectiveSelected; }
        internal static object GetAmountMember(object row) { return ((CustomsDeclarationForCheckCmcode)row).tsl_EffectiveSelected; }

        // declarations and code table rows (.CodePeriodJoinHelpers key selectors, .CheckContextClosures AdjustmentMatchContext)
        internal static object ReadDeclarationCmcode(object declaration) { return ((kjdl_info)declaration).cmcode; }
        internal static object ReadDeclarationId(object declaration) { return ((kjdl_info)declaration).kjdl_ID; }
        internal static object GetDeclarationCmcode(object declaration) { return ((kjdl_info)declaration).cmcode; }
        internal static object GetDeclarationLjDate(object declaration) { return ((kjdl_info)declaration).lj_date; }
        internal static object ReadCommodityCmcode(object code) { return ((CommodityCode)code).cmcode; }
        internal static object GetCommodityCmcode(object code) { return ((CommodityCode)code).cmcode; }
        internal static object GetCommodityStartDate(object code) { return ((CommodityCode)code).st_date; }
        internal static object GetCommodityEndDate(object code) { return ((CommodityCode)code).end_date; }

        // .RowPairJoinHelpers join keys, the same as DataCheckVM.CommodityPeriodJoin/.SubmissionJoinHelpers's over the export declarations: declaration code
        // (as DataCheckVM.GetCmcode), code-table code (as GetCellValue), the pre-filter member whose name is
        // a hidden string (as DataCheckVM.GetFieldText, read through DataCheckVM.ReadMember), trade-mode code
        // (as GetTdcode).
        internal static object GetFirstMember(object declaration) { return ((kjdl_info)declaration).cmcode; }
        internal static object GetSecondMember(object code) { return ((CommodityCode)code).cmcode; }
        internal static object GetTextMember(object declaration) { return DataCheckVM.ReadMember(declaration, HiddenMemberName); }
        internal static object GetTradeNameMember(object tradeMode) { return ((TradeMode)tradeMode).tdcode; }
        internal static object ReadValue(object item) { return Convert.ToString(item); }
        private static readonly string HiddenMemberName = string.Empty;

        // .RowPairJoinHelpers's status update of the declarations of one check item (the same statement .GridEditingAndCmname UpdataFlag builds)
        private static string BuildSplxQuery(MiroMex.CustomerDeclarationQuery query, object col, object colValue, object whereFile, object whereValue)
        {
            return query.UpdateModelToDataBase(Convert.ToString(col), Convert.ToString(colValue), Convert.ToString(whereFile), Convert.ToString(whereValue));
        }

        // .UnpricedJoinAndHandlers SelectCmcodeOnClick: the clicked code goes into the row (as DataCheckVM.UiAndDateHelpers SetCmcodeValue)
        private static void SetCmcodeValue(object row, object value) { DataCheckVM.SetCmcodeValue(row, value); }

        internal static object GetCommandParameter(ExCommandParameter parameter) { return parameter.Parameter; }

        private static void ClearCmcodeCollection(ObservableCollection<CustomsDeclarationForCheckCmcode> rows) { rows.Clear(); }
        private static void ClearCheckCollection(ObservableCollection<DataCheckTdcodeModel> rows) { rows.Clear(); }
    }
}
