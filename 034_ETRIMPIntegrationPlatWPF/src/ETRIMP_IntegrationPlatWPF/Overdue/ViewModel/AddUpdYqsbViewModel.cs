/*
 * Backs an add/edit form for one YqsbEntity record. Initial loads the record by KeyValue, or
 * reuses the current or last-saved record through ResetDataEntiyValue, or starts blank, and on
 * every add path gives it a fresh yqsb_ID. The setters for the selected list items and for
 * TextLjDate write straight into DataEntity, and the date also narrows CmcodeCollection to
 * commodity codes valid on that date. CheckAllValue rebuilds ErrorEntity and runs the field
 * checks: messages that also set an ErrorEntity flag go to DataGridOneItemsSource, and messages
 * that set no flag go to DataGridTwoItemsSource. Submit turns DataEntity into a column dictionary,
 * updates or inserts it, then refreshes the list in OverdueViewModel.instance.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities;
using Entities.PlatFormEntities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 逾期申报单-添加修改
    /// </summary>
    public class AddUpdYqsbViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Single data-access object used for every query, count and write in this view model.
        /// </summary>
        readonly OverDueLogic logic = new OverDueLogic();
        /// <summary>
        /// Column names of TableName, fetched once in the constructor and passed to GetDataDic on
        /// each Submit.
        /// </summary>
        List<string> noChsFiles;
        private YqsbEntity _dataEntity;
        private YqsbErrorEntity _errorEntity;
        private bool _isQrFlagEnable;
        private ObservableCollection<ExemptionMode> _yqyyCollection;
        private ExemptionMode _selectItemYqyy;
        private ObservableCollection<CommodityCode> _cmcodeCollection;
        private CommodityCode _selectItemCmcode;
        /// <summary>
        /// Backing value for TextLjDate; it is null when no date is set or the given year is 1900
        /// or earlier.
        /// </summary>
        private DateTime? _textLjDate;

        public AddUpdYqsbViewModel()
        {
            this.TableName = "tradeCommon.YqsbEntity";
            this.EntityName = "YqsbEntity";
            this.KeyFiled = "yqsb_ID";
            // Passed to ResetDataEntiyValue when Initial reuses an existing record for a new
            // entry.
            continueFields = new string[] { "yqsb_ID", "bnimg_id", "sb_no", "sb_ym", "ybgd_no", 
                                             "bgd_no", "dlzm_no", "zyfp_no","sb_ym_fv"};
            YqyyCollection = new ObservableCollection<ExemptionMode>();
            CmcodeCollection = new ObservableCollection<CommodityCode>();
            noChsFiles = logic.GetTableColNames(this.TableName);
            // Field metadata for this entity; TB_LostFocus looks it up by the text box name.
            _filedsInfo = OSSParam.EntityXml["tradeCommon.YqsbEntity"];
        }

        /// <summary>
        /// 文本失去焦点事件
        /// </summary>
        public ICommand LostFocusCommond
        {
            // Each read builds a new command that routes the event parameter to TB_LostFocus.
            get { return new RelayCommand<ExCommandParameter>(TB_LostFocus); }
        }

        /// <summary>
        /// 是否初始化
        /// </summary>
        public bool _isInital { get; set; }

        /// <summary>
        /// 是否报关行操作
        /// </summary>
        public bool isDeclare { get; set; }

        public YqsbEntity DataEntity
        {
            get { return _dataEntity; }
            set
            {
                _dataEntity = value;
                RaisePropertyChanged("DataEntity");
            }
        }

        public YqsbErrorEntity ErrorEntity
        {
            get { return _errorEntity; }
            set
            {
                _errorEntity = value;
                RaisePropertyChanged("ErrorEntity");
            }
        }

        public bool IsQrFlagEnable
        {
            get { return _isQrFlagEnable; }
            set
            {
                _isQrFlagEnable = value;
                RaisePropertyChanged("IsQrFlagEnable");
            }
        }

        public ObservableCollection<ExemptionMode> YqyyCollection
        {
            get { return _yqyyCollection; }
            set
            {
                _yqyyCollection = value;
                RaisePropertyChanged("YqyyCollection");
            }
        }

        /// <summary>
        /// DataEntity must already be set before this setter runs. Clearing the selection blanks
        /// yqyy_name but leaves the previous yqyy code.
        /// </summary>
        public ExemptionMode SelectItemYqyy
        {
            get { return _selectItemYqyy; }
            set
            {
                _selectItemYqyy = value;
                if (_selectItemYqyy != null)
                {
                    DataEntity.yqyy = _selectItemYqyy.code;
                    DataEntity.yqyy_name = _selectItemYqyy.name;
                }
                else
                {
                    DataEntity.yqyy_name = string.Empty;
                }
                RaisePropertyChanged("SelectItemYqyy");
            }
        }

        public ObservableCollection<CommodityCode> CmcodeCollection
        {
            get { return _cmcodeCollection; }
            set
            {
                _cmcodeCollection = value;
                RaisePropertyChanged("CmcodeCollection");
            }
        }

        /// <summary>
        /// Same pattern as SelectItemYqyy: a selection copies cmcode and cmname, and clearing it
        /// blanks only cmname.
        /// </summary>
        public CommodityCode SelectItemCmcode
        {
            get { return _selectItemCmcode; }
            set
            {
                _selectItemCmcode = value;
                if (_selectItemCmcode != null)
                {
                    DataEntity.cmcode = _selectItemCmcode.cmcode;
                    DataEntity.cmname = _selectItemCmcode.cmname;
                }
                else
                {
                    DataEntity.cmname = string.Empty;
                }
                RaisePropertyChanged("SelectItemCmcode");
            }
        }

        /// <summary>
        /// For example, 2023-05-10 is stored in lj_date and keeps only flag "1" codes with st_date
        /// ≤ 2023-05-10 ≤ end_date. Null stores 1900-01-01 and keeps all flag "1" codes, so a
        /// 1900-01-01 loaded back through Initial shows as an empty date.
        /// </summary>
        public DateTime? TextLjDate
        {
            get { return _textLjDate; }
            set
            {
                _textLjDate = value;
                if (value.HasValue)
                {
                    // A year of 1900 or earlier clears only the displayed value; lj_date still
                    // receives it and the code list is filtered by it.
                    if (value.Value.Year <= 1900)
                    {
                        _textLjDate = null;
                    }
                    DataEntity.lj_date = value.Value;
                    CmcodeCollection = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo
                        .Where(x => x.flag.Equals("1") && x.st_date <= value.Value && x.end_date >= value.Value));
                }
                else
                {
                    DataEntity.lj_date = new DateTime(1900, 1, 1);
                    CmcodeCollection = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo
                        .Where(x => x.flag.Equals("1")));
                }
                RaisePropertyChanged("TextLjDate");
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initial()
        {
            _isInital = true;
            ErrorEntity = new YqsbErrorEntity();
            // The reason list is queried only while the collection is empty, so repeated Initial
            // calls reuse it.
            if (YqyyCollection.Count == 0)
            {
                YqyyCollection = new ObservableCollection<ExemptionMode>(logic.QueryData<ExemptionMode>("EntityXml.WuxxModeXml"));
            }
            if (!string.IsNullOrWhiteSpace(KeyValue))
            {
                // Takes the first row returned for the key. Assigning TextLjDate next also writes
                // lj_date back and rebuilds CmcodeCollection.
                DataEntity = logic.QueryEntityByColum<YqsbEntity>(this.TableName, this.KeyFiled, KeyValue)[0];
                TextLjDate = DataEntity.lj_date;
                if (GlobalSystemParam.CollectionCmcodeInfo != null)
                {
                    CmcodeCollection = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo
                        .Where(x => x.flag.Equals("1") && x.st_date <= DataEntity.lj_date && x.end_date >= DataEntity.lj_date));
                }
            }
            else
            {
                // If DataEntity survives from an earlier Initial, that object is reused; otherwise
                // the record saved last is loaded by LastKeyValue.
                if (DataEntity == null && !string.IsNullOrEmpty(LastKeyValue))
                {
                    DataEntity = logic.QueryEntityByColum<YqsbEntity>(this.TableName, this.KeyFiled, LastKeyValue)[0];
                }
                if (DataEntity == null)
                {
                    DataEntity = new YqsbEntity();
                    if (GlobalSystemParam.CollectionCmcodeInfo != null)
                    {
                        CmcodeCollection = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo
                            .Where(x => x.flag.Equals("1")));
                    }
                    TextLjDate = null;
                }
                else
                {
                    // The reused record goes through ResetDataEntiyValue with continueFields
                    // before its date drives the code list.
                    ResetDataEntiyValue(DataEntity, continueFields);
                    TextLjDate = DataEntity.lj_date;
                    CmcodeCollection = new ObservableCollection<CommodityCode>(GlobalSystemParam.CollectionCmcodeInfo
                        .Where(x => x.flag.Equals("1") && x.st_date <= DataEntity.lj_date && x.end_date >= DataEntity.lj_date));
                }
                // Every add path gets a new 32-hex-digit id ("N" format, no hyphens), so even a
                // copied record is inserted as a new row.
                DataEntity.yqsb_ID = Guid.NewGuid().ToString("N");
            }
            _isInital = false;
        }

        #region 校验相关

        #region 重写继承方法

        protected override void CheckAllValue()
        {
            // A fresh ErrorEntity clears the flags from any earlier run before the checks set them
            // again.
            ErrorEntity = new YqsbErrorEntity();
            BaseAllFiledCheck(DataEntity, true, ErrorEntity, true, null);
            CheckSbym();
            sb_ym_fv();
            CheckYmPcSh();
            hwck_bgd_dlzm_no_fv();
            dlzm_no_rep_yqsb();
            CheckNote();
        }

        #endregion

        /// <summary>
        /// 申报月份检查
        /// </summary>
        public void CheckSbym()
        {
            string sb_ym = DataEntity.sb_ym;
            DateTime sbym;
            if (string.IsNullOrEmpty(sb_ym))
            {
                return;
            }
            // "202413" fails parsing and "199912" parses but is before 2000; both flag sb_ym and
            // stop the check.
            if (!DateTime.TryParseExact(sb_ym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out sbym) || sbym.Year < 2000)
            {
                DataGridOneItemsSource.Add(string.Format("{0}格式错误,格式:200001", "申报月份"));
                ErrorEntity.sb_ym = true;
                return;
            }
            // Only years are compared: in 2025, 202612 passes and 202701 warns.
            if (sbym.Year > DateTime.Now.Year + 1)
            {
                DataGridTwoItemsSource.Add(string.Format("{0}不能大于{1}", "申报月份", DateTime.Now.ToString("yyyyMM")));
            }
        }

        /// <summary>
        /// 申报月份重复检查
        /// </summary>
        public void sb_ym_fv()
        {
            ////在yqsb表中申报月份相同的记录个数
            if (logic.Get_tab_count(this.TableName, string.Concat("and sb_ym = '", EscapeSql(DataEntity.sb_ym), "'")) > 0)
            {
                // Warns when Get_tab_count finds any row with this sb_ym; quotes in the value are
                // doubled by EscapeSql.
                DataGridTwoItemsSource.Add("逾期申报单的申报月份不能相同,请更改月份");
            }
        }

        /// <summary>
        /// 入境日期与申报月份年份检查
        /// </summary>
        public void hwck_sb_lj_date_fv()
        {
            string ljdate;
            DateTime? date;
            // Reads TextLjDate, so a date from 1900 or earlier counts as empty here.
            date = TextLjDate;
            if (!date.HasValue)
            {
                DataGridOneItemsSource.Add("入境日期不能为空");
                ErrorEntity.lj_date = true;
                return;
            }
            ljdate = DataEntity.lj_date.ToString("yyyyMM");
            if (DataEntity.sb_ym.Length < 6)
            {
                return;
            }
            // When sb_ym falls in January or December, the year comparison is skipped.
            if (DataEntity.sb_ym.Substring(4, 2) == "01" || DataEntity.sb_ym.Substring(4, 2) == "12")
            {
                return;
            }
            if (ljdate.Length < 4)
            {
                return;
            }
            // sb_ym 202403 with lj_date 2023-12-28 warns, while 202401 with the same date does
            // not.
            if (ljdate.Substring(0, 4) != DataEntity.sb_ym.Substring(0, 4))
            {
                DataGridTwoItemsSource.Add("入境日期年份与申报月份年份不一致");
            }
        }

        /// <summary>
        /// 保税清单编号、电子账册编码、转移分拨单检查
        /// </summary>
        public void hwck_bgd_dlzm_no_fv()
        {
            IList<YqsbEntity> list = null;
            // When all three numbers are empty, all three are flagged and the other checks are
            // skipped.
            if (string.IsNullOrEmpty(DataEntity.bgd_no) && string.IsNullOrEmpty(DataEntity.dlzm_no) && string.IsNullOrEmpty(DataEntity.zyfp_no))
            {
                DataGridOneItemsSource.Add("保税清单编号、电子账册编码、转移分拨单不能同时为空");
                ErrorEntity.zyfp_no = true;
                ErrorEntity.bgd_no = true;
                ErrorEntity.dlzm_no = true;
                return;
            }
            if (!string.IsNullOrEmpty(DataEntity.bgd_no) && !string.IsNullOrEmpty(DataEntity.dlzm_no))
            {
                DataGridTwoItemsSource.Add("保税清单编号与电子账册编码只需填写一项");
            }
            if (!string.IsNullOrEmpty(DataEntity.bgd_no))
            {
                // After trimming, bgd_no must be exactly 21 characters; otherwise it is flagged
                // and the duplicate lookup is skipped.
                if (DataEntity.bgd_no.Trim().Length != 21)
                {
                    DataGridOneItemsSource.Add("保税清单编号输入错误");
                    ErrorEntity.bgd_no = true;
                    return;
                }
                list = logic.QueryEntityByColum<YqsbEntity>("tradeCommon.YqsbEntity", "bgd_no", DataEntity.bgd_no);
                // Only the first matching row is compared. When adding, KeyValue is empty, so any
                // existing match warns.
                if (list.Count > 0 && !list[0].yqsb_ID.Equals(KeyValue))
                {
                    DataGridTwoItemsSource.Add("保税清单编号已经存在逾期申报单");
                }
            }
        }

        /// <summary>
        /// 电子账册编码重复检查
        /// </summary>
        public void dlzm_no_rep_yqsb()
        {
            if (string.IsNullOrEmpty(DataEntity.dlzm_no))
            {
                return;
            }
            // Single quotes in dlzm_no are doubled before the value is placed inside the quoted
            // list.
            string sql = DataEntity.dlzm_no.Replace("'", "''");
            string[] wheres = new string[5];
            wheres[0] = "and jckj.dlzm_no in('";
            wheres[1] = sql;
            wheres[2] = "' ) and state = 0 ";
            wheres[3] = EscapeSql(DataEntity.yqsb_ID);
            wheres[4] = "'";

            // The five pieces are joined in order into one fragment; a positive result from
            // ExecuteSql adds the warning.
            string str = string.Concat(wheres);
            if (logic.ExecuteSql(str) > 0)
            {
                DataGridTwoItemsSource.Add("进出口方的电子账册编码在数据库中已经存在,不单引号可擅自使用！");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public void CheckNote()
        {
            // When yqyy is "99", note must be non-empty, otherwise note is flagged.
            if ("99".Equals(DataEntity.yqyy) && string.IsNullOrEmpty(DataEntity.note))
            {
                DataGridOneItemsSource.Add("逾期原因为其他时,备注必须填写");
                ErrorEntity.note = true;
            }
        }

        /// <summary>
        /// 检测申报月份是否已经存在
        /// </summary>
        public void CheckYmPcSh() 
        {
            // Runs the same count query as sb_ym_fv but reports a flagged error instead of a
            // warning.
            if (logic.Get_tab_count(this.TableName, string.Concat("and sb_ym = '", EscapeSql(DataEntity.sb_ym), "'")) >0)
            { 
               DataGridOneItemsSource.Add("申报月份已经存在，请重新输入");
               ErrorEntity.sb_ym = true;
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: a'b
            // becomes a''b. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

        #region 保存数据

        /// <summary>
        /// 添加数据到数据库
        /// </summary>
        protected override void Submit()
        {
            try
            {
                // Only the columns listed in noChsFiles are taken from DataEntity.
                Dictionary<string, object> tempDic = GetDataDic(DataEntity, noChsFiles);
                // ybgd_no is sent as the literal "AUTO_INCREMENT" on every save, whatever the
                // entity holds.
                tempDic["ybgd_no"] = "AUTO_INCREMENT";
                // A non-blank KeyValue means editing, so the row is updated by key; otherwise the
                // new yqsb_ID from Initial is inserted.
                if (!string.IsNullOrWhiteSpace(KeyValue))
                {
                    tempDic[this.KeyFiled] = KeyValue;
                    logic.UpdXXData(tempDic, this.TableName, this.KeyFiled);
                }
                else
                {
                    tempDic.Add(this.KeyFiled, DataEntity.yqsb_ID);
                    logic.InsXXData(tempDic, this.TableName);
                }
                // Runs only after the write returns without throwing.
                OverdueViewModel.instance.RefreshCollectionWuxx(DataEntity, KeyValue);
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "逾期申报单Submit");
                // The exception is logged and then rethrown, so the caller still sees the failed
                // save.
                throw;
            }
        }

        #endregion

        /// <summary>
        /// 文本格式化事件
        /// </summary>
        private void TB_LostFocus(ExCommandParameter _obj)
        {
            try
            {
                if (_obj.Sender is TextBox)
                {
                    TextBox box = (TextBox)_obj.Sender;
                    // sb_no is left-padded with zeros to four characters: "7" becomes "0007", and
                    // "12345" is unchanged.
                    if (box.Name.Equals("sb_no") && !string.IsNullOrWhiteSpace(box.Text))
                    {
                        DataEntity.sb_no = box.Text.PadLeft(4, '0');
                    }
                    // Formatting runs only for text-changed events, using the metadata stored
                    // under the box name.
                    if (_obj.EventArgs.GetType() == typeof(TextChangedEventArgs))
                    {
                        SetFormatValue(DataEntity, box, _filedsInfo[box.Name]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a formatting failure does not stop the form.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "逾期申报单TB_LostFocus");
            }
        }
    }
}
