/*
 * View model behind a WPF edit form for one record of the SCWtckInfo table. It exposes the record,
 * a set of per-field error flags, a currency list and a nullable date for binding. Initial either
 * loads the record named by KeyValue or prepares a new one, possibly prefilled from the previous
 * record. It then hands the record, the error entity and the field metadata to a CheckBizLogic
 * instance, so Initial must run before the lost-focus and validation paths that call into that
 * object. When a text box loses focus, that field is checked and field-specific rules run.
 * CheckAllValue validates everything, and Submit writes the record as a column dictionary and
 * refreshes the list view.
 */
#region

using ElraDor.Interactivity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using SyneTia.Model;
using SyneTiaBizLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ThoughtWorks.QRCode.Codec;
using CertificationEntities;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
#endregion

namespace SyneTia.ViewModel
{
    public class AddUpdEntrustExportCertificateEntityVM: AddUpdBaseVM
    {
        /// <summary>
        ///     币种
        /// </summary>
        private IList<CurrencyType> _dataSourceBicode;
        /// <summary>
        /// Currency chosen in the form; its setter mirrors the name into DataEntity.
        /// </summary>
        private CurrencyType _bottomCollectionSelectedItemBicode;
        /// <summary>
        /// Column names of TableName, loaded once in the constructor; Submit uses them to build the
        /// dictionary that is written.
        /// </summary>
        private List<string> listCols;
        private CertificationCollectingQuery collectingQuery = new CertificationCollectingQuery();
        private CertificationEntities.WM.EntrustExportCertificateEntity _dataEntity;
        private SCWtckInfoTaxErrorEntiy _errorEntity;
        private DateTime? _textLjDate;

        /// <summary>
        /// Shared rule engine; Initial and CheckAllValue give it the current record and error
        /// flags, and the field handlers then act on those.
        /// </summary>
        private CheckBizLogic _businessLogic = new CheckBizLogic();
        private CertificationCollectingBizLogic certificationBiz = new CertificationCollectingBizLogic();


        #region 绑定


        /// <summary>
        ///     币种
        /// </summary>
        public IList<CurrencyType> DataSourceBicode
        {
            get { return _dataSourceBicode; }
            set
            {
                _dataSourceBicode = value;
                RaisePropertyChanged("DataSourceBicode");
            }
        }

