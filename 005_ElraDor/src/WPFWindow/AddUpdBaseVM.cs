/*
 * Base view model for WPF add, edit and view dialogs. It holds the target table, key field and key
 * value, and it switches which fields, button rows and message grids are enabled or visible.
 * Saving clears two message collections, runs CheckAllValue (CheckValue writes into the first
 * collection), and calls Submit only when both collections stay empty. Derived classes supply
 * Initial, Submit, CheckAllValue and ShowAddSubItem, and they must fill _filedsInfo before any
 * check or GetDataDic runs, because those index it by property name. After a successful submit the
 * dialog closes with DialogResult true, shows a sub-item step, or in continue mode clears the key
 * and reloads through Initial and a raised Loaded event.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using Entities;
using System.Reflection;
using ETRIMP_Common;
using System.Windows.Controls;
using System.Data;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Collections;

namespace ElraDor.WPFWindow
{
    public class AddUpdBaseVM : ObservableObject
    {
        ///<summary>
        ///数据实体发生改变时引发的事件
        ///</summary>
        public virtual event EventHandler<CollectionChangedEventArgs> ChangedDatasChanged;
        /// <summary>
        /// 数据改变时调用的外部方法
        /// </summary>
        public Action<IList<ParentClass>, string> DatasChangedAction;
        /// <summary>
        /// 引发改变数据源事件
        /// </summary>
        /// <param name="eventArgs"></param>
        protected void RaiseChangedDatasChangedEvent(CollectionChangedEventArgs eventArgs)
        {
            // The event's sender is the ChangedDatas list rather than the view model, so handlers
            // get the collection to save. The external action gets the same list together with the
            // current KeyValue.
            if (ChangedDatasChanged != null)
            {
                ChangedDatasChanged(this.ChangedDatas, eventArgs);
            }
            //调用外部传入的方法
            if (this.DatasChangedAction != null)
            {
                this.DatasChangedAction(this.ChangedDatas, this.KeyValue);
            }
        }

        /// <summary>
        /// 等待控件是否显示
        /// </summary>
        protected bool WaitImag{get;set;}

        /// <summary>
        /// Maps a field name to its entry explanation text. The EntityName setter replaces the
        /// whole dictionary, and the setter raises change notification so the view rebinds.
        /// </summary>
        private Dictionary<string, string> _FormfillingExplanationItemsSource;
        /// <summary>
        /// 录入说明数据源
        /// </summary>
        public Dictionary<string, string> FormfillingExplanationItemsSource
        {
            get { return _FormfillingExplanationItemsSource; }
            set { _FormfillingExplanationItemsSource = value; RaisePropertyChanged("FormfillingExplanationItemsSource"); }
        }

        /// <summary>
        /// 上一次的主键值
        /// </summary>
        public string LastKeyValue;

        /// <summary>
        /// True when the dialog adds a record (its openers set it; false when it modifies one)
        /// </summary>
        public bool IsAdd { get; set; }

        /// <summary>
        /// KeyValue has no change notification. The save-and-continue path sets it to empty before
        /// calling Initial, which gives the reload an empty key.
        /// </summary>
        private string _keyValue;
        /// <summary>
        /// 主键值
        /// </summary>
        public string KeyValue
        {
            get { return _keyValue; }
            set { _keyValue = value; }
        }

        private string _keyField;
        /// <summary>
        /// 主键字段名称
        /// </summary>
        public string KeyFiled
        {
            get { return _keyField; }
            set { _keyField = value; }
        }

        private string _tableName;
        /// <summary>
        /// 数据库表名
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        private string _entityName;
        /// <summary>
        /// 要打开的表格名称
        /// </summary>
        public string EntityName
        {
            get { return _entityName; }
            set 
            {
                // Each non-null assignment reloads EntityDef.xml from the application base
                // directory. It picks one section according to
                // GlobalSystemParam.CurrentSBVersionType and collects the explanations of the
                // table whose 表名 attribute equals the value. A missing file, section or attribute
                // throws; the exception is logged and the previous explanation dictionary is kept.
                if(value !=null)
                { 
                    try
                    {
                        //录入说明
                        Dictionary<string, string> fileDescDic = new Dictionary<string, string>();
                        string xmlPath = AppDomain.CurrentDomain.BaseDirectory + "\\EntityDef.xml";
                        XmlDocument doc = new XmlDocument();
                        doc.Load(xmlPath);
                        XmlNode xmlNode;
                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Basic_TALVILIO)
                        {
                            xmlNode = doc.DocumentElement.SelectSingleNode("加贸进料报关单手/账册"); 
                        }
                        else
                        {
                            xmlNode = doc.DocumentElement.SelectSingleNode("归类品目");
                        }
                        // When no child matches, an empty dictionary still replaces the previous
                        // one. If several field nodes share a 字段名, the last one wins because the
                        // indexer overwrites.
                        foreach (XmlNode node in xmlNode.ChildNodes)
                        {
                            if ((node.Attributes["表名"].Value == value))
                            {
                                foreach (XmlNode fieldNode in node.ChildNodes)
                                {
                                    fileDescDic[fieldNode.Attributes["字段名"].Value] = fieldNode.Attributes["录入说明"].Value;
                                }
                            }
                        }
                        FormfillingExplanationItemsSource = fileDescDic;
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "录入说明获取出错！");
                    }
                }
                // The name is stored even when the XML lookup failed, and a null value is stored
                // without any lookup.
                _entityName = value;
            }
        }

        private bool _isALLEnabled;
        /// <summary>
        /// 是否全部可用
        /// </summary>
        public bool IsAllEnabled
        {
            get { return _isALLEnabled; }
            set { _isALLEnabled = value; RaisePropertyChanged("IsAllEnabled"); }
        }
        private bool _IsView;
        /// <summary>
        /// 是否是查看
        /// </summary>
        public bool IsView
        {
            get { return _IsView; }
            set
            {
                _IsView = value;
                // IsAllEnabled is always the inverse of IsView. Entering view mode disables every
                // field, and ModifyCommandMethod re-enables them by clearing IsView.
                IsAllEnabled = !_IsView;
                RaisePropertyChanged("IsView");
            }
        }

        /// <summary>
        /// DataGrid是否可见
        /// </summary>
        public bool IsDataGridVisibility
        {
            get{return isDataGridVisibility;}
            set { isDataGridVisibility = value; RaisePropertyChanged("IsDataGridVisibility"); }
        }
        /// <summary>
        /// Derived classes can write this protected field directly; doing so raises no change
        /// notification, unlike the property.
        /// </summary>
        protected bool isDataGridVisibility;

        /// <summary>
        /// All visibilities default to Collapsed except ButtonOneVisibility. That one keeps the
        /// enum default, Visible, so a new dialog shows only the first button row.
        /// </summary>
        private Visibility _DrawerButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// 抽屉按钮是否可见
        /// </summary>
        public Visibility DrawerButtonVisibility
        {
            get { return _DrawerButtonVisibility; }
            set { _DrawerButtonVisibility = value; RaisePropertyChanged("DrawerButtonVisibility"); }
        }

        /// <summary>
        /// Holds the validation messages. CheckValue appends one line per failed field, and any
        /// entry here makes the save show the grid instead of calling Submit.
        /// </summary>
        protected ObservableCollection<string> dataGridOneItemsSource = new ObservableCollection<string>();
        /// <summary>
        /// datagrid控件数据源
        /// </summary>
        public ObservableCollection<string> DataGridOneItemsSource
        {
            get { return dataGridOneItemsSource; }
            set
            {
                dataGridOneItemsSource = value; RaisePropertyChanged("DataGridOneItemsSource");
            }
        }

        private Visibility _ButtonOneVisibility;
        /// <summary>
        /// 第一排按钮显示与否
        /// </summary>
        public Visibility ButtonOneVisibility
        {
            get { return _ButtonOneVisibility; }
            set
            {
                _ButtonOneVisibility = value; RaisePropertyChanged("ButtonOneVisibility");
            }
        }
        private Visibility _ButtonTwoVisibility = Visibility.Collapsed;
        /// <summary>
        /// 第二排按钮显示与否
        /// </summary>
        public Visibility ButtonTwoVisibility
        {
            get { return _ButtonTwoVisibility; }
            set
            {
                _ButtonTwoVisibility = value; RaisePropertyChanged("ButtonTwoVisibility");
            }
        }

        private Visibility _SaveVisibility = Visibility.Collapsed;
        /// <summary>
        /// 第二排按钮中的保存按钮显示与否
        /// </summary>
        public Visibility SaveVisibility
        {
            get { return _SaveVisibility; }
            set
            {
                _SaveVisibility = value; RaisePropertyChanged("SaveVisibility");
            }
        }
        
        private Visibility _saveAndContinueVisibility = Visibility.Collapsed;
        /// <summary>
        /// 第二排按钮中的保存并继续添加按钮显示与否
        /// </summary>
        public Visibility SaveAndContinueVisibility
        {
            get { return _saveAndContinueVisibility; }
            set
            {
                _saveAndContinueVisibility = value; RaisePropertyChanged("SaveAndContinueVisibility");
            }
        }

        private Visibility _cancelVisibility = Visibility.Collapsed;
        /// <summary>
        /// 第二排按钮中的取消按钮显示与否
        /// </summary>
        public Visibility CancelVisibility
        {
            get { return _cancelVisibility; }
            set
            {
                _cancelVisibility = value; RaisePropertyChanged("CancelVisibility");
            }
        }

        /// <summary>
        /// A second message list. When it is non-empty after validation and the first is empty, the
        /// save locks all fields and swaps to the second button row for confirmation.
        /// </summary>
        protected ObservableCollection<string> dataGridTwoItemsSource = new ObservableCollection<string>();
        /// <summary>
        /// datagrid控件数据源
        /// </summary>
        public ObservableCollection<string> DataGridTwoItemsSource
        {
            get { return dataGridTwoItemsSource; }
            set
            {
                dataGridTwoItemsSource = value; RaisePropertyChanged("DataGridTwoItemsSource");
            }
        }

        /// <summary>
        /// The two save commands set this before SaveCommandMethod runs. OkCommandMethod only reads
        /// it, so OK reuses the value from the last save button pressed.
        /// </summary>
        protected bool IsContinue { get; set; }


        /// <summary>
        /// 弹出页面
        /// </summary>
        public Window ThisWin
        {
            get { return thisWin; }
            set { thisWin = value; }
        }

        /// <summary>
        /// One window reference is shared by ThisWin and CurrentWindow. It must be set before any
        /// command runs, because closing, reloading and raising Loaded all dereference it.
        /// </summary>
        protected Window thisWin;

        /// <summary>弹出页面 (the name the overdue module's openers use for ThisWin)</summary>
        public Window CurrentWindow
        {
            get { return thisWin; }
            set { thisWin = value; }
        }

        /// <summary>是否逾期对账 (set by the overdue list's openers)</summary>
        public bool IsYQDZ { get; set; }

        /// <summary>编辑: takes the key of the record to edit; Init/BindData then load it</summary>
        public void SetValue(ParentClass entity)
        {
            // Reads the primary key property named by GetPrimaryKeyName through reflection and
            // stores it as text. A null entity, an empty key name or a null key value all give an
            // empty KeyValue.
            string keyName = entity == null ? null : entity.GetPrimaryKeyName();
            object key = string.IsNullOrEmpty(keyName) ? null : entity.GetType().GetProperty(keyName).GetValue(entity, null);
            KeyValue = key == null ? string.Empty : key.ToString();
        }

        /// <summary>加载数据 (Initial under the openers' names)</summary>
        public void Init() { Initial(); }
        /// <summary>
        /// BindData and LoadData, like Init, only forward to Initial.
        /// </summary>
        public void BindData() { Initial(); }
        public void LoadData() { Initial(); }

        private ParentClass _newItem;
        /// <summary>修改: the record to edit (the opener's copy of its row); its key becomes KeyValue, so Initial/LoadData load that row.
        /// A dialog that names no table/key yet takes the record's own (type name, key column).</summary>
        public ParentClass NewItem
        {
            get { return _newItem; }
            set
            {
                // A null value clears the stored item but leaves TableName, EntityName, KeyFiled
                // and KeyValue as they were. Only empty metadata is filled from the record.
                // Example: on a fresh view model, a record of type Foo whose key property Id is 5
                // gives TableName "Foo", EntityName "Foo", KeyFiled "Id" and KeyValue "5". The
                // EntityName assignment also triggers the XML explanation lookup.
                _newItem = value;
                if (value == null) return;
                if (string.IsNullOrEmpty(TableName)) TableName = value.GetType().Name;
                if (string.IsNullOrEmpty(EntityName)) EntityName = value.GetType().Name;
                if (string.IsNullOrEmpty(KeyFiled)) KeyFiled = value.GetPrimaryKeyName();
                SetValue(value);
            }
        }

        /// <summary>a new dialog starts with every field enabled</summary>
        protected void InitializeBaseVM(AddUpdBaseVM vm)
        {
            // Acts on the view model that is passed in, which need not be this instance.
            vm.IsAllEnabled = true;
        }
        /// <summary>
        /// 数据是否已经加载
        /// </summary>
        protected bool _isDataLoaded = false;
        /// <summary>
        /// 批量修改时的业务逻辑
        /// </summary>
        protected BatchModifying bmf = new BatchModifying();
        /// <summary>
        /// 所有字段的信息，包括类型、是否为空、长度等
        /// </summary>
        protected Dictionary<string, Dictionary<string, string>> _filedsInfo;
        /// <summary>
        /// 是否已保存成功过
        /// </summary>
        private bool _isAlline=false;
        /// <summary>
        /// 需要特殊处理的数据
        /// </summary>
        protected string[] continueFields;

        /// <summary>
        /// Setting this to true disables the top area and hides Save. Setting it back to false
        /// restores neither.
        /// </summary>
        public bool IsSubItemEdit
        {
            get { return _IsSubItemEdit; }
            set
            {
                _IsSubItemEdit = value;
                if (_IsSubItemEdit)
                {
                    IsTopEnabled = false;
                    this.SaveVisibility = Visibility.Collapsed;
                }
            }
        }
        private bool _IsSubItemEdit;
        /// <summary>
        /// 是否有子数据
        /// </summary>
        public bool IsHaveSubItem;

        public bool IsTopEnabled
        {
            get { return _IsTopEnabled; }
            set
            {
                _IsTopEnabled = value;
                RaisePropertyChanged("IsTopEnabled");
            }
        }
        private bool _IsTopEnabled;

        /// <summary>
        /// 是否显示“添加子项”按钮
        /// </summary>
        public bool IsShowAddSubItem;
        /// <summary>
        /// 父项ID值
        /// </summary>
        public string ParentIDValue;
        /// <summary>
        /// 父项ID–KEY
        /// </summary>
        public string ParentIDKey;

        /// <summary>
        /// 存储实体集合
        /// </summary>
        private IList<ParentClass> _ChangedDatas = new List<ParentClass>();
        /// <summary>
        /// 要保存的数据
        /// </summary>
        public IList<ParentClass> ChangedDatas
        {
            // The setter swaps the list reference; the event and the action always report
            // whichever list is current when they are raised.
            get { return _ChangedDatas; }
            set { _ChangedDatas = value; }
        }

        /// <summary>
        /// 是否同步提交
        /// </summary>
        public bool IsSubmitSync;

        /// <summary>
        /// The commands in this class set ThisWin.DialogResult directly and never write this
        /// property.
        /// </summary>
        private bool? _dlgResult;
        /// <summary>
        /// 对话框执行结果，true表示执行成功
        /// </summary>
        public bool? DlgResult
        {
            get { return _dlgResult; }
            set { _dlgResult = value; }
        }


        #region 命令
        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand that wraps OkCommandMethod;
                // the other command properties follow the same pattern.
                return new RelayCommand(OkCommandMethod);
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelCommandMethod);
            }
        }

        /// <summary>
        /// 第二排取消按钮
        /// </summary>
        public ICommand CancelTwoCommand
        {
            get
            {
                return new RelayCommand(CancelTwoCommandMethod);
            }
        }
        
        /// <summary>
        /// 保存按钮
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(SaveOnlyCommandMethod);
            }
        }
        /// <summary>
        /// 保存并继续按钮
        /// </summary>
        public ICommand SaveAndContinueCommand
        {
            get
            {
                return new RelayCommand(SaveAndContinueCommandMethod);
            }
        }
        
        /// <summary>
        /// 修改按钮
        /// </summary>
        public ICommand ModifyCommand
        {
            get
            {
                return new RelayCommand(this.ModifyCommandMethod);
            }
        }
        #endregion

        #region 命令方法
        /// <summary>
        /// 初始化信息
        /// </summary>
        public virtual void Initial() { }

        /// <summary>
        /// 提交数据
        /// </summary>
        protected virtual void Submit() { }

        /// <summary>
        /// 检查所有数据
        /// </summary>
        protected virtual void CheckAllValue() { }

        /// <summary>
        /// 窗口按钮点击（参数为命令参数）
        /// </summary>
        protected virtual void OnButtonClicked(object parameter) { }

        /// <summary>
        /// 确定按钮的方法实现
        /// </summary>
        private void OkCommandMethod()
        {
            // Unlike SaveCommandMethod, OK submits without running CheckAllValue or looking at the
            // message lists. If Submit throws, the error is logged, the window stays open and
            // _isAlline keeps its earlier value.
            try
            {
                Submit();
                _isAlline = true;//说明保存成功过一次，确定后关闭窗口
                // The cases are tried in order: sub-item step first, then continue mode, then
                // closing the dialog. Exactly one of them runs.
                if (IsHaveSubItem && IsShowAddSubItem)
                {
                    ShowAddSubItem(thisWin);
                }
                else if (IsContinue)
                {
                    // Clearing the key and both message lists before Initial makes the reload
                    // start a new record. Raising Loaded by hand re-runs the window's Loaded
                    // handlers without reopening the window.
                    this.KeyValue = string.Empty;//清空keyValue值
                    IsAllEnabled = true;
                    DataGridTwoItemsSource.Clear();
                    DataGridOneItemsSource.Clear();
                    IsDataGridVisibility = false;
                    Initial();//加载数据
                    ThisWin.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent, thisWin));
                }
                else
                {
                    ThisWin.DialogResult = true;
                }
                // Whichever case ran, the first button row is shown again.
                ButtonOneVisibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, string.Format("提交{0}方法出错！", EntityName));
            }
        }

        /// <summary>
        /// 取消按钮的方法实现
        /// </summary>
        private void CancelCommandMethod()
        {
            // Cancel reports true if any submit succeeded earlier in this dialog. For example, two
            // save-and-continue rounds followed by Cancel still tell the caller that data changed.
            // Setting DialogResult closes a window shown with ShowDialog.
            ThisWin.DialogResult = _isAlline;
        }
        /// <summary>
        /// 第二排布局取消按钮方法实现
        /// </summary>
        private void CancelTwoCommandMethod()
        {
            // Leaves the confirmation state entered when the second message list was non-empty:
            // the fields are enabled again, the grid is hidden and the first button row comes
            // back.
            IsAllEnabled = true;
            IsDataGridVisibility = false;
            ButtonOneVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 保存按钮方法实现
        /// </summary>
        private void SaveOnlyCommandMethod()
        {
            IsContinue = false;
            SaveCommandMethod();
        }
        /// <summary>
        /// 保存并继续按钮方法实现
        /// </summary>
        private void SaveAndContinueCommandMethod()
        {
            IsContinue = true;
            SaveCommandMethod();
        }

        /// <summary>
        /// 修改按钮方法实现
        /// </summary>
        private void ModifyCommandMethod()
        {
            // Clearing IsView re-enables every field through its setter. A sub-item edit then
            // disables the top area again so that only the sub-item part stays editable.
            IsView = false;
            if (IsSubItemEdit)
            {
                IsTopEnabled = false;
            }
        }

        /// <summary>
        /// 保存按钮的方法实现
        /// </summary>
        protected void SaveCommandMethod()
        {
            // Both lists are cleared first so that only messages from this check decide whether
            // Submit runs.
            DataGridTwoItemsSource.Clear();
            DataGridOneItemsSource.Clear();
            // Synchronous path: validation and submit both run on the calling thread. If
            // CheckAllValue throws, a warning box appears and nothing is submitted.
            if (IsSubmitSync)
            {
                try
                {
                    CheckAllValue();
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, string.Format("保存{0}时验证数据出错！", EntityName));
                    ETRIMP_MessageBoxWPF.Show(null, "数据验证时出错，保存不成功！", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
                try
                {
                    // Three outcomes: both lists empty means submit; messages in the first list
                    // only show the grid; otherwise the fields are locked and the second button
                    // row replaces the first.
                    if (DataGridOneItemsSource.Count == 0 && DataGridTwoItemsSource.Count == 0)
                    {
                        Submit();
                        _isAlline = true;//说明保存成功过一次，确定后关闭窗口
                        // The sub-item check and the continue check are separate statements. With
                        // IsHaveSubItem, IsShowAddSubItem and IsContinue all true, ShowAddSubItem
                        // runs and then the form is also reset and reloaded.
                        if (IsHaveSubItem && IsShowAddSubItem)
                        {
                            ShowAddSubItem(thisWin);
                        }
                        else if (!IsContinue)
                        {
                            ThisWin.DialogResult = true;
                        }
                        if (IsContinue)
                        {
                            this.KeyValue = string.Empty;//清空keyValue值
                            IsAllEnabled = true;
                            DataGridTwoItemsSource.Clear();
                            DataGridOneItemsSource.Clear();
                            IsDataGridVisibility = false;
                            Initial();
                            ThisWin.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent, thisWin));
                        }
                    }
                    else if (DataGridOneItemsSource.Count != 0)
                    {
                        IsDataGridVisibility = true;
                    }
                    else
                    {
                        IsAllEnabled = false;
                        IsDataGridVisibility = true;
                        ButtonOneVisibility = Visibility.Collapsed;
                        ButtonTwoVisibility = Visibility.Visible;
                    }
                }
                catch (Exception ex)
                {
                    // An exception from Submit or from the reload is only logged; no message box
                    // appears and the window stays open.
                    CommonFunctions.WriteExceptionLog(ex, string.Format("提交{0}方法出错！", EntityName));
                }
                return;
            }

            // Asynchronous path: IsSubmit blocks a second click while a check or submit is still
            // running. The continuation resets it on both success and failure.
            if (IsSubmit)
            {
                return;
            }
            IsSubmit = true;
            // The closure captures this flag. The background task writes it, and the continuation
            // reads it only after that task has completed.
            bool isCheckSucceeded = true;
            // CheckAllValue runs on a thread-pool thread here, so an override that touches WPF
            // controls must marshal to the dispatcher itself. Its exceptions are caught so that
            // the continuation always runs.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    CheckAllValue();
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, string.Format("保存{0}时验证数据出错！", EntityName));
                    isCheckSucceeded = false;
                }
            }).ContinueWith((p) =>
            {
                // Submit, the window operations and the IsSubmit reset all happen back on the UI
                // thread through the dispatcher.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        // A failed check never submits, even when both lists are empty; in that
                        // case only the warning box below appears. If the check threw after adding
                        // messages, the grid is shown and the warning appears as well.
                        if (DataGridOneItemsSource.Count == 0 && DataGridTwoItemsSource.Count == 0 && isCheckSucceeded)
                        {
                            Submit();
                            _isAlline = true;//说明保存成功过一次，确定后关闭窗口
                            if (IsHaveSubItem && IsShowAddSubItem)
                            {
                                ShowAddSubItem(thisWin);
                            }
                            else if (!IsContinue)
                            {
                                ThisWin.DialogResult = true;
                            }
                            if (IsContinue)
                            {
                                this.KeyValue = string.Empty;//清空keyValue值
                                IsAllEnabled = true;
                                DataGridTwoItemsSource.Clear();
                                DataGridOneItemsSource.Clear();
                                IsDataGridVisibility = false;
                                Initial();
                                ThisWin.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent, thisWin));
                            }
                        }
                        else if (DataGridOneItemsSource.Count != 0)
                        {
                            IsDataGridVisibility = true;
                        }
                        else if (DataGridTwoItemsSource.Count != 0)
                        {
                            IsAllEnabled = false;
                            IsDataGridVisibility = true;
                            ButtonOneVisibility = Visibility.Collapsed;
                            ButtonTwoVisibility = Visibility.Visible;
                        }
                        if (!isCheckSucceeded)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "数据验证时出错，保存不成功！", ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        }
                        this.IsSubmit = false;
                    }
                    catch (Exception ex)
                    {
                        this.IsSubmit = false;
                        CommonFunctions.WriteExceptionLog(ex, string.Format("提交{0}方法出错！", EntityName));
                    }
                }));
            });
        }

        /// <summary>
        /// 显示添加子项按钮
        /// </summary>
        /// <param name="thisWindow">当前窗口</param>
        protected virtual void ShowAddSubItem(object thisWindow)
        {

        }

        /// <summary>
        /// 是否正在提交
        /// </summary>
        public bool IsSubmit;
        /// <summary>
        /// 下拉框中内容改变事件实现
        /// </summary>
        /// <param name="changeToText">输入的文本内容</param>
        /// <param name="dtSource">下拉框数据源</param>
        /// <param name="filedName">二级代码名称</param>
        /// <returns>过滤后的数据源</returns>
        protected DataTable FilterComboxDataSource(string changeToText, DataTable dtSource, string filedName)
        {
            // Keeps the rows whose column value starts with the typed text, using a case-sensitive
            // ordinal comparison. Example: the text "12" keeps "12" and "123" but drops "1" and
            // "312". Empty text keeps every row. When nothing matches, the method returns null
            // rather than an empty table, because CopyToDataTable needs at least one row.
            var result = from p in dtSource.AsEnumerable()
                         where p[filedName].ToString().Length >= changeToText.Length
                         && p[filedName].ToString().Substring(0, changeToText.Length).Equals(changeToText)
                         select p;

            if (result.Any())
            {
                return result.CopyToDataTable();
            }
            return null;
        }

        /// <summary>
        /// 下拉框中的选项改变事件的实现
        /// </summary>
        /// <param name="dtSource">下拉框数据源</param>
        /// <param name="func">过滤条件</param>
        /// <returns></returns>
        protected DataTable FilterComboxDataSource(DataTable dtSource, Func<DataRow, bool> func)
        {
            // Same null-on-no-match rule as the prefix overload, with the caller's predicate
            // deciding which rows stay.
            var result = from p in dtSource.AsEnumerable() where func(p) select p;
            if (result.Any())
            {
                return result.CopyToDataTable();
            }
            return null;
        }

        /// <summary>
        /// 获取有效字段的值字典
        /// </summary>
        /// <param name="DataEntity">数据实体</param>
        /// <param name="listColNams">有效的字段名称</param>
        /// <returns>有效的字段值字典</returns>
        protected Dictionary<string, object> GetDataDic(object DataEntity, List<string> listColNams)
        {
            // Builds a field-name-to-value dictionary from the listed properties and may modify
            // the entity as it goes. A null string property is set to empty on the entity and then
            // handled like any other value. A null DateTime? other than LRSJ gets the substitute
            // date as a DateTime object. Other null non-string properties are left out.
            Dictionary<string, object> dicEntiy = new Dictionary<string, object>();
            foreach (PropertyInfo pi in DataEntity.GetType().GetProperties())
            {
                if (listColNams.Contains(pi.Name))
                {
                    if (pi.GetValue(DataEntity, null) == null)
                    {
                        if (pi.PropertyType.Equals(typeof(string)))
                        {
                            pi.SetValue(DataEntity, string.Empty, null);
                        }
                        else
                        {
                            // Here the null nullable date is added as a DateTime value, while the
                            // non-null dates further down are added as formatted strings.
                            // Consumers may therefore see either type under a date key.
                            if (pi.PropertyType.Equals(typeof(DateTime?)) && !pi.Name.ToUpper().Equals("LRSJ"))
                            {
                                dicEntiy.Add(pi.Name, Convert.ToDateTime("1754-01-01"));
                            }

                            continue;
                        }
                    }
                    //调整时间类型为空时出错的问题
                    if (_filedsInfo.ContainsKey(pi.Name)
                        && (_filedsInfo[pi.Name]["isNull"].ToLower().Equals("yes")
                        || pi.Name.ToUpper().Equals("CYBH")))
                    {
                        // Dates are sent as yyyy-MM-dd text. An unset DateTime (DateTime.MinValue
                        // formats as 0001-01-01) is replaced by the substitute date 1754-01-01.
                        if (pi.PropertyType.Equals(typeof(DateTime)))
                        {
                            DateTime a = (DateTime)pi.GetValue(DataEntity, null);
                            string strDate = a.ToString("yyyy-MM-dd");
                            if (strDate.Equals("0001-01-01"))
                            {
                                strDate = "1754-01-01";
                            }
                            dicEntiy.Add(pi.Name, strDate);
                        }
                        else if (pi.PropertyType.Equals(typeof(DateTime?)))
                        {
                            string strDate;
                            if (pi.GetValue(DataEntity, null) == null)
                            {
                                strDate = "1754-01-01";
                            }
                            else
                            {
                                strDate = ((DateTime?)pi.GetValue(DataEntity, null)).Value.ToString("yyyy-MM-dd");
                            }
                            if (strDate.Equals("0001-01-01"))
                            {
                                strDate = "1754-01-01";
                            }
                            dicEntiy.Add(pi.Name, strDate);
                        }
                        else
                        {
                            // Every other type is added unchanged, including the empty strings
                            // produced above.
                            dicEntiy.Add(pi.Name, pi.GetValue(DataEntity, null));
                        }

                    }
                }
            }
            return dicEntiy;
        }

        /// <summary>全部字段校验 under the parameter names the market-procurement dialog passes (isAdd: report the errors)</summary>
        protected bool BaseAllFiledCheck(object dataEntity, bool isAdd, ObservableObject errorEntity)
        {
            // Fixes isCheckDecimalZero to false and applies no skip list; isAdd only controls
            // whether errors are written to the grid and the error entity.
            return BaseAllFiledCheck(dataEntity, isAdd, errorEntity, false, null);
        }

        /// <summary>
        /// 检查添加或者修改时是否为空的字段
        /// </summary>
        /// <param name="dataEntity">数据实体</param>
        /// <param name="isShowErro">是否显示检查错误集合</param>
        /// <param name="erroEntiy">检查错误集合</param>
        /// <param name="skipFileds">忽略检查的字段名</param>
        /// <returns>错误为"false",正确为"true"</returns>
        protected bool BaseAllFiledCheck(object dataEntity, bool isShowErro = false, ObservableObject erroEntiy = null, bool isCheckDecimalZero = false, List<string> skipFileds = null)
        {
            // Walks every public property and checks only fields that _filedsInfo marks isNull
            // "yes". It does not stop at the first failure, so with isShowErro every failing field
            // gets a message, and the result is false if any check fails. Null string properties
            // are set to empty on the entity before they are checked.
            bool result = true;
            foreach (PropertyInfo pi in dataEntity.GetType().GetProperties())
            {
                if (!pi.Name.Equals("ErrorField") && !pi.Name.Equals("ErrorContainer")) //跳过错误显示
                {
                    if (skipFileds == null || !skipFileds.Contains(pi.Name))
                    {
                        if (_filedsInfo.ContainsKey(pi.Name) && _filedsInfo[pi.Name]["isNull"].ToLower().Equals("yes"))
                        {
                            if (pi.GetValue(dataEntity, null) == null && pi.PropertyType.Equals(typeof(string)))
                            {
                                pi.SetValue(dataEntity, string.Empty, null);
                            }
                            if (pi.PropertyType.Equals(typeof(DateTime)))
                            {
                                // Dates are compared as yyyy-MM-dd text, so CheckValue can treat
                                // an unset value the same as empty.
                                if (!CheckValue(pi.Name, ((DateTime)pi.GetValue(dataEntity, null)).ToString("yyyy-MM-dd"), isShowErro, erroEntiy, false))
                                    result = false;
                            }
                            else if (pi.PropertyType.Equals(typeof(DateTime?)))
                            {
                                // A null nullable date is passed as an empty string.
                                object objDate = pi.GetValue(dataEntity, null);
                                string strRet = string.Empty;
                                if (objDate != null)
                                {
                                    strRet = ((DateTime)objDate).ToString("yyyy-MM-dd");
                                }
                                if (!CheckValue(pi.Name, strRet, isShowErro, erroEntiy, false))
                                    result = false;
                            }
                            else
                            {
                                // Other types are checked through their ToString text; string
                                // properties are never null at this point because of the step
                                // above.
                                if (!CheckValue(pi.Name, pi.GetValue(dataEntity, null).ToString(), isShowErro, erroEntiy, isCheckDecimalZero))
                                    result = false;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary> 
        /// 检查值
        /// </summary>
        /// <param name="filedName">字段名</param>
        /// <param name="value">值</param>
        /// <param name="isShowErro">是否显示检查错误集合</param>
        /// <param name="errorEntiy">检查错误集合</param>
        /// <returns>错误为"false",正确为"true"</returns>
        protected bool CheckValue(string filedName, string value, bool isShowErro = false,
            ObservableObject errorEntiy = null, bool isCheckDecimalZero = false)
        {
            string info;
            PropertyInfo errPpi;
            // For DateTime fields, 0001-01-01 and 1754-01-01 count as empty, so a date field that
            // was never filled in fails the required check. _filedsInfo must hold this field with
            // typeMame, cName and allowZero entries.
            if (_filedsInfo[filedName]["typeMame"].Equals("DateTime"))
            {
                if (value.Equals("0001-01-01") || value.Equals("1754-01-01"))
                {
                    value = string.Empty;
                }
            }
            // This zero check only adds a message and sets the error flag; the return value still
            // comes from CheckInputData below. Because the message makes DataGridOneItemsSource
            // non-empty, SaveCommandMethod will still refuse to submit. Example: a Decimal field
            // with allowZero "NO" and value "0" gets a message when both flags are true.
            if (isCheckDecimalZero
                && _filedsInfo[filedName]["typeMame"].Equals("Decimal")
                && !_filedsInfo[filedName]["allowZero"].ToUpper().Equals("YES")
                && CommonFunctions.ToDecimal(value) == 0
                && isShowErro)
            {
                DataGridOneItemsSource.Add(string.Format("{0}:不可为空", _filedsInfo[filedName]["cName"], "不可为零"));
                if (errorEntiy != null)
                {
                    errPpi = errorEntiy.GetType().GetProperty(filedName);
                    if (errPpi != null)
                    {
                        errPpi.SetValue(errorEntiy, true, null);
                    }
                }
            }
            // The field rules, the value and TableName go to the BatchModifying helper, and its
            // result decides the return value.
            if (bmf.CheckInputData(_filedsInfo, filedName, value, out info, true, TableName))
            {
                return true;
            }
            if (isShowErro)
            {
                DataGridOneItemsSource.Add(string.Format("{0}:不可为空", _filedsInfo[filedName]["cName"], info));
                if (errorEntiy != null)
                {
                    // Sets the error entity's property of the same name to true, which marks that
                    // field as failing for the view.
                    errorEntiy.GetType().GetProperty(filedName).SetValue(errorEntiy, true, null);
                }
            }
            return false;
        }
        /// <summary>
        /// 异步执行方法
        /// </summary>
        /// <typeparam name="T">异步执行方法返回值类型</typeparam>
        /// <param name="asynfun">异步执行方法</param>
        /// <param name="continueAct">异步执行完成后执行方法</param>
        protected void RunAsynMetod<T>(Func<T> asynfun, Action<T> continueAct)
        {
            // WaitImag is a plain property without change notification. It goes back to false only
            // after continueAct has run on the UI thread. If asynfun throws, the dispatcher call
            // never happens and WaitImag stays true.
            WaitImag = true;
            Task.Factory.StartNew(() =>
            {
                T StartTaskFinishObj = asynfun();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    continueAct(StartTaskFinishObj);
                    WaitImag = false;
                }));
            });
        }
        /// <summary>
        /// 格式化数值型字符串
        /// </summary>
        /// <param name="valueStr"></param>
        /// <param name="dicFiledInfo"></param>
        /// <returns></returns>
        protected string FormatDecimal(string valueStr, Dictionary<string, string> dicFiledInfo)
        {
            // Only Decimal fields whose typeFormat has a numeric part after the comma are
            // reformatted; any other input comes back unchanged. Example: typeFormat "18,4" gives
            // "{0:F4}", so "3.5" becomes "3.5000", formatted with the current culture.
            var type = dicFiledInfo["typeMame"];
            var typeformat = dicFiledInfo["typeFormat"];
            if (type.ToUpper().Equals("DECIMAL"))//如果类型是数值型
            {
                if (typeformat.Contains(","))
                {
                    //数值型，并且 typeFormat格式中包含","
                    string[] strs = typeformat.Split(',');
                    if (strs.Length == 2 && CommonFunctions.isNumberic(strs[1].Trim()))
                    {
                        return string.Format("{0:F" + (strs[1].Trim()) + "}", CommonFunctions.ToDecimal(valueStr));
                    }
                }
            }
            else//不是数值型
            {
                return valueStr;
            }
            return valueStr;
        }

        /// <summary>
        /// 小数字段格式化
        /// </summary>
        /// <param name="DataEntity"></param>
        /// <param name="txt"></param>
        /// <param name="dicFiledInfo"></param>
        protected void SetFormatValue(object DataEntity, TextBox txt, Dictionary<string, string> dicFiledInfo)
        {
            // The TextBox's Name must match a property on the entity. The decimal is written back
            // only when formatting changed the text, for example "3.5" becoming "3.50" at scale 2.
            string strNew = FormatDecimal(txt.Text, dicFiledInfo);
            if (!txt.Text.Equals(strNew))
            {
                DataEntity.GetType().GetProperty(txt.Name).SetValue(DataEntity, CommonFunctions.ToDecimal(strNew), null);
            }
        }

        /// <summary>
        /// 重设数据实体的值，decimal、int类型设为0，DateTime设为DateTime.MinValue，bool设为false，可空类型及字符串设为null
        /// </summary>
        /// <param name="dataEntity">数据实体</param>
        /// <param name="continueFields">需要特殊处理的数据</param>
        protected void ResetDataEntiyValue(object dataEntity, string[] continueFields)
        {
            // Clears the entity for another entry but keeps the properties named in
            // continueFields, so their values carry over. Types not listed below, such as long,
            // double or enums, are left untouched.
            foreach (PropertyInfo pi in dataEntity.GetType().GetProperties())
            {
                if (continueFields!=null)
                {
                    //允许继续录入的数据
                    if (continueFields.Contains(pi.Name))
                    {
                        continue;
                    }
                }

                // Non-nullable numbers become zero and DateTime becomes MinValue, which the checks
                // above treat as empty. Nullable types and strings become null.
                if (pi.PropertyType.Equals(typeof(decimal)))
                {
                    pi.SetValue(dataEntity, 0m, null);
                }
                else if (pi.PropertyType.Equals(typeof(decimal?)))
                {
                    pi.SetValue(dataEntity, null, null);
                }
                else if (pi.PropertyType.Equals(typeof(int)))
                {
                    pi.SetValue(dataEntity, 0, null);
                }
                else if (pi.PropertyType.Equals(typeof(int?)))
                {
                    pi.SetValue(dataEntity, null, null);
                }
                else if (pi.PropertyType.Equals(typeof(DateTime)))
                {
                    pi.SetValue(dataEntity, DateTime.MinValue, null);
                }
                else if (pi.PropertyType.Equals(typeof(DateTime?)))
                {
                    pi.SetValue(dataEntity, null, null);
                }
                else if (pi.PropertyType.Equals(typeof(string)))
                {
                    pi.SetValue(dataEntity, null, null);
                }
                else if (pi.PropertyType.Equals(typeof(bool)))
                {
                    // A bool is set to false, since a non-nullable bool has no empty state.
                    pi.SetValue(dataEntity, false, null);
                }
            }
        }
        #endregion
    }
}
