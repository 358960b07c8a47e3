// Names piece DetailCollectingViewModel.InputCollectionAndBadData (the screen's query condition, InputCollection)
// uses and nothing declares, written from its uses:
// - Properties.Resources: the SQL fragments of a .resx that stands nowhere. Each is the plainest
//   text its use implies, with the columns of the code's other SQL (sb_ym/sb_pc of the period,
//   ColumnTemp.ToFilterString; the connectors and bracket forms of the twin DBTSViewModel.QueryAndInput
//   InputCollection); a value is a ? mark whose value InputCollection records (ConditionValue) and
//   hands the screen's DataBizLogic as ConditionParameters. A fragment whose filter nothing shows (deleted data, data kind, long/short
//   term, haul, 2014 version) is empty: it adds no condition.
// - TableStructureConsts: the table-type lists the piece tests; nothing names their members, so
//   no type is in them; DataKind is the private column the twin hands the advanced filter.
// - the fields isPoup, noCols, importanceCommontEntity and the helpers of SaveBadzDataExcel.
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using Entities;

namespace ETRIMP_DetailCollectingApp.Properties
{
    internal static class Resources
    {
        internal static string logic_sentence_and { get { return " and "; } }
        internal static string logic_sentence_andPrefix { get { return " and "; } }
        internal static string filter_delete_dataTime { get { return string.Empty; } }
        internal static string filter_delete_dataPeriod { get { return string.Empty; } }
        internal static string filter_delete_dataKind { get { return string.Empty; } }
        internal static string filter_delete_dataKindFirst { get { return "{0}"; } }
        internal static string filter_appendCondition { get { return string.Empty; } }
        internal static string filter_haulIrrelevant { get { return string.Empty; } }
        internal static string filter_shortTerm { get { return string.Empty; } }
        internal static string filter_longTerm { get { return string.Empty; } }
        internal static string filter_timeList_begin { get { return "sb_ym in ("; } }
        internal static string filter_timeList_andBegin { get { return " and sb_ym in ("; } }
        internal static string filter_timeList_content { get { return "?,"; } }
        internal static string filter_declaration { get { return "("; } }
        internal static string filter_decalation_content { get { return "(sb_ym=? and sb_pc=?) or"; } }
        internal static string filter_decalation_middleContent { get { return "sb_ym=? or"; } }
        internal static string filter_decalation_lastContent { get { return ")"; } }
        internal static string filter_decalation_lastContentFormal { get { return "("; } }
        internal static string filter_noShowData { get { return "{0}({1})"; } }
        internal static string filter_replace_old { get { return TableStructureConsts.DataKind; } }
        internal static string filter_replace_new { get { return TableStructureConsts.DataKind; } }
        internal static string filter_dataStringFilter { get { return " and ({0})"; } }
        internal static string filter_dataStringFirst { get { return "({0})"; } }
        internal static string filter_importance_date { get { return "sb_ym=?"; } }
        internal static string filter_importance_int { get { return " and sb_pc=?"; } }
        internal static string filter_importance_none { get { return "1=1"; } }
        internal static string filter_not_decalation { get { return "1=1"; } }
        internal static string filter_version2014_high { get { return string.Empty; } }
        internal static string filter_version2014_low { get { return string.Empty; } }
        internal static string filter_version2014_middle { get { return string.Empty; } }
        internal static string filter_endLink { get { return string.Empty; } }
        internal static string filter_sorted_time { get { return "sb_ym between ? and ?"; } }
        internal static string filter_select_startTime { get { return "01"; } }
        internal static string filter_select_endTime { get { return "12"; } }
        internal static string entity_columnName { get { return "ItemName"; } }
        internal static string entity_columnCaption { get { return "cName"; } }
        internal static string 錯誤_單案測算程序啟動失敗 { get { return "单案测算程序启动失败!"; } }
    }
}

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// 表结构常量: the table-type lists InputCollection tests (nothing names a member: empty)
    /// </summary>
    internal static class TableStructureConsts
    {
        internal static readonly string[] 类型库长效药针 = new string[0];
        internal static readonly string[] 类型库短效药针 = new string[0];
        internal static readonly string[] 类型库附加过滤 = new string[0];
        internal static readonly string[] 类型库重要普查品 = new string[0];
        internal const string DataKind = "CUSTOMS_CODE";
        internal const string DataKindTable = "";
        internal const string DeclareIntTable = "cmdy_info";
    }
}

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    internal static class LogHelper
    {
        internal static void WriteError(Exception ex, string text)
        {
            CommonFunctions.WriteExceptionLog(ex, text);
        }
    }

    public partial class DetailCollectingViewModel
    {
        /// <summary>弹出模式 (the screen is not a pop-up; nothing sets it)</summary>
        private bool isPoup;

        /// <summary>the values of the ? marks of the condition InputCollection builds, in their order</summary>
        private readonly List<string> conditionValues = new List<string>();

        /// <summary>the number search's value of its condition "bgd_no like ?" (KssbWhere)</summary>
        private string numberValue;

        /// <summary>a value of the condition being built: recorded for its ? mark, and given back</summary>
        private string ConditionValue(string value)
        {
            conditionValues.Add(value ?? string.Empty);
            return value;
        }

        /// <summary>the built condition; its marks' values go to the screen's DataBizLogic, whose queries take them</summary>
        private string ConditionValues(string condition)
        {
            _dataBizLogic.ConditionParameters = conditionValues.ToArray();
            return condition;
        }

        /// <summary>the texts of the active filters (QueryData takes them from the filter list as FilterTexts)</summary>
        private List<string> noCols = new List<string>();

        /// <summary>the chosen declaration period</summary>
        private ColumnTemp importanceCommontEntity
        {
            get { return ImportanceCommanCollectionItem; }
        }

        private TorvoNix.DataBizLogic dataBizLogic
        {
            get { return _dataBizLogic; }
        }

        private DradaZo.DetailCollectionBizLogic systemConfigBizLogic
        {
            get { return new DradaZo.DetailCollectionBizLogic(); }
        }

        private Dictionary<string, Dictionary<string, object>> dicValueClassDataGrid
        {
            get { return EntityXml; }
        }

        /// <summary>
        /// the value under key as T; default when absent or not of that form. As a flag (bool) a value that is no
        /// true/false counts as set when it is not empty
        /// </summary>
        private static T GetPropertyValue<T>(Dictionary<string, string> values, string key)
        {
            string value;
            bool flag;
            if (values == null || !values.TryGetValue(key, out value) || value == null)
                return default(T);
            if (typeof(T) == typeof(bool) && !bool.TryParse(value, out flag))
                return (T)(object)(value.Length > 0);
            try
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        private static void WriteLog(Exception ex)
        {
            CommonFunctions.WriteLog(ex);
        }
    }
}
