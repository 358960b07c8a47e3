/*
 * Keeps row selection for the quick-lookup grid consistent across paged queries. Both methods run
 * their work on a background task: they raise WaitImg on the UI thread first, and they lower it at
 * the end or when an exception occurs, which is then logged. InputCollection loads the current
 * page, stores the match count in NMax and re-checks rows whose primary keys are in SelectedDC.
 * SelectAllCollection uses that NMax to fetch every match as one page and rebuild SelectedDC, or
 * simply empties SelectedDC.
 */
using Entities.WM.WZFEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{

    /// <summary>
    /// 快速查找捞保基础信息
    /// </summary>
    public partial class CustomerInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 全选/取消全选数据
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="pflag"></param>
        private void SelectAllCollection(string Text, bool pflag)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Waiting on the dispatcher call makes WaitImg true before any query work
                    // begins.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    System.Threading.Thread.Sleep(80);
                    //报表使用
                    List<khxx_info> _CopyDeclarationsCollection = DeclarationsCollection.ToList();
                    // Only rows already in DeclarationsCollection get their Selected flag changed
                    // here; rows on other pages are covered through SelectedDC.
                    _CopyDeclarationsCollection.ForEach(z => { z.Selected = pflag; });
                    ObservableCollection<khxx_info> _DataAllCollection = new ObservableCollection<khxx_info>();
                    if (pflag)
                    {
                        // Page 1 with NMax as the page size returns every match in one call. If
                        // the last InputCollection found 230 rows, NMax is 230, and one page of
                        // 230 rows comes back.
                        int total;
                        //全选出所有的数据
                        _DataAllCollection = QueryExecuteData(Text, NMax, 1, out total);
                        //选择列表数据清空，原因是组合查询保存完成，再次进入。如果相等了就不再添加一次，否则组合查询页面，数据源会越来越多
                        SelectedDC.Clear();
                        foreach (var item in _DataAllCollection)
                        {
                            // Each row is keyed by its primary key value, the same key
                            // InputCollection looks up to re-check rows.
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "捞保物流通关服务平台-->捞保基础信息快速查找");
                }
            });
        }

        /// <summary>
        /// 输入集合
        /// </summary>
        private void InputCollection(string Text)
        {
            // The query text comes from the parameterless InputCollection overload, run
            // synchronously on the UI thread before the background task reads it.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { Text = InputCollection(); }));
            Task.Factory.StartNew(() =>
            {
                try
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    System.Threading.Thread.Sleep(80);
                    int total = 0;
                    ObservableCollection<khxx_info> _DataCollection = new ObservableCollection<khxx_info>();
                    _DataCollection = QueryExecuteData(Text, PageSize, PageCurrent, out total);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The visible collection is refilled on the UI thread. The first row
                        // becomes SelectItem only when the page is not empty, and NMax keeps the
                        // total match count for select-all.
                        DataGridQuickUpdate.CopyCollection<khxx_info>(DeclarationsCollection, _DataCollection);
                        if (DeclarationsCollection.Count > 0)
                        {
                            SelectItem = DeclarationsCollection.First();
                        }
                        NMax = total;
                    }));
                    List<khxx_info> _CopyDeclarationsCollection = DeclarationsCollection.ToList();
                    // A row on the newly loaded page is checked when its key is in SelectedDC, so
                    // an earlier select-all still shows after paging.
                    if (SelectedDC.Count > 0)
                    {
                        foreach (khxx_info item in _CopyDeclarationsCollection)
                        {
                            if (SelectedDC.Keys.Contains(item.GetPrimaryKeyValue()))
                            {
                                item.Selected = true;
                            }
                        }
                    }
                    // Under any access rule other than Zero, five or more rows in KHXX_INFO_EXPORT
                    // set the limit warning text, and fewer clear it.
                    if (GlobalSystemParam.CurrentAccessRulesType != CommonEnum.XTAccessRulesNumber.Zero)
                    {
                        int _exportCount = _bizLogic.Sel_TabCount("KHXX_INFO_EXPORT", "");
                        if (_exportCount >= 5)
                        {
                            RulesToolTipText = "导出数据已超过限制";
                        }
                        else
                        {
                            RulesToolTipText = "";
                        }
                    }
                    GetDataSumCount();
                    ModifyViewData();
                    RefreshLineChart();
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                }
                catch (Exception ex)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "捞保物流通关服务平台-->捞保基础信息快速查找");
                }
            });
        }
    }
}
