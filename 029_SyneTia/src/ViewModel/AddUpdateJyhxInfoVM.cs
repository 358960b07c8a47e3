/*
 * View model behind a dialog that adds or edits one jyhx_info row. The constructor fixes the
 * table, entity type and key column, and reads the table's column names and field metadata.
 * Initial must run before the other members are used: it loads or builds DataEntity and then hands
 * it, with a fresh error entity, to checkBizLogic. CheckAllValue runs the validations in a set
 * order, Submit writes the row, and LostFocus reacts to text box events by formatting, validating
 * and refreshing the commodity code list.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using CertificationEntities.SC;
using Entities;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;

namespace SyneTia.ViewModel
{
    public class AddUpdateJyhxInfoVM : AddUpdBaseVM
    {
        /// <summary>
        /// Column names of the table; Submit passes them to GetDataDic, which builds the row to
        /// write.
        /// </summary>
        private List<string> ModelFields;
        private CertificationCollectingQuery query;
        private jyhx_info dataEntity;
        private SCJyhxInfoErrorEntity errorEntity;
        private DateTime? textLjDate;
        private ObservableCollection<CommodityCode> dataSourceCmcode;
        private CommodityCode selectedItemItemCmcode;
        private CheckBizLogic checkBizLogic;
        private CertificationCollectingBizLogic certificationCollectingBizLogic;

        /// <summary>
        /// Set to true for as long as Initial runs, and back to false when it ends.
        /// </summary>
        public bool _isInital { get; set; }

        public AddUpdateJyhxInfoVM()
        {
            this.query = new CertificationCollectingQuery();
            this.checkBizLogic = new CheckBizLogic();
            this.certificationCollectingBizLogic = new CertificationCollectingBizLogic();
            this.TableName = "jyhx_info";
            this.EntityName = "CertificationEntities.SC.jyhx_info";
            this.KeyFiled = "jyhx_ID";
            // Fields passed to ResetDataEntiyValue when a new record is built from the last saved
            // one.
            this.continueFields = new string[] { "申报单号", "合同编号", "海关注册编码", "明细序号", "商品料件序号", "报关单编号", "成品备案序号", "申报日期", "品名规格", "加工贸易业务类型", "生产国（地区）", "备注", "付汇证明年月", "领取时间" };
            this.ModelFields = this.query.GetTableColNames(this.TableName);
            this._filedsInfo = this.certificationCollectingBizLogic.LoadEntitiesDictionary(this.EntityName, "CertificationEntities.SC");
        }
        public jyhx_info DataEntity
        {
            get
            {
                return this.dataEntity;
            }

            set
            {
                this.dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }
        public SCJyhxInfoErrorEntity ErrorEntity
        {
            get
            {
                return this.errorEntity;
            }

            set
            {
                this.errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }
        /// <summary>
        /// Years up to 1900 are shown as empty, because 1900-01-01 is what a cleared date is stored
        /// as. A null value writes that value into lj_date. DataEntity must already exist before
        /// this is set.
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return this.textLjDate; }
            set
            {
                this.textLjDate = value;
                if (value.HasValue)
                {
                    if (value.Value.Year <= 1900)
                    {
                        this.textLjDate = null;
                    }
                    this.DataEntity.lj_date = value.Value;
                }
                else
                {
                    this.DataEntity.lj_date = new System.DateTime(1900, 1, 1);
                }
                this.RaisePropertyChanged("TextLjDate");
            }
        }
        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get { return this.dataSourceCmcode; }
            set
            {
                this.dataSourceCmcode = value;
                this.RaisePropertyChanged("DataSourceCmcode");
            }
        }
        public CommodityCode SelectedItemItemCmcode
        {
            get
            {
                return this.selectedItemItemCmcode;
            }

            set
            {
                this.selectedItemItemCmcode = value;
                // Clearing the selection blanks the name and unit but leaves the previous cmcode
                // on the entity.
                if (this.selectedItemItemCmcode == null)
                {
                    this.DataEntity.cmname = string.Empty;
                    this.DataEntity.cmunit = string.Empty;
                }
                else
                {
                    this.DataEntity.cmcode = this.selectedItemItemCmcode.cmcode;
                    this.DataEntity.cmname = this.selectedItemItemCmcode.cmname;
                    this.DataEntity.cmunit = this.selectedItemItemCmcode.cmunit;
                }

                this.RaisePropertyChanged("ItemCmcode");
            }
        }
        public override void Initial()
        {
            this._isInital = true;
            this.ErrorEntity = new SCJyhxInfoErrorEntity();
            // With a key, the existing row is edited. The query result is indexed at [0], so a row
            // with that key must exist.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                this.DataEntity = query.QueryEntityByColum<jyhx_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                this.TextLjDate = this.DataEntity.lj_date;
                // Fills the commodity code list for the record's ss_ym month.
                this.OnFieldValueChanged("申报单号");
            }
            else
            {
                // On add, the last saved record, if any, serves as a template so the next entry
                // starts from its values.
                if (this.DataEntity == null && !string.IsNullOrEmpty(base.LastKeyValue))
                {
                    this.DataEntity = query.QueryEntityByColum<jyhx_info>(this.TableName, this.KeyFiled, base.LastKeyValue)[0];
                }

                if (this.DataEntity == null)
                {
                    this.DataEntity = new jyhx_info();
                    this.TextLjDate = null;
                    // The current year and month as six digits, in the yyyyMM form that
                    // OnFieldValueChanged parses.
                    this.DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    this.ResetDataEntiyValue(this.DataEntity, this.continueFields);
                    this.TextLjDate = this.DataEntity.lj_date;
                }

                // A new 32-hex-digit key without hyphens, so even a record copied from a template
                // is inserted as a new row.
                this.DataEntity.jyhx_ID = Guid.NewGuid().ToString("N");
            }

            // checkBizLogic keeps these references, so its later checks read and fill the same
            // entity and error entity that this view model holds.
            this.checkBizLogic.SetProperty(this.dataEntity, base.DataGridOneItemsSource, base.DataGridTwoItemsSource, this.ErrorEntity, this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, this._filedsInfo);
            this._isInital = false;
        }
        private void OnFieldValueChanged(string DateCheck)
        {
            if (DateCheck.Equals("申报单号"))
            {
                DateTime TargetDate;
                // Exact parsing gives the first day of the ss_ym month. A missing or malformed
                // value falls back to today.
                if (!DateTime.TryParseExact(this.DataEntity.ss_ym, "yyyyMM", null, DateTimeStyles.None, out TargetDate))
                {
                    TargetDate = DateTime.Now.Date;
                }

                // The range test is inclusive. A code is offered only if it is valid on that first
                // day, so a code starting on the second day of the month is left out.
                this.DataSourceCmcode = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo.Where(code => code.st_date <= TargetDate && code.end_date >= TargetDate));
            }
            else if (DateCheck.Equals("商品料件序号"))
            {
                this.checkBizLogic.bgd_no_fv("商品料件序号", true, false);
            }
        }
        protected override void CheckAllValue()
        {
            // Creating a new error entity and giving it to checkBizLogic clears errors left from
            // the previous run.
            this.ErrorEntity = new SCJyhxInfoErrorEntity();
            this.checkBizLogic.errorEntity = this.ErrorEntity;
            // If this check fails, none of the later checks run.
            if (!this.checkBizLogic.CheckSh())
            {
                return;
            }

            this.BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, true, null);
            this.checkBizLogic.CheckSbym("申报单号");
            this.checkBizLogic.msck_sb_dlzm_no_fv();
            this.checkBizLogic.CheckBgdAndDlzm();
            this.checkBizLogic.bgd_no_fv("商品料件序号", false, true);
            this.checkBizLogic.CheckBgdAndDlzm();
        }
        protected override void Submit()
        {
            bool saved = false;
            try
            {
                // Only the table's own columns go into the dictionary.
                var dataDic = this.GetDataDic(this.DataEntity, ModelFields);
                if (!string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // An update is matched on the key the dialog was opened with.
                    dataDic[this.KeyFiled] = this.KeyValue;
                    this.query.UpdateData(dataDic, this.TableName, this.KeyFiled);
                }
                else
                {
                    // An insert uses the GUID made in Initial.
                    dataDic[this.KeyFiled] = this.DataEntity.jyhx_ID;
                    this.query.InsertData(dataDic, this.TableName);
                }

                saved = true;
                // The list is refreshed only when the write did not throw; on failure the
                // exception is logged and passed on to the caller, and the list is left as it was.
                CertificationCollectingViewModel.instance.RefreshCollection(this.DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ccepwoqmarbwqok");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }
        }
        #region 全局事件处理函数
        /// <summary>
        /// 全局事件处理函数
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property makes a new command object.
                return new RelayCommand<ExCommandParameter>(this.LostFocus);
            }
        }
        private void LostFocus(ExCommandParameter parameter)
        {
            System.Windows.Controls.TextBox element = null;
            try
            {
                // Events from senders other than TextBox are ignored.
                if (parameter.Sender is System.Windows.Controls.TextBox)
                {
                    element = (System.Windows.Controls.TextBox)parameter.Sender;
                    if (element.Name.Equals("合同编号") && !string.IsNullOrWhiteSpace(element.Text))
                    {
                        // Contract numbers are padded to at least four digits, so "12" becomes
                        // "0012". Longer values stay as they are.
                        this.DataEntity.sb_no = element.Text.PadLeft(4, '0');
                    }

                    // The follow-up work runs only when the value passes its check.
                    // OnFieldValueChanged acts only on the "申报单号" and "商品料件序号" names.
                    if (this.CheckValue(element.Name, element.Text, false, null, false))
                    {
                        this.OnFieldValueChanged(element.Name);
                    }

                    // The type must be exactly TextChangedEventArgs; derived types are not
                    // matched. The field info lookup throws if the box's name is not a known
                    // field.
                    if (parameter.EventArgs.GetType() == typeof(System.Windows.Controls.TextChangedEventArgs))
                    {
                        this.SetFormatValue(this.DataEntity, element, _filedsInfo[element.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception here, including a failed lookup, is logged and not passed on, so
                // focus changes never raise errors to the view.
                CommonFunctions.WriteExceptionLog(ex, "lggdwinyuqaqrueg");
            }
        }
        #endregion
    }
}
