/*
 * Turns one declaration form inside an XML document into data rows and records how many there are.
 * A suffix is looked up by form name to find that form's CUSTOMS_DECLARE_BASE node. In preview
 * mode only the records are counted into dec.Num. In import mode a row is built for each record:
 * element names are mapped to column names, values are normalised and trimmed, a GUID key is set
 * and total columns are computed. Form-specific helpers then adjust the batch before it is
 * imported into ds.Tables[0]. Any exception is written to the log and not rethrown.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using ETRIMP_BusinessLogic;
using System.Runtime.CompilerServices;
using ETRIMP_Common;
using OnlineDeclarationAppAppBizLogic;
using System.Web;
using Entities;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        #region 解析xml
        /// <summary>
        /// 解析xml生成datatable
        /// </summary>
        /// <param name="document">xml文档</param>
        /// <param name="nameSpaces">命名空间</param>
        /// <param name="dic">xml->数据库字段对应关系</param>
        /// <param name="ds">总datatable</param>
        /// <param name="strName">申报表名称</param>
        /// <param name="dec">申报表</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetSbXmlResult(XmlDocument document, string nameSpaces, Dictionary<string, string> dic, DataSet ds, string strName, Declare dec, bool IsImport)
        {
            try
            {
                string bzvalue = string.Empty;
                // The form name is the key to a suffix for the Data element name; when strName is
                // not a key, bzvalue stays empty and the path uses plain st:Data.
                Dictionary<string, string> newbzdm = uhuddlyWoD.Get_NewbzdsDm_List("内外销标识", "报关单业务类型");
                if (newbzdm.Keys.Contains(strName))
                {
                    bzvalue = newbzdm[strName];
                }
                XmlNamespaceManager xmlNM = new XmlNamespaceManager(document.NameTable);
                // XPath can only match namespaced elements through a prefix, so the form's
                // namespace is bound to "st" here; every step of the path below must carry it.
                xmlNM.AddNamespace("st", nameSpaces);
                // For a suffix X the path is
                // //st:MAIN/st:DATA_INFO/st:DataX/st:CUSTOMS_DECLARE_BASE; only the first match is
                // used, and each of its children is one record.
                var xmlNode = document.SelectSingleNode("//st:MAIN/st:DATA_INFO/st:Data" + bzvalue + "/st:CUSTOMS_DECLARE_BASE", xmlNM);
                if (xmlNode == null)
                {
                    // The form is absent from the document, so nothing is counted or imported and
                    // dec.Num keeps its value.
                    return;
                }
                if (!IsImport)
                {
                    // A lone empty record counts as no data and adds nothing; otherwise the count
                    // is added to what dec.Num already holds, so previewing several forms
                    // accumulates a total.
                    if (xmlNode.ChildNodes.Count == 1 && !xmlNode.ChildNodes[0].HasChildNodes)
                    {
                        dec.Num += 0;
                    }
                    else
                    {
                        dec.Num = dec.Num + xmlNode.ChildNodes.Count;
                    }
                    return;
                }
                // Clone copies only the schema, so this form's rows are collected apart from the
                // rows already in ds and are merged only after all adjustments below.
                DataTable dt = ds.Tables[0].Clone();
                foreach (XmlNode xn in xmlNode.ChildNodes)
                {
                    DataRow row = dt.NewRow();
                    foreach (XmlNode item in xn)
                    {
                        // The element name passes through three mapping steps that use the table
                        // name; the first result (columns) is kept for name comparisons below, the
                        // last (column) is the DataTable column written to.
                        string columns = bizLogic.ChangeColumnName(item.Name, dec.TabName);
                        string column = bizLogic.ChangeText(columns);
                        column = bizLogic.EditColumnName(column, dec.TabName);
                        // Blank or 无 values are skipped entirely, leaving the field DBNull in the
                        // row.
                        if (item.InnerText.Trim() != "" && item.InnerText != "无")
                        {
                            // Only text holding both '-' and ':' that parses as a DateTime is cut
                            // to yyyy-MM-dd, dropping the time; a date without a time part is left
                            // as written. The new text is written back into the XML node, which
                            // CmcodeMbClForXml later receives.
                            if (item.InnerText.Contains("-")
                                && item.InnerText.Contains(":")
                                && DateTime.TryParse(item.InnerText, out DateTime dateValue))
                            {
                                item.InnerText = dateValue.ToString("yyyy-MM-dd");
                            }
                            // For N/A, three named fields get today's short date; any other N/A
                            // field is skipped and stays DBNull.
                            if ("无".Equals(item.InnerText) || "N/A".Equals(item.InnerText))
                            {
                                if ("保证金退付抵扣凭证号码".Equals(columns) || "明细分类".Equals(columns) || "抵扣三单编号".Equals(columns))
                                {
                                    item.InnerText = DateTime.Now.ToShortDateString();
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            if (ds.Tables[0].Columns.Contains(column))
                            {
                                // A MaxLength of -1 means the string column has no limit;
                                // otherwise the length reported by GetStringLen is compared with
                                // it, and longer text is cut to MaxLength by CutByteString.
                                if (ds.Tables[0].Columns[column].DataType == typeof(string) && ds.Tables[0].Columns[column].MaxLength != -1)
                                {
                                    if (CommonFunctions.GetStringLen(item.InnerText.Trim()) > ds.Tables[0].Columns[column].MaxLength)
                                    {
                                        row[column] = CommonFunctions.CutByteString(item.InnerText.Trim(), 0, ds.Tables[0].Columns[column].MaxLength);
                                    }
                                    else
                                    {
                                        row[column] = item.InnerText.Trim();
                                    }
                                }
                                else
                                {
                                    row[column] = item.InnerText.Trim();
                                }
                            }
                            else if (columns == "经营单位编码" || columns == "消费使用单位代码" || columns == "生产销售单位代码")
                            {
                                if (ds.Tables[0].Columns.Contains("企业编码(经营、消费、生产)"))
                                {
                                    row["企业编码(经营、消费、生产)"] = item.InnerText.Trim();
                                }
                                else if (ds.Tables[0].Columns.Contains("经营消费生产单位编码"))
                                {
                                    row["经营消费生产单位编码"] = item.InnerText.Trim();
                                }
                                else if (ds.Tables[0].Columns.Contains("经营消费生产单位代码"))
                                {
                                    row["经营消费生产单位代码"] = item.InnerText.Trim();
                                }
                            }
                        }
                    }
                    // Records with no child elements are not added.
                    if (xn.ChildNodes.Count != 0)
                    {
                        if (ds.Tables[0].Columns.Contains("报关单单证流水号"))
                        {
                            // Each kept row gets a new GUID in "N" format (32 hex digits, no
                            // hyphens) as its serial number.
                            row[ds.Tables[0].Columns["报关单单证流水号"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        else if (ds.Tables[0].Columns.Contains("报关单据流水号"))
                        {
                            row[ds.Tables[0].Columns["报关单据流水号"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        else
                        {
                            // With neither serial column present, the key goes into the first
                            // column, replacing any value mapped there.
                            row[ds.Tables[0].Columns[0].ColumnName] = Guid.NewGuid().ToString("N");
                        }
                        #region 计算补金补税总

                        // A total is computed only when all its source columns and its target
                        // column exist and the table name matches; unset fields are DBNull, whose
                        // ToString gives an empty string for ToDecimal.
                        if (row.Table.Columns.Contains("应征进口关税(审定完税价格)")
                            && row.Table.Columns.Contains("应征进口增值税(法定完税价格)")
                            && row.Table.Columns.Contains("应征进口消费税(法定完税价格)")
                            && row.Table.Columns.Contains("优惠贸易协定项下应征进口环节增值税o")
                            && dec.TabName.Contains("基本申报数据")
                            && row.Table.Columns.Contains("关税总额")
                            )
                        {
                            // For example, duty 100 + VAT 13 + consumption tax 0 + preferential
                            // VAT 0 gives 113.
                            row["关税总额"] = CommonFunctions.ToDecimal(row["应征进口关税(审定完税价格)"] == null ? "" : row["应征进口关税(审定完税价格)"].ToString()) +
                                CommonFunctions.ToDecimal(row["应征进口增值税(法定完税价格)"] == null ? "" : row["应征进口增值税(法定完税价格)"].ToString()) +
                                CommonFunctions.ToDecimal(row["应征进口消费税(法定完税价格)"] == null ? "" : row["应征进口消费税(法定完税价格)"].ToString()) +
                                CommonFunctions.ToDecimal(row["优惠贸易协定项下应征进口环节增值税o"] == null ? "" : row["优惠贸易协定项下应征进口环节增值税o"].ToString());
                        }
                        if (row.Table.Columns.Contains("实征进口增值税(法定完税价格)")
                            && row.Table.Columns.Contains("优惠贸易协定项下实征进口环节增值税o")
                            && dec.TabName.Contains("基本申报数据")
                            && row.Table.Columns.Contains("实征税金总额")
                            )
                        {
                            row["实征税金总额"] = CommonFunctions.ToDecimal(row["实征进口增值税(法定完税价格)"] == null ? "" : row["实征进口增值税(法定完税价格)"].ToString()) +
                                CommonFunctions.ToDecimal(row["优惠贸易协定项下实征进口环节增值税o"] == null ? "" : row["优惠贸易协定项下实征进口环节增值税o"].ToString());
                        }
                        if (row.Table.Columns.Contains("暂缓进口关税(审定完税价格)")
                            && row.Table.Columns.Contains("UNREADABLE_1")
                            && dec.TabName.Contains("基本申报数据")
                            && row.Table.Columns.Contains("暂缓征收税金总额")
                            )
                        {
                            row["暂缓征收税金总额"] = CommonFunctions.ToDecimal(row["暂缓进口关税(审定完税价格)"] == null ? "" : row["暂缓进口关税(审定完税价格)"].ToString()) +
                                CommonFunctions.ToDecimal(row["UNREADABLE_1"] == null ? "" : row["UNREADABLE_1"].ToString());
                        }
                        // The adjustment total is the sum of the requested duty and VAT
                        // adjustments, e.g. 50 + 6.5 = 56.5.
                        if (row.Table.Columns.Contains("申请调整关税金额")
                            && row.Table.Columns.Contains("申请调整增值税金额")
                            && dec.TabName.Contains("UNREADABLE_2")
                            && row.Table.Columns.Contains("调整补退税总额")
                            )
                        {
                            row["调整补退税总额"] = CommonFunctions.ToDecimal(row["申请调整关税金额"] == null ? "" : row["申请调整关税金额"].ToString()) +
                                CommonFunctions.ToDecimal(row["申请调整增值税金额"] == null ? "" : row["申请调整增值税金额"].ToString());
                        }
                        // This calculation depends on the table name, not on strName.
                        if (dec.TabName == "集装箱表" && row.Table.Columns.Contains("集装箱体积(立方米)") && row.Table.Columns.Contains("集装箱数量") && row.Table.Columns.Contains("集装箱总体积(立方米)"))
                        {
                            decimal field1 = CommonFunctions.ToDecimal(row["集装箱体积(立方米)"] == null ? "" : row["集装箱体积(立方米)"].ToString());
                            decimal field2 = CommonFunctions.ToDecimal(row["集装箱数量"] == null ? "" : row["集装箱数量"].ToString());

                            // The product is rounded half away from zero to 2 places, e.g.
                            // volume 33.2 × quantity 3 = 99.6, which is stored as 99.60.
                            row["集装箱总体积(立方米)"] = Math.Round(field1 * field2, 2, MidpointRounding.AwayFromZero);
                        }
                        #endregion


                        dt.Rows.Add(row);
                    }
                }
                // Rows are passed to the helpers only after all of them are built: the first
                // helper runs only for this one form, the other two for every form, in this order.
                if (strName == "出库申报单")
                {
                    ufhPcgalo(dt);
                }
                YSbybyWFE(dt);
                CmcodeMbClForXml(xmlNode, dic, dt);
                // The outer test also accepts columns that the loop never writes; in that case the
                // loop leaves the rows unchanged.
                if (ds.Tables[0].Columns.Contains("企业编码(经营、消费、生产)")
                    || ds.Tables[0].Columns.Contains("经营消费生产单位代码")
                    || ds.Tables[0].Columns.Contains("UNREADABLE_3")
                    || ds.Tables[0].Columns.Contains("UNREADABLE_4")
                    || ds.Tables[0].Columns.Contains("UNREADABLE_5")
                    || ds.Tables[0].Columns.Contains("经营消费生产单位编码"))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (ds.Tables[0].Columns.Contains("UNREADABLE_3"))
                        {
                            // The same fixed value is written to every row, overwriting what came
                            // from the XML.
                            row["UNREADABLE_3"] = "UNREADABLE_6";
                        }
                        if (ds.Tables[0].Columns.Contains("UNREADABLE_4"))
                        {
                            row["UNREADABLE_4"] = "UNREADABLE_6";
                        }
                        // This column is skipped for one table name.
                        if (ds.Tables[0].Columns.Contains("UNREADABLE_5") && ds.Tables[0].TableName != "UNREADABLE_8")
                        {
                            row["UNREADABLE_5"] = "UNREADABLE_7";
                        }
                    }
                }
                if (strName == "报关单表A")
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // The total's text is split: its first 6 characters go to the duty column
                        // and the rest to the VAT column, e.g. "12345678" gives "123456" and "78";
                        // shorter text leaves both as mapped.
                        if (row["调整补退税总额"].ToString().Length >= 6)
                        {
                            row["申请调整关税金额"] = row["调整补退税总额"].ToString().Substring(0, 6);
                            row["申请调整增值税金额"] = row["调整补退税总额"].ToString().Substring(6);
                        }
                    }
                }
                if (strName == "集装箱表")
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // A missing weight becomes an empty string instead of DBNull.
                        if (row["集装箱重量(公斤)"] == null || string.IsNullOrEmpty(row["集装箱重量(公斤)"].ToString()))
                        {
                            row["集装箱重量(公斤)"] = "";
                        }
                    }
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // ImportRow copies each row, values and row state included, into the main
                        // table, after any rows from earlier calls.
                        ds.Tables[0].ImportRow(row);
                    }
                }
                // Unlike preview mode, which adds to dec.Num, import mode sets it to the main
                // table's whole row count, including rows imported by earlier calls.
                dec.Num = ds.Tables[0].Rows.Count;
            }
            catch (Exception e)
            {
                // The log message names the step that failed; rows already imported stay in ds.
                CommonFunctions.WriteExceptionLog(e, "解析申报不同表数据时发生错误，");
            }
        }

        #endregion
    }
}
