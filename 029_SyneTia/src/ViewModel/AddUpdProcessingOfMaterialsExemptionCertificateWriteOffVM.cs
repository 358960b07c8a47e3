/*
 * Backs an add/update form for one record of table "etr_lljgms_sphx_sc", loading it by key or
 * starting a new one, running field checks through one CheckBizLogic instance and writing the
 * record back. The constructor fixes the table, entity name, key column and carried-over fields,
 * then reads the table's column names and field metadata. Initial prepares DataEntity and the
 * commodity list, then hands the entity, grids, error entity and metadata to checkBizLogic through
 * SetProperty. The checks that follow work on those objects. When a text box loses focus, its
 * value is checked and, if it passes, field-specific checks run. Submit inserts or updates
 * depending on whether KeyValue is set.
 */
using ElraDor.Interactivity;
using ETRIMP_BusinessLogic;
using SyneTia.Model;
using SyneTiaBizLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using ElraDor.WPFWindow;
using CertificationEntities.WM;
using CertificationEntities;

namespace SyneTia.ViewModel
{
    public class AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM : AddUpdBaseVM
    {

        #region 变量

        /// <summary>
        /// _isSC starts Collapsed, while _isWM keeps the enum's zero value, Visible.
        /// </summary>
        private Visibility _isSC = Visibility.Collapsed;
        private Visibility _isWM;

        /// <summary>
        /// Holds the table's column names read in the constructor; Submit passes them to GetDataDic
        /// to build the insert or update dictionary.
        /// </summary>
        List<string> colNames;
        CertificationCollectingQuery query = new CertificationCollectingQuery();

        ProcessingOfMaterialsExemptionCertificateToWriteOffEntity _dataEntity;
        SCLljgmshxErrorEntiy _errorEntity;
        CheckBizLogic checkBizLogic = new CheckBizLogic();

        CertificationCollectingBizLogic certificationCollectingBizLogic = new CertificationCollectingBizLogic();

        private ObservableCollection<CommodityCode> _dataSourceCmcode;
        private Entities.CommodityCode _SelectedItemItemCmcode;
        /// <summary>
        /// Set to true only while Initial runs.
        /// </summary>
        private bool isInital = false;
        private bool IsDeclare=false;
        #endregion

        #region 属性
        public Visibility IsSC
        {
            get { return _isSC; }
            set
            {
                _isSC = value;
                this.RaisePropertyChanged(() => IsSC);
            }
        }
       
        public Visibility IsWM
        {
            get { return _isWM; }
            set
            {
                _isWM = value;
                this.RaisePropertyChanged(() => IsWM);
            }
        }

        public bool _isInital   
        {
            get { return isInital; }
            set { isInital = value; }
        }

        public bool isDeclare
        {
            get { return IsDeclare; }
            set { IsDeclare = value; }
        }

        /// <summary>
        /// 数据项
        /// </summary>
        public ProcessingOfMaterialsExemptionCertificateToWriteOffEntity DataEntity
        {
            get { return this._dataEntity; }
            set
            {
                this._dataEntity = value;
                this.RaisePropertyChanged(() => DataEntity);
            }
        }

        /// <summary>
        /// 错误项
        /// </summary>
        public SCLljgmshxErrorEntiy ErrorEntity
        {
            get { return this._errorEntity; }
            set
            {
                this._errorEntity = value;
                this.RaisePropertyChanged(() => ErrorEntity);
            }
        }
        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get
            {
                return _dataSourceCmcode;
            }
            set
            {
                _dataSourceCmcode = value;
                this.RaisePropertyChanged("DataSourceCmcode");
            }
        }

        /// <summary>
        /// Copies code, name and unit only when the code differs, so picking the already stored
        /// code again keeps the name and unit as they are. A null selection clears name and unit
        /// but keeps cmcode. DataEntity must already exist.
        /// </summary>
        public CommodityCode SelectedItemItemCmcode
        {
            get { return _SelectedItemItemCmcode; }
            set
            {
                _SelectedItemItemCmcode = value;
                if (null != _SelectedItemItemCmcode)
                {
                    if (DataEntity.cmcode != _SelectedItemItemCmcode.cmcode)
                    {
                        DataEntity.cmcode = _SelectedItemItemCmcode.cmcode;
                        DataEntity.cmname = _SelectedItemItemCmcode.cmname;
                        DataEntity.cmunit = _SelectedItemItemCmcode.cmunit;
                    }

                }
                else
                {

                    DataEntity.cmname = string.Empty;
                    DataEntity.cmunit = string.Empty;
                }
                this.RaisePropertyChanged("SelectedItemItemCmcode");
            }
        }
        #endregion

