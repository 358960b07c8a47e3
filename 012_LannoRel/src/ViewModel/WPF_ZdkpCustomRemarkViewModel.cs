/*
 * Backs a dialog that writes a note into the Z_DKBZ field of the selected declaration rows.
 * ShowLoad must run first: it copies the selected rows into checkModelList, records their count
 * and offers four column choices, with the first one preselected. OkBtnClick then does its work on
 * a background task. When IsChecked is true it looks up each row's value for the chosen column and
 * builds a labelled remark; otherwise it blanks the field. The statements built by SetValus run
 * together through ExcuteSql, and the result is shown on the UI thread in a lower-right message
 * before the dialog closes with DialogResult true.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using LannoRel.Model;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Entities;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using CylaVio;
using System.Windows.Forms;
using MahApps.Metro.Controls;


namespace LannoRel.ViewModel
{
    public class WPF_ZdkpCustomRemarkViewModel : ObservableObject
    {
        #region 私有属性

        /// <summary>
        /// Builds the lookup query, builds the SQL text for each row and runs the batch; one
        /// instance serves every run.
        /// </summary>
        private readonly InvoiceDataLogic dataLogic;
        /// <summary>
        /// Number of rows passed to ShowLoad; the success message subtracts failCount from it.
        /// </summary>
        private int count;
        /// <summary>
        /// Rows to update, refilled by each ShowLoad call and read later from the background task.
        /// </summary>
        private List<GuidanceInvoiceCkbgdFpModel> checkModelList;
        private ColumnTemp selectedData;
        private ObservableCollection<ColumnTemp> check_DeclarationsColumns;
        private bool ischecked;
        private Visibility borderThicknessVisibility;
        /// <summary>
        /// Set before the background task starts and cleared when it ends or in the catch block, so
        /// a click in between does nothing.
        /// </summary>
        public bool isExcute = false;
        private string showMsg;

        #endregion

        #region 逆变量，UI界面上所使用字段属性

        /// <summary>
        /// The chosen option: ColumnT is the key sent to GetBgdInfo, and ColumnState is the label
        /// written into the remark and the messages.
        /// </summary>
        public ColumnTemp SelectItem
        {
            get
            {
                return selectedData;
            }
            set
            {
                selectedData = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        public ObservableCollection<ColumnTemp> DeclarationsColumns
        {
            get
            {
                return check_DeclarationsColumns;
            }
            set
            {
                check_DeclarationsColumns = value;
                RaisePropertyChanged("DeclarationsColumns");
            }
        }

        /// <summary>
        /// True writes the looked-up value into the remark; false clears Z_DKBZ for every selected
        /// row. The constructor starts it at true.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return ischecked;
            }

            set
            {
                ischecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }
        /// <summary>
        /// Made visible as a busy indicator when OK begins; the constructor and the catch block set
        /// it to Collapsed.
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get { return borderThicknessVisibility; }
            set
            {
                borderThicknessVisibility = value;
                this.RaisePropertyChanged("BorderThicknessVisibility");
            }
        }
        public string ShowMsg
        {
            get { return showMsg; }
            set
            {
                showMsg    = value;
                this.RaisePropertyChanged("ShowMsg");
            }
        }

        #endregion

        #region 命令
        /// <summary>
        /// 取消命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((b) =>
                {
                    // Setting DialogResult closes a window opened with ShowDialog and returns
                    // false to the caller.
                    b.DialogResult = false;
                });
            }
        }

        public RelayCommand<MetroWindow> OkBtnClick
        {
            get
            {
                return new RelayCommand<MetroWindow>(window =>
                {
                    try
                    {
                        if (!isExcute)
                        {
                            isExcute = true;
                            BorderThicknessVisibility = Visibility.Visible;
                            Task.Factory.StartNew(() =>
                            {
                                List<string> sql_list = new List<string>();
                                StringBuilder jpxh = new StringBuilder();
                                int excuteCount = 0;
                                int failCount = 0;
                                // Builds one " or ShuJuJPXL_ID = '...'" clause for each selected
                                // BgdNoShow, in the order of checkModelList.
                                checkModelList.Select(c => c.BgdNoShow).ToList().ForEach(b => jpxh.Append(string.Format(" or ShuJuJPXL_ID = '{0}'", b)));
                                if (jpxh.Length > 0)
                                {
                                    // Drops the first character, the leading space; with no rows
                                    // the builder stays empty and an empty filter is passed
                                    // instead.
                                    jpxh.Remove(0, 1);
                                }

                                if (ischecked)
                                {
                                    // One query fetches the chosen column for all rows; in each
                                    // result, ColumnDate holds the row's BgdNoShow and ColumnT
                                    // holds the value.
                                    IList<ColumnTemp> bgdColumns = dataLogic.GetBgdInfo<ColumnTemp>(SelectItem.ColumnT, jpxh.Length < 1 ? "" : jpxh.ToString());
                                    foreach (GuidanceInvoiceCkbgdFpModel decl in checkModelList)
                                    {
                                        // The first match is used; a row with no match or an empty
                                        // value is counted in failCount and gets no statement.
                                        string columnValue = bgdColumns.Where(c => c.ColumnDate == decl.BgdNoShow).Select(c => c.ColumnT).FirstOrDefault();
                                        if (string.IsNullOrEmpty(columnValue))
                                        {
                                            failCount++;
                                            continue;
                                        }
                                        if (SelectItem.ColumnT == "subCustomRemark")
                                        {
                                            // For subCustomRemark the value is parsed as a date
                                            // and only its date part is kept, in yyyy-MM-dd form.
                                            columnValue = Convert.ToDateTime(columnValue).ToString("yyyy-MM-dd");
                                        }
                                        string remark = "";
                                        // An existing note is kept and the new line is appended:
                                        // NoteText1 "A", label L and value V give "A\nL:V"; with
                                        // no note the remark is just "L:V".
                                        if (!string.IsNullOrEmpty(decl.NoteText1))
                                        {
                                            remark = string.Concat(decl.NoteText1, "\n", SelectItem.ColumnState, ":", columnValue);
                                        }
                                        else
                                        {
                                            remark = string.Concat(SelectItem.ColumnState, ":", columnValue);
                                        }
                                        // The row key passed to SetValus is the three numbers
                                        // joined with no separator.
                                        string noShow = string.Concat(decl.BgdNoShow, decl.NxdNoShow, decl.CfNoShow);
                                        sql_list.Add(dataLogic.SetValus("Z_DKBZ", remark, noShow));
                                    }
                                }
                                else
                                {
                                    // Clearing writes an empty remark to every selected row, so
                                    // failCount stays 0.
                                    foreach (GuidanceInvoiceCkbgdFpModel decl in checkModelList)
                                    {
                                        string noShow = string.Concat(decl.BgdNoShow, decl.NxdNoShow, decl.CfNoShow);
                                        sql_list.Add(dataLogic.SetValus("Z_DKBZ", "", noShow));
                                    }
                                }

                                excuteCount = 0;
                                if (sql_list.Count() > 0)
                                {
                                    // Runs all statements in one call; its return value is read as
                                    // the count of updated rows and decides between the success
                                    // and failure messages below.
                                    excuteCount = dataLogic.ExcuteSql(sql_list);
                                }

                                // Invoke blocks the task until this delegate finishes on the UI
                                // thread, where the WPF window, the message and DialogResult have
                                // to be used.
                                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(delegate
                                {
                                    WinLowerRightMsg lowerRightMsg = new WinLowerRightMsg(true);
                                    ((LowerRightMsgViewModel)lowerRightMsg.DataContext).Title = "更新提示";
                                    ((LowerRightMsgViewModel)lowerRightMsg.DataContext).IsEnableClick = false;
                                    // Example: 5 selected rows with 2 lookup failures report 3
                                    // updated rows, and the failures add a hint that names the
                                    // chosen column.
                                    if (excuteCount > 0)
                                    {
                                        ((LowerRightMsgViewModel)lowerRightMsg.DataContext).Text = "更新成功";
                                        ((LowerRightMsgViewModel)lowerRightMsg.DataContext).ExplainText = string.Format("共有{0}行信息被更新{1}", count - failCount, failCount > 0 ? string.Concat("被更新的有", failCount, "行信息,将在", SelectItem.ColumnState, ",点击按钮查看被修改数据") : "");
                                    }
                                    else
                                    {
                                        ((LowerRightMsgViewModel)lowerRightMsg.DataContext).Text = "更新失败";
                                        ((LowerRightMsgViewModel)lowerRightMsg.DataContext).ExplainText = (failCount > 0 ? string.Format("具体修改请在{0}字段中进行查看", SelectItem.ColumnState) : "");
                                        ((LowerRightMsgViewModel)lowerRightMsg.DataContext).ShowState = ShowState.Error;
                                    }

                                    // The dialog closes with true after both success and failure.
                                    window.DialogResult = true;
                                    lowerRightMsg.Show();
                                }), new object[0]);

                                // Reset only after the UI work has finished, which allows the next
                                // click.
                                isExcute = false;
                            });
                        }
                    }

                    catch (Exception ex)
                    {
                        // Handles exceptions raised on the calling thread while the run is
                        // starting: it hides the indicator, allows another try and logs the error
                        // under 提交失败.
                        BorderThicknessVisibility = Visibility.Collapsed;
                        isExcute = false;
                        CommonFunctions.WriteExceptionLog(ex, "提交失败");
                    }
                });
            }
        }

        #endregion

        #region 构造函数

        public WPF_ZdkpCustomRemarkViewModel()
        {
            dataLogic = new InvoiceDataLogic();
            checkModelList = new List<GuidanceInvoiceCkbgdFpModel>();
            check_DeclarationsColumns = new ObservableCollection<ColumnTemp>();
            ischecked = true;
            borderThicknessVisibility = Visibility.Collapsed;
        }

        #endregion

        #region 公共方法
        /// <summary>
        /// Each value in _c must be a GuidanceInvoiceCkbgdFpModel, because the typed foreach casts
        /// every value and throws InvalidCastException otherwise; the earlier selection is cleared
        /// first.
        /// </summary>
        public void ShowLoad(Dictionary<string, Selected> _c)
        {
            checkModelList.Clear();
            foreach (GuidanceInvoiceCkbgdFpModel b in _c.Values)
            {
                checkModelList.Add(b);
            }

            // The count shown here is the same figure the success message later uses.
            count = _c.Count;
            ShowMsg = string.Format("已选订单数量{0}行", count);

            // Four fixed options, each mapping a key to its label; subCustomRemark is the only key
            // OK formats as a date.
            foreach (KeyValuePair<string, string> kv in new Dictionary<string, string>() {
                { "bgdCustomRemark","提交补关单自定义备注"},
                { "bgdCustomValue","提交补关单自定义值"},
                { "subCustomRemark", "提交进料底账自定义备注"},
                { "subCustomValue", "提交进料底账自定义值"}})
            {
                ColumnTemp column_Temp = new ColumnTemp();
                column_Temp.ColumnT = kv.Key;
                column_Temp.ColumnState = kv.Value;
                DeclarationsColumns.Add(column_Temp);
            }
            if (check_DeclarationsColumns.Count > 0)
            {
                // Preselects the first option so that OK always has a SelectItem; the loop above
                // guarantees the list is not empty.
                SelectItem = check_DeclarationsColumns[0];
            }
        }
        #endregion
    }
}
