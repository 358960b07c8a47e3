/*
 * Backs a dialog that adds or edits one zyjy_info row. The constructor sets the table, key and
 * entity names and loads the column list and field metadata. Initial then loads or prepares
 * DataEntity and binds it, the error entity and the grids into the shared CheckBizLogic instance.
 * CheckAllValue and the field handlers run their rules through that instance. Submit turns the
 * entity into a column dictionary and updates or inserts it, then refreshes the main collection.
 * Text-box edits reach ShowAdditions through LostFocusCommond, which reruns the checks tied to the
 * edited field.
 */
using ElraDor.Interactivity;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using CertificationEntities.SC;
using SyneTia.Model;
using ElraDor.Helper;
using SyneTiaBizLogic;
using Entities;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
 

namespace SyneTia.ViewModel
{
    public class AddUpdateZyjyInfoSCVM : AddUpdBaseVM
    {
  
        //定义所有数据库字段的集合
        private List<string> vHeader;

        private CertificationCollectingQuery cccQuery = new CertificationCollectingQuery();

        zyjy_info _dataEntity;
        ZyjyInfoErrorEntity _errorEntity;
        /// <summary>
        /// The commodity codes offered for selection; ShowAdditions rebuilds it from the global
        /// list whenever ss_ym is evaluated.
        /// </summary>
        ObservableCollection<CommodityCode> _dataSourceCmcode;
        CommodityCode _SelectedItemItemCmcode;
        CheckBizLogic checkbiz = new CheckBizLogic();
        CertificationCollectingBizLogic bll = new CertificationCollectingBizLogic();

        /// <summary>
        /// 货物税号列表
        /// </summary>
        
        public ObservableCollection<CommodityCode> DataSourceCmcode
        {
            get 
            {
                return _dataSourceCmcode;
            }
            set
            {
                this._dataSourceCmcode = value;
                RaisePropertyChanged("DataSourceCmcode");
            }
        }


        /// <summary>
        /// Choosing a code copies its cmcode, cmname and cmunit into DataEntity. Clearing the
        /// selection blanks the name and unit but leaves cmcode as it was. DataEntity must already
        /// be set, because both branches write to it.
        /// </summary>
        public CommodityCode SelectedItemItemCmcode
        {
            get
            {
                return this._SelectedItemItemCmcode;
            }
            set
            {
                this._SelectedItemItemCmcode = value;
                if (this._SelectedItemItemCmcode != null)
                {
                    this.DataEntity.cmcode = this._SelectedItemItemCmcode.cmcode;
                    this.DataEntity.cmname = this._SelectedItemItemCmcode.cmname;
                    this.DataEntity.cmunit = this._SelectedItemItemCmcode.cmunit;
                }
                else
                {
                    this.DataEntity.cmname = string.Empty;
                    this.DataEntity.cmunit = string.Empty;
                }
                RaisePropertyChanged("DataEntity");
            }
        }


        #region 变量区

        /// <summary>
        /// True only while Initial is running.
        /// </summary>
        public bool _isInital { get; set; }

        public bool isDeclare { get; set; }

        #endregion

        #region 属性区
                /// <summary>
                /// 数据实体
                /// </summary>
                public zyjy_info DataEntity
                {
                    get 
                    { 
                        return this._dataEntity;
                    }
                    set
                    {
                        this._dataEntity = value;
                        this.RaisePropertyChanged("DataEntity");
                    }
                }

                /// <summary>
                /// 错误实体
                /// </summary>
                public ZyjyInfoErrorEntity ErrorEntity
                {
                    get 
                    { 
                        return this._errorEntity; 
                    }
                    set
                    {
                        this._errorEntity = value;
                        this.RaisePropertyChanged("ErrorEntity");
                    }
                }
       
        #endregion

