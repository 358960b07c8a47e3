/*
 * Backs the add/edit dialog for one export-to-domestic-sales certificate record. The constructor
 * sets the table name, key field and field metadata. Initial then loads a record by key, copies a
 * previous record or starts a new one, and hands the entity, the error entity and the message
 * lists to a CheckBizLogic instance that all later checks share. While the user types, LostFocus
 * validates one field and OnFieldValueChanged runs the matching follow-up check. CheckAllValue
 * reruns the checks before Submit, which updates the row when a key is given and inserts one
 * otherwise.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Entities;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using CertificationEntities.WM;
using System.Collections.ObjectModel;

namespace SyneTia.ViewModel
{
    public class AddUpdCkznxInfoVM : AddUpdBaseVM
    {
        /// <summary>
        /// Nullable copies of the entity's two dates for the view; the entity itself holds
        /// 1900-01-01 when no date is set.
        /// </summary>
        DateTime? kpdate;
        DateTime? ghfprq;
        List<string> _columnNames;
        CertificationCollectingQuery _query;
        ExportGoodsToDomesticSalesCertificateEntity _dataEntity;
        WMExportGoodsToDomesticSalesErrorEntity _errorEntity;
        CheckBizLogic _checkBizLogic;
        CertificationCollectingBizLogic _bizLogic;
        private ObservableCollection<CommodityCode> _dataSourceCmcode;
        private CommodityCode _selectedCmcode;
        /// <summary>
        /// True only while Initial runs, so setters fired by loading do not overwrite entity
        /// fields.
        /// </summary>
        bool _isInitialFlag;
        bool _isDeclare;

        public bool _isInital
        {
            get
            {
                return _isInitialFlag;
            }

            set
            {
                _isInitialFlag = value;
            }
        }

        public DateTime? Kpdate
        {
            get
            {
                return kpdate;
            }
            set
            {
                kpdate = value;

                if (value.HasValue)
                {
                    // A date in year 1900 or earlier shows as empty, while the entity still
                    // receives that same date from value.Value.
                    if (value.Value.Year <= 1900)
                        kpdate = null;

                    DataEntity.kpdate = value.Value;
                }
                else
                {
                    // Clearing the date stores 1900-01-01 in the entity rather than null.
                    DataEntity.kpdate = new DateTime(1900, 1, 1);
                }

                RaisePropertyChanged("kpdate");
            }
        }

        public DateTime? Ghfprq
        {
            get
            {
                return ghfprq;
            }
            set
            {
                ghfprq = value;

                if (value.HasValue)
                {
                    // Same rule as Kpdate: a year up to 1900 displays as empty but is still
                    // written to the entity.
                    if (value.Value.Year <= 1900)
                        ghfprq = null;

                    DataEntity.ghfprq = value.Value;
                }
                else
                {
                    DataEntity.ghfprq = new DateTime(1900, 1, 1);
                }

                RaisePropertyChanged("ghfprq");
            }
        }

        public bool isDeclare
        {
            get
            {
                return _isDeclare;
            }
            set
            {
                _isDeclare = value;
            }
        }
	    
        public ExportGoodsToDomesticSalesCertificateEntity DataEntity
        {
            get
            {
                return _dataEntity;
            }
            set
            {
                _dataEntity = value;

                RaisePropertyChanged("DataEntity");

            }
        }

        public WMExportGoodsToDomesticSalesErrorEntity ErrorEntity
        {
            get
            {
                return _errorEntity;
            }
            set
            {
                _errorEntity = value;

                RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// 商品代码数据源
        /// </summary>
        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get
            {
                return _dataSourceCmcode;

            }
            set
            {
                _dataSourceCmcode = value;
                RaisePropertyChanged("DataSourceCmcode");
            }
        }

        /// <summary>
        /// 商品代码选项
        /// </summary>
        public CommodityCode SelectedItemItemCmcode
        {
            get
            {
                return _selectedCmcode;

            }
            set
            {
                _selectedCmcode = value;
                // During Initial the list may be rebound; returning here keeps the loaded cmcode,
                // cmname and cmunit.
                if (_isInital)
                    return;

                if (value != null)
                {
                    DataEntity.cmcode = value.cmcode;
                    DataEntity.cmname = value.cmname;
                    DataEntity.cmunit = value.cmunit;

                }
                else
                {
                    // A cleared selection empties name and unit but leaves cmcode as it was.
                    DataEntity.cmname = string.Empty;
                    DataEntity.cmunit = string.Empty;
                }
                RaisePropertyChanged("SelectedItemItemCmcode");
            }
        }


        /// <summary>
        /// 出口转内销证明编辑页面构造函数
        /// </summary>
        public AddUpdCkznxInfoVM()
        {
            _query = new CertificationCollectingQuery();

            _checkBizLogic = new CheckBizLogic();

            _bizLogic = new CertificationCollectingBizLogic();

            // Sets the title only if a window is already attached.
            OpenWindowTitle();

            TableName = "ExportGoodsToDomesticSalesCertificate";

            EntityName = "ExportGoodsToDomesticSalesCertificateEntity";

            KeyFiled = "ckznx_ID";

            // Fields passed to ResetDataEntiyValue when a new record starts from the previous one.
            continueFields = new string[10] { "contract_ValidityDate", "Kpdate", "ghfprq", "getFPMode", "Currency", "cmcode", "cmname", "cmunit", "Customs", "sg_dep" };

            // This column list later limits which entity values GetDataDic puts into the insert or
            // update.
            _columnNames = _query.GetTableColNames(TableName);

            //获取字段信息
            this._filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, "ckznx_ID");
        }

        public override void Initial()
        {
            _isInital = true;

            this.ErrorEntity = new WMExportGoodsToDomesticSalesErrorEntity();

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode takes the first row matching the key.
                DataEntity = _query.QueryEntityByColum<ExportGoodsToDomesticSalesCertificateEntity>(TableName, KeyFiled, KeyValue)[0];
                Ghfprq = DataEntity.ghfprq;
                Kpdate = DataEntity.kpdate;
                // Rebuilds the commodity list for the loaded record's ss_ym date.
                OnFieldValueChanged("contract_ValidityDate");
            }
            else
            {
                // Add mode with no entity yet starts from the last saved record when its key is
                // known.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = _query.QueryEntityByColum<ExportGoodsToDomesticSalesCertificateEntity>(TableName, KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity != null)
                {
                    // ResetDataEntiyValue gets the carried-over field list before the dates are
                    // synced back into the nullable properties.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    Ghfprq = DataEntity.ghfprq;
                    Kpdate = DataEntity.kpdate;
                }
                else
                {
                    DataEntity = new ExportGoodsToDomesticSalesCertificateEntity();
                    // ss_ym gets today's date in yyyyMMdd form, the format OnFieldValueChanged
                    // parses for the commodity filter.
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMMdd");
                    Ghfprq = null;
                    Kpdate = null;
                }

                // Every added record gets a fresh GUID RecordId, including one copied from a
                // previous record.
                DataEntity.RecordId = Guid.NewGuid().ToString();
                OnFieldValueChanged("contract_ValidityDate");
            }

            // The checker keeps these references, and its later field methods work on this shared
            // state.
            _checkBizLogic.SetProperty(DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);

            _isInital = false;
        }

        /// <summary>
        /// 根据改动的字段执行对应的校验
        /// </summary>
        /// <param name="fieldName"></param>
        private void OnFieldValueChanged(string fieldName)
        {
            // Maps a field name to its follow-up check; a name with no case does nothing.
            switch (fieldName)
            {
                case "contract_ValidityDate":
                    {
                        DateTime validDate;
                        // An empty or unparsable ss_ym falls back to today's date.
                        if (!DateTime.TryParseExact(DataEntity.ss_ym, "yyyyMMdd", null, DateTimeStyles.None, out validDate))
                        {
                            validDate = DateTime.Now.Date;
                        }
                        // Keeps only codes whose st_date to end_date period includes the date; a
                        // code ending the day before validDate is dropped.
                        DataSourceCmcode = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo.Where(i => i.st_date <= validDate && i.end_date >= validDate));
                        break;
                    }
                case "sb_no":
                    {
                        _checkBizLogic.UnionSbNo();
                        break;
                    }
                case "Kpdate":
                    {
                        // The flags here are (true, false); CheckAllValue calls the same check
                        // with (false, true).
                        _checkBizLogic.dz_bh_fv(fieldName, true, false);
                        break;
                    }
                case "1":
                    {
                        _checkBizLogic.dz_sb_item_no_fv(fieldName, true, false);
                        break;
                    }
                case "Currency":
                    {
                        _checkBizLogic.jud_cmcd(fieldName, false, true);
                        break;
                    }
                case "ghfprq":
                    {
                        _checkBizLogic.fpcode_fv();
                        break;
                    }
                case "fp_flag":
                    {
                        _checkBizLogic.fp_flag_fv();
                        break;
                    }
                // Both names lead to the same check.
                case "jud_zssl_bc":
                case "zssl":
                    {
                        _checkBizLogic.ch2nx_pre_se();
                        break;
                    }
                case "se1":
                case "tsl1":
                    {
                        _checkBizLogic.se1_fv();
                        break;
                    }
                case "se":
                case "tsl":
                case "amt":
                    {
                        _checkBizLogic.se_fv();
                        break;
                    }
            }
        }

        protected override void CheckAllValue()
        {
            // A fresh error entity per full check keeps flags from an earlier run from carrying
            // over; the checker is pointed at it before any check runs.
            this.ErrorEntity = new WMExportGoodsToDomesticSalesErrorEntity();

            _checkBizLogic.errorEntity = ErrorEntity;

            // If CheckSh fails, no further checks run.
            if (!_checkBizLogic.CheckSh())
                return;

            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // A zero or negative amount adds a message and marks amt.
            if (DataEntity.Amount <= 0)
            {
                this.DataGridOneItemsSource.Add("报关单的金额应大于0");

                this.ErrorEntity.amt = true;
            }

            _checkBizLogic.CheckSbym("contract_ValidityDate");

            _checkBizLogic.CheckNo();

            _checkBizLogic.dz_bh_fv("Kpdate", false, true);

            _checkBizLogic.dz_sb_item_no_fv("1", false, true);

            _checkBizLogic.jud_cmcd("Currency", false, true);

            _checkBizLogic.zljskz_fv("jud_zssl_bc");

            // Passes the listed code that matches the entity's cmcode, or null when none is listed
            // for the record's date.
            _checkBizLogic.jud_zssl("zssl", DataSourceCmcode.Where(GetCmcode).FirstOrDefault());

            _checkBizLogic.CheckUniqueByNo("cmunit", false);

            _checkBizLogic.se_fv_chk();
        }

        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // Only the table's own columns are copied into the dictionary.
                Dictionary<string, object> dataDic = GetDataDic(DataEntity, _columnNames);

                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Update takes its key from KeyValue.
                    dataDic[KeyFiled] = KeyValue;

                    _query.UpdateData(dataDic, TableName, KeyFiled);
                }
                else
                {
                    // Insert takes its key from the entity's GetPrimaryKeyValue.
                    dataDic.Add(KeyFiled, DataEntity.GetPrimaryKeyValue());

                    _query.InsertData(dataDic, TableName);
                }

                saved = true;
                // The list view is refreshed only after a successful save. Errors are logged and
                // passed on to the caller.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);

            }
            catch (Exception ex)
            {
                ex.WriteExceptionLog("出口销售证明数据添加异常:");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        /// <summary>
        /// 失去焦点后，对不同输入框中输入的数据进行校验
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // A new RelayCommand is made on each read.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }

        /// <summary>
        /// 查找商品代码
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool GetCmcode(CommodityCode obj)
        {
            // Codes are compared as exact, case-sensitive strings.
            return obj.cmcode.Equals(DataEntity.cmcode);

        }

        /// <summary>
        /// 失去焦点后，对不同输入框中输入的数据进行校验
        /// </summary>
        /// <param name="parameter"></param>
        private void LostFocus(ExCommandParameter parameter)
        {
            try
            {
                if ((parameter.Sender as TextBox) != null)
                {
                    TextBox currentTextBox = (parameter.Sender as TextBox);

                    // Pads to four characters, e.g. "7" becomes "0007"; text of four or more
                    // characters is unchanged.
                    if (currentTextBox.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(currentTextBox.Text))
                    {
                        //补位
                        DataEntity.sb_no = currentTextBox.Text.PadLeft(4, '0');

                    }

                    // The follow-up check runs only when CheckValue passes the field.
                    if (CheckValue(currentTextBox.Name, currentTextBox.Text, false, null, false))
                    {
                        OnFieldValueChanged(currentTextBox.Name);
                    }

                    // Formatting applies only when the event was a text change.
                    if (parameter.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        // Looks up the box name in _filedsInfo, so the box must be named after a
                        // known field.
                        SetFormatValue(DataEntity, currentTextBox, _filedsInfo[currentTextBox.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Input errors are logged and not rethrown.
                ex.WriteExceptionLog("出口销售证明数据输入异常:");
            }
        }


        /// <summary>窗口标题: add or modify, by whether a record key is given (the window, once handed over)</summary>
        private void OpenWindowTitle()
        {
            // Without an attached window, no title is set.
            if (ThisWin != null)
            {
                ThisWin.Title = string.IsNullOrWhiteSpace(KeyValue) ? "新增出口转内销证明" : "修改出口转内销证明";
            }
        }
    }
}
