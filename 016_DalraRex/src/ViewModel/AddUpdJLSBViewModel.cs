/*
 * A WPF view model that loads or starts one jlsb_info record, checks it and writes it back to the
 * table of the same name. Initial fills DataEntity, either by key, as a copy of the last saved
 * record, or as a new empty record, and sets YearEnable from the first character of hgdjc_no.
 * Text-box events routed through LostFocusCommond update DataEntity and, for hgdjc_no or year,
 * recompute the tax allocation rate and adjusted tax amounts from database queries on a background
 * task. CheckAllValue fills DataGridOneItemsSource with blocking errors and DataGridTwoItemsSource
 * with warnings, flagging fields on ErroEntity. Submit turns the visible column-backed properties
 * into a dictionary for an insert or an update. Initial must run before the other methods, because
 * each of them reads DataEntity.
 */
using ElraDor.Interactivity;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using DalraRex.Model;
using Entities.SC.PIMVerificationEntities;
using TalviFen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Relies on AddUpdBaseVM for TableName, EntityName, KeyFiled, KeyValue, LastKeyValue,
    /// _filedsInfo, the two message lists and the shared check and format helpers.
    /// </summary>
    public class AddUpdJLSBViewModel : AddUpdBaseVM
    {
        private readonly BizLogic bizLogic;
        private readonly BizXMLLogic bizXMLLogic;

        /// <summary>
        /// Column names of the table, read once in the constructor; Submit writes no property whose
        /// name is missing from this list.
        /// </summary>
        private List<string> m_ColNames;

        /// <summary>
        /// 数据实体
        /// </summary>
        private jlsb_info _DataEntity;
        public jlsb_info DataEntity
        {
            get { return _DataEntity; }
            set
            {
                _DataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        /// <summary>
        /// 验证数据实体
        /// </summary>
        private JLSBIsErrorEntity _ErroEntity;
        public JLSBIsErrorEntity ErroEntity
        {
            get { return _ErroEntity; }
            set
            {
                _ErroEntity = value;
                RaisePropertyChanged("ErroEntity");
            }
        }

        /// <summary>
        /// 年份是否可用
        /// </summary>
        private bool _YearEnable = true;
        public bool YearEnable
        {
            get { return _YearEnable; }
            set
            {
                _YearEnable = value;
                RaisePropertyChanged("YearEnable");
            }
        }

        /// <summary>
        /// 正在等待图片显示
        /// </summary>
        private bool _WaitImg;
        public bool WaitImg
        {
            get { return _WaitImg; }
            set
            {
                _WaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        public ICommand LostFocusCommond
        {
            get
            {
                // Each read of the property builds a new RelayCommand, and every one of them
                // forwards to OnTextBoxCommand.
                return new RelayCommand<ExCommandParameter>(OnTextBoxCommand);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUpdJLSBViewModel()
        {
            bizLogic = new BizLogic();
            bizXMLLogic = new BizXMLLogic();
            TableName = "jlsb_info";
            EntityName = "jlsb_info";
            KeyFiled = "jlsb_ID";

            // TableName and EntityName have to be set before these two loads, because both loads
            // read them.
            m_ColNames = bizLogic.GetTableColNames(TableName);

            // Per-field settings keyed by property name; Submit reads the "IsVisible" entry and
            // OnTextBoxCommand looks up settings by text box Name.
            _filedsInfo = bizXMLLogic.LoadEntitiesDictionary(EntityName, "PIMVerification");
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public override void Initial()
        {
            IsAllEnabled = true;
            // A fresh error entity clears every field flag left over from an earlier load.
            ErroEntity = new JLSBIsErrorEntity();

            // An empty KeyValue means add mode; a non-empty one means edit mode for that key.
            if (string.IsNullOrWhiteSpace(KeyValue))
            {
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    // Copying from the last saved record: if that key no longer exists in the
                    // table, a new empty record is started below.
                    DataEntity = bizLogic.QueryEntityByColum<jlsb_info>(TableName, KeyFiled, LastKeyValue).FirstOrDefault();
                }
                if (DataEntity == null)
                {
                    DataEntity = new jlsb_info();
                }
                else
                {
                    // A copied record goes through ResetDataEntiyValue with continueFields before
                    // it gets its own key and numbers below.
                    ResetDataEntiyValue(DataEntity, continueFields);
                }
                //是增加的话，赋值为新的Guid
                DataEntity.jlsb_ID = Guid.NewGuid().ToString();
                DataEntity.sb_ym = bizLogic.GetMaxSb_ym();
                // sb_no is derived from the largest existing sb_no for the same sb_ym, so
                // numbering restarts for each filing month.
                DataEntity.sb_no = bizLogic.Calculation_sbno(bizLogic.GetMaxSb_no("jlsb_info", string.Format("sb_ym='{0}'", DataEntity.sb_ym)));
            }
            else
            {
                // Edit mode expects the key to exist; an empty query result makes the [0] index
                // throw.
                DataEntity = bizLogic.QueryEntityByColum<jlsb_info>(TableName, KeyFiled, KeyValue)[0];
                if (DataEntity.hgdjc_no.StartsWith("3"))
                {
                    YearEnable = false;
                }
                // Submit stores null hghx_date and hxst_date as 1900-01-01, so values in year 1900
                // or earlier are shown here as empty again.
                if (DataEntity.hghx_date.HasValue)
                {
                    DateTime date1 = DataEntity.hghx_date.Value;
                    if (date1.Year <= 1900)
                    {
                        DataEntity.hghx_date = null;
                    }
                }
                if (DataEntity.hxst_date.HasValue)
                {
                    DateTime date1 = DataEntity.hxst_date.Value;
                    if (date1.Year <= 1900)
                    {
                        DataEntity.hxst_date = null;
                    }
                }
            }

            // This recomputes the flag for both modes: the year field is disabled only when
            // hgdjc_no starts with "3", so "3xx" disables it while "1xx", "2xx" or an empty number
            // enable it.
            if (string.IsNullOrEmpty(DataEntity.hgdjc_no) || DataEntity.hgdjc_no.StartsWith("3") == false)
            {
                YearEnable = true;
            }
            else
            {
                YearEnable = false;
            }
        }


        protected override void CheckAllValue()
        {
            // Both lists and the error flags are cleared first, so that repeated checks do not
            // pile up messages.
            DataGridOneItemsSource.Clear();
            DataGridTwoItemsSource.Clear();
            ErroEntity = new JLSBIsErrorEntity();

            // The base checks run first, and the custom checks below add their messages after
            // them.
            BaseAllFiledCheck(DataEntity, true, ErroEntity, false, null);

            #region 自定义扩展检查
            CheckSbym();
            // A count above zero from checkSbInfoCount, given the current key and key field, is
            // reported as a month that was already filed.
            if (bizLogic.checkSbInfoCount(TableName, DataEntity.sb_ym, true, string.Empty, KeyFiled, KeyValue) > 0)
            {
                DataGridOneItemsSource.Add("该申报月份已经申报过！");
                ErroEntity.sb_ym = true;
            }
            // The bounds are inclusive: 0 and 100 pass, while -0.1 or 100.1 mark sjfpl as an
            // error.
            if (DataEntity.sjfpl < 0 || DataEntity.sjfpl > 100)
            {
                DataGridOneItemsSource.Add("税金分配率不能小于0或大于100%！");
                ErroEntity.sjfpl = true;
            }
            if (string.IsNullOrEmpty(DataEntity.hgdjc_no) == false)
            {
                // A value that starts with "[" is rejected as an unselected customs document
                // number.
                if (DataEntity.hgdjc_no.StartsWith("["))
                {
                    DataGridOneItemsSource.Add("请选择正确的海关单据号！");
                    ErroEntity.hgdjc_no = true;
                }
            }
            // This check reads YearEnable, so it depends on Initial or the hgdjc_no text-change
            // handler having set the flag.
            CheckHgdjcNo();
            #endregion
        }


        /// <summary>
        /// 保存数据
        /// </summary>
        protected override void Submit()
        {
            try
            {
                Dictionary<string, object> dicField = new Dictionary<string, object>();
                // Each public property is a candidate column; the filters below decide which ones
                // reach the dictionary.
                PropertyInfo[] pi = DataEntity.GetType().GetProperties();
                for (int i = 0; i < pi.Length; i++)
                {
                    PropertyInfo fieldname = pi[i];

                    if (false == m_ColNames.Contains(fieldname.Name)) continue;

                    // For nulls, hghx_date and hxst_date get the 1900 marker and skip the
                    // visibility filter, other non-string nulls are left out, and null strings
                    // become empty strings on the entity itself.
                    if (fieldname.GetValue(DataEntity, null) == null)
                    {
                        if (fieldname.Name.Equals("hghx_date") || fieldname.Name.Equals("hxst_date"))
                        {
                            dicField.Add(fieldname.Name, "1900-01-01 00:00");
                            continue;
                        }
                        if (fieldname.PropertyType.Equals(typeof(string)) == false) continue;

                        fieldname.SetValue(DataEntity, string.Empty, null);
                    }

                    // Only fields marked visible in the field settings are written, apart from the
                    // date markers above and the key and amounts added after the loop.
                    if (false == _filedsInfo.ContainsKey(fieldname.Name)) continue;
                    if (_filedsInfo[fieldname.Name]["IsVisible"].ToString().ToLower().Equals("true") == false) continue;

                    string val;
                    if (fieldname.PropertyType.Equals(typeof(System.Nullable<DateTime>)))
                    {
                        if (fieldname.GetValue(DataEntity, null) == null) continue;
                        DateTime dt = (DateTime)fieldname.GetValue(DataEntity, null);
                        // The format uses the current culture's AM/PM designator, so the same
                        // value can produce different text on different machines.
                        val = dt.ToString("yyyy-MM-dd h:mm:ss tt");
                        dicField.Add(fieldname.Name, val);
                    }
                    else if (fieldname.PropertyType.Equals(typeof(DateTime)))
                    {
                        DateTime dt = (DateTime)fieldname.GetValue(DataEntity, null);
                        val = dt.ToString("yyyy-MM-dd h:mm:ss tt");
                        // An unset DateTime formats to this text only under a culture whose
                        // designator is "AM"; only then is it replaced with the 1900 marker.
                        if (val.Equals("0001-01-01 12:00:00 AM"))
                        {
                            val = "1900-01-01 00:00";
                        }
                        dicField.Add(fieldname.Name, val);
                    }
                    else
                    {
                        dicField.Add(fieldname.Name, fieldname.GetValue(DataEntity, null));
                    }
                }

                // The key and both amount fields are added with Add, which throws on a duplicate
                // key, so they must not already have come through the visible-field loop.
                if (string.IsNullOrWhiteSpace(KeyValue))
                {
                    // Add mode stores the Guid made in Initial, and edit mode keeps KeyValue, so
                    // the update targets the row that was loaded.
                    dicField.Add(KeyFiled, DataEntity.jlsb_ID);
                    dicField.Add("js_jk_amt", DataEntity.js_jk_amt);
                    dicField.Add("js_ck_amt", DataEntity.js_ck_amt);
                    bizLogic.InsertData(dicField, TableName);
                }
                else
                {
                    dicField.Add(KeyFiled, KeyValue);
                    dicField.Add("js_jk_amt", DataEntity.js_jk_amt);
                    dicField.Add("js_ck_amt", DataEntity.js_ck_amt);
                    bizLogic.UpateData(dicField, TableName, KeyFiled);
                }
                // The parent list is refreshed only when the write returned without throwing; a
                // failure is logged, reported to the user and passed on, so the form stays open.
                PIMVerificationViewModel.instance.RefreshCollection(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存失败！");
                ETRIMP_MessageBoxWPF.Show(null, "保存失败！" + ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                throw;
            }

        }

        #region


        /// <summary>
        /// 检查申报月份
        /// </summary>
        private void CheckSbym()
        {
            // Only values of exactly six characters are checked here; any other length returns
            // without a message.
            if (DataEntity.sb_ym.Length != 6) return;

            DateTime date;
            // The parse is strict "yyyyMM", so a month part of 13 or any non-digit fails and is
            // flagged as incorrect.
            if (DateTime.TryParseExact(DataEntity.sb_ym, "yyyyMM", null, DateTimeStyles.None, out date))
            {
                // A year more than one ahead of the current year is an error, as is any year
                // before 2000.
                if (date.Year > DateTime.Now.Year + 1)
                {
                    DataGridOneItemsSource.Add(string.Format("申报月份不能大于{0}！", DateTime.Now.ToString("yyyy-MM-dd h:mm:ss tt")));
                    ErroEntity.sb_ym = true;
                }
                if (date.Year < 2000)
                {
                    DataGridOneItemsSource.Add("申报月份输入不正确！");
                    ErroEntity.sb_ym = true;
                }
            }
            else
            {
                DataGridOneItemsSource.Add("申报月份输入不正确！");
                ErroEntity.sb_ym = true;
            }
        }

        /// <summary>
        /// 检查申报月份是否为当前月份
        /// </summary>
        private void CheckSbymIsCurrentMonth()
        {
            string sb_ym = DataEntity.sb_ym;
            if (string.IsNullOrEmpty(sb_ym)) return;
            if (sb_ym.Length < 6) return;

            // The month is padded to two digits so the comparison string has the same "yyyyMM"
            // shape as sb_ym; month 3 gives "03".
            string MM = DateTime.Now.Month.ToString();
            if (MM.Length == 1)
            {
                MM = "0" + MM;
            }
            string yyyymm = DateTime.Now.Year.ToString() + MM;
            if (DataEntity.sb_ym != yyyymm)
            {
                // A mismatch is only a warning in the second list and sets no error flag.
                DataGridTwoItemsSource.Add("申报月份与当前月份不一致，请确认！");
            }
        }

        /// <summary>
        /// 海关单据及年份输入验证
        /// </summary>
        private void CheckHgdjcNo()
        {
            string no = DataEntity.hgdjc_no;
            if (string.IsNullOrEmpty(no)) return;

            // A year is required only while the year field is enabled, that is, when hgdjc_no does
            // not start with "3".
            if (YearEnable)
            {
                if (string.IsNullOrEmpty(DataEntity.year))
                {
                    DataGridOneItemsSource.Add("请输入正确的4位年份！");
                    ErroEntity.year = true;
                }
            }
            // The range check runs only when the required-year check passed; "20250" fails by
            // exceeding 2100, and a non-numeric year makes Convert.ToDecimal throw.
            if (ErroEntity.year == false && YearEnable && string.IsNullOrEmpty(DataEntity.year) == false)
            {
                if (DataEntity.year.Length < 4
                    || Convert.ToDecimal(DataEntity.year) > 2100
                    || Convert.ToDecimal(DataEntity.year) < 2000)
                {
                    DataGridOneItemsSource.Add("请输入正确的4位年份！");
                    ErroEntity.year = true;
                }
            }

            // The first character must be 1, 2 or 3; any other start adds only a warning, with no
            // error flag.
            if ("123".Contains(no.Substring(0, 1)) == false)
            {
                DataGridTwoItemsSource.Add("海关单据号开头不正确，请检查！");
            }
            // A count above zero from Check_jlsb_hgdjcno, given this record's jlsb_ID, is reported
            // as an existing record with the same customs document number.
            if (bizLogic.Check_jlsb_hgdjcno(TableName, DataEntity.hgdjc_no, DataEntity.sb_ym, KeyFiled, DataEntity.jlsb_ID) > 0)
            {
                DataGridTwoItemsSource.Add("已有相同海关单据，请使用组合单据功能！");
            }
        }

        /// <summary>
        /// 按输入的字段重新计算
        /// </summary>
        private void CalculateByField(string name, string text)
        {
            // Only the hgdjc_no and year boxes trigger a recalculation; other field names do
            // nothing.
            if (name.Equals("hgdjc_no"))
            {
                CalculateByHgdjcNo();
            }
            if (name.Equals("year"))
            {
                CalculateByYear();
            }
        }

        #endregion


        /// <summary>
        /// 海关单据变化后计算税金
        /// </summary>
        private void CalculateByHgdjcNo()
        {
            string sql = string.Empty;
            // The template takes three placeholders: a filter, the quoted sb_ym and the same
            // filter again.
            string template = bizLogic.TryCalculateJM();
            // Numbers starting with "3" are matched on the number alone, numbers starting with "1"
            // or "2" also need the year, and any other prefix leaves the figures unchanged.
            if (DataEntity.hgdjc_no.StartsWith("3"))
            {
                sql = string.Format(template,
                    string.Format(" hgdjc_no = '{0}' ", SqlText(DataEntity.hgdjc_no)),
                    string.Format("'{0}'", SqlText(DataEntity.sb_ym)),
                    string.Format(" hgdjc_no = '{0}' ", SqlText(DataEntity.hgdjc_no)));
            }
            else if (DataEntity.hgdjc_no.StartsWith("1") || DataEntity.hgdjc_no.StartsWith("2"))
            {
                // Without a year the lookup cannot be narrowed, so nothing is recalculated until
                // the year is entered.
                if (string.IsNullOrEmpty(DataEntity.year)) return;
                sql = string.Format(template,
                    string.Format(" hgdjc_no = '{0}' and year = '{1}' ", SqlText(DataEntity.hgdjc_no), SqlText(DataEntity.year)),
                    string.Format("'{0}'", SqlText(DataEntity.sb_ym)),
                    string.Format(" hgdjc_no = '{0}' and year = '{1}' ", SqlText(DataEntity.hgdjc_no), SqlText(DataEntity.year)));
            }
            else
            {
                return;
            }
            CalculateTax(sql);
        }

        /// <summary>
        /// 年份变化后计算税金
        /// </summary>
        private void CalculateByYear()
        {
            if (string.IsNullOrEmpty(DataEntity.hgdjc_no)) return;
            // This mirrors the "1"/"2" branch of CalculateByHgdjcNo, because only those numbers
            // depend on the year.
            if (DataEntity.hgdjc_no.StartsWith("1") == false && DataEntity.hgdjc_no.StartsWith("2") == false) return;
            if (string.IsNullOrEmpty(DataEntity.year)) return;

            string template = bizLogic.TryCalculateJM();
            string sql = string.Format(template,
                string.Format(" hgdjc_no = '{0}' and year = '{1}' ", SqlText(DataEntity.hgdjc_no), SqlText(DataEntity.year)),
                string.Format("'{0}'", SqlText(DataEntity.sb_ym)),
                string.Format(" hgdjc_no = '{0}' and year = '{1}' ", SqlText(DataEntity.hgdjc_no), SqlText(DataEntity.year)));
            CalculateTax(sql);
        }

        /// <summary>
        /// 计算税金分配率及税额
        /// </summary>
        /// <param name="sql"></param>
        private void CalculateTax(string sql)
        {
            DataSet ds = bizLogic.ExcuteData(sql);
            decimal sjfpl = 0;
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                decimal jkAmt = CommonFunctions.ToDecimal(dr["js_jk_amt"].ToString());
                decimal ckAmt = CommonFunctions.ToDecimal(dr["js_ck_amt"].ToString());
                // A zero export amount gives a rate of 0 and avoids a division by zero.
                if (ckAmt == 0)
                {
                    sjfpl = 0;
                }
                else
                {
                    // The rate is import over export as a percentage: 30 and 40 give 75, while 50
                    // and 40 give 125, which the clamp below cuts to 100.
                    sjfpl = jkAmt * 100 / ckAmt;
                }
                if (sjfpl > 100)
                {
                    sjfpl = 100;
                }
                else if (sjfpl < 0)
                {
                    sjfpl = 0;
                }
                DataEntity.js_jk_amt = jkAmt;
                DataEntity.js_ck_amt = ckAmt;
                // When the first query returns no row, the amounts and sjfpl keep their earlier
                // values and the hk_detail step below still uses that sjfpl.
                DataEntity.sjfpl = decimal.Round(sjfpl, 5, MidpointRounding.AwayFromZero);
            }

            decimal ytse = 0;
            decimal ydkse = 0;
            decimal tse = 0;
            decimal dkse = 0;
            DataSet dstse = null;
            // The hk_detail lookup uses the same number and year filter as the rate query, with
            // the year included only for "1"/"2" numbers.
            if (DataEntity.hgdjc_no.StartsWith("1") || DataEntity.hgdjc_no.StartsWith("2"))
            {
                dstse = bizLogic.Sel_DataSet("hk_detail", "hgdjc_no = '" + SqlText(DataEntity.hgdjc_no) + "' and year = '" + SqlText(DataEntity.year) + "'");
            }
            else
            {
                dstse = bizLogic.Sel_DataSet("hk_detail", "hgdjc_no = '" + SqlText(DataEntity.hgdjc_no) + "'");
            }
            if (dstse == null || dstse.Tables.Count <= 0 || dstse.Tables[0].Rows.Count <= 0) return;

            DataRow row = dstse.Tables[0].Rows[0];
            ytse = CommonFunctions.ToDecimal(row["ytse"].ToString());
            ydkse = CommonFunctions.ToDecimal(row["ydkse"].ToString());
            tse = CommonFunctions.ToDecimal(row["tse"].ToString());
            dkse = CommonFunctions.ToDecimal(row["dkse"].ToString());
            DataEntity.rmb_amt = CommonFunctions.ToDecimal(row["rmb_amt"].ToString());

            // Adjusted tax is the allocated share minus the amount already recorded: tse 1000,
            // sjfpl 75 and ytse 200 give 750 - 200 = 550.
            DataEntity.tzmdtse = CommonFunctions.RoundDecimal(tse * DataEntity.sjfpl / 100 - ytse, 2);
            DataEntity.tzbmzdkse = CommonFunctions.RoundDecimal(dkse * DataEntity.sjfpl / 100 - ydkse, 2);
        }

        private static string SqlText(string value)
        {
            // Doubling single quotes lets a value sit inside a quoted SQL literal, so a'b becomes
            // a''b; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private void OnTextBoxCommand(ExCommandParameter er)
        {
            try
            {
                if (er.Sender is TextBox)
                {
                    TextBox tbox = (TextBox)er.Sender;
                    // A text change on hgdjc_no only switches YearEnable right away and clears the
                    // year for "3" numbers, then returns before any formatting or recalculation.
                    if (er.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        if (tbox.Name.Equals("hgdjc_no") == false) return;
                        if (string.IsNullOrWhiteSpace(tbox.Text)) return;
                        if (tbox.Text.StartsWith("3"))
                        {
                            YearEnable = false;
                            DataEntity.year = string.Empty;
                        }
                        else
                        {
                            YearEnable = true;
                        }
                        return;
                    }

                    // Other events copy the formatted box text into DataEntity using that box's
                    // field settings.
                    SetFormatValue(DataEntity, tbox, _filedsInfo[tbox.Name]);

                    string name = tbox.Name;
                    string text = tbox.Text;
                    if (tbox.Name.Equals("sb_no") && string.IsNullOrWhiteSpace(tbox.Text) == false)
                    {
                        // A non-empty sb_no is left-padded to four digits, so "7" becomes "0007".
                        DataEntity.sb_no = tbox.Text.PadLeft(4, '0');
                    }

                    // The recalculation starts only when CheckValue accepts the box's text.
                    if (CheckValue(tbox.Name, tbox.Text, false, null, false))
                    {
                        // name and text are read before the task starts, so the task uses the
                        // values from the moment of the event.
                        Action action = () =>
                        {
                            try
                            {
                                // Waiting on BeginInvoke holds the task until the UI thread has
                                // set WaitImg, and the task then pauses 80 ms before calculating.
                                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                                Thread.Sleep(80);
                                CalculateByField(name, text);
                                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                            }
                            catch (Exception ex)
                            {
                                // On failure the indicator is still turned off and the exception
                                // is only logged, so no message reaches the user.
                                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                                CommonFunctions.WriteExceptionLog(ex, "保存失败！");
                            }
                        };
                        Task.Factory.StartNew(action);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error raised while handling the event itself is logged and not rethrown.
                CommonFunctions.WriteExceptionLog(ex, "保存失败！");
            }
        }
    }
}
