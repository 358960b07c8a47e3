/*
 * Drives an add/edit dialog for one row of the sc_wtck_info table. The constructor loads the
 * table's column names, field metadata and a currency list. Initial then loads the row by key,
 * reuses the last saved row with its continueFields reset, or starts a new one, and hands the
 * entity, both message grids and the error flags to a CheckBizLogic. Focus-loss events run
 * single-field checks and formatting, CheckAllValue runs the full check set, and Submit updates or
 * inserts the row and refreshes the main collecting list.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;
using WelveLio;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using Entities;
using ElraDor.Helper;
using SyneTiaBizLogic;
using ETRIMP_BusinessLogic;
using CertificationEntities.SC;
using SyneTia.Model;
using DetailEntities;

namespace SyneTia.ViewModel
{
    public class AddUpdSCWtckInfoVM : AddUpdBaseVM
    {
        private IList<Entities.CurrencyType> databicode;
        public IList<Entities.CurrencyType> DataSourceBicode
        {
            get { return databicode; }
            set { databicode = value; this.RaisePropertyChanged("DataSourceBicode"); }
        }

        private CurrencyType bottomCollectionSelectedItembicode;
        /// <summary>
        /// Selecting a currency copies its biname into DataEntity, and clearing the selection
        /// blanks it. DataEntity must already exist, so this expects Initial to have run first.
        /// </summary>
        public CurrencyType BottomCollectionSelectedItemBicode
        {
            get { return bottomCollectionSelectedItembicode; }
            set
            {
                bottomCollectionSelectedItembicode = value;
                if (bottomCollectionSelectedItembicode != null)
                {
                    DataEntity.biname = System.Convert.ToString(bottomCollectionSelectedItembicode.biname);
                }
                else
                {
                    DataEntity.biname = string.Empty;
                }
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// Set to true for the whole of Initial and back to false at its end, so other code can
        /// tell loading apart from user edits.
        /// </summary>
        public bool _isInital { get; set; }
        public bool isDeclare { get; set; }

        /// <summary>
        /// Column names of sc_wtck_info; Submit builds its insert or update dictionary from these,
        /// so only entity values for real columns are written.
        /// </summary>
        private List<string> column = null;
        private CertificationCollectingQuery iQuery = null;

        private CertificationEntities.SC.wtck_info dataEntity = null;
        public CertificationEntities.SC.wtck_info DataEntity
        {
            get { return dataEntity; }
            set { dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        private SCWtckInfoTaxErrorEntiy errorEntity;
        public SCWtckInfoTaxErrorEntiy ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        private DateTime? _TextLjDate;
        /// <summary>
        /// Years up to 1900 count as "no date". For example, a row whose lj_date is 1900-01-01
        /// shows an empty box while the entity keeps 1900-01-01. Clearing the box stores that same
        /// sentinel, so the value round-trips without ever being null in the entity.
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return _TextLjDate; }
            set
            {
                _TextLjDate = value;
                if (value.HasValue)
                {
                    if (value.Value.Year <= 1900)
                    {
                        _TextLjDate = null;
                    }
                    DataEntity.lj_date = value.Value;
                }
                else
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                }
                this.RaisePropertyChanged("TextLjDate");
            }
        }

        private CheckBizLogic checkBizLogic = null;
        private CertificationCollectingBizLogic certificationBizLogic = null;
        /// <summary>
        /// Everything Initial and the checks rely on is built here: the query helper, the check
        /// logic, the key and table names, the column list and the field metadata.
        /// </summary>
        public AddUpdSCWtckInfoVM()
        {
            iQuery = new CertificationCollectingQuery();
            checkBizLogic = new CheckBizLogic();
            certificationBizLogic = new CertificationCollectingBizLogic();

            InitalBindingCollection();

            this.TableName = "sc_wtck_info";
            this.EntityName = "wtck_info";
            this.KeyFiled = "wtck_ID";
            // These ten fields are handed to ResetDataEntiyValue when a new record starts from the
            // last saved one.
            this.continueFields = new string[10] { "bd_date", "scwtck_name", "lj_date", "wtck_st_nsrdj", "bgd_no", "pre_check", "sh_result", "sbFormState", "dz_bh", "dz_sb_item_no" };

            column = iQuery.GetTableColNames(this.TableName);
            // Field metadata keyed by field name; TextBoxLostFocus looks up each text box's name
            // in it to format the value.
            _filedsInfo = certificationBizLogic.LoadEntitiesDictionary(EntityName, "CC");

            // This assignment comes after InitalBindingCollection, so the list queried with
            // "CurrencyType" replaces the one loaded from "bi_currency".
            DataSourceBicode = iQuery.QueryData<Entities.CurrencyType>("CurrencyType");
        }

        /// <summary>
        /// 页面数据初始化
        /// </summary>
        public override void Initial()
        {
            _isInital = true;

            ErrorEntity = new SCWtckInfoTaxErrorEntiy();
            // A key means edit mode. The query result is indexed at [0], so a key with no matching
            // row throws here.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                DataEntity = iQuery.QueryEntityByColum<CertificationEntities.SC.wtck_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
            }
            else
            {
                // In add mode, a dialog with no entity yet can start from the previously saved
                // record (LastKeyValue) instead of a blank one.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = iQuery.QueryEntityByColum<CertificationEntities.SC.wtck_info>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new CertificationEntities.SC.wtck_info();
                    TextLjDate = null;
                    // A fresh record defaults its ss_ym to the current year and month as a
                    // six-digit string.
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, this.continueFields);
                    TextLjDate = DataEntity.lj_date;
                }
                // Every add-mode record gets a new Guid, including one copied from the last
                // record, so it can't clash with that record's id.
                DataEntity.Id = Guid.NewGuid().ToString();
            }
            (checkBizLogic as AddUpdBaseBizLogic).SetProperty(dataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErrorEntity, this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, _filedsInfo);

            _isInital = false;
        }

        /// <summary>
        /// 窗体提交前的非空验证（验证非空列表的文本框非空）
        /// </summary>
        protected override void CheckAllValue()
        {
            // Every full check starts from a new flag set and hands it to the check logic. Without
            // this, flags from an earlier run would stay set.
            ErrorEntity = new SCWtckInfoTaxErrorEntiy();
            (checkBizLogic as AddUpdBaseBizLogic).errorEntity = ErrorEntity;
            // If CheckSh fails, the table-level and field checks below are skipped entirely.
            if (!checkBizLogic.CheckSh())
            {
                return;
            }

            //表级非空验证
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

            // A non-empty st_cpcode must be exactly 18 or 10 characters. For example, a
            // 12-character code adds the message and flags the field.
            if (!string.IsNullOrEmpty(DataEntity.st_cpcode) && DataEntity.st_cpcode.Length != 18 && DataEntity.st_cpcode.Length != 10)
            {
                this.DataGridOneItemsSource.Add("试算结果错误：危险品附表中已经存在本单相同商品开始出口日期大于起始装运月的商品");
                ErrorEntity.st_cpcode = true;
            }

            // These are the submit-time variants. Where a check takes two flags, it is called with
            // (false, true), while CheckFieldValue calls the same checks with (true, false) for
            // one field.
            checkBizLogic.CheckSbym("bd_date");
            checkBizLogic.CheckNo();
            checkBizLogic.dz_bh_fv("scwtck_name", false, true);
            checkBizLogic.wtck_st_nsrdj_fv("lj_date");
            checkBizLogic.wtck_st_nsrdj_fv("bgd_no");
            checkBizLogic.wtck_st_nsrdj_fv("wtck_st_nsrdj");
            checkBizLogic.dz_sb_item_no_fv("dz_sb_item_no", false, true);
            checkBizLogic.bgd_no_fv("bgd_no", false, true);
            checkBizLogic.bgd_no_rep_fv("bgd_no");
            checkBizLogic.cmdy_cmcode_fv("pre_check", false, true);
            checkBizLogic.wtck_cmcode_fv("pre_check");
            checkBizLogic.CheckUniqueByNo("dz_sb_item_no", true);
        }

        /// <summary>
        /// 主窗体提交
        /// </summary>
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                Dictionary<String, Object> dic = GetDataDic(DataEntity, column);
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Updates write under the existing key. The Guid that Initial put on
                    // DataEntity does not become the key here.
                    dic[KeyFiled] = KeyValue;
                    iQuery.UpdateData(dic, this.TableName, this.KeyFiled);
                }
                else
                {
                    // Inserts get yet another new Guid, which replaces the one set in Initial and
                    // becomes the key value. RefreshCollection then receives an empty KeyValue.
                    DataEntity.Id = Guid.NewGuid().ToString();
                    dic.Add(KeyFiled, DataEntity.Id);
                    iQuery.InsertData(dic, this.TableName);
                }
                saved = true;
                ((CertificationCollectingViewModel)CertificationCollectingViewModel.instance).RefreshCollection(DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {
                // Errors are written to the log and passed on to the caller; the main list is left
                // as it was.
                CommonFunctions.WriteExceptionLog(ex, "250");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property creates a new RelayCommand.
                return new RelayCommand<ExCommandParameter>(TextBoxLostFocus);
            }
        }

        /// <summary>
        /// 失去焦点格式化时间
        /// </summary>
        /// <param name="e"></param>
        private void TextBoxLostFocus(ExCommandParameter e)
        {
            TextBox txt = null;
            try
            {
                if (e.Sender is TextBox)
                {
                    txt = (TextBox)e.Sender;
                    // A non-blank sb_item_no is left-padded with zeros to four characters and
                    // stored in sb_no. For example, "7" becomes "0007", and a value longer than
                    // four is kept as is.
                    if (txt.Name.Equals("sb_item_no") && !string.IsNullOrWhiteSpace(txt.Text))
                    {
                        DataEntity.sb_no = txt.Text.PadLeft(4, '0');
                    }
                    if (CheckValue(txt.Name, txt.Text, false, null, false))
                    {
                        this.CheckFieldValue(txt.Name, txt.Text);
                    }
                    // Formatting runs only when the event did not come from typing, so text is not
                    // reformatted mid-edit.
                    if (e.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        // Throws if the box name has no entry in _filedsInfo; the catch below then
                        // logs it.
                        SetFormatValue(DataEntity, txt, _filedsInfo[txt.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under code "251" and not passed on, so a failed check or
                // format never breaks the focus change.
                CommonFunctions.WriteExceptionLog(ex, "251");
            }
        }
        /// <summary>
        /// 当失去焦点时执行该方法，对相应字段进行校验
        /// </summary>
        /// <param name="fieldName">控件名称</param>
        /// <param name="fieldValue">控件的值</param>
        private void CheckFieldValue(string fieldName, string fieldValue)
        {
            // Only the names listed here trigger a check; any other field name does nothing.
            if (fieldName.Equals("sb_item_no"))
            {
                checkBizLogic.UnionSbNo();
            }
            else if (fieldName.Equals("scwtck_name"))
            {
                checkBizLogic.dz_bh_fv("scwtck_name", true, false);
            }
            else if (fieldName.Equals("dz_sb_item_no"))
            {
                checkBizLogic.dz_sb_item_no_fv("dz_sb_item_no", true, false);
            }
            else if (fieldName.Equals("tax_no"))
            {
                checkBizLogic.dlzm_pre_st_cpcode();
            }
            else if (fieldName.Equals("bgd_no"))
            {
                checkBizLogic.bgd_no_fv("bgd_no", true, false);
            }
            else if (fieldName.Equals("pre_check"))
            {
                checkBizLogic.cmdy_cmcode_fv("pre_check", true, false);
            }
            else if (fieldName.Equals("sbFormState"))
            {
                // sbFormState re-copies the selected currency's biname. With no selection, the
                // current biname is left as it is.
                if (this.BottomCollectionSelectedItemBicode != null)
                {
                    DataEntity.biname = BottomCollectionSelectedItemBicode.biname;
                }
            }
        }

        /// <summary>下拉框数据: the currencies (bi_currency), as the agency-export dialog binds them</summary>
        private void InitalBindingCollection()
        {
            // Fills the currency list at construction; the constructor's later "CurrencyType"
            // query overwrites it.
            DataSourceBicode = iQuery.QueryData<CurrencyType>("bi_currency");
        }
    }
}