        #region 构造函数
        /// <summary>
        /// 装载类
        /// </summary>
        public AddUpdateZyjyInfoSCVM()
        {
            this.TableName = "zyjy_info";
            this.EntityName = "CertificationEntities.SC.zyjy_info";
            this.KeyFiled = "NID";
            // Handed to ResetDataEntiyValue when a new row is started from an entity already held
            // or reloaded.
            continueFields = new string[] { "NID", "cmcode", "cmname", "dz_sl", "dz_zj", "qd_rmd_am", "ss_ym", "zyjy_ID", "sb_item_no", "cmunit" };
            vHeader = cccQuery.GetTableColNames(TableName);
            // Field metadata keyed by property name; LostFocusCommond looks it up by the text
            // box's Name when formatting.
            _filedsInfo = bll.LoadEntitiesDictionary(this.EntityName, "CertificationEntities");
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public override void Initial()
        {
            this._isInital = true;
            this.ErrorEntity = new ZyjyInfoErrorEntity();

            // A non-blank KeyValue means editing. Only the first row returned is used, so a key
            // with no matching row throws here.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                DataEntity = cccQuery.QueryEntityByColum<zyjy_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                ShowAdditions("ss_ym");
            }
            else
            {
                // Adding: if no entity is held yet, the row saved last, found by LastKeyValue, is
                // reloaded as the starting point.
                if (DataEntity == null && !String.IsNullOrEmpty(this.LastKeyValue))
                    DataEntity = cccQuery.QueryEntityByColum<zyjy_info>(this.TableName, this.KeyFiled, this.LastKeyValue)[0];

                if (DataEntity != null)
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                else
                {
                    DataEntity = new zyjy_info();
                    // ss_ym is stored as a six-digit yyyyMM string, which ShowAdditions parses
                    // back to pick the commodity codes valid in that month.
                    DataEntity.ss_ym = DateTime.Now.ToString("yyyyMM");
                }
                // Every new row gets its own ItemId, including one started from a previous entity.
                DataEntity.ItemId = Guid.NewGuid().ToString("D");
                ShowAdditions("ss_ym");
            }

            // Must follow the DataEntity setup above, because the entity reference passed here is
            // the one the checks work on.
            this.checkbiz.SetProperty(this._dataEntity, this.DataGridOneItemsSource, this.DataGridTwoItemsSource, this.ErrorEntity,
                this.TableName, this.KeyFiled, this.KeyValue, this.EntityName, _filedsInfo);
            this._isInital = false;
        }

        #endregion

        #region 基本数据校验

        /// <summary>
        /// 基本数据校验
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity on every run keeps errors from an earlier run from lingering.
            // It is also given to checkbiz, which still holds the instance passed in Initial.
            this.ErrorEntity = new ZyjyInfoErrorEntity();
            this.checkbiz.errorEntity = this.ErrorEntity;

            // When CheckSh returns false, none of the field and cross-field checks below run.
            if (this.checkbiz.CheckSh())
            {
                this.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);

