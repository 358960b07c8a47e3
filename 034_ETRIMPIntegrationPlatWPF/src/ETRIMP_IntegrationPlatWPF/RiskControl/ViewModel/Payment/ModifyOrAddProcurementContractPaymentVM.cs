/*
 * A view model that adds or edits one contract payment record (gxht_fkd) and links it to
 * selectable kp_hzd rows. Initial either loads the record by KeyValue or prepares a new one with a
 * generated number, then fills the contract list. Choosing a contract copies its details into
 * DataEntity and reloads the paged list. Rows already tied to this payment are pre-selected into
 * SelectedDC and remembered in initialSelectedKeys, and UnionValue totals the selection into je.
 * Submit inserts or updates the record, and then WriteBackToHostTableState runs one statement for
 * the current selection and one for rows that were deselected.
 */
using ElraDor.Helper;
using ElraDor.Interactivity;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Entities;
using Entities.WM.RiskControlEntities;
using System.Windows.Controls;
using ElraDor.WPFWindow;
using ETRIMP_Common;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment
{
    /// <summary>
    /// 工程合同支付/添加-修改的ViewModel
    /// </summary>
    public class ModifyOrAddProcurementContractPaymentVM : RCAddUpdBaseViewModel
    {
        /// <summary>
        /// 是否是第一次加载后初始化
        /// </summary>
        public bool _isInital { get; set; }

        #region  属性
        /// <summary>
        /// The GxhtSelectedItem setter writes into this object, so it must exist before a contract
        /// is chosen; Initial assigns null to GxhtSelectedItem before DataEntity is set, which
        /// works only because the setter skips its body when the value is unchanged.
        /// </summary>
        private gxht_fkd dataEntity;

        /// <summary>
        /// 工程合同支付 数据捆绑对象
        /// </summary>
        public gxht_fkd DataEntity
        {
            get { return dataEntity; }
            set
            {
                dataEntity = value;
                this.RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// Replaced with a new instance in Initial and CheckAllValue, so errors from an earlier
        /// check are not carried over.
        /// </summary>
        private gxht_fkdErrorEntity errorEntity;

        /// <summary>
        /// 采购合同支付 数据校验结果
        /// </summary>
        public gxht_fkdErrorEntity ErrorEntity
        {
            get { return errorEntity; }
            set
            {
                errorEntity = value;
                this.RaisePropertyChanged("ErrorEntity");
            }
        }

        /// <summary>
        /// Rebuilt in full by InitialCombox rather than changed in place, so the view rebinds
        /// through the change notification.
        /// </summary>
        private ObservableCollection<gxht> gxhtCollection;
        /// <summary>
        /// 工程合同下拉框数据源
        /// </summary>
        public ObservableCollection<gxht> GxhtCollection
        {
            get { return gxhtCollection; }
            set { gxhtCollection = value; base.RaisePropertyChanged("GxhtCollection"); }
        }



        private gxht gxhtSelectedItem;
        /// <summary>
        /// 工程合同下拉框数据Enetity
        /// </summary>
        public gxht GxhtSelectedItem
        {
            get { return gxhtSelectedItem; }
            set
            {
                // Picking the same contract again does no copying and no reload; only the
                // notification at the end is raised.
                if (gxhtSelectedItem != value)
                {
                    gxhtSelectedItem = value;
                    if (gxhtSelectedItem != null)
                    {
                        // The contract's bank name khh_mc is stored in khh; the other fields are
                        // copied under their own names.
                        DataEntity.gxht_id = gxhtSelectedItem.gxht_id;
                        DataEntity.gxht_no = gxhtSelectedItem.gxht_no;
                        DataEntity.nsrdj_no = gxhtSelectedItem.nsrdj_no;
                        DataEntity.ht_mc = gxhtSelectedItem.ht_mc;
                        DataEntity.khh = gxhtSelectedItem.khh_mc;
                        DataEntity.acc_no = gxhtSelectedItem.acc_no;
                        DataEntity.fkfs = gxhtSelectedItem.fkfs;
                        DataEntity.fkfs_mc = gxhtSelectedItem.fkfs_mc;
                        DataEntity.nsrmc = gxhtSelectedItem.nsrmc;
                        // Runs after the copy because InputCollection filters the list by
                        // DataEntity.gxht_no.
                        QueryData();
                    }
                    else
                    {
                        // Clearing the selection blanks every copied field but does not reload the
                        // list or reset je.
                        DataEntity.gxht_id = string.Empty;
                        DataEntity.gxht_no = string.Empty;
                        DataEntity.nsrdj_no = string.Empty;
                        DataEntity.ht_mc = string.Empty;
                        DataEntity.khh = string.Empty;
                        DataEntity.acc_no = string.Empty;
                        DataEntity.fkfs = string.Empty;
                        DataEntity.fkfs_mc = string.Empty;
                        DataEntity.nsrmc = string.Empty;
                    }
                }
                // Raised on every set, including when the value did not change.
                this.RaisePropertyChanged("GxhtSelectedItem");
            }
        }

        /// <summary>
        /// 文本框输入值改变时的命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property returns a new RelayCommand instance.
                return new RelayCommand<ExCommandParameter>(LostFocusCommond_Executed);
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化ViewModel
        /// </summary>
        public override void Initial()
        {
            // Submit later uses these column names to decide which DataEntity properties are
            // saved.
            listColNames = _bizLogic.GetTableColNames(TableName);
            // Stays true for the whole of Initial and is set back to false at its end.
            _isInital = true;
            ErrorEntity = new gxht_fkdErrorEntity();
            if (DeclarationsCollection != null)
            {
                DeclarationsCollection.Clear();
            }
            GxhtSelectedItem = null;

            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Edit mode takes the first matching row; an empty result throws an index
                // exception.
                DataEntity = _bizLogic.QueryEntityByColum<gxht_fkd>(this.TableName, this.KeyFiled, this.KeyValue)[0];
            }
            else
            {
                if (null == DataEntity)
                {
                    DataEntity = new gxht_fkd();
                }
                else
                {
                    // Reuses the existing object and resets its values; continueFields is passed
                    // so listed fields can be kept between consecutive adds.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }

                string applyNumFix, applyNumNew;

                // The prefix is the four-digit year followed by a two-digit month, so month 7
                // becomes "07".
                applyNumFix = DateTime.Now.Year.ToString() + (DateTime.Now.Month.ToString().Length < 2 ? DateTime.Now.Month.ToString().PadLeft(2, '0') : DateTime.Now.Month.ToString());

                object objNum = _bizLogic.GetSclareData("" + applyNumFix + "");
                if (objNum != null)
                {
                    // The last four characters of the stored value are taken as the serial, so a
                    // value ending in "0012" gives "0012"; a value of four characters or fewer
                    // falls back to "0001" before Calculation_sbno is applied.
                    if (objNum.ToString().Length > 4)
                    {
                        applyNumNew = objNum.ToString().Substring(objNum.ToString().Length - 4, 4).ToString();
                    }
                    else
                        applyNumNew = "0001";

                    applyNumNew = _bizLogic.Calculation_sbno(applyNumNew);
                    DataEntity.gxht_fkd_no = "gxht" + applyNumFix + applyNumNew;
                }
                else
                {
                    // With no stored value, the number is just "gxht" plus the year-month prefix,
                    // with no serial.
                    DataEntity.gxht_fkd_no = "gxht" + applyNumFix + "";
                }

                DataEntity.cj_date = DateTime.Now;
            }

            // Runs after DataEntity is ready so that a bound contract can be matched when an
            // existing record is edited.
            InitialCombox();

            _filedsInfo["cj_date"]["EditStatus"] = "disabled";

            _isInital = false;
        }


        /// <summary>
        /// 修改时双向绑定合同代表就需要初始化时读取一次了
        /// </summary>
        public void InitialCombox()
        {
            string sqlString = "";

            // In either branch, the query result replaces GxhtCollection.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ELE)
            {
                sqlString = "";
                GxhtCollection = new ObservableCollection<gxht>(_bizLogic.QueryData<gxht>(sqlString));
            }
            else
            {
                GxhtCollection = new ObservableCollection<gxht>(_bizLogic.QueryData<gxht>(sqlString));
            }
        }

        /// <summary>
        /// 提交
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Dictionary.Add throws an ArgumentException if GetDataDic has already produced
                // one of the four extra keys.
                System.Collections.Generic.Dictionary<string, object> values = base.GetDataDic(DataEntity, this.listColNames);

                bool isSuccess = false;
                // Saved before the insert branch assigns a key, so for a new record the event
                // below carries an empty original key.
                string orgKeyVal = KeyValue;
                values.Add(GlobalTableFieldDefined.SBLSH_FIELD, DataEntity.gxht_id);
                values.Add(GlobalTableFieldDefined.GZZT_FIELD, DataEntity.ht_mc);
                values.Add(GlobalTableFieldDefined.NSRSBH, DataEntity.nsrdj_no);
                values.Add(GlobalTableFieldDefined.NSRMC, DataEntity.nsrmc);

                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Updates match rows on KeyFiled using the existing key.
                    values[this.KeyFiled] = KeyValue;
                    isSuccess = _bizLogic.UpdateData(values, this.TableName, this.KeyFiled);
                }
                else
                {
                    // "n" formats the GUID as 32 hex digits without hyphens; storing it in
                    // KeyValue makes a later Submit take the update path.
                    KeyValue = Guid.NewGuid().ToString("n");
                    DataEntity.SetPrimaryKeyValue(KeyValue);
                    values.Add(this.KeyFiled, KeyValue);

                    isSuccess = _bizLogic.InsertData(values, this.TableName) > 0;
                }

                //修改部分数据的状态
                if (isSuccess)
                {
                    // Link states are changed only after a successful insert or update.
                    WriteBackToHostTableState();
                }

                // The copy is added and the event raised whatever isSuccess is.
                var completeEntity = CommonFunctions.GetCopyObject<gxht_fkd>(DataEntity);
                base.ChangedDatas.Add(completeEntity);
                this.RaiseChangedDatasChangedEvent(new ElraDor.WPFWindow.CollectionChangedEventArgs(completeEntity, orgKeyVal));
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller gets no failure signal.
                CommonFunctions.WriteExceptionLog(ex, "工程合同付款保存出错！");
            }
        }

        /// <summary>
        /// 回写关联数据的状态
        /// </summary>
        private void WriteBackToHostTableState()
        {
            string sqlString = string.Empty;
            string selectedKeys = "";

            // Each selected key is escaped and appended; TrimEnd(',') then removes a trailing
            // comma.
            Dictionary<string, Entities.ParentClass>.Enumerator iterator = SelectedDC.GetEnumerator();
            try
            {
                while (iterator.MoveNext())
                {
                    KeyValuePair<string, Entities.ParentClass> item = iterator.Current;
                    selectedKeys = selectedKeys + "" + EscapeSql(item.Key) + "";
                }
            }
            finally
            {
                iterator.Dispose();
            }

            // The first statement combines this payment's key with the selected keys.
            sqlString = "" + EscapeSql(KeyValue) + "" + selectedKeys.TrimEnd(',') + "";
            _bizLogic.ExecuteSql(sqlString);

            //取消选中的数据状态还原
            selectedKeys = "";
            DeclarationsCollection.ToList().ForEach(s =>
            {
                // Rows that are still selected need no revert.
                if (SelectedDC.Keys.Contains(s.GetPrimaryKeyValue()))
                    return;
                // Only rows linked when the list was loaded and since deselected are collected for
                // the second statement.
                if (initialSelectedKeys.Contains(s.GetPrimaryKeyValue()))
                {
                    selectedKeys = selectedKeys + "" + EscapeSql(s.GetPrimaryKeyValue()) + "";
                }
            });
            // Executed even when no row was deselected.
            sqlString = "" + selectedKeys.TrimEnd(',') + "";
            _bizLogic.ExecuteSql(sqlString);
        }

        /// <summary>
        /// 转义拼接到SQL中的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling single quotes keeps a value inside a quoted SQL literal; null is returned
            // unchanged and concatenates as empty.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 浏览状态下实体所有属性的检验
        /// </summary>
        protected override void CheckAllValue()
        {
            // Validates every field of DataEntity against a new error object.
            ErrorEntity = new gxht_fkdErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
        }

        private void Fulfil(string name, string value)
        {
        }

        /// <summary>
        /// 构造分页查询的条件
        /// </summary>
        /// <returns></returns>
        protected override string InputCollection()
        {
            // Adds the contract number to the base condition; in edit mode it also restricts rows
            // to this payment's gxht_fkd_id.
            string sqlstring = base.InputCollection();
            sqlstring += " and gxht_no='" + EscapeSql(DataEntity.gxht_no) + "'";
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                sqlstring += " and gxht_fkd_id='" + EscapeSql(this.KeyValue) + "'";
            }
            else
            {
                sqlstring += "";
            }
            return sqlstring;
        }

        /// <summary>
        /// 返回LeftList的查询数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="pageSize"></param>
        /// <param name="currentPage"></param>
        /// <param name="displayCount"></param>
        /// <returns></returns>
        protected override ObservableCollection<ParentClass> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            displayCount = 0;
            ObservableCollection<ParentClass> resultCollection = new ObservableCollection<ParentClass>();
            // displayCount is filled by this call through its out parameter.
            IList<kp_hzd> list = _bizLogic.QueryAndPagingGroupBy<kp_hzd>("pre_wt10020001", condition, null, pageSize, currentPage, out displayCount);

            list.ToList().ForEach(bb =>
            {
                // Only rows already linked to this payment are pre-selected; Equals throws if a
                // row's gxht_fkd_id is null.
                if (!bb.gxht_fkd_id.Equals(DataEntity.gxht_fkd_id))
                    return;
                bb.Selected = true;
                // The key check avoids a duplicate-key exception when the same page is queried
                // again.
                if (!SelectedDC.Keys.Contains(bb.GetPrimaryKeyValue()))
                    SelectedDC.Add(bb.GetPrimaryKeyValue(), bb);
                SelectCheckBox();
                // This records what was linked at load time; WriteBackToHostTableState compares
                // against it to find deselections.
                if (!initialSelectedKeys.Contains(bb.GetPrimaryKeyValue()))
                    initialSelectedKeys.Add(bb.GetPrimaryKeyValue());
            });
            resultCollection = new ObservableCollection<ParentClass>(list);
            // Recomputes je after the selection may have grown.
            UnionValue();
            return resultCollection;
        }
        /// <summary>
        /// The shown code only adds to this list and never clears it.
        /// </summary>
        private List<string> initialSelectedKeys = new List<string>();

        /// <summary>
        /// 根据选中的做一些数据修改的处理，子类重写
        /// </summary>
        protected override void UnionValue()
        {
            // Sums jshj over every selected row, so 100.50 and 200 give 300.50 and an empty
            // selection gives 0; the cast throws if a selected value is not a kp_hzd.
            decimal sum = 0;
            SelectedDC.ToList().ForEach(bb => sum += ((kp_hzd)bb.Value).jshj);

            DataEntity.je = sum;
        }


        #endregion


        #region 事件和辅助方法
        /// <summary>
        /// 文本框输入再失去焦点时的事件响应处理函数
        /// </summary>
        /// <param name="p"></param>
        private void LostFocusCommond_Executed(ExCommandParameter p)
        {
            try
            {
                // Senders that are not TextBoxes are ignored.
                if (p.Sender is TextBox)
                {
                    TextBox t = p.Sender as TextBox;
                    //校验并格式化数据  
                    if (base.CheckValue(t.Name, t.Text.Trim(), false))
                    {
                        Fulfil(t.Name, t.Text.Trim());
                    }
                    // The value is written to DataEntity only for events other than TextChanged,
                    // so typing does not trigger formatting mid-edit.
                    if (p.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        //赋值
                        base.SetFormatValue(this.DataEntity, t, _filedsInfo[t.Name]);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown.
                CommonFunctions.WriteExceptionLog(e, "字段输入出错：");
            }
        }

        #endregion

    }
}
