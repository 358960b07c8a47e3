/*
 * Adds or edits one commodity-info record and saves it to the wft_cmdy_info table. Initial loads
 * the record being edited, or starts a new one (copied from the last saved record when one is
 * known) and gives it a fresh ID. Typing a tax-item code of four or more characters filters a
 * dropdown built from the global code table, and picking an entry fills the code, name and rate.
 * CheckAllValue gathers messages into two grids and flags fields on the error entity. Submit walks
 * the entity's properties by reflection to build column values, then inserts or updates and
 * refreshes the main grid; _isInital and _isGetPopValueTzCmcode stop TzCmcodeText's filtering side
 * effects while code sets it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_DetailCollectingApp.Model;
using TorvoNix;
using DetailEntities.SC;
using DetailEntities;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public class AddUpdSCCmdyInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Columns of the global code table read by IsValidCmcodeRow: a row is usable only when
        /// valid_flag holds "1" and its begin/end dates span the reference date.
        /// </summary>
        private const string CmcodeFlagColumn = "valid_flag";
        private const string CmcodeFlagValue = "1";
        private const string BeginDateColumn = "begin_date";
        private const string EndDateColumn = "end_date";

        /// <summary>
        /// Column names of TableName, loaded in the constructor; Submit skips any entity property
        /// whose name is not in this list.
        /// </summary>
        private List<string> _filedNames;
        private bool _isSBcmcodeFlag;
        private DataBizLogic DBDataBizLogic = new DataBizLogic();
        private DetailCollectionBizLogic DTDetailCollectionBizLogic = new DetailCollectionBizLogic();
        private cmdy_info _DataEntity;
        private WMCmdyInfoIsErrorEntity _ErroEntity;
        /// <summary>
        /// True only while IsBottomClickTzCmcode writes TzCmcodeText, so the setter neither
        /// re-filters nor clears the name it is about to fill.
        /// </summary>
        public bool _isGetPopValueTzCmcode = false;
        private bool _IsBottomListOpenTzCmcode;
        /// <summary>
        /// Starts as an empty table and is replaced by each call to FilterTzCmcode.
        /// </summary>
        private DataTable _BottomCollectionTzCmcode = new DataTable();//新建一个空的数据集合
        private DataRowView _BottomCollectionSelectedItemTzCmcode;
        private string _TzCmcodeText;
        private DateTime? _TextLjDate;
        private DateTime? _TextSbDate;
        private DetailCollectionBizLogic BI_DetailCollectionBizLogic = new DetailCollectionBizLogic();

        /// <summary>
        /// True for the length of Initial, so loading tz_cmcode into TzCmcodeText neither opens the
        /// dropdown nor wipes tz_cmname.
        /// </summary>
        public bool _isInital { get; set; }
        public bool isDeclare { get; set; }
        public cmdy_info DataEntity
        {
            get { return _DataEntity; }
            set { _DataEntity = value; this.RaisePropertyChanged(() => DataEntity); }
        }
        public WMCmdyInfoIsErrorEntity ErroEntity
        {
            get { return _ErroEntity; }
            set { _ErroEntity = value; this.RaisePropertyChanged(() => ErroEntity); }
        }
        public bool IsBottomListOpenTzCmcode
        {
            get { return _IsBottomListOpenTzCmcode; }
            set { _IsBottomListOpenTzCmcode = value; this.RaisePropertyChanged(() => IsBottomListOpenTzCmcode); }
        }
        public DataTable BottomCollectionTzCmcode
        {
            get { return _BottomCollectionTzCmcode; }
            set { _BottomCollectionTzCmcode = value; this.RaisePropertyChanged(() => BottomCollectionTzCmcode); }
        }
        public DataRowView BottomCollectionSelectedItemTzCmcode
        {
            get { return _BottomCollectionSelectedItemTzCmcode; }
            set { _BottomCollectionSelectedItemTzCmcode = value; this.RaisePropertyChanged(() => BottomCollectionSelectedItemTzCmcode); }
        }
        public string TzCmcodeText
        {
            get { return _TzCmcodeText; }
            // Always copies the text to DataEntity.tz_cmcode, so DataEntity must already exist. On
            // user input "8471" filters the list and "847" closes it; either way tz_cmname is
            // cleared, since the old name may no longer match the code.
            set
            {
                _TzCmcodeText = value;
                DataEntity.tz_cmcode = value;
                if (_isGetPopValueTzCmcode == false)
                {
                    if (!_isInital)
                    {
                        if (value.Length >= 4)
                        {
                            FilterTzCmcode(cmdy_info._tz_cmcode, value);
                        }
                        else
                        {
                            IsBottomListOpenTzCmcode = false;
                        }
                        DataEntity.tz_cmname = string.Empty;
                    }
                }
                this.RaisePropertyChanged(() => TzCmcodeText);
            }
        }
        public DateTime? TextLjDate
        {
            get { return _TextLjDate; }
            set
            {
                _TextLjDate = value;
                // A cleared picker is stored on the entity as 1900-01-01, so the entity date
                // always holds a value while the screen shows it empty.
                if (!value.HasValue)
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                }
                else
                {
                    DataEntity.lj_date = value.Value;
                }
                base.RaisePropertyChanged(() => TextLjDate);
            }
        }
        public DateTime? TextSbDate
        {
            get { return _TextSbDate; }
            set
            {
                _TextSbDate = value;
                // Same mapping as TextLjDate: an empty picker stores 1900-01-01 in sb_date.
                if (!value.HasValue)
                {
                    DataEntity.sb_date = new DateTime(1900, 1, 1);
                }
                else
                {
                    DataEntity.sb_date = value.Value;
                }
                base.RaisePropertyChanged(() => TextSbDate);
            }
        }

        /// <summary>
        /// Construction
        /// </summary>
        public AddUpdSCCmdyInfoViewModel()
        {
            TableName = "wft_cmdy_info";//指定表名
            EntityName = "DetailEntities.SC.cmdy_info";
            KeyFiled = cmdy_info._cmdy_ID;
            // Fields handed to ResetDataEntiyValue when Initial starts a new record from the last
            // one.
            this.continueFields = new string[] { cmdy_info._sb_no, cmdy_info._sb_flag, cmdy_info._sb_ym, cmdy_info._sb_date, cmdy_info._LJ_date, cmdy_info._cmcode, cmdy_info._cmname, cmdy_info._tz_cmcode, cmdy_info._wft_bgd1_info_ID };
            this.IsAllEnabled = true;
            ErroEntity = new WMCmdyInfoIsErrorEntity();//实例化每个控件的返回错误实体
            _isSBcmcodeFlag = DBDataBizLogic.GetSBcmcodeFlag();
            _filedNames = DBDataBizLogic.GetTableColNames(this.TableName);//加载提单各字段名称集合

            #region Datacollection实现
            DetailCollectionBizLogic entitiesBizLogic = new DetailCollectionBizLogic();
            // Per-property settings keyed by property name; Submit reads their "IsSave" entry and
            // LostFocus passes an entry to SetFormatValue.
            this._filedsInfo = entitiesBizLogic.LoadEntitiesDictionary(this.EntityName, "Entities");
            #endregion
        }
        /// <summary>
        /// 初始加载DataEntity
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            // A non-empty KeyValue means edit mode, and indexing [0] expects the query to return
            // the record.
            if (!string.IsNullOrWhiteSpace(this.KeyValue))
            {
                DataEntity = DBDataBizLogic.QueryEntityByColum<cmdy_info>(this.TableName, this.KeyFiled, this.KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
                TextSbDate = DataEntity.sb_date;
            }
            else
            {
                // Without a key, the record last saved (LastKeyValue) is reloaded as a template if
                // no entity is already held.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = DBDataBizLogic.QueryEntityByColum<cmdy_info>(this.TableName, this.KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    // A blank record gets the current month as a six-digit yyyyMM sb_ym.
                    DataEntity = new cmdy_info();
                    TextLjDate = DateTime.Now;
                    cmdy_info asd = DataEntity;
                    DateTime dtime = DateTime.Now;
                    asd.sb_ym = dtime.ToString("yyyyMM");
                    // Clearing both pickers leaves the form dates empty and the entity dates at
                    // 1900-01-01.
                    TextLjDate = null;
                    TextSbDate = null;
                }
                else
                {
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                    TextSbDate = DataEntity.sb_date;
                }
                // Every non-edit path, including one started from a copied record, gets a new
                // 32-hex-digit ID ("N" format has no hyphens), so an insert never reuses the old
                // key.
                DataEntity.cmdy_ID = Guid.NewGuid().ToString("N");
            }
            // Because _isInital is still true, this only syncs the text box and does not filter or
            // clear the name.
            TzCmcodeText = DataEntity.tz_cmcode;
            _isInital = false;
        }
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> DicFieldsValues = new Dictionary<string, object>();
                // A record not saved in declare mode is always stored with sb_flag "0".
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "0";
                }
                foreach (var item in DataEntity.GetType().GetProperties())
                {
                    // Properties are kept only if they are table columns; null strings become
                    // empty (written back onto the entity even if later skipped), other nulls are
                    // dropped, and fields whose settings lack an IsSave of "true" (any case) are
                    // left out.
                    if (!_filedNames.Contains(item.Name))
                    {
                        continue;
                    }
                    if (item.GetValue(DataEntity, null) == null)
                    {
                        if (!item.PropertyType.Equals(typeof(string)))
                        {
                            continue;
                        }
                        item.SetValue(DataEntity, string.Empty, null);
                    }
                    if (!_filedsInfo.ContainsKey(item.Name))
                    {
                        continue;
                    }
                    if (!_filedsInfo[item.Name]["IsSave"].ToString().ToLower().Equals("true"))
                    {
                        continue;
                    }
                    if (item.PropertyType.Equals(typeof(DateTime)))
                    {
                        // DateTime values are written as text in the shared dateFormat, so a
                        // cleared date goes out as 1900-01-01 in that format.
                        DicFieldsValues.Add(item.Name, ((DateTime)item.GetValue(DataEntity, null)).ToString(ETRIMP_Common.CommonFunctions.dateFormat));
                    }
                    else
                    {
                        DicFieldsValues.Add(item.Name, item.GetValue(DataEntity, null));
                    }
                }
                bool isSubmitSuccess;
                // Insert adds the new cmdy_ID under the key column and succeeds when at least one
                // row is affected; update overwrites the key entry with KeyValue.
                if (string.IsNullOrWhiteSpace(this.KeyValue))
                {
                    DicFieldsValues.Add(this.KeyFiled, DataEntity.cmdy_ID);
                    isSubmitSuccess = DBDataBizLogic.InsertData(DicFieldsValues, this.TableName) > 0;
                }
                else
                {
                    DicFieldsValues[this.KeyFiled] = this.KeyValue;
                    isSubmitSuccess = DBDataBizLogic.UpdateData(DicFieldsValues, this.TableName, this.KeyFiled);
                }
                // The grid is refreshed only after a successful save. Exceptions are logged and
                // reported to the user, and not rethrown.
                if (isSubmitSuccess)
                {
                    //刷新表格
                    DetailCollectingViewModel.instance.RefreshCollection(DataEntity, this.KeyValue);
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "AddUpdWftCmdyInfoViewModel提交方法Submit");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }
        protected override void CheckAllValue()
        {
            // Grid one gets messages that flag a field on ErroEntity; grid two gets the duplicate
            // bill number notice, which flags none. Both grids and the error entity are reset on
            // every run.
            base.DataGridOneItemsSource.Clear();
            base.DataGridTwoItemsSource.Clear();
            ErroEntity = new WMCmdyInfoIsErrorEntity();
            base.BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            // Any wft_bgd1_info row with the same sb_ym counts as a repeated declaration; quotes
            // in sb_ym are doubled before being put into the filter text.
            if (DBDataBizLogic.Get_tab_count("wft_bgd1_info", string.Format("sb_ym='{0}'", ToSqlLiteralText(DataEntity.sb_ym))) > 0)
            {
                base.DataGridOneItemsSource.Add("申报年月已存在，不能重复申报！");
                ErroEntity.sb_ym = true;
            }
            CheckSbYm();
            // Validates only: the name and rate are not filled here, and a missing code is
            // reported.
            CheckTzCmcode(false, true);

            // With both numbers blank the method returns early, so CheckBgdNo is skipped; the
            // sb_ym and code checks above have already run.
            if (string.IsNullOrWhiteSpace(DataEntity.bgd_no) && string.IsNullOrWhiteSpace(DataEntity.dlzm_no))
            {
                base.DataGridOneItemsSource.Add("报关单号与电子账册号不能同时为空！");
                ErroEntity.bgd_no = true;
                ErroEntity.dlzm_no = true;
                return;
            }
            if (!string.IsNullOrWhiteSpace(DataEntity.bgd_no))
            {
                CheckBgdNo();
            }
        }
        private static string ToSqlLiteralText(string value)
        {
            // Doubles single quotes for a SQL string literal, e.g. O'N becomes O''N; null becomes
            // an empty string.
            return (value ?? string.Empty).Replace("'", "''");
        }
        /// <summary>
        /// 校验报关单号
        /// </summary>
        private void CheckBgdNo()
        {
            // Needs at least 21 characters. The 19th character (index 18) must be "1" and the
            // 20th–21st (indices 19–20) must not be "00"; a number ending "...101" passes both,
            // while one ending "...100" fails the second.
            if (DataEntity.bgd_no.Length < 21)
            {
                base.DataGridOneItemsSource.Add("报关单号长度不足！");
                ErroEntity.bgd_no = true;
            }
            else
            {
                if (DataEntity.bgd_no.Substring(19, 2).Equals("00"))
                {
                    base.DataGridOneItemsSource.Add("报关单号第20、21位不正确！");
                    ErroEntity.bgd_no = true;
                }
                if (!DataEntity.bgd_no.Substring(18, 1).Equals("1"))
                {
                    base.DataGridOneItemsSource.Add("报关单号第19位不正确！");
                    ErroEntity.bgd_no = true;
                }
            }
            // The duplicate lookup runs even when the format checks failed, and its result goes to
            // grid two without flagging bgd_no.
            int count = DBDataBizLogic.CheckBgdnoCount(this.TableName, DataEntity.bgd_no, DataEntity.sb_ym, this.KeyValue, this.KeyFiled);
            if (count > 0)
            {
                base.DataGridTwoItemsSource.Add("报关单号已存在！");
            }
        }
        /// <summary>
        /// 校验申报年月
        /// </summary>
        private void CheckSbYm()
        {
            DateTime sbYm;
            // Only a value of exactly six characters is checked here; any other length returns
            // with no message.
            if (DataEntity.sb_ym.Length != 6)
            {
                return;
            }
            // With a null provider, TryParseExact uses the current culture; "202513" fails as
            // month 13.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, DateTimeStyles.None, out sbYm))
            {
                base.DataGridOneItemsSource.Add("申报年月格式不正确！");
                ErroEntity.sb_ym = true;
                return;
            }
            // Next year is accepted but the year after is not; years before 2000, such as
            // "199912", are rejected as badly formed.
            if (sbYm.Year > DateTime.Now.Year + 1)
            {
                base.DataGridOneItemsSource.Add(string.Format("申报年月不能大于{0}！", DateTime.Now.ToString(ETRIMP_Common.CommonFunctions.dateFormat)));
                ErroEntity.sb_ym = true;
            }
            if (sbYm.Year < 2000)
            {
                base.DataGridOneItemsSource.Add("申报年月格式不正确！");
                ErroEntity.sb_ym = true;
            }
        }
        /// <summary>
        /// 校验税目备案编码，并按需赋值名称与税率
        /// </summary>
        private void CheckTzCmcode(bool isSetName, bool isShowError)
        {
            // The reference date comes from GetDefultLjdate using lj_date and sb_ym, and the code
            // must be valid on it. The first matching row supplies tz_cmname and tz_tsl when
            // isSetName is set; with no match the error is reported only when isShowError is set.
            string ljDate = BI_DetailCollectionBizLogic.GetDefultLjdate(DataEntity.lj_date.ToString(ETRIMP_Common.CommonFunctions.dateFormat), DataEntity.sb_ym);
            DataTable cmcodeTable = GlobalSystemParam.DTCmcodeInfo;
            DataRow[] rows = cmcodeTable.AsEnumerable().Where(row => IsValidCmcodeRow(row, DataEntity.tz_cmcode, ljDate)).ToArray();
            if (rows.Length > 0)
            {
                if (isSetName)
                {
                    DataEntity.tz_cmname = rows[0][cmdy_info._cmname].ToString();
                    DataEntity.tz_tsl = ETRIMP_Common.CommonFunctions.ToDecimal(rows[0][cmdy_info._tsl].ToString());
                }
            }
            else if (isShowError)
            {
                base.DataGridOneItemsSource.Add("税目备案编码不存在或已失效！");
                ErroEntity.tz_cmcode = true;
            }
        }
        /// <summary>
        /// 根据商品编码赋值名称与税率
        /// </summary>
        private void SetCmnameByCmcode()
        {
            // Nothing is looked up for an empty code, and when no row matches, cmname and tsl keep
            // their previous values.
            if (string.IsNullOrWhiteSpace(DataEntity.cmcode))
            {
                return;
            }
            string ljDate = BI_DetailCollectionBizLogic.GetDefultLjdate(DataEntity.lj_date.ToString(ETRIMP_Common.CommonFunctions.dateFormat), DataEntity.sb_ym);
            DataTable cmcodeTable = GlobalSystemParam.DTCmcodeInfo;
            DataRow[] rows = cmcodeTable.AsEnumerable().Where(row => IsValidCmcodeRow(row, DataEntity.cmcode, ljDate)).ToArray();
            if (rows.Length <= 0)
            {
                // A code longer than eight characters is retried by its first eight, e.g.
                // "8471300000" as "84713000", under the same flag and date rules.
                if (DataEntity.cmcode.Length > 8)
                {
                    rows = cmcodeTable.AsEnumerable().Where(row => IsValidCmcodeRow(row, DataEntity.cmcode.Substring(0, 8), ljDate)).ToArray();
                }
                else
                {
                    // For a code of eight or fewer characters the fallback checks only code and
                    // valid_flag, without the date window.
                    rows = cmcodeTable.AsEnumerable().Where(row => row[cmdy_info._cmcode].Equals(DataEntity.cmcode.Substring(0, 8)) && row[CmcodeFlagColumn].ToString().Equals(CmcodeFlagValue)).ToArray();
                }
            }
            if (rows.Length > 0)
            {
                DataEntity.cmname = rows[0][cmdy_info._cmname].ToString();
                DataEntity.tsl = ETRIMP_Common.CommonFunctions.ToDecimal(rows[0][cmdy_info._tsl].ToString());
            }
        }
        private bool IsValidCmcodeRow(DataRow row, string cmcode, string ljDate)
        {
            // Both date bounds are inclusive, so a reference date equal to begin_date or end_date
            // still matches.
            return row[cmdy_info._cmcode].Equals(cmcode)
                && row[CmcodeFlagColumn].ToString().Equals(CmcodeFlagValue)
                && ETRIMP_Common.CommonFunctions.ToDateTime(row[BeginDateColumn].ToString()) <= ETRIMP_Common.CommonFunctions.ToDateTime(ljDate)
                && ETRIMP_Common.CommonFunctions.ToDateTime(row[EndDateColumn].ToString()) >= ETRIMP_Common.CommonFunctions.ToDateTime(ljDate);
        }
        /// <summary>
        /// 按输入过滤税目备案编码下拉列表
        /// </summary>
        private void FilterTzCmcode(string fieldName, string cmcode)
        {
            // Unlike the validation checks, this passes the raw lj_date and sb_ym to
            // FilterCmcodeInfo and opens the list whatever it returns.
            string ljDate = DataEntity.lj_date.ToString(ETRIMP_Common.CommonFunctions.dateFormat);
            string sbYm = DataEntity.sb_ym;
            BottomCollectionTzCmcode = BI_DetailCollectionBizLogic.FilterCmcodeInfo(GlobalSystemParam.DTCmcodeInfo, ljDate, sbYm, cmcode);
            IsBottomListOpenTzCmcode = true;
        }
        #region Parentcode
        public ICommand LostFocusCommond
        {
            get
            {
                // A new command object is created on every read of the property.
                return new RelayCommand<ExCommandParameter>(LostFocus);
            }
        }
        private void LostFocus(ExCommandParameter parameter)
        {
            try
            {
                if (parameter.Sender is TextBox)
                {
                    TextBox tb = (TextBox)parameter.Sender;//转换为文本对象
                    if (parameter.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs args = parameter.EventArgs as KeyEventArgs;
                        // On the tax-item code box only Return goes on to commit; other keys
                        // return so typing does not trigger lookup.
                        if (args.Key != Key.Return && tb.Name.Equals(cmdy_info._tz_cmcode))
                        {
                            return;
                        }
                    }
                    else if (tb.Name.Equals(cmdy_info._tz_cmcode) && IsBottomListOpenTzCmcode)
                    {
                        return;
                    }
                    // Formatting runs for every event except TextChanged; a box name missing from
                    // _filedsInfo throws here and is only logged.
                    if (parameter.EventArgs.GetType() != typeof(TextChangedEventArgs))
                    {
                        base.SetFormatValue(DataEntity, tb, _filedsInfo[tb.Name]);
                    }
                    IsBottomListOpenTzCmcode = false;
                    if (tb.Name.Equals(cmdy_info._sb_no) && !string.IsNullOrWhiteSpace(tb.Text))
                    {
                        // Pads the declaration serial to four digits, e.g. "7" becomes "0007";
                        // five or more digits are kept as is.
                        DataEntity.sb_no = tb.Text.PadLeft(4, '0');//处理申报序号不足4位
                    }
                    // Dependent fields are filled only when CheckValue passes; errors in this
                    // handler are logged and not shown to the user.
                    if (CheckValue(tb.Name, tb.Text, false, null, false))
                    {
                        FillInfoByFieldName(tb.Name, tb.Text);
                    }
                }

            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "AddUpdSCCmdyInfoViewModel失去焦点LostFocus");
            }
        }
        private void FillInfoByFieldName(string name, string text)
        {
            // The code box fills tz_cmname and tz_tsl without adding a message; the goods code box
            // fills cmname and tsl.
            if (name.Equals(cmdy_info._tz_cmcode))
            {
                CheckTzCmcode(true, false);
            }
            if (name.Equals(cmdy_info._cmcode))
            {
                SetCmnameByCmcode();
            }
        }
        #endregion
        #region 第5行 商品税名税目备案编码
        public ICommand IsBottomClickCommandTzCmcode
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(IsBottomClickTzCmcode);
            }
        }

        private void IsBottomClickTzCmcode(ExCommandParameter parameter)
        {
            // Nothing happens without a selected row; keyboard events act only on Return, which is
            // marked handled so it goes no further, while other events proceed at once.
            if (BottomCollectionSelectedItemTzCmcode == null)
            {
                return;
            }
            if (parameter.EventArgs is KeyEventArgs)
            {
                KeyEventArgs args = parameter.EventArgs as KeyEventArgs;
                if (args.Key != Key.Return)
                {
                    return;
                }
                args.Handled = true;
            }
            // The flag is raised before TzCmcodeText is set so its setter does not re-filter or
            // blank tz_cmname, then the name and rate are copied from the selected row and the
            // flag is lowered.
            _isGetPopValueTzCmcode = true;
            TzCmcodeText = BottomCollectionSelectedItemTzCmcode[cmdy_info._cmcode].ToString();
            DataEntity.tz_tsl = ETRIMP_Common.CommonFunctions.ToDecimal(BottomCollectionSelectedItemTzCmcode[cmdy_info._tsl].ToString());
            DataEntity.tz_cmname = BottomCollectionSelectedItemTzCmcode[cmdy_info._cmname].ToString();
            IsBottomListOpenTzCmcode = false;
            _isGetPopValueTzCmcode = false;
        }
        #endregion
    }
}
