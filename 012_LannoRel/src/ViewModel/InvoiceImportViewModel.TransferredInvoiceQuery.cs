/*
 * Compares each invoice reported by the tax-control device against its flags and builds one status
 * update statement per invoice. Invoices that fail the check increment the shared cwindex counter
 * and are appended to FpBQCollection on the UI thread. All statements are collected first and
 * passed to dataLogic.ExcuteSql in a single call at the end.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {
        #region 上传税控盘发票列表发票数据

        /// <summary>
        /// Each item yields one status statement, plus a second when SBYT_DM is non-empty, so for n
        /// items sqlList ends with between n and 2n entries.
        /// </summary>
        public void QueryTransferedInvoice(List<FpExistCheckEntity> list)
        {

            List<string> sqlList = new List<string>();
            list.ForEach(item =>   //对比税控盘发票数据
            {
                // This is a substring test, so a FlglCode of "ZY" or "FP" selects this branch as
                // well as "ZYFP"; in this branch only RZ_FLAG decides the status.
                if ("ZYFP".Contains(GlobalSystemParam.FlglCode))
                {
                    if ("Y".Equals(item.RZ_FLAG))
                    {
                        sqlList.Add(dataLogic.GetUpdateXXJCSql(item.ZYFP_NO, item.RZRQ, item.XF_FLAG, "Y"));
                    }
                    else
                    {
                        sqlList.Add(dataLogic.GetUpdateXXJCSql(item.ZYFP_NO, item.RZRQ, item.XF_FLAG, "N"));
                        cwindex++;

                        // Dispatcher.Invoke runs the add synchronously on the UI thread, so the
                        // loop waits until the row has been added.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            FpBQCollection.Add(new FpInfoDetectEntity()
                            {
                                zyfp_no = item.ZYFP_NO,
                                rzbz = "N",
                                jhbz = item.XF_FLAG
                            });
                        }));
                    }
                }
                else
                {
                    // Outside the branch above, both flags must equal "Y"; for example, RZ_FLAG
                    // "Y" with XF_FLAG "N" is marked "N".
                    if ("Y".Equals(item.RZ_FLAG) && "Y".Equals(item.XF_FLAG))
                    {
                        sqlList.Add(dataLogic.GetUpdateXXJCSql(item.ZYFP_NO, item.RZRQ, item.XF_FLAG, "Y"));
                    }
                    else
                    {
                        sqlList.Add(dataLogic.GetUpdateXXJCSql(item.ZYFP_NO, item.RZRQ, item.XF_FLAG, "N"));
                        cwindex++;

                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            FpBQCollection.Add(new FpInfoDetectEntity()
                            {
                                zyfp_no = item.ZYFP_NO,
                                rzbz = "Y".Equals(item.RZ_FLAG) ? "Y" : "N",
                                jhbz = "Y".Equals(item.XF_FLAG) ? "Y" : "N"
                            });
                        }));
                    }
                }

                if (!string.IsNullOrEmpty(item.SBYT_DM))
                {
                    // Trim removes surrounding whitespace from the code before it goes into the
                    // statement.
                    sqlList.Add(dataLogic.GetUpdSbytSql(item.ZYFP_NO, item.SBYT_DM.Trim()));
                }
            });
            // Runs once, after every item is processed, and is still called when list is empty.
            dataLogic.ExcuteSql(sqlList);
        }

        #endregion
    }

}
