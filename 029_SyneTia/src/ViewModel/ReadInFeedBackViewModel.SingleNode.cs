/*
 * Reads a received XML document either into the first table of a DataSet or only into a record
 * count. The path of the record list is looked up by the sbdict key, and each child of the first
 * element under that path is one record. When isBusiness is false, only RowCount.Num grows.
 * Otherwise each record's child elements become a new row: column names are mapped through
 * ChangeColumnName, ChangeText and EditColumnName, an ID is generated and some totals are
 * computed. Passes over all rows then set fixed values, split a field or decode a field, and
 * RowCount.Num is set to the table's row count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using System.Xml;
using System.Data.OleDb;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using ETRIMP_ControlLibrary;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// 读取单一节点
        /// </summary>
        /// <param name="xmlns"></param>
        /// <param name="nodeName"></param>
        private void readSingleNode(XmlDocument xmlDocument, string xmlns, Dictionary<string, string> srDicttotal, DataSet dataSet, string sbdict, Declare RowCount, bool isBusiness)
        {
            // Any exception is logged and swallowed, so on failure the caller keeps whatever rows
            // were added up to that point.
            try
            {
                string xpath = string.Empty;
                Dictionary<string, string> newdict = _certificationCollectingBizLogic.Get_NewbzdsDm_List(PackAge.SReceive, SriData.ReadInFeedBackName);
                if (newdict.Keys.Contains(sbdict))
                    xpath = newdict[sbdict];
                // The "ns" prefix is bound to the given namespace, so mapped paths can qualify
                // their steps as "ns:Name".
                XmlNamespaceManager ns = new XmlNamespaceManager(xmlDocument.NameTable);
                ns.AddNamespace("ns", xmlns);
                XmlNode xn = xmlDocument.SelectSingleNode("/" + xpath + "/*", ns);
                if (xn == null)
                    return;
                //若为扣缴客户端申报信息采集
                if (!isBusiness)
                {
                    // A single child with no children of its own means the record list carries no
                    // data, so nothing is added to the count.
                    if (xn.ChildNodes.Count == 1 && !xn.ChildNodes[0].HasChildNodes)
                        RowCount.Num += 0;
                    else
                    {
                        // For these two codes the count leaves out records whose SBLXDM is '22'.
                        // The whole document is reloaded into a throwaway DataSet so that
                        // DataTable.Select can filter the record table named "GX" + xpath +
                        // "Record".
                        if (xpath == SriData.GX2100105Code || xpath == SriData.GX2100107Code)
                        {
                            try
                            {
                                StringReader stringReader = null;
                                XmlTextReader xmlReader = null;
                                DataSet gx = new DataSet();
                                stringReader = new StringReader(xmlDocument.InnerXml);
                                xmlReader = new XmlTextReader(stringReader);
                                // With no resolver, the reader does not fetch external resources
                                // the document refers to.
                                xmlReader.XmlResolver = null;
                                gx.ReadXml(xmlReader);
                                System.Data.DataRow[] foundRows = gx.Tables["GX" + xpath + "Record"].Select("SBLXDM <> '22'");
                                RowCount.Num += foundRows.Count();
                            }
                            catch (Exception ex)
                            {
                                // If the record table is missing or the reload fails, the count
                                // falls back to counting every child of the container.
                                RowCount.Num += xn.ChildNodes.Count;
                                CommonFunctions.WriteExceptionLog(ex, "解析子辅文件出错");
                            }
                        }
                        else
                            RowCount.Num += xn.ChildNodes.Count;
                    }
                    // In counting mode, dataSet is never touched.
                    return;
                }
                foreach (XmlNode node in xn)
                {
                    // The row is built detached from the table and is only added once all fields
                    // and computed columns are set.
                    DataRow dr = dataSet.Tables[0].NewRow();
                    foreach (XmlNode n in node)
                    {
                        // The element name is converted in three steps. The intermediate name in
                        // column is still used below for the date and ID-number checks, while
                        // rdcolumn is the name looked up in the table.
                        string column = ChangeColumnName(n.Name, dataSet.Tables[0].TableName);
                        string rdcolumn = ChangeText(column);
                        rdcolumn = EditColumnName(rdcolumn, dataSet.Tables[0].TableName);

                        // Blank text and values equal to SriData.ZeroDate are skipped, so the
                        // column keeps its default in the new row.
                        if (!(n.InnerText.Trim() == "") && !(n.InnerText == SriData.ZeroDate))
                        {
                            //Excel到XML文件,系统自动填入的日期为“ #8/7/2014#”格式.需要进行转换
                            DateTime result;
                            if (n.InnerText.Contains("/") && n.InnerText.Contains("#") && DateTime.TryParse(n.InnerText, out result))
                            {
                                // The rewrite changes the node inside xmlDocument itself, so the
                                // value checked and stored below is the yyyy-MM-dd form.
                                n.InnerText = result.ToString("yyyy-MM-dd");
                            }

                            //如果是时间类型的值只取xml的零时间
                            if (string.Equals(SriData.ZeroDate, n.InnerText) || string.Equals(SriData.ZeroDateTime, n.InnerText))
                            {
                                // A zero date-time is kept only for the three listed date columns,
                                // where it becomes today's date. For any other column the field is
                                // dropped.
                                if (!string.Equals(SriData.djrqColumns, column) && !string.Equals(SriData.skssqzColumns, column) && !string.Equals(SriData.skssqqColumns, column))
                                    continue;

                                // ToShortDateString formats with the current culture, so the
                                // stored text depends on the machine's settings.
                                n.InnerText = DateTime.Now.ToShortDateString();

                            }

                            if (dataSet.Tables[0].Columns.Contains(rdcolumn))
                            {
                                // The length is measured with CommonFunctions.GetStringLen, not
                                // string.Length, and over-long text is cut to the column's
                                // MaxLength with CutByteString. A MaxLength of -1 means the column
                                // has no limit and the text is stored whole.
                                if (dataSet.Tables[0].Columns[rdcolumn].DataType == typeof(string) && dataSet.Tables[0].Columns[rdcolumn].MaxLength != -1 && CommonFunctions.GetStringLen(n.InnerText.Trim()) > dataSet.Tables[0].Columns[rdcolumn].MaxLength)
                                {
                                    dr[rdcolumn] = CommonFunctions.CutByteString(n.InnerText.Trim(), 0, dataSet.Tables[0].Columns[rdcolumn].MaxLength);
                                }
                                else
                                {
                                    dr[rdcolumn] = n.InnerText.Trim();
                                }
                            }
                            else if (dataSet.Tables[0].Columns.Contains(rdcolumn))
                            {
                                dr[rdcolumn] = n.InnerText.Trim();
                            }
                            else if (column == SriData.sfzjhmColumns1 || column == SriData.sfzjhmColumns2 || column == SriData.sfzjhmColumns3)
                            {
                                if (dataSet.Tables[0].Columns.Contains(SriData.HidZJHM))
                                    dr[SriData.HidZJHM] = n.InnerText.Trim();
                                else if (dataSet.Tables[0].Columns.Contains(SriData.HidZJHM1))
                                    dr[SriData.HidZJHM1] = n.InnerText.Trim();
                                else if (dataSet.Tables[0].Columns.Contains(SriData.HidZJHM2))
                                    dr[SriData.HidZJHM2] = n.InnerText.Trim();
                            }
                        }
                    }
                    // Records with no child elements produce no row. The key is a new GUID in "N"
                    // format, 32 hex digits without dashes, written to HidBBH if present and
                    // otherwise to HidBH.
                    if (node.ChildNodes.Count != 0)
                    {
                        if (dataSet.Tables[0].Columns.Contains(SriData.HidBBH))
                            dr[dataSet.Tables[0].Columns[SriData.HidBBH].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        else if (dataSet.Tables[0].Columns.Contains(SriData.HidBH))
                            dr[dataSet.Tables[0].Columns[SriData.HidBH].ColumnName.ToString()] = Guid.NewGuid().ToString("N");

                        #region 以下代码为自动生成如减、加、乘、除列的代码

                        // This total is computed only when the table name contains GX2103532Name
                        // and all five columns exist. Each addend goes through
                        // CommonFunctions.ToDecimal as text.
                        if (dr.Table.Columns.Contains(SriData.sqkce) && dr.Table.Columns.Contains(SriData.qpdzncptbcjce) && dr.Table.Columns.Contains(SriData.hshjce) && dr.Table.Columns.Contains(SriData.dezsyhdjse) && dr.Table.TableName.Contains(SriData.GX2103532Name) && dr.Table.Columns.Contains(SriData.zyyhdjzhpzzshj))
                        {
                            dr[SriData.zyyhdjzhpzzshj] = CommonFunctions.ToDecimal(dr[SriData.sqkce] == null ? "" : dr[SriData.sqkce].ToString()) + CommonFunctions.ToDecimal(dr[SriData.qpdzncptbcjce] == null ? "" : dr[SriData.qpdzncptbcjce].ToString()) + CommonFunctions.ToDecimal(dr[SriData.hshjce] == null ? "" : dr[SriData.hshjce].ToString()) + CommonFunctions.ToDecimal(dr[SriData.dezsyhdjse] == null ? "" : dr[SriData.dezsyhdjse].ToString());
                        }

                        // The total is the sum of the two source columns, computed under the same
                        // table-name rule as above.
                        if (dr.Table.Columns.Contains(SriData.dswsclzbysbslse) && dr.Table.Columns.Contains(SriData.wsclzyyhdjzhpzzshj) && dr.Table.TableName.Contains(SriData.GX2103532Name) && dr.Table.Columns.Contains(SriData.zyyhdjzhpzzsybfse))
                        {
                            dr[SriData.zyyhdjzhpzzsybfse] = CommonFunctions.ToDecimal(dr[SriData.dswsclzbysbslse] == null ? "" : dr[SriData.dswsclzbysbslse].ToString()) + CommonFunctions.ToDecimal(dr[SriData.wsclzyyhdjzhpzzshj] == null ? "" : dr[SriData.wsclzyyhdjzhpzzshj].ToString());
                        }

                        if (dr.Table.Columns.Contains(SriData.phsdjzsylxpzzsybfse) && dr.Table.Columns.Contains(SriData.wsclzyyhdjzhpzzsybfsedcsdjye) && dr.Table.TableName.Contains(SriData.GX2103532Name) && dr.Table.Columns.Contains(SriData.zyyhdjzhpzzsybfsehj))
                        {
                            dr[SriData.zyyhdjzhpzzsybfsehj] = CommonFunctions.ToDecimal(dr[SriData.phsdjzsylxpzzsybfse] == null ? "" : dr[SriData.phsdjzsylxpzzsybfse].ToString()) + CommonFunctions.ToDecimal(dr[SriData.wsclzyyhdjzhpzzsybfsedcsdjye] == null ? "" : dr[SriData.wsclzyyhdjzhpzzsybfsedcsdjye].ToString());
                        }

                        // This rule is keyed on jzsylxpzName rather than GX2103532Name and sums
                        // the two source columns into jzsylxpzsehj.
                        if (dr.Table.Columns.Contains(SriData.jzsylxpzdjsej) && dr.Table.Columns.Contains(SriData.xgmsylxpzse) && dr.Table.TableName.Contains(SriData.jzsylxpzName) && dr.Table.Columns.Contains(SriData.jzsylxpzsehj))
                        {
                            dr[SriData.jzsylxpzsehj] = CommonFunctions.ToDecimal(dr[SriData.jzsylxpzdjsej] == null ? "" : dr[SriData.jzsylxpzdjsej].ToString()) + CommonFunctions.ToDecimal(dr[SriData.xgmsylxpzse] == null ? "" : dr[SriData.xgmsylxpzse].ToString());
                        }

                        if (dr.Table.Columns.Contains(SriData.dysbhdjhh) && dr.Table.Columns.Contains(SriData.djxhyj) && dr.Table.TableName == SriData.GX2103521Name && dr.Table.Columns.Contains(SriData.dysbhdjse))
                        {
                            //部分列数据可能不是数值,需要先判断是否为数值
                            decimal yj = CommonFunctions.ToDecimal(dr[SriData.dysbhdjhh] == null ? "" : dr[SriData.dysbhdjhh].ToString());
                            decimal xh = CommonFunctions.ToDecimal(dr[SriData.djxhyj] == null ? "" : dr[SriData.djxhyj].ToString());
                            // This rule needs an exact table-name match. For example, 250 and 12
                            // give 250 * 12 / 100 = 30.00. With AwayFromZero, a result of 0.125
                            // rounds to 0.13, not to 0.12 as banker's rounding would give.
                            dr[SriData.dysbhdjse] = Math.Round((yj * xh / (decimal)100), 2, MidpointRounding.AwayFromZero);
                        }
                        #endregion
                        dataSet.Tables[0].Rows.Add(dr);
                    }
                }
                // These fixed values overwrite every row in the table, including rows that were
                // there before this call.
                if (dataSet.Tables[0].Columns.Contains(SriData.HidZJHM) || dataSet.Tables[0].Columns.Contains(SriData.HidZJHM2) || dataSet.Tables[0].Columns.Contains(SriData.WFWWQHuser) || dataSet.Tables[0].Columns.Contains(SriData.WFWWQHpass) || dataSet.Tables[0].Columns.Contains(SriData.WFSTYSHXYDM) || dataSet.Tables[0].Columns.Contains(SriData.HidZJHM1))
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        if (dataSet.Tables[0].Columns.Contains(SriData.WFWWQHuser))
                            dr[SriData.WFWWQHuser] = SriData.activationnum;
                        if (dataSet.Tables[0].Columns.Contains(SriData.WFWWQHpass))
                            dr[SriData.WFWWQHpass] = SriData.activationnum;
                        // The tax-code default is not applied when the table is GX2190307Name.
                        if (dataSet.Tables[0].Columns.Contains(SriData.WFSTYSHXYDM) && dataSet.Tables[0].TableName != SriData.GX2190307Name)
                            dr[SriData.WFSTYSHXYDM] = SriData.defaultTYSHXYDM;
                    }
                if (sbdict == SriData.CZpatch)
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        // For the CZpatch key, the combined value is split by position: "12345678"
                        // gives "123456" to jzsylxpzdjsej and "78" to xgmsylxpzse. Values shorter
                        // than six characters are left as they are.
                        if (dr[SriData.jzsylxpzsehj].ToString().Length >= 6)
                        {
                            dr[SriData.jzsylxpzdjsej] = dr[SriData.jzsylxpzsehj].ToString().Substring(0, 6);
                            dr[SriData.xgmsylxpzse] = dr[SriData.jzsylxpzsehj].ToString().Substring(6);
                        }
                    }
                if (sbdict == SriData.DWTZpatch)
                {
                    foreach (DataRow dr in dataSet.Tables[0].Rows)
                    {
                        if (!string.IsNullOrEmpty(dr[SriData.sfzqyhzxxxbtys].ToString()))
                        {
                            // The source field is trimmed and decoded as UTF-8 Base64. The target
                            // column is written only when the decode returns a non-null string.
                            string base64str = CommonFunctions.Base64Decode(Encoding.UTF8, dr[SriData.sfzqyhzxxxbtys].ToString().Trim());
                            if (base64str != null)
                            {
                                dr[SriData.sfzqyhzxx] = base64str;
                            }
                        }
                    }
                }
                // The count is assigned, not added, so it counts every row in the table, including
                // rows that were there before this call.
                RowCount.Num = dataSet.Tables[0].Rows.Count;
            }
            catch (Exception ex)
            {
                // The exception is logged and the method returns normally.
                CommonFunctions.WriteExceptionLog(ex, "修改数据异常");
            }
        }
    }
}
