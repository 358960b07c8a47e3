/*
 * Backs a form for adding or editing one cysm_info record stored in table sc_cysm_info. The
 * constructor loads the table's column names and per-field metadata. Initial then either loads the
 * record by key or builds a new one, possibly from the last saved record. CheckAllValue rebuilds
 * the error flags and message lists from local rules and database lookups, and Submit turns the
 * entity into a column dictionary by reflection before inserting or updating. The lost-focus
 * command formats the edited box, validates it and recomputes the related amount and ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using System.Windows.Input;
using System.Reflection;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using DetailEntities.SC;
using ETRIMP_Common;
using System.Windows.Controls;
using System.Data;
using System.Windows;
using ETRIMP_DetailCollectingApp.ViewModel;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdCysmViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// 表的列名
        /// </summary>
        private List<string> tableColsNamelist;

        /// <summary>
        /// 是否检查报关单对应的备案
        /// </summary>
        private bool isCheckSB;
        DataBizLogic thisbiz = new DataBizLogic();
        DradaZo.DetailCollectionBizLogic biz = new DetailCollectionBizLogic();

        private DetailEntities.SC.cysm_info bgdEntity;

        /// <summary>
        /// Per-field flags that the checks set to true so the form can mark the offending inputs.
        /// </summary>
        private ETRIMP_DetailCollectingApp.Model.SCCysmInfoIsErrorEntity erroEntity;

        /// <summary>
        /// 是否第一次加载
        /// </summary>
        public bool _isInital { get; set; }


        /// <summary>
        /// 是否申领状态
        /// </summary>
        public bool isDeclare { get; set; }


        /// <summary>
        /// 单据实体
        /// </summary>
        public DetailEntities.SC.cysm_info DataEntity
        {
            get { return bgdEntity; }
            set { bgdEntity = value; this.RaisePropertyChanged("DataEntity"); }
        }

        /// <summary>
        /// 错误信息实体
        /// </summary>
        public ETRIMP_DetailCollectingApp.Model.SCCysmInfoIsErrorEntity ErroEntity
        {
            get { return erroEntity; }
            set { erroEntity = value; this.RaisePropertyChanged("ErroEntity"); }
        }

        /// <summary>
        /// 报关单或备案的bizlogic
        /// </summary>
        DradaZo.DetailCollectionBizLogic sbBizLogic = new DetailCollectionBizLogic();

        public AddUpdCysmViewModel()
        {
            // These four names are handed to ResetDataEntiyValue when Initial reuses the last
            // saved record as the start of a new one.
            continueFields = new string[] { "sb_no", "cysm_ID", "creat_time", "creat_user" };
            isCheckSB = thisbiz.GetSBcmcodeFlag();
            this.IsAllEnabled = true;
            TableName = "sc_cysm_info";
            EntityName = "cysm_info";
            KeyFiled = "cysm_ID";
            tableColsNamelist = thisbiz.GetTableColNames(TableName);

            // Metadata keyed by property name; Submit reads its "Sqlwriteable" entry and the
            // lost-focus handler passes an entry to SetFormatValue, so a text box name missing
            // here throws there.
            _filedsInfo = new DetailCollectionBizLogic().LoadEntitiesDictionary((this.EntityName), "DetailEntities.SC");

            ErroEntity = new Model.SCCysmInfoIsErrorEntity();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            // An empty key means add mode; a non-empty key means edit mode.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // When continuing entry after a save, the previous record is reloaded as a
                // template; a key that no longer exists gives a new record.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = thisbiz.QueryEntityByColum<cysm_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new cysm_info();
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                // Every new record gets the current month in yyyyMM form and a fresh GUID key, so
                // a copy made from the last record never reuses that record's key.
                DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                DataEntity.cysm_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // Edit mode expects the key to match at least one row and takes the first.
                DataEntity = thisbiz.QueryEntityByColum<cysm_info>(TableName, KeyFiled, KeyValue)[0];
            }
            _isInital = false;
        }


        /// <summary>
        /// 提交检测数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> formDic = new Dictionary<string, object>();
                if (isDeclare) { }
                else
                {
                    DataEntity.sb_flag = "0";
                }
                // Each property must pass these filters in order: it must be a table column, and a
                // null value is skipped unless it is a string. A null string is turned into an
                // empty string and written back to the entity. The property must also have
                // metadata whose Sqlwriteable is "true" in any letter case.
                PropertyInfo[] p = DataEntity.GetType().GetProperties();
                for (int i = 0; i < p.Length; i++)
                {
                    if (!tableColsNamelist.Contains(p[i].Name))
                    {
                        continue;
                    }
                    if (p[i].GetValue(DataEntity, null) == null)
                    {
                        if (!p[i].PropertyType.Equals(typeof(System.String)))
                        {
                            continue;
                        }
                        string val = string.Empty;
                        p[i].SetValue(DataEntity, val, null);
                    }
                    if (!_filedsInfo.ContainsKey(p[i].Name))
                    {
                        continue;
                    }
                    if (!_filedsInfo[p[i].Name]["Sqlwriteable"].ToLower().Equals("true"))
                    {
                        continue;
                    }
                    // DateTime values are stored as yyyyMM text, so the day and time are dropped.
                    if (p[i].PropertyType.Equals(typeof(System.DateTime)))
                    {
                        formDic.Add(p[i].Name, ((DateTime)p[i].GetValue(DataEntity, null)).ToString("yyyyMM"));
                        continue;
                    }
                    formDic.Add(p[i].Name, p[i].GetValue(DataEntity, null));
                }
                bool isSucss = false;
                // With a key, the update dictionary takes the key from KeyValue; without one, the
                // entity's generated cysm_ID is added as the key.
                if (!string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    formDic[KeyFiled] = this.KeyValue;
                    isSucss = thisbiz.UpdateData(formDic, TableName, KeyFiled);
                }
                else
                {
                    formDic.Add(KeyFiled, DataEntity.cysm_ID);
                    // An insert counts as success only when a positive row count comes back.
                    isSucss = thisbiz.InsertData(formDic, TableName) > 0;
                }
                if (isSucss)
                {
                    // Passes KeyValue, which is empty after an insert and set after an update.
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, this.KeyValue)
;
                }

            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "动态调图方案提交错误");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + e.Message);
            }
        }


        /// <summary>
        /// 检查单据
        /// </summary>
        protected override void CheckAllValue()
        {
            // A fresh error entity clears every flag left by the previous check run.
            ErroEntity = new Model.SCCysmInfoIsErrorEntity();
            this.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            // A month that already has rows in sc_sb_info is rejected for this record as well.
            if (thisbiz.Get_tab_count("sc_sb_info", string.Format("sb_ym='{0}'", EscapeSql(DataEntity.sb_ym))) > 0)
            {
                DataGridOneItemsSource.Add("该备案预录年月已存在申报数据");
                ErroEntity.sb_ym = true;
            }
            if (DataEntity.cy_amt == 0)
            {
                DataGridOneItemsSource.Add("产业金额为0");
                ErroEntity.cy_amt = true;
            }
            if (DataEntity.cy_bl == 0)
            {
                DataGridOneItemsSource.Add("产业比例为0");
                ErroEntity.cy_bl = true;
            }

            CheckDate();

            // At least one of the two numbers is required; only when one is present do the format,
            // duplicate and existence checks run.
            if (string.IsNullOrWhiteSpace(DataEntity.bgd_no) && string.IsNullOrWhiteSpace(DataEntity.dlzm_no))
            {
                DataGridOneItemsSource.Add("动态调整方案编号与单一窗口回执号不能同时为空");
                ErroEntity.bgd_no = true;
                ErroEntity.dlzm_no = true;
            }
            else
            {
                CheckBgdNo();
                CheckBgdNoExists();
                CheckDlzmNoExists();
            }

            // Here only the amount equation is checked; the ratio is left unchanged.
            CalcAmount(false, true);

            CheckRatio();
        }


        /// <summary>
        /// 检查是否单号重复
        /// </summary>
        private void CheckBgdNo()
        {
            if (string.IsNullOrWhiteSpace(DataEntity.bgd_no))
            {
                return;
            }
            // For a number of 21 characters or more, index 18 (the 19th character) must be "2" and
            // indexes 19–20 must be "10"; both faults can be reported together.
            if (this.DataEntity.bgd_no.Length >= 21)
            {
                if (this.DataEntity.bgd_no.Substring(19, 2) != "10")
                {
                    ErroEntity.bgd_no = true;
                    DataGridOneItemsSource.Add("编号第20、21位类型应为<10>电子记录清单");
                }
                if (DataEntity.bgd_no.Substring(18, 1) != "2")
                {
                    ErroEntity.bgd_no = true;
                    DataGridOneItemsSource.Add("领用单据第19位编号必须为2");
                }
            }
            else
            {
                DataGridOneItemsSource.Add("动态调整方案编号长度不足21位");
                ErroEntity.bgd_no = true;
            }
            // A duplicate goes to the second message list and sets no error flag, unlike the other
            // failures here.
            int count = thisbiz.CheckBgdnoCount(TableName, DataEntity.bgd_no, DataEntity.sb_ym, this.KeyValue, this.KeyFiled);
            if (count > 0)
            {
                DataGridTwoItemsSource.Add("动态调整方案编号重复");
            }
        }


        /// <summary>
        /// 检查动态调整方案编号是否存在
        /// </summary>
        private void CheckBgdNoExists()
        {
            if (string.IsNullOrWhiteSpace(DataEntity.bgd_no))
            {
                return;
            }
            // The number must exist in sc_bgd_info for the same month; a null result, no table or
            // no rows all count as missing.
            using (DataSet ds = thisbiz.Sel_DataSet("sc_bgd_info", string.Format("bgd_no='{0}' and sb_ym='{1}'", EscapeSql(DataEntity.bgd_no), EscapeSql(DataEntity.sb_ym))))
            {
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    DataGridOneItemsSource.Add("动态调整方案编号不存在");
                    ErroEntity.bgd_no = true;
                }
            }
        }


        /// <summary>
        /// 检查单一窗口回执号是否存在
        /// </summary>
        private void CheckDlzmNoExists()
        {
            if (string.IsNullOrWhiteSpace(DataEntity.dlzm_no))
            {
                return;
            }
            // Same existence rule as for bgd_no, applied to dlzm_no within the record's month.
            using (DataSet ds = thisbiz.Sel_DataSet("sc_bgd_info", string.Format("dlzm_no='{0}' and sb_ym='{1}'", EscapeSql(DataEntity.dlzm_no), EscapeSql(DataEntity.sb_ym))))
            {
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                {
                    DataGridOneItemsSource.Add("单一窗口回执号不存在");
                    ErroEntity.dlzm_no = true;
                }
            }
        }


        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes for the hand-built filter strings, e.g. O'Neil becomes
            // O''Neil.
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 计算产业比例或检查产业金额
        /// </summary>
        /// <param name="setRatio">是否计算产业比例</param>
        /// <param name="checkAmount">是否检查产业金额</param>
        private void CalcAmount(bool setRatio, bool checkAmount)
        {
            // Requires exact equality, e.g. b_rmb_amt 300 and i_rmb_amt 200 need cy_amt 100.
            if (checkAmount && DataEntity.cy_amt != DataEntity.b_rmb_amt - DataEntity.i_rmb_amt)
            {
                DataGridOneItemsSource.Add("产业金额应等于贸易国别(地区)公式价格与免税品价格之差");
                ErroEntity.cy_amt = true;
            }
            if (setRatio && DataEntity.i_rmb_amt != 0)
            {
                // Percentage rounded to 5 places, e.g. cy_amt 50 and i_rmb_amt 200 give 25.00000;
                // any result above 9999.99999 is stored as that cap.
                decimal ratio = CommonFunctions.RoundDecimal(DataEntity.cy_amt / DataEntity.i_rmb_amt * new decimal(100), 5);
                if (ratio > Convert.ToDecimal(9999.99999))
                {
                    DataEntity.cy_bl = 9999.99999m;
                }
                else
                {
                    DataEntity.cy_bl = ratio;
                }
            }
        }


        /// <summary>
        /// 检查产业比例
        /// </summary>
        private void CheckRatio()
        {
            // When i_rmb_amt is zero, no ratio can be computed and any cy_bl passes this check.
            if (DataEntity.i_rmb_amt != 0)
            {
                decimal ratio = CommonFunctions.RoundDecimal(DataEntity.cy_amt / DataEntity.i_rmb_amt * new decimal(100), 5);
                // A computed ratio above the cap is not compared, so a capped cy_bl of 9999.99999
                // is not reported.
                if (ratio <= Convert.ToDecimal(9999.99999) && DataEntity.cy_bl != ratio)
                {
                    DataGridOneItemsSource.Add("产业比例应等于产业金额与免税品价格之比乘以100");
                    ErroEntity.cy_bl = true;
                }
            }
        }


        /// <summary>
        /// 检查日期格式
        /// </summary>
        private void CheckDate()
        {
            // A value that is not six characters long gets no message from this method.
            if (DataEntity.sb_ym.Length != 6)
            {
                return;
            }
            DateTime d;
            if (DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out d))
            {
                // A year more than one above the current year, or below 2000, is rejected; a text
                // that is not a valid yyyyMM month fails parsing and takes the else branch.
                if (d.Year > DateTime.Now.Year + 1)
                {
                    DataGridOneItemsSource.Add(string.Format("备案预录年月{0}不能大于当前年份加一年，如201512(2015年12月)", DateTime.Now.ToString("yyyyMM")));
                    ErroEntity.sb_ym = true;
                }
                if (d.Year < 2000)
                {
                    DataGridOneItemsSource.Add("备案预录年月格式错误，请确认输入是否正确，如201512(2015年12月)");
                    ErroEntity.sb_ym = true;
                }
            }
            else
            {
                DataGridOneItemsSource.Add("备案预录年月格式错误，请确认输入是否正确，如201512(2015年12月)");
                ErroEntity.sb_ym = true;
            }
        }


        /// <summary>
        /// 文本框失去焦点后计算金额与比例
        /// </summary>
        /// <param name="colname"></param>
        /// <param name="newValue"></param>
        private void CalcOnValueChanged(string colname, string newValue)
        {
            // Editing cy_amt recomputes cy_bl; editing b_rmb_amt recomputes cy_amt rounded to 2
            // places but does not recompute cy_bl here.
            if (colname.Equals("cy_amt"))
            {
                CalcAmount(true, false);
            }
            if (colname.Equals("b_rmb_amt"))
            {
                DataEntity.cy_amt = CommonFunctions.RoundDecimal(DataEntity.b_rmb_amt - DataEntity.i_rmb_amt, 2);
            }
        }


        #region 事件
        #region FocusCommand

        public ICommand LostFocusCommond
        {
            // Each read builds a new RelayCommand bound to LostFocusMethodCommand.
            get { return new RelayCommand<ExCommandParameter>(LostFocusMethodCommand); }
        }
        
        void LostFocusMethodCommand(ExCommandParameter para)
        {
            try
            {
                if (para.Sender is TextBox)
                {
                    TextBox tb = (TextBox)para.Sender;
                    // Formatting is skipped for text-changed events, so it runs only when the
                    // event is a real focus loss and not on every keystroke.
                    if (para.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, tb, _filedsInfo[tb.Name]);
                    }
                    if (tb.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(tb.Text))
                    {
                        // Pads short codes with leading zeros, e.g. "7" becomes "0007"; four or
                        // more characters stay unchanged.
                        DataEntity.sb_no = tb.Text.PadLeft(4, '0');
                    }
                    // Amount and ratio are recomputed only when the edited value passes
                    // CheckValue.
                    if (CheckValue(tb.Name, tb.Text, false, null, false))
                    {
                        CalcOnValueChanged(tb.Name, tb.Text);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged; the user sees no message from this handler.
                CommonFunctions.WriteExceptionLog(e, "文本框失去焦点事件执行错误");
            }
        }

        #endregion
        #endregion
    }
}
