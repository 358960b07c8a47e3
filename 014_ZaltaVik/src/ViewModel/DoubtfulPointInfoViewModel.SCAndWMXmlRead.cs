/*
 * Imports two kinds of data into the `Declare` tables of the view model. `Read_SCNewXML` reads an
 * index XML whose `root` children name per-table XML files in a folder. It fills the matching
 * `Declare` tables through `ControlDicsRead` and, when `isRead` is set, writes them through the
 * foreign-key insert or update helpers after queuing per-table SQL via `informationCheckScore`.
 * `Del_sql_tab` builds the SQL for the `lrfs` table. `Read_WMNewXML` queues per-table SQL, pushes
 * each non-empty table through `Update_vfp`, appends a per-table summary to the caller's
 * `StringBuilder` and shows the queried data set on the UI thread.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Xml;
using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;


namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 疑点信息ViewModel
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        #region 读取xml
        /// <summary>
        /// 读取申请补录单（根据申请补录单编号）
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_SCNewXML(object[] obj)
        {
            try
            {
                // The argument array is positional: folder, index document, table map, read flag,
                // summary builder, `sb_ym` and `SCSQ_BATCH`. A short array, a null folder or a
                // wrong type throws, and the outer catch handles it.
                string content = obj[0].ToString();
                XmlDocument zb_xml = (XmlDocument)obj[1];
                Dictionary<string, Declare> key_value_dic = (Dictionary<string, Declare>)obj[2];
                bool isRead = (bool)obj[3];
                StringBuilder sb = (StringBuilder)obj[4];
                string sb_ym = (string)obj[5];
                string SCSQ_BATCH = (string)obj[6];
                string nsrsbh = "queryResult.root.nsrxx.Fjvalue";
                // The `nsrsbh` string serves as the namespace URI, both for the `ns` prefix and
                // for the two-argument element lookups below.
                XmlNamespaceManager ns = new XmlNamespaceManager(zb_xml.NameTable);
                ns.AddNamespace("ns", nsrsbh);
                // The path has no prefix, so it matches `queryResult` and `root` elements that are
                // outside any namespace; if nothing matches, the method returns without doing
                // anything.
                XmlNode root = zb_xml.SelectSingleNode("queryResult/root", ns);
                if (root == null)
                {
                    return;
                }
                List<string> dmlist = new List<string>();
                List<string> allTableName = new List<string>();
                ///首先要处理要根据前端校验，提前生成SQL。
                if (isRead)
                {
                    // Collects each distinct non-empty table name except `dwjbxx`. `dwrs` is
                    // skipped when the `fbxx` entry has no rows, and `zb` is skipped when it has
                    // none itself.
                    foreach (Declare dc in key_value_dic.Values)
                    {
                        if (dc.TableName.Length == 0)
                        {
                            continue;
                        }
                        if (dc.TableName == "dwjbxx")
                        {
                            continue;
                        }
                        if (dmlist.Contains(dc.TableName))
                        {
                            continue;
                        }
                        if (dc.TableName == "dwrs")
                        {
                            if (key_value_dic["fbxx"].RowCount == 0)
                            {
                                continue;
                            }
                        }
                        if (dc.TableName == "zb")
                        {
                            if (key_value_dic["zb"].RowCount == 0)
                            {
                                continue;
                            }
                        }

                        dmlist.Add(dc.TableName);
                    }

                    // `sqllist` stays index-aligned with `dmlist`. For example, `dmlist` [zb,
                    // lrfs, yb] with `sb_ym` "110100" gives [`Get_Sql` of zb, `Del_sql_tab`(lrfs,
                    // batch), ""].
                    string[] sqllist = new string[dmlist.Count];

                    for (int i = 0; i < dmlist.Count; i++)
                    {
                        if (sb_ym == "110100" && ",yb,".Contains("," + dmlist[i] + ","))
                        {
                            sqllist[i] = "";
                        }
                        else if (dmlist[i] == "lrfs")
                        {
                            // The batch value, not `sb_ym`, is passed as the second argument here.
                            sqllist[i] = Del_sql_tab(dmlist[i], SCSQ_BATCH);
                        }
                        else
                        {
                            sqllist[i] = (string)progressBizLogic.Get_Sql(dmlist[i]);
                        }
                    }
                    informationCheckScore.Get_Sql_Query(sqllist.ToList());
                }
                ///将要修改的字段提前取出
                Dictionary<string, string> bzdDcwdlist = reportDataCheckLogic.Get_NewbzdsDm_List("0", "1");
                foreach (XmlNode ni in root)
                {
                    // The two-argument indexer looks up a child by local name and namespace URI. A
                    // missing child gives null, and `InnerText` then throws, which stops the whole
                    // read.
                    string bzsbpz = ni["bzsbpz", nsrsbh].InnerText;
                    string cqbzsbpz = ni["cqbzsbpz", nsrsbh].InnerText;
                    // Distinct `bzsbpz` values are kept so that the `mmkmk` step at the end runs
                    // only if the index listed that table.
                    if (!allTableName.Contains(bzsbpz))
                    {
                        allTableName.Add(bzsbpz);
                    }
                    // Entries whose named file is absent from the folder are skipped without
                    // error.
                    if (File.Exists(content + "\\" + cqbzsbpz))
                    {
                        XmlDocument xml_1 = new XmlDocument();
                        try
                        {
                            xml_1.Load(content + "\\" + cqbzsbpz);
                        }
                        catch (XmlException)
                        {
                            // If the file is not parseable XML, its path goes through this
                            // business-logic call and the returned text is parsed instead. An
                            // `XmlException` from that second parse reaches the outer catch.
                            string content_1 = (string)progressBizLogic.ch_li_system_parameter_des_table_content(content + "\\" + cqbzsbpz);
                            xml_1.LoadXml(content_1);
                        }
                        if (bzdDcwdlist.Keys.Contains(bzsbpz))
                        {
                            string tableName = bzdDcwdlist[bzsbpz];

                            if (key_value_dic.Keys.Contains(tableName))
                            {
                                Declare dcoj = key_value_dic[tableName];
                                Dictionary<string, string> ControlDics = Get_Control_By_Name_ReadXml(tableName, "YlCbxxView");
                                // Fills `dcoj.tabledata` from the file, using the controls found
                                // for this table in `YlCbxxView`.
                                this.ControlDicsRead(xml_1, nsrsbh, ControlDics, dcoj.tabledata, tableName, dcoj, isRead, SCSQ_BATCH);
                                if (isRead)
                                {
                                    // `ykdjxx` is written through `Upd_BafbFk`; every other table
                                    // goes through `Ins_fk_new`. `lrfs` additionally runs two
                                    // follow-up steps after its insert.
                                    switch (dcoj.TableName)
                                    {
                                        case "ykdjxx":
                                            this.Upd_BafbFk(dcoj, sb);
                                            break;
                                        default:
                                            this.Ins_fk_new(dcoj, sb);
                                            if (dcoj.TableName == "lrfs")
                                            {
                                                this.UpdateXxbqCheck();
                                                this.SetCkbgdSbzt();
                                            }
                                            break;
                                    }
                                }
                                // Clearing and accepting changes empties the table and drops row
                                // states, so data from this file does not carry into later entries
                                // or the `yb` step.
                                dcoj.tabledata.Clear();
                                dcoj.tabledata.AcceptChanges();
                            }
                        }
                    }
                }
                // `yb.xml` is read apart from the index loop and without the fallback parse. If
                // the map has no `yb` entry, the lookup throws and the outer catch handles it.
                if (File.Exists(content + "\\yb.xml"))
                {
                    Declare dc = key_value_dic["yb"];
                    dc.tabledata.Clear();
                    string tableName = "yb";
                    Dictionary<string, string> ControlDics = Get_Control_By_Name_ReadXml(tableName, "YlCbxxView");
                    XmlDocument xmlYb = new XmlDocument();
                    xmlYb.Load(content + "\\yb.xml");
                    dc.tabledata.Clear();
                    dc.tabledata.AcceptChanges();
                    /// 初始化界面绑定的修改对象
                    this.ControlDicsRead(xmlYb, nsrsbh, ControlDics, dc.tabledata, tableName, dc, isRead, SCSQ_BATCH);
                    if (isRead)
                    {
                        this.Ins_fk_new(dc, sb);
                    }
                }
                if (isRead && allTableName.Contains("mmkmk"))
                {
                    /// 附表信息
                    DataSet ds = informationCheckScore.GetData_BySql("mmkmk", "select top 5 * from mmkmk order by lrrq desc");
                    if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                    {

                        List<string> sps = new List<string>();
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            sps.Add(informationCheckScore.GetSqlById("mmkmk", dr["xh"].ToString(), dr["lrrq"].ToString(), "lrrq"));
                        }
                        informationCheckScore.UpdateNsbData(sps);
                    }
                }
            }
            catch (XmlException ex)
            {
                // Failures are logged and reported only through `errflag`; no exception leaves the
                // method.
                LogHelper.WriteLog(ex, "读取申请补录单失败");
                errflag = false;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex, "读取申请补录单失败");
                errflag = false;
            }
        }
        /// <summary>
        /// 根据entities中的实体类的FZX字段和zbmxmc2d字段拼接查询语句
        /// </summary>
        /// <param name="tabname">entities中实体类表名</param>
        /// <param name="sb_ym">申报月</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Del_sql_tab(string tabname, string sb_ym)
        {
            // Builds a `FZX` query for `tabname`. An empty second argument yields an empty string,
            // which is placed in the SQL list unchanged.
            string ym = "";
            /// 当申报月为空，证明是错误的（没有通过申报月对比导入申请的）
            if (string.IsNullOrEmpty(sb_ym))
            {
                return "";
            }
            string[] scsqs = new string[7];
            scsqs[0] = "select FZX from ";
            scsqs[1] = tabname;
            scsqs[2] = " where zbmxmc2d=";
            scsqs[3] = sb_ym;
            scsqs[4] = " and ZBMXMC3d=";
            scsqs[5] = tabname;
            scsqs[6] = " order by (case when FZX2='' then 1 else 0 end) ,FZX2";
            // With tabname "lrfs" and value "B1", the result is: select FZX from lrfs where
            // zbmxmc2d=B1 and ZBMXMC3d=lrfs order by (case when FZX2='' then 1 else 0 end) ,FZX2.
            // The value is inserted without quotes, and rows with an empty `FZX2` sort last.
            ym = string.Concat(scsqs);
            return ym;
        }
        #endregion
        #region  读取WM
        /// <summary>
        /// 读取疑点底稿表（加字段名）
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_WMNewXML(object[] obj)
        {
            // Unlike `Read_SCNewXML`, this method has no try block, so a bad argument or a failing
            // call reaches the caller.
            Dictionary<string, Declare> key_value_dic = (Dictionary<string, Declare>)obj[0];
            StringBuilder sb = (StringBuilder)obj[1];
            int rows = 0;
            List<string> sps = new List<string>();
            List<string> dmlist = new List<string>();
            List<string> s = new List<string>();
            // `Update_vfp` sets this flag by reference, and it decides whether a summary line is
            // written.
            bool isUpdated = false;
            ///首先要处理要根据前端校验，提前生成SQL。
            foreach (Declare dc in key_value_dic.Values)
            {
                if (dc.TableName.Length == 0)
                {
                    continue;
                }
                if (dc.TableName == "dwjbxx")
                {
                    continue;
                }
                // Here `dwrs` is skipped on its own row count, whereas `Read_SCNewXML` uses the
                // `fbxx` count.
                if (dc.TableName == "dwrs")
                {
                    if (key_value_dic["dwrs"].RowCount == 0)
                    {
                        continue;
                    }
                }
                if (dc.TableName == "zb")
                {
                    if (key_value_dic["zb"].RowCount == 0)
                    {
                        continue;
                    }
                }
                dmlist.Add(dc.TableName);
                if (string.Equals("kjzc", dc.TableName))
                {
                    // `kjzc` gets its SQL from a builder that also takes three fields of the view
                    // model; every other table uses the plain per-table builder.
                    sps.Add(informationCheckScore.GetSqlByEbprent(dc.TableName, fkIntelligent, enterpriseCode, w9bGb0Tnmr));
                }
                else
                {
                    sps.Add(informationCheckScore.GetSqlByTabName(dc.TableName));
                }
                // `rows` counts tables holding data; if none do, nothing is written and nothing is
                // shown.
                if (dc.tabledata.Tables[0].Rows.Count != 0)
                {
                    rows++;
                }
            }
            if (sps.Count != 0)
            {
                informationCheckScore.Get_Sql_Query(sps);
            }
            if (rows != 0)
            {
                foreach (Declare dc in key_value_dic.Values)
                {
                    if (dc.tabledata != null && dc.tabledata.Tables.Count != 0 && dc.tabledata.Tables[0].Rows.Count != 0)
                    {
                        // `Clone` copies only the schema, so the merge below supplies the rows.
                        // The row-count check above keeps `CopyToDataTable` from throwing on an
                        // empty selection.
                        using (DataTable dt = dc.tabledata.Tables[0].Clone())
                        {
                            if (dt.Columns.Contains("cjbz"))
                            {
                                // An empty filter selects every row, sorted by `cjbz`, so rows are
                                // merged in that order.
                                dt.Merge(dc.tabledata.Tables[0].Select("", "cjbz").CopyToDataTable());
                            }
                            else
                            {
                                dt.Merge(dc.tabledata.Tables[0]);
                            }
                            this.DataTimeColumn_null(dt);
                            this.Update_vfp(dt, dc.TableName, ref isUpdated);
                            if (!s.Contains(dc.TableName))
                            {
                                s.Add(dc.TableName);
                            }
                        }
                        if (isUpdated)
                        {
                            // Pads the title with ideographic spaces to 13 characters and the
                            // count to 6 characters. For example, 25 rows gives "25    " followed
                            // by 条.
                            sb.Append(string.Concat(new string[] { "表：", dc.TableTitle.PadRight(13, '\u3000'), " 共", dc.tabledata.Tables[0].Rows.Count.ToString().PadRight(6, ' '), "条\r\n" }));
                        }
                    }
                }
                ///获取该表数据
                DataSet doubtfulDataSet = (DataSet)informationCheckScore.GetQueryDataSet();
                if (doubtfulDataSet != null && doubtfulDataSet.Tables.Count != 0 && doubtfulDataSet.Tables[0].Rows.Count != 0)
                {
                    // Display goes through the dispatcher so that the UI-bound work runs on the
                    // WPF UI thread. `Invoke` blocks until it finishes.
                    Application.Current.Dispatcher.Invoke(new Action(() => this.ShowDoubtfulData(doubtfulDataSet)), new object[0]);
                }
            }
        }
        #endregion
    }
}
