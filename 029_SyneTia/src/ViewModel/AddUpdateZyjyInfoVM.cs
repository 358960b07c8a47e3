/*
 * View model for a dialog that adds or edits one record of the duty-free purchased cigarettes
 * table, built on AddUpdBaseVM. The constructor fixes the table, entity and key column, and reads
 * the column list and field info once. Initial loads the record by KeyValue, or starts from the
 * last record or a blank one, and then hands the same entity and error entity to CheckBizLogic.
 * While the user types, LostFocusEvent checks single fields and runs the dependent lookups.
 * CheckAllValue runs the full validation that precedes Submit, which inserts or updates the row
 * and refreshes the list view.
 */
using ElraDor.Interactivity;
using CertificationEntities;
using CertificationEntities.WM;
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
    public class AddUpdateZyjyInfoVM : AddUpdBaseVM
    {
        /// <summary>
        /// 是否是初始化
        /// </summary>
        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }

        /// <summary>
        /// Column names of the table, read once in the constructor; Submit uses them to choose
        /// which entity values go into the insert or update dictionary.
        /// </summary>
        List<string> _ColNames;

        CertificationCollectingQuery queryDo = null;


        DutyFreePurchaseCigarettesEntity _DataEntity;
        public DutyFreePurchaseCigarettesEntity DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        ZyjyInfoErrorEntity _ErrorEntity;
        public ZyjyInfoErrorEntity ErrorEntity
        {
            get { return _ErrorEntity; }
            set
            {
                _ErrorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }


        ObservableCollection<CommodityCode> _DataSourceCmcode;
        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get { return _DataSourceCmcode; }
            set
            {
                _DataSourceCmcode = value;
                RaisePropertyChanged("DataSourceCmcode");
            }
        }

        CommodityCode _SelectedItemItemCmcode;
        /// <summary>
        /// Picking a code copies its cmcode, cmname and cmunit into DataEntity. Clearing the
        /// selection blanks only the name and unit and keeps the previous cmcode. DataEntity must
        /// already be set.
        /// </summary>
        public CommodityCode SelectedItemItemCmcode
        {
            get { return _SelectedItemItemCmcode; }
            set
            {
                _SelectedItemItemCmcode = value;
                if (_SelectedItemItemCmcode == null)
                {
                    DataEntity.cmname = "";
                    DataEntity.cmunit = "";
                }
                else
                {
                    DataEntity.cmcode = _SelectedItemItemCmcode.cmcode;
                    DataEntity.cmname = _SelectedItemItemCmcode.cmname;
                    DataEntity.cmunit = _SelectedItemItemCmcode.cmunit;
                }
                this.RaisePropertyChanged("SelectedItemItemCmcode");
            }
        }


        CheckBizLogic _CheckBizLogic;


        CertificationCollectingBizLogic bpl;
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdateZyjyInfoVM()
        {
            this.TableName = CertificationBizParam.Table_WM_DutyFreePurchaseCigarettes;
            this.EntityName = CertificationBizParam.Entity_WM_DutyFreePurchaseCigarettes;
            this.KeyFiled = CertificationBizParam.Filed_ZyjyID;
            //检查类初始化
            _CheckBizLogic = new CheckBizLogic();
            queryDo = new CertificationCollectingQuery();

            bpl = new CertificationCollectingBizLogic();

            // Field names handed to ResetDataEntiyValue when a new record is started from the last
            // saved one.
            this.continueFields = new string[] { "ss_ym", "sb_no", "dept_code", "credit_code", "credit_name", "credit_kind",
                "property", "va_rate","afterimp_made_date","zyjy_id"};

            _ColNames = queryDo.GetTableColNames(this.TableName);

            // Field info keyed by field name; LostFocusEvent indexes it by text box name.
            this._filedsInfo = bpl.LoadEntitiesDictionary(this.EntityName, this.TableName);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            this._isInital = true;
            this.ErrorEntity = new ZyjyInfoErrorEntity();

            // A non-blank KeyValue means edit mode, and the first row matching that key becomes
            // the entity.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                this.DataEntity = queryDo.QueryEntityByColum<DutyFreePurchaseCigarettesEntity>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                ZhCheckDelZyCoedeValue("ss_ym");
            }
            else
            {
                // The last saved record is only used as a template when no entity is held yet;
                // otherwise the current entity is reset in place.
                if (this.DataEntity == null && !string.IsNullOrEmpty(this.LastKeyValue))
                {
                    this.DataEntity = queryDo.QueryEntityByColum<DutyFreePurchaseCigarettesEntity>(this.TableName, this.KeyFiled, this.LastKeyValue)[0];
                }

                if (this.DataEntity == null)
                {
                    this.DataEntity = new DutyFreePurchaseCigarettesEntity();
                    // A brand-new record defaults its month to the current month in yyyyMM form,
                    // so the code list below can be filtered.
                    this.DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    this.ResetDataEntiyValue(this.DataEntity, this.continueFields);
                }

                // Gives the new record its own RecordId; Submit assigns a fresh one again when it
                // inserts.
                this.DataEntity.RecordId = Guid.NewGuid().ToString();
                ZhCheckDelZyCoedeValue("ss_ym");
            }

            // The checker receives the same entity and error objects the view binds to, so its
            // checks read and mark the live data.
            this._CheckBizLogic.SetProperty(this._DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErrorEntity
                , this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, this._filedsInfo);

            this._isInital = false;
        }

        void ZhCheckDelZyCoedeValue(string txName)
        {
            switch (txName)
            {
                case "ss_ym":
                    DateTime cmcodeDate;
                    // ss_ym is parsed as yyyyMM into the first day of that month. Any unparsable
                    // value falls back to today, so the code list is never left unfiltered.
                    if (!DateTime.TryParseExact(DataEntity.ss_ym, "yyyyMM", null, DateTimeStyles.None, out cmcodeDate))
                    {
                        cmcodeDate = DateTime.Now.Date;
                    }
                    // Keeps only commodity codes valid on that date; both st_date and end_date are
                    // inclusive.
                    DataSourceCmcode = new ObservableCollection<CommodityCode>(ETRIMP_Common.GlobalSystemParam.CollectionCmcodeInfo.Where
                        (it => it.st_date <= cmcodeDate && it.end_date >= cmcodeDate));
                    break;

                case "sb_no":
                    _CheckBizLogic.UnionSbNo();
                    break;
                case "dept_code":
                    _CheckBizLogic.dz_bh_fv("dept_code", true, false);
                    break;
                case "sb_item_no":
                    _CheckBizLogic.dz_sb_item_no_fv("sb_item_no", true, false);
                    break;
                case "credit_code":
                    _CheckBizLogic.qycode_get();
                    break;
                // Both fields share one handler, which is told which field changed.
                case "decl_trif":
                case "decl_no":
                    _CheckBizLogic.zbzm_qd_rmd_amt_fv(this.TableName, txName, true, false);
                    break;
            }

        }

        /// <summary>
        /// 检查所有数据
        /// </summary>
        protected override void CheckAllValue()
        {
            // Each full check starts from an empty error entity. The checker still holds the one
            // from Initial, so it must be handed the new one before any check runs.
            this.ErrorEntity = new ZyjyInfoErrorEntity();
            this._CheckBizLogic.errorEntity = this.ErrorEntity;

            // When CheckSh fails, none of the remaining checks run.
            if (!this._CheckBizLogic.CheckSh())
            {
                return;
            }

            this.BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, true, null);

            this._CheckBizLogic.CheckSbym("ss_ym");

            this._CheckBizLogic.zbzm_set_same_no_value(this.TableName, false, true);

            // Credit code and name are checked for uniqueness with false, while zyjy_id at the end
            // is checked with true.
            this._CheckBizLogic.CheckUniqueByNo("credit_code", false);
            this._CheckBizLogic.CheckUniqueByNo("credit_name", false);

            this._CheckBizLogic.qycode_save();

            this._CheckBizLogic.dz_sb_item_no_fv("sb_item_no", false, true);

            this._CheckBizLogic.zbzm_qd_rmd_amt_fv(this.TableName, "qd_rmd_amt", false, true);
            this._CheckBizLogic.zyjy_kj_qnt_fv("userdate");

            this._CheckBizLogic.CheckUniqueByNo("zyjy_id", true);
        }


        /// <summary>
        /// 数据提交
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                //将实体数据保存到数据库
                Dictionary<string, object> dic = this.GetDataDic(this.DataEntity, this._ColNames);

                // A blank KeyValue means a new row, keyed by a newly generated RecordId; otherwise
                // the row with that key is updated.
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    this.DataEntity.RecordId = Guid.NewGuid().ToString();
                    dic.Add(this.KeyFiled, this.DataEntity.RecordId);
                    queryDo.InsertData(dic, this.TableName);
                }
                else
                {
                    dic[this.KeyFiled] = this.KeyValue;
                    queryDo.UpdateData(dic, this.TableName, this.KeyFiled);
                }

                saved = true;
                // For a new record KeyValue is still blank here, so the list receives the entity
                // together with an empty key.
                CertificationCollectingViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
            }
            catch (Exception exception)
            {
                // Save errors are logged and passed on to the caller, and the collection is not
                // refreshed when a save fails.
                CommonFunctions.WriteExceptionLog(exception, "数据提交报错");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }

        public ICommand LostFocusCommond
        {
            // Each read of the property builds a new command around LostFocusEvent.
            get { return new RelayCommand<ExCommandParameter>(LostFocusEvent); }
        }

        void LostFocusEvent(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is System.Windows.Controls.TextBox)
                {
                    System.Windows.Controls.TextBox temptxt = (System.Windows.Controls.TextBox)parameter.Sender;
                    switch (temptxt.Name)
                    {
                        case "sb_no":
                            // Left-pads the box's text with zeros to four characters into sb_no,
                            // e.g. "7" becomes "0007"; text of four or more characters is stored
                            // unchanged, and blank text leaves sb_no as it was.
                            if (!string.IsNullOrWhiteSpace(temptxt.Text))
                                DataEntity.sb_no = temptxt.Text.PadLeft(4, '0');
                            break;
                    }


                    // Dependent lookups run only when the field passes its own check; names with
                    // no case in ZhCheckDelZyCoedeValue do nothing there.
                    if (this.CheckValue(temptxt.Name, temptxt.Text, false, null, false))
                        ZhCheckDelZyCoedeValue(temptxt.Name);

                    // Formatting is applied only for TextChanged events. A box name missing from
                    // _filedsInfo throws and ends up in the log below.
                    if (parameter.EventArgs.GetType() == typeof(TextChangedEventArgs))
                        this.SetFormatValue(this.DataEntity, temptxt, this._filedsInfo[temptxt.Name]);
                }


            }
            catch (Exception exception)
            {
                // Every error raised while handling the event is logged and not rethrown, so the
                // view's input goes on.
                CommonFunctions.WriteExceptionLog(exception, "文本框失去焦点报错");
            }
        }
    }
}
