/*
 * Drives a form that adds or edits one row of the depart_info table. Initial loads the department
 * function choices into DepartInfoCollection. It then either loads the row for KeyValue and ticks
 * the functions that row lists, or prepares a new entity with a fresh id and every choice ticked.
 * CheckAllValue folds the ticked choices into dp_func as a comma-joined string, then checks that
 * the name is present and that both number and name are unique among other rows, adding messages
 * to dataGridOneItemsSource. Submit writes the listed columns by insert or update and, on success,
 * refreshes ServerManagerViewModel's collection; it relies on listColNames and DataEntity set by
 * Initial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ElraDor.Interactivity;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using DradaZo;
using Entities.Server;
using GardeDex.Model;
using ETRIMP_Common;
using EvmeBex;
using Entities;
using ElraDor.WPFWindow;

using System.Windows;
using System.Windows.Controls;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// 添加、修改部门信息UI视图的视图模型。
    /// </summary>
    public class ModifyOrAddDepartmentViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 数据库操作
        /// </summary>
        public static DataOperationFunctions dataOperationFunctions = new DataOperationFunctions();
        /// <summary>
        /// 判断次数
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// 要修改或者添加的数据实体
        /// </summary>
        private depart_info _DataEntity;
        /// <summary>
        /// 数据实体
        /// </summary>
        public depart_info DataEntity { get { return _DataEntity; } set { _DataEntity = value; RaisePropertyChanged("DataEntity"); } }
        /// <summary>
        /// 数据实体验证类
        /// </summary>
        private DepartinfoErrorEntity _ErrorEntity;

        /// <summary>
        /// 数据实体验证类
        /// </summary>
        public DepartinfoErrorEntity ErrorEntity { get { return _ErrorEntity; } set { _ErrorEntity = value; RaisePropertyChanged("ErrorEntity"); } }

        /// <summary>
        /// 数据集合
        /// </summary>
        protected List<string> listColNames;

        /// <summary>
        /// 部门父级集合
        /// </summary>
        private ObservableCollection<depart_info> departinfoCollection = new ObservableCollection<depart_info>();
        /// <summary>
        /// 部门父级集合
        /// </summary>
        public ObservableCollection<depart_info> DepartInfoCollection { get { return departinfoCollection; } set { departinfoCollection = value; RaisePropertyChanged("DepartInfoCollection"); } }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ModifyOrAddDepartmentViewModel()
        {
            // These names tell the base-class helpers and the queries below which table, entity
            // and key column to use.
            this.TableName = "depart_info";
            this.EntityName = "depart_info";
            this.KeyFiled = "depart_ID";
            _filedsInfo = new PlatformProcessing().LoadEntitiesDictionary(this.EntityName, string.Empty, "DP");//加载字段
        }

        /// <summary>
        /// 失去焦点命令
        /// </summary>
        public ICommand LostFocusCommond
        {
            // A new RelayCommand is built on every get; it sends lost-focus events to UpperLetter.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(UpperLetter)); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            // The flag is true only while Initial runs and is cleared at its end.
            _isInital = true;
            // Only these columns go into the dictionary Submit saves; the key column is added
            // there separately.
            listColNames = new List<string>() { "dp_no", "dpname", "DP_manager", "DP_contactInfo1", "dp_func" };
            // The choice list is filled once; later calls keep its items and only reset their
            // Selected flags below.
            if (DepartInfoCollection == null || DepartInfoCollection.Count == 0)
            {
                Dictionary<string, List<string>> result = new PlatformProcessing().GetDepartList();
                foreach (KeyValuePair<string, List<string>> kvp in result)
                {
                    depart_info departinfo = new depart_info();
                    // Each entry's key becomes dp_funcKey and the third item of its list becomes
                    // the display text, so every list needs at least three items.
                    departinfo.dp_func = kvp.Value[2];
                    departinfo.dp_funcKey = kvp.Key;
                    DepartInfoCollection.Add(departinfo);
                }
            }
            ErrorEntity = new DepartinfoErrorEntity();
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // In edit mode the first row the query returns for the key becomes the entity.
                DataEntity = dataOperationFunctions.QueryEntityByColum<depart_info>(TableName, KeyFiled, KeyValue)[0];
                // dp_func stores keys joined by commas, so "A,C" ticks the choices keyed A and C
                // and unticks any other.
                string[] dp_funchArray = DataEntity.dp_func.Split(',');
                using (IEnumerator<depart_info> enumerator = this.DepartInfoCollection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        depart_info departinfo = enumerator.Current;
                        departinfo.Selected = dp_funchArray.Contains(departinfo.dp_funcKey);
                    }
                }
            }
            else
            {
                // When adding with no entity yet, the row behind LastKeyValue is loaded as a
                // starting point and passed with continueFields to ResetDataEntiyValue.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = dataOperationFunctions.QueryEntityByColum<depart_info>(TableName, KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new depart_info();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Add mode always assigns a new GUID, so an entity taken from the last row never
                // keeps that row's key; Submit inserts with this id.
                DataEntity.depart_ID = Guid.NewGuid().ToString();
                using (IEnumerator<depart_info> enumerator = this.DepartInfoCollection.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        depart_info departinfo = enumerator.Current;
                        // New departments start with every function choice ticked.
                        departinfo.Selected = true;
                    }
                }
            }
            _isInital = false;//判断次数
        }

        /// <summary>
        /// 点击确认按钮，新增或修改数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                bool isSaveSuccess;

                // GetDataDic builds column-value pairs from DataEntity for the listColNames
                // columns only.
                Dictionary<string, object> dataDic = GetDataDic(DataEntity, listColNames);
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    dataDic.Add(KeyFiled, DataEntity.depart_ID);
                    // The insert counts as a success when it affects more than zero rows.
                    isSaveSuccess = dataOperationFunctions.InsertData(dataDic, TableName) > 0 ? true : false;
                }
                else
                {
                    // In edit mode the key comes from KeyValue rather than from
                    // DataEntity.depart_ID.
                    dataDic[KeyFiled] = KeyValue;
                    isSaveSuccess = dataOperationFunctions.UpdateData(dataDic, TableName, KeyFiled);
                }
                if (isSaveSuccess)
                {
                    // KeyValue is passed too and is empty for an add. Exceptions are logged and
                    // swallowed, so callers see no failure.
                    ServerManagerViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
            }
            catch (Exception ex)
            {

                CommonFunctions.WriteExceptionLog(ex, "Submit");
            }
        }


        /// <summary>
        /// 验证所有的值
        /// </summary>
        protected override void CheckAllValue()
        {
            try
            {
                string func = string.Empty;
                // Builds the dp_func value from the ticked keys; with A and C ticked the loop
                // yields "A,C," and the trim leaves "A,C", and with none ticked it stays empty.
                DepartInfoCollection.ToList().ForEach(p =>
                    {
                        if (p.Selected)
                            func += p.dp_funcKey + ",";
                    });
                DataEntity.dp_func = func.TrimEnd(',');

                // A fresh error entity clears flags from earlier checks before the base check and
                // the checks below set them again.
                ErrorEntity = new DepartinfoErrorEntity();
                BaseAllFiledCheck(DataEntity, true, ErrorEntity, false, null);

                if (string.IsNullOrEmpty(DataEntity.dpname))
                {
                    dataGridOneItemsSource.Add("部门名称为空!");
                    ErrorEntity.dpname = true;
                }

                // Counts other rows that share this number, excluding the current depart_ID so an
                // unchanged row in edit mode does not match itself; any count above zero flags
                // dp_no.
                string noCount = dataOperationFunctions.SelectMax("select count(1) from depart_info where depart_ID <> '" + EscapeSql(DataEntity.depart_ID) + "' and dp_no = '" + EscapeSql(DataEntity.dp_no) + "'");
                if (CommonFunctions.ToInt(noCount) > 0)
                {
                    dataGridOneItemsSource.Add("请检查部门编号的唯一性!");
                    ErrorEntity.dp_no = true;
                }

                // The same check for the name; either this check or the empty-name check sets the
                // dpname flag.
                string nameCount = dataOperationFunctions.SelectMax("select count(1) from depart_info where depart_ID <> '" + EscapeSql(DataEntity.depart_ID) + "' and dpname = '" + EscapeSql(DataEntity.dpname) + "'");
                if (CommonFunctions.ToInt(nameCount) > 0)
                {
                    dataGridOneItemsSource.Add("请检查部门名称的唯一性!");
                    ErrorEntity.dpname = true;
                }
            }
            catch (Exception e)
            {
                // Messages added before a failure stay in the list; the exception is logged under
                // the tag "CheckAllCanUse".
                CommonFunctions.WriteExceptionLog(e, "CheckAllCanUse");
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal, for
            // example a'b becomes a''b; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 大写转换
        /// </summary>
        /// <param name="c"></param>
        private void UpperLetter(ExCommandParameter c)
        {
            try
            {
                // Only the TextBox named dp_no is handled, and it is padded rather than changed in
                // case.
                if (c.Sender is TextBox)
                {
                    TextBox tb = (TextBox)c.Sender;
                    if (tb.Name == "dp_no")
                    {
                        // A one-character trimmed number is left-padded with zero, so "5" becomes
                        // "05"; blank input or input of two or more characters is left as it is.
                        if (!string.IsNullOrEmpty(tb.Text.Trim()) && tb.Text.Trim().Length < 2)
                        {
                            DataEntity.dp_no = tb.Text.Trim().PadLeft(2, '0');
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "UpperLetter");
            }
        }
    }
}
