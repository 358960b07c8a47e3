/*
 * Refreshes the trade feedback screen's data and is written to run off the UI thread, sending each
 * message box and view-model creation through the dispatcher. It first writes header and
 * warehouse-number records to the business store when needed, then re-reads the SC XML through
 * Read_SCNewXML. That read reports failure by leaving errflag false. Next it updates the feedback
 * and customs-declaration data and refreshes the count panel. When readSucceeded is set, it builds
 * TryCalcEntity rows from the feedback-notice and trial-calculation datasets, fills in their
 * percentage and carry-over figures, and opens the flyout. The finally block resets errflag and
 * ckbainfoCount for the next call.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using TalviFen;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities.PlatFormEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Text;
using MahApps.Metro.Controls.Dialogs;
using System.Security.Cryptography;
using Entities.MatchingDocuments;
using WelveLio;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 贸易情况反馈的Viewmodel
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// 初始化一些值
        /// </summary>
        private void RefreshVaule()
        {
            // Every step sits inside this try, so an exception anywhere is only logged at the
            // catch below, and the finally still resets the shared flags.
            try
            {
                // The header is written only when at least one of the two values is non-empty and
                // differs from the first row of the first table returned by GetExeData.
                if (cbthzsVjQT != "" || QE4ter4ci8 != "")
                {
                    if (GetExeData().Tables[0].Rows[0][""].ToString() != cbthzsVjQT ||
                       GetExeData().Tables[0].Rows[0][""].ToString() != QE4ter4ci8)
                    {
                        _bizLogic.InsertjxHead(cbthzsVjQT, QE4ter4ci8);
                    }
                }
                // A blank or whitespace-only value skips this step. Otherwise InsertCkbh runs only
                // when GetCount finds no existing record built from dGchfC5T2Q and Ip5hBTGvPU,
                // which keeps a repeated refresh from inserting the same record twice.
                if (dGchfC5T2Q.Trim() != "")
                {
                    if (_bizLogic.GetCount("", string.Concat(new object[] { "", dGchfC5T2Q, "", Ip5hBTGvPU })) == 0)
                    {
                        _bizLogic.InsertCkbh(Ip5hBTGvPU, dGchfC5T2Q, "");
                    }
                }
                // Element 3 of the shared readArgs array is set before the read, so Read_SCNewXML
                // sees it on every refresh.
                readArgs[3] = true;
                Read_SCNewXML(readArgs);
                // errflag false means the read failed. The method returns early after the message,
                // and the finally block then sets errflag back to true for the next call.
                if (!errflag)
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        SysInfo.StaticMessageSetEvent.SetEvent(SysInfo.StaticMessageSetEvent.GetCurrentWindow(), 1, "读取清单发生了一些异常");
                    }));
                    return;
                }
                bool rdbflag = false;
                try
                {
                    // If Tb_Insert_To_SC throws after Upd_fk_rdxx_xml returned true, the catch
                    // still forces rdbflag to false, so the count panel is then refreshed only
                    // when IsBgdHandle reports true.
                    rdbflag = Upd_fk_rdxx_xml(SBPath, false);
                    new PlatformProcessing().Tb_Insert_To_SC();
                }
                catch
                {
                    rdbflag = false;
                }
                // Reloads the global SysinfKZList from tb_enterprise_kz, so later code reading
                // GlobalSystemParam sees the rows as they are after this refresh.
                GlobalSystemParam.SysinfKZList = _bizLogic.GetAllBgdData<EnterpriseKZEntity>("select * from tb_enterprise_kz");
                _bizLogic.UpdateScStatus(tradeMode, YO9hiSetsc);
                // HandleBgd runs for contractNo only when that column of the first GetExeData row
                // is empty or whitespace.
                if (string.IsNullOrEmpty(GetExeData().Tables[0].Rows[0][""].ToString().Trim()))
                {
                    _bizLogic.HandleBgd(contractNo);
                }
                //是否报关单处理
                bool isbgdhandle = _bizLogic.IsBgdHandle();
                // The statistics panel is reloaded only when the feedback read or the declaration
                // handling reported a change.
                if (rdbflag || isbgdhandle)
                {
                    //刷新统计界面信息
                    ScCountInfo((DataSet)_bizLogic.GetScCountInfo());
                }
                if (readSucceeded)
                {
                    if (TabSelectIndex == 0)
                    {
                        Result = "";
                    }
                    else
                    {
                        Result = "";
                    }
                    // The feedback list is loaded before the inner try, so it is set even if
                    // building the trial-calculation rows fails.
                    FeedBackSb_ym = _bizLogic.GetTradeFeedback();
                    try
                    {
                        //所有意见
                        List<string> feekList = new List<string>();
                        // Collects each feedback and calculation id as a quoted, comma-separated
                        // list for the query, for example 'A','B', before the trailing comma is
                        // removed.
                        StringBuilder queryTryFkTs = new StringBuilder();
                        DataSet ds = _bizLogic.GetFKTSInfo(YO9hiSetsc);
                        DataSet calData = _bizLogic.TryCalculate(YO9hiSetsc);

                        // A null dataset or an empty first table adds nothing, and the query below
                        // is skipped only when both sources are empty.
                        if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow item in ds.Tables[0].Rows)
                            {
                                feekList.Add(item[""].ToString());
                                queryTryFkTs.Append(string.Format("'{0}',", item[""].ToString()));
                            }
                        }
                        if (calData != null && calData.Tables[0] != null && calData.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow item in calData.Tables[0].Rows)
                            {
                                feekList.Add(item[""].ToString());
                                queryTryFkTs.Append(string.Format("'{0}',", item[""].ToString()));
                            }
                        }
                        //反馈意见
                        string checkdel = _bizLogic.GetTryCalSql();
                        if (queryTryFkTs.Length > 0)
                        {
                            // Remove changes the builder itself, so the later ToString in this
                            // same expression also sees the list without its trailing comma, for
                            // example 'A','B' rather than 'A','B',.
                            TryCalcEntity = new ObservableCollection<TryCalculateEntity>(_bizLogic.SelectTryCalData<TryCalculateEntity>(string.Concat(checkdel, string.Format("", queryTryFkTs.Remove(queryTryFkTs.Length - 1, 1).ToString()), "", string.Format(string.Concat("", YO9hiSetsc, ""), queryTryFkTs.ToString()))));
                            foreach (var item in TryCalcEntity)
                            {
                                // A stock total that is zero or missing shows 0.00 instead of being
                                // used as a divisor. Otherwise the percentage is feedback over
                                // stock times 100 to 2 places, for example 25 / 200 * 100 = 12.50.
                                if (item.SckczhFk == null || Convert.ToDecimal(item.SckczhFk.ToString()) == 0)
                                {
                                    item.TempChangeBreach = "0.00";
                                }
                                else
                                {
                                    //保证到2位小数
                                    item.TempChangeBreach = ((Convert.ToDecimal(item.Rxcs_JsxhjpzhFK.ToString()) / Convert.ToDecimal(item.SckczhFk.ToString())) * 100).ToString("#0.00");
                                }
                                // The adjusted value overrides the computed percentage. With an
                                // adjustment of 120, the text becomes "大于100" even when the ratio
                                // was 12.50. With a negative adjustment it becomes 0.00.
                                if (Convert.ToDecimal(item.Rxcs_Jsxhjpzh_Adjust) > 100)
                                {
                                    item.TempChangeBreach = "大于100";
                                }
                                else if (Convert.ToDecimal(item.Rxcs_Jsxhjpzh_Adjust) < 0)
                                {
                                    item.TempChangeBreach = "0.00";
                                }
                                // The string comparison is case-sensitive. Rows whose mark is
                                // anything other than exactly "False" take YO9hiSetsc as Pid, and
                                // that Pid is what the PID lookup further down matches against.
                                if (item.ModifyMark != "False")
                                {
                                    item.Pid = YO9hiSetsc;
                                }
                                //保证到2位小数
                                item.JsxhjpzhFkText = Convert.ToDecimal(item.Rxcs_JsxhjpzhFK.ToString()).ToString("#0.00");
                                item.SckczhFkText = Convert.ToDecimal(item.SckczhFk).ToString("#0.00");
                            }
                            if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                            {
                                // Each loop iteration gets its own item variable, so every
                                // command's closure shows the dialog for its own row. Notice rows
                                // get a "通知：" prefix in the dialog text, and calculation rows
                                // below do not.
                                foreach (DataRow item in ds.Tables[0].Rows)
                                {
                                    App.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        TradeViewModel tradeVm = new TradeViewModel()
                                        {
                                            item = item,
                                            cmdIclick = new RelayCommand(() =>
                                            {
                                                App.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    SysInfo.StaticDlgVmSetEvent.SetEvent(SysInfo.StaticDlgVmSetEvent.GetCurrentDialogWindow(), new string[] { "关闭" }, new string[] { "通知：" + Convert.ToString(item[""]) }, Convert.ToString(item[""]));
                                                    //案件处理意见通知的时候 读取详细信息中的内容
                                                }));

                                            }),
                                            parentWindow = this
                                        };
                                    }));
                                }
                            }
                            if (calData != null && calData.Tables[0] != null && calData.Tables[0].Rows.Count > 0)
                            {
                                foreach (DataRow item in calData.Tables[0].Rows)
                                {
                                    App.Current.Dispatcher.Invoke(new Action(() =>
                                    {
                                        TradeViewModel tradeVm = new TradeViewModel()
                                        {
                                            itemZC = item,
                                            cmdIclick = new RelayCommand(() =>
                                            {
                                                App.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    SysInfo.StaticDlgVmSetEvent.SetEvent(SysInfo.StaticDlgVmSetEvent.GetCurrentDialogWindow(), new string[] { "关闭" }, new string[] { Convert.ToString(item[""]) }, Convert.ToString(item[""]));
                                                    //案件处理意见通知的时候 读取详细信息中的内容
                                                }));

                                            }),
                                            parentWindow = this
                                        };
                                    }));
                                }
                            }
                            // Only feedback rows with is_sc = '0' take part in the carry-over
                            // calculation.
                            ObservableCollection<jljsxx_fk> toCollectFeedbacklist = new ObservableCollection<jljsxx_fk>(_bizLogic.GetAllBgdData<jljsxx_fk>("select * from jljsxx_fk where is_sc = '0' "));
                            foreach (var item in TryCalcEntity)
                            {
                                if (toCollectFeedbacklist != null && toCollectFeedbacklist.Count > 0)
                                {
                                    if (item.ModifyMark == "False")
                                    {
                                        // Rows marked "False" are matched by forward id. Only the
                                        // first match is used, and with no match BcjzKw and BcjzJe
                                        // keep whatever value they had.
                                        IEnumerable<jljsxx_fk> matchList = toCollectFeedbacklist.Where(t => t.FORWARD_ID == item.Forward_id);
                                        if (matchList != null && matchList.Count() > 0)
                                        {
                                            decimal rxcsSl = matchList.First().RXCS_SL;
                                            decimal rxcsJe = matchList.First().RXCS_JE;
                                            decimal jiltzl = matchList.First().JILTZL;
                                            decimal jiltje = matchList.First().JILTJE;
                                            //本次结转 保证是2位小数
                                            item.BcjzKw = Math.Round(jiltzl * Convert.ToDecimal(item.Rxcs_Jsxhjpzh_Adjust) / 100 - rxcsSl, 2).ToString();
                                            item.BcjzJe = Math.Round(jiltje * Convert.ToDecimal(item.Rxcs_Jsxhjpzh_Adjust) / 100 - rxcsJe, 2).ToString();
                                        }
                                    }
                                    else
                                    {
                                        // All other rows are matched on the Pid that was set from
                                        // YO9hiSetsc in the first loop.
                                        IEnumerable<jljsxx_fk> matchList = toCollectFeedbacklist.Where(t => t.PID == item.Pid);
                                        if (matchList != null && matchList.Count() > 0)
                                        {
                                            decimal rxcsSl = matchList.First().RXCS_SL;
                                            decimal rxcsJe = matchList.First().RXCS_JE;
                                            decimal jiltzl = matchList.First().JILTZL;
                                            decimal jiltje = matchList.First().JILTJE;
                                            //本次结转 保证是2位小数
                                            item.BcjzKw = Math.Round(jiltzl * Convert.ToDecimal(item.Rxcs_Jsxhjpzh_Adjust) / 100 - rxcsSl, 2).ToString();
                                            item.BcjzJe = Math.Round(jiltje * Convert.ToDecimal(item.Rxcs_Jsxhjpzh_Adjust) / 100 - rxcsJe, 2).ToString();
                                        }
                                    }
                                }
                                // An empty carry-over mark forces both amounts to 0.00, overriding
                                // any value computed from a match above.
                                if (string.IsNullOrEmpty(item.JzMark))
                                {
                                    item.BcjzKw = "0.00";
                                    item.BcjzJe = "0.00";
                                }
                            }
                        }
                    }
                    catch (Exception gsdssx)
                    {
                        // Errors while building the feedback rows are only logged, and the flyout
                        // below still opens with whatever rows were built.
                        WirteIntoLog(gsdssx, $"读取反馈意见出错");
                    }

                    CollectFeedBackFlyOut = true;
                }
                else
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // This message is shown when readSucceeded is false, even though the XML
                        // read reported no error through errflag.
                        SysInfo.StaticMessageSetEvent.SetEvent(SysInfo.StaticMessageSetEvent.GetCurrentWindow(), 1, "生成备案关联进口失败，请关闭程序重启后再做相关操作");
                    }));
                }
            }
            catch (Exception ejvmnpq)
            {
                WirteIntoLog(ejvmnpq, $"刷新进度的时候出税错误");
            }
            finally
            {
                // errflag is set back to true on every exit, including the early return and
                // exceptions, so each refresh starts from the same state.
                errflag = true;
                ckbainfoCount = 0;
            }
        }
    }
}
