/*
 * Runs an insert or modify dialog for one batch document invoice record, held in DataEntity and
 * written back through InvoiceDataLogic. Initial loads or creates the record, builds the commodity
 * code pick list (preBotCol) from codes valid on the invoice date, and fills the code box without
 * opening the drop-down. Text boxes report lost focus or key presses through LostFocusCommond:
 * each field is first checked against CheckCondition, and if it passes, CheckOneByOne derives
 * dependent values such as the date, tax, remaining amounts and the sequence number. Save and
 * SaveAndContinue run CheckAll, which fills two lists. Red entries block saving, while black
 * entries lock the inputs until ConfirmSave saves anyway or CancelTwoCommand returns to editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.ViewModel;
using EvmeBex;
using SeldaLix;
using ElraDor.WPFWindow;
using ElraDor.ResourceDic.Windows;
using ElraDor.Helper;
using ElraDor.ResourceDic.TextBoxs;
using Entities.InvoiceEntities;
using Entities;
using ElraDor.Interactivity;


namespace LannoRel.ViewModel
{
    /// <summary>
    /// 包号维护修改窗体
    /// </summary>
    public class BatchDocumentInsUpdVM : AddUpdBaseVM, INotifyPropertyChanged
    {
        //初始化中的标志（此时包号变更不进行滴漏处理）
        private bool _isInitializing;
        //从滴漏中选择项目中的标志
        private bool _isSelecting;
        //数据库中的实体
        private Entities.CommodityCode _ccSelect = new Entities.CommodityCode();
        //最上层包号数据变更前集合
        private List<Entities.CommodityCode> preBotCol;
        //滴漏的打开关闭
        private bool _bottomListOpen = false;
        //滴漏的集合
        private System.Collections.ObjectModel.ObservableCollection<Entities.CommodityCode> _bottomCollection = new System.Collections.ObjectModel.ObservableCollection<Entities.CommodityCode>();
        //滴漏的实体
        private Entities.CommodityCode _bottomCollectionSelectedItem;
        //包号下拉框当前的值
        private string _cmcodeName = "";
        //上提示框
        private System.Collections.ObjectModel.ObservableCollection<string> _redCollect = new System.Collections.ObjectModel.ObservableCollection<string>();
        //button1的显示
        private System.Windows.Visibility _button1Visivlity;
        //button2的显示
        private System.Windows.Visibility _button2Visivlity = System.Windows.Visibility.Hidden;
        //下提示框
        private System.Collections.ObjectModel.ObservableCollection<string> _blackCollect = new System.Collections.ObjectModel.ObservableCollection<string>();
        //是否继续下一条的标志
        private bool _isNext;
        //是否已从同一项号的前一条数据带出（金额、税额、数量、税率不可输入）
        private bool _isLocked;
        //是否新增标致
        private bool _isInsert = true;
        //当前窗口
        private System.Windows.Window _thisWin;
        //textbox是否可用
        private TextBoxEnable _thisEnable;
        //textbox是否报错
        private TexBoxIsError _thisIsErro = new TexBoxIsError();
        //表名
        private string _tableName = BatchDocumentsInvoice.E_batch_documen_invoice.TABLE_NAME;
        //实体
        private Entities.InvoiceEntities.BatchDocumentsInvoice _dataEntity;
        //私有范形属性
        private PropertyInfo[] _properties = typeof(Entities.InvoiceEntities.BatchDocumentsInvoice).GetProperties();
        //计数器
        int count = 0;
        //是否可以进行下一个包 窗体控制按钮
        private System.Windows.Visibility _btnContinuteShow;
        //数据层
        private InvoiceDataLogic _dataLogic = new InvoiceDataLogic();
        //业务层
        private readonly InvoiceBizLogic _bizlocic = new InvoiceBizLogic();
        //验证层
        BatchModifying _batchModifying = new BatchModifying();

        //验证时用的集合
        private Dictionary<string, object> installInof = new Dictionary<string, object>();

        //获取全局数据库字段上的设置
        Dictionary<string, Dictionary<string, string>> CheckCondition;
        //对应的专用发票信息
        DataTable EntityPropertysTable;
        //获取包号信息
        DataTable BatchArry;
        //商品编号对应的商品信息
        DataTable ChangeWith;

        //公共值，页面是否已经发生过修改
        private WinModificationState _winState;
        //修改标记的显示
        private Visibility _modifyVisibility;
        //新增标记的显示
        private Visibility _addVisibility = Visibility.Collapsed;
        //输入项目集合
        private System.Collections.ObjectModel.ObservableCollection<TitleTextBox> _itemsSource = new System.Collections.ObjectModel.ObservableCollection<TitleTextBox>();

        /// <summary>
        /// 滴漏的是否打开属性
        /// </summary>
        public bool IsBottomListOpen
        {
            get
            {
                return _bottomListOpen;
            }
            set
            {
                _bottomListOpen = value;
                // Every setter here raises PropertyChanged with its own property name, so the
                // bound popup opens or closes as soon as the flag changes.
                RaisePropertyChanged("IsBottomListOpen");
            }
        }

        /// <summary>
        /// 滴漏内容属性
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Entities.CommodityCode> BottomCollection
        {
            get
            {
                return _bottomCollection;
            }
            set
            {
                _bottomCollection = value;
                // Replacing the whole collection, not editing it in place, is what SetTextBoxValue
                // relies on to refresh the drop-down list.
                RaisePropertyChanged("BottomCollection");
            }
        }
        /// <summary>
        /// 滴漏滴的值属性
        /// </summary>
        public Entities.CommodityCode BottomCollectionSelectedItem
        {
            get
            {
                return _bottomCollectionSelectedItem;
            }
            set
            {
                _bottomCollectionSelectedItem = value;
                // Set by the binding when the user highlights an entry; BottomListSelect reads it
                // and does nothing while it is null.
                RaisePropertyChanged("BottomCollectionSelectedItem");
            }
        }

        /// <summary>
        /// 包号名属性
        /// </summary>
        public string tb_ChangeToText
        {
            get
            {
                return _cmcodeName;
            }
            set
            {
                _cmcodeName = value;
                // The typed code is written straight through to the entity, so DataEntity must
                // already be assigned before this setter runs; Initial assigns it before it sets
                // this property.
                DataEntity.cmcode = value;
                //初始化中或从滴漏中选择时不进行滴漏处理
                if (!_isInitializing && !_isSelecting)
                {
                    //滴漏的设置
                    if (value.Length >= 4)
                    {
                        // The list filters only once at least four characters are typed: "123"
                        // closes it, while "1234" opens it showing every valid code that contains
                        // "1234".
                        SetTextBoxValue();
                    }
                    else
                    {
                        IsBottomListOpen = false;
                    }
                    //商品编号变更时清空品名和单位
                    DataEntity.cmname = string.Empty;
                    // Any typed change makes the name, unit and earlier drop-down pick stale, so
                    // they stay blank until CheckOneByOne looks the code up again or
                    // BottomListSelect refills them.
                    DataEntity.cmunit = string.Empty;
                    _ccSelect = null;
                }
                // The property is raised even during initialisation or selection, so the box shows
                // the value set in code.
                RaisePropertyChanged("tb_ChangeToText");
            }
        }
        /// <summary>
        /// 上提示框属性
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> RedList
        {
            get
            {
                return _redCollect;
            }
            set
            {
                _redCollect = value;
                // CheckAll clears this list at the start of every check, and Save treats any entry
                // in it as a blocking error.
                RaisePropertyChanged("RedList");
            }
        }
        /// <summary>
        /// button1 是否显示属性
        /// </summary>
        public System.Windows.Visibility ButtonOneVisibility
        {
            get
            {
                return _button1Visivlity;
            }
            set
            {
                _button1Visivlity = value;
                // Save and SaveAndContinue collapse this button when only black warnings are
                // found; ConfirmSave and CancelConfirm make it visible again.
                RaisePropertyChanged("ButtonOneVisibility");
            }
        }
        /// <summary>
        /// button2 是否显示属性
        /// </summary>
        public System.Windows.Visibility ButtonTwoVisibility
        {
            get
            {
                return _button2Visivlity;
            }
            set
            {
                _button2Visivlity = value;
                // Starts hidden and is shown only when a check finds black warnings but no red
                // errors, offering the confirm or cancel pair.
                RaisePropertyChanged("ButtonTwoVisibility");
            }
        }
        /// <summary>
        /// 下提示框属性
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> BlackList
        {
            get
            {
                return _blackCollect;
            }
            set
            {
                _blackCollect = value;
                // Black entries are warnings: they stop a direct save but can be overridden
                // through ConfirmSave.
                RaisePropertyChanged("BlackList");
            }
        }
        /// <summary>
        /// 新增时用于判断是否是新增的属性
        /// </summary>
        public bool IsInsert
        {
            get
            {
                return _isInsert;
            }
            set
            {
                // Initial sets this, and Save, SaveAndContinue and ConfirmSave pass it to SaveData
                // to choose between insert and update.
                _isInsert = value;
            }
        }
        /// <summary>
        /// 当前窗口
        /// </summary>
        public Window ThisWin
        {
            get
            {
                return _thisWin;
            }
            set
            {
                // Must be set by the owning window before any save or close command, because
                // SaveData and CloseWindow write its DialogResult.
                _thisWin = value;
            }
        }
        /// <summary>
        /// 当前窗体的Textbox是否能输入的属性
        /// </summary>
        public TextBoxEnable ThisEnable
        {
            get
            {
                return _thisEnable;
            }
            set
            {
                _thisEnable = value;
                // A new instance is assigned in Initial and CancelConfirm. Individual flags are
                // also changed in place by CheckOneByOne and by reflection in Save and
                // SaveAndContinue.
                RaisePropertyChanged("ThisEnable");
            }
        }
        /// <summary>
        /// 当前窗体验证结果属性
        /// </summary>
        public TexBoxIsError ThisIsErro
        {
            get
            {
                return _thisIsErro;
            }
            set
            {
                _thisIsErro = value;
                // CheckAll replaces this with a fresh instance so flags from an earlier check are
                // cleared; the CheckChange overload that shows messages and CheckAll set
                // individual flags on it.
                RaisePropertyChanged("ThisIsErro");
            }
        }
        /// <summary>
        /// 当前窗体实体属性
        /// </summary>
        public Entities.InvoiceEntities.BatchDocumentsInvoice DataEntity
        {
            get
            {
                return _dataEntity;
            }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("TariffRedEntity");
            }
        }
        /// <summary>
        /// 是否可以新增下一个包的按钮 隐藏
        /// </summary>
        public System.Windows.Visibility VisbilityBtnContinu
        {
            get
            {
                return _btnContinuteShow;
            }
            set
            {
                _btnContinuteShow = value;
                // Collapsed by Initial when modifying, so a modified record cannot lead on to a
                // new one.
                RaisePropertyChanged("VisbilityBtnContinu");
            }
        }
        /// <summary>
        /// 当前窗体的目的是新增修改还是新增的多窗体标志
        /// </summary>
        public WinModificationState WinState
        {
            get { return _winState; }
            set
            {
                _winState = value;
                // Only Insert and Modify change the two markers; any other state keeps their
                // previous visibilities.
                switch (value)
                {
                    case WinModificationState.Insert:
                        ModifyVisibility = Visibility.Visible;
                        AddVisibility = Visibility.Collapsed;
                        break;
                    case WinModificationState.Modify:
                        ModifyVisibility = Visibility.Collapsed;
                        AddVisibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 公共修改界面修改标记
        /// </summary>
        public Visibility ModifyVisibility { get { return _modifyVisibility; } set { _modifyVisibility = value; RaisePropertyChanged("ModifyVisibility"); } }
        /// <summary>
        /// 公共修改界面修改标记
        /// </summary>
        public Visibility AddVisibility { get { return _addVisibility; } set { _addVisibility = value; RaisePropertyChanged("AddVisibility"); } }
        /// <summary>
        /// 输入项目集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TitleTextBox> ItemsSource { get { return _itemsSource; } set { _itemsSource = value; RaisePropertyChanged("ItemsSource"); } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public BatchDocumentInsUpdVM() : base()
        {
            //继续下一条时保留的项目
            continueFields = new string[] { Entities.InvoiceEntities.CommonInvoice.E_cm_invt_all.cmcode, Entities.InvoiceEntities.CommonInvoice.E_cm_invt_all.hscode, BatchDocumentsInvoice.E_batch_documen_invoice.sz, Entities.InvoiceEntities.CommonInvoice.E_cm_invt_all.gds_spec, Entities.InvoiceEntities.CommonInvoice.E_cm_invt_all.cmunit, Entities.InvoiceEntities.CommonInvoice.E_cm_invt_all.destination, Entities.InvoiceEntities.CommonInvoice.E_cm_invt_all.amt, BatchDocumentsInvoice.E_batch_documen_invoice.zyfp_no, BatchDocumentsInvoice.E_batch_documen_invoice.kpdate };
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isInsert">是否是新增</param>
        /// <param name="keyId">修改操作时的主键值</param>
        public void Initial(bool isInsert, string keyId)
        {
            //初始化中
            _isInitializing = true;
            //此窗体是否是新增窗口
            IsInsert = isInsert;
            // For an insert this is empty; CheckOneByOne uses an empty key to tell inserts apart
            // when it works out item-number locking.
            this.KeyValue = keyId;
            //实例DataGrid中选择行实体对应的视图模型中的数据项
            this.EntityName = BatchDocumentsInvoice.E_batch_documen_invoice.TABLE_NAME;
            //是否在DataGrid中显示
            this.IsDataGridVisibility = false;
            //修改的情况不能继续下一条
            if (!isInsert)
            {
                // For inserts the visibility is left as it already is.
                VisbilityBtnContinu = Visibility.Collapsed;
            }
            //获取此窗体必要的设置信息
            var entityProperty = _bizlocic.GetEntityProperty(BatchDocumentsInvoice.E_batch_documen_invoice.TABLE_NAME);
            // CheckCondition maps each field name to its settings; this class reads the "TYPEINFO"
            // and "SHOWNAME" entries, and CheckAll and SaveData only process properties whose
            // TYPEINFO is nvarchar.
            CheckCondition = _bizlocic.GetEntityColums(entityProperty, BatchDocumentsInvoice.E_batch_documen_invoice.TABLE_NAME, true);
            // A fresh enable object drops any locks left over from a previous record.
            ThisEnable = new TextBoxEnable();

            //数据新增的情况下
            if (IsInsert)
            {
                //当前数据源为空且存在上一条数据的情况，以上一条数据为基础
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Looks up the previously saved record by LastKeyValue so the first entry of
                    // this dialog can start from it.
                    IList<Entities.InvoiceEntities.BatchDocumentsInvoice> lastList = _dataLogic.Query<Entities.InvoiceEntities.BatchDocumentsInvoice>(
                        new Tuple<string, QueryCondition, object>[] { new Tuple<string, QueryCondition, object>("jhfpd_ID", QueryCondition.Equal, LastKeyValue) },
                        _tableName);
                    if (lastList != null && lastList.Count > 0)
                    {
                        DataEntity = lastList[0];
                    }
                }
                // When SaveData calls this again to continue, DataEntity still holds the record
                // just saved, so the else branch keeps only continueFields and clears the rest.
                // The new-entity branch runs only when nothing could be found.
                if (DataEntity == null)
                {
                    //新增数据
                    DataEntity = new Entities.InvoiceEntities.BatchDocumentsInvoice();
                    // A new record defaults to sz "1", which CalculateTaxByAmount treats as a
                    // percentage rate on the amount.
                    DataEntity.sz = "1";
                    //开票日期设置
                    DataEntity.kpdate = DateTime.Now.Date;
                }
                else
                {
                    //保留继续输入的项目，其他项目清空
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }
                //新的主键
                DataEntity.jhfpd_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // For modify, the record is reloaded by KeyValue, and the linked invoice is
                // fetched so that CheckAll does not warn that it is missing.
                IList<Entities.InvoiceEntities.BatchDocumentsInvoice> list = _dataLogic.Query<Entities.InvoiceEntities.BatchDocumentsInvoice>(
                    new Tuple<string, QueryCondition, object>[] { new Tuple<string, QueryCondition, object>("jhfpd_ID", QueryCondition.Equal, this.KeyValue) },
                    _tableName);
                if (list != null && list.Count > 0)
                {
                    DataEntity = list[0];
                    //对应的专用发票信息获取
                    EntityPropertysTable = (DataTable)_dataLogic.Query(CommonInvoice.E_cm_invt_all_comm.TABLE_NAME,
                        new Tuple<string, QueryCondition, object>[] { new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.zyfp_no, QueryCondition.Equal, DataEntity.zyfp_no) });
                }
            }
            //滴漏数据初始化
            GetCmcodeByDatabase();
            // Assigned while _isInitializing is still true, so the setter neither opens the list
            // nor clears the loaded name and unit.
            tb_ChangeToText = DataEntity.cmcode;
            // Cleared only after the code box is filled; from here on, typing in the code box
            // filters and clears again.
            _isInitializing = false;
        }
        /// <summary>
        /// 按输入的商品编号设置滴漏
        /// </summary>
        private void SetTextBoxValue()
        {
            // Filters by case-sensitive substring, not prefix; for example, "1234" matches a code
            // such as "991234". preBotCol must already have been built by GetCmcodeByDatabase.
            BottomCollection = new System.Collections.ObjectModel.ObservableCollection<Entities.CommodityCode>(
                    from b in preBotCol
                    where b.cmcode.Contains(tb_ChangeToText)
                    select b);
            IsBottomListOpen = true;
        }
        /// <summary>
        /// 实时验证方法
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        bool CheckChange(System.Windows.Controls.TextBox b)
        {
            // The control's Name is used as the field key, so each text box must be named exactly
            // after its column in CheckCondition.
            return CheckChange(b.Name, b.Text);
        }
        /// <summary>
        /// 实时验证方法
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool CheckChange(string Name, string value)
        {
            string Msg = null;
            // Only the pass or fail result is used; the message is discarded, and the table name
            // is passed as the final argument.
            return _batchModifying.CheckInputData(CheckCondition, Name, value, out Msg, false, _tableName);
        }
        /// <summary>
        /// 实时验证方法（整体规则）
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        bool CheckChange(string Name, string value, string MSG)
        {
            // This overload adds the field's SHOWNAME with the message to RedList and flags the
            // error box; CheckAll passes the table name as MSG.
            string Msg = null;
            //设置提示框的文字
            if (!_batchModifying.CheckInputData(CheckCondition, Name, value, out Msg, false, MSG))
            {
                RedList.Add(string.Format("{0}{1}", CheckCondition[Name]["SHOWNAME"], Msg));
                // The error flag is found by reflection using the field name, so TexBoxIsError
                // needs a bool property with the same name for every field checked here.
                ThisIsErro.GetType().GetProperty(Name).SetValue(ThisIsErro, true, null);
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// 从数据库中获取CommodityCode类型的数据
        /// </summary>
        private void GetCmcodeByDatabase()
        {
            // Keeps codes whose inclusive range st_date to end_date covers the invoice date; a
            // code starting the day after kpdate is left out. It is rebuilt in Initial and when
            // the date picker loses focus.
            preBotCol = GlobalSystemParam.CollectionCmcodeInfo.Where(a => a.end_date >= DataEntity.kpdate && a.st_date <= DataEntity.kpdate).ToList();
        }
        /// <summary>
        /// 单个验证方法
        /// </summary>
        /// <param name="b">验证的对象</param>
        private void CheckOneByOne(TextBox b)
        {
            // Exceptions are logged and not rethrown, so a failed lookup can leave some derived
            // fields updated and others not.
            try
            {
                //专用发票号：带出开票日期
                if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.zyfp_no))
                {
                    // The same table that CheckAll checks; if zyfp_no matches no invoice, the
                    // table is empty and a black warning follows on save.
                    EntityPropertysTable = (DataTable)_dataLogic.Query(CommonInvoice.E_cm_invt_all_comm.TABLE_NAME,
                        new Tuple<string, QueryCondition, object>[] { new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.zyfp_no, QueryCondition.Equal, b.Text) });
                    if (EntityPropertysTable != null && EntityPropertysTable.Rows.Count > 0)
                    {
                        DataRow invoiceRow = EntityPropertysTable.Rows[0];
                        // Takes the date from the first matching invoice row only.
                        DataEntity.kpdate = CommonFunctions.ToDateTime(invoiceRow[BatchDocumentsInvoice.E_batch_documen_invoice.kpdate].ToString());
                    }
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.qnt))
                {
                    // Typing a quantity also resets the remaining quantity to the full quantity,
                    // and then tries to recompute tax.
                    DataEntity.qnt_last = CommonFunctions.ToDecimal(b.Text);
                    CalculateTaxByQuantity();
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.amt))
                {
                    DataEntity.amt_last = CommonFunctions.ToDecimal(b.Text);
                    // Same pattern for amount: the remaining amount becomes the whole amount, then
                    // tax is recomputed using sz and sl.
                    CalculateTaxByAmount();
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.se))
                {
                    // Tax typed by hand becomes the remaining tax; no recomputation follows.
                    DataEntity.se_last = CommonFunctions.ToDecimal(b.Text);
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.qnt_sb))
                {
                    // Remaining after this entry: with qnt_last 100 and 30 entered, qnt_next
                    // becomes 70.
                    decimal qntNext = DataEntity.qnt_last - CommonFunctions.ToDecimal(b.Text);
                    //按申报数量计算申报金额和申报税额
                    if (DataEntity.qnt != 0)
                    {
                        // Declared values are pro rata to quantity: qnt 100, amt 1000, qnt_sb 30
                        // gives amt_sb 300.00, and se works the same way. When qnt is zero, both
                        // are left untouched to avoid dividing by zero.
                        DataEntity.amt_sb = CommonFunctions.RoundDecimal(DataEntity.qnt_sb * DataEntity.amt / DataEntity.qnt, 2);
                        DataEntity.se_sb = CommonFunctions.RoundDecimal(DataEntity.qnt_sb * DataEntity.se / DataEntity.qnt, 2);
                    }
                    DataEntity.qnt_next = qntNext;
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.amt_sb))
                {
                    // For example, amt_last 1000 and 300 entered give amt_next 700.
                    DataEntity.amt_next = DataEntity.amt_last - CommonFunctions.ToDecimal(b.Text);
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.se_sb))
                {
                    DataEntity.se_next = DataEntity.se_last - CommonFunctions.ToDecimal(b.Text);
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.cmcode))
                {
                    // Cleared first so a blank code leaves ChangeWith null, which turns off the sz
                    // "2" tax calculations and the per-unit rate check in CheckAll.
                    ChangeWith = null;
                    if (!string.IsNullOrWhiteSpace(b.Text))
                    {
                        ChangeWith = (DataTable)_dataLogic.Query(CommonInvoice.E_cm_invt_all.TABLE_NAME,
                            new Tuple<string, QueryCondition, object>[] { new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.cmcode, QueryCondition.Equal, b.Text) });
                        if (ChangeWith != null && ChangeWith.Rows.Count > 0)
                        {
                            // Name and unit come from the row with the latest st_date. ChangeWith
                            // itself keeps its original row order, and the tax methods read its
                            // first row.
                            ChangeWith.DefaultView.Sort = "st_date desc";
                            DataRow commodityRow = ChangeWith.DefaultView.ToTable().Rows[0];
                            this.DataEntity.cmname = commodityRow[CommonInvoice.E_cm_invt_all.gds_name].ToString();
                            this.DataEntity.cmunit = commodityRow[CommonInvoice.E_cm_invt_all.cmunit].ToString();
                        }
                        else
                        {
                            // An unknown code blanks the name and unit instead of keeping old
                            // ones.
                            DataEntity.cmname = string.Empty;
                            DataEntity.cmunit = string.Empty;
                        }
                    }
                }
                else if (b.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.item_no))
                {
                    //同一发票同一项号的已有数据
                    DataTable sameItems = (DataTable)_dataLogic.Query(_tableName, new Tuple<string, QueryCondition, object>[] {
                        new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.zyfp_no, QueryCondition.Equal, DataEntity.zyfp_no),
                        new Tuple<string, QueryCondition, object>(BatchDocumentsInvoice.E_batch_documen_invoice.item_no, QueryCondition.Equal, DataEntity.item_no) });
                    //新增且已有数据的情况，以最后一条的结余作为本条的上期数
                    if (string.IsNullOrWhiteSpace(this.KeyValue) && sameItems.Rows.Count > 0)
                    {
                        // For a new entry on an item that already has rows, the base figures come
                        // from the last row and amount, tax, quantity and rate are locked;
                        // CancelConfirm restores this lock state.
                        _isLocked = true;
                        ThisEnable.amt = false;
                        ThisEnable.se = false;
                        ThisEnable.qnt = false;
                        ThisEnable.sl = false;
                        DataView sameView = sameItems.AsDataView();
                        // fp_flag values are stored padded to four digits, so sorting them as text
                        // puts the highest sequence last.
                        sameView.Sort = BatchDocumentsInvoice.E_batch_documen_invoice.fp_flag;
                        DataRow lastRow = sameView.ToTable().AsEnumerable().Last();
                        // The next sequence follows the highest one: "0003" becomes "0004".
                        DataEntity.fp_flag = (CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.fp_flag].ToString()) + 1).ToString().PadLeft(4, '0');
                        DataEntity.sl = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.sl].ToString());
                        DataEntity.qnt = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.qnt].ToString());
                        DataEntity.amt = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.amt].ToString());
                        DataEntity.se = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.se].ToString());
                        // The previous row's remaining figures become this row's starting figures,
                        // carrying the balance forward across entries for the same invoice and
                        // item.
                        DataEntity.qnt_last = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.qnt_next].ToString());
                        DataEntity.amt_last = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.amt_next].ToString());
                        DataEntity.se_last = CommonFunctions.ToDecimal(lastRow[BatchDocumentsInvoice.E_batch_documen_invoice.se_next].ToString());
                    }
                    else
                    {
                        // The first entry for an item, or any modify, starts at sequence "0001"
                        // with all base fields editable.
                        DataEntity.fp_flag = "0001";
                        _isLocked = false;
                        ThisEnable.amt = true;
                        ThisEnable.se = true;
                        ThisEnable.qnt = true;
                        ThisEnable.sl = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the dialog stays open as it is.
                CommonFunctions.WriteExceptionLog(ex, "验证窗体完成");
            }
        }
        /// <summary>
        /// 按金额计算税额
        /// </summary>
        private void CalculateTaxByAmount()
        {
            //从价的情况
            if (DataEntity.sz.Equals("1"))
            {
                // Percentage rate: amt 1000 and sl 13 give se 130.00. The return skips the sz "2"
                // branch.
                DataEntity.se = CommonFunctions.RoundDecimal(DataEntity.amt * DataEntity.sl / new decimal(100), 2);
                return;
            }
            //从量的情况，税率与商品的按金额税率一致时
            if (DataEntity.sz.Equals("2") && ChangeWith != null && ChangeWith.Rows.Count > 0
                && CommonFunctions.ToDecimal(ChangeWith.Rows[0]["amt_sl"].ToString()) == DataEntity.sl)
            {
                // Per-unit mode uses the amount only when sl equals the commodity's amt_sl.
                // Otherwise se keeps its current value.
                DataEntity.se = CommonFunctions.RoundDecimal(DataEntity.amt * DataEntity.sl, 2);
            }
        }
        /// <summary>
        /// 按数量计算税额
        /// </summary>
        private void CalculateTaxByQuantity()
        {
            //从量的情况，税率与商品的按数量税率一致时
            if (DataEntity.sz.Equals("2") && ChangeWith != null && ChangeWith.Rows.Count > 0
                && CommonFunctions.ToDecimal(ChangeWith.Rows[0]["qnt_sl"].ToString()) == DataEntity.sl)
            {
                // Per-unit by quantity when sl equals the commodity's qnt_sl: qnt 50 and sl 2.5
                // give se 125.00.
                DataEntity.se = CommonFunctions.RoundDecimal(DataEntity.qnt * DataEntity.sl, 2);
            }
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="isInsert">是否是新增</param>
        /// <param name="isNext">是否继续下一条</param>
        private void SaveData(bool isInsert, bool isNext)
        {
            try
            {
                // Key column used both as the insert value and as the update match column.
                string Id = "jhfpd_ID";
                System.Collections.Generic.Dictionary<string, object> spPs = new Dictionary<string, object>();
                // Builds the column-to-value map by reflection over every entity property, so it
                // assumes property names equal column names.
                foreach (System.Reflection.PropertyInfo item in _properties)
                {
                    //空的文字项目设置为空文字
                    if (item.GetValue(DataEntity, null) == null && item.PropertyType.Equals(typeof(string)))
                    {
                        // Null strings become empty before they are read, so the ToString call
                        // below does not fail on them.
                        item.SetValue(DataEntity, string.Empty, null);
                    }
                    //在全局设置中存在的项目进行取值操作
                    if (CheckCondition.ContainsKey(item.Name) && CheckCondition[item.Name]["TYPEINFO"].ToLower().Equals("nvarchar"))
                    {
                        //日期类型
                        if (item.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.kpdate))
                        {
                            // The date goes in as text in yyyy-MM-dd form; this cast expects
                            // kpdate to hold a DateTime.
                            spPs.Add(item.Name, ((DateTime)item.GetValue(DataEntity, null)).ToString("yyyy-MM-dd"));
                        }
                        else
                        {
                            //其他参数向表中的添加
                            spPs.Add(item.Name, item.GetValue(DataEntity, null).ToString().Trim());
                        }
                    }
                }
                if (isInsert)
                {
                    // The new GUID created in Initial becomes the stored key.
                    spPs.Add(Id, DataEntity.jhfpd_ID);
                    _dataLogic.Insert(_tableName, spPs);
                }
                else
                {
                    //进行实体的修改
                    spPs.Add(Id, this.KeyValue);
                    // Updates the row whose key equals KeyValue, so the original key is kept.
                    _dataLogic.Update(spPs, _tableName, Id);
                }
                // Counts successful saves; CloseWindow reads it to pick the dialog result.
                count++;
                // Pushes the saved entity into the list view model through its static instance;
                // the list must already be open.
                BatchDocumentsViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);

                //继续
                if (isNext)
                {
                    // Remembering this key and re-running Initial starts a new record that keeps
                    // continueFields and gets a fresh GUID.
                    LastKeyValue = DataEntity.jhfpd_ID;
                    Initial(true, string.Empty);
                }
                else
                {
                    // Setting DialogResult closes the modal window.
                    ThisWin.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                // On failure nothing is refreshed and the window stays open for another try.
                CommonFunctions.WriteExceptionLog(ex, "保存数据");
            }
        }
        /// <summary>
        /// 业务验证
        /// </summary>
        private bool CheckAll()
        {
            RedList.Clear();
            BlackList.Clear();
            // A fresh error object clears every highlight from the previous check.
            ThisIsErro = new TexBoxIsError();

            // Holds the sz value once that property has been visited; the zero-rate rule for sl
            // only applies if sz appears earlier in _properties.
            string b = string.Empty;
            foreach (PropertyInfo item in _properties)
            {
                //在全局设置中存在的项目
                if (!CheckCondition.ContainsKey(item.Name) || !CheckCondition[item.Name]["TYPEINFO"].ToLower().Equals("nvarchar"))
                {
                    // Only fields configured with TYPEINFO nvarchar are checked; all others are
                    // skipped.
                    continue;
                }
                if (item.GetValue(DataEntity, null) == null)
                {
                    // A null value of a non-string type is skipped, while a null string is checked
                    // as empty text.
                    if (!item.PropertyType.Equals(typeof(string)))
                    {
                        continue;
                    }
                    item.SetValue(DataEntity, string.Empty, null);
                }
                //征收方式
                if (item.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.sz))
                {
                    b = item.GetValue(DataEntity, null).ToString().Trim();
                }
                if (item.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.kpdate))
                {
                    // The date is checked as yyyy-MM-dd text, the same form SaveData stores.
                    CheckChange(item.Name, ((DateTime)item.GetValue(DataEntity, null)).ToString("yyyy-MM-dd"), _tableName);
                }
                else if (item.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.sl) && b == "2")
                {
                    //从量的情况税率不能为零
                    if (item.GetValue(DataEntity, null).ToString().Trim() == "0")
                    {
                        // In per-unit mode a rate whose text is exactly "0" is reported directly;
                        // otherwise sl gets no field check in that mode.
                        RedList.Add(string.Format("{0}{1}", CheckCondition[BatchDocumentsInvoice.E_batch_documen_invoice.sl]["SHOWNAME"], "不能为零"));
                        typeof(TexBoxIsError).GetProperty(BatchDocumentsInvoice.E_batch_documen_invoice.sl).SetValue(ThisIsErro, true, null);
                    }
                }
                else
                {
                    // Every other field goes through the general rule check, which adds its own
                    // red message and flag.
                    CheckChange(item.Name, item.GetValue(DataEntity, null).ToString().Trim(), _tableName);
                }
            }

            //对应的专用发票不存在
            if (EntityPropertysTable == null || EntityPropertysTable.Rows.Count == 0)
            {
                // A missing linked invoice is a warning, not an error, so the user can confirm the
                // save anyway.
                BlackList.Add("未找到对应的专用发票");
            }
            //按数量计算的申报金额和申报税额
            if (DataEntity.qnt != 0)
            {
                // Recomputes the pro rata figures as CheckOneByOne does, to catch declared values
                // edited by hand after the quantity was entered.
                decimal amtSb = CommonFunctions.RoundDecimal(DataEntity.qnt_sb * DataEntity.amt / DataEntity.qnt, 2);
                decimal seSb = CommonFunctions.RoundDecimal(DataEntity.qnt_sb * DataEntity.se / DataEntity.qnt, 2);
                if (DataEntity.amt_sb != amtSb)
                {
                    BlackList.Add("申报金额与按申报数量计算的金额不一致");
                }
                if (DataEntity.se_sb != seSb)
                {
                    BlackList.Add("申报税额与按申报数量计算的税额不一致");
                }
            }
            //项号不为零
            int itemNo = 0;
            // Item number "00" parses to 0 and is rejected; text that does not parse is left to
            // the field rule check.
            if (int.TryParse(DataEntity.item_no, out itemNo) && itemNo == 0)
            {
                RedList.Add("项号不能为零");
                ThisIsErro.item_no = true;
            }
            //金额不为零
            if (DataEntity.amt == 0)
            {
                // A zero amount is always a blocking error, whatever the mode.
                RedList.Add("金额不能为零");
                ThisIsErro.amt = true;
            }
            //申报金额不能大于剩余金额
            if (DataEntity.amt_last < DataEntity.amt_sb)
            {
                // Declared amount must fit within the remaining amount: amt_last 700 with amt_sb
                // 800 is rejected.
                RedList.Add("申报金额不能大于剩余金额");
                ThisIsErro.amt_sb = true;
            }
            //申报数量不能大于剩余数量
            if (DataEntity.qnt_last < DataEntity.qnt_sb)
            {
                RedList.Add("申报数量不能大于剩余数量");
                ThisIsErro.qnt_sb = true;
            }
            //申报税额不能大于剩余税额
            if (DataEntity.se_last < DataEntity.se_sb)
            {
                RedList.Add("申报税额不能大于剩余税额");
                ThisIsErro.se_sb = true;
            }
            //征收方式
            if (!DataEntity.sz.Equals("2") && !DataEntity.sz.Equals("1"))
            {
                // Only "1" and "2" are accepted for sz.
                RedList.Add("征收方式不正确");
                ThisIsErro.sz = true;
            }
            //从量的情况商品的税率
            if (DataEntity.sz.Equals("2") && !string.IsNullOrWhiteSpace(DataEntity.cmcode))
            {
                if (ChangeWith != null && ChangeWith.Rows.Count > 0
                    && CommonFunctions.ToDecimal(ChangeWith.Rows[0]["qnt_sl"].ToString()) == 0
                    && CommonFunctions.ToDecimal(ChangeWith.Rows[0]["amt_sl"].ToString()) == 0)
                {
                    // The message appears only when the commodity row has both rates at zero; the
                    // sz flag below is set in either case.
                    RedList.Add("该商品未设置从量税率");
                }
                ThisIsErro.sz = true;
            }

            //红色提示框中信息的时候
            if (RedList.Count != 0)
            {
                // Any red entry fails the check, and Save then stops without offering a confirm.
                return false;
            }
            //黑色提示框中信息的时候
            if (BlackList.Count != 0)
            {
                // Black entries alone also fail the check, but Save then offers the confirm path.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand OkCommand
        {
            // Each read makes a new RelayCommand bound to the matching private handler.
            get { return new RelayCommand(new Action(ConfirmSave)); }
        }
        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(new Action(CloseWindow)); }
        }
        /// <summary>
        /// 提示后的取消命令
        /// </summary>
        public ICommand CancelTwoCommand
        {
            // Bound to the cancel button shown next to the confirm button when warnings are found.
            get { return new RelayCommand(new Action(CancelConfirm)); }
        }
        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            get { return new RelayCommand(new Action(Save)); }
        }
        /// <summary>
        /// 保存并继续命令
        /// </summary>
        public ICommand SaveAndContinueCommand
        {
            get { return new RelayCommand(new Action(SaveAndContinue)); }
        }
        /// <summary>
        /// 失去焦点命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            // The parameter carries the sender control and the raw event args, so the same handler
            // serves both focus loss and key presses.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(TextBoxLostFocus)); }
        }
        /// <summary>
        /// 滴漏选择命令
        /// </summary>
        public ICommand IsBottomClickCommand
        {
            // Fires on both mouse selection and key presses in the drop-down list.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(BottomListSelect)); }
        }

        /// <summary>
        /// 确认提示后的保存
        /// </summary>
        private void ConfirmSave()
        {
            // Saves without checking again, using the continue flag left by the last Save or
            // SaveAndContinue, so one of those must run first.
            SaveData(IsInsert, _isNext);
            // Restores the normal button, which Save hid when it showed the warnings.
            ButtonOneVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 退出事件
        /// </summary>
        private void CloseWindow()
        {
            // Once at least one record has been saved this way, the window closes with a false
            // result; otherwise it closes with true.
            if (count > 0)
            {
                ThisWin.DialogResult = false;
            }
            else
            {
                ThisWin.DialogResult = true;
            }
        }

        /// <summary>
        /// 提示后取消，返回输入状态
        /// </summary>
        private void CancelConfirm()
        {
            // Hides the message area and returns to editing after warnings, without saving.
            this.IsDataGridVisibility = false;
            ButtonOneVisibility = Visibility.Visible;
            ThisEnable = new TextBoxEnable();
            // Fields locked by an earlier item-number match stay locked; all other fields become
            // editable again through the fresh enable object.
            ThisEnable.amt = !_isLocked;
            ThisEnable.se = !_isLocked;
            ThisEnable.qnt = !_isLocked;
            ThisEnable.sl = !_isLocked;
        }

        /// <summary>
        /// 包号维护修改窗体上的保存按钮事件
        /// </summary>
        private void Save()
        {
            // Records that ConfirmSave should close the window afterward instead of starting a new
            // record.
            _isNext = false;
            //对数据进行检查，将数据有问题的提取出来，显示在提示信息框上
            if (CheckAll())
            {
                SaveData(IsInsert, _isNext);
                return;
            }
            if (RedList.Count != 0)
            {
                // Errors are only displayed; the inputs stay editable so the user can correct
                // them.
                this.IsDataGridVisibility = true;
                return;
            }
            //黑色提示框中有项目的情况
            if (BlackList.Count != 0)
            {
                // With only warnings, every input is disabled by reflection so the data cannot
                // change between the warning and the confirm.
                System.Reflection.PropertyInfo[] propertys = typeof(TextBoxEnable).GetProperties();
                for (int index = 0; index < propertys.Length; index++)
                {
                    propertys[index].SetValue(ThisEnable, false, null);
                }
                this.IsDataGridVisibility = true;
                //上提示框的显示情况进行设置
                ButtonOneVisibility = Visibility.Collapsed;
                // Swaps the normal button for the confirm and cancel pair.
                ButtonTwoVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 保存并继续处理
        /// </summary>
        private void SaveAndContinue()
        {
            // Same flow as Save, but a successful or confirmed save then calls Initial for a new
            // record.
            _isNext = true;
            //对数据进行检查，将数据有问题的提取出来，显示在提示信息框上
            if (CheckAll())
            {
                SaveData(IsInsert, _isNext);
                return;
            }
            if (RedList.Count != 0)
            {
                this.IsDataGridVisibility = true;
                return;
            }
            //黑色提示框中有项目的情况
            if (BlackList.Count != 0)
            {
                System.Reflection.PropertyInfo[] propertys = typeof(TextBoxEnable).GetProperties();
                for (int index = 0; index < propertys.Length; index++)
                {
                    propertys[index].SetValue(ThisEnable, false, null);
                }
                this.IsDataGridVisibility = true;
                //上提示框的显示情况进行设置
                ButtonOneVisibility = Visibility.Collapsed;
                // ConfirmSave and CancelTwoCommand are the two ways out of this state.
                ButtonTwoVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// texbox失去焦点事件
        /// </summary>
        /// <param name="b">事件参数</param>
        private void TextBoxLostFocus(ExCommandParameter b)
        {
            // Only text boxes and date pickers are handled; other senders are ignored.
            if (b.Sender is TextBox)
            {
                TextBox c = (TextBox)b.Sender;
                if (b.EventArgs is KeyEventArgs)
                {
                    KeyEventArgs e = b.EventArgs as KeyEventArgs;
                    //商品编号中敲回车以外的键时不处理
                    if (e.Key != Key.Return && c.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.cmcode))
                    {
                        // In the code box, ordinary typing is ignored; only Return triggers the
                        // lookup, which prevents a database query on every key press.
                        return;
                    }
                }
                else if (c.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.cmcode) && IsBottomListOpen)
                {
                    //滴漏打开中的情况不处理
                    return;
                }
                // Any handled event closes the drop-down list before the value is processed.
                IsBottomListOpen = false;
                //发票序号补零
                if (c.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.fp_flag) && !string.IsNullOrWhiteSpace(c.Text))
                {
                    // Sequence numbers are padded to four digits: "7" becomes "0007". This keeps
                    // the text sort in CheckOneByOne in numeric order.
                    DataEntity.fp_flag = c.Text.PadLeft(4, '0');
                }
                //项号补零
                else if (c.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.item_no) && !string.IsNullOrWhiteSpace(c.Text))
                {
                    // Item numbers are padded to two digits: "3" becomes "03"; longer text is left
                    // as it is.
                    DataEntity.item_no = c.Text.PadLeft(2, '0');
                }
                //验证通过时带出相关数据
                if (CheckChange(c))
                {
                    // Dependent values are derived only when the field passes its rule check, so
                    // invalid text never reaches the calculations.
                    CheckOneByOne(c);
                }
            }
            if (b.Sender is DatePicker)
            {
                DatePicker d = (DatePicker)b.Sender;
                if (d.Name.Equals(BatchDocumentsInvoice.E_batch_documen_invoice.kpdate))
                {
                    // A new invoice date rebuilds the pick list source; the open list changes only
                    // when the code text next changes.
                    GetCmcodeByDatabase();
                }
            }
        }
        /// <summary>
        /// 滴漏中选择项目
        /// </summary>
        /// <param name="b"></param>
        private void BottomListSelect(ExCommandParameter b)
        {
            if (BottomCollectionSelectedItem == null)
            {
                return;
            }
            //发生键盘输入的情况
            if (b.EventArgs is KeyEventArgs)
            {
                KeyEventArgs e = b.EventArgs as KeyEventArgs;
                //回车以外不处理
                if (e.Key != Key.Return)
                {
                    return;
                }
                // Marking Return as handled stops the same key from also reaching the code box's
                // handler.
                e.Handled = true;
            }
            //将选中的值取出
            _isSelecting = true;
            // The chosen entry is kept, and its name and unit are copied directly, without a
            // database lookup.
            _ccSelect = BottomCollectionSelectedItem;
            DataEntity.cmname = BottomCollectionSelectedItem.cmname;
            DataEntity.cmunit = BottomCollectionSelectedItem.cmunit;
            // Assigned while _isSelecting is true, so the setter neither clears the name and unit
            // just copied nor reopens the list.
            tb_ChangeToText = BottomCollectionSelectedItem.cmcode;
            IsBottomListOpen = false;
            // Reset so that later typing in the code box filters and clears again.
            _isSelecting = false;
        }
    }
}
