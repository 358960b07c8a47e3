/*
 * Works out which pending feedback records exist for each declaration table, checks them, runs the
 * per-table feedback steps, and then shows per-table counts on the screen that asked for them.
 * fkxx_cl drives the flow. It loads a saved record holding the feedback type and the previous
 * message identifier, builds one Declare descriptor per table and drops those whose first field
 * does not match the type. It then passes them to Chk_fk with a shared StringBuilder log; any text
 * left in that log stops processing. Chk_fk may rewrite the identifier, and CheckWM_tab fills each
 * descriptor's Num from a count query.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using TalviFen;
using ETRIMP_BusinessLogic;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_Common;
using ElraDor.WPFWindow;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// 登录接口信息
        /// </summary>
        /// <param name="cpcode"></param>
        /// <param name="nsrdj_no"></param>
        /// <param name="shxy_no"></param>
        /// <returns></returns>
        public bool LoginSysinf(string cpcode, string nsrdj_no, string shxy_no = "")
        {
            try
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                ETRIMP_MessageBoxWPF.Show(null, "当前账号没有接口权限,请联系软件供应商!", default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
                return false;
            }
            catch (Exception)
            {
                ETRIMP_MessageBoxWPF.Show(null, "登录失败,请联系软件供应商!", default(ETRIMP_MessageBoxCaption), default(ETRIMP_MessageBoxIcon), default(ETRIMP_MessageBoxButtons));
                return false;
            }
        }

        /// <summary>
        /// 反馈信息处理
        /// </summary>
        /// <param name="m_cpcode"></param>
        public void fkxx_cl(string m_cpcode)
        {
            #region
            try
            {
                #region 检查报文标识号
                // 获取反馈 反馈中存在无法解析报文
                string m_sb_ym = string.Empty;
                string m_fk_type = string.Empty;
                #region 看是否存在上一次报文标识号记录
                // Only the first row is read; a missing column leaves the matching string empty,
                // which later means no type filter and a fallback identifier.
                var fkSet_ym = (DataSet)_bizLogic.GetModeFromFile("wfjxbwh");
                try
                {

                    if (fkSet_ym != null && fkSet_ym.Tables.Count > 0 && fkSet_ym.Tables[0].Rows.Count > 0)
                    {
                        if (fkSet_ym.Tables[0].Columns.Contains("fkxx_ym"))
                        {
                            m_fk_type = fkSet_ym.Tables[0].Rows[0]["fkxx_ym"].ToString();
                        }

                        if (fkSet_ym.Tables[0].Columns.Contains("wjjxlsh"))
                        {
                            m_sb_ym = fkSet_ym.Tables[0].Rows[0]["wjjxlsh"].ToString();
                        }
                    }
                }
                finally
                {
                    // Disposing in finally releases the DataSet even when reading a column throws.
                    if (fkSet_ym != null) fkSet_ym.Dispose();
                }
                #endregion
                bool hold_clear = true;
                // hold_clear turns false only for these two types with a short identifier, e.g.
                // CK8104 with "2301" (length 4); "230101" or any other type keeps it true.
                if (m_fk_type.Equals("CK8106") || m_fk_type.Equals("CK8104"))
                {
                    if (m_sb_ym.Length < 6)
                    {
                        hold_clear = false;
                    }
                }

                #endregion

                #region
                var DeclareList = new List<Declare>();
                var SBD_DJLSH = (DataSet)_bizLogic.GetModeFromFile(tables.SBD_DJLSH);
                var XXLR_DJLSH = (DataSet)_bizLogic.GetModeFromFile(tables.XXLR_DJLSH);
                var BGD_DJLSH = (DataSet)_bizLogic.GetModeFromFile(tables.BGD_DJLSH);
                var QL_DJLSH = (DataSet)_bizLogic.GetModeFromFile(tables.QL_DJLSH);
                var BGDQL_DJLSH = (DataSet)_bizLogic.GetModeFromFile(tables.BGDQL_DJLSH);

                // Each descriptor pairs a table name, key column, label, loaded DataSet and three
                // field names; the first field is what the type filter below compares.
                Declare Declae_SB = new Declare(tables.SBD_DJLSH, "Clid", BGH.DJLSH, SBD_DJLSH, DeclareType.Sbbg, new string[] { TblFields.SB_YW, TblFields.SB_DJ, TblFields.SB_JSYM }, BagType.Null);
                Declare Declae_XXLR = new Declare(tables.XXLR_DJLSH, "Cldjh", "信息录入", XXLR_DJLSH, DeclareType.Sbbg, new string[] { TblFields.XXLR_YW, TblFields.XXLR_DJ, TblFields.XXLR_JSYM }, BagType.Null);
                Declare Declae_BG = new Declare(tables.BGD_DJLSH, "Clid", SBD_DB.DJLSH, BGD_DJLSH, DeclareType.Sbbg, new string[] { TblFields.BG_YW, TblFields.BG_DJ, TblFields.BG_JSYM }, BagType.Null);
                Declare Declae_QL = new Declare(tables.QL_DJLSH, "ClidLog", "清料", QL_DJLSH, DeclareType.Sbbg, new string[] { TblFields.QL_YW, TblFields.QL_DJ, TblFields.QL_JSYM }, BagType.Null);
                Declare Declae_BGQL = new Declare(tables.BGDQL_DJLSH, "ClidLog", "变更清料", BGDQL_DJLSH, DeclareType.Sbbg, new string[] { TblFields.BGQL_YW, TblFields.BGQL_DJ, TblFields.BGQL_JSYM }, BagType.Null);

                DeclareList.Add(Declae_SB);

                DeclareList.Add(Declae_BG);
                DeclareList.Add(Declae_XXLR);
                DeclareList.Add(Declae_QL);
                DeclareList.Add(Declae_BGQL);

                // Iterating a copy lets Remove run without breaking the enumerator; with type
                // CK8104 only descriptors whose first field equals "2015CK81042015" survive, while
                // descriptors with no fields, or an empty type, keep every entry.
                foreach (var item in DeclareList.ToArray())
                {
                    if (item.Fields != null && item.Fields.Length > 0 && m_fk_type.Length > 0 && object.Equals(item.Fields[0], "2015" + m_fk_type + "2015") == false)
                    {
                        DeclareList.Remove(item);
                    }
                }
                var dic_falg = new Dictionary<string, int>();
                StringBuilder sbym = new StringBuilder(m_sb_ym);
                StringBuilder Str = new StringBuilder();

                // Chk_fk reads the array by position and casts each slot, so this order must stay
                // as it is.
                Chk_fk(new object[] { DeclareList, sbym, hold_clear, Str, dic_falg });

                // Any logged text ends the run; the message is marshalled to the UI thread through
                // the dispatcher.
                if (Str.ToString() != string.Empty)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => CommonFunctions.ShowMsg(Str.ToString())));
                    return;
                }

                // A saved identifier of exactly six characters is kept as loaded; otherwise the
                // value Chk_fk left in sbym replaces it.
                if (hold_clear && m_sb_ym.Length != 6)
                {
                    m_sb_ym = sbym.ToString();
                }
                //如果都没有需处理的反馈记录就不用去打开临时表，以防止断电
                #region 判断

                int fkhj = 0;

                foreach (Declare declar in DeclareList)
                {
                    fkhj += declar.Num;
                }
                #endregion

                if (fkhj == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => WPFMessageBox.Show("无反馈记录需处理")));
                    return;
                }

                #endregion
                string tshout = m_sb_ym;
                // An empty identifier falls back to the business layer's value, so the per-table
                // calls below always get tshout rather than an empty string.
                if (tshout.Length == 0) tshout = (string)_bizLogic.Get_SB_YM;
                List<string> SYM_ymlist = new List<string>();
                string DshclState = null;

                var obReadInFeedback = new ObservableCollection<ReadInFeedbackInfoModel>();
                foreach (Declare declare in DeclareList)
                {
                    if (declare.Num > 0)
                    {
                        // BGD_DJLSH falls to default, so that table never gets a summary row even
                        // when its Num is above zero.
                        switch (declare.DbfName)
                        {
                            case tables.SBD_DJLSH:
                                obReadInFeedback.Add(new ReadInFeedbackInfoModel("申报单", declare.Num.ToString()));
                                break;
                            case tables.XXLR_DJLSH:
                                obReadInFeedback.Add(new ReadInFeedbackInfoModel("信息录入", declare.Num.ToString()));
                                break;
                            case tables.QL_DJLSH:
                                obReadInFeedback.Add(new ReadInFeedbackInfoModel("清料", declare.Num.ToString()));
                                break;
                            case tables.BGDQL_DJLSH:
                                obReadInFeedback.Add(new ReadInFeedbackInfoModel("变更清料", declare.Num.ToString()));
                                break;
                            default:
                                break;
                        }
                    }
                    if (declare.DbfName == tables.HYD_DJLSH) continue;
                    // With hold_clear false, tables with a zero count still go through Fk_cl_year.
                    if (hold_clear && declare.Num <= 0) continue;

                    // The state is fetched only while the list is empty; an empty result leaves it
                    // empty, so the next descriptor fetches again, and a null result throws at
                    // Length into the outer catch.
                    if (SYM_ymlist.Count == 0)
                    {
                        DshclState = (string)_bizLogic.DshclState;
                        if (DshclState.Length > 0) SYM_ymlist.Add(DshclState);
                    }
                    // For ZB8301 only the state entry is collected and no per-table processing
                    // runs.
                    if (m_fk_type == "ZB8301") continue;

                    // The column passed depends on whether the table has jlbg_zb, otherwise
                    // zidingyi is assumed.
                    SYM_ymlist.Add(Fk_cl_year(declare.ZField, declare.DbfName, tshout, declare.Ds.Tables[0].Columns.Contains("jlbg_zb") ? "jlbg_zb" : "zidingyi", hold_clear));

                    if (hold_clear && declare.Ds.Tables[0].Columns.Contains("zidingyi") && declare.Num > 0)
                    {
                        // This call uses m_sb_ym, which may still be empty, not the tshout
                        // fallback.
                        var ss = (string)_bizLogic.SetYwCl(declare.ZField, m_sb_ym);
                        SYM_ymlist.Add(ss);
                    }
                }
                // Zs_dyfk_cl receives its inputs by position, with the last slot left null.
                Zs_dyfk_cl(new object[] { hold_clear, tshout, m_sb_ym, SYM_ymlist, null });


                // IndexOfFeedBack picks which screen is refreshed; values other than 2, 3 or 4
                // update no screen.
                if (this.IndexOfFeedBack == 2)
                {

                    if (m_fk_type == "ZB8301")
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => PIMVerificationViewModel.instance.queryVerificationData("计划任务未检索到申报数据")));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => SetCollectionData(obReadInFeedback)));
                        PIMVerificationViewModel.instance.RefreshData("读取反馈信息完成");
                    }
                }
                else if (this.IndexOfFeedBack == 3)
                {
                    // This row is appended after the per-table rows, so a second 清料 row can appear
                    // when that table's Num was above zero.
                    obReadInFeedback.Add(new ReadInFeedbackInfoModel("清料", this.jlba_fkCount.ToString()));
                    Application.Current.Dispatcher.Invoke(new Action(() => SetCollectionData(obReadInFeedback)));
                    JhfplViewModel.instance.RefreshData();
                }
                else if (this.IndexOfFeedBack == 4)
                {
                    obReadInFeedback.Add(new ReadInFeedbackInfoModel("变更清料", this.jlbg_fkCount.ToString()));
                    Application.Current.Dispatcher.Invoke(new Action(() => SetCollectionData(obReadInFeedback)));
                    JhfplViewModel.instance.RefreshData();
                }


            }
            catch (Exception e)
            {
                // The full exception text, including the stack trace, is shown.
                WPFMessageBox.Show(e.ToString());
            }
            #endregion
        }

        /// <summary>
        /// 反馈报文锁定或自动关闭处理
        /// </summary>
        public void Chk_fk(object[] obj)
        {
            // The slots are cast by position, so a caller passing another order or type gets an
            // InvalidCastException.
            List<Declare> Declare = (List<Declare>)obj[0];
            StringBuilder sbym = (StringBuilder)obj[1];
            bool falg = (bool)obj[2];

            StringBuilder log_all = (StringBuilder)obj[3];

            // The descriptors work on a local copy that Check_tab may rewrite through ref.
            string code_ym = sbym.ToString();

            foreach (Declare DB in Declare)
            {
                // The first descriptor whose check returns false stops the loop, and sbym keeps
                // the caller's original identifier.
                if (Check_tab(DB, ref code_ym, falg, log_all)) continue;
                return;
            }
            // sbym is replaced only after every descriptor passed, which is how fkxx_cl receives
            // the updated identifier.
            sbym.Clear();
            sbym.Append(code_ym);
        }

        public void CheckWM_tab(List<Declare> Declare)
        {
            // An empty staff code is passed to every count query.
            string m_jsrybm = string.Empty;
            string teshu = "zidingyi";
            foreach (Declare DB in Declare)
            {
                // XXLR_DJLSH is skipped, so its Num keeps whatever value it already had.
                if (DB.DbfName != tables.XXLR_DJLSH)
                {
                    if (DB.Ds.Tables[0].Columns.Contains("jlbg_zb")) { teshu = "jlbg_zb"; }
                    var GetCount = _bizLogic.Get_Count_Ym(DB.DbfName, m_jsrybm, teshu);
                    try
                    {
                        // Num changes only when the query returns a row, e.g. NUM "3" gives 3;
                        // with no rows the earlier value stays.
                        if (GetCount != null && GetCount.Tables.Count > 0 && GetCount.Tables[0].Rows.Count > 0)
                            DB.Num = CommonFunctions.ToInt(GetCount.Tables[0].Rows[0]["NUM"].ToString());
                    }
                    finally
                    {
                        // The count DataSet is disposed even when converting NUM throws.
                        if (GetCount != null) GetCount.Dispose();
                    }
                }
            }
        }
    }
}