        #region 构造
        /// <summary>
        /// 构造
        /// </summary>
        public AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM()
        {

            // Fixes the table, entity name and key column that every query and check in this class
            // uses.
            this.TableName = "etr_lljgms_sphx_sc";
            this.EntityName = "ProcessingOfMaterialsExemptionCertificateWriteOff";
            this.KeyFiled = "lljghx_ID";

            // Fields passed to ResetDataEntiyValue when a new record starts from the previously
            // saved one.
            continueFields = new string[] 
            {
                "ss_ym"
                ,"lljgsksb_ID"
                ,"ORG_NAME"
                ,"INSTOCK_TYPE"
                ,"sb_no_no"
                ,"hx_ID"
                ,"sku_name"
                ,"eqp_form_code"
                ,"sh_qty"
                ,"cmcode"
                ,"bcond_cr"
                ,"sb_qc_THQJ"
                ,"upd_per"
            };

            //取得所有列的名字
            colNames = query.GetTableColNames(this.TableName);
            //数据项
            this._filedsInfo = certificationCollectingBizLogic.LoadEntitiesDictionary(this.EntityName, "ProcessingOfMaterialsExemptionCertificateToWriteOffEntity");
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            // The flag marks the whole setup, including the ss_ym refresh, as running inside
            // Initial.
            _isInital = true;
            ErrorEntity = new SCLljgmshxErrorEntiy();

            // A KeyValue means an existing record is edited. The first row returned for that key
            // becomes DataEntity.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = query.QueryEntityByColum<ProcessingOfMaterialsExemptionCertificateToWriteOffEntity>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                OnFieldChanged("ss_ym");
            }
            else
            {
                // For a new record with no entity yet, the record behind LastKeyValue is loaded as
                // a template.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = query.QueryEntityByColum<ProcessingOfMaterialsExemptionCertificateToWriteOffEntity>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }

                // With no template, a blank entity starts on the current six-digit year-month.
                if (DataEntity == null)
                {
                    DataEntity = new ProcessingOfMaterialsExemptionCertificateToWriteOffEntity();
                    DataEntity.ss_ym =  DateTime.Now.ToString("yyyyMM");
                }
                else
                {
                    // A template entity goes through ResetDataEntiyValue with continueFields
                    // before reuse.
                    this.ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Each new record gets a fresh RecordId, so one built from a template does not
                // share the template's id.
                DataEntity.RecordId = Guid.NewGuid().ToString();
                // Rebuilds DataSourceCmcode for the record's month.
                OnFieldChanged("ss_ym");
            }

            ((AddUpdBaseBizLogic)checkBizLogic).SetProperty(this.DataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErrorEntity,
                this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, this._filedsInfo);
            // The flag is cleared only after checkBizLogic has received the current entity and
            // error objects.
            _isInital = false;
        }

        /// <summary>
        /// 属性绑定
        /// </summary>
        private void OnFieldChanged(string propertyChanged)
        {
            //申报年月
            if (propertyChanged == "ss_ym")
            {
                // Only the names listed here trigger extra work; any other field name does
                // nothing.
                DateTime date;

                // An empty or malformed ss_ym falls back to today's date. A valid value parses to
                // the first day of its month.
                if (!DateTime.TryParseExact(DataEntity.ss_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out date))
                {
                    date = DateTime.Now.Date;
                }
                // Keeps codes whose validity range includes the date, inclusive at both ends.
                // Because the date is the first of the month, a code whose end_date falls later in
                // that month is still listed.
                DataSourceCmcode = new ObservableCollection<CommodityCode>(ETRIMP_Common.GlobalSystemParam.CollectionCmcodeInfo.Where(m => m.st_date <= date && m.end_date >= date));
            }
            else if (propertyChanged == "sb_no")
            {
                // The remaining branches only dispatch to checkBizLogic, which works on the
                // objects handed over in Initial.
                checkBizLogic.UnionSbNo();
            }
            else if (propertyChanged == "lljgsksb_ID")
            {
                checkBizLogic.dz_bh_fv("lljgsksb_ID", true, false);
            }
            else if (propertyChanged == "lljgsksb_item_ID")
            {
                checkBizLogic.dz_sb_item_no_fv("lljgsksb_item_ID", true, false);
            }
            else if (propertyChanged == "ORG_NAME")
            {
                checkBizLogic.qycode_get();
            }
            else if (propertyChanged == "hx_ID")
            {
                checkBizLogic.Hx_hgdjc_no_fv();
            }
            else if (propertyChanged == "sb_qc_THQJ")
            {
                checkBizLogic.tssb_bgd_no_fv(false, true);
            }
            else if (propertyChanged == "cmcode")
            {
                checkBizLogic.jud_cmcd(propertyChanged, false, true);
            }
        }

