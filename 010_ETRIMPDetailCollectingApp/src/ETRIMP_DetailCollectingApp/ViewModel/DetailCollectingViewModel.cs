/*
 * Holds the bindable state of the detail-collecting screen, mostly Visibility flags that decide
 * which buttons, tables and document choices the view shows, plus the current selection, two child
 * view models and a width value. Every property setter stores its value and then calls
 * OnPropertyChanged with the property's name, except Warning, which only stores it.
 * IsDetailGhqyExport is the one property that computes its value, reading an option on every get.
 * Public fields alongside the properties carry selection dictionaries and query state without any
 * change notification.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TorvoNix;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using Entities;
using DetailEntities;

using cnWebMessages = ETRIMP_DetailCollectingApp.Common.Constants.Constants.cnWebMessages;
using System.Windows.Forms;
using ElraDor.WPFControl;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 申报单详单采集界面
    /// </summary>
    public partial class DetailCollectingViewModel : ObservableObject
    {
        /// <summary>
        /// Maps string keys to Selected records; a Dictionary rejects a duplicate key on Add, while
        /// assigning through the indexer overwrites the earlier entry.
        /// </summary>
        public Dictionary<string, Selected> SelectedDC;

        /// <summary>
        /// Holds ColumnTemp entries keyed by string; being a public field rather than a property,
        /// it cannot act as a WPF binding source, and changes to it raise no notification.
        /// </summary>
        public Dictionary<string, ColumnTemp> SelectedDCLeftShow;

        /// <summary>
        /// This field and the two after it are plain public fields, so they keep state between
        /// calls but the view is never told when they change.
        /// </summary>
        public bool IsKssbFlag;

        public string KssbWhere;

        public bool LastState;

        #region ==========Property==========

        /// <summary>
        /// Typed as object, so the tag can hold any value; code reading SelectTag has to cast it
        /// and handle null, which is the value before anything is assigned.
        /// </summary>
        private object _selectTag;
        /// <summary>
        /// table Tag
        /// </summary>
        public object SelectTag
        {
            get
            {
                return _selectTag;
            }
            set
            {
                _selectTag = value;
                // The name passed here must match the property name exactly, since it is a string
                // literal that a rename would leave stale; the call also fires when the new value
                // equals the old one.
                this.OnPropertyChanged("SelectTag");
            }
        }

        /// <summary>
        /// Backs NsbVisibility; assign through the property rather than this field, or the view is
        /// not notified.
        /// </summary>
        private Visibility visib;
        public Visibility NsbVisibility
        {
            get
            {
                return visib;
            }
            set
            {
                visib = value;
                this.OnPropertyChanged("NsbVisibility");
            }
        }

        /// <summary>
        /// Being static, the field is shared by all instances of the class, so whichever code
        /// assigns it last decides which view model is reached through it.
        /// </summary>
        public static DetailCollectingViewModel instance;

        private TaxableServicesViewModel _TaxableServicesViewModel;
        public TaxableServicesViewModel TaxableServicesViewModel
        {
            get { return _TaxableServicesViewModel; }
            // Replacing the child view model notifies only about the reference changing; changes
            // inside the child are announced by the child itself.
            set { _TaxableServicesViewModel = value; this.OnPropertyChanged("TaxableServicesViewModel"); }
        }

        private DBTSViewModel _DBTSViewModel;
        public DBTSViewModel DBTSViewModel
        {
            get { return _DBTSViewModel; }
            set { _DBTSViewModel = value; this.OnPropertyChanged("DBTSViewModel"); }
        }


        private string _Warning;
        public string Warning
        {
            get
            {
                return _Warning;
            }
            set
            {
                _Warning = value;
            }
        }

        /// <summary>
        /// 因为有了数据库导入，所以隐藏购销匹配明细单选择
        /// </summary>
        private Visibility _MatchingDocumentVisibily;
        /// <summary>
        /// Like every Visibility property here, this reads as Visibility.Visible until assigned,
        /// because Visible is the enum's zero value, so the element shows by default.
        /// </summary>
        public Visibility MatchingDocumentVisibily
        {
            get
            {
                return _MatchingDocumentVisibily;
            }
            set
            {
                _MatchingDocumentVisibily = value;
                OnPropertyChanged("MatchingDocumentVisibily");
            }
        }

        /// <summary>
        /// 预留字段监管号查询框架
        /// </summary>
        private int _YMWidth;
        /// <summary>
        /// An int field defaults to 0, so YMWidth is 0 until something assigns it.
        /// </summary>
        public int YMWidth
        {
            get
            {
                return _YMWidth;
            }
            set
            {
                _YMWidth = value;
                OnPropertyChanged("YMWidth");
            }
        }

        /// <summary>
        /// Null until a record is assigned, so bindings and commands reading SelectItem must allow
        /// for no selection.
        /// </summary>
        private Selected _SelectItem;
        /// <summary>
        /// 选中的记录
        /// </summary>
        public Selected SelectItem
        {
            get
            {
                return _SelectItem;
            }
            set
            {
                _SelectItem = value;
                this.OnPropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// The setter accepts Visible, Hidden or Collapsed; Hidden keeps the button's layout space,
        /// while Collapsed removes it.
        /// </summary>
        private Visibility _BtnSumVisbility;
        /// <summary>
        /// 统计按钮是否显示 连息票
        /// </summary>
        public Visibility BtnSumVisbility
        {
            get
            {
                return _BtnSumVisbility;
            }
            set
            {
                _BtnSumVisbility = value;
                this.OnPropertyChanged("BtnSumVisbility");
            }
        }

        private Visibility _BtnDelVisbility;
        /// <summary>
        /// 清空按钮
        /// </summary>
        public Visibility BtnDelVisbility
        {
            get
            {
                return _BtnDelVisbility;
            }
            set
            {
                _BtnDelVisbility = value;
                this.OnPropertyChanged("BtnDelVisbility");
            }
        }

        private Visibility _BtnModifyVisibility;
        /// <summary>
        /// 修改 加工转内销判定专用
        /// </summary>
        public Visibility BtnModifyVisibility
        {
            get
            {
                return _BtnModifyVisibility;
            }
            set
            {
                _BtnModifyVisibility = value;
                this.OnPropertyChanged("BtnModifyVisibility");
            }
        }

        /// <summary>
        /// Each button flag is independent, so showing or hiding one button never changes another.
        /// </summary>
        private Visibility _BtnInsertVisibility;
        /// <summary>
        /// 插行按钮
        /// </summary>
        public Visibility BtnInsertVisibility
        {
            get
            {
                return _BtnInsertVisibility;
            }
            set
            {
                _BtnInsertVisibility = value;
                this.OnPropertyChanged("BtnInsertVisibility");
            }
        }

        private Visibility _CustomsDeclarationVisibily;
        /// <summary>
        /// 海关报关单
        /// </summary>
        public Visibility CustomsDeclarationVisibily
        {
            get
            {
                return _CustomsDeclarationVisibily;
            }
            set
            {
                _CustomsDeclarationVisibily = value;
                OnPropertyChanged("CustomsDeclarationVisibily");
            }
        }

        private Visibility _InvoiceVisibily;
        /// <summary>
        /// 发票详细单
        /// </summary>
        public Visibility InvoiceVisibily
        {
            get
            {
                return _InvoiceVisibily;
            }
            set
            {
                _InvoiceVisibily = value;
                OnPropertyChanged("InvoiceVisibily");
            }
        }

        /// <summary>
        /// Bindings must use these property names exactly as spelled, including forms like
        /// Visbility and Visibily, or the binding finds no property.
        /// </summary>
        private Visibility _BadzmlTableVisibility;
        /// <summary>
        /// 筛选按钮是否显示
        /// </summary>
        public Visibility BadzmlTableVisibility
        {
            get
            {
                return _BadzmlTableVisibility;
            }
            set
            {
                _BadzmlTableVisibility = value;
                this.OnPropertyChanged("BadzmlTableVisibility");
            }
        }

        private Visibility _TqbaBtnVisibility;
        /// <summary>
        /// 此按钮是提取备案对象稿定义表按钮
        /// </summary>
        public Visibility TqbaBtnVisibility
        {
            get
            {
                return _TqbaBtnVisibility;
            }
            set
            {
                _TqbaBtnVisibility = value;
                this.OnPropertyChanged("TqbaBtnVisibility");
            }
        }

        private Visibility _DebuctVisibility;
        /// <summary>
        /// 订单-物料单耗是否显示
        /// 订单-物料单耗
        /// </summary>
        public Visibility DebuctVisibility
        {
            get
            {
                return _DebuctVisibility;
            }
            set
            {
                _DebuctVisibility = value;
                this.OnPropertyChanged("DebuctVisibility");
            }
        }

        private Visibility _DataImportVisibility;
        /// <summary>
        /// 库存品数据导入
        /// </summary>
        public Visibility DataImportVisibility
        {
            get
            {
                return _DataImportVisibility;
            }
            set
            {
                _DataImportVisibility = value;
                this.OnPropertyChanged("DataImportVisibility");
            }
        }

        private Visibility _BtnImportVisibility;
        /// <summary>
        /// 导入按钮是否显示
        /// 平台币赠送
        /// 服务费专用
        /// </summary>
        public Visibility BtnImportVisibility
        {
            get
            {
                return _BtnImportVisibility;
            }
            set
            {
                _BtnImportVisibility = value;
                this.OnPropertyChanged("BtnImportVisibility");
            }
        }

        /// <summary>
        /// Set independently of BadzmlTableVisibility; the view can show one filter table, both or
        /// neither.
        /// </summary>
        private Visibility _HdqkTableVisibility;
        /// <summary>
        /// 红递欠抵专用
        /// 筛选按钮是否显示
        /// </summary>
        public Visibility HdqkTableVisibility
        {
            get
            {
                return _HdqkTableVisibility;
            }
            set
            {
                _HdqkTableVisibility = value;
                this.OnPropertyChanged("HdqkTableVisibility");
            }
        }

        /// <summary>
        /// Unlike most flags here it has no description, but it follows the same store-then-notify
        /// pattern.
        /// </summary>
        private Visibility _BtnNOSortVisibility;
        public Visibility BtnNOSortVisibility
        {
            get
            {
                return _BtnNOSortVisibility;
            }
            set
            {
                _BtnNOSortVisibility = value;
                this.OnPropertyChanged("BtnNOSortVisibility");
            }
        }

        private Visibility _BtnCancelSbVisibility;
        /// <summary>
        /// 报关单作废按键
        /// </summary>
        public Visibility BtnCancelSbVisibility
        {
            get
            {
                return _BtnCancelSbVisibility;
            }
            set
            {
                _BtnCancelSbVisibility = value;
                this.OnPropertyChanged("BtnCancelSbVisibility");
            }
        }

        private Visibility _BtnGhqyExporteVisibility;
        /// <summary>
        /// 签约导出按钮
        /// </summary>
        public Visibility BtnGhqyExporteVisibility
        {
            get
            {
                return _BtnGhqyExporteVisibility;
            }
            set
            {
                _BtnGhqyExporteVisibility = value;
                this.OnPropertyChanged("BtnGhqyExporteVisibility");
            }
        }

        /// <summary>
        /// The getter ignores this stored value on entry and refills it from the option on every
        /// read.
        /// </summary>
        private bool _isDetailGhqyExport;
        public bool IsDetailGhqyExport
        {
            get
            {
                // Reset first so a failed parse leaves false; bool.TryParse also writes false on
                // failure.
                _isDetailGhqyExport = false;
                // bool.TryParse accepts "true" or "false" in any letter case with surrounding
                // white space, so an option value of " True " yields true, while "1", "yes", an
                // empty string or a missing value yields false.
                bool.TryParse(new OptionXmlCommon().GetValueByEntityID(cnWebMessages.OptionIsDetailGhqyExport), out _isDetailGhqyExport);
                return _isDetailGhqyExport;
            }
            set
            {
                _isDetailGhqyExport = value;
                this.OnPropertyChanged("IsDetailGhqyExport");
            }
        }

        /// <summary>
        /// Shares its description with InvoiceVisibily but is a separate flag, so the two can be
        /// shown or hidden independently.
        /// </summary>
        private Visibility _InvoiceServerVisibility;
        /// <summary>
        /// 发票详细单
        /// </summary>
        public Visibility InvoiceServerVisibility
        {
            get
            {
                return _InvoiceServerVisibility;
            }
            set
            {
                _InvoiceServerVisibility = value;
                OnPropertyChanged("InvoiceServerVisibility");
            }
        }

        /// <summary>
        /// Separate from MatchingDocumentVisibily; setting one leaves the other unchanged.
        /// </summary>
        private Visibility _MatchingServerVisibility;
        /// <summary>
        /// 购销匹配明细单
        /// </summary>
        public Visibility MatchingServerVisibility
        {
            get
            {
                return _MatchingServerVisibility;
            }
            set
            {
                _MatchingServerVisibility = value;
                OnPropertyChanged("MatchingServerVisibility");
            }
        }

        private Visibility _CustomsServerVisibility;
        /// <summary>
        /// 海关报关单
        /// </summary>
        public Visibility CustomsServerVisibility
        {
            get
            {
                return _CustomsServerVisibility;
            }
            set
            {
                _CustomsServerVisibility = value;
                OnPropertyChanged("CustomsServerVisibility");
            }
        }

        /// <summary>
        /// Follows the same pattern as the other flags: the setter stores the value and then
        /// notifies under the exact name KJRKVisibility.
        /// </summary>
        private Visibility _KJRKVisibility;
        public Visibility KJRKVisibility
        {
            get
            {
                return _KJRKVisibility;
            }
            set
            {
                _KJRKVisibility = value;
                OnPropertyChanged("KJRKVisibility");
            }
        }
        #endregion

        
    }
}
