/*
 * Reads a customs receipt package. An index XmlDocument lists, under ETRPR/ETRDATA, one entry per
 * message, giving its type code and the name of a data file in the same folder. When saving is
 * requested, old rows of the target tables are deleted first. Each data file is then loaded into
 * the DataSet of the Declare mapped to its type code and written back through the feedback
 * helpers. The type codes seen select, after all files are read, which follow-up updates run and
 * which status text goes into saveStatus. Errors are shown through the application dispatcher and
 * clear errflag.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using System.Data;
using ElraDor.Helper;
using System.Windows.Threading;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using OnlineDeclarationAppAppBizLogic;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using static ETRIMP_Common.CommonFunctions;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// 解析文件
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Read_SCNewXML(Object[] obj)
        {
            try
            {
                // obj must hold, in this order: the data folder path, the index XmlDocument, the
                // Declare map keyed by table name, the save flag, the StringBuilder passed to the
                // feedback writers, the receipt kind code and the source code. A wrong type in any
                // slot throws InvalidCastException, which the general handler below reports.
                string sw_datapath = obj[0].ToString();
                XmlDocument xDoc = (XmlDocument)obj[1];
                Dictionary<string, ETRIMP_BusinessLogic.Declare> DicDeclare = (Dictionary<string, ETRIMP_BusinessLogic.Declare>)obj[2];
                Boolean saveflag = (Boolean)obj[3];
                StringBuilder sb_xml = (StringBuilder)obj[4];
                string djlx = (string)obj[5];
                string declare_srccode = (string)obj[6];
                string NS = SysConst.NameSpace;
                XmlNamespaceManager xNs = new XmlNamespaceManager(xDoc.NameTable);
                xNs.AddNamespace("ns", NS);
                XmlNode xn_root = xDoc.SelectSingleNode("ETRPR/ETRDATA", xNs);
                // An index without ETRPR/ETRDATA ends the method before any delete or read.
                if (xn_root == null)
                {
                    return;
                }

                // listDelDt gathers each distinct message type code found in the index, and the
                // saving block at the end keys its follow-up updates on it. listDelTs holds the
                // tables whose rows are cleared before reading.
                List<string> listDelDt = new List<string>();
                List<string> listDelTs = new List<string>();
                if (saveflag)
                {
                    List<string> aDel = new List<string>();
                    foreach (Declare d in DicDeclare.Values)
                    {
                        if (d.DataTableName.Length == 0 || d.DataTableName == SysConst.dt_Key || listDelTs.Contains(d.DataTableName)) continue;
                        // The two pre-allocation tables take part only when their Declare reports
                        // a non-zero Count. The whole-ship one has its current rows removed here
                        // through Delete_Ckba_Data instead of joining the bulk delete. The other
                        // one falls to the else branch.
                        if (d.DataTableName == "ZTC_YSQQ_TSHM_ZC" && DicDeclare["ZTC_YSQQ_TSHM_ZC"].Count == 0) continue;
                        if (d.DataTableName == "ZTC_YSQQ_TSHM_YS" && DicDeclare["ZTC_YSQQ_TSHM_YS"].Count == 0) continue;
                        if (d.DataTableName == "ZTC_YSQQ_TSHM_ZC" && DicDeclare["ZTC_YSQQ_TSHM_ZC"].Count > 0)//整船预配
                        {
                            DataSet ds_ck = (DataSet)d.DataTable;
                            if (ds_ck != null && ds_ck.Tables.Count > 0 && ds_ck.Tables[0].Rows.Count > 0)
                            {
                                // Works on a clone, so the Declare's own table is not changed.
                                // Rows are sorted by jzdlbh when that column exists, and date
                                // columns are cleared by DataTimeColumn_null before
                                // Delete_Ckba_Data uses them.
                                using (DataTable dt_ck = ds_ck.Tables[0].Clone())
                                {
                                    if (dt_ck.Columns.Contains("jzdlbh"))
                                        dt_ck.Merge(ds_ck.Tables[0].Select("", "jzdlbh").CopyToDataTable());
                                    else
                                        dt_ck.Merge(ds_ck.Tables[0]);
                                    DataTimeColumn_null(dt_ck);
                                    Delete_Ckba_Data(dt_ck, d.DataTableName);
                                }
                            }
                        }
                        else
                        {
                            listDelTs.Add(d.DataTableName);
                        }
                    }
                    // Builds one statement per listed table, in the same order, and an empty
                    // string means no delete. Example: for djlx "D" with a four-character srccode,
                    // only CECZD_TAB gets a statement, which deletes just that srccode's rows with
                    // single quotes doubled. For djlx "U", CECZD_TAB is kept and the other tables
                    // use Del_sql_tab.
                    aDel = new string[listDelTs.Count].ToList<string>();
                    for (int i = 0; i < listDelTs.Count; i++)
                    {
                        //海关修改作废报文
                        if (djlx == "U" && listDelTs[i] == "CECZD_TAB")
                        {
                            aDel[i] = "";
                        }
                        else if (djlx == "D" && declare_srccode.Length == 4 && listDelTs[i] != "CECZD_TAB")
                        {
                            aDel[i] = "";
                        }
                        else if (djlx == "D" && declare_srccode.Length == 4 && listDelTs[i] == "CECZD_TAB")
                        {
                            aDel[i] = @"Delete From " + listDelTs[i] + " Where srccode='" + declare_srccode.Replace("'", "''") + "';";
                        }
                        else
                        {
                            aDel[i] = Del_sql_tab(listDelTs[i]);
                        }
                    }
                    //执行sql
                    fcApiLogicMgmt.Get_Sql_Query(aDel.ToList());
                }

                // Maps each message type code to its Declare table name. Codes missing from this
                // map are still recorded in listDelDt, but their files are not read.
                Dictionary<string, string> dic_Djh_Qthgddm = checkLogic.Get_NewbzdsDm_List("QTHGDDM", "HGDDM");
                foreach (XmlNode xNode_DataTable in xn_root.ChildNodes)
                {
                    // A missing QBZTCTZDM or HEAD element makes the indexer return null, so
                    // reading InnerText throws and the general handler reports it.
                    string TableHead = xNode_DataTable["QBZTCTZDM", NS].InnerText;
                    string TableHead_Val = xNode_DataTable["HEAD", NS].InnerText;
                    if (!listDelDt.Contains(TableHead))
                    {
                        listDelDt.Add(TableHead);
                    }
                    // An entry whose file is absent is skipped without notice, though its code
                    // still counts for the follow-up updates.
                    if (File.Exists(sw_datapath + Path.DirectorySeparatorChar + TableHead_Val))
                    {
                        XmlDocument xTable = new XmlDocument();
                        try
                        {
                            xTable.Load(sw_datapath + Path.DirectorySeparatorChar + TableHead_Val);
                        }
                        catch (XmlException)
                        {
                            // A file that fails to parse is passed through SolveXml and the
                            // returned text is parsed again. If that also fails, the XmlException
                            // reaches the outer handler.
                            string result = SolveXml(sw_datapath + Path.DirectorySeparatorChar + TableHead_Val);
                            xTable.LoadXml(result);
                        }
                        if (dic_Djh_Qthgddm.ContainsKey(TableHead))
                        {
                            string decalre_table_name = dic_Djh_Qthgddm[TableHead];
                            if (DicDeclare.Keys.Contains(decalre_table_name))
                            {
                                Declare model = DicDeclare[decalre_table_name];
                                Dictionary<string, string> dicContrlProperty = Get_Control_By_Name_ReadXml(decalre_table_name, NS);
                                // Fills the Declare's DataSet from the file, using the
                                // control-name map built for that table.
                                Read_PortData_DecHead_Body(xTable, NS, dicContrlProperty, (DataSet)model.DataTable, decalre_table_name, model, saveflag);
                                if (saveflag)
                                {
                                    // The record table is updated through Upd_BafbFk. Every other
                                    // table is inserted by Ins_fk_new with the source code, and
                                    // for the goods-info table SetCkbgdSbzt runs after
                                    // UpdateXxbqCheck.
                                    if (model.DataTableName == SysConst.F_BABZURBAH)
                                        Upd_BafbFk(model, sb_xml);
                                    else
                                    {
                                        Ins_fk_new(model, sb_xml, declare_srccode);
                                        if (model.DataTableName == SysConst.SopInfo_Spzxzl)
                                        {
                                            UpdateXxbqCheck();
                                            SetCkbgdSbzt();
                                        }
                                    }
                                }
                                // These two run whether or not saveflag is set.
                                Get_Brium_DataTable((DataSet)model.DataTable);
                                Add_Model_HWXX((DataSet)model.DataTable);
                            }
                        }
                    }
                }
                // The TZGK file is read apart from the index, so it needs no index entry.
                // DicDeclare must hold SopInfo_TZGKHWXX, or the lookup throws into the general
                // handler. Unlike in the loop, Get_Brium_DataTable runs before reading here, and
                // the load has no SolveXml fallback.
                if (File.Exists(sw_datapath + Path.DirectorySeparatorChar + MessageFile.TZGK))
                {
                    Declare d_tzgk = DicDeclare[SysConst.SopInfo_TZGKHWXX];
                    Get_Brium_DataTable((DataSet)d_tzgk.DataTable);
                    string decalre_table_name = SysConst.SopInfo_TZGKHWXX;
                    Dictionary<string, string> dicContrlProperty_TZGK = Get_Control_By_Name_ReadXml(decalre_table_name, NS);
                    XmlDocument xTable_TZGK = new XmlDocument();
                    xTable_TZGK.Load(sw_datapath + Path.DirectorySeparatorChar + MessageFile.TZGK);
                    Read_PortData_DecHead_Body(xTable_TZGK, NS, dicContrlProperty_TZGK, (DataSet)d_tzgk.DataTable, decalre_table_name, d_tzgk, saveflag);
                    if (saveflag)
                    {
                        // These rows are saved with an empty source code.
                        Ins_fk_new(d_tzgk, sb_xml, "");
                    }
                }

                if (saveflag)
                {
                    // Every update below runs only when saving and is chosen by the message types
                    // collected from the index.
                    fdback.Add_Query_AGRDOCUMENT_TABLE();

                    if (SysInformation.fkType == FkType.HG)         //这里只适用与海关
                    {
                        if (listDelDt.Contains("CEIRECEIPT_MAIN"))
                            fdback.Update_CeiReceiptData_Brifdata();
                        if (listDelDt.Contains("Response_DecResult"))
                            fdback.Upd_d_dec_file_ThroughOrNot(declare_srccode, djlx);
                        if (listDelDt.Contains("Response_InfoFddata"))
                            fdback.Upd_d_dec_file_BBInfo(declare_srccode);
                    }
                    // Later checks overwrite earlier ones. Example: with both
                    // SJ_On_Process_Complete and SJ_On_Entry_Issue present, saveStatus ends as
                    // 通行条生成. SJ_On_Entry_Receipt overrides all of them when IsHaveJyhxFunction is
                    // set. With none present, saveStatus keeps its earlier value.
                    if (!IsTS)
                    {
                        if (listDelDt.Contains("SJ_On_Process_Complete"))
                            saveStatus = "处理完毕";
                        else if (listDelDt.Contains("SJ_On_1166"))
                            saveStatus = "准备办理";
                        if (listDelDt.Contains("SJ_On_Entry_Issue"))
                            saveStatus = "通行条生成";
                        if (GlobalSystemParam.IsHaveJyhxFunction && listDelDt.Contains("SJ_On_Entry_Receipt"))
                            saveStatus = "货物已入境";
                    }
                    if (listDelDt.Contains("CEI_SYN_FENQIRELEASE_BATCH"))
                    {
                        fdback.Upd_CEI_SYN_FENQIRELEASE_BATCH();
                    }
                    if (listDelDt.Contains("SJ_Jyhx_DeclState_Bodydt"))
                        fdback.Upd_d_jd_Jyhx();

                    if (listDelDt.Contains("Response_CeiSJResult"))
                    {
                        // Reads every row of the table, builds one update statement per row keyed
                        // by idnum with its convencode, and runs them as one batch. A null or
                        // empty result runs nothing. The two receipt blocks below follow the same
                        // pattern.
                        DataSet result_Syjg = (DataSet)fcApiLogicMgmt.Get_All_By_Search("r_sheet_cei_sj", "");
                        if (result_Syjg != null && result_Syjg.Tables.Count > 0 && result_Syjg.Tables[0].Rows.Count > 0)
                        {
                            List<string> list_strSql_Syjg = new List<string>();
                            foreach (DataRow dr in result_Syjg.Tables[0].Rows)
                            {
                                list_strSql_Syjg.Add(fcApiLogicMgmt.Update_sql("r_sheet_cei_sj", dr["convencode"].ToString(), dr["idnum"].ToString(), "idnum"));
                            }
                            fcApiLogicMgmt.UpdateNsbData(list_strSql_Syjg);
                        }
                    }
                    //广州海关回执制单信息
                    if (listDelDt.Contains("ProIrevice"))
                    {
                        DataSet result_zdxx = (DataSet)fcApiLogicMgmt.Get_All_By_Search("OnlneShipmentMga", "");
                        if (result_zdxx != null && result_zdxx.Tables.Count > 0 && result_zdxx.Tables[0].Rows.Count > 0)
                        {
                            List<string> list_strSql_zdxx = new List<string>();
                            foreach (DataRow dr in result_zdxx.Tables[0].Rows)
                            {
                                list_strSql_zdxx.Add(fcApiLogicMgmt.Update_sql("OnlneShipmentMga", dr["convencode"].ToString(), dr["idnum"].ToString(), "idnum"));
                            }
                            fdback.UpdateNsbData(list_strSql_zdxx);
                        }
                    }
                    //广州海关回执放行通知书
                    if (listDelDt.Contains("DecRelTzs"))
                    {
                        DataSet result_ftzs = (DataSet)fcApiLogicMgmt.Get_All_By_Search("OnlineDecTzs", "");
                        if (result_ftzs != null && result_ftzs.Tables.Count > 0 && result_ftzs.Tables[0].Rows.Count > 0)
                        {
                            List<string> list_strSql_ftzs = new List<string>();
                            foreach (DataRow dr in result_ftzs.Tables[0].Rows)
                            {
                                // This update also passes jzdlbh, and it is built by fdback rather
                                // than fcApiLogicMgmt.
                                list_strSql_ftzs.Add(fdback.Update_sql(dr["convencode"].ToString(), dr["jzdlbh"].ToString(), dr["idnum"].ToString(), "idnum", "OnlineDecTzs"));
                            }
                            fdback.UpdateNsbData(list_strSql_ftzs);
                        }
                    }
                    //广州海关更新审定数量
                    if (listDelDt.Contains("DecResultRece") || listDelDt.Contains("DecChangeRece") || listDelDt.Contains("DecResultResp"))
                    {
                        // Any of the three result or change receipts triggers a single sjqy_cl
                        // call.
                        sjqy_cl();
                    }
                    //，增加海关最新规范的接口，通话回执
                    if (listDelDt.Contains("SJ_On_Entry_Conversation"))
                        fdback.Update_MonitorProcess();
                }
            }
            catch (XmlException ex)
            {
                // The message box is queued with BeginInvoke, which does not wait for it to close.
                // Nothing done before the failure, such as the deletes, is undone here.
                System.Action allocAction = () =>
                {
                    MessageBoxHelper.Show("海关回执文件加载出错,请联系海关的技术支持的工程师进行确认修改!");
                };
                App.Current.Dispatcher.BeginInvoke(allocAction);
                errflag = false;
                xml_err_fq(ex, "");
                return;
            }
            catch (Exception ex)
            {
                // Any other failure, including bad casts of obj and missing dictionary keys, is
                // shown the same way but without calling xml_err_fq.
                System.Action allocAction = () =>
                {
                    MessageBoxHelper.Show(ex.Message);
                };
                App.Current.Dispatcher.BeginInvoke(allocAction);
                errflag = false;
            }
        }

        /// <summary>
        /// Status text chosen from the receipt types during a save, and left unchanged otherwise.
        /// </summary>
        string saveStatus;
        /// <summary>
        /// Helpers created once per view model and shared by every call. fcApiLogicMgmt runs
        /// queries and SQL batches, fdback performs the receipt-specific updates, and checkLogic
        /// supplies code maps.
        /// </summary>
        OnlineDeclarationAppAppBizLogic.IntelligentBussinessInformationCheckScore fcApiLogicMgmt = new IntelligentBussinessInformationCheckScore();
        OnlineDeclarationAppAppBizLogic.FeedBackClassLibrary fdback = new FeedBackClassLibrary();
        IntelligentReportDataCheckLogic checkLogic = new IntelligentReportDataCheckLogic();

    }
}