        /// <summary>
        /// 效验提示消息
        /// </summary>
        private void ShowCheckMessage(string mes)
        {
            ETRIMP_MessageBoxWPF.Show(null, mes, ETRIMP_MessageBoxCaption.效验消息提示,
                                        ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.确认);
        }

        /// <summary>
        /// 全部效验
        /// </summary>
        protected override void CheckAllValue()
        {
            // A new error entity replaces the old one and is given to checkBizLogic, so errors
            // from an earlier run do not remain.
            ErrorEntity = new SCLljgmshxErrorEntiy();
            ((AddUpdBaseBizLogic)checkBizLogic).errorEntity = ErrorEntity;

            // If CheckSh fails, none of the later checks run.
            if (!checkBizLogic.CheckSh())
            {
                return;
            }

            // The generic per-field check runs first; the business-rule checks then run in a fixed
            // order against the same ErrorEntity.
            this.BaseAllFiledCheck(this.DataEntity, true, this.ErrorEntity, true);

            checkBizLogic.CheckSbym("ss_ym");
            checkBizLogic.CheckNo();
            checkBizLogic.dz_bh_fv("lljgsksb_ID", false, true);
            checkBizLogic.lljg_hgdjc_no_no_fv("lljgsksb_ID");
            checkBizLogic.dz_sb_item_no_fv("lljgsksb_item_ID", false, true);
            checkBizLogic.CheckUniqueByNo("hx_ID", false);
            checkBizLogic.lljg_hgdjc_no_no_fv("ORG_NAME");
            checkBizLogic.CheckUniqueByNo("ORG_NAME", false);
            checkBizLogic.CheckUniqueByNo("INSTOCK_TYPE", false);
            checkBizLogic.tssb_bgd_no_fv(false, true);
            //商品代码
            checkBizLogic.jud_cmcd("cmcode", false, true);
            checkBizLogic.CheckUniqueByNo("sb_no_no", false);

            // qycode_save is called only when DataGridOneItemsSource is empty.
            if (this.DataGridOneItemsSource.Count == 0)
            {
                checkBizLogic.qycode_save();
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        protected override void Submit()
        {
            Dictionary<string, object> fileds = null;
            bool saved = false;
            try
            {
                fileds = this.GetDataDic(this.DataEntity, colNames);
                // An empty KeyValue means a new record: the key comes from GetPrimaryKeyValue and
                // a row is inserted.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    fileds.Add(this.KeyFiled, DataEntity.GetPrimaryKeyValue());
                    query.InsertData(fileds, this.TableName);
                }
                else
                {
                    // When editing, the key column is set to KeyValue so the update targets the
                    // loaded row.
                    fileds[this.KeyFiled] = KeyValue;
                    query.UpdateData(fileds, this.TableName, this.KeyFiled);
                }
                saved = true;
                // The list view is refreshed only after a successful insert or update; on failure
                // the exception is logged and passed on to the caller.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM.Submit");
                // Only a failed write is passed on; once the record is written, a failed list
                // refresh is only logged, so the dialog does not offer to save it a second time.
                if (!saved) throw;
            }


        }

        /// <summary>
        /// 失去焦点事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new RelayCommand bound to LostFocus.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }

        private void LostFocus(ExCommandParameter o)
        {
            try
            {
                // Only text boxes are handled; other senders are ignored.
                if (o.Sender is TextBox)
                {
                    TextBox t = o.Sender as TextBox;

                    //编号 添零格式化
                    if (!string.IsNullOrWhiteSpace(t.Text))
                    {
                        switch (t.Name)
                        {
                            case "sb_no":
                                // Left-pads sb_no with zeros to four characters, so "7" becomes
                                // "0007"; longer values stay unchanged.
                                DataEntity.sb_no = t.Text.PadLeft(4, '0');

                                break;


                        }
                    }

                    // CheckValue receives the text box's own text, not the padded entity value.
                    // Field-specific checks run only when it passes.
                    if (this.CheckValue(t.Name, t.Text, false))
                    {
                        OnFieldChanged(t.Name);
                    }

                    // Formatting is skipped for text-changed events, so it runs only for other
                    // events such as losing focus.
                    if (o.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        // The text box's Name must be a key of _filedsInfo. A missing key throws,
                        // and the exception is caught below.
                        this.SetFormatValue(DataEntity, t, this._filedsInfo[t.Name]);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not passed on, so a failing check does not break the
                // command.
                CommonFunctions.WriteExceptionLog(ex, "AddUpdProcessingOfMaterialsExemptionCertificateWriteOffVM.LostFocusCommond");
            }
        }

        #endregion

    }
}
