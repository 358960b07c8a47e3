/*
 * Reads a set of audit-feedback XML files from a directory into the Declare objects the caller
 * supplies and, when asked to store them, writes them to the database and runs follow-up checks.
 * Read_SCNewXML starts from an index document whose business_information children each give a
 * business key (ckba_id) and a file name (node-name). When storing, it first clears existing rows
 * for the affected keys. It then loads each listed file, maps the key through a lookup table to a
 * Declare, fills that Declare's DataSet with ReadxmlFkShared, and inserts or updates the rows. A
 * separate feedback-body file is handled the same way under the "fkzw" key. IndexOfFeedBack
 * selects which deletions and post-import checks run, is_shyd_fk carries a state from the file
 * loop to the final step, and failures show a message box and clear errflag.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows;
using System.Xml;
using ETRIMP_IntegrationPlatWPF.Properties;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 审核反馈函数
    /// </summary>
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Static, so one instance is shared by every view model instance and every call; it runs
        /// the generated SQL, clears the cache and performs the post-import checks.
        /// </summary>
        static readonly IntelligentBussinessInformationCheckScore ibics = new IntelligentBussinessInformationCheckScore();
        static readonly IntelligentReportDataCheckLogic _IntelligentReportDataCheckLogic = new IntelligentReportDataCheckLogic();
        //标志



        /// <summary>
        /// 对审核反馈的XML文件进行读取并入库
        /// </summary>
        /// <param name="obj">XML文件所在目录、XmlDocument对象、各个declare的字典、是否入库、记录附件信息的StringBuilder、业务类型、数据来源</param>
        public void Read_SCNewXML(object[] obj)
        {
            try
            {
                // obj must hold seven elements in the documented order. A short array or a wrong
                // element type throws, and the general catch below reports it. xmlstring is the
                // directory; each listed file's path is built by adding a backslash and the node
                // name.
                string xmlstring = obj[0].ToString();
                XmlDocument document = (XmlDocument)obj[1];
                Dictionary<string, Declare> dic = (Dictionary<string, Declare>)obj[2];
                bool boo = (bool)obj[3];
                StringBuilder sb = (StringBuilder)obj[4];
                string swdz = (string)obj[5];
                string dataFrom = (string)obj[6];
                // The XPath query needs this URI bound to the prefix "n", and the per-node element
                // lookups below use the same URI directly.
                string xmlns = "http://www.caacnet.com/schema-instance";//根节点的属性

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(document.NameTable);

                nsmgr.AddNamespace("n", xmlns);

                XmlNode ry = document.SelectSingleNode("n:schemainstance/n:business_information", nsmgr);//包含各类的节点

                // Without a business_information node nothing is deleted, read or stored, and
                // errflag and is_shyd_fk are left as they were.
                if (ry == null) { return;}

                // Gets the key of every listed node, whether or not its file exists, so the
                // post-import checks depend only on which keys the index names.
                List<String> ReturnBlbhList = new List<string>();//保存从xml得到的信息的blbh
                // Keys whose tables are cleared by generated SQL; the Contains test below keeps
                // each key at most once.
                List<String> returnflist = new List<string>();//获取瞬时单证类别的declare对应的blbh值集合
                //如果导入瞬时单证，就把对应类别的数据删除
                if (boo)
                {
                    foreach (var d in dic.Values)
                    {
                        // Skips Declares with an empty key and "guidtml", which is updated later
                        // through Upd_BafbFk rather than re-inserted; "fkblnoto" is cleared only
                        // when IndexOfFeedBack is 1.
                        if (d.Blbh.Length != 0 && !String.Equals(d.Blbh, "guidtml") && !returnflist.Contains(d.Blbh))
                        {
                            if (IndexOfFeedBack == 1 || !String.Equals(d.Blbh, "fkblnoto"))
                            {
                                // skPoderr and jgPoderr are left out entirely when their ShujId is
                                // 0. The test reads the entry by name, so dic must contain that
                                // key whenever such a Blbh appears.
                                if (d.Blbh == "skPoderr" && dic["skPoderr"].ShujId == 0)
                                    continue;
                                if (d.Blbh == "jgPoderr" && dic["jgPoderr"].ShujId == 0)
                                    continue;
                                // In mode 2 a skPoderr Declare with a ShujId is not cleared
                                // table-wide; only the rows it currently holds are deleted,
                                // through Delete_Ckba_Data.
                                if (IndexOfFeedBack == 2 && d.Blbh == "skPoderr" && dic["skPoderr"].ShujId > 0)
                                {
                                    if (d.Ds != null && d.Ds.Tables.Count != 0 && d.Ds.Tables[0].Rows.Count != 0)
                                    {
                                        //这个是瞬时单证不同类别对应的业务表
                                        using (DataTable dvvvvvv = d.Ds.Tables[0].Clone())
                                        {
                                            // Clone copies the schema only, and the rows are
                                            // merged in ckba_id order when that column exists.
                                            // Select with an empty filter returns every row, and
                                            // the row-count check above keeps CopyToDataTable from
                                            // meeting an empty set.
                                            if (dvvvvvv.Columns.Contains("ckba_id"))
                                            { dvvvvvv.Merge(d.Ds.Tables[0].Select("", "ckba_id").CopyToDataTable()); }
                                            else
                                            { dvvvvvv.Merge(d.Ds.Tables[0]); }
                                            // DataTimeColumn_null works on the merged copy, which
                                            // is the table then passed to Delete_Ckba_Data.
                                            DataTimeColumn_null(dvvvvvv);
                                            Delete_Ckba_Data(dvvvvvv, d.Blbh);
                                        }
                                    }
                                }
                                else
                                {
                                    returnflist.Add(d.Blbh);
                                }
                            }
                        }
                    }
                    // Slot i holds the delete statement for returnflist[i]. Slots set to "" leave
                    // that table uncleared in this batch.
                    string[] wwwqqqqq = new string[returnflist.Count];
                    for (int i = 0; i < returnflist.Count; i++)
                    {
                        // The edit-import-bill branch filters on Billofladings_Sbzwh with single
                        // quotes doubled, so a dataFrom of A'1B becomes 'A''1B' in the statement.
                        if (String.Equals(swdz, "APPLY_FOR_IMPORT_DEC_INFO") && "IMPORT_DEC_BLBH_LIST".Contains("," + returnflist[i] + ","))
                        {
                            //进口清单
                            wwwqqqqq[i] = "";
                        }
                        else if (String.Equals(swdz, "CB_IEP_INFO_INPUT") && dataFrom.Length == 4 && "IMPORT_BILL_BLBH_LIST".Contains("," + returnflist[i] + ","))
                        {
                            //进口清单申报
                            wwwqqqqq[i] = "";
                        }
                        else if (String.Equals(swdz, "CB_IEP_INFO_INPUT") && dataFrom.Length == 4 && "EDIT_IMPORT_BILL_BLBH_LIST".Contains("," + returnflist[i] + ","))
                        {
                            //修改后的进口清单单证类型
                            wwwqqqqq[i] = "DELETE FROM SMK_BUSINESS_IN.dbo." + returnflist[i] + " where Billofladings_Sbzwh='" + dataFrom.Replace("'", "''") + "'";
                        }
                        else if (String.Equals(returnflist[i], "fkblnoto"))
                        {
                            // fkblnoto is the only key whose delete is limited by dataFrom; every
                            // other key uses the one-argument form.
                            wwwqqqqq[i] = Del_sql_tab(returnflist[i], dataFrom);
                        }
                        else
                        {
                            wwwqqqqq[i] = Del_sql_tab(returnflist[i]);
                        }

                    }
                    // All statements are handed over together, before any file is read, so old
                    // rows are removed before new ones are inserted.
                    ibics.Get_Sql_Query(wwwqqqqq.ToList());

                }

                // Maps a business key from the index to a key in dic. A node whose key is missing
                // here, or whose mapped key is not in dic, only adds to ReturnBlbhList.
                Dictionary<string, string> ssssqqqqq = _IntelligentReportDataCheckLogic.Get_NewbzdsDm_List("parentConclusionbdcs", "CustomsReportNumcheck_bzdsdm");//获取批复结论扩展对应表

                //循环读取XML文件
                foreach (XmlNode dr in ry) //大节点循环  包含名称
                {
                    // A child without the namespaced ckba_id or node-name element gives null, and
                    // InnerText then throws into the general catch. That stops the rest of the
                    // import, but earlier deletions and inserts stay in place.
                    string blbh = dr["ckba_id", xmlns].InnerText; //对应的业务表的Blbh值
                    string yqzdnodename1 = dr["node-name", xmlns].InnerText;  //对应的XML文件名
                    if (!ReturnBlbhList.Contains(blbh))//如果不在返回的blbh袋子中
                    {
                        ReturnBlbhList.Add(blbh); //就存到blbh袋子中
                    }

                    // A listed file that does not exist is skipped without notice.
                    if (File.Exists(xmlstring + "\\" + yqzdnodename1))
                    {
                        //生成xml Document对象
                        XmlDocument version = new XmlDocument();
                        try
                        {
                            // For malformed XML, SolveXml returns corrected text that is parsed
                            // with LoadXml. If that also fails, the XmlException reaches the outer
                            // handler.
                            version.Load(xmlstring + "\\" + yqzdnodename1);
                        }
                        catch (XmlException)
                        {
                            string str = SolveXml(xmlstring + "\\" + yqzdnodename1); //容差处理后的XML
                            version.LoadXml(str);
                        }

                        //如果扩展对应表中包含有对应的blbh关键值
                        if (ssssqqqqq.Keys.Contains(blbh))
                        {
                            //就把该关键值对应的值放到value中
                            string value = ssssqqqqq[blbh];

                            //如果value在declare字典中存在
                            if (dic.Keys.Contains(value))
                            {
                                Declare xmldec = dic[value];//把declare对象赋给xmldec

                                //获取该Declare的DtlName的Control字典
                                Dictionary<string, string> keyControlPair = Get_Control_By_Name_ReadXml(value, "ObjName");

                                // Fills xmldec.Ds from the file, using the control map of the
                                // mapped Declare key.
                                ReadxmlFkShared(version, xmlns, keyControlPair, xmldec.Ds, value, xmldec, boo, dataFrom);

                                if (boo)//如果入库
                                {
                                    // "guidtml" updates existing records. Every other key is
                                    // inserted with Ins_fk_new, which receives sb for attachment
                                    // details and dataFrom.
                                    if (String.Equals(xmldec.Blbh, "guidtml"))
                                    {
                                        Upd_BafbFk(xmldec, sb);
                                    }
                                    else
                                    {
                                        Ins_fk_new(xmldec, sb, dataFrom);
                                        // Outside mode 2, storing a fkblnoto feedback also calls
                                        // WriteOptionXML_Fk.
                                        if (IndexOfFeedBack != 2)
                                        {
                                            //添加办结类型的反馈后进行智能核查评分
                                            if (String.Equals(xmldec.Blbh, "fkblnoto"))
                                            {
                                                new OptionXMLManager().WriteOptionXML_Fk(true, "");
                                            }
                                        }

                                        // In mode 1, fkblnoto sets is_shyd_fk, which the
                                        // non-mode-2 branch at the end consumes through
                                        // SetCkbgdSbzt.
                                        if (String.Equals(xmldec.Blbh, "fkblnoto") && IndexOfFeedBack == 1)
                                        {
                                            is_shyd_fk = true;
                                            UpdateXxbqCheck();
                                        }


                                    }
                                }

                                // Empties the Declare's DataSet and accepts the change, so the
                                // next file mapped to the same Declare, or a later call, starts
                                // with no rows. This also runs when boo is false.
                                xmldec.Ds.Clear();
                                xmldec.Ds.AcceptChanges();

                            }
                        }
                    }

                }//遍历所有节点

                //如果存在反馈正文文件
                if (File.Exists(xmlstring + "rycxfkry"))
                {
                    //找到字典中key值为fkzw对应的declare的Value，fkzw 对应 反馈正文
                    Declare xmldec = dic["fkzw"];

                    //内存释放
                    xmldec.Ds.Clear();

                    //获取字典中key值为fkzw 对应的control的Value
                    Dictionary<string, string> keyControlPair = Get_Control_By_Name_ReadXml("fkzw", "ObjName");

                    // The dictionary lookup above needs an "fkzw" entry. This load has no SolveXml
                    // fallback, so a malformed body file goes straight to the XmlException
                    // handler.
                    XmlDocument xmldocument = new XmlDocument();
                    xmldocument.Load(xmlstring + "rycxfkry");

                    ReadxmlFkShared(xmldocument, xmlns, keyControlPair, xmldec.Ds, "fkzw", xmldec, boo, dataFrom);

                    if (boo)
                    {
                        // The body is inserted with an empty dataFrom. Its DataSet was cleared
                        // before filling rather than after inserting, so its rows stay in place
                        // after this call.
                        Ins_fk_new(xmldec, sb, "");
                    }
                }




                // Post-import work runs only when storing, and each step is chosen by whether its
                // key appeared in the index.
                if (boo)//如果更新
                {

                    // Mode 2 clears the event cache and then runs per-key load checks.
                    if (IndexOfFeedBack == 2)
                    {

                        //删除当天的缓存记录
                        ibics.Del_OfEventCache();

                        // These three checks run only for the SD feedback type; the checks that
                        // follow do not depend on it.
                        if (SysInformation.fkType == FkType.SD)
                        {
                            if (ReturnBlbhList.Contains("skPoderr"))
                                ibics.Check_skPoderr_Load_Setting();

                            if (ReturnBlbhList.Contains("jgPoderr"))
                                ibics.Check_jgPoderr_Load_Setting(dataFrom, swdz);
                            if (ReturnBlbhList.Contains("ysPoderr"))
                                ibics.Check_ysPoderr_Load_Setting(dataFrom);
                        }

                        if (ReturnBlbhList.Contains("crkgkdPoderr"))
                            ibics.Check_crkgkdPoderr_Load_Setting();

                        if (ReturnBlbhList.Contains("ckbgdPoderr"))
                            ibics.Check_ckbgdPoderr_Load_Setting();

                        //先判断是否存在新增加的进口清单等业务
                        if (ReturnBlbhList.Contains("jgPoderr2"))
                        {
                            // Each returned row yields one status statement built from Webid and
                            // zdjg, and the whole list is applied in one UpdateNsbData call. A
                            // null or empty result skips the update.
                            DataSet CBBillDs = (DataSet)ibics.SelecttoDataSetparams("CbieInBill", "SP_CBIEIdAreaRelation_BydataFrom");
                            if (CBBillDs != null && CBBillDs.Tables.Count != 0 && CBBillDs.Tables[0].Rows.Count != 0)
                            {
                                List<string> iiiqqqqq = new List<string>();
                                foreach (DataRow dr in CBBillDs.Tables[0].Rows)
                                {
                                    iiiqqqqq.Add(ibics.Exc_Qdzt_Report_New("CbieInBill", dr["Webid"].ToString(), dr["zdjg"].ToString(), "zdjg"));
                                }
                                ibics.UpdateNsbData(iiiqqqqq);
                            }
                        }

                        if (ReturnBlbhList.Contains("zxdePoderr"))
                        {
                            // Same pattern for outbound bills, using mgr_id as the key column and
                            // no procedure name.
                            DataSet cbOutBillDs = (DataSet)ibics.SelecttoDataSetparams("CbieOutBill", "");
                            if (cbOutBillDs != null && cbOutBillDs.Tables.Count != 0 && cbOutBillDs.Tables[0].Rows.Count != 0)
                            {
                                List<string> iiiqqqqq = new List<string>();
                                foreach (DataRow dr in cbOutBillDs.Tables[0].Rows)
                                {
                                    iiiqqqqq.Add(ibics.Exc_Qdzt_Report_New("CbieOutBill", dr["Webid"].ToString(), dr["mgr_id"].ToString(), "mgr_id"));
                                }
                                ibics.UpdateNsbData(iiiqqqqq);
                            }
                        }

                        //排查修改后的进口清单反馈
                        if (ReturnBlbhList.Contains("CHSHFK"))
                        {
                            DataSet cdbyhXgJkDs = (DataSet)ibics.SelecttoDataSetparams("CbieEditInBill", "");
                            if (cdbyhXgJkDs != null && cdbyhXgJkDs.Tables.Count != 0 && cdbyhXgJkDs.Tables[0].Rows.Count != 0)
                            {
                                List<string> iiiqqqqq = new List<string>();
                                foreach (DataRow dr in cdbyhXgJkDs.Tables[0].Rows)
                                {
                                    // Uses the five-argument overload, passing ckba_id and smkId
                                    // and placing the table name last.
                                    iiiqqqqq.Add(ibics.Exc_Qdzt_Report_New(dr["Webid"].ToString(), dr["ckba_id"].ToString(), dr["smkId"].ToString(), "smkId", "CbieEditInBill"));
                                }
                                ibics.UpdateNsbData(iiiqqqqq);
                            }
                        }

                        // Any one of the three keys triggers sjqy_cl, and it runs once.
                        if (ReturnBlbhList.Contains("ZJDKTZ") || ReturnBlbhList.Contains("ZJDKTZBJ") || ReturnBlbhList.Contains("ZJDKTZCJ"))
                            sjqy_cl();
                        if (ReturnBlbhList.Contains("SPGGTZ"))
                            ibics.Check_SPGGTZ_Load();

                    }
                    else
                    {
                        //先判断是否存在新增加的进口清单等业务
                        if (ReturnBlbhList.Contains("jgPoderr2"))
                        {
                            // Outside mode 2 only the inbound-bill status refresh runs, in the
                            // same way as in mode 2.
                            DataSet CBBillDs = (DataSet)ibics.SelecttoDataSetparams("CbieInBill", "SP_CBIEIdAreaRelation_BydataFrom");
                            if (CBBillDs != null && CBBillDs.Tables.Count != 0 && CBBillDs.Tables[0].Rows.Count != 0)
                            {
                                List<string> iiiqqqqq = new List<string>();
                                foreach (DataRow dr in CBBillDs.Tables[0].Rows)
                                {
                                    iiiqqqqq.Add(ibics.Exc_Qdzt_Report_New("CbieInBill", dr["Webid"].ToString(), dr["zdjg"].ToString(), "zdjg"));
                                }
                                ibics.UpdateNsbData(iiiqqqqq);
                            }
                        }

                        // The flag is set only by a mode-1 fkblnoto import in the loop above, and
                        // it is reset here after use.
                        if (is_shyd_fk)
                        {
                            SetCkbgdSbzt();
                            is_shyd_fk = false;
                        }
                    }
                }
            }
            catch (XmlException xe)
            {
                // Covers the fallback parse and the body-file load. errflag is cleared for the
                // caller, the error is logged, and is_shyd_fk is reset so a failed run does not
                // carry it into the next call.
                ETRIMP_MessageBoxWPF.Show(null, "Xml加载出错!请检查文件格式!", ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                errflag = false;
                DradaZo.Helper.Logger.WriteLog(xe, "系统日志");
                is_shyd_fk = false;
            }
            catch (Exception ex)
            {
                // Any other failure, including missing keys or wrong argument types, shows the
                // full exception text. This handler does not log it.
                ETRIMP_MessageBoxWPF.Show(null, ex.ToString(), ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                errflag = false;
                is_shyd_fk = false;
            }
        }
    }
}
