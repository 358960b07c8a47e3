/*
 * Collects SQL statements into the shared sqlStatements list from the columns selected in
 * SelectedDCLeftShow, which are joined into one bracketed column list. The IsDeclare flag picks
 * one of two paths. Each path loads the AppInvoiceListTable invoices and matches returned data
 * rows to them by HeadGuid. Only the non-declare path computes each invoice's remaining amount,
 * emits an update statement and copies that amount onto an in-memory invoice. Small helpers show
 * an information prompt, refresh the search watermark and reload the list after clearing
 * selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;

using TorvoNix;

using ETRIMP_Common;
using Entities;

using ElraDor.WPFWindow;
using ElraDor.Helper;

using MahApps.Metro.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// DeclarationTypeSettingUserControl 的ViewModel
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// 获取要执行的查询语句
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetDataSearchSqlString()
        {
            StringBuilder strBuilder = new StringBuilder();
            foreach (var item in SelectedDCLeftShow)
            {
                // Name and alias are concatenated inside one bracket pair, so columnName "A" with
                // alias "B" gives "[AB],".
                strBuilder.Append(string.Format("[{0}],", item.Value.columnName + item.Value.columnAlias));
            }

            // Drops only the trailing separators, so "[AB],[CD]," becomes "[AB],[CD]". With no
            // selected columns the result is empty.
            string str = strBuilder.ToString().TrimEnd(',');

            // IsDeclare selects which set of statements is built; both paths append to sqlStatements
            // and never clear it, so earlier entries stay in order before the new ones.
            if (IsDeclare)
            {
                sqlStatements.Add(BxXF1raFo2.GetSqlByXML("", str));
                sqlStatements.Add(BxXF1raFo2.GetSqlByXML("", str));
                sqlStatements.Add("" + str + "");
                sqlStatements.Add("" + str + "");

                IList<Entities.MatchingDocuments.Invoice> listInvoice = BxXF1raFo2.GetTableInfo<Entities.MatchingDocuments.Invoice>("AppInvoiceListTable");

                // Only the first table of the returned DataSet is read. A null set or a set with
                // no tables adds nothing beyond the statements already appended.
                using (DataSet dataSet = BxXF1raFo2.GetSqlStringAllSearchData("" + str + "" + str + ""))
                {
                    if (dataSet != null && dataSet.Tables.Count > 0)
                    {
                        DataTable dataTable = dataSet.Tables[0];
                        if (dataTable != null)
                        {
                            foreach (DataRow dr in dataTable.Rows)
                            {
                                //通过headguid条件查询invoice数据集
                                IEnumerable<Entities.MatchingDocuments.Invoice> singleInvoice = listInvoice.Where(
                                    o => o.Headguid == dr["HeadGuid"].ToString());

                                // Rows whose HeadGuid matches no loaded invoice contribute no
                                // statement.
                                if (singleInvoice.Count() <= 0)
                                {
                                    continue;
                                }

                                // When several invoices share a HeadGuid, only the first one's
                                // InputCode decides whether the extra insert statement is added.
                                if (singleInvoice.First().InputCode.Equals("H2030-八位数/十位数清单"))
                                {
                                    sqlStatements.Add(BxXF1raFo2.CommDecAnalysisInsertSql(singleInvoice.First().InvoiceNo, singleInvoice.First().Headguid, false));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                sqlStatements.Add(BxXF1raFo2.GetSqlByXML("Prc_F_InvoiceCusDecInfo_Query_List", str));
                sqlStatements.Add("" + str + "");

                IList<Entities.MatchingDocuments.Invoice> listInvoice = BxXF1raFo2.GetTableInfo<Entities.MatchingDocuments.Invoice>("AppInvoiceListTable");

                //查找发票
                using (DataTable dataTable = BxXF1raFo2.InPutList("Prc_F_InvoiceCusDecInfo_Query_List", "OPType", "InvoiceSum", strBuilder.Remove(strBuilder.Length - 1, 1).ToString(), "", "", "", ""))
                {
                    if (dataTable != null)
                    {
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            //通过headguid条件查询invoice数据集
                            IEnumerable<Entities.MatchingDocuments.Invoice> singleInvoice = listInvoice.Where(
                                o => o.Headguid == dr["HeadGuid"].ToString());

                            if (!singleInvoice.Any())
                            {
                                continue;
                            }

                            // The remaining amount is the invoice Amt minus the row's InvoiceSum.
                            // For example, Amt 100 and InvoiceSum 120 give -20, which the next
                            // line writes as 0, while InvoiceSum 30 gives 70.
                            var sum = singleInvoice.First().Amt - Convert.ToDecimal(dr["InvoiceSum"].ToString());

                            //小于等于0取0
                            sqlStatements.Add(BxXF1raFo2.GetInvoiceSumUpdateSql(sum <= 0 ? 0 : sum, singleInvoice.First().Headguid, singleInvoice.First().InvoiceNo));

                            // The in-memory invoice gets the same clamped remaining amount as the
                            // update statement, but only the first match with a non-null Currency;
                            // if none has a Currency, no in-memory invoice is changed.
                            var currencyInvoice = listInvoice.Where(o => o.Headguid == dr["HeadGuid"].ToString() && o.Currency != null).FirstOrDefault();
                            if (currencyInvoice != null)
                            {
                                currencyInvoice.UpperSum = sum <= 0 ? 0 : sum;
                            }

                            // As in the declare path, the extra insert is appended right after
                            // this row's update statement.
                            if (singleInvoice.First().InputCode.Equals("H2030-八位数/十位数清单"))
                            {
                                sqlStatements.Add(BxXF1raFo2.CommDecAnalysisInsertSql(singleInvoice.First().InvoiceNo, singleInvoice.First().Headguid, false));
                            }
                        }
                    }
                }

                // Appended last, after every per-invoice update and insert statement.
                sqlStatements.Add(BxXF1raFo2.GetSearchSqlByColumns(str));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowResultMessage()
        {
            // Passes no owner window, so the prompt is not tied to a MetroWindow, and it offers
            // only an OK button.
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>
        /// 查询条件水印显示
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateSearchWatermark()
        {
            // An empty or null SearchItem leaves SearchWatermark at its previous value.
            if (!string.IsNullOrEmpty(SearchItem))
            {
                SearchWatermark = "" + SearchItem;
            }
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SelectData()
        {
            //Left区域，复选框取消全选勾选
            IsAllSelectedLeftShow = false;
            // Selections are cleared before the reload, so the refreshed list starts with nothing
            // checked.
            ClearCheckBox();
            // IsDeclare is passed through, so the reload follows the same mode that
            // GetDataSearchSqlString uses.
            GetDacalreList(IsDeclare);
        }
    }
}
