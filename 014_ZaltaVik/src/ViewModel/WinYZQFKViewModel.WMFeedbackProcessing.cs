/*
 * Runs one feedback-check pass over a set of XML-described tables and reports the outcome on the
 * UI. It reads a count and a feedback number from a summary query, loads twelve datasets by SQL
 * constant, and wraps them in Declare objects with their table and XML definitions and a bag
 * prefix. Ten declarations are always checked, and two more only in the 示范风格 mode. Each
 * declaration's errors are shown, names are collected through FkWm_cl_year, and the collected
 * names decide whether the data area is hidden and a failure status set. UI work is marshalled
 * with Dispatcher.Invoke, which blocks until the UI thread has run it.
 */
using LogHelper = ElraDor.LogTools.LogHelper;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// 查验反馈
        /// </summary>
        public void fkxxWm_cl(string m_cpcode, int ckbainfoCount)
        {
            // Every exception from the loads, checks and dialogs is only logged below, so the
            // caller gets no failure signal.
            try
            {
                // Both values stay empty unless the summary query returns at least one row with
                // the matching column.
                string sbdFkNo = string.Empty;
                string strCount = string.Empty;
                // The using block disposes this summary DataSet once the two values are copied out
                // as strings.
                using (DataSet count1 = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_CFSY_ZS, ""))
                {
                    // A null DataSet, no tables or an empty first table all leave strCount and
                    // sbdFkNo empty. Only the first row is read.
                    if (count1 != null && count1.Tables.Count != 0 && count1.Tables[0].Rows.Count != 0)
                    {

                        if (count1.Tables[0].Columns.Contains("幅数"))
                        {
                            strCount = count1.Tables[0].Rows[0]["幅数"].ToString();
                        }
                        if (count1.Tables[0].Columns.Contains("反馈编号"))
                        {
                            sbdFkNo = count1.Tables[0].Rows[0]["反馈编号"].ToString();
                        }
                    }
                }
                // Each load is cast directly to DataSet, so a call that returns some other type
                // throws InvalidCastException and lands in the catch.
                DataSet cyspxxDataSet = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_CYSPXX, "");
                DataSet tbspinfoDataSet = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_TBSPINFO, "");
                DataSet cengliaoyt = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_CENGLIAODZT, "");
                DataSet lljyloghb = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_LJYLOGD, "");
                DataSet wfjsxxDataSet = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_WFJSXXINFO, "");
                DataSet lljyloggd = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_LLJYXXLOG, "");
                DataSet xqxxDataSet = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_CEGLYZQXX, "");
                DataSet wljyxxyz = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_WLJYXX, "");
                DataSet zoushixx = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_JWJZSXX, "");
                DataSet wlxxwftj = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_WLXXWXDA, "");
                DataSet dqhdwltjlist = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_DQHDWLTJ, "");
                DataSet cxwftjwltj = (DataSet)Fwgz7ue05.GetData(SqlConst.TEXTDATA_CXWFJSWLTJ, "");

                // Each Declare pairs its SQL constant and loaded data with a table and XML
                // definition, in XML mode and with a one-element prefix array.
                Declare Declare_tbspinfo = new Declare(SqlConst.TEXTDATA_TBSPINFO, XXDSConsts.sp401tbspinfoTabel, XXDSConsts.sp401tbspinfoXml, tbspinfoDataSet, DeclareType.xml, new string[] { "tbspinfo" }, BagType.WithPrefix);
                Declare Declare_CYSPXX = new Declare(SqlConst.TEXTDATA_CYSPXX, XXDSConsts.cyspxxTabel, XXDSConsts.cyspxxXml, cyspxxDataSet, DeclareType.xml, new string[] { "cyspxx" }, BagType.WithPrefix);
                Declare Declare_WFJLXX = new Declare(SqlConst.TEXTDATA_WFJSXXINFO, XXDSConsts.csjDGKSJTabel, XXDSConsts.csjDGKSJXml, wfjsxxDataSet, DeclareType.xml, new string[] { "WFJLXX" }, BagType.WithPrefix);
                Declare Declare_CEGLYZQXX = new Declare(SqlConst.TEXTDATA_CEGLYZQXX, SqlConst.TEXTDATA_CEGLYZQXX, XXDSConsts.cegxxxXml, xqxxDataSet, DeclareType.xml, new string[] { "cegl" }, BagType.WithPrefix);
                Declare Declare_CENGLIAODZT = new Declare(SqlConst.TEXTDATA_CENGLIAODZT, XXDSConsts.dzdyztbg_ctnrTabel, XXDSConsts.dzdyztbg_ctnrXml, cengliaoyt, DeclareType.xml, new string[] { "dzdylog" }, BagType.WithPrefix);
                Declare Declare_LJYLOGD = new Declare(SqlConst.TEXTDATA_LJYLOGD, XXDSConsts.yjeb_atyTabel, XXDSConsts.yjeb_atyXml, lljyloghb, DeclareType.xml, new string[] { "ljylog" }, BagType.WithPrefix);
                Declare Declare_LLJYXXLOG = new Declare(SqlConst.TEXTDATA_LLJYXXLOG, XXDSConsts.vf_road_restrictionTabel, XXDSConsts.vf_road_restrictionXml, lljyloggd, DeclareType.xml, new string[] { "dzdylog" }, BagType.WithPrefix);
                Declare Declare_WLJYXX = new Declare(SqlConst.TEXTDATA_WLJYXX, XXDSConsts.jydw_wcontainer_itemTabel, XXDSConsts.jydw_wcontainer_itemXml, wljyxxyz, DeclareType.xml, new string[] { "wljyxx" }, BagType.WithPrefix);
                Declare Declare_JWJZSXX = new Declare(SqlConst.TEXTDATA_JWJZSXX, XXDSConsts.clsbxx_ztypTabel, XXDSConsts.clsbxx_ztypXml, zoushixx, DeclareType.xml, new string[] { "jwjzs" }, BagType.WithPrefix);
                Declare Declare_WLXXWFTJ = new Declare(SqlConst.TEXTDATA_WLXXWXDA, XXDSConsts.clsbxx_bggdwDataTabel, XXDSConsts.clsbxx_bggdwDataXml, wlxxwftj, DeclareType.xml, new string[] { "wlxx" }, BagType.WithPrefix);
                Declare Declare_DQHDWLTJ = new Declare(SqlConst.TEXTDATA_DQHDWLTJ, XXDSConsts.ycxx_srmc_latTabel, XXDSConsts.ycxx_srmc_lalXml, dqhdwltjlist, DeclareType.xml, new string[] { "tbspinfo" }, BagType.WithPrefix);
                Declare Declare_CXWFTJWLTJ = new Declare(SqlConst.TEXTDATA_CXWFJSWLTJ, SqlConst.TEXTDATA_CXWFJSWLTJ, XXDSConsts.wfzhXml, cxwftjwltj, DeclareType.xml, new string[] { "cxwg" }, BagType.WithPrefix);

                List<Declare> listDeclare = new List<Declare>();
                listDeclare.Add(Declare_tbspinfo);
                listDeclare.Add(Declare_CYSPXX);
                listDeclare.Add(Declare_WFJLXX);
                listDeclare.Add(Declare_CEGLYZQXX);
                listDeclare.Add(Declare_CENGLIAODZT);
                listDeclare.Add(Declare_LJYLOGD);
                listDeclare.Add(Declare_LLJYXXLOG);
                listDeclare.Add(Declare_WLJYXX);
                listDeclare.Add(Declare_JWJZSXX);
                listDeclare.Add(Declare_WLXXWFTJ);
                // In 示范风格 mode the list holds twelve declarations, and in any other mode it holds
                // ten.
                if (TheYzqFkTypeEnum == CommonEnum.YZQFKTypeEnum.示范风格)
                {
                    listDeclare.Add(Declare_DQHDWLTJ);
                    listDeclare.Add(Declare_CXWFTJWLTJ);
                }

                // The summary count travels with the list into the bulk check before any
                // per-declaration work starts.
                CheckDbtsWM_tab(listDeclare, strCount);

                List<string> lstSimpleName = new List<string>();

                // The busy status is set before the loop so it covers the per-declaration checks.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        base.UpdateStatus("......", LayoutStatus.Busy);
                    }));

                foreach (Declare item in listDeclare)
                {
                    // Two declarations get the extra personal check. CEGLYZQXX uses the caller's
                    // ckbainfoCount, and CXWFJSWLTJ uses the ytskCount member instead.
                    if (item.GetSqlName() == SqlConst.TEXTDATA_CEGLYZQXX)
                    {
                        CommonFunction.Declare_PersonalClass_YZQFK(item, ckbainfoCount);
                    }
                    else if (item.GetSqlName() == SqlConst.TEXTDATA_CXWFJSWLTJ)
                    {
                        CommonFunction.Declare_PersonalClass_YZQFK(item, ytskCount);
                    }

                    // The result dialog opens only for declarations that report errors. It
                    // receives the product code and the feedback number from the summary row,
                    // which may still be empty here.
                    if (item.GetErrorCount() > 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ShowDeclareCheckResult(item, m_cpcode, sbdFkNo);
                            }));
                    }

                    // This lookup repeats on each pass while the list is empty. If the first call
                    // returns "A", the list becomes ["A"] and later passes skip it. If it returns
                    // an empty string, the next declaration tries again.
                    if (lstSimpleName.Count == 0)
                    {
                        string value = bizLogic.GetData_sp401tbspinfo_sp401tbxh().ToString();
                        if (!string.IsNullOrEmpty(value))
                        {
                            lstSimpleName.Add(value);
                        }
                    }

                    // Declarations whose table name equals either of these two constants add no
                    // entry.
                    if (item.GetTableName() != SqlConst.TEXTDATA_CEGLYZQXX && item.GetTableName() != SqlConst.TEXTDATA_CXWFJSWLTJ)
                    {
                        // The third argument is "序号" when the source's first table has that
                        // column. Otherwise it is the text of CommonEnum.MessageType.Error.
                        lstSimpleName.Add(FkWm_cl_year(item.GetTableName(), item.GetSqlName(), item.GetSouceData().Tables[0].Columns.Contains("序号") ? "序号" : CommonEnum.MessageType.Error.ToString()));
                    }
                }

                // A missing feedback number from the summary row is replaced by the business-logic
                // prompt value before it is shown below.
                if (string.IsNullOrEmpty(sbdFkNo))
                {
                    sbdFkNo = bizLogic.GetData_prompt_yzqfk12();
                }

                // The same mode test as above picks the follow-up UI: an edit view in 示范风格 mode,
                // otherwise a message.
                if (TheYzqFkTypeEnum == CommonEnum.YZQFKTypeEnum.示范风格)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ShowSfzlEditView(m_cpcode, sbdFkNo);
                        }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ShowSfzlMessage(m_cpcode, sbdFkNo);
                        }));
                }

                // Any entry, including the one from the first-pass lookup, counts. Three collected
                // names hide the data area and pass one joined string on, while zero names make it
                // visible.
                if (lstSimpleName.Count() > 0)
                {
                    // The visibility is set from this worker path without the dispatcher, unlike
                    // the status updates.
                    WzskfDataVisibility = System.Windows.Visibility.Collapsed;
                    bizLogic.View_Clmrd_ok(JoinSimpleNames(lstSimpleName));

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            base.UpdateStatus("数据加载失败", LayoutStatus.CompletedError);
                        }));
                }
                else
                {
                    // In this branch the busy status set before the loop is not changed here.
                    WzskfDataVisibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, goes to the log, and
                // execution returns normally.
                LogHelper.WriteLog(ex.ToString());
            }
        }
    }
}
