/*
 * Holds the bindable state of the invoice-notification write view model and the save step that
 * renumbers imported list records. ExecuteSave works on a background task. It raises WaitImg
 * through the UI dispatcher and marks every record in DeclarationsCollection as selected or not,
 * following isImportFromDcs. When that flag is set, it renumbers the records from NMax with
 * RenumberSjxh and rebuilds the SelectedDC dictionary from the result. isImportFromDcs and NMax
 * should be set before ExecuteSave is called, because the task reads them when it runs.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Entities;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using ElraDor;
using LannoRel.Model;
using ETRIMP_Common;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        #region 开票清单录入导入相关

        /// <summary>
        /// 是否从申报系统导入过
        /// </summary>
        public bool isImportFromDcs;

        /// <summary>
        /// 清单窗口标题
        /// </summary>
        private string _Title;

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                this.NotifyPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 开票清单预览的数据集合
        /// </summary>
        private ObservableCollection<ParentClass> _DeclarationsCollection;

        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return _DeclarationsCollection; }
            set
            {
                _DeclarationsCollection = value;
                this.NotifyPropertyChanged("DeclarationsCollection");
            }
        }


        /// <summary>
        /// 等待进度条标志位
        /// </summary>
        private bool _WaitImg;

        public bool WaitImg
        {
            get { return _WaitImg; }
            set
            {
                _WaitImg = value;
                this.NotifyPropertyChanged("WaitImg");
            }
        }



        /// <summary>
        /// 选中的委托清单记录
        /// </summary>
        private ParentClass _SelectedDC;

        /// <summary>
        /// Keyed by each record's GetPrimaryKeyValue() and cleared and refilled by ExecuteSave; the
        /// _SelectedDC field above backs SelectedDCItem, not this dictionary.
        /// </summary>
        public Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>();

        public ParentClass SelectedDCItem
        {
            get { return _SelectedDC; }
            set
            {
                _SelectedDC = value;
                this.NotifyPropertyChanged("SelectedDCItem");
            }
        }


        /// <summary>
        /// 从企业管理系统导入
        /// </summary>
        private Button _ImportFromQsgl;
        public Button ImportFromQsgl
        {
            get { return _ImportFromQsgl; }
            set
            {
                _ImportFromQsgl = value;
                this.OnPropertyChanged("ImportFromQsgl");
            }
        }


        /// <summary>
        /// 从申报系统导入
        /// </summary>
        private Button _ImportFromDCS;
        public Button ImportFromDCS
        {
            get { return _ImportFromDCS; }
            set
            {
                _ImportFromDCS = value;
                this.OnPropertyChanged("ImportFromDCS");
            }
        }

        /// <summary>
        /// 从申报系统导入kp_id集合
        /// </summary>
        public List<string> ListKpId = new List<string>();


        #endregion

        public List<EnterpriceRDXXEntity> rdx_list { get; set; }

        #region 开票清单序号处理
        /// <summary>
        /// Called by ExecuteSave for each record in DeclarationsCollection, so the Selected flag of
        /// every record ends up equal to isimport.
        /// </summary>
        private void XhProcessing(object p, bool isimport)
        {
            var c = p as ParentClass;
            c.Selected = isimport;
        }

        /// <summary>  
        /// 提交时清单序号从1开始查询“已存在数据”，加“已存在数据”按序号分别进行赋值          
        /// </summary>  
        /// <param name="DcsCollections">LIST</param> 
        /// <param name="NMax">数据开始序号</param>
        /// <param name="sign">状态标志,0存储使用,1显示使用</param>
        /// <param name="N"></param>
        /// <returns>处理后的Collection</returns>  

        public ObservableCollection<ParentClass> RenumberSjxh(ObservableCollection<ParentClass> DcsCollections, int NMax, int sign, out int N)
        {
            #region 处理开票清单序号使其连续
            // The new collection holds the same record objects in the same order, so the numbers
            // written below also change the records in the source collection.
            ObservableCollection<ParentClass> RX = new ObservableCollection<ParentClass>();
            // N is the running counter: it starts at NMax and after the loop holds the next unused
            // number.
            N = NMax;

            // Records are matched by their exact runtime type name, so only kp_zczd, kp_tzd_ckqd
            // and kp_zczd_add get new numbers; any other type keeps its number but is still
            // copied. Example: NMax = 5 with records kp_zczd, another type, kp_tzd_ckqd gives 5,
            // unchanged, 6, and N ends at 7.
            foreach (var p in DcsCollections)
            {
                //未导入的数据编号增加
                switch (p.GetType().Name)
                {
                    //转厂清单
                    case "kp_zczd":
                        var kpZczd = (kp_zczd)p;
                        kpZczd.zczd_sjxh = N++;
                        break;
                    //出口清单
                    case "kp_tzd_ckqd":
                        var kpCkqd = (kp_tzd_ckqd)p;
                        kpCkqd.tzdhxp_sjxh = N++;
                        break;
                    //补充申报清单
                    case "kp_zczd_add":
                        var kpZczdAdd = (kp_zczd_add)p;
                        kpZczdAdd.zczd_sjxh = N++;
                        break;
                    default:
                        break;
                }
                RX.Add(p);
            }
            #endregion
            return RX;

        }

        #endregion

    

        #region 委托、纯进纯出统计

        /// <summary>
        /// First sequence number RenumberSjxh hands out during ExecuteSave.
        /// </summary>
        public int NMax;

        public void ExecuteSave()
        {

            // The work runs on a thread-pool task, so each change to the bound WaitImg is sent
            // through the application dispatcher.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    var dispatcher = Application.Current.Dispatcher;

                    // BeginInvoke queues the assignment on the UI thread and Wait blocks this task
                    // until it has run, so the wait indicator is up before processing starts.
                    dispatcher.BeginInvoke(new Action(() => WaitImg = true), new object[] { }).Wait();

                    Thread.Sleep(80);
                    // ToList takes a snapshot for List.ForEach; XhProcessing then sets each
                    // record's Selected flag to isImportFromDcs.
                    var DeclarationsList = DeclarationsCollection.ToList();
                    DeclarationsList.ForEach(p => XhProcessing(p, isImportFromDcs));

                    var transCollection = new ObservableCollection<ParentClass>();

                    if (isImportFromDcs)
                    {
                        //转化数据服务
                        int N;
                        // Renumbers from NMax; the returned collection holds the same objects as
                        // DeclarationsCollection.
                        transCollection = RenumberSjxh(DeclarationsCollection, NMax, 1, out N);

                        SelectedDC.Clear();
                        foreach (var item in transCollection)
                        {
                            // Dictionary.Add throws on a duplicate primary key; that exception
                            // goes to the catch below, and SelectedDC then holds only the records
                            // added before the duplicate.
                            SelectedDC.Add(item.GetPrimaryKeyValue(), item);
                        }
                        
                    }
                    else
                    {
                        SelectedDC.Clear();
                    }

                    var dispatcher1 = Application.Current.Dispatcher;

                    // Invoke runs synchronously on the UI thread, so WaitImg is already false when
                    // the task finishes.
                    dispatcher1.Invoke(new Action(() => WaitImg = false), new object[] { });
               
                }
                catch (Exception ex)
                {
                    var dispatcher = Application.Current.Dispatcher;

                    // The failure path also clears WaitImg before logging, so the wait indicator
                    // does not stay up after an error.
                    dispatcher.Invoke(new Action(() => WaitImg = false), new object[] { });

                    CommonFunctions.WriteExceptionLog(ex, "保存异常");

                }
            });

        }

        #endregion
        #region 从企业管理系统导入标记  2019.1.29去掉导入最大件数
        int? _flag;
        public int? flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                this.OnPropertyChanged("flag");
            }
        }

        #endregion

        #region bindingProperty
        private EnterpriceRDXXEntity _RdxxEntity;
        public EnterpriceRDXXEntity RdxxEntity
        {
            get { return _RdxxEntity; }
            set { _RdxxEntity = value; this.NotifyPropertyChanged("RdxxEntity"); }
        }

        /// <summary>
        /// 某些进出口企业表
        /// </summary>
        private ghs _GhsEntity;
        public ghs GhsEntity
        {
            get { return _GhsEntity; }
            set { _GhsEntity = value; this.NotifyPropertyChanged("GhsEntity"); }
        }



        private bool _WaitImgWriteHzd;
        /// <summary>
        /// Raised by GetDeclarationFpDetailCollection before it fetches invoice details and cleared
        /// by GetDeclarationFpDetailByResult once the collection is set.
        /// </summary>
        public bool WaitImgWriteHzd
        {
            get { return _WaitImgWriteHzd; }
            set { _WaitImgWriteHzd = value; this.NotifyPropertyChanged("WaitImgWriteHzd"); }
        }
        /// <summary>
        /// 显示内存表
        /// </summary>
        private bool _ShowMemoryTable=false;
        /// <summary>
        /// Set by GetDeclarationFpDetailByResult: true when the invoice detail list comes back
        /// empty, false when it has rows.
        /// </summary>
        public bool ShowMemoryTable
        {
            get { return _ShowMemoryTable; }
            set
            {
                _ShowMemoryTable = value;
                this.NotifyPropertyChanged("ShowMemoryTable");
            }
        }
        #endregion

        private kp_hzd _TxKpHzd;
        /// <summary>
        /// 条形码打印，传入汇总单号
        /// </summary>
        public kp_hzd TxKpHzd
        {
            get { return _TxKpHzd; }
            set { _TxKpHzd = value; this.NotifyPropertyChanged(() => this.TxKpHzd); }
        }

        private kp_hzd _TxKpHzds;
        /// <summary>
        /// 条形码打印，传入汇总单号
        /// </summary>
        public kp_hzd TxKpHzds
        {
            get { return _TxKpHzds; }
            set { _TxKpHzds = value; this.NotifyPropertyChanged(() => this.TxKpHzds); }
        }

        private bool _CanPrintBarCode = true;
        /// <summary>
        /// 可否打印条码
        /// </summary>
        public bool CanPrintBarCode
        {
            get { return _CanPrintBarCode; }
            set
            {
                _CanPrintBarCode = value;
                this.NotifyPropertyChanged(() => CanPrintBarCode);
            }
        }

    }
}
