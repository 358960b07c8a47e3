/*
 * Sorts the selected rows into two groups and builds quoted, comma-separated id lists for each.
 * One group is rows whose ytgh is "无对应手册" or whose ety_cop_code passes Cep.CCEPNum; the other is
 * everything else. The first group is batched at 5000 ids and the second at 200. A date range is
 * taken from the second group's lj_date values plus the "date" columns that two lookups return for
 * the first group. CheckCmcode then runs once per batch with that range, and the resulting
 * collection counts decide whether a warning dialog ends the run or InsertAllData follows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;
using TalviFen;
using System.Windows;
using System.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.CustomsDeclaration;
using ElraDor.Helper;
using System.Text;
using Entities;

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ObservableObject 
    {
        /// <summary>
        /// 插入数据(调整)
        /// </summary>
        /// <param name="window"></param>
        public void InsertData(Window window)
        {
            try
            {   
                string lj_dates = "";/*涉及备案流水号列表路径*/
                string stocksYbh = "";/*涉及备货清单预录入合同号*/
                StringBuilder idStrArrBuilder_Lj = new StringBuilder();
                StringBuilder idStrArrBuilder_Ix = new StringBuilder();
                List<DateTime> lj_dateForE = new List<DateTime>();/*调整时间取值*/
                List<string> idStrArrList_Ck = new List<string>();/*出口备案*/
                StringBuilder idStrArrBuilder_Ck = new StringBuilder();/*出口备案*/
                List<string> idStrArrList_Kzm = new List<string>();/*报关单*/
                StringBuilder idStrArrBuilder_Kzm = new StringBuilder();/*报关单*/
                // i counts ids routed to the Ix/Ck lists and j counts ids routed to the Lj/Kzm
                // lists; both drive the batch cut-offs below.
                int i = 0;
                int j = 0;
                // Every value is cast to hxbgd_fk, so selectedItemDic is expected to hold only
                // that type; any other type throws and lands in the catch block.
                foreach (KeyValuePair<string, ParentClass> kvp in selectedItemDic)
                {
                    // Both of the first two branches do the same thing, so a row joins the Ix/Ck
                    // group if either test matches.
                    if (string.Equals(((hxbgd_fk)kvp.Value).ytgh, "无对应手册"))
                    {
                        i++;
                        idStrArrBuilder_Ix.Append(string.Format("'{0}',", ((hxbgd_fk)kvp.Value).id));
                        idStrArrBuilder_Ck.Append(string.Format("'{0}',", ((hxbgd_fk)kvp.Value).id));
                    }
                    else if (Cep.CCEPNum(((hxbgd_fk)kvp.Value).ety_cop_code))
                    {
                        i++;
                        idStrArrBuilder_Ix.Append(string.Format("'{0}',", ((hxbgd_fk)kvp.Value).id));
                        idStrArrBuilder_Ck.Append(string.Format("'{0}',", ((hxbgd_fk)kvp.Value).id));
                    }
                    else
                    {
                        j++;
                        idStrArrBuilder_Lj.Append(string.Format("'{0}',", ((hxbgd_fk)kvp.Value).id));
                        // Only this group contributes its own lj_date directly; dates for the
                        // other group come from the lookups further down.
                        lj_dateForE.Add(Convert.ToDateTime(((hxbgd_fk)kvp.Value).lj_date));
                        idStrArrBuilder_Kzm.Append(string.Format("'{0}',", ((hxbgd_fk)kvp.Value).id));
                    }

                    // The check runs on every row, so i can stay at a multiple of 5000 while later
                    // rows go to the other branch. The Length guard stops an empty batch being
                    // added again, e.g. i = 5000 flushes once, and the next rows that only raise j
                    // add nothing.
                    if (i > 0 && i % 5000 == 0 && idStrArrBuilder_Ck.Length > 0)
                    {
                        idStrArrList_Ck.Add(idStrArrBuilder_Ck.ToString());
                        idStrArrBuilder_Ck = new StringBuilder();
                    }
                    // Same guard for the 200-id batches: an empty builder is never stored, even
                    // while j sits at a multiple of 200.
                    if (j > 0 && j % 200 == 0 && idStrArrBuilder_Kzm.Length > 0)
                    {
                        idStrArrList_Kzm.Add(idStrArrBuilder_Kzm.ToString());
                        idStrArrBuilder_Kzm = new StringBuilder();
                    }
                }

                // Flushes the last partial batch, so a run of 7 Ck ids yields one batch of 7; each
                // stored batch still ends with a trailing comma.
                if (idStrArrBuilder_Ck.Length > 0)
                {
                    idStrArrList_Ck.Add(idStrArrBuilder_Ck.ToString());
                    idStrArrBuilder_Ck.Clear();
                }
                if (idStrArrBuilder_Kzm.Length > 0)
                {
                    idStrArrList_Kzm.Add(idStrArrBuilder_Kzm.ToString());
                    idStrArrBuilder_Kzm.Clear();
                }

                DataSet ds;

                if (idStrArrBuilder_Ix.Length > 0)
                {
                    // Remove changes idStrArrBuilder_Ix in place, e.g. "'a','b'," becomes
                    // "'a','b'". The second lookup and the concatenation below therefore also get
                    // the list without its trailing comma.
                    ds = (DataSet)iaPbUrpdHH.Runs("YCSB_GetDataSetLjStockForAdjustment", idStrArrBuilder_Ix.Remove(idStrArrBuilder_Ix.Length - 1, 1).ToString());
                    if (ds != null)  //清单
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {

                            foreach (DataRow r in ds.Tables[0].Rows)
                            {
                                lj_dateForE.Add(Convert.ToDateTime(r["date"].ToString()));
                            }
                        }
                    }

                    // Uses the same trimmed id list as the previous call; its "date" values widen
                    // the same date range.
                    ds = (DataSet)iaPbUrpdHH.Runs("YCSB_GetDataSetStockForAdjustment", idStrArrBuilder_Ix.ToString());
                    if (ds != null)  //清单
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {

                            foreach (DataRow r in ds.Tables[0].Rows)
                            {
                                lj_dateForE.Add(Convert.ToDateTime(r["date"].ToString()));
                            }
                        }
                    }
                }

                lj_dates = "";
                if(idStrArrBuilder_Lj.Length>0)
                {
                    lj_dates = idStrArrBuilder_Lj.Remove(idStrArrBuilder_Lj.Length - 1, 1).ToString();
                }

                // Joins both id lists with a single comma only when both are non-empty, e.g. "'x'"
                // and "'a','b'" give "'x','a','b'"; with one side empty the other passes through
                // unchanged.
                stocksYbh = lj_dates.ToString() + (lj_dates.Length > 0 && idStrArrBuilder_Ix.Length > 0 ? "," : "") + idStrArrBuilder_Ix.ToString();
                tO85eFsfWR(stocksYbh);

                bool boolIsHasCheckCmcode = true;

                foreach (string idStrArr_CkIndex in idStrArrList_Ck)
                {
                    // Batches from the first group go in the second argument with the first left
                    // empty, and the third and fourth arguments are the latest and earliest
                    // collected dates. The loop below swaps the positions for the second group.
                    CheckCmcode("", idStrArr_CkIndex.Remove(idStrArr_CkIndex.Length - 1, 1), lj_dateForE.Max().ToString("yyyy-MM-dd"), lj_dateForE.Min().ToString("yyyy-MM-dd"));
                }

                foreach (string idStrArr_KzmIndex in idStrArrList_Kzm)
                {
                    CheckCmcode(idStrArr_KzmIndex.Remove(idStrArr_KzmIndex.Length - 1, 1), "", lj_dateForE.Max().ToString("yyyy-MM-dd"), lj_dateForE.Min().ToString("yyyy-MM-dd"));
                }

                // If none of the three collections holds anything after all CheckCmcode calls, the
                // run is treated as having found no matching material.
                if (CollectionsKzm_Cmcode.Count() + Success_data.Count() + dataErrors.Count() == 0)
                {
                    boolIsHasCheckCmcode = false;
                }

                #region 处理商品总量不足100情况
                string warningMsg = null;
                if (boolIsHasCheckCmcode)
                {
                    // A null or empty ComboBoxCollections_HL gets the "no materials in the
                    // enterprise ledger" warning, even when the check produced results.
                    if (ComboBoxCollections_HL == null || ComboBoxCollections_HL.Count() == 0)
                    {
                        // Dispatcher.Invoke runs the dialog on the UI thread and waits for it, so
                        // warningMsg is already assigned when the test below reads it.
                        App.Current.Dispatcher.Invoke((Action)delegate
                        {
                            warningMsg = "该企业总账册没有物料，无法匹配到物料。请确认账册是否管理物料";
                            Views.MsgWarning warning = new Views.MsgWarning(window, warningMsg);
                            warning.ShowDialog();
                        });
                    }
                }

                // This branch fires when nothing was found and no id batch existed at all. The
                // following else-if covers the case where batches were checked but yielded
                // nothing.
                if (boolIsHasCheckCmcode == false && idStrArrList_Ck.Count == 0 && idStrArrList_Kzm.Count == 0 && ComboBoxCollections_HL != null && ComboBoxCollections_HL.Count() > 0)
                {
                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        warningMsg = "该出口企业没有对应的报关单/备案表，无法调整";
                        Views.MsgWarning warning = new Views.MsgWarning(window, warningMsg);
                        warning.ShowDialog();
                    });
                }
                else if (boolIsHasCheckCmcode == false && ComboBoxCollections_HL != null && ComboBoxCollections_HL.Count() > 0)
                {
                    App.Current.Dispatcher.Invoke((Action)delegate
                    {
                        warningMsg = "该物料对应的备案或者报关单中没有物料总和大于100的物料，无法为你调整";
                        Views.MsgWarning warning = new Views.MsgWarning(window, warningMsg);
                        warning.ShowDialog();
                    });
                }


                // Any warning shown above sets warningMsg, which ends the method before
                // InsertAllData is called.
                if (warningMsg!=null && string.IsNullOrEmpty(warningMsg.ToString()) == false)
                {
                    return;
                }
                #endregion 

                // Reached only when no warning was raised, i.e. the checks found data and
                // ComboBoxCollections_HL is non-empty.
                InsertAllData(window);
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex, "AdjustmentViewModel");
                // The exception goes to the log with "AdjustmentViewModel" as its label, while the
                // user sees only a generic failure message shown on the UI thread.
                App.Current.Dispatcher.Invoke((Action)delegate
                {                
                    MessageBox.Show("准备生成调整单信息发生异常");
                });
            }
        }
    }
}
