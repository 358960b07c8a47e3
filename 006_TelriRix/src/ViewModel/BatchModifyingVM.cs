/*
 * Runs a batch edit over export declaration rows or list rows, picked by the caller, and writes
 * the result to the database. A caller first passes the rows to WPF_BatchModifying (with a
 * Cargo/Product mode) or to WPF_BatchModifyingDlzm. The user then picks a field and an action, or
 * types a code and chooses a suggestion. OkCommand runs ExecuteBatchModify on a background task,
 * which builds UPDATE statements with single quotes doubled and hands them to
 * DataOperationFunctions.ExecuteSqlListBool. On success the declaration query is run again on the
 * UI thread and the result flyout opens, and IsModify blocks closing the dialog while the work
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using System.Windows.Input;
using System.Windows;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using System.Windows.Threading;
using EvmeBex;
using System.Threading.Tasks;
using MahApps.Metro.Controls;
using Entities;
using ElraDor.WPFWindow;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// BELMETRA_报关单批量修改
    /// </summary>
    public class BatchModifyingVM : ObservableObject
    {
        /// <summary>
        /// BELMETRA_实例化对象
        /// </summary>
        public static BatchModifyingVM instance;

        #region 变量声明

        /// <summary>
        /// 选择供绑定的对象
        /// </summary>
        private CommodityCode _commitCode;

        /// <summary>
        /// 报关单所有的SQL语句拼接
        /// </summary>
        private CustomerDeclarationQuery QueryString = new CustomerDeclarationQuery();

        /// <summary>
        /// 数据库操作函数对象用于执行SQL语句
        /// </summary>
        private DataOperationFunctions functions = new DataOperationFunctions();

        /// <summary>
        /// 异步线程委托
        /// </summary>
        public Dispatcher newDispatcher;

        /// <summary>
        /// 是否正在修改
        /// </summary>
        public bool IsModify;

        #endregion

        #region 成员变量定义

        /// <summary>
        /// 要批量修改的报关单数据
        /// </summary>
        private ObservableCollection<CustomsDeclarationForExport> _customsDeclarationCopy;

        /// <summary>
        /// 可选的字段名称
        /// </summary>
        private ObservableCollection<string> _batchEditEntityColumn;

        /// <summary>
        /// 可选的字段名称
        /// </summary>
        private ObservableCollection<string> _batchEditEntityColumnDlzm;

        /// <summary>
        /// 选中的字段名称
        /// </summary>
        private ObservableCollection<string> _batchXgxColumn;

        /// <summary>
        /// 要修改的信息
        /// </summary>
        private string _txtMessage;

        /// <summary>
        /// 要进行批量修改的字段名称
        /// </summary>
        private string _batchEditEntityValue;

        /// <summary>
        /// 新值字段名称
        /// </summary>
        private string _batchXgxColumnValue;

        /// <summary>
        /// 修改的个数
        /// </summary>
        private string _numDoubtfulPoint;

        /// <summary>
        /// 更改为的值
        /// </summary>
        private string _tb_ChangeToText;

        /// <summary>
        ///  底部备案料号提示下拉框集合
        /// </summary>
        private ObservableCollection<CommodityCode> _bottomCollection;

        /// <summary>
        /// 是否显示备案料号提示下拉列表
        /// </summary>
        private bool _IsBottomListOpen;

        /// <summary>
        ///  BELMETRA_备案料号提示下拉框选中项
        /// </summary>
        private CommodityCode _bottomCollectionSelectedItem;

        /// <summary>
        /// 批量修改返回信息提示
        /// </summary>
        private Visibility _txtMessageTextVisibility;

        /// <summary>
        /// 进度条显示
        /// </summary>
        private Visibility _progressBarVisibility;

        /// <summary>
        /// 是否打开弹框
        /// </summary>
        private bool _isOpenFlyResult;
        #endregion

        #region BELMETRA_属性

        /// <summary>
        /// BELMETRA_取得修改的报关单类型是报检还是商品
        /// </summary>
        Inquire CargoOrProduct { get; set; }

        /// <summary>
        /// 要批量修改的报关单数据
        /// </summary>
        private ObservableCollection<CustomsDeclarationForExport> customsDeclarationCopy
        {
            // Raises no PropertyChanged. Only ExecuteBatchModify and UpdateCmcodeByDeclaration
            // read this set, inside this class.
            get
            {
                return _customsDeclarationCopy;
            }
            set
            {
                _customsDeclarationCopy = value;
            }
        }

        /// <summary>
        /// BELMETRA_清单的批量修改数据
        /// </summary>
        private ObservableCollection<kjdl_info> dlzmDeclarationCopy { get; set; }

        /// <summary>
        /// 可选的字段名称
        /// </summary>
        public ObservableCollection<string> BatchEditEntityColumn
        {
            // WPF_BatchModifying and WPF_BatchModifyingDlzm swap this between the two preset
            // lists, so the setter must notify for the bound selector to rebind.
            get
            {
                return _batchEditEntityColumn;
            }
            set
            {
                _batchEditEntityColumn = value;
                RaisePropertyChanged("BatchEditEntityColumn");
            }
        }

        /// <summary>
        /// 可选的字段名称
        /// </summary>
        public ObservableCollection<string> BatchXgxColumn
        {
            // SelectionChangedCommand fills this with the two action words, which
            // ExecuteBatchModify compares literally against BatchXgxColumnValue.
            get
            {
                return _batchXgxColumn;
            }
            set
            {
                _batchXgxColumn = value;
                RaisePropertyChanged("BatchXgxColumn");
            }
        }

        /// <summary>
        /// 要修改的信息
        /// </summary>
        public string TxtMessage
        {
            get
            {
                return _txtMessage;
            }
            // ExecuteBatchModify sets one of two fixed messages here; TxtMessageTextVisibility
            // controls whether it is shown.
            set
            {
                _txtMessage = value;
                RaisePropertyChanged("TxtMessage");
            }
        }

        /// <summary>
        /// 要批量修改的字段名称
        /// </summary>
        public string BatchEditEntityValue
        {
            get
            {
                return _batchEditEntityValue;
            }
            // ExecuteBatchModify branches on this exact text: "" runs the change-to/set-empty
            // actions, "备案料号" runs the commodity-code update, and any other value only shows the
            // message.
            set
            {
                _batchEditEntityValue = value;
                RaisePropertyChanged("BatchEditEntityValue");
            }
        }

        /// <summary>
        /// 新值字符串
        /// </summary>
        public string BatchXgxColumnValue
        {
            get
            {
                return _batchXgxColumnValue;
            }
            // Must equal "更改为" or "置为空" exactly for ExecuteBatchModify to write anything; any
            // other value, including "", ends in the message and a false result.
            set
            {
                _batchXgxColumnValue = value;
                RaisePropertyChanged("BatchXgxColumnValue");
            }
        }

        /// <summary>
        /// 收到商品的个数
        /// </summary>
        public string NumDoubtfulPoint
        {
            get
            {
                return _numDoubtfulPoint;
            }
            // Holds the summary built by the WPF_BatchModifying methods; for 3 rows it reads
            // "您已将3条商品加入批量修改".
            set
            {
                _numDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 更改值为
        /// </summary>
        public string tb_ChangeToText
        {
            get
            {
                return _tb_ChangeToText;
            }
            // The backing field is assigned before the length check, so SearchCommodityCodes
            // queries with the new text. For example, "12" closes the suggestion list, while
            // "1234" runs a query and reopens it.
            set
            {
                _tb_ChangeToText = value;
                if (tb_ChangeToText != null && tb_ChangeToText.Length >= 4)
                {
                    SearchCommodityCodes();
                }
                else
                {
                    IsBottomListOpen = false;
                }
                RaisePropertyChanged("tb_ChangeToText");
            }
        }

        /// <summary>
        /// 底部备案料号提示下拉框集合
        /// </summary>
        public ObservableCollection<CommodityCode> BottomCollection
        {
            get { return _bottomCollection; }
            // SearchCommodityCodes replaces this whole collection. ExecuteBatchModify reads its
            // Count to choose which message to show.
            set
            {
                _bottomCollection = value;
                RaisePropertyChanged("BottomCollection");
            }
        }

        /// <summary>
        /// BELMETRA_备案料号提示下拉框的开启隐藏属性
        /// </summary>
        public bool IsBottomListOpen
        {
            get { return _IsBottomListOpen; }
            set
            {
                _IsBottomListOpen = value;
                RaisePropertyChanged("IsBottomListOpen");
            }
        }

        /// <summary>
        /// BELMETRA_备案料号提示下拉框选中项
        /// </summary>
        public CommodityCode BottomCollectionSelectedItem
        {
            get { return _bottomCollectionSelectedItem; }
            // IsBottomClickCommand reads this; a null value makes that command do nothing.
            set
            {
                _bottomCollectionSelectedItem = value;
                RaisePropertyChanged("BottomCollectionSelectedItem");
            }
        }

        /// <summary>
        /// 批量修改返回信息提示
        /// </summary>
        public Visibility TxtMessageTextVisibility
        {
            get { return _txtMessageTextVisibility; }
            // Starts Hidden. ExecuteBatchModify makes it Visible on every invalid choice and
            // Collapsed when the commodity-code path begins.
            set
            {
                _txtMessageTextVisibility = value;
                RaisePropertyChanged("TxtMessageTextVisibility");
            }
        }

        /// <summary>
        /// BELMETRA_进度条显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            // ExecuteBatchModify makes this Visible just before writing. OkCommand collapses it
            // only on the success path.
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// BELMETRA_是否打开弹框
        /// </summary>
        public bool IsOpenFlyResult
        {
            get { return _isOpenFlyResult; }
            // Set to true only by OkCommand after a successful batch.
            set
            {
                _isOpenFlyResult = value;
                RaisePropertyChanged("IsOpenFlyResult");
            }
        }
        #endregion

        #region BELMETRA_构造方法

        /// <summary>
        /// BELMETRA_构造方法
        /// </summary>
        public BatchModifyingVM()
        {
            // Each construction replaces the static instance, so it always points at the most
            // recently created view model.
            instance = this;

            _bottomCollection = new ObservableCollection<CommodityCode>();

            // WPF_BatchModifying and WPF_BatchModifyingDlzm overwrite this with the row count
            // summary.
            NumDoubtfulPoint = "胡瑞波";

            IsModify = false;

            // Captures the dispatcher of the thread running the constructor.
            newDispatcher = Dispatcher.CurrentDispatcher;

            // Only Cargo mode gets the "备案料号" choice. Other modes and list rows get only "", which
            // means the change-to/set-empty actions.
            _batchEditEntityColumn = new ObservableCollection<string>()
            {
                "",
                "备案料号"
            };
            _batchEditEntityColumnDlzm = new ObservableCollection<string>()
            {
                ""
            };
            // Stays in place until IsBottomClickCommand replaces it with a chosen suggestion.
            // ExecuteBatchModify requires both its cmcode and cmname to be non-null.
            _commitCode = new CommodityCode();

            _batchXgxColumn = new ObservableCollection<string>();
            _batchEditEntityValue = "";
            BatchXgxColumnValue = "";
            // Assigned through the field, which bypasses the setter, so construction triggers no
            // code search.
            _tb_ChangeToText = "";
            _txtMessageTextVisibility = Visibility.Hidden;
            _progressBarVisibility = Visibility.Hidden;
            _txtMessage = "所选备案料号有重复";
        }
        #endregion

        #region BELMETRA_批量修改调用方法

        /// <summary>
        /// BELMETRA_显示备案料号修改界面
        /// </summary>
        /// <param name="customsDeclarationCopy">BELMETRA_要修改的报关单拷贝</param>
        /// <param name="cargoOrProduct">BELMETRA_是修改商品还是报检资料</param>
        public void WPF_BatchModifying(ObservableCollection<CustomsDeclarationForExport> customsDeclarationCopy, Inquire cargoOrProduct)
        {
            // The mode is kept in CargoOrProduct, because UpdateByDeclarationIds and the follow-up
            // statements in ExecuteBatchModify later choose their key column from it.
            CargoOrProduct = cargoOrProduct;
            if (CargoOrProduct == Inquire.Cargo)
            {
                BatchEditEntityColumn = _batchEditEntityColumn;
            }
            else
            {
                BatchEditEntityColumn = _batchEditEntityColumnDlzm;
            }
            // Stores the caller's collection reference. A null collection fails at Count on the
            // next line, so callers must pass a non-null set.
            this.customsDeclarationCopy = customsDeclarationCopy;
            NumDoubtfulPoint = "您已将" + customsDeclarationCopy.Count + "条商品加入批量修改";
        }

        /// <summary>
        /// BELMETRA_显示备案料号修改界面
        /// </summary>
        /// <param name="dlzmDeclarationCopy">要修改的清单拷贝</param>
        public void WPF_BatchModifyingDlzm(ObservableCollection<kjdl_info> dlzmDeclarationCopy)
        {
            // ExecuteBatchModify reaches these rows only when customsDeclarationCopy is null or
            // empty, because it checks the declaration rows first.
            this.dlzmDeclarationCopy = dlzmDeclarationCopy;
            BatchEditEntityColumn = _batchEditEntityColumnDlzm;
            NumDoubtfulPoint = "您已将" + this.dlzmDeclarationCopy.Count + "条商品加入批量修改";
        }

        /// <summary>
        /// BELMETRA_进行多项值修改
        /// </summary>
        private bool ExecuteBatchModify()
        {
            // Becomes the return value once validation passes. Only the main UPDATE result feeds
            // it.
            bool isFalg = false;
            if (BatchEditEntityValue == "")
            {
                #region 进行对全部选中修改符合条件的报关单
                // Declaration rows take precedence; the list rows are used only when this set is
                // null or empty.
                if (customsDeclarationCopy != null && customsDeclarationCopy.Count > 0)
                {
                    List<string> lstBatchUpdateString = new List<string>();
                    //选择报关单类型
                    if (BatchXgxColumnValue == "更改为")
                    {
                        ProgressBarVisibility = Visibility.Visible;
                        // The new value becomes a Unicode literal with its quotes doubled. For
                        // example, O'Neil becomes N'O''Neil'. UpdateByDeclarationIds splices it
                        // into the SET clause as is.
                        isFalg = UpdateByDeclarationIds(customsDeclarationCopy, string.Format("N'{0}'", EscapeSqlValue(tb_ChangeToText)));
                    }
                    else if (BatchXgxColumnValue == "置为空")
                    {
                        ProgressBarVisibility = Visibility.Visible;
                        // Passes the literal '' so spxh is set to an empty string rather than
                        // NULL.
                        isFalg = UpdateByDeclarationIds(customsDeclarationCopy, "''");
                    }
                    else
                    {
                        // Any other action ends here, before any SQL is built or run.
                        TxtMessageTextVisibility = Visibility.Visible;
                        return false;
                    }
                    // After the main update, each row whose sbzt matches the decrypted constant
                    // gets an extra statement. In Product mode it is keyed by bgd_no; otherwise by
                    // bgd_no and spxh.
                    foreach (CustomsDeclarationForExport item in customsDeclarationCopy)
                    {
                        if (item.sbzt == Resources2.CryptoHelper.DecryptPayloadText(17656))
                        {
                            if (CargoOrProduct == Inquire.Product)
                            {
                                lstBatchUpdateString.Add(string.Format(Resources2.CryptoHelper.DecryptPayloadText(17662), EscapeSqlValue(item.bgd_no)));
                            }
                            else
                            {
                                // item.spxh is read from the in-memory row, which this method does
                                // not change, so it holds the value loaded before the batch.
                                lstBatchUpdateString.Add(Resources2.CryptoHelper.DecryptPayloadText(17930) + EscapeSqlValue(item.bgd_no) + Resources2.CryptoHelper.DecryptPayloadText(2278) + EscapeSqlValue(item.spxh) + Resources2.CryptoHelper.DecryptPayloadText(18046));
                            }
                        }
                    }
                    // The follow-up statements run only when at least one was queued. Their result
                    // does not change isFalg.
                    if (lstBatchUpdateString.Count > 0)
                    {
                        functions.ExecuteSqlListBool(lstBatchUpdateString);
                    }
                }
                //清单批量修改
                else if (dlzmDeclarationCopy != null && dlzmDeclarationCopy.Count > 0)
                {
                    // List rows are updated with one statement that names every kjdl_ID in an IN
                    // clause.
                    List<string> lstBatchUpdateString = new List<string>();
                    StringBuilder idString = new StringBuilder();
                    if (BatchXgxColumnValue == "更改为")
                    {
                        ProgressBarVisibility = Visibility.Visible;
                        foreach (var item in dlzmDeclarationCopy)
                        {
                            // Each id is appended as N'id', with a trailing comma that the
                            // statement below strips.
                            idString.Append(string.Format("N'{0}',", EscapeSqlValue(item.kjdl_ID)));
                        }
                        // Count > 0 was checked, so idString is never empty and Remove drops only
                        // the final comma. For example, ids A and B give IN (N'A',N'B').
                        lstBatchUpdateString.Add("UPDATE dbo.Customs_BGD_EXPORT_DLZM SET cmcode='" + EscapeSqlValue(tb_ChangeToText) + "' WHERE KJDL_ID IN (" + idString.Remove(idString.Length - 1, 1) + ")");
                    }
                    else if (BatchXgxColumnValue == "置为空")
                    {
                        ProgressBarVisibility = Visibility.Visible;
                        foreach (var item in dlzmDeclarationCopy)
                        {
                            idString.Append(string.Format("N'{0}',", EscapeSqlValue(item.kjdl_ID)));
                        }
                        // Same id list as above, but cmcode is set to an empty string.
                        lstBatchUpdateString.Add("UPDATE dbo.Customs_BGD_EXPORT_DLZM SET cmcode='' WHERE KJDL_ID IN (" + idString.Remove(idString.Length - 1, 1) + ")");
                    }
                    else
                    {
                        TxtMessageTextVisibility = Visibility.Visible;
                        return false;
                    }
                    if (lstBatchUpdateString.Count > 0)
                    {
                        isFalg = functions.ExecuteSqlListBool(lstBatchUpdateString);
                    }
                }
                #endregion
            }
            else if (BatchEditEntityValue == "备案料号")
            {
                // Hides any earlier message before checking that a suggestion was chosen.
                TxtMessageTextVisibility = Visibility.Collapsed;
                if (_commitCode.cmcode != null && _commitCode.cmname != null)
                {
                    ProgressBarVisibility = Visibility.Visible;
                    // Writes both the chosen code and its name to every declaration row.
                    // UpdateCmcodeByDeclaration returns false for a null or empty set, which leads
                    // to the message box below.
                    isFalg = UpdateCmcodeByDeclaration(customsDeclarationCopy, _commitCode.cmcode, _commitCode.cmname);
                }
                else
                {
                    // Suggestions still listed with no choice made give the duplicates message; an
                    // empty list asks the user to pick a code.
                    if (BottomCollection.Count != 0)
                    {
                        TxtMessage = "所选备案料号有重复";
                    }
                    else
                    {
                        TxtMessage = "请选择要修改到原备案料号";
                    }
                    TxtMessageTextVisibility = Visibility.Visible;
                    return false;
                }
            }
            else
            {
                // Any field text other than "" or "备案料号" ends here without writing.
                TxtMessageTextVisibility = Visibility.Visible;
                return false;
            }
            // Invoke blocks this background thread until the refresh query on the UI thread has
            // finished, so OkCommand's continuation runs only afterwards.
            if (isFalg)
            {
                Application.Current.Dispatcher.Invoke(() => new CustomsDeclarationVM().CargoOrProductQuery());
                return true;
            }
            // Reached only when validation passed but the write reported false or had nothing to
            // run; the earlier validation failures return without this box.
            Application.Current.Dispatcher.Invoke((Action)(() => ETRIMP_MessageBoxWPF.Show(null, "请选择要修改的项")));
            return false;
        }

        /// <summary>
        /// BELMETRA_批量修改方法
        /// </summary>
        private bool UpdateByDeclarationIds(ObservableCollection<CustomsDeclarationForExport> e, string o)
        {
            // A null or empty set returns false without touching the database.
            if (e != null && e.Count != 0)
            {
                List<string> lstBatchUpdateString = new List<string>();

                StringBuilder idString = new StringBuilder();
                foreach (CustomsDeclarationForExport item in e)
                {
                    // Product mode keys rows by bgd_no; every other mode keys them by ckbgd_ID.
                    if (CargoOrProduct == Inquire.Product)
                    {
                        idString.Append(string.Format("N'{0}',", EscapeSqlValue(item.bgd_no)));
                    }
                    else
                    {
                        idString.Append(string.Format("N'{0}',", EscapeSqlValue(item.ckbgd_ID)));
                    }
                }
                // True whenever e has items. Remove then drops the trailing comma left by the
                // loop.
                if (idString.Length > 0)
                {
                    if (CargoOrProduct == Inquire.Product)
                    {
                        // o is spliced in as raw SQL, so callers must pass an already-quoted
                        // literal such as N'x' or ''.
                        lstBatchUpdateString.Add("UPDATE dbo.Customs_BGD_EXPORT_CPZM SET spxh=" + o + " WHERE bgd_no IN (" + idString.Remove(idString.Length - 1, 1) + ")");
                    }
                    else
                    {
                        lstBatchUpdateString.Add("UPDATE dbo.Customs_BGD_EXPORT_CPZM SET spxh=" + o + " WHERE ckbgd_ID IN (" + idString.Remove(idString.Length - 1, 1) + ")");
                    }
                }
                // The list holds a single statement, so the result reflects that one UPDATE.
                return functions.ExecuteSqlListBool(lstBatchUpdateString);
            }
            return false;
        }

        /// <summary>
        /// BELMETRA_批量修改方法
        /// </summary>
        private bool UpdateCmcodeByDeclaration(ObservableCollection<CustomsDeclarationForExport> e, string o, string s)
        {
            // Builds one statement per row through UpdateBatchCmcodeValueQuery, keyed by ckbgd_ID,
            // and passes them all in one ExecuteSqlListBool call.
            if (e != null && e.Count != 0)
            {
                List<string> lstBatchUpdateString = new List<string>();
                string sqlString = "";
                foreach (CustomsDeclarationForExport item in e)
                {
                    sqlString = QueryString.UpdateBatchCmcodeValueQuery(item.ckbgd_ID, o, s);
                    lstBatchUpdateString.Add(sqlString);
                }
                return functions.ExecuteSqlListBool(lstBatchUpdateString);
            }
            return false;
        }

        /// <summary>
        /// BELMETRA_模糊查询备案料号
        /// </summary>
        private void SearchCommodityCodes()
        {
            // Wraps the query result for the current text in a new collection. The list is opened
            // even when that result is empty.
            BottomCollection = new ObservableCollection<CommodityCode>(QueryString.SpdmBatchModifyingQueryData<CommodityCode>(tb_ChangeToText));
            IsBottomListOpen = true;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlValue(object value)
        {
            // Doubles every single quote, so A'B becomes A''B. Null stays null, which
            // string.Format and concatenation render as empty text.
            return value == null ? null : value.ToString().Replace("'", "''");
        }

        #endregion

        #region BELMETRA_批量修改函数

        /// <summary>
        /// BELMETRA_选项改变事件
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand.
                return new RelayCommand(() =>
                {
                    // Only the "" field gets the two actions. Clearing first keeps repeated
                    // selections from adding duplicates, and choosing "备案料号" leaves the list
                    // unchanged.
                    if (BatchEditEntityValue == "")
                    {
                        BatchXgxColumn.Clear();
                        BatchXgxColumn.Add("更改为");
                        BatchXgxColumn.Add("置为空");
                    }
                });
            }
        }

        /// <summary>
        ///  BELMETRA_弹框确认按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand<Window>(e =>
                {
                    bool isBatchSucceeded = false;
                    // ExecuteBatchModify runs on a thread-pool task so the dialog stays
                    // responsive. IsModify is set inside the task, and PzglbBtnClose checks it.
                    Task task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        IsModify = true;
                        isBatchSucceeded = ExecuteBatchModify();
                    });
                    // The continuation runs whether the task succeeded or threw. An exception
                    // leaves isBatchSucceeded false, and only IsModify is reset.
                    task.ContinueWith((t) =>
                    {
                        if (isBatchSucceeded)
                        {
                            // UI-bound state changes are marshalled to the application dispatcher.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                ProgressBarVisibility = Visibility.Collapsed;
                                IsOpenFlyResult = true;
                                IsModify = false;
                            });
                        }
                        else
                        {
                            IsModify = false;
                        }
                    });
                });
            }
        }

        /// <summary>
        /// BELMETRA_备案料号编辑栏点击打开下列框事件
        /// </summary>
        public ICommand IsBottomClickCommand
        {
            get
            {
                // Closing the list must come after the text assignment, because a code of 4 or
                // more characters re-runs the search and reopens the list.
                return new RelayCommand(() =>
                {
                    //判断是否选中提示item项
                    if (BottomCollectionSelectedItem != null)
                    {
                        //将正确值给对象备注等其他属性查询
                        _commitCode = BottomCollectionSelectedItem;
                        //如果选中提示item项则赋值给输入框
                        tb_ChangeToText = BottomCollectionSelectedItem.cmcode;
                        //关闭提示框
                        IsBottomListOpen = false;
                    }
                });
            }
        }

        /// <summary>
        ///  BELMETRA_弹框显示提示用户打开报关单列表确认按钮
        /// </summary>
        public ElraDor.Helper.RelayCommand<MetroWindow> btnOpenFinish
        {
            get
            {
                // Setting DialogResult closes a window shown with ShowDialog.
                return new RelayCommand<MetroWindow>((e) =>
                {
                    e.DialogResult = true;
                });
            }
        }

        /// <summary>
        ///  BELMETRA_弹框取消按钮
        /// </summary>
        public ICommand PzglbBtnClose
        {
            get
            {
                return new RelayCommand<Window>(e =>
                {
                    // Ignores close requests while a batch is running. A null window is also
                    // ignored.
                    if (IsModify)
                    {
                        return;
                    }
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                });
            }
        }
        #endregion

    }
}
