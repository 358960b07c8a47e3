/*
 * Adds two-stage handling of receipt XML data to AuditingFeedbackViewModel. Read_NewXML parses a
 * receipt feedback message, loads each material file it names, and fills the ReadSourceData and
 * DataCount of the matching Declare entries, plus a receipt-file entry. Read_WMNewXML then takes
 * those Declare entries, queues and runs delete statements for the affected tables, and writes
 * every non-empty table through Update_vfp. It also appends per-table record counts to the
 * caller's StringBuilder and offers to save reason rows. Both methods take an untyped object
 * array, so callers must pass elements in the order each method casts them. Del_sql_tab builds SQL
 * that selects receipt data file names, and Escape_Sql_Value doubles quotes in the values it
 * inserts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using MahApps.Metro.Controls;


namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ObservableObject
    {
        /// <summary>
        ///     二次全量读取回执XML包数据方法
        /// </summary>
        public void Read_WMNewXML(object[] obj)
        {
            //1.初始化参数数据
            Dictionary<string, Declare> dictionary = (Dictionary<string, Declare>)obj[0];
            // The obj array must hold the Dictionary, the StringBuilder and the string in this
            // order, otherwise these casts throw InvalidCastException.
            StringBuilder stringbuilder = (StringBuilder)obj[1];
            string bookinname = (string)obj[2];
            // Counts the tables that have data to write; if it stays zero, the deletes still run
            // but nothing is written.
            int sqllength = 0;
            List<string> oldtabname = new List<string>();
            List<string> xszcsqlname = new List<string>();
            // Passed by ref to Update_vfp and never reset in the loop, so the value left by one
            // table carries into the check for the next.
            bool SFxs=false;
            List<string> xsztablename = new List<string>();
            DataSet reasonName;
            //生成各表的删除语句
            foreach (Declare value in dictionary.Values)
            {
                // Empty names, 汇总表 and 附件表 get no delete statement and do not count toward
                // sqllength.
                if (value.PrintName.Length == 0 || value.PrintName.Equals("汇总表") || value.PrintName.Equals("附件表"))
                {
                    continue;
                }
                // The lookup is by the dictionary key "主表", not by this entry, so a "主表" key must
                // exist whenever an entry prints as 主表.
                if (value.PrintName.Equals("主表") && dictionary["主表"].DataCount == 0)
                {
                    continue;
                }
                if (value.PrintName.Equals("明细表") && dictionary["明细表"].DataCount == 0)
                {
                    continue;
                }
                // In mode 2, 主表明细 is skipped entirely, and a non-empty 主表 goes through
                // Delete_Ckba_Data instead of a queued delete statement.
                if (IndexOfFeedBack == 2)
                {
                    if (value.PrintName.Equals("主表明细"))
                    {
                        continue;
                    }
                    if (value.PrintName.Equals("主表") && dictionary["主表"].DataCount > 0)
                    {
                        if (value.ReadSourceData == null || value.ReadSourceData.Tables.Count == 0 || value.ReadSourceData.Tables[0].Rows.Count == 0)
                        {
                            continue;
                        }
                        // Clone copies only the schema; Select with an empty filter returns all
                        // rows sorted by 显示类型. The row check above keeps CopyToDataTable from
                        // throwing on an empty selection.
                        using (DataTable dt = value.ReadSourceData.Tables[0].Clone())
                        {
                            if (dt.Columns.Contains("显示类型"))
                            {
                                dt.Merge(value.ReadSourceData.Tables[0].Select("", "显示类型").CopyToDataTable());
                            }
                            else
                            {
                                dt.Merge(value.ReadSourceData.Tables[0]);
                            }
                            DataTimeColumn_null(dt);
                            Delete_Ckba_Data(dt, value.PrintName);
                        }
                        // Counting here lets the write loop run even when 主表 is the only table
                        // with data.
                        sqllength++;
                        continue;
                    }
                }
                oldtabname.Add(value.PrintName);
                // 单证 deletes are scoped by submit time and creation year; every other table is
                // scoped by bookinname.
                if ("单证" == value.PrintName)
                {
                    xszcsqlname.Add(LICSzjNSqt.Get_Delete_Sql(value.PrintName, resultSubmitTime, resultCreateYear, hasSubmitTimeAndYear));
                }
                else
                {
                    xszcsqlname.Add(LICSzjNSqt.Get_Delete_Sql(value.PrintName, bookinname));
                }
                // Empty tables still get a delete statement, which clears their old rows, but they
                // do not count as work to write.
                if (value.ReadSourceData.Tables[0].Rows.Count != 0)
                {
                    sqllength++;
                }
            }

            if (xszcsqlname != null && xszcsqlname.Count() != 0)
            {
                // All deletes are sent in one call before any write, so they cannot remove the
                // rows inserted below.
                LICSzjNSqt.Get_Sql_Query(xszcsqlname);
            }
            if (sqllength == 0)
            {
                return;
            }

            //写入各表数据并记录写入条数
            foreach (Declare value in dictionary.Values)
            {
                // This loop has no name filter, so any entry with rows is written, including those
                // skipped when building deletes.
                if (value.ReadSourceData != null && value.ReadSourceData.Tables.Count != 0 && value.ReadSourceData.Tables[0].Rows.Count != 0)
                {
                    using (DataTable dt = value.ReadSourceData.Tables[0].Clone())
                    {
                        if (dt.Columns.Contains("显示类型"))
                        {
                            dt.Merge(value.ReadSourceData.Tables[0].Select("", "显示类型").CopyToDataTable());
                        }
                        else
                        {
                            dt.Merge(value.ReadSourceData.Tables[0]);
                        }
                        DataTimeColumn_null(dt);
                        Update_vfp(dt, value.PrintName, ref SFxs, false, "");
                        // In mode 2, a table that has a 是否新单证 column also triggers the
                        // single-argument Delete_Ckba_Data after it is written.
                        if (IndexOfFeedBack == 2 && dt.Columns.Contains("是否新单证"))
                        {
                            LICSzjNSqt.Delete_Ckba_Data(value.PrintName);
                        }
                        // Outside mode 2, writing 单证 also reloads the oil API text through
                        // OptionXMLManager.
                        if (IndexOfFeedBack != 2 && value.PrintName.Equals("单证"))
                        {
                            (new OptionXMLManager()).Read_OilAPI_xmltxt(true, "");
                        }
                        // Records each written PrintName once; the head and body updates at the
                        // end depend on this list.
                        if (!xsztablename.Contains(value.PrintName))
                        {
                            xsztablename.Add(value.PrintName);
                        }
                    }
                    if (SFxs)
                    {
                        // For example, 25 rows give "表名：", the table name padded to 13 ideographic
                        // spaces, "记录数：", "25" padded to six characters, then CRLF.
                        int count = value.ReadSourceData.Tables[0].Rows.Count;
                        stringbuilder.Append(string.Concat(new string[]
                        {
                            "表名：",
                            value.PrintTableName.PadRight(13, '\u3000'),
                            "记录数：",
                            count.ToString().PadRight(6, ' '),
                            "\r\n"
                        }));
                    }
                }
            }

            // Reason rows are read from LICSzjNSqt.dataSet after all writes; the prompt appears
            // only when its first table has rows.
            reasonName = (DataSet)LICSzjNSqt.dataSet;
            //判断评分表是否为空
            if (reasonName != null && reasonName.Tables.Count != 0 && reasonName.Tables[0].Rows.Count != 0)
            {
                // With 3 rows the prompt reads "原因备注：3错误信息"; only an explicit Yes saves, while No
                // or a closed box skips.
                bool? result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "原因备注：" + reasonName.Tables[0].Rows.Count + "错误信息", ETRIMP_MessageBoxCaption.提示信息, ETRIMP_MessageBoxIcon.询问, ETRIMP_MessageBoxButtons.YesNo);
                if (result == true)
                {
                    LICSzjNSqt.Save_Reason_Data(reasonName.Tables[0]);
                }
            }

            // Head and body updates run only when these exact print names were written in this
            // call.
            if (xsztablename.Contains("T_##HEAD单证类型"))
            {
                LICSzjNSqt.Update_Head_Data();
            }
            if (xsztablename.Contains("T_##BODY单证类型"))
            {
                LICSzjNSqt.Update_Body_Data();
            }
        }

        /// <summary>
        ///     单文件读取回执XML包数据方法
        /// </summary>
        public void Read_NewXML(object[] obj)
        {
            try
            {
                List<string> reasonList = new List<string>();
                // The obj array order is path template, feedback XmlDocument, dictionary. The path
                // is used both with its "dataType" placeholder replaced and as the prefix for the
                // receipt file.
                string tablename = obj[0].ToString();
                XmlDocument docTemplate = (XmlDocument)obj[1];
                Dictionary<string, Declare> dictionary = (Dictionary<string, Declare>)obj[2];

                string xmlns = "http://www.customs.gov.cn/dggk_new/DataFeedbackMessage";
                XmlNamespaceManager ns = new XmlNamespaceManager(docTemplate.NameTable);
                ns.AddNamespace("dg", xmlns);
                // If the root element is not DggkDataFeedbackMessage in this namespace, the method
                // returns and every Declare keeps its current data.
                XmlNode root = docTemplate.SelectSingleNode("dg:DggkDataFeedbackMessage", ns);
                if (root == null)
                {
                    return;
                }
                // Maps each bzdsdm code to a dictionary key; codes missing from it are skipped
                // without notice.
                Dictionary<string, string> dictionary1 = KShA9d31Gu.Get_NewbzdsDm_List("新版申报目的对应表", "新版与接入端报表代码");
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        // A node lacking bzdsdm or materialData gives a null element here, and the
                        // general catch shows the resulting exception.
                        string newbzdsdm = node["bzdsdm", xmlns].InnerText;
                        string MaterialData = node["materialData", xmlns].InnerText;//资料格式
                        // With a template "pkg/dataType" and materialData "A1", the file read is
                        // "pkg/A1". A missing file is reported, and the loop goes on to the next
                        // node.
                        if (!File.Exists(tablename.Replace("dataType", MaterialData)))
                        {
                            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "该文件格式不存在：" + MaterialData, ETRIMP_MessageBoxCaption.提示信息, ETRIMP_MessageBoxIcon.提醒, ETRIMP_MessageBoxButtons.X);
                            continue;
                        }
                        var doc = new XmlDocument();
                        try
                        { 
                            doc.Load(tablename.Replace("dataType", MaterialData));
                        }
                        catch (System.Xml.XmlException)
                        {
                            // If the text returned by SolveXml is not valid XML either, assigning
                            // InnerXml throws and the outer XmlException handler takes over.
                            string msg = SolveXml(tablename.Replace("dataType", MaterialData));
                            doc.InnerXml = msg;
                        }
                        if (dictionary1.Keys.Contains(newbzdsdm)) //申报目的
                        {

                            string tablename_new = dictionary1[newbzdsdm];
                            if (dictionary.Keys.Contains(tablename_new))
                            {
                                Declare d = dictionary[tablename_new];
                                #region 电子商务兼容处理
                                // 清单表 and 清单表EC use the H_ and EC_ names for control mapping and
                                // for reasonList, while d stays the entry under the original key.
                                if (tablename_new.Equals("清单表"))
                                {
                                    tablename_new = "H_清单表";
                                }
                                else if (tablename_new.Equals("清单表EC"))
                                {
                                    tablename_new = "EC_清单表";
                                }
                                #endregion
                                // The first node for a table clears its data and later nodes
                                // append. For example, two nodes mapped to 主表 give one clear and
                                // the rows from both nodes.
                                if (!reasonList.Contains(tablename_new))
                                {
                                    d.ReadSourceData.Clear();
                                    d.ReadSourceData.AcceptChanges();
                                }
                                reasonList.Add(tablename_new);
                                Dictionary<string, string> tabledata;
                                tabledata = Get_Control_By_Name_Read(tablename_new);//串联记录表名,对应控件
                                ChangeStringJson(doc, xmlns, tabledata, d.ReadSourceData, newbzdsdm, d.PrintTableName, d.PrintName);
                                if (d.ReadSourceData != null && d.ReadSourceData.Tables.Count > 0)
                                {
                                    // DataCount is refreshed after each node, so it holds the rows
                                    // gathered so far for that entry.
                                    d.DataCount = d.ReadSourceData.Tables[0].Rows.Count;
                                }
                            }
                        }
                    }
                if (File.Exists(tablename + "_回执文件.xml"))
                {
                    // Requires a "回执文件" key in the dictionary. This file is loaded without the
                    // SolveXml fallback, so malformed XML goes straight to the XmlException
                    // handler.
                    Declare d = dictionary["回执文件"];
                    d.ReadSourceData.Clear();
                    string _tabkname = "T_##回执文件";
                    Dictionary<string, string> tabledata;
                    tabledata = Get_Control_By_Name_Read(_tabkname);
                    XmlDocument docxml = new XmlDocument();
                    docxml.Load(tablename + "_回执文件.xml");
                    d.ReadSourceData.Clear();
                    d.ReadSourceData.AcceptChanges();
                    // The receipt table name is passed where the other call passes the bzdsdm
                    // code.
                    ChangeStringJson(docxml, xmlns, tabledata, d.ReadSourceData, _tabkname, d.PrintTableName, d.PrintName);
                }
            }
            //捕获到Xml错误信息
            catch (System.Xml.XmlException ex)
            {
                // Invalid XML shows a fixed message, sets errflag to false and logs the exception.
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "素材回执数据存在问题，原因导入文件不是有效的xml文件，请重新选择有效文件", ETRIMP_MessageBoxCaption.提示信息, ETRIMP_MessageBoxIcon.提醒, ETRIMP_MessageBoxButtons.X);
                errflag = false;
                AppendToLog(ex, "素材回执读取产生错误信息:");
            }
            catch (System.Exception ex)
            {
                // Any other exception shows its full text and sets errflag to false, but is not
                // logged.
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, ex.ToString(), ETRIMP_MessageBoxCaption.提示信息, ETRIMP_MessageBoxIcon.提醒, ETRIMP_MessageBoxButtons.X);
                errflag = false;
            }
        }

        

        /// <summary>
        ///     返回报关单新版回执数据读取文件名
        /// </summary>
        public string Del_sql_tab(string tabname)
        {
            // Returns L0025_Read with ".txt" appended for rows whose FILENAME matches. For
            // example, tabname "a'b" becomes FILENAME ='a''b'.
            var a = "SELECT L0025_Read|| '.txt' AS DATA FROM T_回执文件 WHERE FILENAME ='" + Escape_Sql_Value(tabname, "'") + "'";
            return a;
        }

        public string Del_sql_tab(string tabname, string sb_ym)
        {
            // A null or empty sb_ym gives an empty string instead of a query.
            if (string.IsNullOrEmpty(sb_ym))
            {
                return "";
            }
            else
            {
                // The second SELECT drops the last four characters of NEW_FILENAME and appends
                // "_", sb_ym and ".txt". sb_ym sits inside double quotes, so its double quotes are
                // doubled, while tabname has its single quotes doubled.
                string[] arr = new string[]
                {
                "SELECT L0025_Read|| '.txt' AS DATA FROM T_回执文件 WHERE FILENAME ='",
                Escape_Sql_Value(tabname, "'"),
                       "' UNION ALL SELECT SUBSTR(NEW_FILENAME, 0, LENGTH(NEW_FILENAME) - 4) || '_' ||\"",
                         Escape_Sql_Value(sb_ym, "\""),
                "\" || '.txt' AS DATA FROM T_回执文件 WHERE FILENAME = '",
                Escape_Sql_Value(tabname, "'"),
                "'"
                };
                string sql = string.Concat(arr);
                return sql;
            }
        }

        private static string Escape_Sql_Value(string value, string quote)
        {
            // Null passes through as null; every quote character is doubled, so a value cannot end
            // the quoted literal early.
            return value == null ? null : value.Replace(quote, quote + quote);
        }
    }
}
