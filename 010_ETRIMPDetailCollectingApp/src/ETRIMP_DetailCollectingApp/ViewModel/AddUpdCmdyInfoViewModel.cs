/*
 * Edits one cmdy_info record and saves it to the cmdy_info_inp table. Initial either loads the
 * record named by KeyValue for update, or prepares a new one, which may start from the record
 * named by LastKeyValue. Submit writes the chosen properties through DataBiz as an insert or an
 * update, then refreshes the list of either DBTSViewModel or DetailCollectingViewModel. Text box
 * events go through TextBoxLostFocus, which normalizes some fields, validates them and looks codes
 * up in GlobalSystemParam.DTCmcodeInfo. Typing into TzCmcodeText opens a result popup, and
 * BottomClickTzCmcode copies the chosen row back. The _isInital and _isGetPopValueTzCmcode flags
 * stop the search and the name clearing while values are set by code.
 */
using TorvoNix;
using ETRIMP_DetailCollectingApp.Model;
using System.Data;
using ETRIMP_Common;
using System;
using ElraDor.WPFWindow;
using DetailEntities.WM;
using System.Windows.Input;
using ElraDor.Helper;
using System.Linq;
using System.Windows.Controls;
using System.Reflection;
using System.Collections.Generic;
using DetailEntities;
using ElraDor.Interactivity;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class AddUpdCmdyInfoViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Picks the DBTS path: Submit sets flag to "dzsb" and refreshes DBTSViewModel instead of
        /// DetailCollectingViewModel, and CheckAllValue passes it on to CheckWmShFlag.
        /// </summary>
        public bool IsDBTS = false;

        /// <summary>
        /// Column names of cmdy_info_inp, loaded once in the constructor; Submit skips every entity
        /// property whose name is not in this list.
        /// </summary>
        private List<string> _colNames;
        private bool _sbCmcodeFlag;
        /// <summary>
        /// 是否正在初始化
        /// </summary>
        public bool _isInital { get; set; }
        /// <summary>
        /// When false, Submit marks the record with sb_flag "1" before saving.
        /// </summary>
        public bool isDeclare { get; set; }
        /// <summary>
        /// 报关数据
        /// </summary>
        private cmdy_info _dataEntity;
        /// <summary>
        /// The TzCmcodeText, TextLjDate and TextSbDate setters write straight into this entity, so
        /// it must be set before any of them is assigned; Initial assigns it first.
        /// </summary>
        public cmdy_info DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }
        /// <summary>
        /// 错误数据
        /// </summary>
        private WMCmdyInfoIsErrorEntity _erroEntity;
        /// <summary>
        /// CheckAllValue replaces this with a new instance on each run, so error flags from an
        /// earlier check do not carry over.
        /// </summary>
        public WMCmdyInfoIsErrorEntity ErroEntity
        {
            get { return _erroEntity; }
            set
            {
                _erroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }
        private bool _isBottomListOpenTzCmcode = false;
        private DataBizLogic DataBiz = new DataBizLogic();
        /// <summary>
        /// Used only for CheckWmShFlag; the code lookups go through jkDetailBiz.
        /// </summary>
        private DetailCollectionBizLogic DetailCollectionBiz = new DetailCollectionBizLogic();
        /// <summary>
        /// Besides showing the popup, this also makes TextBoxLostFocus ignore non-key events on the
        /// tz_cmcode box while the popup is open.
        /// </summary>
        public bool IsBottomListOpenTzCmcode
        {
            get { return _isBottomListOpenTzCmcode; }
            set
            {
                _isBottomListOpenTzCmcode = value;
                RaisePropertyChanged("IsBottomListOpenTzCmcode");
            }
        }
        /// <summary>
        /// Replaced as a whole on each SearchTzCmcode call.
        /// </summary>
        private DataTable _bottomCollectionTzCmcode = new DataTable();
        /// <summary>
        /// 税则查询的结果
        /// </summary>
        public DataTable BottomCollectionTzCmcode
        {
            get { return _bottomCollectionTzCmcode; }
            set
            {
                _bottomCollectionTzCmcode = value;
                RaisePropertyChanged("BottomCollectionTzCmcode");
            }
        }
        /// <summary>
        /// 税则查询结果选中的值
        /// </summary>
        private DataRowView _bottomCollectionSelectedItemTzCmcode;
        public DataRowView BottomCollectionSelectedItemTzCmcode
        {
            get { return _bottomCollectionSelectedItemTzCmcode; }
            set
            {
                _bottomCollectionSelectedItemTzCmcode = value;
                RaisePropertyChanged("BottomCollectionSelectedItemTzCmcode");
            }
        }
        private string _tzCmcodeText;
        /// <summary>
        /// True only while BottomClickTzCmcode assigns TzCmcodeText, so the setter neither searches
        /// again nor clears the name it is about to fill.
        /// </summary>
        public bool _isGetPopValueTzCmcode = false;// 是否从税则查询结果中取值
        private DetailCollectionBizLogic jkDetailBiz = new DetailCollectionBizLogic();
        public string TzCmcodeText
        {
            get { return _tzCmcodeText; }
            set
            {
                _tzCmcodeText = value;
                // Copied into the entity at once, before any check, so the entity always matches
                // the box.
                DataEntity.tz_cmcode = value;
                // Skipped while Initial runs or while a popup row is being applied, so loading or
                // choosing a value neither opens the popup nor wipes tz_cmname.
                if (!_isInital && !_isGetPopValueTzCmcode)
                {
                    // Four or more characters start a search: "8471" opens the popup, while "847"
                    // closes it.
                    if (value.Length >= 4)
                        SearchTzCmcode("tz_cmcode", value);
                    else
                        IsBottomListOpenTzCmcode = false;
                    // The typed code may no longer match the old name; a lookup with filling or a
                    // popup choice sets it again.
                    DataEntity.tz_cmname = string.Empty;
                }
                RaisePropertyChanged("TzCmcodeText");
            }
        }
        private DateTime? _textLjDate;
        public DateTime? TextLjDate
        {
            get { return _textLjDate; }
            set
            {
                _textLjDate = value;
                // An empty picker is stored as the entity value 1900-01-01, because the entity
                // field takes a plain date.
                if (!value.HasValue)
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.lj_date = value.Value;
                RaisePropertyChanged("TextLjDate");
            }
        }
        private DateTime? _textSbDate;

        public DateTime? TextSbDate
        {
            get { return _textSbDate; }
            set
            {
                _textSbDate = value;
                // Same rule as TextLjDate: an empty picker stores 1900-01-01 in sb_date.
                if (!value.HasValue)
                    DataEntity.sb_date = new DateTime(1900, 1, 1);
                else
                    DataEntity.sb_date = value.Value;
                RaisePropertyChanged("TextSbDate");
            }
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        public AddUpdCmdyInfoViewModel()
        {
            //表和key字段初始化
            TableName = "cmdy_info_inp";
            // KeyFiled is the key column; Submit uses it for inserts and updates, and Initial uses
            // it for queries.
            EntityName = "cmdy_info";
            KeyFiled = "cmdy_ID";
            // Field names handed to ResetDataEntiyValue when a new record starts from the
            // previously saved one.
            continueFields = new string[] {
                "dlzm_no",
                "sb_pc",
                "sb_no",
                "rkjj_flag",
                "lj_date",
                "sb_date",
                "gross_wt",
                "cmcode",
                "cmname",
                "tz_cmcode",
                "sb_ym"
            };
            IsAllEnabled = true;

            //错误数据
            ErroEntity = new WMCmdyInfoIsErrorEntity();

            // The constructor queries the database, so creating this view model needs a working
            // DataBiz connection.
            _sbCmcodeFlag = DataBiz.GetSBcmcodeFlag();
            _colNames = DataBiz.GetTableColNames(TableName);

            //列初始化
            DetailCollectionBizLogic biz = new DetailCollectionBizLogic();
            // Field settings keyed by property name. Submit reads their "CodeTs" entry, and
            // TextBoxLostFocus looks them up by text box name, so box names must match these keys.
            _filedsInfo = biz.LoadEntitiesDictionary(EntityName, string.Empty);
        }

        public override void Initial()
        {
            _isInital = true;
            // An empty KeyValue means a new record; otherwise the existing row is loaded for
            // update.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                // The last saved record is used as a template only when no entity is set yet.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                    DataEntity = DataBiz.QueryEntityByColum<cmdy_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();

                //默认值设置
                if (DataEntity == null)
                {
                    DataEntity = new cmdy_info();
                    // Together these end with lj_date and sb_date set to 1900-01-01 and both
                    // pickers empty.
                    TextLjDate = DateTime.Now;
                    TextLjDate = null;
                    TextSbDate = null;
                }
                else
                {
                    // The template is reset with continueFields, and its dates are pushed into the
                    // pickers.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                    TextSbDate = DataEntity.sb_date;
                }

                // Every new record gets the current year-month as six digits and a fresh GUID key,
                // so a record built from a template never reuses the template's key.
                DataEntity.sb_ym = DateTime.Now.ToString("yyyyMM");
                DataEntity.cmdy_ID = Guid.NewGuid().ToString();
            }
            else
            {
                // Takes the first row without checking, so KeyValue must exist in the table.
                DataEntity = DataBiz.QueryEntityByColum<cmdy_info>(TableName, KeyFiled, KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
                TextSbDate = DataEntity.sb_date;
            }
            // Runs while _isInital is still true, so it only syncs the box and the entity and
            // starts no search.
            TzCmcodeText = DataEntity.tz_cmcode;

            _isInital = false;
        }

        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Only in non-declare mode is the record marked as declared, and as "dzsb" on the
                // DBTS path.
                if (!isDeclare)
                {
                    DataEntity.sb_flag = "1";
                    if (IsDBTS)
                        DataEntity.flag = "dzsb";
                }
                // Reflection over all public properties; only the ones that pass the filters below
                // go into the insert or update dictionary.
                PropertyInfo[] infos = DataEntity.GetType().GetProperties();

                foreach (PropertyInfo info in infos)
                {
                    if (!_colNames.Contains(info.Name))
                        continue;
                    // A null string is saved as an empty string. A null value of any other type is
                    // left out of the dictionary.
                    if (info.GetValue(DataEntity, null) == null)
                    {
                        if (!info.PropertyType.Equals(typeof(string)))
                            continue;
                        info.SetValue(DataEntity, string.Empty, null);
                    }
                    // Only fields whose CodeTs setting equals "code_ts_y", in any letter case, are
                    // written; all others keep their stored value.
                    if (!_filedsInfo.ContainsKey(info.Name))
                        continue;
                    if (!_filedsInfo[info.Name]["CodeTs"].ToLower().Equals("code_ts_y"))
                        continue;
                    //类型匹配
                    if (info.PropertyType.Equals(typeof(DateTime)))
                    {
                        //日期格式保存
                        dict.Add(info.Name, ((DateTime)info.GetValue(DataEntity, null)).ToString("yyyy-MM-dd"));
                        // Dates are saved as "yyyy-MM-dd" text, so the empty-picker value becomes
                        // "1900-01-01".
                        continue;
                    }
                    dict.Add(info.Name, info.GetValue(DataEntity, null));
                }

                bool isSuccess = false;
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // The insert adds the GUID made in Initial as the key and counts any affected
                    // row as success.
                    dict.Add(KeyFiled, DataEntity.cmdy_ID);
                    isSuccess = DataBiz.InsertData(dict, TableName) > 0;
                }
                else
                {
                    // The indexer form replaces any key value already collected, so the update
                    // always targets KeyValue.
                    dict[KeyFiled] = KeyValue;
                    isSuccess = DataBiz.UpdateData(dict, TableName, KeyFiled);
                }

                if (isSuccess)
                {
                    // The list is refreshed only after a successful save; KeyValue is passed on
                    // as-is and is empty for a new record.
                    if (IsDBTS)
                        DBTSViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                    else
                        DetailCollectingViewModel.instance.RefreshCollection(DataEntity, KeyValue);
                }
                else
                    ETRIMP_MessageBoxWPF.Show(null, "保存失败");
            }
            catch (Exception ex)
            {
                // Errors are logged and shown in a message box but not rethrown, so the caller
                // carries on either way.
                CommonFunctions.WriteExceptionLog(ex, "WMCmdyInfo_ADD中存盘出现异常");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 进出口数据录入用，判断数据是否合法
        /// </summary>
        protected override void CheckAllValue()
        {
            // Both message lists and all error flags are cleared first, so each check reports only
            // the current state.
            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            ErroEntity = new WMCmdyInfoIsErrorEntity();
            // Order of checks: base field checks, the CheckWmShFlag check, then sb_ym, then
            // whether the tz code exists (reporting only, no filling).
            BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);
            DetailCollectionBiz.CheckWmShFlag(DataEntity, DataGridOneItemsSource, ErroEntity, IsDBTS);
            CheckSbYm();
            LoadTzCmcodeInfo(false, true);
            //判断必填项
            if (string.IsNullOrWhiteSpace(DataEntity.bgd_no) && string.IsNullOrWhiteSpace(DataEntity.dlzm_no))
            {
                DataGridOneItemsSource.Add("报关单号和代理证明号不能同时为空");
                ErroEntity.bgd_no = true;
                ErroEntity.dlzm_no = true;
                return;
            }
            if (!string.IsNullOrWhiteSpace(DataEntity.bgd_no))
                CheckBgdNo();
        }

        /// <summary>
        /// 按输入框名称查询税则或品名信息
        /// </summary>
        private void QueryByField(string fieldName, string text)
        {
            // Dispatches on the text box name: tz_cmcode fills its name and rate without
            // reporting, and cmcode fills cmname and tsl.
            if (fieldName.Equals("tz_cmcode"))
                LoadTzCmcodeInfo(true, false);
            if (fieldName.Equals("cmcode"))
                LoadCmcodeInfo();
        }

        /// <summary>
        /// 报关品名号查询
        /// </summary>
        /// <param name="isFill">是否回填品名和税率</param>
        /// <param name="isShowError">是否提示错误</param>
        private void LoadTzCmcodeInfo(bool isFill, bool isShowError)
        {
            // The reference date comes from GetDefultLjdate, using lj_date as "yyyy-MM-dd" and
            // sb_ym. Code rows are valid only when that date falls between START_DATE and END_DATE
            // inclusive.
            string defaultDate = jkDetailBiz.GetDefultLjdate(DataEntity.lj_date.ToString("yyyy-MM-dd"), DataEntity.sb_ym);
            DataTable cmcodeInfo = GlobalSystemParam.DTCmcodeInfo;
            //税则表数据的查询
            DataRow[] rows = cmcodeInfo.AsEnumerable().Where(x => x["cmcode"].Equals(DataEntity.tz_cmcode)
                && x["FLAG"].ToString().Equals("Y")
                && CommonFunctions.ToDateTime(x["START_DATE"].ToString()) <= CommonFunctions.ToDateTime(defaultDate)
                && CommonFunctions.ToDateTime(x["END_DATE"].ToString()) >= CommonFunctions.ToDateTime(defaultDate)).ToArray();
            if (rows.Length > 0)
            {
                if (isFill)
                {
                    DataEntity.tz_cmname = rows[0]["cmname"].ToString();
                    DataEntity.tz_tsl = CommonFunctions.ToDecimal(rows[0]["TAX_RATE"].ToString());
                }
            }
            else if (isShowError)
            {
                // With no match and isShowError false, nothing changes: a stale tz_cmname and
                // tz_tsl stay as they are.
                DataGridOneItemsSource.Add("税则编号不存在");
                ErroEntity.tz_cmcode = true;
            }
        }

        /// <summary>
        /// 商品编号查询
        /// </summary>
        private void LoadCmcodeInfo()
        {
            // An empty cmcode does nothing, and the existing cmname and tsl are kept.
            if (string.IsNullOrWhiteSpace(DataEntity.cmcode))
                return;
            string defaultDate = jkDetailBiz.GetDefultLjdate(DataEntity.lj_date.ToString("yyyy-MM-dd"), DataEntity.sb_ym);
            DataTable cmcodeInfo = GlobalSystemParam.DTCmcodeInfo;
            DataRow[] rows = cmcodeInfo.AsEnumerable().Where(x => x["cmcode"].Equals(DataEntity.cmcode)
                && x["FLAG"].ToString().Equals("Y")
                && CommonFunctions.ToDateTime(x["START_DATE"].ToString()) <= CommonFunctions.ToDateTime(defaultDate)
                && CommonFunctions.ToDateTime(x["END_DATE"].ToString()) >= CommonFunctions.ToDateTime(defaultDate)).ToArray();
            // Fallback when there is no exact match. A code longer than 8 characters is tried
            // again on its first 8 characters, still within the date range; for example
            // "1234567890" is tried as "12345678". Shorter codes are retried with the date
            // condition dropped.
            if (rows.Length <= 0)
            {
                if (DataEntity.cmcode.Length > 8)
                    rows = cmcodeInfo.AsEnumerable().Where(x => x["cmcode"].Equals(DataEntity.cmcode.Substring(0, 8))
                        && x["FLAG"].ToString().Equals("Y")
                        && CommonFunctions.ToDateTime(x["START_DATE"].ToString()) <= CommonFunctions.ToDateTime(defaultDate)
                        && CommonFunctions.ToDateTime(x["END_DATE"].ToString()) >= CommonFunctions.ToDateTime(defaultDate)).ToArray();
                else
                    rows = cmcodeInfo.AsEnumerable().Where(x => x["cmcode"].Equals(DataEntity.cmcode.Substring(0, 8))
                        && x["FLAG"].ToString().Equals("Y")).ToArray();
                // With no row at all, cmname and tsl keep their earlier values.
                if (rows.Length <= 0)
                    return;
            }
            DataEntity.cmname = rows[0]["cmname"].ToString();
            DataEntity.tsl = CommonFunctions.ToDecimal(rows[0]["TAX_RATE"].ToString());
        }

        /// <summary>
        /// 报关单号检查
        /// </summary>
        private void CheckBgdNo()
        {
            // Fewer than 21 characters is flagged. Otherwise the characters at positions 20–21
            // must not be "00", and the 19th character must be "0".
            if (DataEntity.bgd_no.Length < 21)
            {
                DataGridOneItemsSource.Add("报关单号长度不足");
                ErroEntity.bgd_no = true;
            }
            else
            {
                if (DataEntity.bgd_no.Substring(19, 2).Equals("00"))
                {
                    DataGridOneItemsSource.Add("报关单号末两位不合法");
                    ErroEntity.bgd_no = true;
                }
                if (!DataEntity.bgd_no.Substring(18, 1).Equals("0"))
                {
                    DataGridOneItemsSource.Add("报关单号第19位应为0");
                    ErroEntity.bgd_no = true;
                }
            }
            // The duplicate count runs whatever the format checks found; a duplicate only adds a
            // message to the second list and sets no error flag.
            int count = DataBiz.CheckBgdnoCount(TableName, DataEntity.bgd_no, DataEntity.sb_ym, KeyValue, KeyFiled);
            if (count > 0)
                DataGridTwoItemsSource.Add("报关单号重复");
        }

        /// <summary>
        /// 申报年月检查
        /// </summary>
        private void CheckSbYm()
        {
            // A value that is not exactly six characters is skipped here without a message.
            if (DataEntity.sb_ym.Length != 6)
                return;
            DateTime sbYm;
            // The value must parse as yyyyMM, so a value such as "201313" is rejected as invalid.
            if (!DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out sbYm))
            {
                DataGridOneItemsSource.Add("申报年月不合法");
                ErroEntity.sb_ym = true;
                return;
            }
            // Years more than one beyond the current year are flagged, and so are years before
            // 2000.
            if (sbYm.Year > DateTime.Now.Year + 1)
            {
                DataGridOneItemsSource.Add(string.Format("申报年月超出范围，当前日期：{0}", DateTime.Now.ToString("yyyy-MM-dd")));
                ErroEntity.sb_ym = true;
            }
            if (sbYm.Year < 2000)
            {
                DataGridOneItemsSource.Add("申报年月不合法");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 税则查询
        /// </summary>
        private void SearchTzCmcode(string fieldName, string text)
        {
            DateTime lj_date = DataEntity.lj_date;
            string ljDate = lj_date.ToString("yyyy-MM-dd");
            string sbYm = DataEntity.sb_ym;
            // Filters the code table by lj_date, sb_ym and the typed text, then shows the result
            // in the popup.
            DataTable result = jkDetailBiz.FilterCmcodeInfo(GlobalSystemParam.DTCmcodeInfo, ljDate, sbYm, text);
            BottomCollectionTzCmcode = result;
            IsBottomListOpenTzCmcode = true;
        }

        public ICommand LostFocusCommond
        {
            // A new RelayCommand is created each time the property is read.
            get { return new RelayCommand<ExCommandParameter>(TextBoxLostFocus); }
        }

        public ICommand IsBottomClickCommandTzCmcode
        {
            get { return new RelayCommand<ExCommandParameter>(BottomClickTzCmcode); }
        }

        /// <summary>
        /// 输入框失去焦点
        /// </summary>
        /// <param name="arg"></param>
        private void TextBoxLostFocus(ExCommandParameter arg)
        {
            try
            {
                // Only TextBox senders are handled; other senders are ignored.
                if (arg.Sender is TextBox)
                {
                    TextBox textBox = (TextBox)arg.Sender;
                    if (arg.EventArgs is KeyEventArgs)
                    {
                        KeyEventArgs key = arg.EventArgs as KeyEventArgs;
                        // For key events, the tz_cmcode box goes on only on Return, while other
                        // boxes go on for any key.
                        if (key.Key != Key.Return && textBox.Name.Equals("tz_cmcode"))
                            return;
                    }
                    else if (textBox.Name.Equals("tz_cmcode") && IsBottomListOpenTzCmcode)
                        return;

                    // The value is formatted into the entity only for text-changed events.
                    if (arg.EventArgs.GetType() == typeof(TextChangedEventArgs))
                        SetFormatValue(DataEntity, textBox, _filedsInfo[textBox.Name]);
                    IsBottomListOpenTzCmcode = false;

                    if (textBox.Name.Equals("sb_no"))
                    {
                        // A non-empty sb_no is left-padded with zeros to four characters, so "7"
                        // becomes "0007"; longer values are kept unchanged.
                        if (!string.IsNullOrWhiteSpace(textBox.Text))
                            DataEntity.sb_no = textBox.Text.PadLeft(4, '0');
                    }
                    else if (textBox.Name.Equals("sb_pc") && !string.IsNullOrWhiteSpace(textBox.Text))
                    {
                        string text = textBox.Text;
                        // Any character outside 0–9 and A–Z clears sb_pc and returns, which also
                        // skips CheckValue and the lookups.
                        for (int i = 0; i < text.Length; i++)
                        {
                            char c = text[i];
                            if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')))
                            {
                                DataEntity.sb_pc = string.Empty;
                                return;
                            }
                        }
                        if (textBox.Text.Length != 0)
                        {
                            // A single letter gets a "0" appended ("A" becomes "A0"). Otherwise
                            // the entity's current sb_pc is left-padded to two characters, so "5"
                            // becomes "05".
                            if (textBox.Text.Length == 1 && !char.IsNumber(textBox.Text[0]))
                                DataEntity.sb_pc = textBox.Text + "0";
                            else
                            {
                                while (DataEntity.sb_pc.Length < 2)
                                    DataEntity.sb_pc = "0" + DataEntity.sb_pc;
                            }
                        }
                        // A digit followed by a letter, such as "5A", is cleared.
                        if (textBox.Text.Length == 2 && char.IsNumber(textBox.Text[0]) && !char.IsNumber(textBox.Text[1]))
                            DataEntity.sb_pc = string.Empty;
                    }

                    // A lookup runs only when CheckValue accepts the box's text.
                    if (CheckValue(textBox.Name, textBox.Text, false, null, false))
                        QueryByField(textBox.Name, textBox.Text);
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are only logged; the user sees no message.
                CommonFunctions.WriteExceptionLog(ex, "WMCmdyInfo_ADD中失去焦点处理出现异常");
            }
        }

        /// <summary>
        /// 选中税则查询结果
        /// </summary>
        /// <param name="arg"></param>
        private void BottomClickTzCmcode(ExCommandParameter arg)
        {
            // With nothing selected, both a click and a key press do nothing.
            if (BottomCollectionSelectedItemTzCmcode == null)
                return;
            if (arg.EventArgs is KeyEventArgs)
            {
                KeyEventArgs key = arg.EventArgs as KeyEventArgs;
                // Only Return picks a row from the keyboard, and the key is marked handled so it
                // goes no further.
                if (key.Key != Key.Return)
                    return;
                ((KeyEventArgs)arg.EventArgs).Handled = true;
            }
            // The flag wraps the TzCmcodeText assignment so its setter neither searches nor clears
            // tz_cmname; the rate and name are then copied from the same row.
            _isGetPopValueTzCmcode = true;
            TzCmcodeText = BottomCollectionSelectedItemTzCmcode["cmcode"].ToString();
            DataEntity.tz_tsl = CommonFunctions.ToDecimal(BottomCollectionSelectedItemTzCmcode["TAX_RATE"].ToString());
            DataEntity.tz_cmname = BottomCollectionSelectedItemTzCmcode["cmname"].ToString();
            IsBottomListOpenTzCmcode = false;
            _isGetPopValueTzCmcode = false;
        }
    }
}
