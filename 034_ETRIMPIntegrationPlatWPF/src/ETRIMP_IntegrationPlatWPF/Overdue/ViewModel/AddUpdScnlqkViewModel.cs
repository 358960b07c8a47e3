/*
 * Backs an add-or-edit form for one scnlqk_info record. The constructor fixes the table, key
 * column, carried-over fields and saved column list. Initial loads or prepares DataEntity,
 * CheckAllValue rebuilds the error flags and runs the base and sb_ym checks, and Submit inserts or
 * updates through OverDueLogic before refreshing the overdue list. In both Initial and Submit, a
 * blank KeyValue means add mode and a non-blank one means edit mode.
 */
using Entities;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using ETRIMP_Common;
using ElraDor.Interactivity;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class AddUpdScnlqkViewModel : AddUpdBaseVM
    {
        #region 成员

        /// <summary>
        /// Column names read from the table once, in the constructor; Submit uses them to choose
        /// which entity values go into the saved dictionary.
        /// </summary>
        List<string> editControlColNames;

        readonly OverDueLogic overDueLogic = new OverDueLogic();

        /// <summary>
        /// Set to true at the start of Initial and back to false at its end, so it is true only
        /// while the entity is being loaded or prepared.
        /// </summary>
        public bool _isInital { get; set; }

        ScnlqkErrorEntity _errorEntity;
        /// <summary>
        /// Replaced as a whole by Initial and CheckAllValue rather than cleared, and the change
        /// notice lets bindings pick up the new object.
        /// </summary>
        public ScnlqkErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set { _errorEntity = value; RaisePropertyChanged("ErrorEntity"); }
        }

        scnlqk_info _dataEntity;
        public scnlqk_info DataEntity
        {
            get { return _dataEntity; }
            set { _dataEntity = value; RaisePropertyChanged("DataEntity"); }
        }

        #endregion


        #region 构造

        public AddUpdScnlqkViewModel()
        {
            TableName = "scnlqk_info";

            EntityName = "scnlqk_info";

            KeyFiled = "scnlqk_ID";

            //只读
            continueFields = new string[] { "stcd", "stnm", "etcd", "scnlqk_ID", "producerNum", "machinenum", "sb_ym", "GUID" };

            editControlColNames = overDueLogic.GetTableColNames(TableName);

            DetailCollectionBizLogic bizLogic = new DetailCollectionBizLogic();

            _filedsInfo = bizLogic.LoadEntitiesDictionary(this.EntityName, "yw_fields_info");
        }

        #endregion


        #region override method
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            _isInital = true;

            ErrorEntity = new ScnlqkErrorEntity();

            // Edit mode loads the stored row by key and takes the first result.
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                DataEntity = overDueLogic.QueryEntityByColum<scnlqk_info>(TableName, KeyFiled, KeyValue)[0];
            }
            else
            {
                // Add mode keeps an existing DataEntity for the next entry. Otherwise it starts
                // from the last saved record, or from a blank one when LastKeyValue is empty. Each
                // add then gets a new 32-hex-digit key from the "N" format.
                if (null == DataEntity)
                {
                    if (!string.IsNullOrEmpty(LastKeyValue))
                    {
                        DataEntity = overDueLogic.QueryEntityByColum<scnlqk_info>(TableName, KeyFiled, LastKeyValue)[0];
                        ResetDataEntiyValue(DataEntity, continueFields);
                    }
                    else
                    {
                        DataEntity = new scnlqk_info();
                    }
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }

                //主键
                DataEntity.scnlqk_ID = Guid.NewGuid().ToString("N");
            }

            _isInital = false;
        }


        protected override void CheckAllValue()
        {
            // A fresh flag object is needed here so that marks left from the previous validation
            // don't remain after the field is corrected.
            ErrorEntity = new ScnlqkErrorEntity();

            // Base checks run first, and CheckOtherValue then adds its messages to the same list
            // and flags.
            BaseAllFiledCheck(DataEntity, isAdd: true,
                errorEntity: ErrorEntity);

            CheckOtherValue();
        }


        private void CheckOtherValue()
        {
            // Only a seven-character sb_ym goes on to the parse and range checks; null or any other
            // length returns with no message from this method.
            if (null == DataEntity.sb_ym || DataEntity.sb_ym.Length != 7)
                return;

            DateTime monthTime;
            // With the exact "yyyy.MM" pattern, "2016.12" parses, while "2016-12" or "2016.13"
            // fail and add the format message.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyy.MM", null, System.Globalization.DateTimeStyles.None, out monthTime))
            {
                DataGridOneItemsSource.Add("监测月份格式应'yyyy.MM'如2016.12");
                ErrorEntity.sb_ym = true;
            }
            else
            {
                // The accepted years run from 2000 to next year. For example, 1999.12 fails the
                // lower check, and a month two years ahead fails the upper one. The two checks
                // can't both fire.
                if (monthTime.Year > DateTime.Now.Year + 1)
                {
                    DataGridOneItemsSource.Add(string.Format("监测月份超出指定范围（当前日期{0}），请确认日期是否正确", DateTime.Now.ToString("yyyy.MM")));
                    ErrorEntity.sb_ym = true;
                }

                if (monthTime.Year < 2000)
                {
                    DataGridOneItemsSource.Add("监测月份格式应'yyyy.MM'如2016.12");
                    ErrorEntity.sb_ym = true;
                }
            }

            // The duplicate lookup runs only if nothing has flagged sb_ym yet. It leaves out the
            // record's own ID so that re-saving an edited record doesn't count itself, and
            // doubling single quotes keeps each value inside its SQL literal.
            if (!ErrorEntity.sb_ym)
            {
                //检验编号
                if (overDueLogic.Get_tab_count(TableName, "sb_ym = '" + DataEntity.sb_ym.Replace("'", "''") + "' and scnlqk_ID <> '" + (DataEntity.scnlqk_ID ?? string.Empty).Replace("'", "''") + "'") > 0)
                {
                    DataGridOneItemsSource.Add("编号已存在，请修改");
                    ErrorEntity.sb_ym = true;
                }
            }
        }


        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dic = GetDataDic(DataEntity, editControlColNames);

                // An add saves the key generated in Initial. An edit overwrites the key entry with
                // KeyValue and updates the row matched by KeyFiled.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dic.Add(KeyFiled, DataEntity.scnlqk_ID);
                    overDueLogic.InsXXData(dic, TableName);
                }
                else
                {
                    dic[KeyFiled] = KeyValue;
                    overDueLogic.UpdXXData(dic, TableName, KeyFiled);
                }

                // The overview list is refreshed only after the save returns; any exception is
                // logged and passed on, so the caller sees the failure.
                OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "保存基本信息异常");
                throw;
            }
        }


        /// <summary>
        /// The delegate is static, so it is created once and shared by all instances, but each read
        /// of the property wraps it in a new RelayCommand.
        /// </summary>
        private static Action<ExCommandParameter> _lostFocusAction;
        public ICommand LostFocusCommond
        {
            get
            {
                if (_lostFocusAction == null)
                    _lostFocusAction = new Action<ExCommandParameter>(LostFocusCommond_method1);

                return new RelayCommand<ExCommandParameter>(_lostFocusAction);
            }
        }
        private static void LostFocusCommond_method1(object o)
        {

        }

        #endregion
    }
}
