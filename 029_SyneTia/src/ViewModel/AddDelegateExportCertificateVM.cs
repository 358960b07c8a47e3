/*
 * Backs an add-or-edit form for one record of table WM_ETDELEGATE_EXPORT_CERTIFICATE, mapped to
 * DelegateExportCertificateEntity. The constructor loads the table's column names, field metadata
 * and the currency and trade-mode lists. Initial then either loads the record named by KeyValue or
 * prepares a new one, and hands the entity, error entity and grid sources to a shared
 * CheckBizLogic. While the user types, the lost-focus command runs the field checks. Before
 * saving, CheckAllValue runs every check; Submit then inserts or updates the row and refreshes the
 * list view.
 */
using ElraDor.Interactivity;
using CertificationEntities.WM;
using ETRIMP_BusinessLogic;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

///ETRIMP(ET WM-海关货物出口委托书)
namespace SyneTia.ViewModel
{
    public class AddDelegateExportCertificateVM : AddUpdBaseVM
    {
        /// <summary>
        /// Currency list read from FV_CIQV_CURR in the constructor; the Bicode selection setter
        /// also searches it for a fallback exchange rate.
        /// </summary>
        private ObservableCollection<CurrencyType> _DataSourceBicode;
        public ObservableCollection<CurrencyType> DataSourceBicode
        {
            get { return _DataSourceBicode; }
            set
            {
                _DataSourceBicode = value;
                this.RaisePropertyChanged("DataSourceBicode");
            }
        }
        private CurrencyType _BottomCollectionSelectedItemBicode;
        /// <summary>
        /// Selecting a currency copies its biname into the entity, and clearing the selection
        /// blanks biname.
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _BottomCollectionSelectedItemBicode; }
            set
            {
                _BottomCollectionSelectedItemBicode = value;
                if (_BottomCollectionSelectedItemBicode != null)
                {
                    DataEntity.biname = _BottomCollectionSelectedItemBicode.biname;
                    // usd_hl is filled only while it is still 0, so a rate that is already set is
                    // kept on later selections.
                    if (DataEntity.usd_hl == 0)
                    {
                        //JZJE转换成美圆价格
                        DataTable dtHlRate = _query.GetHlBySbymAndBicode(DataEntity.ss_ym, "142");
                        // The first rate row for the entity's ss_ym and bicode "142" wins. If
                        // there is no row, the new_hl of the first "142" entry in DataSourceBicode
                        // is used. If neither exists, usd_hl stays 0 and a later selection tries
                        // again.
                        if (dtHlRate.Rows.Count > 0)
                        {
                            DataEntity.usd_hl = CommonFunctions.ToDecimal(dtHlRate.Rows[0]["usd_hl"].ToString());
                        }
                        else
                        {
                            var listCurrency = DataSourceBicode.Where(p => p.bicode.Equals("142")).ToList();
                            if (listCurrency.Count > 0)
                            {
                                DataEntity.usd_hl = listCurrency[0].new_hl;
                            }
                        }
                    }
                }
                else
                {
                    DataEntity.biname = string.Empty;
                }

                this.RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }
        private ObservableCollection<TradeMode> _DataSourceTdcode;

        public ObservableCollection<TradeMode> DataSourceTdcode
        {
            get { return _DataSourceTdcode; }
            set
            {
                _DataSourceTdcode = value;
                this.RaisePropertyChanged("DataSourceTdcode");
            }
        }

        private TradeMode _BottomCollectionSelectedItemTdcode;

        /// <summary>
        /// Mirrors the currency selector: a trade-mode selection writes its tdname into the entity,
        /// and null writes an empty string.
        /// </summary>
        public TradeMode BottomCollectionSelectedItemTdcode
        {
            get { return _BottomCollectionSelectedItemTdcode; }
            set
            {
                _BottomCollectionSelectedItemTdcode = value;
                if (_BottomCollectionSelectedItemTdcode != null)
                {
                    DataEntity.tdname = _BottomCollectionSelectedItemTdcode.tdname;
                }
                else
                {
                    DataEntity.tdname = string.Empty;
                }
                this.RaisePropertyChanged("BottomCollectionSelectedItemTdcode");
            }
        }

