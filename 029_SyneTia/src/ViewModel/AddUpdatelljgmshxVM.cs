/*
 * Drives the add/edit dialog for one row of the ckts_sb_lljgmymshxzmsqb table. Initial loads the
 * row named by KeyValue or starts a new one, either blank or built from the last saved row, and
 * then hands the entity, grids and error entity to CheckBizLogic. After that, each text box that
 * loses focus is padded, checked, passed to field-specific logic through OnFieldChanged and
 * formatted. CheckAllValue runs the full check sequence against a fresh error entity. Submit then
 * updates or inserts the row and refreshes the collection view.
 */
using ElraDor.Interactivity;
using WelveLio;
using CertificationEntities;
using CertificationEntities.SC;
using Entities;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyneTia.ViewModel
{
    public class AddUpdatelljgmshxVM : AddUpdBaseVM
    {

        #region Property

        /// <summary>
        /// Nothing is assigned here, so this starts as Visible, the enum's default value, and this
        /// class never sets it.
        /// </summary>
        private Visibility _isSC;
        /// <summary>
        /// 是否是商城
        /// </summary>
        public Visibility IsSC
        {
            get { return _isSC; }
            set
            {
                _isSC = value;
                RaisePropertyChanged("IsSC");
            }
        }

        private Visibility _isWM = Visibility.Collapsed;
        public Visibility IsWM
        {
            get { return _isWM; }
            set
            {
                _isWM = value;
                RaisePropertyChanged("IsWM");
            }
        }
      

        /// <summary>
        /// Column names of TableName, read once in the constructor; Submit uses them to build the
        /// dictionary it writes.
        /// </summary>
        private List<string> TableColNames;

        CertificationCollectingQuery ccq = new CertificationCollectingQuery();

        private ckts_sb_lljgmymshxzmsqb _dataEntity;

        private SCLljgmshxErrorEntiy _errorEntity;

        /// <summary>
        /// Commodity codes valid in the month held in ss_ym, rebuilt by OnFieldChanged("ss_ym").
        /// </summary>
        private ObservableCollection<CommodityCode> _dataSourceCmcode;

        private CommodityCode _selectedItemItemCmcode;

        /// <summary>
        /// True only while Initial runs; this class sets it and never reads it.
        /// </summary>
        public bool _isInital { get; set; }


        public bool isDeclare { get; set; }
        
        public ckts_sb_lljgmymshxzmsqb DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public SCLljgmshxErrorEntiy ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get { return _dataSourceCmcode; }
            set
            {
                _dataSourceCmcode = value;
                RaisePropertyChanged("DataSourceCmcode");
            }
        }

        public CommodityCode SelectedItemItemCmcode
        {
            get { return _selectedItemItemCmcode; }
            // Picking a code copies its code, name and unit into the entity. Clearing the pick
            // blanks the name and unit but leaves cmcode. If the picked code already matches, the
            // name and unit stay as stored.
            set
            {
                _selectedItemItemCmcode = value;
                if (_selectedItemItemCmcode == null)
                {
                    DataEntity.cmname = string.Empty;
                    DataEntity.cmunit = string.Empty;
                }
                else if (DataEntity.cmcode != _selectedItemItemCmcode.cmcode)
                {
                    DataEntity.cmcode = _selectedItemItemCmcode.cmcode;
                    DataEntity.cmname = _selectedItemItemCmcode.cmname;
                    DataEntity.cmunit = _selectedItemItemCmcode.cmunit;
                }
                RaisePropertyChanged("SelectedItemItemCmcode");
            }
        }


        #endregion

        #region Refer classes
        CheckBizLogic _bizLogic = new CheckBizLogic();
        CertificationCollectingBizLogic _ccbll = new CertificationCollectingBizLogic();

        #endregion

        #region Contructors

        public AddUpdatelljgmshxVM()
        {
            // TableName and EntityName must be set before the column-name and field-info lookups
            // below, which both use them.
            TableName = "ckts_sb_lljgmymshxzmsqb";
            EntityName = "ckts_sb_lljgmymshxzmsqb";
            KeyFiled = "bgdh";

            // Fields passed to ResetDataEntiyValue when a new row is started from the last saved
            // row.
            continueFields = new string[] { "ss_ym", "jgmsh", "jyb_bm", "jggb_qzsm", "jggb_tzbhdaxx", "gb_kjmdx", "hb_bc", "dz_kjmdj", "gmldz", "cmcode", "zt_zxny", "jgmshfwksrq", "jgmshfwjsrq" };

            TableColNames = ccq.GetTableColNames(TableName);

            // Field metadata keyed by field name; TextBoxLostFocus looks up each box's name here.
            _filedsInfo = _ccbll.LoadEntitiesDictionary(EntityName, "SyneTia");
        }

        #endregion

        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new SCLljgmshxErrorEntiy();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode: the first row whose key column equals KeyValue becomes the entity,
                // and the commodity list is rebuilt for its month.
                DataEntity = ccq.QueryEntityByColum<ckts_sb_lljgmymshxzmsqb>(TableName, KeyFiled, KeyValue)[0];
                OnFieldChanged("ss_ym");
            }
            else
            {
                // Add mode: the last saved row is loaded only when no entity is already held.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = ccq.QueryEntityByColum<ckts_sb_lljgmymshxzmsqb>(TableName, KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity == null)
                {
                    DataEntity = new ckts_sb_lljgmymshxzmsqb();
                    // A blank row gets the current year and month, such as "202403".
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }

                // Every add gets a fresh GUID, and Submit inserts it as the key value.
                DataEntity.GUID = System.Guid.NewGuid().ToString("D");
                OnFieldChanged("ss_ym");
            }

            // This must run after DataEntity is settled, since it passes the current _dataEntity
            // to the business logic.
            _bizLogic.SetProperty(_dataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErrorEntity
                , TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);

            _isInital = false;
        }

        #region Functions

        /// <summary>
        /// 字段值改变后的处理
        /// </summary>
        /// <param name="fieldName"></param>
        private void OnFieldChanged(string fieldName)
        {
            switch (fieldName)
            {
                case "ss_ym":
                    DateTime ssym;
                    // Parsing "202403" gives the first day of March. An unparsable value falls
                    // back to today's date.
                    if (!DateTime.TryParseExact(DataEntity.ss_ym, "yyyyMM", null, DateTimeStyles.None, out ssym))
                    {
                        ssym = DateTime.Now.Date;
                    }
                    // A code is kept when st_date <= ssym <= end_date. With "202403", a code
                    // ending on the last day of February is dropped, while one ending mid-March
                    // stays.
                    DataSourceCmcode = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo.Where(c => c.st_date <= ssym && c.end_date >= ssym));
                    break;
                case "sb_no":
                    _bizLogic.UnionSbNo();
                    break;
                case "jgmsh":
                    _bizLogic.dz_bh_fv("jgmsh", true, false);
                    break;
                case "gnopm":
                    _bizLogic.dz_sb_item_no_fv("gnopm", true, false);
                    break;
                case "jyb_bm":
                    _bizLogic.qycode_get();
                    break;
                case "gb_kjmdx":
                    _bizLogic.Hx_hgdjc_no_fv();
                    break;
                case "jgmshfwksrq":
                    _bizLogic.tssb_bgd_no_fv(false, true);
                    break;
                case "cmcode":
                    _bizLogic.jud_cmcd(fieldName, false, true);
                    break;
                // Other field names trigger no follow-up logic.
                default:
                    break;
            }
        }

        /// <summary>
        /// 其他验证
        /// </summary>
        protected override void CheckAllValue()
        {
            // A new error entity per run discards errors from earlier runs. It is given to
            // _bizLogic before any check writes to it.
            ErrorEntity = new SCLljgmshxErrorEntiy();

            _bizLogic.errorEntity = ErrorEntity;

            // If CheckSh fails, none of the later checks run.
            if (!_bizLogic.CheckSh())
            {
                return;
            }

            // Generic per-field checks run first, followed by the field-specific checks below in a
            // fixed order.
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            _bizLogic.CheckSbym("ss_ym");
            _bizLogic.CheckNo();
            _bizLogic.dz_bh_fv("jgmsh", false, true);
            _bizLogic.lljg_hgdjc_no_no_fv("jgmsh");
            _bizLogic.dz_sb_item_no_fv("gnopm", false, true);
            _bizLogic.CheckUniqueByNo("gb_kjmdx", false);
            _bizLogic.lljg_hgdjc_no_no_fv("jyb_bm");
            _bizLogic.CheckUniqueByNo("jyb_bm", false);
            _bizLogic.CheckUniqueByNo("jggb_qzsm", false);
            _bizLogic.tssb_bgd_no_fv(false, true);
            _bizLogic.jud_cmcd("cmcode", false, true);
            _bizLogic.CheckUniqueByNo("jggb_tzbhdaxx", false);

            // qycode_save runs only when the first grid holds no rows.
            if (this.DataGridOneItemsSource.Count == 0)
            {
                _bizLogic.qycode_save();
            }
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        protected override void Submit()
        {
            // Set only after the insert or update succeeds, so the catch can tell a failed write
            // from a failed refresh.
            bool saved = false;
            try
            {
                var dic = GetDataDic(DataEntity, TableColNames);
                // Edit mode writes KeyValue into the key column and updates by it. Add mode uses
                // the GUID set in Initial as the key.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic[KeyFiled] = KeyValue;
                    ccq.UpdateData(dic, TableName, KeyFiled);
                }
                else
                {
                    dic.Add(KeyFiled, DataEntity.GUID);
                    ccq.InsertData(dic, TableName);
                }

                saved = true;
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                // Save errors are logged and passed on to the caller.
                ex.WriteExceptionLog("保存单证语句时错误！");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        #endregion

        /// <summary>
        /// 当控件失去焦点事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read returns a new RelayCommand bound to TextBoxLostFocus.
                return new RelayCommand<ExCommandParameter>(TextBoxLostFocus);
            }
        }

        /// <summary>
        /// 当文本框失去焦点获取文本格式化数据
        /// </summary>
        /// <param name="e"></param>
        private void TextBoxLostFocus(ExCommandParameter e)
        {
            try
            {
                if (e.Sender is TextBox)
                {
                    var box = (TextBox)e.Sender;
                    if (box.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(box.Text))
                    {
                        // A non-blank sb_no is left-padded with zeros to four characters, so "12"
                        // becomes "0012". Longer text is left unchanged.
                        DataEntity.sb_no = box.Text.PadLeft(4, '0');
                    }
                    // Field follow-up logic runs only when CheckValue accepts the box's text.
                    if (CheckValue(box.Name, box.Text, false, null, false))
                    {
                        OnFieldChanged(box.Name);
                    }
                    // Formatting is skipped for TextChanged events, so text is not reformatted
                    // while it is being typed. A box name missing from _filedsInfo throws here,
                    // and the catch below logs it.
                    if (e.EventArgs.GetType() != typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, box, _filedsInfo[box.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.WriteExceptionLog("文本框失去焦点时发生错误！");
            }

        }
    }
}
