/*
 * Fills and post-processes report DataTables from an XML report document. BindingReportModel looks
 * up an element name for the type name and finds that element. Each of its child elements becomes
 * a row of the data set's first table, with values normalised and a fresh GUID key added. editData
 * reorders a table by its xh column. editDataValue and calculationValue copy columns in from
 * tables fetched through tfi2wXBUYY.Get by matching keys, and calculationValue then derives b19
 * and b20 as percentages. The methods share no fields and change the objects passed to them in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ObservableObject
    {
        #region 私有方法
        /// <summary>
        /// Any exception is caught and shown in a message box, so rows added before the failure
        /// stay in the table and the caller sees no error.
        /// </summary>
        private void BindingReportModel(XmlDocument doc, string ns, Dictionary<string, string> columnDic, DataSet dsXML, string typeName, string yjlx)
        {
            try
            {
                // querrstr stays empty when typeName has no entry in the returned dictionary. That
                // makes xmlNode null below and ends the method with the table untouched.
                string querrstr = string.Empty;
                var dzksdm = meU2lWlsyJ.Get_NewbzdsDm_List(DZKey.Dzks_Dm.ToString(), ZSBZ_Yhbz.ZSBZ.ToString());
                if (dzksdm.Keys.Contains(typeName))
                {
                    querrstr = dzksdm[typeName];
                }
                // Binding ns to the prefix w lets the XPath //w:name match the element in that
                // namespace anywhere in the document; only the first match is used.
                XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("w", ns);
                XmlNode xmlNode = string.IsNullOrEmpty(querrstr) ? null : doc.SelectSingleNode(@"//w:" + querrstr, manager);
                if (xmlNode == null)
                {
                    return;
                }

                //遍历node里的内容
                foreach (XmlNode node in xmlNode.ChildNodes)
                {
                    // Each child element of the matched node is a candidate row, and its own child
                    // elements are the fields.
                    DataRow newrow = dsXML.Tables[0].NewRow(); //实例化一行Row

                    //退税人信息表
                    foreach (XmlNode xml in node)
                    {
                        // The element name passes through ChangeColumnName, ChangeText and
                        // EditColumnName in that order to give the column name. _nodeName is kept
                        // because the Y handling and the name fallback below test it rather than
                        // the final column name.
                        string _nodeName = ChangeColumnName(xml.Name, dsXML.Tables[0].TableName);
                        var columnName = ChangeText(_nodeName);

                        //处理层级关系ColumnName
                        columnName = EditColumnName(columnName, dsXML.Tables[0].TableName);

                        // Blank fields and the exact value N leave the column at its default. The
                        // N test uses the untrimmed text, so N with surrounding spaces is not
                        // skipped.
                        if (xml.InnerText.Trim() == "" || xml.InnerText == "N")
                        {
                            continue;
                        }

                        // Text holding both a slash and a T is treated as a date-time. If it
                        // parses, the XML node itself is rewritten to yyyy-MM-dd, so the document
                        // changes too; text that fails to parse is kept as it was.
                        if (xml.InnerText.Contains("/") && xml.InnerText.Contains("T"))
                        {
                            DateTime dt;
                            if (DateTime.TryParse(xml.InnerText, out dt))
                            {
                                xml.InnerText = dt.ToString("yyyy-MM-dd");
                            }
                        }
                        // A Y or y flag is dropped except for tbzq_start, zxqrq and rq, where it
                        // is replaced by today's date in the current culture's short date format
                        // before being stored.
                        if (("Y").Equals(xml.InnerText) || ("y").Equals(xml.InnerText)) //主表
                        {
                            if (_nodeName != "tbzq_start" && _nodeName != "zxqrq" && _nodeName != "rq")
                            {
                                continue;
                            }

                            xml.InnerText = DateTime.Now.ToShortDateString();

                        }
                        // Example: for a string column with MaxLength 10 and text whose
                        // GetStringLen is 12, CutByteString(text, 0, 10) cuts it to fit. Columns
                        // with MaxLength -1 have no limit and take the trimmed text as is.
                        if (dsXML.Tables[0].Columns.Contains(columnName))
                        {
                            //赋值
                            if (dsXML.Tables[0].Columns[columnName].DataType == typeof(String) &&
                                dsXML.Tables[0].Columns[columnName].MaxLength != -1 &&
                                ETRIMP_Common.CommonFunctions.GetStringLen(xml.InnerText.Trim()) >
                                dsXML.Tables[0].Columns[columnName].MaxLength)
                            {
                                newrow[columnName] = ETRIMP_Common.CommonFunctions.CutByteString(xml.InnerText.Trim(), 0,
                                    dsXML.Tables[0].Columns[columnName].MaxLength);
                            }
                            else
                            {
                                newrow[columnName] = xml.InnerText.Trim();
                            }

                        }
                        else if (dsXML.Tables[0].Columns.Contains(columnName))
                        {
                            newrow[columnName] = xml.InnerText.Trim();
                        }
                        else if (_nodeName == "sbr" || _nodeName == "nsrmc" || _nodeName == "djzclx")
                        {
                            // A field named sbr, nsrmc or djzclx that matched no column is written
                            // to nsrmc when present, otherwise to djxsmc. It is dropped when
                            // neither exists, and if several such fields occur, the last one wins.
                            if (dsXML.Tables[0].Columns.Contains("nsrmc"))
                            {
                                newrow["nsrmc"] = xml.InnerText.Trim();
                            }
                            else if (dsXML.Tables[0].Columns.Contains("djxsmc"))
                            {
                                newrow["djxsmc"] = xml.InnerText.Trim();
                            }
                        }
                    }
                    // Only nodes with children produce a row, so text or empty elements add
                    // nothing. A row whose fields were all skipped is still added, carrying only
                    // its key.
                    if (node.ChildNodes.Count != 0)
                    {
                        // The key goes to jljg_guid, or to hzrq_guid when the first is absent, as
                        // 32 hex digits without hyphens from the N format.
                        if (dsXML.Tables[0].Columns.Contains("jljg_guid"))
                        {
                            newrow[dsXML.Tables[0].Columns["jljg_guid"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        else if (dsXML.Tables[0].Columns.Contains("hzrq_guid"))
                        {
                            newrow[dsXML.Tables[0].Columns["hzrq_guid"].ColumnName.ToString()] = Guid.NewGuid().ToString("N");
                        }
                        dsXML.Tables[0].Rows.Add(newrow); //向表中加入该行
                    }
                }
                // After all rows are added, every row gets 0 in jdyq and pjjqndzk where those
                // columns exist, overwriting anything read from the XML.
                if (dsXML.Tables[0].Columns.Contains("nsrmc") || dsXML.Tables[0].Columns.Contains("djxsmc") || dsXML.Tables[0].Columns.Contains("jdyq") || dsXML.Tables[0].Columns.Contains("pjjqndzk"))
                {
                    foreach (DataRow xml in dsXML.Tables[0].Rows)
                    {
                        if (dsXML.Tables[0].Columns.Contains("jdyq"))
                        {
                            xml["jdyq"] = "0";
                        }
                        if (dsXML.Tables[0].Columns.Contains("pjjqndzk"))
                        {
                            xml["pjjqndzk"] = "0";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message shows the full exception text with the suffix appended and has no
                // owner window.
                ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, ex.ToString() + "报表模型绑定出错",
                    default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
            }
        }

        /// <summary>
        /// Reorders rows by xh ascending: the sorted view is copied out, the rows are cleared, and
        /// the copy is loaded back with OverwriteChanges. The table object and columns stay, but
        /// the rows are new objects in the Unchanged state and earlier row states are lost. Null
        /// tables, empty tables and tables without xh are left alone.
        /// </summary>
        private void editData(DataTable dt)
        {
            if (dt != null && dt.Rows.Count != 0 && dt.Columns.Contains("xh"))
            {
                var dv = dt.DefaultView;
                // XH resolves to the xh column because DataTable column lookup ignores case when
                // the name is unambiguous.
                dv.Sort = "XH";
                DataTable dtd = dv.ToTable();
                dt.Rows.Clear();
                dt.Load(dtd.CreateDataReader(), LoadOption.OverwriteChanges);
            }
        }

        /// <summary>
        /// For each column named as a key in dic, this fetches the table named by the third array
        /// entry and copies that column's value into every row whose first-entry column matches,
        /// compared as strings. Example: a table with zb_10 and xgqndzk gets zb_10 from the tbje
        /// table wherever xgqndzk matches.
        /// </summary>
        private void editDataValue(DataTable dt)
        {
            //获取需要计算的表
            Dictionary<string, string[]> dic = new Dictionary<string, string[]>()
            {
                {"zb_10", new[] {"xgqndzk", "bqje","tbje" }}
            };
            if (dt != null && dt.Rows.Count != 0)
            {
                foreach (DataColumn dataColumn in dt.Columns)
                {
                    string columnName = dataColumn.ColumnName;
                    // The key must differ from its own first entry, so a column is never matched
                    // against itself.
                    if (dic.Keys.Contains(columnName) && !columnName.Equals(dic[columnName][0]))
                    {
                        string parentName = dic[columnName][0];
                        string childTableName = dic[columnName][2];
                        if (dt.Columns.Contains(columnName) &&
                            dt.Columns.Contains(parentName))
                        {
                            //查询子表中的数据
                            DataTable dtChild = tfi2wXBUYY.Get(childTableName, "").Tables[0];
                            // Skipped when the fetched table has the same name as dt, so a table
                            // is not filled from itself.
                            if (dt.TableName != dtChild.TableName)
                            {
                                var joinTwo = from sr in dt.AsEnumerable()
                                              join dr in dtChild.AsEnumerable() on sr[parentName].ToString() equals dr[parentName].ToString()
                                              select new
                                              {
                                                  Col = sr,
                                                  value = dr[columnName].ToString(),
                                              };

                                // A row matching several fetched rows keeps the value from the
                                // last of them, and a row matching none keeps its old value.
                                foreach (var col in joinTwo)
                                {
                                    col.Col[columnName] = col.value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 计算
        /// </summary>
        private void calculationValue(DataTable dt)
        {
            // Runs only on non-empty tables named dz_zb, dz_fb1, dz_fb2 or dz_fb3. The code lookup
            // below runs before the percentage step.
            if (dt != null && dt.Rows.Count != 0)
            {
                if (dt.TableName.Equals("dz_zb") || dt.TableName.Equals("dz_fb1") || dt.TableName.Equals("dz_fb2") || dt.TableName.Equals("dz_fb3"))
                {
                    if (dt.Columns.Contains("bnsh_yy") && dt.Columns.Contains("zm_dm") && dt.Columns.Contains("zm_type"))
                    {
                        // The dm_zm code table is disposed once the copy is done. Rows whose zm_dm
                        // has no entry in it keep their bnsh_yy and zm_type.
                        using (DataTable dtType = tfi2wXBUYY.Get("dm_zm", "").Tables[0])
                        {
                            if (dtType != null && dtType.Rows.Count != 0)
                            {
                                var joinType = from sr in dt.AsEnumerable()
                                               join dr in dtType.AsEnumerable() on sr["zm_dm"].ToString() equals dr["zm_dm"].ToString()
                                               select new
                                               {
                                                   Col = sr,
                                                   bnsh_yy = dr["bnsh_yy"].ToString(),
                                                   zm_type = dr["zm_type"].ToString(),
                                               };

                                foreach (var col in joinType)
                                {
                                    col.Col["bnsh_yy"] = col.bnsh_yy;
                                    col.Col["zm_type"] = col.zm_type;
                                }
                            }
                        }
                    }

                    // Each entry maps a target column to its base column and its rate column: b19
                    // comes from b11 and b20 from b12, both with rate zt.
                    Dictionary<string, string[]> dic = new Dictionary<string, string[]>()
                    {
                        {"b19", new[] {"b11", "zt" }},
                        {"b20", new[] {"b12", "zt" }}
                    };
                    foreach (DataColumn dataColumn in dt.Columns)
                    {
                        string columnName = dataColumn.ColumnName;
                        if (dic.Keys.Contains(columnName))
                        {
                            string parentName = dic[columnName][0];
                            string tableName = dic[columnName][1];
                            // Only rows with zt set are computed; the other rows keep their b19
                            // and b20 values.
                            string filter = tableName + " is not null";
                            if (dt.Columns.Contains(parentName) && dt.Columns.Contains(tableName))
                            {
                                // The base column must hold a value Convert.ToDecimal accepts on
                                // every selected row, since DBNull there throws
                                // InvalidCastException, which this method does not catch.
                                var joinTwo = from sr in dt.Select(filter).AsEnumerable()
                                              select new
                                              {
                                                  Col = sr,
                                                  parentValue = Convert.ToDecimal(sr[parentName]),
                                                  tableValue = Convert.ToDecimal(sr[tableName]),
                                              };

                                foreach (var col in joinTwo)
                                {
                                    // Example: b11 = 1234.5678 and zt = 3 give 1234.5678 * 3 / 100
                                    // = 37.037034, which rounds to five places as 37.03703. A tie
                                    // at the sixth place rounds away from zero.
                                    col.Col[columnName] = Math.Round(col.parentValue * col.tableValue / 100, 5, MidpointRounding.AwayFromZero);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
