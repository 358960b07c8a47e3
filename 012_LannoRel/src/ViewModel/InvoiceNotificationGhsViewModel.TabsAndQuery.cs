/*
 * Runs a paged query in the background for this partial view model, which also declares the tab
 * enum. It shows the wait indicator, fetches one page from the current inputs, and copies that
 * page into the bound collection on the dispatcher. It then marks every row selected or not
 * according to the flag and rebuilds the selection dictionary from the page. Finally it refreshes
 * view data and hides the indicator.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using SeldaLix;
using Entities;
using Entities.InvoiceEntities;
using WelveLio;
using Entities.MatchingDocuments;
using Newtonsoft.Json;
namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationGhsViewModel : ObservableObject
    {
        /// <summary>
        /// 报关类型枚举
        /// </summary>
        public enum TabItems
        {
            KPTZSSC,     
            KPTZSCX,    
            KPTZSHZTX,    
            KPTZSHZCX,   
            GHSXX



        }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="isIncludeSubTitle">是否包含子报关单</param>
        public void ExecuteQuery(bool isIncludeSubTitle)
        {
            // The work runs on a pool task, so the method returns at once and callers cannot wait
            // for the query to finish.
            System.Threading.Tasks.Task.Factory.StartNew(new Action(() =>
            {
                try
                {
                    // BeginInvoke(...).Wait() blocks the worker until the dispatcher has set
                    // WaitImg, so the indicator is shown before the query starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();
                    Thread.Sleep(80);
                    int nMax = 0;
                    var tempCollection = new System.Collections.ObjectModel.ObservableCollection<ParentClass>();
                    // QueryPage replaces the empty collection created above and returns the total
                    // record count through nMax.
                    tempCollection = QueryPage(InputCollection(), PageSize, PageCurrent, out nMax);
                    Application.Current.Dispatcher.Invoke(
                     new Action(() =>
                     {
                         //增加並清空原有集合
                         DataGridQuickUpdate.CopyCollection(DeclarationsCollection, tempCollection);
                         // A row is selected only when the page is non-empty; an empty page leaves
                         // SelectItem unchanged.
                         if (DeclarationsCollection.Count > 0)
                         {
                             //默认选中第一行
                             SelectItem = DeclarationsCollection.First();
                         }
                         //赋最大记录数，生成分页按钮
                         NMax = nMax;
                     }));
                    //设置所有行的选中状态
                    DeclarationsCollection.ToList().ForEach(p => p.Selected = isIncludeSubTitle);
                    // Entries are keyed by each row's primary key, and a duplicate key makes Add
                    // throw into the catch below.
                    if (isIncludeSubTitle)
                    {
                        //创建一个新的字典，始终只存储显示行
                        SelectedDC.Clear();
                        foreach (var item in tempCollection)
                        {
                            SelectedDC.Add(item.GetPrimaryKeyValue(),item);
                        }                       
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }
                    // These refreshes run on the worker thread, after the selection state has been
                    // set.
                    ModifyViewData();
                    RefreshAfterLoad();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    // On any failure the indicator is cleared first and then the exception is
                    // logged.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                    CommonFunctions.WriteExceptionLog(ex, StringResourceHelper.Get(5848));
                }
            }));
        }
    }
}
