using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ElraDor.Model;
using Entities;
using Entities.YCSBEntities;
using ETRIMP_Common;
using HlPairJoin;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Members the AI customs and invoice download calls and that stand nowhere, written from their
    /// uses. Column names behind hidden strings are looked up as the twin helpers in
    /// AICustomsAndInvoiceDownload.xaml.cs look them up.
    /// </summary>
    public partial class AICustomsAndInvoiceDownloadVM
    {
        internal static object GetLocalizedText(int id)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        internal static object TrimString(object text) { return ((string)text).Trim(); }

        /// <summary>A cell of a DataRow or a value of a downloaded record (dictionary) by column name.</summary>
        internal static object GetRowValue(object row, object column)
        {
            DataRow dataRow = row as DataRow;
            return dataRow != null ? dataRow[(string)column] : ((Dictionary<string, object>)row)[(string)column];
        }

        internal static void LogException(System.Exception ex, object message)
        {
            CommonFunctions.WriteExceptionLog(ex, (string)message);
        }

        private static void CloseWindow(Window win)
        {
            if (win != null) win.Close();
        }

        /// <summary>
        /// The declaration rows already stored for the downloaded numbers: condition is the quoted,
        /// comma-joined list of declaration number + item number the caller builds.
        /// </summary>
        internal static object GetBgdInfo(CustomerDeclarationQuery query, string condition)
        {
            if (string.IsNullOrEmpty(condition)) return null;
            return query.GetTableInfo("select bgd_no, spxh from t_ckbgd_info where bgd_no + spxh in (" + condition + ")");
        }

        // First join of the invoice de-duplication: the same code column as its twins
        // (GetTrimmedCode / ReadStringFromObject / CreateRowPair).
        private static string GetInvoiceJoinKey(Dictionary<string, object> e) { return GetTrimmedCode(e); }

        private static string GetCmCodeFromRow(object e) { return ReadStringFromObject(e); }

        private static DictRowPair<Dictionary<string, object>, DataRow> CreateDictRowPair(Dictionary<string, object> e, object o) { return CreateRowPair(e, o); }

        /// <summary>Records that carry the trade-mode value the next join on tdcode reads (as HasValue).</summary>
        private static bool IsRecordIncluded(Dictionary<string, object> e) { return HasValue(e); }

        private static void SetCustomsQyId(AICustomsBGDEntity entity, string value) { entity.qyId = value; }

        private static void SetCustomsYhId(AICustomsBGDEntity entity, string value) { entity.yhId = value; }

        private static string GetConfigQyId(AIjinglingConfigurationEntity settings) { return settings.qyId; }

        private static string GetConfigYhId(AIjinglingConfigurationEntity settings) { return settings.yhId; }

        private static void SetInvoiceNumber(BGDEntity body, string value) { body.invNo = value; }

        private static void SetBgdNumber(BGDEntity body, string value) { body.bgdNo = value; }

        private static void SetTsFlag(BGDEntity body, string value) { body.tsFlag = value; }

        private static void SetSbFlag(BGDEntity body, string value) { body.sbFlag = value; }

        private static void SetXxqqFlag(BGDEntity body, string value) { body.xxqqFlag = value; }

        private static void CreateXmlNode(OptionXmlCommon option, string nodeName, string keyName, string valueContent)
        {
            option.CreateNode(nodeName, keyName, valueContent);
        }

        /// <summary>The trade-mode settings of the option file (tdcode,tdname,set,tax rebate), as DataCheckVM parses them.</summary>
        private sealed class TaxRebateTdcodeHolder
        {
            public List<DataCheckTdcodeModel> Records;

            public void ParseLine(string line)
            {
                string[] o = line.Trim().Split(',');
                if (o.Length > 3)
                {
                    Records.Add(new DataCheckTdcodeModel { tdcode = o[0], tdname = o[1], isSetting = o[2].ToUpper() == "Y", IsTaxRebate = o[3].ToUpper() == "Y" });
                }
            }
        }

        /// <summary>Matches a setting to the record's trade mode (the key the tdcode join uses).</summary>
        private sealed class TdcodeFilter
        {
            public TaxRebateTdcodeHolder LineParser;
            public Dictionary<string, object> Values;

            public bool MatchesTdcode(DataCheckTdcodeModel model)
            {
                return model.tdcode == Values[Resources2.CryptoHelper.DecryptPayloadText(12042)].ToString().Trim();
            }
        }

        /// <summary>Option-list names the result panel checks with OptionXmlCommon.IsNodeNotExist (node, NAME key).</summary>
        private static class ConstantClasses
        {
            public const string CustomerDeclarationOptionListXmlPath = "CustomerDeclarationOptionList";
            public const string NodeCheckResult = "CheckResult";
        }
    }
}
