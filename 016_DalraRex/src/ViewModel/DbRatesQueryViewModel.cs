/*
 * A WPF view model that loads one page of grouped jlba_fb records through BizLogic on a background
 * task and exposes them, with paging state and a busy flag, for binding. The constructor sets page
 * size 200 and page 1 and starts QueryData at once, and the PageCurrentChanged command reruns
 * QueryData. QueryData raises WaitImg on the UI dispatcher, fetches the page off the UI thread
 * through tCollecotionByPage, then fills the bound collection and NMax back on the dispatcher, and
 * clears WaitImg in finally.
 */
using System.Collections.Generic;
using TalviFen;
using ETRIMP_Common;
using System.Windows;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using Entities;
using System.Reflection;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    public class DbRatesQueryViewModel : ObservableObject
    {
        int currectPage;
        int pageSize;
        int nMax;
        IList<int> pageSizeList;
        ObservableCollection<ParentClass> selectCollectionDbRates;//写入数据库之中的Rates
        readonly BizLogic _BizLogic;
        bool waitImg;
        string declarationSorting;
        
        /// <summary>
        /// Unlike the paging properties, this setter raises no change notification.
        /// </summary>
        public string DeclarationSorting
        {
            get { return declarationSorting; }
            set { declarationSorting = value; }
        }

        public int PageCurrent
        {
            get { return currectPage; }
            set
            {
                currectPage = value;
                RaisePropertyChanged("PageCurrent");
            }
        }
        /// <summary>
        /// Setting the page size does not reload data; the next QueryData run reads it.
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }
        /// <summary>
        /// Holds the count that the paged query returns through its out parameter.
        /// </summary>
        public int NMax
        {
            get { return nMax; }
            set
            {
                nMax = value;
                RaisePropertyChanged("NMax");
            }
        }
        public IList<int> PageSizeList
        {
            get
            {
                // The list is filled on first read while empty, giving 50, 100, 200, 300 and 500;
                // the default page size of 200 is one of these, and assigning an empty list makes
                // the next read refill it.
                if (pageSizeList.Count == 0)
                {
                    pageSizeList.Add(50);
                    pageSizeList.Add(100);
                    pageSizeList.Add(200);
                    pageSizeList.Add(300);
                    pageSizeList.Add(500);
                }
                return pageSizeList;
            }
            set
            {
                pageSizeList = value;
                // Inside the setter the method name is "set_PageSizeList", so Substring(4) drops
                // "set_" and raises "PageSizeList".
                this.RaisePropertyChanged(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }
        public ObservableCollection<ParentClass> SelectCollectionDbRates
        {
            get { return selectCollectionDbRates; }
            set
            {
                selectCollectionDbRates = value;
                this.RaisePropertyChanged(MethodBase.GetCurrentMethod().Name.Substring(4));
            }
        }
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        public DbRatesQueryViewModel()
        {
            //=======================================list===start==========================================
            SelectCollectionDbRates = new ObservableCollection<ParentClass>();
            //=======================================list===end============================================
            _BizLogic = new BizLogic();
            // The list must exist before PageSizeList is read, since its getter reads Count
            // without a null check.
            pageSizeList = new List<int>();
            // Fields are set directly so no notifications fire before the first query reads them.
            pageSize = 200;
            currectPage = 1;
            // The query uses Application.Current.Dispatcher, so this view model needs a running
            // WPF Application when built.
            QueryData();
        }
        /// <summary>
        /// 翻页: the pager's page change reloads the page (as the verification pager's PageCurrentChanged runs its QueryData)
        /// </summary>
        public RelayCommand PageCurrentChanged
        {
            // Each read of this property creates a new command bound to QueryData.
            get { return new RelayCommand(this.QueryData); }
        }
        /// <summary>
        /// 根据进口备案号分组查询出来得到U账本的数据
        /// </summary>
        /// <param name="pageSize">每页条数</param>
        /// <param name="startPageIndex">开始页码</param>
        ObservableCollection<ParentClass> tCollecotionByPage(int pageSize, int startPageIndex, out int count)
        {
            count = 0;
            ObservableCollection<ParentClass> dt = new ObservableCollection<ParentClass>();
            // The empty collection made above is replaced by one built from the query result for
            // the given page size and page index.
            dt = new ObservableCollection<ParentClass>
                (_BizLogic.QueryAndPagingGroupBy<jlba_fb>("", string.Empty, null, pageSize, startPageIndex, out count, null));
            return dt;
        }
        
        public void QueryData()
        {
            Action act;
            try
            {
                act = delegate
                {
                    try
                    {
                    // Waiting on the dispatcher operation blocks this background thread until
                    // WaitImg has been set on the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        WaitImg = true;
                    })).Wait();
                    Thread.Sleep(80);
                    int nMax = 0;
                    ObservableCollection<ParentClass> tempCollection = new ObservableCollection<ParentClass>();
                    // PageSize and PageCurrent are read here on the background thread, so their
                    // values at this moment decide the page fetched.
                    tempCollection = tCollecotionByPage(PageSize, PageCurrent, out nMax);
                    // Invoke runs synchronously on the UI thread, where a bound
                    // ObservableCollection must be changed.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The existing bound collection is filled rather than a new one assigned,
                        // so SelectCollectionDbRates keeps the same instance.
                        DataGridQuickUpdate.CopyCollection(SelectCollectionDbRates, tempCollection);
                        NMax = nMax;
                    }));
                    }
                    catch (Exception ex)
                    {
                        // The error is logged and not rethrown, so the collection keeps its
                        // previous rows and NMax is not updated.
                        CommonFunctions.WriteExceptionLog(ex, "ProcessingImportedMaterialsApp Exception");
                    }
                    finally
                    {
                    // Running in finally, this clears the busy flag whether the query succeeded or
                    // failed.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WaitImg = false;
                    }));
                    }
                };
                // The task is started and not awaited, so the try/catch around it only sees errors
                // raised while starting it; an exception inside the query is logged within the
                // task, which always clears WaitImg.
                Task.Factory.StartNew(act);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ProcessingImportedMaterialsApp Exception");
            }
        }
    }
}
