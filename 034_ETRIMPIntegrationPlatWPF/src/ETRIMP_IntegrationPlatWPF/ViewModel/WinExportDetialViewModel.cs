/*
 * Merges the invoices in WinCauseDescriptionList by the first 18 characters of
 * IcEnterpriseportCode and writes the result to the database, then refreshes a status indicator on
 * another view model. MergeRow first builds one UPDATE per distinct prefix for the invoice table
 * and runs it. It then loads declaration and list rows for those prefixes, copies the invoices'
 * NotesOnCustomsDeclarationForm values into them, generates update SQL through _dataCheckLogic and
 * runs it as one batch. GlobalSystemParam.CurrentSBVersionType decides whether the V2020 or the
 * other follow-up query and indicator path runs. Exceptions that reach its catch are logged to
 * file, not shown.
 */
using Entities.InvoiceEntities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.ViewModel.CheckData;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel: ObservableObject 
    {
        /// <summary>
        /// Reads WinCauseDescriptionList and the GlobalMethord date and batch, and returns nothing;
        /// the user learns the outcome only through the dialogs shown by dialogCoordinator.
        /// </summary>
        public void MergeRow()
        {
            string bgd = null; 
            try
            {
                // The whole merge is passed as one action to WaitHander.executeAction with the
                // root window, so a return inside the lambda, such as the one after the first
                // warning dialog, ends only this action.
                WaitHander.executeAction(ControlMgr.Instance.RootWindow, () =>
                {
                    // formNoList keeps the distinct prefixes in the order found and feeds every
                    // later query; invSql gets exactly one statement each time a prefix is added,
                    // so both lists have the same count.
                    List<string> formNoList = new List<string>();
                    List<string> invSql = new List<string>();
                    foreach (OutwardInvoice invoice in WinCauseDescriptionList)
                    {
                        // Only invoices that carry a deduction certificate number and whose
                        // certificate column is hidden start a merge; every other row is skipped
                        // here.
                        if (string.IsNullOrWhiteSpace(invoice.NotesOnCustomsDeclarationForm) || invoice.DlzmNoVisibility == Visibility.Visible)
                        {
                            continue;
                        }
                        //合并比对
                        //计算备个单
                        bgd = invoice.IcEnterpriseportCode.Substring(0, 18).ToString();
                        // The key is the first 18 characters, e.g. "123456789012345678A01" gives
                        // "123456789012345678"; a later invoice with the same prefix is skipped
                        // even if its NotesOnCustomsDeclarationForm differs, so only the first
                        // invoice per prefix yields an update.
                        if (formNoList.Contains(bgd))
                        {
                            continue;
                        }
                        if (string.IsNullOrWhiteSpace(invoice.NotesOnCustomsDeclarationForm))
                        {
                            continue;
                        }
                        formNoList.Add(bgd);
                        // Every invoice row with this invoice's NotesOnCustomsDeclarationForm and
                        // issue date gets that column replaced by the prefix, MergeHandle set to 1
                        // and its status reset to WaitCheck with the matching description text;
                        // every inserted value passes through EscapeSqlLiteral.
                        invSql.Add("UPDATE [dbo].[InvoiceAgency]" +
                            " SET NotesOnCustomsDeclarationForm ='"+ EscapeSqlLiteral(bgd) + "'," +
                            "MergeHandle = 1 ," +
                            "DataStatus = 'WaitCheck'," +
                            "DataStatusCN = '" + EscapeSqlLiteral(ETRIMP_IntegrationPlatWPF.Enum.DataCheckRuleEnum.DataStatus.WaitCheck.GetDescription()) + "'" +
                            " WHERE NotesOnCustomsDeclarationForm ='" + EscapeSqlLiteral(invoice.NotesOnCustomsDeclarationForm) + "' AND DateOfIssue = '"+ EscapeSqlLiteral(Convert.ToString(invoice.DateOfIssue)) + "'");
                    }
                    // An empty invSql means no invoice passed the filters, which leads to the
                    // second no-merge-data dialog at the end.
                    if (invSql.Count > 0)
                    {
                        //执行发票表的sql
                        int resultInv = _dataCheckLogic.ExcuteSql(invSql);

                        // ExcuteSql's int is treated as an affected count: when it is zero or less
                        // and any row shows its voucher-number column, the user is warned and the
                        // merge stops before any declaration table is touched; otherwise
                        // processing continues even with zero updated rows.
                        if (resultInv <= 0)
                        {
                            if(WinCauseDescriptionList.Count(m=> m.VoucherNumberVisibility == Visibility.Visible) >0)
                            {
                                dialogCoordinator.ShowMessageAsync(this, "提示", "暂无合并数据。" + Environment.NewLine + "1.点击核查按钮，提示请先刷新数据！" + Environment.NewLine + "2.若不为“1.”则表示暂无备案单号匹配的发票，请不要保存数据并核查！！！", MessageDialogStyle.AffirmativeAndNegative);
                                return;
                            }
                        }

                        //查询出所有的备案单
                        DataTable dtBgds = new DataTable();
                        //查询报关单信息
                        if (formNoList.Count > 0)
                        {
                            // formNoList cannot be empty here because invSql is not; the guard
                            // would leave dtBgds as an empty table.
                            dtBgds = _dataCheckLogic.GetckbgdByBgd(formNoList);
                        }

                        // Stays null when no declaration rows come back, which the batch assembly
                        // below checks for.
                        List<string> sqlListOfDlzmNo = null;
                        // Rows are filled from the invoices whose certificate column is hidden,
                        // which is the same filter used on the invoice table above.
                        if (dtBgds.Rows.Count > 0)
                        {
                            //赋值
                            foreach (DataRow dr in dtBgds.Rows)
                            {
                                foreach (OutwardInvoice invoice1 in WinCauseDescriptionList)
                                {
                                    // Comparison uses the same 18-character prefix as the key
                                    // above, so for a hidden-column invoice an IcEnterpriseportCode
                                    // shorter than 18 characters throws and ends the whole merge in the catch.
                                    if (invoice1.DlzmNoVisibility == Visibility.Visible || ConvertTool.ToString(dr["报关单号"]) != invoice1.IcEnterpriseportCode.Substring(0, 18).ToString())
                                    {
                                        continue;
                                    }
                                    // The inner loop visits every invoice for each declaration
                                    // row, so when several hidden-column invoices share the
                                    // prefix, the last one in list order supplies the value.
                                    dr["抵扣证明单号"] = ConvertTool.ToString(invoice1.NotesOnCustomsDeclarationForm);
                                }
                            }
                            // The table name is set to ckbgd before GetUpdateInvNoSql builds
                            // statements from it; those statements become the first part of the
                            // batch run later.
                            dtBgds.TableName = "ckbgd";
                            //生成sql
                            sqlListOfDlzmNo = _dataCheckLogic.GetUpdateInvNoSql(dtBgds);
                        }
                        //查询出所有的清单
                        DataTable dtSbsAll = _dataCheckLogic.GetCkSbByBgd(formNoList, GlobalMethord.DateOfIssue, GlobalMethord.Batch);
                        List<string> sqlList = null;
                        // dic maps each list row's declaration number to a
                        // NotesOnCustomsDeclarationForm value and is read only in the non-V2020
                        // branch.
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        //表中存在数据
                        if (dtSbsAll.Rows.Count > 0)
                        {
                            //遍历数据是否
                            foreach (DataRow dr in dtSbsAll.Rows)
                            {
                                // Same match as the declaration loop: equal 18-character prefix
                                // and hidden certificate column; list rows with no such invoice
                                // add nothing to dic.
                                IEnumerable<OutwardInvoice> rows = WinCauseDescriptionList.Where(n => n.IcEnterpriseportCode.Substring(0, 18).ToString() == dr["报关单号"].ToString() && n.DlzmNoVisibility != Visibility.Visible);
                                if (rows.Count<OutwardInvoice>() <= 0)
                                {
                                    continue;
                                }
                                // Both branches store the first matching invoice's value, so here
                                // the earliest invoice in list order wins, unlike the declaration
                                // table above; repeated list rows with the same number rewrite the
                                // same value.
                                if (!dic.ContainsKey(dr["报关单号"].ToString()))
                                {
                                    dic.Add(dr["报关单号"].ToString(), ConvertTool.ToString(rows.First().NotesOnCustomsDeclarationForm));
                                }
                                else
                                {
                                    dic[dr["报关单号"].ToString()] = ConvertTool.ToString(rows.First().NotesOnCustomsDeclarationForm);
                                }
                            }
                            //ckbgd表
                            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.V2020)
                            {
                                // In V2020 mode, statements are generated twice from the same list
                                // table, since dtbgd is the same object and not a copy, and the
                                // two lists are joined, with a null first result replaced by the
                                // second.
                                sqlList = _dataCheckLogic.GetUpdateInvNoSql(dtSbsAll);
                                DataTable dtbgd = dtSbsAll;
                                List<string> sqlList1 = _dataCheckLogic.GetUpdateInvNoSql(dtbgd);
                                if (sqlList != null)
                                {
                                    sqlList.AddRange(sqlList1);
                                }
                                else
                                {
                                    sqlList = sqlList1;
                                }
                            }
                            else
                            {
                                sqlList = _dataCheckLogic.GetUpdateInvNoSql(dtSbsAll);

                                // Called only when at least one list row matched an invoice;
                                // sqlList is passed in and the call's return value is not kept.
                                if (dic.Count > 0)
                                {
                                    _dataCheckLogic.GetUpdateInvNoDlzm(dic, sqlList);
                                }
                            }
                        }

                        //合并执行业务表的
                        List<string> sqlAll = new List<string>();
                        // Batch order is declaration-table statements first, then list statements;
                        // null or empty parts are left out, ExcuteSql is skipped when nothing
                        // remains, and its result is not checked.
                        if (sqlListOfDlzmNo != null && sqlListOfDlzmNo.Count > 0)
                        {
                            sqlAll.AddRange(sqlListOfDlzmNo);
                        }
                        if (sqlList != null && sqlList.Count > 0)
                        {
                            sqlAll.AddRange(sqlList);
                        }
                        if (sqlAll.Count != 0)
                        {
                            //执行业务表的sql
                            _dataCheckLogic.ExcuteSql(sqlAll);
                        }
                        // After the writes, the indicator of a check view model is refreshed:
                        // ForeignTradeAutotrophyViewModel for V2020, ProduceAutotrophyViewModel
                        // otherwise.
                        if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.V2020)
                        {
                            //获取海外仓三个差额为0 但是有空发票号的清单行项号
                            List<string> lastArray = _dataCheckLogic.CntCkfphEmpty(GlobalMethord.DateOfIssue, GlobalMethord.Batch);
                            //指示灯
                            var ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.BallInformationDataBase>();
                            // Gray is only a starting value; both branches below set Orange or
                            // Green before CheckColor reads it, and the new empty collection is
                            // likewise always replaced.
                            var colorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Gray;
                            // Orange when rows remain: every item's RemarkMore shows the count,
                            // e.g. three rows give "C:3", and items whose PropertyName contains
                            // 发票号 turn orange.
                            if (lastArray.Count > 0)
                            {
                                ItemsSource = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.BusinessBallSpin.ItemsSource;
                                foreach (var item in ItemsSource)
                                {
                                    item.RemarkMore = "C:" + lastArray.Count();
                                    if (item.PropertyName.Contains("发票号"))
                                    {
                                        item.BallColorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Orange.ToString();
                                    }

                                }
                                colorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Orange;
                            }
                            else
                            {
                                // On the green path the spin itself turns green, its remark is
                                // collapsed and the caption is rebuilt through SetCaption with
                                // Green and 1; the orange path leaves these three untouched.
                                ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.BusinessBallSpin.BallColorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green.ToString();
                                ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.BusinessBallSpin.RemarkVisibility = Visibility.Collapsed;
                                ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.CurrentCaption = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.SetCaption(ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green.ToString(), 1);
                                ItemsSource = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.BusinessBallSpin.ItemsSource;
                                foreach (var item in ItemsSource)
                                {
                                    if (item.PropertyName.Contains("发票号"))
                                    {
                                        item.BallColorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green.ToString();
                                    }
                                }
                                colorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green;
                            }
                            // The collection is written back to the same property it was read
                            // from, and CheckColor then receives the spin, Finish and the chosen
                            // color.
                            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.ckfphEmptyList = lastArray;
                            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.BusinessBallSpin.ItemsSource = ItemsSource;
                            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.CheckColor(ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ForeignTradeAutotrophyViewModel.instance.BusinessBallSpin, ETRIMP_IntegrationPlatWPF.Model.ActionEnum.Finish, colorEnum);
                        }
                        else
                        {
                            //获取发票表的三个差额为0 但是有空发票号的清单行项号
                            IEnumerable< OutwardInvoice> lastArray = _dataCheckLogic.SelectHwckXxbqCount<OutwardInvoice>(GlobalMethord.DateOfIssue);
                            //指示灯
                            var ItemsSource = new System.Collections.ObjectModel.ObservableCollection<ETRIMP_IntegrationPlatWPF.Model.BallInformationDataBase>();
                            var colorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Gray;
                            // lastArray is an IEnumerable and is enumerated by Count() here, again
                            // for each item's RemarkMore, and once more when it is copied into a
                            // new collection below.
                            if (lastArray.Count() > 0)
                            {
                                ItemsSource = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.BusinessBallSpin.ItemsSource;
                                foreach (var item in ItemsSource)
                                {
                                    item.RemarkMore =  "C:" + lastArray.Count();
                                    if (item.PropertyName.Contains("发票号"))
                                    {
                                        item.BallColorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Orange.ToString();
                                    }

                                }
                                colorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Orange;
                            }
                            else
                            {
                                ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.BusinessBallSpin.BallColorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green.ToString();
                                ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.BusinessBallSpin.RemarkVisibility = Visibility.Collapsed;
                                ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.CurrentCaption = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.SetCaption(ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green.ToString(), 1);
                                ItemsSource = ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.BusinessBallSpin.ItemsSource;
                                foreach (var item in ItemsSource)
                                {
                                    if (item.PropertyName.Contains("发票号"))
                                    {
                                        item.BallColorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green.ToString();
                                    }
                                }
                                colorEnum = ETRIMP_IntegrationPlatWPF.Model.BallColorEnum.Green;
                            }
                            // Unlike the V2020 path, the returned rows themselves replace
                            // ProduceAutotrophyViewModel's WinCauseDescriptionList.
                            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.WinCauseDescriptionList = new System.Collections.ObjectModel.ObservableCollection<OutwardInvoice>(lastArray);
                            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.BusinessBallSpin.ItemsSource = ItemsSource;
                            ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.CheckColor(ETRIMP_IntegrationPlatWPF.ViewModel.CheckData.ProduceAutotrophyViewModel.instance.BusinessBallSpin, ETRIMP_IntegrationPlatWPF.Model.ActionEnum.Finish, colorEnum);
                        }
                        // Shown only after the indicator update finishes; the early return after
                        // the first warning skips it.
                        WaitHander.executeAction(ControlMgr.Instance.RootWindow, () =>
                        {
                            dialogCoordinator.ShowMessageAsync(this, "提示", "合并完成！", MessageDialogStyle.Affirmative);
                        });
                    }
                    else
                    {
                        // Reached when no invoice passed the filters, so no SQL ran at all.
                        WaitHander.executeAction(ControlMgr.Instance.RootWindow, () =>
                        {
                            dialogCoordinator.ShowMessageAsync(this, "提示", "暂无合并数据。" + Environment.NewLine + "1.点击核查按钮，提示请先刷新数据！" + Environment.NewLine + "2.若不为“1.”则表示暂无不相同备案单号的发票，请不要保存数据并核查！！！", MessageDialogStyle.AffirmativeAndNegative);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                WaitHander.executeAction(ControlMgr.Instance.RootWindow, () =>
                {
                    // The exception is written to the log file tagged 合并 and no dialog is shown;
                    // statements already run by ExcuteSql are not undone here.
                    GlobalExceptionHandler.SaveLogFile(ex, "合并");
                });
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. a'b becomes
        /// a''b; null returns null, which string concatenation turns into empty text, so the
        /// literal becomes ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