                //管理关联的校验
                this.checkbiz.CheckSbym("ss_ym");
                this.checkbiz.zbzm_set_same_no_value(this.TableName, false, true);
                this.checkbiz.CheckUniqueByNo("dz_sl", false);
                this.checkbiz.CheckUniqueByNo("dz_zj", false);
                this.checkbiz.qycode_save();
                this.checkbiz.dz_sb_item_no_fv("sb_item_no", false, true);
                this.checkbiz.zbzm_qd_rmd_amt_fv(this.TableName, "qd_rmd_am", false, true);
                this.checkbiz.zyjy_kj_qnt_fv("ss_ym");
                this.checkbiz.CheckUniqueByNo("zyjy_ID", true);
            }
        }

        #endregion

        #region 提交
        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            // Tells a failed write apart from a failed list refresh in the catch block.
            bool saved = false;
            try
            {
                // KeyValue decides the path: non-blank updates the existing row, blank inserts a
                // new one.
                var dic = base.GetDataDic(DataEntity, vHeader);
                if (!string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    // The key column is taken from KeyValue, not from the entity, so the update
                    // targets the row that was opened.
                    dic[this.KeyFiled] = this.KeyValue;
                    cccQuery.UpdateData(dic, this.TableName, this.KeyFiled);
                }
                else
                {
                    // For an insert, the key value comes from the entity's GetPrimaryKeyValue.
                    dic.Add(this.KeyFiled, DataEntity.GetPrimaryKeyValue());
                    cccQuery.InsertData(dic, this.TableName);
                }

                saved = true;
                // The list is refreshed only when the write did not throw; a failure is logged
                // and passed on to the caller.
                CertificationCollectingViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
            }
            catch (Exception ex)
            {
                 CommonFunctions.WriteExceptionLog(ex, "AddUpdateZyjyInfoSCVM.Submit()");	
                 // Only a failed write is passed on; once the record is written, a failed list
                 // refresh is only logged, so the dialog does not offer to save it a second time.
                 if (!saved) throw;
            }
        }

        /// <summary>
        /// A new RelayCommand is built on each read. Only TextBox senders are handled, and any
        /// exception is logged without being rethrown, so a failed check does not stop the edit.
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    try
                    {
                        if (e.Sender is TextBox)
                        {
                            var item = (e.Sender as TextBox);

                            // A non-blank sb_no is left-padded with zeros to four characters, so
                            // "12" becomes "0012". Longer text is not changed.
                            if (item.Name == "sb_no" && !string.IsNullOrWhiteSpace(item.Text))
                                this.DataEntity.sb_no = item.Text.PadLeft(4, '0');

                            // The follow-up checks in ShowAdditions run only when the field's own
                            // value passes CheckValue.
                            if (this.CheckValue(item.Name, item.Text, false, null, false))
                            {
                                ShowAdditions(item.Name);
                            }

                            // Formatting is skipped for text-changed events, so the value is only
                            // reformatted on the other events this command receives. A name
                            // missing from _filedsInfo throws here and is logged by the catch
                            // below.
                            if (e.EventArgs.GetType() != typeof(TextChangedEventArgs))
                            {
                                this.SetFormatValue(this.DataEntity, item, _filedsInfo[item.Name]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        CommonFunctions.WriteExceptionLog(ex, "AddUpdateZyjyInfoSCVM.LostCommand");	
                    }

                });
            }
        }


        /// <summary>
        /// For ss_ym, the text is parsed as yyyyMM to the first day of that month at midnight. Only
        /// codes whose st_date is on or before that day and whose end_date is on or after it are
        /// kept. Unparseable text falls back to today's date. Other field names each trigger their
        /// own related check.
        /// </summary>
        void ShowAdditions(string name)
        {
            if (name == "ss_ym")
            {
                DateTime ym;
                if (!DateTime.TryParseExact(DataEntity.ss_ym, "yyyyMM", null, DateTimeStyles.None, out ym))
                    ym = DateTime.Now.Date;
                DataSourceCmcode = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo.Where(n => n.st_date <= ym && n.end_date >= ym));
            }

            if (name == "sb_no")
            {
                checkbiz.UnionSbNo();
            }
            else if (name == "dz_bh")
            {
                checkbiz.dz_bh_fv("dz_bh", true, false);
            }
            else if (name == "sb_item_no")
            {
                checkbiz.dz_sb_item_no_fv("sb_item_no", true, false);
            }
            else if (name == "dz_sl")
            {
                checkbiz.qycode_get();
            }
            else if (name == "dz_zj")
            {
                // dz_zj and qd_rmd_am run the same amount check, each passing its own field name.
                checkbiz.zbzm_qd_rmd_amt_fv(TableName, name, true, false);
            }
            else if (name == "qd_rmd_am")
            {
                checkbiz.zbzm_qd_rmd_amt_fv(TableName, name, true, false);
            }
        }

        #endregion

    }
}
