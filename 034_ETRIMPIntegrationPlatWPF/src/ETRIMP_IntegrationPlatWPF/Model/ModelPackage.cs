/*
 * Plain data-holder classes for WPF views. All but DataGridColumnInfoProperty derive from
 * ObservableObject and raise PropertyChanged from their setters, so bound grids and lists can
 * refresh. SerialNumberToRepeatEntity carries one finding of a check, with alias properties that
 * read and write the same fields under a second set of names. DataGridColumnInfoProperty describes
 * one DataGrid column: binding path, header text, width and a Binding object.
 * FlaseCheckErrorEntity holds one true/false mark per field, and DeclareOverviewModel is one
 * overview entry whose command hands itself to the shared ProduceAutotrophyViewModel instance.
 */
using ElraDor.Helper;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// Setters here store the value and then raise PropertyChanged with nameof of the property, so
    /// renaming a property keeps its notification name in step. No setter compares old and new
    /// values, so assigning the same value again still raises the event.
    /// </summary>
    public class SerialNumberToRepeatEntity : ObservableObject
    {
        //预归类表编码
        private InfoTableNames _InfoTableName;
        /// <summary>
        /// InfoTableName is the only property of this class whose setter raises no PropertyChanged;
        /// a new value is stored silently, and the SourceTableName alias inherits that behaviour.
        /// </summary>
        public InfoTableNames InfoTableName
        {
            get { return _InfoTableName; }
            set { _InfoTableName = value; }
        }
        //备案单编号
        private string _InfoNumber;
        public string InfoNumber
        {
            get { return _InfoNumber; }
            set { _InfoNumber = value; RaisePropertyChanged(nameof(InfoNumber)); }
        }
        //备案单品种
        private string _InfoPc;
        public string InfoPc
        {
            get { return _InfoPc; }
            set { _InfoPc = value; RaisePropertyChanged(nameof(InfoPc)); }
        }
        //序号
        private string _InfoSerialNum;
        public string InfoSerialNum
        {
            get { return _InfoSerialNum; }
            set { _InfoSerialNum = value; RaisePropertyChanged(nameof(InfoSerialNum)); }
        }
        //原产国
        private string _InfoCmcode;
        public string InfoCmcode
        {
            get { return _InfoCmcode; }
            set { _InfoCmcode = value; RaisePropertyChanged(nameof(InfoCmcode)); }
        }
        //错误状态
        private string _InfoErrorStatus;
        public string InfoErrorStatus
        {
            get { return _InfoErrorStatus; }
            set { _InfoErrorStatus = value; RaisePropertyChanged(nameof(InfoErrorStatus)); }
        }
        //出口申报预归类表的产销状态
        private string _InfoCkshFlag;
        public string InfoCkshFlag
        {
            get { return _InfoCkshFlag; }
            set { _InfoCkshFlag = value; RaisePropertyChanged(nameof(InfoCkshFlag)); }
        }
        //备案单币制名称
        private string _InfoBnshFlag;
        public string InfoBnshFlag
        {
            get { return _InfoBnshFlag; }
            set { _InfoBnshFlag = value; RaisePropertyChanged(nameof(InfoBnshFlag)); }
        }
        //录入时间
        private DateTime _date;
        /// <summary>
        /// date is a DateTime struct, so an entity never given a date holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime date
        {
            get { return _date; }
            set { _date = value; RaisePropertyChanged(nameof(date)); }
        }
        //序号检查 (the produce page's serial-number check, ProduceAutotrophyViewModel.CheckSerialNumber)
        private string _DocumentNo;
        public string DocumentNo
        {
            get { return _DocumentNo; }
            set { _DocumentNo = value; RaisePropertyChanged(nameof(DocumentNo)); }
        }
        /// <summary>
        /// The fields from DocumentNo to NoPaidRemark are plain strings that stay null until set;
        /// nothing in this class derives one from another.
        /// </summary>
        private string _SerialNumber;
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { _SerialNumber = value; RaisePropertyChanged(nameof(SerialNumber)); }
        }
        private string _ConvertedGoodsNo;
        public string ConvertedGoodsNo
        {
            get { return _ConvertedGoodsNo; }
            set { _ConvertedGoodsNo = value; RaisePropertyChanged(nameof(ConvertedGoodsNo)); }
        }
        private string _NameOfInformationTable;
        public string NameOfInformationTable
        {
            get { return _NameOfInformationTable; }
            set { _NameOfInformationTable = value; RaisePropertyChanged(nameof(NameOfInformationTable)); }
        }
        private string _SupplyRemark;
        public string SupplyRemark
        {
            get { return _SupplyRemark; }
            set { _SupplyRemark = value; RaisePropertyChanged(nameof(SupplyRemark)); }
        }
        private string _NoPaidRemark;
        public string NoPaidRemark
        {
            get { return _NoPaidRemark; }
            set { _NoPaidRemark = value; RaisePropertyChanged(nameof(NoPaidRemark)); }
        }

        // The self-run page's ledger check (ForeignTradeAutotrophyViewModel.StartChecking) names the same finding's
        // table, number and serial SourceTableName/Num/Value, and the field it concerns FieldName.
        public InfoTableNames SourceTableName { get { return InfoTableName; } set { InfoTableName = value; } }
        /// <summary>
        /// Num has no backing field of its own: it reads and writes InfoNumber, so setting Num
        /// raises PropertyChanged under the name InfoNumber, not Num.
        /// </summary>
        public string Num { get { return InfoNumber; } set { InfoNumber = value; } }
        /// <summary>
        /// Value reads and writes InfoSerialNum; for example, setting Value to "3" stores "3" in
        /// _InfoSerialNum and raises the event for InfoSerialNum.
        /// </summary>
        public string Value { get { return InfoSerialNum; } set { InfoSerialNum = value; } }
        private string _FieldName;
        /// <summary>
        /// Unlike the three aliases above, FieldName has its own backing field and its own
        /// notification.
        /// </summary>
        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; RaisePropertyChanged(nameof(FieldName)); }
        }
    }

    /// <summary>
    /// This class is not an ObservableObject and its setters raise nothing, so a value changed
    /// after a view has read it is not announced.
    /// </summary>
    public class DataGridColumnInfoProperty
    {
        //绑定属性名
        private string _ThisBinding;
        public string ThisBinding
        {
            get { return _ThisBinding; }
            set { _ThisBinding = value; }
        }
        //表头文本
        private string _ThisHeader;
        public string ThisHeader
        {
            get { return _ThisHeader; }
            set { _ThisHeader = value; }
        }
        //列宽
        private DataGridLength _ThisWidth;
        /// <summary>
        /// DataGridLength is a struct, so an unset width holds the type's default value rather than
        /// null.
        /// </summary>
        public DataGridLength ThisWidth
        {
            get { return _ThisWidth; }
            set { _ThisWidth = value; }
        }
        //绑定
        private Binding _ThisBindingBase;
        /// <summary>
        /// ThisBindingBase is stored independently of ThisBinding; nothing in this class builds one
        /// from the other or keeps them consistent.
        /// </summary>
        public Binding ThisBindingBase
        {
            get { return _ThisBindingBase; }
            set { _ThisBindingBase = value; }
        }
    }

    /// <summary>
    /// Each flag starts as false and raises PropertyChanged on every assignment; the class holds
    /// only the flags and does no checking of its own.
    /// </summary>
    public class FlaseCheckErrorEntity : ObservableObject
    {
        //商品编号
        private bool _fphtsj_ID;
        public bool fphtsj_ID
        {
            get { return _fphtsj_ID; }
            set { _fphtsj_ID = value; RaisePropertyChanged(nameof(fphtsj_ID)); }
        }
        //原产国
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; RaisePropertyChanged(nameof(sb_ym)); }
        }
        //产销
        private bool _sb_pc;
        public bool sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; RaisePropertyChanged(nameof(sb_pc)); }
        }
        //备案序号
        private bool _fp_no;
        public bool fp_no
        {
            get { return _fp_no; }
            set { _fp_no = value; RaisePropertyChanged(nameof(fp_no)); }
        }
        //项数
        private bool _fp_dm;
        public bool fp_dm
        {
            get { return _fp_dm; }
            set { _fp_dm = value; RaisePropertyChanged(nameof(fp_dm)); }
        }
        //加工合同号码
        private bool _jks_no;
        public bool jks_no
        {
            get { return _jks_no; }
            set { _jks_no = value; RaisePropertyChanged(nameof(jks_no)); }
        }
        //合同或发货清单号
        private bool _xhfns_no;
        public bool xhfns_no
        {
            get { return _xhfns_no; }
            set { _xhfns_no = value; RaisePropertyChanged(nameof(xhfns_no)); }
        }
        //报关单号
        private bool _ghfns_no;
        public bool ghfns_no
        {
            get { return _ghfns_no; }
            set { _ghfns_no = value; RaisePropertyChanged(nameof(ghfns_no)); }
        }
        //加工性质
        private bool _sh_jg;
        public bool sh_jg
        {
            get { return _sh_jg; }
            set { _sh_jg = value; RaisePropertyChanged(nameof(sh_jg)); }
        }
        //合同有效期
        private bool _kp_date;
        public bool kp_date
        {
            get { return _kp_date; }
            set { _kp_date = value; RaisePropertyChanged(nameof(kp_date)); }
        }
    }
    /// <summary>
    /// 核注清单查询界面 左侧进出口状态及数量显示用的model
    /// </summary>
    public class DeclareOverviewModel : ObservableObject
    {
        /// <summary>
        /// The properties of this class notify with string literals rather than nameof, so renaming
        /// a property also means editing its string.
        /// </summary>
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; this.RaisePropertyChanged("Name"); }
        }
        private string num;

        public string Num
        {
            get { return num; }
            set { num = value; this.RaisePropertyChanged("Num"); }
        }
        /// <summary>
        /// Assigning a new collection raises CustomsCollection; adding or removing items in the
        /// existing ObservableCollection raises that collection's own CollectionChanged instead.
        /// </summary>
        private ObservableCollection<DetailsModel> customsCollection;

        public ObservableCollection<DetailsModel> CustomsCollection
        {
            get { return customsCollection; }
            set { customsCollection = value;this.RaisePropertyChanged("CustomsCollection"); }
        }
        private RelayCommand clickCommand;

        public RelayCommand ClickCommand
        {
            get
            {
                // The first read of ClickCommand builds the RelayCommand and later reads reuse it;
                // running it sets this overview item as CurrentListShowHZ on the shared
                // ProduceAutotrophyViewModel instance.
                if (this.clickCommand == null) this.clickCommand = new RelayCommand(new Action(()=> { ViewModel.CheckData.ProduceAutotrophyViewModel.instance.CurrentListShowHZ = this; }));
                return this.clickCommand;
            }
            // The setter replaces the cached command and notifies. Assigning null makes the next
            // read build a new command bound to this instance again.
            set { this.clickCommand = value; this.RaisePropertyChanged("ClickCommand"); }
        }
    }
}
