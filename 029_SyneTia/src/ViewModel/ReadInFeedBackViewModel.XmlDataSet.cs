/*
 * Reads certificate records from an XML document into the first table of a DataSet, then fills in
 * missing values on a DataTable from reference tables. LoadXmlIntoDataSet turns each record
 * element under CERTCOLLSYS into one new row. It renames fields to column names, cleans and
 * shortens their text, and stamps a GUID on each row. CompletePeopleNC,
 * CompleteInspectionOrganization and CompleteReferenceInfo each work on their own, changing the
 * given table in place. They use the shared _certificationCollectingBizLogic and
 * _certificationCollectingQuery fields to fetch lookups, join on a code column and copy the
 * matched values back.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities;
using System.Data;
using ElraDor.Helper;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using WelveLio;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using SyneTiaBizLogic;
using ElraDor.WPFWindow;
using System.Xml;
using System.Data.SqlClient;

using System.Xml.XPath;
using System.Xml.Xsl;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        #region XML解析加载数据到数据集
        /// <summary>
        /// XML解析并写入到数据集中
        /// </summary>
        /// <param name="xmlDocument">xml对象</param>
        /// <param name="namespaceUri">命名空间</param>
        /// <param name="dictionary">字典键</param>
        /// <param name="dataSet">数据集</param>
        /// <param name="sblx">SBLX</param>
        /// <param name="messageType">包文类型</param>
        private void LoadXmlIntoDataSet(XmlDocument xmlDocument, string namespaceUri, System.Collections.Generic.Dictionary<string, string> dictionary, DataSet dataSet, string sblx, string messageType)
        {
            // Any exception in the body is caught below and shown to the user. Rows added before
            // the failure stay in dataSet.Tables[0].
            try
            {
                string rootNodeName = string.Empty;
                // The lookup maps each sblx value to the name of the XML element that wraps
                // CERTCOLLSYS. When sblx has no entry, rootNodeName stays empty and the path below
                // is built without an element name.
                Dictionary<string, string> rootNodeNames = _certificationCollectingBizLogic.Get_NewbzdsDm_List("N虫卫证书采集(动植物疫)数据接口", "动植物疫证书编制单位的检疫对象列表");
                if (rootNodeNames.Keys.Contains(sblx))
                {
                    rootNodeName = rootNodeNames[sblx];
                }
                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
                namespaceManager.AddNamespace("tns", namespaceUri);
                
                // Only the first element child of CERTCOLLSYS is taken. Each of its children is
                // one record, and each record's children are its fields.
                XmlNode dataNode = xmlDocument.SelectSingleNode("//" + rootNodeName + "/CERTCOLLSYS/*", namespaceManager);

                // No matching node means nothing is loaded and the DataSet is left unchanged.
                if (dataNode == null)
                {
                    return;
                }
                foreach (XmlNode recordNode in dataNode.ChildNodes)
                {
                    DataRow newRow = dataSet.Tables[0].NewRow();
                    foreach (XmlNode fieldNode in recordNode)
                    {
                      
                        // Three renaming passes run in turn. The first result, columnName, is used
                        // for the special-name checks below. The final result, targetColumn, is
                        // matched against the table's columns.
                        string columnName = ChangeColumnName(fieldNode.Name, dataSet.Tables[0].TableName);
                        string targetColumn = ChangeText(columnName);

                        targetColumn = EditColumnName(targetColumn, dataSet.Tables[0].TableName);
                        // Fields that are blank after trimming, or exactly "#", are skipped and
                        // leave the column unset in this row.
                        if (fieldNode.InnerText.Trim() != ""
                                    && fieldNode.InnerText != "#"
                            )
                        {
                            // Text holding both "-" and ":" is treated as a date-time. When it
                            // parses, only the date part is kept in yyyy-MM-dd form. Assigning
                            // InnerText also rewrites the node inside the source XmlDocument.
                            if (fieldNode.InnerText.Contains("-")
                                && fieldNode.InnerText.Contains(":"))
                            {
                                DateTime date;
                                if (DateTime.TryParse(fieldNode.InnerText, out date))
                                {
                                    fieldNode.InnerText = date.ToString("yyyy-MM-dd");
                                }
                            }
                            // "#" is already excluded above, so only "--" reaches this point. For
                            // the three time columns it becomes today's short date; for any other
                            // column the field is skipped.
                            if ("#".Equals(fieldNode.InnerText)
                                 || "--".Equals(fieldNode.InnerText)
                                )
                            {
                                if (!"zrshi_dzqz_time".Equals(columnName)
                                     && !"fs_time".Equals(columnName)
                                     && !"yaoq_time".Equals(columnName)
                                    )
                                {
                                    continue;
                                }
                                else 
                                {
                                    fieldNode.InnerText = DateTime.Now.ToShortDateString();
                                }
                            }

                            if (dataSet.Tables[0].Columns.Contains(targetColumn))
                            {
                                // Only string columns with a set MaxLength are checked. Text whose
                                // length, as measured by GetStringLen, is over MaxLength is cut
                                // down to MaxLength by CutByteString; all other text is stored
                                // trimmed.
                                if (dataSet.Tables[0].Columns[targetColumn].DataType == typeof(String)
                                    && dataSet.Tables[0].Columns[targetColumn].MaxLength != -1
                                    && CommonFunctions.GetStringLen(fieldNode.InnerText.Trim()) > dataSet.Tables[0].Columns[targetColumn].MaxLength)
                                {
                                    newRow[targetColumn] = CommonFunctions.CutByteString(fieldNode.InnerText.Trim(), 0, dataSet.Tables[0].Columns[targetColumn].MaxLength);
                                }
                                else
                                {
                                    newRow[targetColumn] = fieldNode.InnerText.Trim();
                                }
                            }
                            else if ("remark1".Equals(columnName)
                                    || "remark2".Equals(columnName)
                                    || "remark3".Equals(columnName))
                            {
                                // remark1 to remark3 have no column of their own. Their text goes
                                // to ORIGIN_DATA, or to REMARK when ORIGIN_DATA is missing. A
                                // later remark in the same record overwrites an earlier one.
                                if (dataSet.Tables[0].Columns.Contains("ORIGIN_DATA"))
                                {
                                    newRow["ORIGIN_DATA"] = fieldNode.InnerText.Trim();
                                }
                                else if (dataSet.Tables[0].Columns.Contains("REMARK"))
                                {
                                    newRow["REMARK"] = fieldNode.InnerText.Trim();
                                }
                            }
                        }
                    }
                    // A record with any child nodes is added even if every field was skipped.
                    // Empty records are dropped.
                    if (recordNode.ChildNodes.Count != 0)
                    {
                        if (dataSet.Tables[0].Columns.Contains("guid"))
                        {
                            // Format "N" gives 32 hex digits with no hyphens.
                            newRow[dataSet.Tables[0].Columns["guid"].ColumnName.ToString()] = System.Guid.NewGuid().ToString("N");
                        }
                        else if (dataSet.Tables[0].Columns.Contains("GUID"))
                        {
                            newRow[dataSet.Tables[0].Columns["GUID"].ColumnName.ToString()] = System.Guid.NewGuid().ToString("N");
                        }
                        dataSet.Tables[0].Rows.Add(newRow);
                    }
                }


                if (dataSet.Tables[0].Columns.Contains("ORIGIN_DATA") 
                    || dataSet.Tables[0].Columns.Contains("REMARK") 
                    || dataSet.Tables[0].Columns.Contains("COL_TIME") 
                    || dataSet.Tables[0].Columns.Contains("COLTIME")
                  )
                {
                    // This loop runs over every row in the table, including rows that were there
                    // before this call, and sets the time columns to the fixed text "0000-00-00".
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        if (dataSet.Tables[0].Columns.Contains("COL_TIME"))
                        {
                            row["COL_TIME"] = "0000-00-00";
                        }
                        if (dataSet.Tables[0].Columns.Contains("COLTIME"))
                        {
                            row["COLTIME"] = "0000-00-00";
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // The full exception text is shown with the format hint, and the method then
                // returns normally.
                ETRIMP_MessageBoxWPF.Show(null,(ex.ToString() + "。XML内容格式错误。请重新选择文件夹，或联系管理员。"), ETRIMP_MessageBoxCaption.Hint, ETRIMP_MessageBoxIcon.Hint, ETRIMP_MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 从业人口库中获取输入人员NC
        /// </summary>
        /// <param name="table"></param>
        private void CompletePeopleNC(DataTable table)
        {
            // Nothing is done for a null or empty table, or for a table without a people_NC
            // column.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            if (
               !table.Columns.Contains("people_NC")
                )
            {
                return;
            }
            // The people list is fetched with an empty-string argument. ToTable then gives a
            // separate table, so both the view and the copy can be disposed in the finally blocks.
            DataView peopleView = _certificationCollectingQuery.Get_people_NC_List("").Tables[0].DefaultView;
            if (peopleView == null)
            {
                return;
            }
            try
            {
                DataTable peopleTable = peopleView.ToTable();
                try
                {
                    // TableDistinct runs on the target table before Complete_People_NC fills it
                    // from peopleTable.
                    _certificationCollectingBizLogic.TableDistinct(table);
                    _certificationCollectingBizLogic.Complete_People_NC(table, peopleTable);
                }
                finally
                {
                    if (peopleTable != null)
                    {
                        peopleTable.Dispose();
                    }
                }
            }
            finally
            {
                peopleView.Dispose();
            }
        }

        /// <summary>
        /// 依据检验机构类型，补充检验机构
        /// </summary>
        /// <param name="table"></param>
        private void CompleteInspectionOrganization(DataTable table)
        {
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            // Each key is a code column. Its array holds the name column, the address column and
            // the code column, in that order. Only index 0 and 1 are copied below.
            Dictionary<string, string[]> columnMap = new Dictionary<string, string[]>();
            columnMap.Add("com_NC", new string[3] { "com_name", "com_address", "com_NC" });

            foreach (DataColumn column in table.Columns)
            {
                string columnName = column.ColumnName;
                String[] mappedColumns;
                // The key must differ from its own name column. For the single entry "com_NC"
                // against "com_name", this always holds.
                if(columnMap.Keys.Contains(columnName) && !columnName.Equals(columnMap[columnName][0]))
                {
                   mappedColumns= columnMap[columnName];
                    String nameColumn = mappedColumns[0];
                    
                    if (table.Columns.Contains(columnName) && table.Columns.Contains(nameColumn))
                    {

                        DataTable organizations = null;
                        // The organization table is fetched only when the target table has both
                        // the code column and the name column.
                        organizations = _certificationCollectingQuery.Get_Dm_jgdz_sampling("").Tables[0];


                        if(table.Columns.Contains(columnName) && organizations.Columns.Contains(columnName))
                        {
                            EnumerableRowCollection<DataRow> rows = table.AsEnumerable();
                            EnumerableRowCollection<DataRow> organizationRows = organizations.AsEnumerable();
                            // An inner join on the code's string form. A DBNull code becomes "",
                            // so it matches reference rows whose code is empty or null. A row with
                            // several matching reference rows is written once per match, and the
                            // last one wins.
                            var matches = from c1 in rows
                                     join c2 in organizationRows on c1[columnName].ToString() equals
                                     c2[columnName].ToString()
                                     select new
                                     {
                                         Row = c1,
                                         Organization = c2,
                                         major_com_NC = c2.Field<string>(columnName)
                                     };
                            foreach (var match in matches)
                            {
                                // The code is rewritten with the reference row's typed value,
                                // which is null when the reference code is DBNull.
                                match.Row[columnName] = match.major_com_NC;
                                // The name and address columns are filled from the matching
                                // reference row when both tables have them.
                                for (int i = 0; i < 2; i++)
                                {
                                    if (table.Columns.Contains(mappedColumns[i]) && organizations.Columns.Contains(mappedColumns[i]))
                                    {
                                        match.Row[mappedColumns[i]] = match.Organization[mappedColumns[i]];
                                    }
                                }
                            }
                        }
                                                
                    }
                }            
            }                    
        }

        /// <summary>
        /// 补充参考信息
        /// </summary>
        /// <param name="table"></param>
        private void CompleteReferenceInfo(DataTable table)
        {
            // Nothing is done for a null or empty table.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            // The table needs at least one of these four columns. Otherwise the method returns
            // before the percentage step below as well.
            if (
                !table.Columns.Contains("zm_type")
                && !table.Columns.Contains("zmtype")
                && !table.Columns.Contains("bnsh_yy")
                && !table.Columns.Contains("fs_quyu")
              )
            {
                return;
            }

            // The fs_quyu lookup runs only when all three of bnsh_yy, fs_quyu and zm_type exist.
            if (table.Columns.Contains("bnsh_yy")
                && table.Columns.Contains("fs_quyu")
                && table.Columns.Contains("zm_type"))
            {
                DataTable reference = _certificationCollectingQuery.Get_Ck_azyz_wfcw("").Tables[0];
                try
                {
                    if (reference != null && reference.Rows.Count > 0)
                    {
                        EnumerableRowCollection<DataRow> rows = table.AsEnumerable();
                        EnumerableRowCollection<DataRow> referenceRows = reference.AsEnumerable();
                        // An inner join on fs_quyu as a string. Rows with no match are left
                        // unchanged. When several reference rows share one fs_quyu, the last one
                        // written wins.
                        var matches = from c1 in rows
                                join c2 in referenceRows on c1["fs_quyu"].ToString() equals
                                c2["fs_quyu"].ToString()
                                select new
                                {
                                    Row = c1,
                                    zm_type = c2.Field<string>("zm_type"),
                                    bnsh_yy = c2.Field<string>("bnsh_yy")
                                };
                        foreach (var match in matches)
                        {
                            match.Row["zm_type"] = match.zm_type;
                            match.Row["bnsh_yy"] = match.bnsh_yy;
                        }
                    }
                }
                finally
                {
                    if (reference != null)
                    {
                        // The reference table is disposed even when the join throws.
                        reference.Dispose();
                    }
                }
            }

            // Each key is a result column. The array gives its numerator column and then its
            // denominator column.
            Dictionary<string, string[]> rateColumns = new Dictionary<string, string[]>();
            rateColumns.Add("处理方法", new string[2] { "bj_qt_CLFF", "bj_cldmj_cldry" });
            rateColumns.Add("快检结果", new string[2] { "bj_b_kiuan", "bj_b_kjjg" });
            foreach (DataColumn column in table.Columns)
            {
                string columnName = column.ColumnName;
                if (rateColumns.Keys.Contains(columnName))
                {
                    string numeratorColumn = rateColumns[columnName][0];
                    string denominatorColumn = rateColumns[columnName][1];
                    // A result is computed only when both source columns exist in the table.
                    if (table.Columns.Contains(numeratorColumn) && table.Columns.Contains(denominatorColumn))
                    {
                        IEnumerable<DataRow> rows = table.Rows.Cast<DataRow>();
                        var values = rows.Select(n => new
                        {
                            Row = n,
                            Numerator = n.Field<decimal?>(numeratorColumn),
                            Denominator = n.Field<decimal?>(denominatorColumn)
                        });
                        foreach (var value in values)
                        {
                            // Rows with a null numerator, a null denominator or a zero denominator
                            // keep their existing value.
                            if (value.Numerator == null || value.Denominator == null || value.Denominator.Value == 0)
                            {
                                continue;
                            }
                            // The value is numerator / denominator × 100, rounded to 5 decimals
                            // with halves away from zero. For example, 1 / 3 gives 33.33333, and 3
                            // / 8 gives 37.5.
                            value.Row[columnName] = Decimal.Round(Decimal.Multiply(Decimal.Divide(value.Numerator.Value, value.Denominator.Value), new Decimal(100)), 5, System.MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }

        }
        #endregion

    }
}
