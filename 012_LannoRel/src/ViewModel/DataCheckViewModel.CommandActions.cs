/*
 * These are the data-check window's command handlers: split data, export the whole unmatched set,
 * convert customer goods codes and save edits. Three of them share the busy flag IcZYOs7Zhg, which
 * makes a second click return early until the first has finished, and they return at once when
 * DataExportPath is empty. Split, conversion and save all finish by calling
 * zLvYj8p4Qx.RunWorkerAsync, so the check runs again on the changed rows. Export builds a
 * DataTable from _infoCollections on a pool thread, writes it through ExcelHelper, and sends all
 * window work back to the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using WelveLio;
using ETRIMP_Common;
using System.Data;
using SeldaLix;
using System.Windows;
using LannoRel.Model;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    public partial class DataCheckViewModel : ObservableObject
    {
        /// <summary>
        /// 数据拆分
        /// </summary>
        private void DataSplitCmdValue(Window win)
        {
            // The item and status are set before the worker starts, so the run that follows sees
            // this step as a split that has succeeded. This handler does not look at or set
            // IcZYOs7Zhg.
            CheckBgdItem = CheckBgdItem.数据拆分;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            zLvYj8p4Qx.RunWorkerAsync();
        }

        /// <summary>
        /// 获取整单数据
        /// </summary>
        private void GetWholeDataCmdValue(Window win)
        {
            try
            {
                // A click that comes while another command holds the flag, or while no export path
                // is set, does nothing; both exits happen before the flag is set, so it is never
                // left stuck.
                if (IcZYOs7Zhg) return;
                if (string.IsNullOrEmpty(DataExportPath)) return;
                IcZYOs7Zhg = true;
                Action mthDelegate = null;
                ProRingControlVisibility = global::System.Windows.Visibility.Visible;
                IsOpen_FlyKh = false;
                if (mthDelegate == null)
                {
                    mthDelegate = delegate()
                    {
                        // These column names must match the names ToDesignateTable looks for when
                        // it copies DataCheckShowDataModel values into the table.
                        DataTable dt = new DataTable();
                        dt.Columns.Add(new DataColumn("订单号", typeof(string)));
                        dt.Columns.Add(new DataColumn("列", typeof(string)));
                        dt.Columns.Add(new DataColumn("检查内容", typeof(string)));
                        dt.Columns.Add(new DataColumn("服务器提示", typeof(string)));
                        dt.Columns.Add(new DataColumn("客户编码", typeof(string)));
                        dt.Columns.Add(new DataColumn("发票商品名称", typeof(string)));
                        dt.Columns.Add(new DataColumn("客户商品编号", typeof(string)));
                        // The status is compared by its ToString text, so only rows whose 已获取
                        // reads 客户尚未匹配 are exported. If there are none, the table still has its
                        // columns but no rows.
                        List<DataCheckShowDataModel> list = this._infoCollections.Where(b => b.已获取.ToString() == InfoErrorStatus.客户尚未匹配.ToString()).ToList();
                        // This sleep runs on the task's pool thread, so it holds back the export
                        // by two seconds without freezing the window.
                        System.Threading.Thread.Sleep(2000);
                        // The path that DataOutput returns is kept in C0TYMqQ62M. The message
                        // window and the open-file command below read it after this line.
                        this.C0TYMqQ62M = ExcelHelper.DataOutput(this.ToDesignateTable<DataCheckShowDataModel>(list, dt), "GetWholeData", true, null, null, new List<string> { "订单号", "检查内容" }, null);
                        // The message window is a WPF object, so it must be built on the UI
                        // thread; the task body only queues this work with BeginInvoke.
                        Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
                            {
                                WinLowerRightMsg msgWin = new WinLowerRightMsg(true);
                                LowerRightMsgViewModel ViewModel = msgWin.DataContext as LowerRightMsgViewModel;
                                ViewModel.SetTitle("提示");
                                // The text depends on whether a path came back: an empty path
                                // shows 成功获取当前数据 with auto-close off, and any other path shows the
                                // finish message.
                                if (string.IsNullOrEmpty(this.C0TYMqQ62M))
                                {
                                    ViewModel.SetMessage("成功获取当前数据。");
                                    ViewModel.SetShowState(ShowState.OnlyMsg);
                                    ViewModel.IsAutoClose = false;
                                }
                                else
                                {
                                    ViewModel.SetMessage("客户商品匹配功能运行完毕。");
                                }
                                ViewModel.FilePath = this.C0TYMqQ62M;
                                // The command reads C0TYMqQ62M when it is clicked, not when it is
                                // created, so it opens whatever path the field holds at that time.
                                ViewModel.RelayCmdEx = new RelayCommand(() =>
                                {

                                    ExcelHelper.OpenFile(C0TYMqQ62M);

                                });
                                // On the success path the busy flag is only released here on the
                                // UI thread, after the export has finished.
                                IcZYOs7Zhg = false;

                                IsOpen_FlyKh = true;

                                msgWin.Show();
                            }), new object[0]);
                    };
                }
                ShowCheckText = "正在整理数据...";
                // The continuation runs only when the task faults. GetBaseException takes the
                // inner exception out of the AggregateException, so the logged message shows the
                // real failure, and the UI is put back to idle on the dispatcher.
                Task.Factory.StartNew(mthDelegate).ContinueWith(t =>
                {
                    Exception err = t.Exception.GetBaseException();
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
                    {
                        ProRingControlVisibility = global::System.Windows.Visibility.Collapsed;
                        IcZYOs7Zhg = false;
                        IsOpen_FlyKh = true;
                        ExceptionMsg(err, "获取整单数据");
                    }), new object[0]);
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception ex)
            {
                // This catch only handles failures thrown before the task starts. Errors inside
                // the task go to the continuation above.
                ProgressBarVisibility = global::System.Windows.Visibility.Collapsed;

                IcZYOs7Zhg = false;
                ExceptionMsg(ex, "获取整单数据");
            }


        }

        /// <summary>
        ///  客户商品编码转换
        /// </summary>
        private void GB_ClientConvMapCmdValue(Window win)
        {
            try
            {
                if (IcZYOs7Zhg) return;
                if (string.IsNullOrEmpty(DataExportPath)) return;
                //匹配客户商品时不能点击
                IcZYOs7Zhg = true;
                //进度条显示
                ProgressBarVisibility = global::System.Windows.Visibility.Visible;
                WPF_GBClientMatch WPF_GBClientMatch = new WPF_GBClientMatch()
                {
                    Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive == true)
                };
                WPF_GBClientConfigViewModel configViewModel = new WPF_GBClientConfigViewModel();
                //调出客户商品编码转换界面
                bool? flag = WPF_GBClientMatch.ShowDialog();
                if (flag.Value)
                {
                    // The key is a customer goods number, and the first entry of its list becomes
                    // KHGoodsNAME on every wP9Y5fqPmE row with that KHGoodsNO. For example,
                    // "A01"→["Bolt"] renames every A01 row to "Bolt". An empty list throws, and
                    // the catch handles it.
                    Dictionary<string, List<string>> dic = ((WPF_GBClientConfigViewModel)WPF_GBClientMatch.DataContext).BgdKhnameDic;
                    foreach (KeyValuePair<string, List<string>> item in dic)
                    {
                        List<GuidanceInvoiceCkbgd> templist = wP9Y5fqPmE.Where(b => b.KHGoodsNO == item.Key).ToList();
                        templist.ForEach(b => b.KHGoodsNAME = item.Value[0]);
                    }
                    zLvYj8p4Qx.RunWorkerAsync();
                }

                // The flag is cleared as soon as the dialog and worker have started. It is not
                // held while the worker runs.
                IcZYOs7Zhg = false;
            }
            catch (Exception ex)
            {
                ProgressBarVisibility = global::System.Windows.Visibility.Collapsed;

                IcZYOs7Zhg = false;
                ExceptionMsg(ex, "获取整单数据");
            }

        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void SaveDataCmdValue(Window win)
        {
            try
            {
                if (IcZYOs7Zhg) return;
                IcZYOs7Zhg = true;
                // Saving is refused while any row is still unmatched. The flag is released before
                // returning, so the user can match the rows and try again.
                var errorlist = this._infoCollections.Where(b => b.已获取.ToString() == InfoErrorStatus.客户尚未匹配.ToString());
                if (errorlist.Count() > 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "商品客户编码未匹配,请先匹配。", ETRIMP_MessageBoxCaption.警告, ETRIMP_MessageBoxIcon.确定取消, ETRIMP_MessageBoxButtons.正常);
                    IcZYOs7Zhg = false;
                    return;
                }

                List<string> sqls = new List<string>();
                foreach (var b in this._infoCollections)
                {
                    // One UPDATE is built for each displayed row. Text values go through SqlText,
                    // and Flows is added as it stands. The WHERE clause only touches rows whose
                    // invoice number, preticket number and goods number are all non-empty.
                    sqls.Add("Update Guidance_Invoice_CKBGD set KHGoodsNAME='" + SqlText(b.发票商品名称) + "',KHgoodsno='" + SqlText(b.客户商品编号) + "',CustomsCode='" + SqlText(b.HSBianMa) + "' where Flows=" + b.Flows + " and KHinvoiceno<>'' and preticketno<>'' and KHgoodsno<>''");
                }
                this.IcZYOs7Zhg = false;

                if (sqls.Count() > 0)
                {
                    // The in-memory rows in wP9Y5fqPmE are changed only when the database reports
                    // at least one affected row, so the two copies match after a save. The worker
                    // reruns even when nothing was updated.
                    if (Fl3YFqmwFr.ExcuteSql(sqls) > 0)
                    {
                        foreach (var item in this._infoCollections)
                        {
                            List<GuidanceInvoiceCkbgd> templist = wP9Y5fqPmE.Where(b => b.Flows == item.Flows).ToList();
                            templist.ForEach(b =>
                            {
                                b.CustomsCode = item.HSBianMa;
                                b.KHGoodsNAME = item.发票商品名称;
                                b.KHGoodsNO = item.客户商品编号;
                            });
                        }
                        ETRIMP_MessageBoxWPF.Show(null, "保存成功。", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.确定, ETRIMP_MessageBoxButtons.正常);
                    }
                    zLvYj8p4Qx.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                this.IcZYOs7Zhg = false;
                ExceptionMsg(ex, "获取整单数据");
            }
        }

        /// <summary>
        /// Null becomes an empty string, and each single quote is doubled so it stays inside a SQL
        /// literal. For example, O'Brien becomes O''Brien.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
    }

}
