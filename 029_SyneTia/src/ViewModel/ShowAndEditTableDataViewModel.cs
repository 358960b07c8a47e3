/*
 * Backs a dialog that edits one field of table data and saves it. Choosing a field (SelectItem) or
 * typing a value (UpdataTextValue) runs BatchModifying.CheckInputData against mrg_dic and writes
 * the result to ErrowText. An empty ErrowText is the only condition SaveDataCommandEvent checks
 * before it shows the progress bar and starts SaveTableData on a background task. SetSucceedText
 * and SetErrorText later hide the bar again. The year-month text (sb_ym) is validated separately
 * into YMErrorText, and CheckYmData counts matching rows through CCQuery. isCancel is shared
 * between CancelEvent and ShowSucceedMessage.
 */
namespace SyneTia.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using CertificationEntities;
    using System.Text.RegularExpressions;

    using ETRIMP_BusinessLogic;
    using SyneTia.Model;
    using SyneTiaBizLogic;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.ViewModel;
    using ElraDor.WPFWindow;
    using MahApps.Metro.Controls;
    using System.Threading.Tasks;

    /// <summary>
    /// 图像数据查询修改业务界面ViewModel
    /// </summary>
    internal partial class ShowAndEditTableDataViewModel : ObservableObject
    {
        /// <summary>
        /// 是否已取消
        /// </summary>
        private bool isCancel;

        public object ckb_sbflag;

        /// <summary>
        /// 数据查询修改model对象
        /// </summary>
        private CertificationCollectingQuery CCQuery = new CertificationCollectingQuery();

        /// <summary>
        /// 数据库中存在的数据集
        /// </summary>
        public ObservableCollection<IDataInfo> dataInfos = new ObservableCollection<IDataInfo>();

        public object tbx_Search = string.Empty;

        private object _EntityName = string.Empty;

        private object _EntityData = string.Empty;

        private object messagetext;

        /// <summary>
        /// Rule dictionary passed as the first argument to every CheckInputData call in this class,
        /// so it must be assigned before a field is selected or a value is typed.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> mrg_dic;

        private readonly Dictionary<string, Dictionary<string, string>> StatisticalResults = new Dictionary<string, Dictionary<string, string>>();

        private Visibility _TextValueVisibility;

        private ComboxModel _SelectItemChange;

        /// <summary>
        /// Backing field for UpdataTextValue, held as object and cast back to string by the getter.
        /// </summary>
        private object Property = string.Empty;

        private Visibility _DataValueVisibility = Visibility.Collapsed;

        private DateTime _UpdataDateValue = DateTime.Now;

        private object _DataValue = string.Empty;

        private Type _DataType = typeof(string);

        private string _ErrowText = string.Empty;

        /// <summary>
        /// 是否可以打开
        /// </summary>
        private bool isOpencare;

        /// <summary>
        ///  进度条是否可见
        /// </summary>
        private Visibility progressBarVisibility = Visibility.Hidden;

        private object _sb_ym = string.Empty;

        private string _YMErrorText;

        private string sbfl;

        public string Sbfl
        {
            get { return this.sbfl; }
            set { this.sbfl = value; }
        }

        /// <summary>
        /// 实体名称
        /// </summary>
        public string EntityName
        {
            get { return (string)this._EntityName; }
            set
            {
                this._EntityName = value;
                // Setting the entity name also resolves its table name through CCQuery and stores
                // it in _EntityData; neither field raises a change notification.
                this._EntityData = this.CCQuery.GetTableNameByEntityName(value);
            }
        }

        /// <summary>
        /// 消息栏
        /// </summary>
        public string Message
        {
            get { return (string)this.messagetext; }
            set
            {
                this.messagetext = value;
                this.RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// 文本值是否可用
        /// </summary>
        public Visibility TextValueVisibility
        {
            get
            {
                return this._TextValueVisibility;
            }
            set
            {
                this._TextValueVisibility = value;
                this.RaisePropertyChanged("TextValueVisibility");
            }
        }

        /// <summary>
        /// 下拉框所选内容
        /// </summary>
        public ComboxModel SelectItem
        {
            get { return _SelectItemChange; }
            set
            {
                string errorText = string.Empty;
                // Re-checking is skipped when the selection is cleared,
                // so ErrowText keeps its earlier value in that case.
                if (value != null)
                {
                    // Only a non-empty value is rechecked against the new field's key. An empty
                    // text box keeps the previous ErrowText, unlike the UpdataTextValue setter,
                    // which always overwrites it.
                    if (!string.IsNullOrEmpty(UpdataTextValue))
                    {
                        new BatchModifying().CheckInputData(this.mrg_dic, (string)value.key, this.UpdataTextValue, out errorText, "");
                        this.ErrowText = errorText;
                    }
                }
                // The selection is stored after validation, so the check above uses value.key
                // rather than the key of the old selection.
                _SelectItemChange = value;
                this.RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 更新文本框值
        /// </summary>
        public string UpdataTextValue
        {
            get { return (string)this.Property; }
            set
            {
                string errorText = string.Empty;
                // With no field selected nothing is checked and errorText stays empty.
                if (this.SelectItem != null)
                {
                    new BatchModifying().CheckInputData(this.mrg_dic, (string)this.SelectItem.key, value, out errorText, "");
                }
                // ErrowText is overwritten on every edit; clearing it here re-enables saving.
                ErrowText = errorText;
                this.Property = value;
                this.RaisePropertyChanged("UpdataTextValue");
            }
        }

        /// <summary>
        /// 选择日期值是否可用
        /// </summary>
        public Visibility DataValueVisibility
        {
            get { return this._DataValueVisibility; }
            set
            {
                this._DataValueVisibility = value;
                this.RaisePropertyChanged("DataValueVisibility");
            }
        }

        /// <summary>
        /// 更新日期值
        /// </summary>
        public DateTime UpdataDateValue
        {
            get
            {
                return this._UpdataDateValue;
            }
            set
            {
                this._UpdataDateValue = value;
                if (this._UpdataDateValue < System.DateTime.MinValue)
                {
                    this._UpdataDateValue = System.DateTime.Now;
                }
                if (this._UpdataDateValue > System.DateTime.MaxValue)
                {
                    this._UpdataDateValue = System.DateTime.Now;
                }
                this.RaisePropertyChanged("UpdataDateValue");
            }
        }

        /// <summary>
        /// 错误文本
        /// </summary>
        public string ErrowText
        {
            get { return this._ErrowText; }
            set
            {
                this._ErrowText = value;
                this.RaisePropertyChanged("ErrowText");
            }
        }

        /// <summary>
        /// Exposes the isOpencare field and raises the IsOpenFlySuccess notification.
        /// </summary>
        public bool IsOpenFlySuccess
        {
            get { return isOpencare; }
            set
            {
                isOpencare = value;
                this.RaisePropertyChanged("IsOpenFlySuccess");
            }
        }

        /// <summary>
        /// 进度条是否可见
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return this.progressBarVisibility; }
            set
            {
                this.progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 年月
        /// </summary>
        public string sb_ym
        {
            get { return (string)this._sb_ym; }
            set
            {
                this._sb_ym = value;
                this.RaisePropertyChanged("sb_ym");
            }
        }

        /// <summary>
        /// 年月错误信息
        /// </summary>
        public string YMErrorText
        {
            get { return (string)this._YMErrorText; }
            set
            {
                this._YMErrorText = value;
                this.RaisePropertyChanged("YMErrorText");
            }
        }

        private bool CheckDataSbflag(DataTable sb, string bh_ym)
        {
            // Matches rows whose bh_ym equals the given value. Single quotes are doubled to fit
            // the DataTable.Select expression syntax, and null is treated as empty. For example,
            // 2017'06 becomes the filter bh_ym = '2017''06'.
            if (sb.Select("bh_ym = '" + (bh_ym ?? string.Empty).Replace("'", "''") + "'").Count() > 0)
            {
                return true;
            }

            return false;
        }

        private bool GenerateExcelOrText()
        {
            return true;
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        public RelayCommand<MetroWindow> SaveCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand bound to
                // SaveDataCommandEvent.
                return new RelayCommand<MetroWindow>(this.SaveDataCommandEvent);
            }
        }

        /// <summary>
        /// 确认成功命令
        /// </summary>
        public RelayCommand<MetroWindow> SucceedCommand
        {
            get
            {
                // Setting DialogResult to true closes a window shown as a dialog and reports
                // success to its caller.
                return new RelayCommand<MetroWindow>(w => { w.DialogResult = true; });
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(this.CancelEvent);
            }
        }

        /// <summary>
        /// 修改文本框事件
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                return new RelayCommand(this.TextChangedCommandEvent);
            }
        }

        /// <summary>
        /// 保存命令
        /// </summary>
        /// <param name="e">MetroWindow对象</param>
        private void SaveDataCommandEvent(MetroWindow e)
        {
            try
            {
                // Any text in ErrowText blocks the save. This includes the success text set by
                // SetSucceedText, so a second save is ignored until the value or the selection is
                // rechecked.
                if (!string.IsNullOrEmpty(this.ErrowText))
                {
                    return;
                }
                this.ProgressBarVisibility = Visibility.Visible;

                // SaveTableData runs on a thread-pool thread. The surrounding catch only sees
                // exceptions raised while the task is being started, not exceptions thrown inside
                // SaveTableData.
                Task.Factory.StartNew(() => this.SaveTableData(e));
            }
            catch (Exception er)
            {
                CommonFunctions.WriteExceptionLog(er, "在数据浏览修改数据时报错");
            }
        }

        /// <summary>
        /// 检查年月数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="message">提示信息</param>
        /// <returns>是否通过检查</returns>
        private bool CheckYmData(string tableName, out string message)
        {
            int dataCount = 0;
            int reportedCount = 0;
            string ym = this.sb_ym;
            // Null skips the digit check. Any other value must contain only digits (an empty
            // string also matches) before it is placed inside the quoted filter strings below.
            if (ym != null && !Regex.IsMatch(ym, @"^[0-9]*$"))
            {
                message = "年月格式不正确";
                return false;
            }

            // The first count takes every row for the month; the second counts only rows already
            // flagged as reported (sbflag = '1').
            dataCount = this.CCQuery.Sel_TabCount(tableName, string.Format("sb_ym = '{0}'", ym));
            reportedCount = this.CCQuery.Sel_TabCount(tableName, string.Format("sb_ym = '{0}' and sbflag = '1'", ym));
            // The already-reported case is tested first. Example: for 201706 with 10 rows and 0
            // flagged, both tests pass and the method returns true with an empty message.
            if (reportedCount > 0)
            {
                message = "该年月数据已上报";
                return false;
            }

            if (dataCount == 0)
            {
                message = "该年月没有可上报的数据";
                return false;
            }

            message = string.Empty;
            return true;
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="window">窗体对象</param>
        private void CancelEvent(Window window)
        {
            // Recorded so that ShowSucceedMessage does not set DialogResult on a window that this
            // method has already closed.
            this.isCancel = true;
            if (window != null)
            {
                // A null window only marks the dialog as cancelled.
                window.DialogResult = false;
            }
        }

        /// <summary>
        /// 验证年月文本框
        /// </summary>
        private void TextChangedCommandEvent()
        {
            try
            {
                // Clearing ErrowText here means any edit of the year-month box also re-enables
                // saving.
                this.ErrowText = string.Empty;
                this.YMErrorText = "";
                // A null sb_ym makes Regex.IsMatch throw ArgumentNullException, which the empty
                // catch below swallows, leaving both error texts cleared.
                if (!Regex.IsMatch(this.sb_ym, @"^\d*$"))
                {
                    this.YMErrorText = "年月格式不正确";
                    return;
                }

                string text = this.sb_ym;
                // Fewer than four characters cannot hold a year.
                if (text.Length < 4)
                {
                    this.YMErrorText = "请按规范输入年和月,例如201706";
                    return;
                }

                // month stays 0 unless the text is exactly six digits, so inputs of length 4, 5,
                // or 7 and more all fall through to the format error below.
                int month = 0;
                if (text.Length == 6)
                {
                    // The digit check above means these two characters always convert. Example:
                    // 201713 gives 13 and fails the range test, while 201706 gives 6 and passes.
                    month = Convert.ToInt32(text.Substring(4, 2));
                }

                // Checks that the month falls between 1 and 12.
                if ((month < 1) || (month > 12))
                {
                    this.YMErrorText = "请按规范输入年和月,例如201706";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 显示保存成功提示
        /// </summary>
        /// <param name="window">MetroWindow对象</param>
        private void ShowSucceedMessage(MetroWindow window)
        {
            WinLowerRightMsg show = new WinLowerRightMsg(true);
            // The popup's view model is taken from its DataContext and filled in before Show is
            // called.
            LowerRightMsgViewModel lowerRightMsgView = show.DataContext as LowerRightMsgViewModel;
            lowerRightMsgView.Title = "提示";
            lowerRightMsgView.Text = "恭喜您！\r\n数据保存成功！";
            lowerRightMsgView.ExplainText_2 = "数据已更新";
            lowerRightMsgView.ExplainText_2Visibility = Visibility.Visible;
            // Skipped after a cancel, because CancelEvent has already set DialogResult to false.
            if (!this.isCancel)
            {
                window.DialogResult = true;
            }
            show.Show();
        }

        /// <summary>
        /// 设置修改成功状态
        /// </summary>
        private void SetSucceedText()
        {
            // ErrowText doubles as the success message, which also keeps SaveDataCommandEvent from
            // saving again until a new edit clears it.
            this.ErrowText = "修改成功";
            this.ProgressBarVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 设置错误状态
        /// </summary>
        /// <param name="message">错误信息</param>
        private void SetErrorText(string message)
        {
            // Any non-empty message blocks further saves through the same ErrowText check.
            this.ErrowText = message;
            this.ProgressBarVisibility = Visibility.Collapsed;
        }
    }
}
