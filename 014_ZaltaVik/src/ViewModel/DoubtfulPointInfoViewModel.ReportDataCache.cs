/*
 * Turns one report in an XML document into rows added to the first table of a dataset, and
 * reorders or refills table data for encoding. CacheXMLReportData looks up the element name for
 * the report ID and selects that element under the DecDoc root. It maps each record's fields to
 * columns through ChangeColumnName, ChangeText and EditColumnName, builds rows in a clone of
 * dsData.Tables[0], and imports them into that table at the end. FormatDataSetForEncode re-sorts
 * certain tables in place by declarationId. SortDataSetForEncode copies values from a code table
 * onto rows that share a join column.
 */
namespace ZaltaVik.ViewModel
{
    using ETRIMP_Common;
    using ElraDor.Helper;
    using EvmeBex;
    using OnlineDeclarationAppAppBizLogic;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Web;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml;

    /// <summary>
    /// 质疑点信息数据
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        #region private void CacheXMLReportData(XmlDocument reportData, string nsm, Dictionary<string, string> dicReport, DataSet dsData, string strReportDataId, string strTradeMode, string strDeclareTypeId)

        /// <summary>
        /// 缓存xml报表数据
        /// </summary>
        /// <param name="reportData">报表数据</param>
        /// <param name="nsm">命名空间</param>
        /// <param name="dicReport">报表字典</param>
        /// <param name="dsData">数据集</param>
        /// <param name="strReportDataId">报表ID</param>
        /// <param name="strTradeMode">贸易方式</param>
        /// <param name="strDeclareTypeId">报关类型ID</param>
        private void CacheXMLReportData(XmlDocument reportData, string nsm, Dictionary<string, string> dicReport, DataSet dsData, string strReportDataId, string strTradeMode, string strDeclareTypeId)
        {
            try
            {
                var strElemName = string.Empty;

                // Maps report IDs to the XML element name that holds that report's records; for an
                // ID missing from the map, strElemName stays empty and is still used in the path
                // below.
                var dic = reportDataCheckLogic.Get_NewbzdsDm_List("DM_BGD_BGD", "SELECT_DM_BGD_BGD");
                if (dic.Keys.Contains(strReportDataId))
                {
                    strElemName = dic[strReportDataId];
                }

                // The prefix ns is bound to the caller's namespace URI so the prefixed XPath steps
                // can be resolved; SelectSingleNode throws on a prefix it cannot resolve.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(reportData.NameTable);
                nsmgr.AddNamespace("ns", nsm);

                // The path is /ns:DecDoc, then an unprefixed child named after the element, then a
                // namespaced child of the same name; for an element name X this is
                // /ns:DecDoc/X/ns:X. Only the first match is used.
                XmlNode xmlRootNode = reportData.SelectSingleNode($"/ns:DecDoc/{strElemName}/ns:{strElemName}", nsmgr);

                // When no node matches, nothing is cached and dsData is left as it was.
                if (xmlRootNode == null)
                {
                    return;
                }

                // Clone copies the schema (columns, types, MaxLength) but no rows, so the new rows
                // fit the target table and can be imported into it.
                var dt = dsData.Tables[0].Clone();

                // Each child of the root node is one record, and each of that record's children is
                // one field.
                foreach (XmlNode xmlNodeTemp in xmlRootNode.ChildNodes)
                {
                    var row = dt.NewRow();

                    foreach (XmlNode xmlNode in xmlNodeTemp)
                    {
                        // The field name is turned into a column key in three steps. columnsName
                        // keeps the intermediate name, and the special-case checks below use it.
                        var columnsName = this.ChangeColumnName(xmlNode.Name, dsData.Tables[0].TableName);

                        var columnKey = this.ChangeText(columnsName);
                        columnKey = this.EditColumnName(columnKey, dsData.Tables[0].TableName);

                        // Blank values and a lone '?' are skipped, so that column stays DBNull in
                        // the row.
                        if (xmlNode.InnerText.Trim() == string.Empty || xmlNode.InnerText == "?")
                        {
                            continue;
                        }

                        DateTime tempTime;
                        //日期校验
                        if (xmlNode.InnerText.Contains("-") && xmlNode.InnerText.Contains(":") && DateTime.TryParse(xmlNode.InnerText, out tempTime))
                        {
                            // Text containing both '-' and ':' that parses as a date is rewritten
                            // to minute precision in yyyy-MM-dd HH:mm form, dropping the seconds.
                            // This changes the node in the caller's XmlDocument as well as the
                            // value cached here.
                            xmlNode.InnerText = tempTime.ToString("yyyy-MM-dd HH:mm");
                        }

                        //大部分时间都没有返回 进行补全
                        if ("?".Equals(xmlNode.InnerText) || "null".Equals(xmlNode.InnerText))
                        {
                            // When the text is the literal null, the three date fields get today's
                            // short date in the current culture, and any other field is skipped.
                            if ("enterpriseEndTime".Equals(columnsName) || "declarationDate".Equals(columnsName) || "logisticsFillingDate".Equals(columnsName))
                            {
                                xmlNode.InnerText = DateTime.Now.ToShortDateString();
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (dsData.Tables[0].Columns.Contains(columnKey))
                        {
                            // Strings longer than a fixed MaxLength (anything but -1), as measured
                            // by GetStringLen, are cut to that length with CutByteString. Every
                            // other value is stored trimmed, and DataRow converts it to the
                            // column's type.
                            if (dsData.Tables[0].Columns[columnKey].DataType == typeof(string) && dsData.Tables[0].Columns[columnKey].MaxLength != -1 && CommonFunctions.GetStringLen(xmlNode.InnerText.Trim()) > dsData.Tables[0].Columns[columnKey].MaxLength)
                            {
                                row[columnKey] = CommonFunctions.CutByteString(xmlNode.InnerText.Trim(), 0, dsData.Tables[0].Columns[columnKey].MaxLength);
                            }
                            else
                            {
                                row[columnKey] = xmlNode.InnerText.Trim();
                            }
                        }
                        else if (dsData.Tables[0].Columns.Contains(columnKey))
                        {
                            row[columnKey] = xmlNode.InnerText.Trim();
                        }
                        else
                        {
                            //查找入库退货申请单唯一码
                            if (columnsName == "bizStoreReturnNo" || columnsName == "bizExitApplyNo" || columnsName == "bondedSrcgNo")
                            {
                                // A field with no matching column is dropped unless it is one of
                                // three reference numbers. These go into parentBillNo, or into
                                // arrival_store_return_apply_no when the table lacks parentBillNo.
                                if (dsData.Tables[0].Columns.Contains("parentBillNo"))
                                {
                                    row["parentBillNo"] = xmlNode.InnerText.Trim();
                                }
                                else if (dsData.Tables[0].Columns.Contains("arrival_store_return_apply_no"))
                                {
                                    row["arrival_store_return_apply_no"] = xmlNode.InnerText.Trim();
                                }
                            }
                        }
                    }

                    // A record with no child fields adds no row.
                    if (xmlNodeTemp.ChildNodes.Count != 0)
                    {
                        // A new GUID in N format (32 hex digits, no hyphens) becomes the row key.
                        // id takes precedence over declarationId, and only one of the two is
                        // filled here.
                        if (dsData.Tables[0].Columns.Contains("id"))
                        {
                            row[dsData.Tables[0].Columns["id"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        else if (dsData.Tables[0].Columns.Contains("declarationId"))
                        {
                            row[dsData.Tables[0].Columns["declarationId"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }

                        dt.Rows.Add(row);
                    }
                }

                //扫描报关单中，物理监管去的返回代码在此取得
                if (dsData.Tables[0].Columns.Contains("parentBillNo") || dsData.Tables[0].Columns.Contains("arrival_store_return_apply_no") || dsData.Tables[0].Columns.Contains("id") || dsData.Tables[0].Columns.Contains("declarationId"))
                {
                    // An id or declarationId still empty here gets a fixed value for every such
                    // row, whenever the table has one of these columns.
                    foreach (DataRow row in dt.Rows)
                    {
                        if (dsData.Tables[0].Columns.Contains("id") && row.IsNull("id"))
                        {
                            row["id"] = "1111";
                        }

                        if (dsData.Tables[0].Columns.Contains("declarationId") && row.IsNull("declarationId"))
                        {
                            row["declarationId"] = "1111";
                        }
                    }
                }

                //拼装编码
                if (strDeclareTypeId == "I")
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // When an Id column exists, parentBillNo and cargoTrackCode are set from
                        // the fkIntelligent and enterpriseCode members. Indexing a column the
                        // table lacks throws, so both columns must be present.
                        if (dsData.Tables[0].Columns.Contains("Id"))
                        {
                            row["Id"] = "1111";

                            row["parentBillNo"] = fkIntelligent;
                            row["cargoTrackCode"] = enterpriseCode;
                        }

                        // A reportType of 20 sets the w9bGb0Tnmr flag on the view model and
                        // replaces reportBillNo with a fixed prefix.
                        if (row["reportType"].ToString() == "20")
                        {
                            w9bGb0Tnmr = true;
                            row["reportBillNo"] = "监管提取_";
                        }

                        // A non-empty receiptor is Base64-decoded as UTF-8 into the 回执人 column. If
                        // the decode returns null, that column is left unset.
                        if (!string.IsNullOrEmpty(row["receiptor"].ToString()))
                        {
                            var receiptor = CommonFunctions.Base64Decode(System.Text.Encoding.UTF8, row["receiptor"].ToString().Trim());

                            if (receiptor != null)
                            {
                                row["回执人"] = receiptor;
                            }
                        }
                    }
                }

                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // ImportRow copies each row's values and state into the caller's table. dt
                        // is only a local clone, so these copies are the only change dsData
                        // receives.
                        dsData.Tables[0].ImportRow(row);
                    }
                }
            }
            catch (Exception ex)
            {
                // The message box is shown through the dispatcher so it runs on the UI thread. The
                // exception is not rethrown, and an error raised before the import loop leaves
                // dsData unchanged.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    MessageBox.Show(ex.Message);
                }));
            }
        }

