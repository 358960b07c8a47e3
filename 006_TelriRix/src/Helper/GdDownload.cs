using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using MiroMex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace TelriRix.Helper
{
    /// <summary>
    /// 返回公共部分
    /// </summary>
    public class ResContent
    {
        public string otherInfo { get; set; }
        public string returnCode { get; set; }
        public string uCertInfo { get; set; }
    }
    /// <summary>
    /// 返回报文
    /// </summary>
    public class Response
    {
        public ResContent response { get; set; }

        /// <summary>The login reply's data (read by ImportDownloadVM.cmd_downloadReports).</summary>
        public ResData Data { get; set; }
    }

    /// <summary>Data of the login reply: the fields the import download reads.</summary>
    public class ResData
    {
        public string month { get; set; }
        public string year { get; set; }
        public string djddh { get; set; }
    }

    /// <summary>
    /// Holds one status message for the download view. The text is fixed when the object is built,
    /// so a later change to GdDownStatus does not update GdDownInfo.
    /// </summary>
    public class GdDownloadInfo : ObservableObject
    {
        private string _GdDownInfo;
        /// <summary>
        /// 下载信息
        /// </summary>
        public string GdDownInfo
        {
            get
            {
                return _GdDownInfo;
            }
            set
            {
                _GdDownInfo = value;
                // The string must match the property name exactly, or bound views will not
                // refresh. The same rule holds for every setter in these classes.
                RaisePropertyChanged("GdDownInfo");
            }
        }

        private string _GdDownStatus;
        /// <summary>
        /// 下载状态
        /// </summary>
        public string GdDownStatus
        {
            get
            {
                return _GdDownStatus;
            }
            set
            {
                _GdDownStatus = value;
                RaisePropertyChanged("GdDownStatus");
            }
        }

        public GdDownloadInfo()
        {
        }
        /// <param name="info">信息</param>
        /// <param name="status">状态</param>
        public GdDownloadInfo(string info,string status)
        {
            this.GdDownStatus = status;
            // This builds a line stamped with the time. For example, info "下载完成" and status "成功"
            // at 14:05:09 give "当前时间  14:05:09   -  下载完成,成功". The time format follows the current
            // culture.
            this.GdDownInfo = string.Format("{0}  {1}   -  {2},{3}", "当前时间", DateTime.Now.ToLongTimeString(), info, status);
        }
    }

    /// <summary>
    /// Holds the result for one declaration. The counts are strings, so they are shown as given and
    /// never added up here.
    /// </summary>
    public class GdDownloadResultItem : ObservableObject
    {
        public GdDownloadResultItem()
        {

        }

        private string _GdDownRecNo;
        /// <summary>
        /// 申报号
        /// </summary>
        public string GdDownRecNo
        {
            get
            {
                return _GdDownRecNo;
            }
            set
            {
                _GdDownRecNo = value;
                RaisePropertyChanged("GdDownRecNo");
            }
        }



        private string _GdFailItem;
        /// <summary>
        /// 更新失败的条目统计
        /// </summary>
        public string GdFailItem
        {
            get
            {
                return _GdFailItem;
            }
            set
            {
                _GdFailItem = value;
                RaisePropertyChanged("GdFailItem");
            }
        }

        

        private string _GdRepeatItem;
        /// <summary>
        /// 本地重复条目统计
        /// </summary>
        public string GdRepeatItem
        {
            get
            {
                return _GdRepeatItem;
            }
            set
            {
                _GdRepeatItem = value;
                RaisePropertyChanged("GdRepeatItem");
            }
        }


    }

    /// <summary>
    /// 日志小表 用于下载历史
    /// </summary>
    public class GdDownloadLogItem : ObservableObject
    {

        private string _DDateTime;
        /// <summary>
        /// 时间
        /// </summary>
        public string DDateTime
        {
            get
            {
                return _DDateTime;
            }
            set
            {
                _DDateTime = value;
                RaisePropertyChanged("DDateTime");
            }
        }



        /// <summary>
        /// Holds the trigger of a logged download, either automatic or manual.
        /// </summary>
        private string _DMode;
        /// <summary>
        /// 方式（自动或手动）
        /// </summary>
        public string DMode
        {
            get
            {
                return _DMode;
            }
            set
            {
                _DMode = value;
                RaisePropertyChanged("DMode");
            }
        }



        private string _DPrerequisite;
        /// <summary>
        /// 查询条件编号
        /// </summary>
        public string DPrerequisite
        {
            get
            {
                return _DPrerequisite;
            }
            set
            {
                _DPrerequisite = value;
                RaisePropertyChanged("DPrerequisite");
            }
        }

        private string _DUrl;
        /// <summary>
        /// Url
        /// </summary>
        public string DUrl
        {
            get
            {
                return _DUrl;
            }
            set
            {
                _DUrl = value;
                RaisePropertyChanged("DUrl");
            }
        }
    }




    /// <summary>
    /// 可绑定到UI的ObservableCollection
    /// </summary>
    public class AsyncObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        private SynchronizationContext _synchronizationContext;

        /// <summary>
        /// 构造函数 (empty collection)
        /// </summary>
        public AsyncObservableCollection()
            : this(new T[0])
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AsyncObservableCollection(IEnumerable<T> list)
            : base(list)
        {
            // Construct this on the thread that owns the bound UI. Every later change event is
            // raised on the context captured here. The base constructor copies the initial items
            // without raising any events.
            _synchronizationContext = SynchronizationContext.Current;
        }
        /// <summary>
        /// 集合改变事件
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Contexts are compared by reference, so only a call on the creating thread's own
            // context raises the event directly. Any other caller goes through Send, which blocks
            // until the handlers have run on the creator thread.
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                // Execute the CollectionChanged event on the current thread
                RaiseCollectionChanged(e);
            }
            else
            {
                // Raises the CollectionChanged event on the creator thread
                _synchronizationContext.Send(RaiseCollectionChanged, e);
            }
        }

        /// <summary>
        /// 自行实现 C# ObservableCollection.OnCollectionChanged(e)；RaiseCollectionChanged
        /// 不属于重新定义 未使用override override:重新定义
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        private void RaiseCollectionChanged(object param)
        {
            // We are in the creator thread, call the base implementation directly
            base.OnCollectionChanged((System.Collections.Specialized.NotifyCollectionChangedEventArgs)param);
        }
        /// <summary>
        /// 属性改变事件
        /// </summary>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This uses the same routing as collection changes, so the Count and Item[]
            // notifications from a worker thread also reach bindings on the creator thread.
            if (SynchronizationContext.Current == _synchronizationContext)
            {
                // Execute the PropertyChanged event on the current thread
                RaisePropertyChanged(e);
            }
            else
            {
                // Raises the PropertyChanged event on the creator thread
                _synchronizationContext.Send(RaisePropertyChanged, e);
            }
        }

        /// <summary>
        /// 自行实现
        /// 不属于重新定义 未使用override override:重新定义
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        private void RaisePropertyChanged(object param)
        {
            // We are in the creator thread, call the base implementation directly
            base.OnPropertyChanged((System.ComponentModel.PropertyChangedEventArgs)param);
        }
    }
}
