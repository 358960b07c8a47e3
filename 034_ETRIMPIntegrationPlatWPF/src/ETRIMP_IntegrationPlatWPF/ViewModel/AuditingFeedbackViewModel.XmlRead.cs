// Written for the build: what the audit-feedback page's read of the SC/WM result XML (pieces E .ProcessAuditFeedback/.ReceiptXmlReread/.CheckXmlDataLog/.JsonAndPriceChecks/.CommodityInfo/.InsertFeedback/.DeleteAndSysInfo/.SysinfAndColumns, M .ReadProduceXml, .StatusUpdates, .ControlLookups, .ColumnHelpers, .FeedbackXmlUpdate) uses and no
// file declares - obfuscated fields (typed by their uses), small helpers named by the callers, and plain stand-ins for
// another product's helpers (the subscription check's device validation refuses: no device is found here).
using System;
using System.Collections.Generic;
using System.Data;
using DradaZo;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel
    {
        /// <summary>the submit time of the result read in (the 单证 rows carry it as submitTime)</summary>
        private string resultSubmitTime = string.Empty;
        /// <summary>the year of the result read in (createYear)</summary>
        private string resultCreateYear = string.Empty;
        /// <summary>set when the 单证 rows got their submit time and year: only those rows are replaced</summary>
        private bool hasSubmitTimeAndYear;
        /// <summary>the report-data logic: code lists, server time, check results</summary>
        private readonly IntelligentReportDataCheckLogic KShA9d31Gu = new IntelligentReportDataCheckLogic();
        /// <summary>the commodity catalogue read (selectprameter): the page's logic object</summary>
        private IntelligentBussinessInformationCheckScore _iserver { get { return LICSzjNSqt; } }
        /// <summary>the map of declaration node names to the e-tax column names</summary>
        private readonly ColumnNameMap columnNameMap = new ColumnNameMap();

        /// <summary>writes the rows read for one table to the local database (M .TableUpdate Update); NeedUpd and sb_ym: the rows are inserted as read</summary>
        public void Update_vfp(DataTable dt, string TabName, ref bool bTran, bool NeedUpd, string sb_ym)
        {
            Update(dt, TabName, ref bTran);
        }

        private void AppendToLog(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        /// <summary>the service subscription stored locally (table SysInfo: PersonNameOrAppCode, TelePhone, Addr)</summary>
        private DataSet GetSubscribeInfo()
        {
            return new EvmeBex.DataOperate().ForIdataReader("select PersonNameOrAppCode, TelePhone, Addr from SysInfo");
        }

        /// <summary>the business-information check's result is shown as the feedback list's check result</summary>
        private void BindCheckResult(DataSet ds)
        {
            CheckResult = ds;
        }

        /// <summary>the last business-information check result (BindCheckResult)</summary>
        public DataSet CheckResult { get; private set; }

        /// <summary>declaration node names to e-tax column names, read from the local table ColNameToEtaxName (the name itself when none is stored)</summary>
        private sealed class ColumnNameMap
        {
            private Dictionary<string, string> map;
            private Dictionary<string, string> Load()
            {
                if (map == null)
                {
                    map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    DataSet ds = new EvmeBex.DataOperate().ForIdataReader("select colname, etaxname, wmsqetaxname from ColNameToEtaxName");
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            map[dr["colname"].ToString()] = dr["etaxname"].ToString();
                            map["01|" + dr["colname"]] = dr["wmsqetaxname"].ToString();
                        }
                    }
                }
                return map;
            }
            public string GetColNameToEtaxName(string nodeName, bool fallBack)
            {
                string name;
                return Load().TryGetValue(nodeName, out name) && name.Length > 0 ? name : (fallBack ? nodeName : string.Empty);
            }
            public string GetColNameToWmsqEtaxName(string nodeName, bool fallBack, string kind)
            {
                string name;
                return Load().TryGetValue(kind + "|" + nodeName, out name) && name.Length > 0 ? name : (fallBack ? nodeName : string.Empty);
            }
        }

        /// <summary>the result of the device validation (PublicClass.ValidatinnEquipment)</summary>
        private sealed class APILogicCode
        {
            public bool issucess;
            public string errInfo = string.Empty;
        }

        /// <summary>stand-in for another product's device validation: no device is attached here, so it always refuses</summary>
        private static class PublicClass
        {
            public static string tkclientid = string.Empty;
            public static void ValidatinnEquipment(string cpcode, out APILogicCode result)
            {
                result = new APILogicCode { issucess = false, errInfo = "no device" };
            }
        }

        /// <summary>stand-in for another product's login message builder: the login file's path beside the program</summary>
        private static class APIXmlHelper
        {
            public static string CreateLoginXml(string nsrdjNo, string shxyNo, string cpcode)
            {
                return System.IO.Path.Combine(GlobalSystemParam.SetupDirectory, "login.xml");
            }
        }

        /// <summary>stand-in for another product's SQL helper: the screen-control queries run on the local database</summary>
        private static class SQLHelper
        {
            public static EvmeBex.DataOperate CreateHelper() { return new EvmeBex.DataOperate(); }
            public static DataSet GetDataSet(EvmeBex.DataOperate helper, string sql) { return helper.ForIdataReader(sql); }
        }

        /// <summary>stand-in for another product's insurance core: the centre number is the declarer's registration number (NsrdjNo)</summary>
        private static class BaoXianCore
        {
            public static string getCenterNumber() { return GlobalSystemParam.NsrdjNo; }
        }
    }

    /// <summary>StringEqual: the case-insensitive comparison the XML read's column mapping uses</summary>
    internal static class AuditingFeedbackStringExtensions
    {
        public static bool StringEqual(this string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
