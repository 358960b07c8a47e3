/*
 * Holds the bindable state and commands of a WPF query screen whose view model works with kp_hzd,
 * kp_tzd, kp_tzd_glxx and supplier records. Each property setter stores its backing field and
 * raises PropertyChanged so the bound view refreshes. The constructor seeds every collection,
 * paging value and filter chip before any command can run. Each command property delegates to a
 * method of the same class. The setter of SearchItem and SetAsEntityBySelectTag switch, in turn,
 * which input control is shown and which entity type AsEntity holds.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor.Interactivity;
using LannoRel.Model;
using SeldaLix;
using Entities;
using Entities.WM.RiskControlEntities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Resources = LannoRel.Properties.Resources;
using DataGridColumn = System.Windows.Controls.DataGridColumn;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        #region 实体类型

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged,
        /// as the other notifying properties here also do.
        /// </summary>
        public string xmht_no
        {
            get
            {
                return _xmht_no;
            }
            set
            {
                _xmht_no = value;
                this.RaisePropertyChanged("xmht_no");
            }
        }

        public string sdhz
        {
            get
            {
                return _sdhz;
            }
            set
            {
                _sdhz = value;
                this.RaisePropertyChanged("sdhz");
            } 
        }

        public string kp_hzd_no
        {
            get
            {
                return _kp_hzd_no;
            }
            set
            {
                _kp_hzd_no = value;
                this.RaisePropertyChanged("kp_hzd_no");
            }
        }

        public string Zzdj
        {
            get
            {
                return _Zzdj;
            }
            set
            {
                _Zzdj = value;
                this.RaisePropertyChanged("Zzdj");
            }
        }

        public string Rzdj
        {
            get
            {
                return _Rzdj;
            }
            set
            {
                _Rzdj = value;
                this.RaisePropertyChanged("Rzdj");
            }
        }

        /// <summary>
        /// Starts as null from the constructor, so an unset date reaches the query as null rather
        /// than as a default DateTime.
        /// </summary>
        public DateTime? kphzdrq
        {
            get { return _kphzdrq; }
            set
            {
                _kphzdrq = value;
                RaisePropertyChanged("kphzdrq");
            }
        }

        /// <summary>
        /// Starts as null from the constructor, like kphzdrq.
        /// </summary>
        public Nullable<System.DateTime> kprq
        {
            get { return _kprq; }
            set
            {
                _kprq = value;
                RaisePropertyChanged("kprq");
            }
        }

        public string xsht_no
        {
            get
            {
                return _xsht_no;
            }
            set
            {
                _xsht_no = value;
                this.RaisePropertyChanged("xsht_no");
            }
        }

        /// <summary>
        /// Text typed for the current search column; the constructor starts it as an empty string,
        /// and it is cleared again whenever the date column is chosen in SearchItem.
        /// </summary>
        public string QueryContent
        {
            get
            {
                return _queryContent;
            }
            set
            {
                _queryContent = value;
                this.RaisePropertyChanged("QueryContent");
            }
        }

        public ColumnTemp SearchItem
        {
            // Setting null stores the value and notifies but leaves ShowControlType as it was.
            get
            {
                return _searchItem;
            }
            set
            {
                _searchItem = value;
                // A non-null column first resets the view to the list control, so moving off the
                // date column restores the default input; for example, choosing "kphzdrq" ends
                // with QueryContent "" and ShowControlType "ShowControlType_2", while any other
                // column ends with the list resource value.
                if (_searchItem != null)
                {
                    ShowControlType = Resources.InvoiceQueryViewModel_InvoiceQueryViewModel_List;
                    if (value.ColumnName == "kphzdrq")
                    {
                        QueryContent = string.Empty;
                        ShowControlType = "ShowControlType_2";
                    }
                }
                // Raised last, after ShowControlType and QueryContent are updated, so listeners of
                // SearchItem already see the matching control state.
                this.RaisePropertyChanged("SearchItem");
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so a view bound here keeps the old instance after
        /// replacement; the items change visibly only through the collection's own notifications.
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get
            {
                return _listBoxItems;
            }
            set
            {
                _listBoxItems = value;
            }
        }

        /// <summary>
        /// Starts as Collapsed in the constructor; the EmptyFilter_OnMouseLeftButtonDown command
        /// routes to HideEmptyFilter.
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            get
            {
                return _emptyFilterVisibility;
            }
            set
            {
                _emptyFilterVisibility = value;
                this.RaisePropertyChanged("EmptyFilterVisibility");
            }
        }

        /// <summary>
        /// Like ListBoxItems, the setter does not notify, so the dictionary is meant to be filled
        /// in place; the constructor gives it an empty instance.
        /// </summary>
        public Dictionary<string, string> QueryColumns
        {
            get
            {
                return _queryColumns;
            }
            set
            {
                _queryColumns = value;
            }
        }

        /// <summary>
        /// Starts as the same list resource value that SearchItem restores, so the list control
        /// shows before any column is picked.
        /// </summary>
        public string ShowControlType
        {
            get
            {
                return _showControlType;
            }
            set
            {
                _showControlType = value;
                this.RaisePropertyChanged("ShowControlType");
            }
        }
        #endregion

        #region 常量变量

        #endregion       

        #region 构造函数
        /// <summary>
        /// Every collection and dictionary is created here so that later methods and bindings never
        /// meet a null; the fields are set before the registration block below.
        /// </summary>
        public InvoiceNotificationHZQueryViewModel()
        {
            #region 初始化值

            _bizLogic = new InvoiceBizLogic();
            _bizDataLogic = new InvoiceDataLogic();

            _selectedKeys = new List<string>();
            _selectedIndexes = new List<int>();
            _theCurrentEntityType = TheCurrentEntityType.供货商信息;
            _queryContent = "";
            _currentSupplier = new Kp_Tzd_Ghs();
            _selectTag = InvoiceNotificationHZQueryViewModel.TabItems.KPTZSHZCX.ToString();

            DeclarationsSelectedyscDC = new ObservableCollection<kp_tzd>();

            // Paging starts at page 1 with 200 rows per page.
            _pageCurrent = 1;
            _pageSize = 200;

            //List
            KpTadData = new ObservableCollection<kp_tzd_glxx>();

            SelectedDC = new Dictionary<string, ParentClass>();
            SelectedyscDC = new Dictionary<string, kp_tzd>();
            SelectedYscHzdDC = new Dictionary<string, ParentClass>();
            SelectedhzdDC = new Dictionary<string, ParentClass>();
            _notificationList = new ObservableCollection<kp_tzd>();
            DeclarationsSelectedhzdDC = new ObservableCollection<kp_tzd_glxx>();
            _summaryList = new ObservableCollection<kp_hzd>();
            _linkedInfoList = new ObservableCollection<kp_tzd_glxx>();
            _supplierList = new ObservableCollection<Kp_Tzd_Ghs>();
            _selectedSupplierList = new ObservableCollection<Kp_Tzd_Ghs>();
            _dataList = new ObservableCollection<ParentClass>();
            _columnNames = new List<string>();
            _dataGridColumns = new ObservableCollection<DataGridColumn>();
            _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            _filterConditions = new Dictionary<string, Dictionary<string, object>>();
            _columnMap = new Dictionary<string, string>();
            _queryColumns = new Dictionary<string, string>();


            _dataDictionary = new Dictionary<string, string>();

            _filterValues = new List<string>();

            // Marks that no load has run yet.
            IsFirstLoad = true;

            _filterText = string.Empty;
            _sortField = string.Empty;

            _showControlType = Resources.InvoiceQueryViewModel_InvoiceQueryViewModel_List;

            _emptyFilterVisibility = Visibility.Collapsed;

            // Six filter chips are created up front with fixed names, so the same instances can be
            // shown and removed without being rebuilt.
            _filterItem1 = new ListBoxItemClickWPF("FilterItem1");
            _filterItem2 = new ListBoxItemClickWPF("FilterItem2");
            _filterItem3 = new ListBoxItemClickWPF("FilterItem3");
            _filterItem4 = new ListBoxItemClickWPF("FilterItem4");
            _filterItem5 = new ListBoxItemClickWPF("FilterItem5");
            _filterItem6 = new ListBoxItemClickWPF("FilterItem6");

            _reportHelper = new CylaVio.ReportHelper();
            _xmht_no = string.Empty;
            _xsht_no = string.Empty;
            _kp_hzd_no = string.Empty;

            _currentKey = string.Empty;

            _kphzdrq = null;
            _kprq = null;

            #region 注册

            // Registration runs only when ShouldInitialize returns true; when it returns false,
            // AsEntity is not set here and no remove handlers are attached.
            try
            {
                if (ShouldInitialize())
                {
                    AsEntity = new kp_hzd();
                    // All six chips share the handler ItemDateOnRemoveClick, so that handler must
                    // tell them apart from its arguments.
                    _filterItem4.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    _filterItem3.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    _filterItem1.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    _filterItem5.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    _filterItem2.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                    _filterItem6.RemoveClickEvent += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
                }
            }
            catch (Exception ex)
            {
                // An exception during registration is logged and swallowed, so construction still
                // finishes; some chips may then have no remove handler.
                LogHelper.WriteLog(ex, "Error");
            }

            #endregion
            #endregion
        }
        #endregion

        #region 简化功能的方法

        /// <summary>
        /// Each read of a command property builds a new RelayCommand; none is cached, so every
        /// binding evaluation gets its own instance.
        /// </summary>
        public RelayCommand CheckAll
        {
            get { return new RelayCommand(() => { CheckAllItems(); }); }
        }

        /// <summary>
        /// The ExCommandParameter from the view's event binding is passed unchanged to TabSelect.
        /// </summary>
        public ICommand TabSelectCommand
        {
            get { return new RelayCommand<ExCommandParameter>(p => { TabSelect(p); }); }
        }

        public ICommand BtnAddCommand
        {
            get { return new RelayCommand<object>(p => { AddItem(p); }); }
        }

        public ICommand BtnResetCommand
        {
            get { return new RelayCommand(() => { Reset(); }); }
        }

        public ICommand BtnQueryCommand
        {
            get { return new RelayCommand<ExCommandParameter>(p => { Query(p); }); }
        }

        public ICommand DataGridDoubleClickCommand
        {
            // Passes the method group directly, so DataGridDoubleClick receives the
            // ExCommandParameter itself.
            get { return new RelayCommand<ExCommandParameter>(DataGridDoubleClick); }
        }

        /// <summary>  
        /// 修改  
        /// </summary>  
        public ICommand BtnModifyCommand
        {
            get
            {
                return new RelayCommand<object>(p => { Modify(p); });
            }
        }

        public ICommand BtnDeleteCommand
        {
            get
            {
                // Typed to MetroWindow, so the binding must supply the owning window as the
                // command parameter for Delete to receive it.
                return new RelayCommand<MetroWindow>(p =>
                {
                    Delete(p);
                });
            }
        }

        /// <summary>
        /// Virtual, unlike the other commands, so a derived view model can replace the export
        /// behavior.
        /// </summary>
        public virtual ICommand BtnExportCommand
        {
            get
            {
                return
                    new RelayCommand<object>(
                        p =>
                        {
                            Export(p);
                        });
            }
        }

        public ICommand BtnSendEmailCommand
        {
            get { return new RelayCommand(() => { SendEmail(); }); }
        }

        public ICommand BtnCreateInvoiceCommand
        {
            get { return new RelayCommand(() => { CreateInvoice(); }); }
        }

        public ICommand BtnImportCommand
        {
            get { return new RelayCommand(() => { Import(); }); }
        }

        public ICommand BtnRecoverCommand
        {
            get { return new RelayCommand(() => { Recover(); }); }
        }

        #endregion

        #region 窗体的加载事件
        public ICommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(() => { Refresh(); });
            }
        }
        #endregion

        #region 隐藏EmptyFilter界面的方法

        /// <summary>
        /// 隐藏EmptyFilter界面的方法
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get { return new RelayCommand(() => { HideEmptyFilter(); }); }
        }

        #endregion

        /// <summary>
        /// Picks the entity instance AsEntity holds from the string form of SelectTag;
        /// "SelectTag_2" and "SelectTag_3" both give a new kp_tzd, and any other tag leaves
        /// AsEntity unchanged.
        /// </summary>
        private void SetAsEntityBySelectTag()
        {
            // The match is an exact, case-sensitive string comparison, so a tag such as
            // "selecttag_1" falls through to no case.
            switch (SelectTag.ToString())
            {
                case "SelectTag_1":
                    AsEntity = new ckbgd();
                    break;
                case "SelectTag_2":
                    AsEntity = new kp_tzd();
                    break;
                case "SelectTag_3":
                    AsEntity = new kp_tzd();
                    break;
                case "SelectTag_4":
                    AsEntity = new kp_hzd();
                    break;
                case "SelectTag_5":
                    AsEntity = new ghs();
                    break;
            }
        }
    }
}