        #endregion

        #region private void FormatDataSetForEncode(DataTable dataTable)

        /// <summary>
        /// 将数据集中的数据进行重现格式化为编码类型
        /// </summary>
        /// <param name="dataTable"></param>
        private void FormatDataSetForEncode(DataTable dataTable)
        {
            // Only non-empty tables named declarationId or logisticsDeclarationId are handled.
            // Such a table needs a declarationId column for the sort expression to work.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                if (dataTable.TableName.Equals("declarationId") || dataTable.TableName.Equals("logisticsDeclarationId"))
                {
                    using (DataView dataView = new DataView(dataTable))
                    {
                        // Sorts by declarationId in descending order using the column's type, so
                        // keys a, c, b come out as c, b, a.
                        dataView.Sort = "declarationId desc";

                        using (DataTable dt = dataView.ToTable())
                        {
                            // ToTable gives a sorted copy. Clearing and merging puts the rows back
                            // into the same table object, so code that already holds a reference
                            // to it sees the new order.
                            dataTable.Clear();
                            dataTable.Merge(dt);
                        }
                    }
                }
            }
        }
        #endregion

        #region private void SortDataSetForEncode(DataTable dataTable)
        /// <summary>
        /// 根据重单
        /// </summary>
        private void SortDataSetForEncode(DataTable dataTable)
        {
            // Maps a column name to an array: index 0 is the join column and index 2 is the state
            // text passed to GetCodeDataSet.
            var dic = new Dictionary<string, string[]>();

            dic.Add("DM_BGD_DM_BGD_JBXX", new string[] { "HANDLE_STATUS", "1", "编码中" });

            // A null or empty table is returned as is.
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                return;
            }

            foreach (DataColumn col in dataTable.Columns)
            {
                string strColumnName = col.ColumnName;

                // A column is handled only if its name is a key in the map and differs from its
                // own join column. The table must also contain that join column.
                if (dic.Keys.Contains(strColumnName) && !strColumnName.Equals(dic[strColumnName][0]))
                {
                    string strHierarchy = dic[strColumnName][0];

                    string strState = dic[strColumnName][2];

                    if (dataTable.Columns.Contains(strColumnName) && dataTable.Columns.Contains(strHierarchy))
                    {
                        DataTable codeTable = null;
                        // The code table is the first table of the dataset that
                        // informationCheckScore.GetCodeDataSet returns for the state text and an
                        // empty second argument. Its values are copied only when its table name
                        // equals the target's.
                        codeTable = informationCheckScore.GetCodeDataSet(strState, "").Tables[0];

                        //两个表的表名相同
                        if (dataTable.TableName == codeTable.TableName)
                        {
                            //按层级字段关联两个表
                            var collRows = from o1 in dataTable.AsEnumerable()
                                           join o2 in codeTable.AsEnumerable()
                                           on o1.Field<string>(strHierarchy) equals o2.Field<string>(strHierarchy)
                                           select new { Key = o1, Value = o2.Field<string>(strColumnName) };

                            //进行队列遍历操作
                            foreach (var dr in collRows)
                            {
                                // Rows are joined where their join-column strings are equal, and
                                // rows with a null key never match. A target row that matches
                                // several code rows is written once per match, so the last match
                                // wins. Rows with no match keep their old value.
                                dr.Key[strColumnName] = dr.Value;
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
