// Helpers the RiskControlBizLogic pieces call but that stand in none of them (declared here, typed
// and written as their call sites need).
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// 风控导入参照数据 (034 RCDataImportViewModel's lookup tables): the rows of the list the
        /// condition names, that is the risk-control table of that name; a name that is no table
        /// gives one empty table.
        /// </summary>
        public DataSet GetRiskDataImportList(string condition)
        {
            if (dataOperate.GetTableColNames(condition).Count == 0)
            {
                DataSet empty = new DataSet();
                empty.Tables.Add(new DataTable());
                return empty;
            }
            return dataOperate.Query("SELECT * FROM " + condition);
        }

        /// <summary>Text value for a quoted SQL literal: single quotes doubled.</summary>
        private static string ApplyTextReplace(string text)
        {
            return text == null ? string.Empty : text.Replace("'", "''");
        }

        /// <summary>Boolean cell text as the 1/0 the tables store.</summary>
        private static string FormatBoolText(string text)
        {
            bool value;
            if (bool.TryParse(text, out value))
                return value ? "1" : "0";
            return text == "1" ? "1" : "0";
        }

        private static DateTime ParseDateText(string text)
        {
            return Convert.ToDateTime(text);
        }

        /// <summary>
        /// Text of an XML file that failed to load, with the bare ampersands (not starting an
        /// entity) escaped so that it loads.
        /// </summary>
        private static string SolveXmlText(string path)
        {
            string text = File.ReadAllText(path, Encoding.UTF8);
            return Regex.Replace(text, "&(?!(amp|lt|gt|quot|apos|#[0-9]+|#x[0-9a-fA-F]+);)", "&amp;");
        }

        /// <summary>
        /// SET clause of the UPDATE for a modified row: the same columns and value forms as
        /// AddLink/AddValueLink, with lastupdateddate set to the new time stamp.
        /// </summary>
        private string GetUpdateSetSql(DataRow dr, string nowTime)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = dr.Table;
            foreach (DataColumn column in dt.Columns)
            {
                if (column.ColumnName == "id" || column.ReadOnly || column.Caption.IndexOf("#") >= 0 || column.Caption.IndexOf("$") != -1)
                    continue;
                if (sb.Length > 0)
                    sb.Append(",");
                string text = dr[column].ToString().Trim();
                sb.Append(column.ColumnName).Append("=");
                if (column.ColumnName == "lastupdateddate")
                    sb.Append("'" + ApplyTextReplace(nowTime) + "'");
                else if (column.DataType == typeof(string))
                    sb.Append("'" + ApplyTextReplace(text) + "'");
                else if (column.DataType == typeof(DateTime))
                    sb.Append(text == "" || text == "null" || Convert.ToDateTime(text).Year == 1899 ? "null" : "'" + Convert.ToDateTime(text).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'");
                else if (column.DataType == typeof(bool))
                    sb.Append(FormatBoolText(text));
                else
                    sb.Append(text == "" ? "null" : text);
            }
            return sb.ToString();
        }
            // Column values of the two GetInserttzdData overloads (RiskControlBizLogic.InsertTzdData.cs), in the
        // column order 013 InvoiceDataLogic.HzdTzdData spells out for the same notice row: supplier id,
        // contract, then the enterprise's name, registration no., address, phone, bank, account.
        private static string GetGhsValue(Entities.WM.RiskControlEntities.GhsRecord ghs) { return ghs.ghs_id; }
        private static string GetGxhtValue(Entities.WM.RiskControlEntities.gxht gxht) { return gxht.gxht_id; }
        private static string GetRdxxValue1(Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx) { return rdxx.name; }
        private static string GetRdxxValue2(Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx) { return rdxx.nsrdj_no; }
        private static string GetRdxxValue3(Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx) { return rdxx.address; }
        private static string GetRdxxValue4(Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx) { return rdxx.qyfr_tel; }
        private static string GetRdxxValue5(Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx) { return rdxx.bkname; }
        private static string GetRdxxValue6(Entities.PlatFormEntities.EnterpriceRDXXEntity rdxx) { return rdxx.acc_no; }
        private static string GetGouGhsValue1(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.ghs_id; }
        private static string GetGouGxhtValue(Entities.WM.RiskControlEntities.gou_gxht gxht) { return gxht.gxht_id; }
        private static string GetGouGhsValue2(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.nsrmc; }
        private static string GetGouGhsValue3(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.nsrdj_no; }
        private static string GetGouGhsValue4(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.scjydz; }
        private static string GetGouGhsValue5(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.lxdh; }
        private static string GetGouGhsValue6(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.khh; }
        private static string GetGouGhsValue7(Entities.WM.RiskControlEntities.gou_ghs ghs) { return ghs.acc_no; }
        /// <summary>The notice number of the notice row (the kptzs the other overload takes).</summary>
        private static object GetTzdValue(Entities.WM.RiskControlEntities.kp_tzd tzd) { return tzd.Kptzs_no; }
        private static string FormatTzdValue(object value) { return Convert.ToString(value); }
    }
}