        #region 选中备案

        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return _bottomCollectionSelectedItemBicode; }
            set
            {
                _bottomCollectionSelectedItemBicode = value;

                // A cleared selection leaves an empty name rather than the previous one;
                // DataEntity must already be set, or this setter throws.
                if (value == null)
                {
                    DataEntity.biname = string.Empty;
                }
                else
                    DataEntity.biname = value.biname;
                RaisePropertyChanged("BottomCollectionSelectedItemBicode");
            }
        }

        #endregion

        /// <summary>
        /// True only while Initial runs, so other code can tell a load apart from a user edit.
        /// </summary>
        public bool _isInital { get; set; }
        public bool isDeclare { get; set; }

        public CertificationEntities.WM.EntrustExportCertificateEntity DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public SCWtckInfoTaxErrorEntiy ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        public DateTime? TextLjDate
        {
            get { return _textLjDate; }
            set
            {
                _textLjDate = value;
                // A null date is stored as 1 Jan 1900 in the entity, and any date in or before
                // 1900 is shown as empty, so that stored value reads back as a blank field.
                if (value != null)
                {
                    if (value.Value.Year <= 1900)
                    {
                        _textLjDate = null;
                    }
                    DataEntity.lj_date =(DateTime) value;
                }
                else
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                }
                RaisePropertyChanged("TextLjDate");
            }
        }


        #endregion

        #region 初始化
        public AddUpdEntrustExportCertificateEntityVM()
        {
            // These names must be set before the two loads below, which look up columns and field
            // metadata by them.
            TableName = "SCWtckInfo";
            EntityName = "EntrustExportCertificateEntity";
            KeyFiled = "wtck_ID";
            // Field names handed to ResetDataEntiyValue when a new record starts from the last
            // saved one.
            continueFields = new[] { "dz_ss_ym_1", "dz_bh_1", "st_nsrdj_fv", "vgm_sign_company", "lj_date", "st_cpcode", "dz_bh_fv", "biname", "ref_sb_no_fv", "ref_sb_no",
};
            listCols = collectingQuery.GetTableColNames(TableName);
            _filedsInfo = certificationBiz.LoadEntitiesDictionary(EntityName, TableName);
            // guard: the currency list's text keeps a filter placeholder (#DefinedFilterExpression#) that nothing fills, a query SQLite refuses; taken as no currencies
            try { DataSourceBicode = collectingQuery.QueryData<CurrencyType>("FROM CurrencyType WHERE ((bienable=1 and st=18) or #DefinedFilterExpression# ) order by bicode asc"); } catch (Exception) { DataSourceBicode = new List<CurrencyType>(); }
        }
        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new SCWtckInfoTaxErrorEntiy();
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode: the first row matching the key is taken; an empty result throws on
                // the index.
                DataEntity = collectingQuery.QueryEntityByColum<CertificationEntities.WM.EntrustExportCertificateEntity>(TableName, KeyFiled, KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
            }
            else
            {
                // New mode with no record in memory: the last saved record, if any, becomes the
                // starting point.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = collectingQuery.QueryEntityByColum<CertificationEntities.WM.EntrustExportCertificateEntity>(TableName, KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new CertificationEntities.WM.EntrustExportCertificateEntity();
                    TextLjDate = null;
                    // ss_ym gets the current year and month as six digits, yyyyMM.
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                }
                // Every new-mode path gets a fresh GUID, so a prefilled copy never keeps the
                // previous record's id.
                DataEntity.WtckId = Guid.NewGuid().ToString("D");
            }
            // Passes the record and error flags to the rule engine; the field handlers below rely
            // on this link.
            _businessLogic.SetProperty(_dataEntity, DataGridOneItemsSource, DataGridTwoItemsSource, ErrorEntity, TableName, KeyFiled, KeyValue, EntityName, _filedsInfo);
            _isInital = false;
        }
        #endregion

        #region 事件
        /// <summary>
        /// 改变后触发事件
        /// </summary>
        private void OnPropertyChanged(string fieldName, string value)
        {
            // Runs only after CheckValue has accepted the field; each case starts the business
            // rule tied to that field, and other names do nothing.
            switch (fieldName)
            {
                case "sb_item_no":
                    _businessLogic.UnionSbNo();
                    break;
                case "dz_bh_1":
                    // The two flags given here differ from the ones CheckAllValue passes for the
                    // same rule.
                    _businessLogic.dz_bh_fv("dz_bh_1", true, false);
                    break;
                case "dz_sb_item_no_fv":
                    _businessLogic.dz_sb_item_no_fv("dz_sb_item_no_fv", true, false);
                    break;
                case "cstm_code_1":
                    _businessLogic.dlzm_pre_st_cpcode();
                    break;
                case "bgd_no_fv":
                    _businessLogic.bgd_no_fv("bgd_no_fv", true, false);
                    break;
                case "st_cpcode":
                    _businessLogic.wtck_cmcode_fv("st_cpcode", true, false);
                    break;
                case "biname":
                    if (BottomCollectionSelectedItemBicode != null)
                        DataEntity.biname = BottomCollectionSelectedItemBicode.biname;
                    break;
                default:
                    break;
            }

        }
        #endregion

        #region 检验
        protected override void CheckAllValue()
        {
            // A new error entity is made on each run and shared with the rule engine, so flags
            // from an earlier run are dropped.
            ErrorEntity = new SCWtckInfoTaxErrorEntiy();
            _businessLogic.errorEntity = ErrorEntity;
            // If this check fails, none of the later checks run.
            if (!_businessLogic.CheckSh())
                return;

            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            // When a code is given, it must be 18 or 10 characters long; for example, a
            // 12-character code is flagged on st_cpcode.
            if (!string.IsNullOrEmpty(DataEntity.st_cpcode) && DataEntity.st_cpcode.Length != 18 && DataEntity.st_cpcode.Length != 10)
            {
                DataGridOneItemsSource.Add("sh_date");
                ErrorEntity.st_cpcode = true;
            }

            // Each rule below writes its result into the shared ErrorEntity; several fields go
            // through the same wtck_st_nsrdj_fv rule.
            _businessLogic.CheckSbym("dz_ss_ym_1");
            _businessLogic.CheckNo();
            _businessLogic.dz_bh_fv("dz_bh_1", false, true);
            _businessLogic.wtck_st_nsrdj_fv("st_nsrdj_fv");
            _businessLogic.wtck_st_nsrdj_fv("lj_date");
            _businessLogic.wtck_st_nsrdj_fv("vgm_sign_company");
            _businessLogic.dz_sb_item_no_fv("dz_sb_item_no_fv", false, true);
            _businessLogic.bgd_no_fv("bgd_no_fv", false, true);
            _businessLogic.bgd_no_rep_fv("bgd_no_fv");
            _businessLogic.wtck_cmcode_fv("st_cpcode", false, true);
            this._businessLogic.CheckUniqueByNo("ref_sb_no", true);
        }

        #endregion

        #region 保存信息
        /// <summary>
        ///  提交
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // Only properties listed in listCols are copied into the column dictionary.
                var result = GetDataDic(DataEntity, listCols);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Insert makes yet another GUID here, which replaces the id set in Initial and
                    // becomes the new key.
                    DataEntity.WtckId = Guid.NewGuid().ToString("D");
                    result.Add(KeyFiled, DataEntity.WtckId);
                    collectingQuery.InsertData(result, TableName);
                }
                else
                {
                    // Update forces the key column to the key the form was opened with.
                    result[KeyFiled] = KeyValue;
                    collectingQuery.UpdateData(result, TableName, KeyFiled);
                }
                saved = true;
                // The list is refreshed only if the insert or update did not throw; on failure the
                // exception is logged and passed on to the caller.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "AddUpdEntrustExportCertificateEntityVM.Submit");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }
        #endregion


        public ICommand LostFocusCommond
        { get { return new RelayCommand<ExCommandParameter>(OnLostFocus); } }

        private void OnLostFocus(ExCommandParameter obj)
        {
            try
            {
                if (obj.Sender is TextBox)
                {
                    var textbox1 = ((TextBox)obj.Sender);
                    // A non-blank item number is left-padded with zeros to four characters and
                    // stored in sb_no; for example, "7" becomes "0007".
                    if ((textbox1.Name == "sb_item_no" ) && !string.IsNullOrWhiteSpace(textbox1.Text))
                    {
                        _dataEntity.sb_no = textbox1.Text.PadLeft(4, '0');
                    }
                    // Dependent rules run only when this single-field check passes.
                    if (this.CheckValue(textbox1.Name, textbox1.Text, false, null, false))
                    {
                        OnPropertyChanged(textbox1.Name, textbox1.Text);
                    }


                    // Formatting is skipped for text-change events, so the text is reformatted
                    // only when the field is left, not on every keystroke.
                    if (obj.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        // A text box whose name is not in the field metadata throws here, and the
                        // catch below only logs it.
                        SetFormatValue(DataEntity, textbox1, _filedsInfo[textbox1.Name]);
                    }
                }
            }
            catch (Exception exception)
            {
                CommonFunctions.WriteExceptionLog(exception, "AddUpdSemiCastSteelCerEntityVM.LostFocusCommond");
            }
        }

    }
}
