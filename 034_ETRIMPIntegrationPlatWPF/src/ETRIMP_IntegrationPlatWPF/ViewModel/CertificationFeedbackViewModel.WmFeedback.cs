/*
 * Gathers feedback data for one message type, picked by IndexOfBack, and turns it into UI updates
 * plus one batch of SQL statements. fkxxWm_cl reads the unit code from sys_param, loads a set of
 * tables, wraps each DataSet in a Declare, and hands the list to CheckWMAndDbts_tab. It then walks
 * the declares in list order. For each one it applies the counts passed in through
 * IncrementBtsTally, shows rows on the UI thread, and collects statements from dbHelper.FirstSql
 * and FkWm_cl_year. Finally it runs the statements in a single dbHelper.Execute call and refreshes
 * the view, with WaitImg false for the whole run.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_Common;
using System.Windows;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 反馈
    /// </summary>
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 获取物码信息
        /// </summary>
        /// <param name="m_cpcode">产品编码</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void fkxxWm_cl(string m_cpcode, int tshzWMCount, int ckbainfoCount, int IndexOfBack)
        {
            // WaitImg is cleared here and set back to true in the finally block, so it is restored
            // whether the run completes or throws.
            WaitImg = false;
            // Starts empty. It is filled from a WM_ON column if the unit query returns one,
            // otherwise from dbHelper.ReturnCode after the loop.
            string returncode = string.Empty;
            try
            {
                #region 获取物码信息
                string dwdm = string.Empty;
                // Only the first row of the first table is read. If the set is null, has no tables
                // or has no rows, dwdm stays empty, so case 2 takes the ten-table branch. The
                // using disposes the DataSet once the lookup is done.
                using (var credt = (DataSet)dbHelper.GetDataSet("SELECT ASTVALUE FROM sys_param WHERE ASTKEY='UNIT_CODE'", ""))
                    if (credt != null && credt.Tables.Count != 0)
                    {
                        if (credt.Tables[0].Rows.Count != 0)
                        {
                            if (credt.Tables[0].Columns.Contains("ASTVALUE"))
                            {
                                dwdm = credt.Tables[0].Rows[0]["ASTVALUE"].ToString();
                            }
                            // Read only when the result actually carries a WM_ON column; otherwise
                            // returncode stays empty here.
                            if (credt.Tables[0].Columns.Contains("WM_ON"))
                            {
                                returncode = credt.Tables[0].Rows[0]["WM_ON"].ToString();
                            }
                        }
                    }
                #endregion
                // The order of this list is the order in which tallies, row displays and SQL
                // statements are produced below. It stays empty for IndexOfBack values outside 2
                // to 8. In that case CheckWMAndDbts_tab still runs, the loop does nothing, and
                // neither final branch executes.
                List<Declare> declares = new List<Declare>();

                #region 获取物码
                // Case 2 is the only case that can load more than two tables, and the only one
                // that shows rows while the loop runs.
                if (IndexOfBack == 2)
                {
                    #region H2010 
                    // The two unit codes listed here get a five-table set; any other code,
                    // including an empty one, gets the ten-table set.
                    if (dwdm == "3300913801" || dwdm == "3302669145")
                    {
                        var table1 = (DataSet)dbHelper.GetDataSet("ENT_GOODSLIST", "");
                        var table2 = (DataSet)dbHelper.GetDataSet("MI_WMPILIANG", "");
                        var table3 = (DataSet)dbHelper.GetDataSet("MI_ENTGOODSENTINFO", "");
                        var table4 = (DataSet)dbHelper.GetDataSet("MI_ENTGOODSOPERINFO", "");
                        var table5 = (DataSet)dbHelper.GetDataSet("MI_ENTGOODSMADEINFO", "");
                        // Each Declare pairs a loaded DataSet with two names, a DeclareType, key
                        // columns and a bag type. Every table in this branch is keyed on PCODE.
                        Declare declare3 = new Declare("MI_ENTGOODSENTINFO", "EntGoodsEntInfo", "PCODE", table3, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare1 = new Declare("ENT_GOODSLIST", "Ent_GoodsList", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare2 = new Declare("MI_WMPILIANG", "WMPILIANG", "PCODE", table2, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare4 = new Declare("MI_ENTGOODSOPERINFO", "EntGoodsOperInfo", "PCODE", table4, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare5 = new Declare("MI_ENTGOODSMADEINFO", "MI_ENTGOODSMADEINFO", "PCODE", table5, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        // The list order differs from the construction order: MI_ENTGOODSENTINFO
                        // first, then MI_WMPILIANG, then ENT_GOODSLIST.
                        declares.Add(declare3);
                        declares.Add(declare2);
                        declares.Add(declare1);
                        declares.Add(declare4);
                        declares.Add(declare5);
                    }
                    else
                    {
                        var table1 = (DataSet)dbHelper.GetDataSet("MI_BOND_PDSP_CUSTOMER", "");
                        var table2 = (DataSet)dbHelper.GetDataSet("mi_bond_pdsp_sp", "");
                        var table3 = (DataSet)dbHelper.GetDataSet("ENT_GOODSLIST", "");
                        var table4 = (DataSet)dbHelper.GetDataSet("MI_WMPILIANG", "");
                        var table5 = (DataSet)dbHelper.GetDataSet("MI_ENTGOODSENTINFO", "");
                        var table6 = (DataSet)dbHelper.GetDataSet("RMI_BOND_PDSP_SP_C", "");
                        var table7 = (DataSet)dbHelper.GetDataSet("MI_BOND_PDSP_SP_PG", "");
                        var table8 = (DataSet)dbHelper.GetDataSet("MI_BOND_PDSP_SP_PIC", "");
                        var table9 = (DataSet)dbHelper.GetDataSet("MI_BOND_PDSP_SP_WM", "");
                        var table10 = (DataSet)dbHelper.GetDataSet("ENT_GOODS_CODE_UP", "");

                        // Key columns vary by table here. The SP and customer tables use SP_CODE,
                        // the child tables use their own id column, and the goods tables use
                        // PCODE.
                        Declare declare1 = new Declare("mi_bond_pdsp_sp", "SP", "PCODE", table2, DeclareType.SYNCD_M, new string[] { "SP_CODE" }, BagType.CQB_BAG);
                        Declare declare2 = new Declare("MI_BOND_PDSP_CUSTOMER", "SP_CUSTOMER", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE" }, BagType.CQB_BAG);
                        Declare declare3 = new Declare("MI_ENTGOODSENTINFO", "EntGoodsEntInfo", "PCODE", table5, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare4 = new Declare("MI_BOND_PDSP_SP_PG", "MI_BOND_PDSP_SP_PG", "SP_CODE", table7, DeclareType.SYNCD_M, new string[] { "SP_CODE" }, BagType.CQB_BAG);
                        Declare declare5 = new Declare("ENT_GOODSLIST", "Ent_GoodsList", "PCODE", table3, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare6 = new Declare("MI_WMPILIANG", "WMPILIANG", "PCODE", table4, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);
                        Declare declare7 = new Declare("RMI_BOND_PDSP_SP_C", "SP_C", "SP_CODE", table6, DeclareType.SYNCD_M, new string[] { "SP_C_ID" }, BagType.CQB_BAG);
                        Declare declare8 = new Declare("MI_BOND_PDSP_SP_PIC", "SP_PIC", "SP_CODE", table8, DeclareType.SYNCD_M, new string[] { "SP_PIC_ID" }, BagType.CQB_BAG);
                        Declare declare9 = new Declare("MI_BOND_PDSP_SP_WM", "SP_WM", "SP_CODE", table9, DeclareType.SYNCD_M, new string[] { "SP_WM_ID" }, BagType.CQB_BAG);
                        Declare declare10 = new Declare("ENT_GOODS_CODE_UP", "Ent_Goods_Code_Up", "PCODE", table10, DeclareType.SYNCD_M, new string[] { "PCODE" }, BagType.CQB_BAG);

                        declares.Add(declare1);
                        declares.Add(declare2);
                        declares.Add(declare3);
                        declares.Add(declare4);
                        declares.Add(declare5);
                        declares.Add(declare6);
                        declares.Add(declare7);
                        declares.Add(declare8);
                        declares.Add(declare9);
                        declares.Add(declare10);
                    }
                    #endregion
                }
                else if (IndexOfBack == 3)
                {
                    #region H2022 出库核注清单文体类
                    // Cases 3 to 8 each build one or two declares keyed on SP_CODE, SP_C_ID and
                    // SP_WM_ID together. Cases 3 and 5 load the same table.
                    var table1 = (DataSet)dbHelper.GetDataSet("mi_bond_corele_bsp", "");

                    Declare declare1 = new Declare("mi_bond_corele_bsp", "SP", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);

                    declares.Add(declare1);
                    #endregion
                }
                else if (IndexOfBack == 4)
                {
                    #region H2023 出境核注清单文体类
                    var table1 = (DataSet)dbHelper.GetDataSet("mi_crmcde_pm", "");

                    Declare declare1 = new Declare("mi_crmcde_pm", "SP", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);

                    declares.Add(declare1);
                    #endregion
                }
                else if (IndexOfBack == 5)
                {
                    #region H2024 原辅料企业账册备案主表
                    var table1 = (DataSet)dbHelper.GetDataSet("mi_bond_corele_bsp", "");

                    Declare declare1 = new Declare("mi_bond_corele_bsp", "SP", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);

                    declares.Add(declare1);
                    #endregion
                }
                else if (IndexOfBack == 6)
                {
                    #region 见Json报文，H2029
                    var table1 = (DataSet)dbHelper.GetDataSet("mi_bond_replbacore", "");

                    Declare declare1 = new Declare("mi_bond_replbacore", "SP", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);

                    declares.Add(declare1);
                    #endregion
                }
                else if (IndexOfBack == 7)
                {
                    #region 见Json报文，H2028
                    // Case 7 yields two declares. With a non-empty FirstSql, the batch then holds
                    // three statements: FirstSql plus one from FkWm_cl_year per table.
                    var table1 = (DataSet)dbHelper.GetDataSet("mi_bond_cdcore_bsp", "");
                    var table2 = (DataSet)dbHelper.GetDataSet("mi_bond_cdcore_sp", "");

                    Declare declare1 = new Declare("mi_bond_cdcore_bsp", "SP", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);
                    Declare declare2 = new Declare("mi_bond_cdcore_sp", "MI_BOND_CDCORE_SP", "PCODE", table2, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);

                    declares.Add(declare1);
                    declares.Add(declare2);
                    #endregion
                }
                else if (IndexOfBack == 8)
                {
                    #region 见Json报文，H2050
                    var table1 = (DataSet)dbHelper.GetDataSet("mi_bond_electronicview", "");

                    Declare declare1 = new Declare("mi_bond_electronicview", "SP", "PCODE", table1, DeclareType.SYNCD_M, new string[] { "SP_CODE", "SP_C_ID", "SP_WM_ID" }, BagType.CQB_BAG);

                    declares.Add(declare1);
                    #endregion
                }
                #endregion
                // Called before the loop, on the same list and unit code.
                CheckWMAndDbts_tab(declares, dwdm);

                #region 包装
                // Collects every statement so that they run together in one Execute call at the
                // end.
                List<string> tshzlistCheck = new List<string>();
                // Cleared so this run starts from an empty FkDataTableText.
                FkDataTableText.Clear();

                foreach (var item in declares)
                {
                    // Counts are chosen by DeclareTableName. SP takes tshzWMCount,
                    // MI_BOND_PDSP_SP_PG takes ckbainfoCount, and MI_ENTGOODSMADEINFO takes
                    // ytskCount from the shared AuditingFeedbackViewModel instance. Any other name
                    // gets no tally.
                    if (item.DeclareTableName == "SP")
                    {
                        IncrementBtsTally(item, tshzWMCount);
                    }
                    else if (item.DeclareTableName == "MI_BOND_PDSP_SP_PG")
                    {
                        IncrementBtsTally(item, ckbainfoCount);
                    }
                    else if (item.DeclareTableName == "MI_ENTGOODSMADEINFO")
                    {
                        IncrementBtsTally(item, AuditingFeedbackViewModel.instance.ytskCount);
                    }

                    // Dispatcher.Invoke is synchronous, so the loop waits until the UI thread has
                    // shown the item. Items with no rows are not shown.
                    if (item.RowCount > 0 && IndexOfBack == 2)
                    {
                        Action showAction = new Action(() => ShowFeedbackItem(item, returncode));
                        Application.Current.Dispatcher.Invoke(showAction, new object[0]);
                    }

                    // FirstSql is read only while the list is still empty. If it is empty, the
                    // check repeats on a later item. So at most one such statement is added, and
                    // when added it always heads the batch.
                    if (tshzlistCheck.Count == 0)
                    {
                        string firstSql = dbHelper.FirstSql;
                        if (firstSql.Length > 0)
                        {
                            tshzlistCheck.Add(firstSql);
                        }
                    }

                    // MI_BOND_PDSP_SP_PG and MI_ENTGOODSMADEINFO produce no statement. The flag is
                    // "0" when the first table has a column literally named "0", else "1". If
                    // DataSet has no table, this access throws and the catch logs it. Example: the
                    // ten-table set gives at most ten statements, FirstSql plus nine.
                    if (item.TableName != "MI_BOND_PDSP_SP_PG" && item.TableName != "MI_ENTGOODSMADEINFO")
                    {
                        tshzlistCheck.Add(FkWm_cl_year(item.TableName, item.DeclareTableName, item.DataSet.Tables[0].Columns.Contains("0") ? "0" : "1", dwdm));
                    }
                }
                // Falls back to dbHelper.ReturnCode only when no WM_ON value was read earlier.
                if (returncode.Length == 0)
                    returncode = dbHelper.ReturnCode;
                // Cases 3 to 8 write first and then refresh the view for m_cpcode on the UI
                // thread. The write is skipped when nothing was collected, but the refresh still
                // runs.
                if (IndexOfBack == 3 || IndexOfBack == 4 || IndexOfBack == 5 || IndexOfBack == 6 || IndexOfBack == 7 || IndexOfBack == 8)
                {
                    if (System.Linq.Enumerable.Count(tshzlistCheck) > 0)
                    {
                        dbHelper.Execute(tshzlistCheck.ToArray());
                    }
                    Action myTshzAction;
                    myTshzAction = new Action(() => RefreshFeedbackData(m_cpcode, IndexOfBack));
                    Application.Current.Dispatcher.Invoke(myTshzAction, new object[0]);
                }
                else if (IndexOfBack == 2)
                {
                    // In case 2 the return code reaches the UI before the batch runs. A non-empty
                    // batch collapses WzskfDataVisibility; an empty one makes it visible.
                    Action myTshzAction;
                    myTshzAction = new Action(() => UpdateJsonReturn(returncode));
                    Application.Current.Dispatcher.Invoke(myTshzAction, new object[0]);
                    if (System.Linq.Enumerable.Count(tshzlistCheck) > 0)
                    {
                        WzskfDataVisibility = System.Windows.Visibility.Collapsed;
                        dbHelper.Execute(tshzlistCheck.ToArray());
                    }
                    else
                    {
                        WzskfDataVisibility = System.Windows.Visibility.Visible;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception, from a query, a Declare, the loop or Execute, is logged and not
                // rethrown, so the caller sees no failure.
                LogUtility.ErrorLog(ex.ToString());
            }
            finally
            {
                WaitImg = true;
            }
        }
    }
}
