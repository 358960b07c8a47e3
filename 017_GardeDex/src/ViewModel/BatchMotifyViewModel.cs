/*
 * Backs a WPF dialog that applies one new value to a batch of selected user_info records.
 * BatchModifying must run first, after CurrentTag is set: it stores the validation rules, fills
 * the column list and combo-box source for the login mode, selects the first column and keeps the
 * records. The SelectItem and ChangeToText setters revalidate through CheckInputData and put the
 * message in ErrowText. QrduBtnClick validates again and runs the update on a background task, and
 * its continuation reports the result. isProcessing is shared by that command, its task and
 * CancelCommand.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using Entities;
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;

namespace GardeDex.ViewModel
{
    public class BatchMotifyViewModel : ObservableObject
    {
        #region 变量

        /// <summary>
        /// Set by the owner of the dialog before the confirm command succeeds, because the success
        /// path assigns its DialogResult to close the window.
        /// </summary>
        public Window ThisWindow;

        /// <summary>
        /// Runs the raw command text built for the department change when the login is not
        /// IsAnyCompanyLogin.
        /// </summary>
        private readonly DataOperationFunctions sqlFunc;

        /// <summary>
        /// Saves the edited user list through SDEditUserInfo when IsAnyCompanyLogin is true.
        /// </summary>
        protected readonly PlatformDataLogic _bizLogic;

        private string editFlag;

        private string currentTag;   //保存模块名称，用来判断具体的数据表

        /// <summary>
        /// The confirm command sets it before the background work starts and clears it when that
        /// work ends, and CancelCommand refuses to close the window while it is true.
        /// </summary>
        private bool isProcessing;  //是否正在执行修改

        /// <summary>
        /// 批量修改功能的xml数据
        /// </summary>
        Dictionary<string, Dictionary<string, string>> batchModifyXmlDic;

        /// <summary>
        /// 列
        /// </summary>
        ObservableCollection<DataGridColumn> _batchEditEntityColumn;

        /// <summary>
        /// 记录选择的列
        /// </summary>
        DataGridColumn _selectItem;

        private string _changeToText;//输入要修改的值

        private string _errowText;//信息提示

        private string _complete;//成功提示

        private string _numDoubtfulPoint;//可疑点

        private Visibility _progressBarVisibility;//条状风火轮
        
        private bool _isOpenFlySuccess;

        private string _ifSeeElementsControl;//绑定是否显示控件

        private Dictionary<string, string> _dzTypeDic;//进出校类型下拉菜单

        private int _dzxxTypeSelectedIndex;//进出校类型下拉菜单初始化指向

        private ExemptionMode _comboxSelectedItem;    //取得Select的对应的Class对象

        private ObservableCollection<Entities.ExemptionMode> _dataSourceCombox;    //给ComBox提供数据源

        private ObservableCollection<System.Windows.Controls.DataGridColumn> _comboxColumns;   //创建DataGridColumn列 

        private ObservableCollection<ParentClass> modifyConditionList;

        #endregion
        #region 属性
        public string CurrentTag
        {
            get { return this.currentTag; }
            set { this.currentTag = value; }
        }

        /// <summary>
        /// Holds the records passed to BatchModifying. The background task casts each one to
        /// user_info, so every item must be of that type.
        /// </summary>
        private ObservableCollection<ParentClass> ModifyConditionList
        {
            get { return this.modifyConditionList; }
            set { this.modifyConditionList = value; }
        }


        /// <summary>
        /// 获取或设置 选择的列
        /// </summary>
        public ObservableCollection<System.Windows.Controls.DataGridColumn> BatchEditEntityColumn
        {
            get { return _batchEditEntityColumn; }
            set
            {
                _batchEditEntityColumn = value;
                this.RaisePropertyChanged("BatchEditEntityColumn");
            }
        }

        /// <summary>
        /// 获取或设置 修改的字段
        /// </summary>
        public DataGridColumn SelectItem
        {
            get { return _selectItem; }
            set
            {
                // Picks a column-specific reset before validating. ChangeToText is cleared while
                // _selectItem still holds the old column, so that setter checks against the old
                // column or skips checking if none is set. The CheckInputData call below then
                // checks the current text against the new column's SortMemberPath.
                if (value != null)
                {
                    ShowControl = "Visible";

                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        if ("School_ID".Equals(value.SortMemberPath))
                        {
                            ChangeToText = string.Empty;

                            ShowControl = "Hidden";

                            DzxxTypeSelectedIndex = 0;
                        }
                    }
                    else if ("Depart_ID".Equals(value.SortMemberPath))
                    {
                        ChangeToText = string.Empty;

                        ShowControl = "Hidden";

                        DzxxTypeSelectedIndex = 0;
                    }

                    string errorText = null;

                    // The out text is copied to ErrowText even when empty, so choosing a column
                    // can clear an earlier error message.
                    new ETRIMP_BusinessLogic.BatchModifying().CheckInputData(batchModifyXmlDic, value.SortMemberPath, ChangeToText, out errorText, "");

                    ErrowText = errorText;
                }

                _selectItem = value;

                this.RaisePropertyChanged("SelectItem");
            }
        }

        public string ChangeToText
        {
            get { return this._changeToText; }
            set
            {
                string errorText = null;

                // Skips validation while no column is chosen, as in the constructor. In that case
                // ErrowText keeps its earlier value.
                if (value != null && SelectItem != null)
                {
                    new ETRIMP_BusinessLogic.BatchModifying().CheckInputData(batchModifyXmlDic, SelectItem.SortMemberPath, value, out errorText, "");

                    ErrowText = errorText;
                }

                this._changeToText = value;

                this.RaisePropertyChanged("ChangeToText");
            }
        }

        public string ErrowText
        {
            get { return this._errowText; }
            set
            {
                this._errowText = value;

                this.RaisePropertyChanged("ErrowText");
            }
        }

        public string Complete
        {
            get { return this._complete; }
            set
            {
                this._complete = value;

                this.RaisePropertyChanged("Complete");
            }
        }

        public string NumDoubtfulPoint
        {
            get { return this._numDoubtfulPoint; }
            set
            {
                this._numDoubtfulPoint = value;
                base.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get { return this._progressBarVisibility; }
            set
            {
                this._progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public bool IsOpenFlySuccess
        {
            get { return _isOpenFlySuccess; }
            set
            {
                _isOpenFlySuccess = value;
                this.RaisePropertyChanged("IsOpenFlySuccess");
            }
        }


        public string ShowControl
        {
            get { return _ifSeeElementsControl; }
            set
            {
                _ifSeeElementsControl = value;
                this.RaisePropertyChanged("ShowControl");
            }
        }

        public Dictionary<string, string> DzTypeDic
        {
            get { return _dzTypeDic; }
            set { _dzTypeDic = value; RaisePropertyChanged("DzTypeDic"); }
        }

        public int DzxxTypeSelectedIndex
        {
            get { return _dzxxTypeSelectedIndex; }
            set { _dzxxTypeSelectedIndex = value; RaisePropertyChanged("DzxxTypeSelectedIndex"); }
        }

        /// <summary>
        /// 取得Select的对应的Class对象
        /// </summary>
        public ExemptionMode ComboxSelectedItem
        {
            get { return _comboxSelectedItem; }
            set { _comboxSelectedItem = value; this.RaisePropertyChanged("ComboxSelectedItem"); }
        }

        /// <summary>
        /// 给ComBox提供数据源
        /// </summary>
        public ObservableCollection<Entities.ExemptionMode> DataSourceCombox
        {
            get { return _dataSourceCombox; }
            set { _dataSourceCombox = value; RaisePropertyChanged("DataSourceCombox"); }
        }

        /// <summary>
        /// 创建DataGridColumn列
        /// </summary>
        public ObservableCollection<System.Windows.Controls.DataGridColumn> ComboxColumns
        {
            get
            {
                return this._comboxColumns;
            }
            set
            {
                this._comboxColumns = value;
                RaisePropertyChanged("ComboxColumns");
            }
        }

        #endregion

        public BatchMotifyViewModel()
        {
            BatchEditEntityColumn = new ObservableCollection<DataGridColumn>();

            // Assigned to the field directly, so no change notification is raised during
            // construction. The same holds for the progress bar below.
            _ifSeeElementsControl = "Visible";

            Complete = "";

            DzTypeDic = new Dictionary<string, string>();

            sqlFunc = new DataOperationFunctions();

            batchModifyXmlDic = new Dictionary<string, Dictionary<string, string>>();

            // SelectItem is still null here, so this assignment skips validation.
            ChangeToText = string.Empty;

            _bizLogic = new PlatformDataLogic();

            NumDoubtfulPoint = "0";

            _progressBarVisibility = Visibility.Hidden;

            // -1 means the type combo box starts with nothing selected. The SelectItem setter
            // moves it to 0 for the School_ID and Depart_ID columns.
            DzxxTypeSelectedIndex = -1;

            DataSourceCombox = new ObservableCollection<Entities.ExemptionMode>();

            ComboxColumns = new ObservableCollection<System.Windows.Controls.DataGridColumn>()
            {
                new System.Windows.Controls.DataGridTextColumn() { Header = "进出校类型", Binding = new Binding("name"), IsReadOnly = true },
            };
           
        }

        /// <summary>
        /// 响应确定按钮的操作
        /// </summary>
        public RelayCommand<MetroWindow> QrduBtnClick
        {
            // Each read of the property returns a new RelayCommand instance. The handler relies on
            // state kept in fields rather than on the command object.
            get
            {
                return new RelayCommand<MetroWindow>(a =>
                {
                    try
                    {
                        // Read before any guard. A null SelectItem or ChangeToText throws here or
                        // at the Trim below, and the catch block reports the failure.
                        string sortMemberPath = SelectItem.SortMemberPath;

                        if (!string.IsNullOrEmpty(ErrowText))
                        {
                            return;
                        }

                        ChangeToText = ChangeToText.Trim();

                        string errorText = null;

                        // Validated a second time after trimming, because surrounding spaces could
                        // have passed the check that ran in the ChangeToText setter.
                        if (!new ETRIMP_BusinessLogic.BatchModifying().CheckInputData(batchModifyXmlDic, sortMemberPath, ChangeToText, out errorText, ""))
                        {
                            ErrowText = errorText;

                            return;
                        }

                        // This guard runs on the UI thread, and isProcessing is set before the task
                        // starts, so a second click is blocked.
                        if (isProcessing)
                        {
                            return;
                        }
                        isProcessing = true;

                        bool isUpdSuccess = false;

                        // Exceptions thrown inside this task do not reach the catch block below.
                        // They fault the task, isUpdSuccess stays false, and the continuation
                        // takes the failure path.
                        Task task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            // Set from the task's thread, not the dispatcher.
                            ProgressBarVisibility = Visibility.Visible;

                            isProcessing = true;

                            // Chooses between the two update paths. If CurrentTag is anything
                            // other than "user_info", neither branch runs, isUpdSuccess stays
                            // false, and the continuation shows the generic failure text.
                            if (GlobalSystemParam.IsAnyCompanyLogin && CurrentTag == "user_info")
                            {
                                List<Entities.user_info> userList = new List<Entities.user_info>();

                                foreach (Entities.ParentClass student in ModifyConditionList)
                                {
                                    Entities.user_info tmp = (Entities.user_info)student;
                                    // Looks up the role whose Role_Name equals the typed text.
                                    // First() throws when no role matches, so an unknown name
                                    // faults the task and ends in the failure message.
                                    tmp.Role_ID = GlobalSystemParam.UserRoleMB.Where(i => i.Role_Name == ChangeToText).Select(i => i.Role_ID).First();

                                    //加入到批量修改集合中的用户
                                    userList.Add((Entities.user_info)tmp);
                                }

                                Dictionary<string, object> returnValues = _bizLogic.SDEditUserInfo(userList);

                                // The business layer reports failure through an "ERR" key
                                // rather than an exception. That text is shown to the operator.
                                if (returnValues.ContainsKey("ERR"))
                                {
                                    isUpdSuccess = false;

                                    ErrowText = "修改失败：" + returnValues["ERR"];
                                }
                                else
                                {
                                    isUpdSuccess = true;
                                }
                            }
                            else if (!GlobalSystemParam.IsAnyCompanyLogin && CurrentTag == "user_info")
                            {
                                //修改所属单位
                                string tmp = ServerManagerViewModel.instance.departComboxList.Where(i => i.dpname == ChangeToText).Select(i => i.depart_ID).First();

                                StringBuilder updateQueueString = new StringBuilder();

                                foreach (Entities.ParentClass t in ModifyConditionList)
                                {
                                    // Builds one quoted, escaped tuple per record. For User_IDs 7
                                    // and O'Neil the builder holds ('7'),('O''Neil'), before the
                                    // trailing comma is removed.
                                    updateQueueString.Append(string.Format("('{0}'),", EscapeSql(Convert.ToString(((Entities.user_info)t).User_ID))));
                                }

                                // Drops the final comma. With an empty record list the builder is
                                // empty, so Remove throws and the task faults into the failure
                                // path.
                                updateQueueString.Remove(updateQueueString.Length - 1, 1);

                                // Sends a single command text. For department D01 and users 7 and
                                // 8 it reads usp_BatchEditDepart
                                // ,('D01'),('Depart_ID'),(('7'),('8'))). The bool result becomes
                                // isUpdSuccess.
                                isUpdSuccess = sqlFunc.ExecuteSqlBool("usp_BatchEditDepart ,('" + EscapeSql(tmp) + "'),('Depart_ID'),(" + updateQueueString.ToString() + ")");
                            }

                        });

                        // Runs whether the task finished normally or faulted. It runs on a
                        // thread-pool thread, so only the success block's window work is
                        // marshalled through the dispatcher.
                        task.ContinueWith(a1 =>
                        {
                            if (isUpdSuccess)
                            {
                                Dispatcher currentDispatcher = Application.Current.Dispatcher;

                                // Window creation and DialogResult must run on the UI thread,
                                // which is why this block goes through Invoke. Invoke blocks until
                                // it is done, so the dialog is closed before the main view is
                                // refreshed.
                                currentDispatcher.Invoke(new Action(() =>
                                {
                                    ProgressBarVisibility = Visibility.Collapsed;

                                    this.IsOpenFlySuccess = true;

                                    isProcessing = false;

                                    WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);

                                    ((LowerRightMsgViewModel)msgWindow.DataContext).Title = "提示";

                                    ((LowerRightMsgViewModel)msgWindow.DataContext).Text = "修改成功！";

                                    ((LowerRightMsgViewModel)msgWindow.DataContext).IsEnableClick = false;

                                    msgWindow.Show();

                                    ThisWindow.DialogResult = true;
                                }));

                                // Clears the selection and reloads the main view after the change.
                                // Both calls run on the continuation's thread, outside the Invoke.
                                ServerManagerViewModel.instance.ClearCheckBox();

                                ServerManagerViewModel.instance.RefreshUI();

                                return;
                            }

                            // Keeps a specific message already set, such as the ERR text from
                            // SDEditUserInfo, and falls back to the generic text otherwise.
                            if (string.IsNullOrEmpty(ErrowText))
                            {
                                ErrowText = "修改失败！";
                            }

                            ProgressBarVisibility = Visibility.Hidden;

                            // Clearing the flag lets the operator retry or cancel after a failure.
                            isProcessing = false;
                        });
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "修改失败，数据库发生错误！");
                        ErrowText = "修改失败！";

                        this.ProgressBarVisibility = Visibility.Hidden;
                        isProcessing = false;                     
                    }
                });
            }
        }

        public RelayCommand<MetroWindow> SucceedCommand
        {
            // Closes the passed window with a positive result. The parameter must not be null.
            get { return new RelayCommand<MetroWindow>(a => a.DialogResult = true); }
        }

        public RelayCommand<Window> CancelCommand
        {
            // A null window or a running update leaves the dialog open.
            get { return new RelayCommand<Window>(a => { if (!isProcessing && a != null) { a.DialogResult = false; } }); }
        }

        /// <summary>
        /// Replaces the rule dictionary that the setters use. Combo and column entries are
        /// appended, so calling this a second time adds them again and SelectItem still points to
        /// the first column. Any CurrentTag other than "user_info" adds no column, and the indexer
        /// below then throws ArgumentOutOfRangeException.
        /// </summary>
        public void BatchModifying(ObservableCollection<ParentClass> modifyList, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            batchModifyXmlDic = entityXml;

            if (CurrentTag == "user_info")
            {
                if (GlobalSystemParam.IsAnyCompanyLogin)
                {
                    editFlag = "true";

                    // For company login the combo gets two fixed entries and the editable column
                    // binds School_ID.
                    DataSourceCombox.Add(new ExemptionMode() { name = "使用中文名字tihuan" });

                    DataSourceCombox.Add(new ExemptionMode() { name = "使用中文名字 " });

                    BatchEditEntityColumn.Add(new System.Windows.Controls.DataGridTextColumn() { Header = "单位名称", Binding = new Binding("School_ID"), IsReadOnly = false, SortMemberPath = "School_ID" });
                }
                else
                {
                    editFlag = "true";

                    // Otherwise every department name from the main view becomes a combo entry,
                    // and the column binds Depart_ID, the key the SelectItem setter checks.
                    foreach (var item in ServerManagerViewModel.instance.departComboxList)
                    {
                        DataSourceCombox.Add(new ExemptionMode() { name = item.dpname });
                    }

                    BatchEditEntityColumn.Add(new System.Windows.Controls.DataGridTextColumn() { Header = "新老单位名称", Binding = new Binding("Depart_ID"), IsReadOnly = false, SortMemberPath = "Depart_ID" });
                }
            }

            // Assigning through the property runs the column-specific reset and the first
            // validation.
            SelectItem = BatchEditEntityColumn[0];

            ModifyConditionList = modifyList;

            // Shows the record count as text. Three selected records give "3".
            NumDoubtfulPoint = string.Format("{0}", modifyList.Count);
        }

        /// <summary>
        /// Doubles each single quote, so O'Neil becomes O''Neil, and passes null through as null.
        /// The quoted tuples in the department command are built from this result.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
