/*
 * Supports the certification feedback screen. It reads the first feedback row's status and uses it
 * to load feedback content through the UI dispatcher. It re-submits pending warning rows for a
 * declaration month. It runs queued feedback SQL for declarations with a positive count. It checks
 * each declaration and writes the accumulated text back to the caller's builder, and it builds an
 * empty nine-column table for company details. Several members take a positional object array
 * whose element order must match the casts.
 */
using System;
using System.Linq;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Data;
using System.Collections.Generic;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Text;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 2019-09-23 进入界面 查询详情
        /// </summary>
        /// <param name="m_cpcode"></param>
        public void fkxxSCWmDzYzq_cl(string m_cpcode)
        {
            #region fkxxSCWmDzYzq_cl
            // Any exception is only logged and swallowed, and the finally block sets WaitImg to
            // true whether loading succeeded or not.
            try
            {
                using (DataSet ds = iHvFVv1qb4.Sel_DataSet("145504", "select * from 预警报关反馈明细表"))
                {
                    #region 企业反馈保存
                    string sb_ym = GlobalSystemParam.CurrentSBVersionType;
                    string fk_status = string.Empty;
                    string sb_code = string.Empty;
                    string cp_code = string.Empty;
                    string cp_account = string.Empty;
                    // Only the first row is read; if the query returns nothing, fk_status stays an
                    // empty string and is still passed to ShowFeedbackDetail.
                    if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                    {
                        // The column checks keep the read from throwing when the result set lacks
                        // that column.
                        if (ds.Tables[0].Columns.Contains("报关单号"))
                        {
                            sb_code = ds.Tables[0].Rows[0]["报关单号"].ToString();
                        }
                        if (ds.Tables[0].Columns.Contains("反馈状态"))
                        {
                            fk_status = ds.Tables[0].Rows[0]["反馈状态"].ToString();
                        }
                    }
                    #endregion
                    List<string> listSql = new List<string>();
                    StringBuilder sbSql = new StringBuilder();
                    #region 加载反馈内容
                    // Clearing first means content from a previously shown company does not mix
                    // with the newly loaded content.
                    this.FkDataTableText.Clear();

                    var action = new Action(LoadFkDataTable);
                    // Dispatcher.Invoke runs each action on the UI thread and blocks until it
                    // finishes, so LoadFkDataTable always completes before ShowFeedbackDetail
                    // starts.
                    Application.Current.Dispatcher.Invoke(action, new object[0]);
                    // The lambda captures m_cpcode and the fk_status read above.
                    var acntion2 = new Action(() => ShowFeedbackDetail(m_cpcode, fk_status));
                    Application.Current.Dispatcher.Invoke(acntion2, new object[0]);
                    #endregion

                    WzskfDataVisibility = Visibility.Collapsed;
                }
            }
            #endregion
            catch (Exception ex)
            {
                Log.WriteLogEx(ex.ToString());
            }
            finally
            {

                WaitImg = true;
            }
        }

        /// <summary>
        /// 每次打开验证界面都更新没有操作的预警数据。
        /// </summary>
        /// <returns></returns>
        public List<string> UpdateTshzFkData(string m_sb_ym)
        {
            List<string> strlist = new List<string>();
            // Single quotes are doubled so the month can sit inside a SQL string literal; a null
            // month becomes an empty string.
            string safeYm = (m_sb_ym ?? string.Empty).Replace("'", "''");
            #region 报关单税值下载及验证
            // Selects warning rows for the month with num greater than '0' (a string comparison)
            // and status 0 or 4, highest num first; each row adds one Upd_lj result to the list.
            using (DataSet BGSZds = iHvFVv1qb4.Sel_DataSet("11484", "select * from Table_JYXX_Warning where num> '0' and (status = '0' or status = '4')  and  SB_YM = '" + safeYm + "' order by num desc"))
            {
                if (BGSZds != null)
                {
                    if (BGSZds.Tables.Count != 0)
                    {
                        if (BGSZds.Tables[0].Rows.Count != 0)
                        {
                            foreach (DataRow row in BGSZds.Tables[0].Rows)
                            {
                                strlist.Add(iHvFVv1qb4.Upd_lj("11484", row["YJ_CPDM"].ToString(), row["SB_YM"].ToString(), "SB_YM"));
                            }                                                     
                        }
                    }
                }
            }
            #endregion

            #region 随附单证验证
            // Runs the same query under a different first argument; each row calls
            // Upd_lj_tshz_fbfk, so the returned list holds the first pass's results followed by
            // these.
            using (DataSet others = iHvFVv1qb4.Sel_DataSet("11570", "select * from Table_JYXX_Warning where num> '0' and (status = '0' or status = '4')  and  SB_YM = '" + safeYm + "' order by num desc"))
            {
                if (others != null)
                {
                    if (others.Tables.Count != 0)
                    {
                        if (others.Tables[0].Rows.Count != 0)
                        {
                            foreach (DataRow row2 in others.Tables[0].Rows)
                            {
                                strlist.Add(iHvFVv1qb4.Upd_lj_tshz_fbfk(row2["YJ_CPDM"].ToString(), row2["SB_Code"].ToString(), row2["CP_Account"].ToString(), "CP_Account", "11570"));
                            }                                                        
                        }
                    }
                }
            }
            #endregion
            // The list is empty when neither query finds rows.
            return strlist;
        }

        /// <summary>
        /// 13异常反馈
        /// </summary>
        /// <param name="obj"></param>
        public void ZsWMDz_fk_cl(object[] obj)
        {
            // Expected layout: obj[0] is the declaration list and obj[1] is the month.
            List<ETRIMP_BusinessLogic.Declare> declares = (List<ETRIMP_BusinessLogic.Declare>)obj[0];
            string ym = obj[1].ToString();
            int err_num = 0;
            List<string> list = new List<string>();

            foreach (var item in declares)
            {
                // Declarations whose converted value is zero or below are skipped; positive values
                // are summed, e.g. 2 and 3 give err_num 5.
                if (DradaZo.ConvertTypeHelper.ToInt32(item) <= 0)
                {
                    continue;
                }
                err_num += DradaZo.ConvertTypeHelper.ToInt32(item);
                // Only the type-19 warning declarations produce an extra statement for the second
                // batch.
                if (item.BagType == BagType.集中审核预警报文19)
                {
                    list.Add(iHvFVv1qb4.Sel_Modifydata_bad(ym, item));
                }
            }
            // The static listSql_Fk is shared state; it runs only if some declaration counted,
            // then is cleared so the same statements are not executed on a later call.
            if (err_num > 0 && DradaZo.EnterpriceCheck.UIBackStatus.listSql_Fk.Count != 0)
            {
                //保存预警反馈表
                iHvFVv1qb4.Sel_ExecuteSql(DradaZo.EnterpriceCheck.UIBackStatus.listSql_Fk);
                DradaZo.EnterpriceCheck.UIBackStatus.listSql_Fk.Clear();
            }

            if (list.Count != 0)
            {
                iHvFVv1qb4.Sel_ExecuteSql(list);
            }

        }

        /// <summary>
        /// 13 异常检查
        /// </summary>
        /// <param name="obj"></param>
        public void Chk_fk(object[] obj)
        {
            // Expected layout: [0] declarations, [1] result builder, [2] flag, [3] second builder,
            // [4] dictionary.
            List<ETRIMP_BusinessLogic.Declare> declares = (List<ETRIMP_BusinessLogic.Declare>)obj[0];
            StringBuilder sb = (StringBuilder)obj[1];
            bool isGuangMao = (bool)obj[2];
            StringBuilder sb2 = (StringBuilder)obj[3];
            Dictionary<string, int> dic = (Dictionary<string, int>)obj[4];
            // result starts as a copy of the builder's text and is passed by ref, so each
            // Check_tab call can extend it.
            string result = sb.ToString();
            foreach (var item in declares)
            {
                // The first declaration that fails ends the method, leaving sb with its original
                // text.
                if (!Check_tab(item, ref result, isGuangMao, sb2))
                    return;
            }
            // Only after every declaration passes is sb replaced with the accumulated result.
            sb.Clear();
            sb.Append(result);
        }

        /// <summary>
        /// 生成数据表（企业详情）
        /// </summary>
        /// <returns></returns>
        public DataSet Create_messageds()
        {
            // Builds a single empty table named messageds with nine string columns and placeholder
            // captions; no rows are added.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            dt.TableName = "messageds";
            dt.Columns.Add("normal_num2", typeof(string));
            dt.Columns["normal_num2"].Caption = "Caption1";
            dt.Columns.Add("YJ_CPDM", typeof(string));
            dt.Columns["YJ_CPDM"].Caption = "Caption2";
            dt.Columns.Add("Score1", typeof(string));
            dt.Columns["Score1"].Caption = "Caption3";
            dt.Columns.Add("Score2", typeof(string));
            dt.Columns["Score2"].Caption = "Caption4";
            dt.Columns.Add("SB_YM2", typeof(string));
            dt.Columns["SB_YM2"].Caption = "Caption5";
            dt.Columns.Add("Yw_YLCPDM", typeof(string));
            dt.Columns["Yw_YLCPDM"].Caption = "Caption6";
            dt.Columns.Add("YLCPZT", typeof(string));
            dt.Columns["YLCPZT"].Caption = "Caption7";
            dt.Columns.Add("PreWaring_Code", typeof(string));
            dt.Columns["PreWaring_Code"].Caption = "Caption8";
            dt.Columns.Add("mydeclarationnum", typeof(string));
            dt.Columns["mydeclarationnum"].Caption = "Caption9";

            ds.Tables.Add(dt);
            return ds;
        }
    }
}