        /// <summary>
        /// True only while Initial is running; it is set at the start and cleared after the
        /// business layer is wired up.
        /// </summary>
        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }
        private CertificationCollectingQuery _query = new CertificationCollectingQuery();
        private DelegateExportCertificateEntity _DataEntity;
        /// <summary>
        /// WM-海关货物出口委托书数据实体类
        /// </summary>
        public DelegateExportCertificateEntity DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }
        private SCKhdlInfoErrorEntiy _ErrorEntity;
        /// <summary>
        /// WM-海关货物出口委托书错误实体
        /// </summary>
        public SCKhdlInfoErrorEntiy ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }
        private DateTime? _TextLjDate;
        /// <summary>
        /// Date bound to the form. Null is stored in the entity as 1 Jan 1900. A year of 1900 or
        /// earlier is shown as empty, while the entity still receives the given date, so both ends
        /// treat 1900 as "no date".
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return _TextLjDate; }
            set
            {
                _TextLjDate = value;
                if (value != null)
                {
                    if (value.Value.Year <= 1900) _TextLjDate = null;
                    DataEntity.lj_date = value.Value;
                }
                else
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                this.RaisePropertyChanged("TextLjDate");
            }
        }

        /// <summary>
        /// 数据操作业务类
        /// </summary>
        CheckBizLogic _checkBizLogic = new CheckBizLogic();
        /// <summary>
        /// Column names of TableName; Submit uses them in GetDataDic to decide which entity values
        /// go into the insert or update dictionary.
        /// </summary>
        List<string> _tableColumnNames;

        CertificationCollectingBizLogic _collectingBizLogic = new CertificationCollectingBizLogic();
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddDelegateExportCertificateVM()
        {
            // TableName, EntityName and KeyFiled must be set before the metadata loads below,
            // which read them.
            this.TableName = "WM_ETDELEGATE_EXPORT_CERTIFICATE";
            this.EntityName = "DelegateExportCertificateEntity";
            this.KeyFiled = "ID";

            // Field names passed to ResetDataEntiyValue when Initial reuses the previous entity
            // for a new record.
            this.continueFields = new string[] { "kjdlzm_ID", "sb_no", "yys", "wt_cpcode", "Hxddzbq_flag", "wb_gs", "te_gs", "cjzj", "rmb_amt", "par_cptno", "wt_wtnsrdj_no", "km_cd", "net_wt", "sb_gtbbh", "bafzsj_no", "ldh_no","tssb_bgd_no","sqsb_dh","kjdlzm_ID" };

            _tableColumnNames = _query.GetTableColNames(this.TableName);
            // Per-field metadata, looked up by TextBox name when LostFocusCommondAction formats a
            // value.
            _filedsInfo = _collectingBizLogic.LoadEntitiesDictionary(this.EntityName, "DelegateExportCertificateEntity");
            this.DataSourceBicode = new ObservableCollection<CurrencyType>(_query.QueryData<CurrencyType>("select * from FV_CIQV_CURR"));
            this.DataSourceTdcode = new ObservableCollection<TradeMode>(_query.QueryData<TradeMode>("select * from FV_CIQV_TRADEMODE"));
        }


        /// <summary>
        /// 实体表单编辑录入初始化
        /// </summary>
        public override void Initial()
        {
            this._isInital = true;
            ErrorEntity = new SCKhdlInfoErrorEntiy();

            // A non-blank KeyValue means edit mode: the first row whose ID matches is loaded, and
            // its lj_date is pushed through TextLjDate so the date control and the entity agree.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {//执行编辑表单初始化
                this.DataEntity = _query.QueryEntityByColum<DelegateExportCertificateEntity>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                this.TextLjDate = this.DataEntity.lj_date;
            }
            else
            {
                // In add mode, an entity left from the previous entry is reused, or, failing that,
                // the record named by LastKeyValue is loaded. It then goes through
                // ResetDataEntiyValue with continueFields.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    this.DataEntity = _query.QueryEntityByColum<DelegateExportCertificateEntity>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }

                if (DataEntity != null)
                {
                    this.ResetDataEntiyValue(DataEntity, this.continueFields);
                    this.TextLjDate = this.DataEntity.lj_date;
                }
                else
                {
                    // With nothing to reuse, a blank entity is created. For example, a form opened
                    // in March 2024 starts with ss_ym "202403".
                    this.DataEntity = new DelegateExportCertificateEntity();
                    this.TextLjDate = null;
                    // ss_ym is seeded with the current year and month as six digits (yyyyMM).
                    this.DataEntity.ss_ym = System.DateTime.Now.ToString("yyyyMM");
                }
                // Each new record gets a fresh RecordKey, so a reused entity never keeps the key
                // of the record it came from.
                this.DataEntity.RecordKey = Guid.NewGuid().ToString();
            }

            //业务层参数赋值
            ((AddUpdBaseBizLogic)_checkBizLogic).SetProperty(_DataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, _filedsInfo);
            this._isInital = false;
        }


        /// <summary>
        /// 执行数据有效性验证
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="newValue"></param>
        void ValidateField(string propertyName, string newValue)
        {
            // Runs the business check for one field after CheckValue accepts it. Fields not listed
            // here get no extra check.
            switch (propertyName)
            {
                case "ldh_no":
                    _checkBizLogic.UnionSbNo();
                    break;
                case "sb_no":
                    _checkBizLogic.dz_bh_fv(propertyName, true, false);
                    break;
                case "sb_item_no":
                    _checkBizLogic.dz_sb_item_no_fv(propertyName, true, false);
                    break;
                case "wt_cpcode":
                    {
                        // The foreign-service check on the entrusting party's number runs only
                        // when that part of the UI is visible.
                        if (ETRIMP_Common.GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible)
                        {
                            _checkBizLogic.wzf_wtnsrdj_no_fv(true);
                        }
                        _checkBizLogic.kjdl_pre_wt_cpcode();
                        break;
                    }
                case "cjzj":
                    _checkBizLogic.tssb_bgd_no_fv(false, true);
                    break;
                case "km_cd":
                    _checkBizLogic.cmdy_cmcode_fv(propertyName, true, false);
                    break;
                // A change to either usd_amt or tssb_bgd_no triggers the same recalculation
                // through usd_hl_rmb_amt.
                case "usd_amt":
                case "tssb_bgd_no":
                    _checkBizLogic.usd_hl_rmb_amt();
                    break;
            }
        }

        /// <summary>
        /// 明细数据有效验证检查
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity, handed to the business layer as well, clears flags left from
            // the last check before any rule runs.
            ErrorEntity = new SCKhdlInfoErrorEntiy();
            ((ETRIMP_BusinessLogic.AddUpdBaseBizLogic)_checkBizLogic).errorEntity = ErrorEntity;

            // If CheckSh fails, the method returns at once and none of the field checks below run.
            if (!_checkBizLogic.CheckSh())
                return;

            //执行所有属性逐一校验
            this.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // A non-empty wt_cpcode must be 10 or 18 characters long. For example, a 12-character
            // code is added to DataGridOneItemsSource and flagged in ErrorEntity.
            if (!string.IsNullOrEmpty(this.DataEntity.wt_cpcode) && this.DataEntity.wt_cpcode.Length != 18 && this.DataEntity.wt_cpcode.Length != 10)
            {
                this.DataGridOneItemsSource.Add("wt_cpcode");
                ErrorEntity.wt_cpcode = true;
            }

            // A negative cjzj is flagged the same way; zero passes.
            if (this.DataEntity.cjzj < 0)
            {
                this.DataGridOneItemsSource.Add("cjzj");
                ErrorEntity.cjzj = true;
            }

            _checkBizLogic.CheckSbym("kjdlzm_ID");
            _checkBizLogic.CheckNo();
            _checkBizLogic.dz_bh_fv("sb_no", false, true);
            _checkBizLogic.dz_sameno_fv();
            _checkBizLogic.CheckUniqueByNo("wt_cpcode", false);
            _checkBizLogic.CheckUniqueByNo("Hxddzbq_flag", false);
            _checkBizLogic.CheckUniqueByNo("wb_gs", false);
            _checkBizLogic.dlck_lj_date_fv("te_gs");
            _checkBizLogic.tssb_bgd_no_fv(false, true);
            _checkBizLogic.cmdy_cmcode_fv("km_cd", false, true);
            _checkBizLogic.kjdlzm_hxddzbq_flag_fv();
            _checkBizLogic.dz_sb_item_no_fv("sb_item_no", false, true);
            _checkBizLogic.CheckUniqueByNo("kjdlzm_ID", true);
            _checkBizLogic.rmb_amt_value_fv("rmb_amt");

            if (ETRIMP_Common.GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible)
                _checkBizLogic.wzf_wtnsrdj_no_fv(false);

            // qycode_save runs only when no check has added a field to DataGridOneItemsSource.
            if (this.DataGridOneItemsSource.Count == 0)
                _checkBizLogic.qycode_save();
        }



        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {

                // Only entity values whose names appear in the table's column list go into the
                // dictionary.
                Dictionary<string, object> dic = GetDataDic(DataEntity, _tableColumnNames);
                // A new row gets a newly generated GUID that is written as both RecordKey and the
                // ID column. This replaces the key that Initial assigned.
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    DataEntity.RecordKey = Guid.NewGuid().ToString();
                    dic.Add(this.KeyFiled, DataEntity.RecordKey);
                    _query.InsertData(dic, this.TableName);
                }
                else
                {
                    // In edit mode the ID column is forced to KeyValue, and the row with that ID
                    // is updated.
                    dic[this.KeyFiled] = this.KeyValue;

                    _query.UpdateData(dic, this.TableName, this.KeyFiled);
                }

                saved = true;
                // The list view is refreshed only after the insert or update returns without
                // throwing; a failure is logged and passed on to the caller, and the list stays as
                // it was.
                CertificationCollectingViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddDelegateExportCertificateVM.Submit");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }
        /// <summary>
        /// Handles a TextBox event. All exceptions, including a TextBox name missing from
        /// _filedsInfo, are logged and swallowed, so the form stays open.
        /// </summary>
        private void LostFocusCommondAction(ExCommandParameter comdPara)
        {
            try
            {
                if (comdPara.Sender is System.Windows.Controls.TextBox)
                {
                    TextBox txbx = (TextBox)comdPara.Sender;

                    // A non-blank ldh_no is left-padded with zeros to four characters and written
                    // to sb_no. For example, "7" becomes "0007"; "12345" stays as it is.
                    if (txbx.Name.Equals("ldh_no") && !string.IsNullOrWhiteSpace(txbx.Text))
                    {
                        DataEntity.sb_no = txbx.Text.PadLeft(4, '0');
                    }

                    // The field-specific business check runs only when CheckValue accepts the
                    // text.
                    if (CheckValue(txbx.Name, txbx.Text, false, null, false))
                        ValidateField(txbx.Name, txbx.Text);

                    // Formatting through SetFormatValue happens only for text-changed events;
                    // other events stop after validation.
                    if (comdPara.EventArgs.GetType() != typeof(System.Windows.Controls.TextChangedEventArgs)) return;
                    SetFormatValue(DataEntity, txbx, _filedsInfo[txbx.Name]);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddDelegateExportCertificateVM.LostFocusCommondAction");
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand around LostFocusCommondAction.
            get
            {
                return new RelayCommand<ExCommandParameter>(LostFocusCommondAction);
            }
        }
    }
}
