/*
 * Backs the dialog that adds or edits one row of the fkdw_fp table. The constructor fixes the
 * table, entity and key column names and loads the field dictionary; Initial must then run to read
 * the table's column names and either load the row named by KeyValue or prepare a new entity with
 * a fresh id. CheckAllValue validates the entity and flags duplicate payer names. Submit turns the
 * entity into a column dictionary, updates or inserts it, and on success refreshes the shared
 * customer list.
 */
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using LannoRel.Model;
using LannoRel.View;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
namespace LannoRel.ViewModel
{
    public class MotifyOrAddCustomerInfoViewModel : AddUpdBaseVM
    {
        #region 逻辑类
        protected readonly InvoiceBizLogic _bizLogic;
        protected readonly InvoiceDataLogic _dataLogic;
        #endregion
        #region 动态属性
        /// <summary>
        ///实体集合
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// the entity-field set the dialog's fields are read from (as the commodity dialog's)
        /// </summary>
        protected const string FiledIdentify = "Default";

        /// <summary>
        /// Any assignment to DataEntity or ErrorEntity raises change notification so bound controls
        /// pick up the new object.
        /// </summary>
        private fkdw_fp data;
        /// <summary>
        ///数据实体
        /// </summary>
        public fkdw_fp DataEntity
        {
            get { return data; }
            set { data = value; RaisePropertyChanged("DataEntity"); }
        }

        private fkdw_fpIsErrorEntity errorEntity;
        /// <summary>
        /// 错误的实体
        /// </summary>
        public fkdw_fpIsErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set { errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }
        private bool _IsInital;
        public bool _isInital
        {
            get { return _IsInital; }
            set { _IsInital = value; }
        }
        #endregion
        #region 构造方法

        public MotifyOrAddCustomerInfoViewModel()
        {
            //实例化业务层
            _bizLogic = new InvoiceBizLogic();
            _dataLogic = new InvoiceDataLogic();
            // 初始化表名，实体名和主键
            TableName = "fkdw_fp";
            EntityName = "fkdw_fp";
            KeyFiled = "fkdw_ID";
            //动态加载控件
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(this.EntityName, FiledIdentify);
        }
        /// <summary>
        /// Submit reads listColNames, so Initial has to run before it.
        /// </summary>
        public override void Initial()
        {
            //获得表的列名
            listColNames = _dataLogic.GetTableColNames(this.TableName);
            // Stays true only while the entity is being loaded and is cleared at the end.
            _isInital = true;
            //获得IsError一个实例对象
            ErrorEntity = new fkdw_fpIsErrorEntity();
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // An edit takes the first row whose key column equals KeyValue.
                DataEntity = _dataLogic.QueryEntityByColum<fkdw_fp>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            else
            {
                if (DataEntity == null)
                {
                    DataEntity = new fkdw_fp();
                }
                else
                {
                    // A new record reuses the previous entity through continueFields instead of
                    // starting empty, and still receives its own new id below.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                DataEntity.fkdw_ID = Guid.NewGuid().ToString();
            }
            _isInital = false;
        }
        #endregion
        #region 重写方法
        protected override void Submit()
        {
            try
            {
                var s = base.GetDataDic(DataEntity, listColNames);
                bool Result = false;

                // Sets the add time in year-month-day 24-hour format only if the column dictionary
                // has none.
                if (!s.Keys.Contains("ADD_TIME"))
                {
                    s.Add("ADD_TIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                if (!GuidanceOfInvoiceViewModel.instance.IsPtFp)
                {
                    s.Add("BZ", "专票");
                }
                // A non-empty KeyValue means editing: the key column is forced to KeyValue;
                // otherwise the id generated in Initial becomes the key of the insert.
                if (!string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    s[this.KeyFiled] = this.KeyValue;
                    Result = _dataLogic.UpdateData(s, this.TableName, this.KeyFiled);
                }
                else
                {
                    s.Add(this.KeyFiled, DataEntity.fkdw_ID);
                    // An insert counts as successful when it affects at least one row.
                    Result = _dataLogic.InsertData(s, this.TableName) > 0;
                }
                if (Result)
                {
                    // Runs only after a successful write; KeyValue is empty for a new record.
                    CustomerInformationViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "fkdw_fpInfoTemplateView->btn_Cancel_Click");
            }
        }
        protected override void CheckAllValue()
        {
            // A fresh error entity keeps flags from an earlier check from lingering.
            ErrorEntity = new fkdw_fpIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity);
            // A null or empty name ends the checks here, so the empty-name message below is
            // reached only by whitespace-only names, e.g. "  " trims to "".
            if (string.IsNullOrEmpty(DataEntity.cpname))
            {
                return;
            }
            if (GuidanceOfInvoiceViewModel.instance.IsPtFp)
            {
                // Quotes are doubled before the values go into the filter, so "O'Neil" becomes
                // "O''Neil"; a null registration number is matched as empty, and excluding the
                // entity's own id keeps an edited row from matching itself.
                if (_dataLogic.Sel_TabCount("fkdw_fp", string.Format("cpname = '{0}' and nsrdj_no = '{1}' and fkdw_ID <> '{2}'", DataEntity.cpname.Trim().Replace("'", "''"), (DataEntity.nsrdj_no ?? string.Empty).Replace("'", "''"), DataEntity.fkdw_ID)) > 0)
                {
                    base.DataGridOneItemsSource.Add("付款单位名称和纳税人登记号已存在！");
                    ErrorEntity.cpname = true;
                    ErrorEntity.nsrdj_no = true;
                }
            }
            else if (string.IsNullOrEmpty(DataEntity.cpname.Trim()))
            {
                base.DataGridOneItemsSource.Add("付款单位名称不能为空！");
            }
            else if (_dataLogic.Sel_TabCount("fkdw_fp", string.Format("cpname = '{0}' and fkdw_ID <> '{1}'", DataEntity.cpname.Trim().Replace("'", "''"), DataEntity.fkdw_ID)) > 0)
            {
                base.DataGridOneItemsSource.Add("付款单位名称已存在！");
                ErrorEntity.cpname = true;
            }
        }
        #endregion
    }
}
