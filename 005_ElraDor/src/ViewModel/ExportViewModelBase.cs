/*
 * Runs a single-table export from a WPF view. Callers register tables with CreateBuilder and set
 * per-table options in the public dictionaries, then pick one table with SelectTable. The export
 * command runs ExportDataFile on a background task. The constructor starts reading the export
 * configuration xml in the background, and ExportDataFile waits on an AutoResetEvent until that
 * read is done. It then builds a DataTable from the xml's added columns, AttachProperties and
 * CreateData, and hands it to ExportModule. A continuation records ExportResult, shows a result
 * popup, hides the progress bar and closes the window through the UI dispatcher, while
 * _doSthCancel blocks a second export until then.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ElraDor.ViewModel
{
    public partial class ExportViewModelBase : ViewModelBase
    {
        /// <summary>
        /// 等待导出配置的xml读取完成
        /// </summary>
        private AutoResetEvent _SingleExportFileAr = new AutoResetEvent(false);

        /// <summary>
        /// 存储xml添加的属性
        /// </summary>
        private Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>> _DicXlmAddedProperty;

        /// <summary>
        /// Each StartExportFile replaces this source. The task start, ExportDataFile (before it
        /// waits for the xml) and the continuation all check it, and Cancel signals it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// 当前是否正在导出
        /// </summary>
        private bool _doSthCancel;

        /// <summary>
        /// Key is the table name used to look up settings and xml columns. Value, the second name
        /// given to CreateBuilder, is what ExportDataFile passes to the module as its file path
        /// argument.
        /// </summary>
        private KeyValuePair<string, string>? _SheetName;

        /// <summary>
        /// CreateBuilder is the only method here that adds to this collection. SelectTable finds an
        /// entry by Key with First, so selecting a name that was never added throws
        /// InvalidOperationException.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _TableCollections;

        /// <summary>
        /// InitDataExportPath first sets this to the configured path plus a yyyyMMdd folder. After
        /// each export it holds whatever ExportModule.ExportFile returns, and the result popup
        /// shows and opens it.
        /// </summary>
        private string _ExportDriectoryText;

        private Visibility _ProgressBarVisibility;

        private Visibility lbViewVisibility;

        /// <summary>
        /// When this is set, ExportDataFile passes each xml column's name and attribute dictionary
        /// through it and stores the result back in place.
        /// </summary>
        private Func<string, Dictionary<string, string>, Dictionary<string, string>> _XmlAddNamePropertyPath;

        /// <summary>
        /// 本次导出使用的导出模块，不同的界面继承后可以自主决定本次导出使用的模块
        /// </summary>
        protected IExportModule ExportModule { get; set; }

        /// <summary>
        /// 导出的结果
        /// </summary>
        public bool ExportResult { get; set; } = false;

        /// <summary>
        /// 导出的机组名
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// 按表名提供导出的数据的实现
        /// </summary>
        public Dictionary<string, Action<DataTable>> CreateData { get; set; }

        /// <summary>
        /// 导出的时候忽略的列
        /// 表名，列名列表
        /// </summary>
        public Dictionary<string, List<string>> IgnoreProperties { get; set; }

        /// <summary>
        /// 导出的时候添加的列
        /// KEY：表名，dicKey：列名
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> AttachProperties { get; set; }

        /// <summary>
        /// 导出的时候列添加备注
        /// 表名：<列名,备注>
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Comments { get; set; }

        /// <summary>
        /// 导出的时候必须存在的属性
        /// </summary>
        public Dictionary<string, List<string>> MustProperties { get; set; }

        /// <summary>
        /// 导出的时候可选的属性
        /// </summary>
        public Dictionary<string, List<string>> OptionalProperties { get; set; }

        /// <summary>
        /// 本次导出的表名
        /// </summary>
        public KeyValuePair<string, string>? SheetName
        {
            get => _SheetName;
            set
            {
                _SheetName = value;
                base.RaisePropertyChanged("SheetName");
            }
        }

        /// <summary>
        /// 本次导出的数据集合
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> TableCollections
        {
            get => _TableCollections;
            set
            {
                _TableCollections = value;
                base.RaisePropertyChanged("TableCollections");
            }
        }

        /// <summary>
        /// 导出文件夹名，以当前日期为名的文件夹
        /// </summary>
        public string ExportDriectoryText
        {
            get { return _ExportDriectoryText; }
            set
            {
                _ExportDriectoryText = value;
                base.RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// 进度条显示状态
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _ProgressBarVisibility;
            }
            set
            {
                _ProgressBarVisibility = value;
                base.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 开始导出按钮可见属性
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return lbViewVisibility; }
            set
            {
                lbViewVisibility = value;
                base.RaisePropertyChanged("LbViewVisibility");
            }
        }

        /// <summary>
        /// 导出开始
        /// </summary>
        public event EventHandler<ExportEventArgs> ExportingFile;

        /// <summary>
        /// 导出完成
        /// </summary>
        public event EventHandler<ExportEventArgs> ExportedFile;

        /// <summary>
        /// 导出按钮点击事件
        /// </summary>
        public ICommand ExportCommand
        {
            // A new RelayCommand is built on each get. If the command parameter is a Window, it is
            // closed after the export finishes.
            get => new RelayCommand<object>(StartExportFile);
        }

        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        public ICommand CancelCommand
        {
            // If the parameter is a Window, Cancel closes it at once, whether or not an export is
            // running.
            get => new RelayCommand<object>(Cancel);
        }

        /// <summary>
        /// 创建导出设置的集合，选用表格导出模块，初始化导出路径并在后台读取导出配置的xml
        /// </summary>
        public ExportViewModelBase()
        {
            // The settings dictionaries start empty, so ExportDataFile's ContainsKey lookups give
            // null settings for any table nobody configured.
            TableCollections = new ObservableCollection<KeyValuePair<string, string>>();
            CreateData = new Dictionary<string, Action<DataTable>>();
            IgnoreProperties = new Dictionary<string, List<string>>();
            AttachProperties = new Dictionary<string, Dictionary<string, string>>();
            Comments = new Dictionary<string, Dictionary<string, string>>();
            MustProperties = new Dictionary<string, List<string>>();
            OptionalProperties = new Dictionary<string, List<string>>();
            ExportModule = new ExportModule();
            ProgressBarVisibility = Visibility.Collapsed;
            // The method is virtual and called from the base constructor, so a subclass override
            // runs before the subclass constructor body.
            InitDataExportPath();
            // The read runs on a pool thread. Exports started before it finishes block in
            // ExportDataFile until _SingleExportFileAr is set.
            LoadXmlAddedPropertyAsync();
        }

        /// <summary>
        /// 初始化导出路径
        /// </summary>
        protected virtual void InitDataExportPath()
        {
            try
            {
                string exportPath = new CommonXmlManager().GetExportPath();  //从配置文件读取
                // When no path is configured, ExportDriectoryText stays null and no folder is
                // made.
                if (string.IsNullOrEmpty(exportPath))  //如果配置文件中的路径为空，则不处理
                    return;

                // The folder is named for today's date in yyyyMMdd form under the configured path,
                // so each day's exports share one folder.
                ExportDriectoryText = Path.Combine(exportPath, DateTime.Now.ToString("yyyyMMdd"));
                if (!Directory.Exists(ExportDriectoryText))  //导出的时候如果文件夹不存在，则创建一个文件夹
                {
                    DirectoryInfo dir = new DirectoryInfo(ExportDriectoryText);
                    dir.Create();
                }
            }
            catch (Exception ex)
            {
                // Any failure, from reading the config or creating the folder, is logged and
                // swallowed, so construction goes on.
                CommonFunctions.WriteExceptionLog(ex, this.GetType().Name);
            }
        }

        /// <summary>
        /// 检测当前导出的路径是否可用
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckExportPath()
        {
            // The base version only hides the start button and always returns true. An override
            // can return false to stop StartExportFile before any state changes.
            this.LbViewVisibility = Visibility.Collapsed;  //将开始导出按钮隐藏
            return true;
        }

        /// <summary>
        /// 按照指定的导出模块导出文件
        /// </summary>
        /// <returns></returns>
        private bool ExportDataFile(object obj)
        {
            // With no table selected, the method returns false, and the continuation reports that
            // as a failed export.
            if (SheetName == null)
                return false;

            string filePath = this.SheetName.Value.Value;
            string singleTableName = this.SheetName.Value.Key;  //只导出一张单表的对应的表名（SheetName）

            // A cancel that arrives after the task started but before this check skips the export.
            // The continuation then sees the cancel and only resets the progress bar and flag.
            if (cancellationTokenSource.IsCancellationRequested)
                return false;

            // This blocks the export task, not the UI thread, until LoadXmlAddedPropertyAsync's
            // continuation calls Set. The second check catches a read that ended without a
            // dictionary, for example because it threw.
            if (_DicXlmAddedProperty == null)  //xml还没有读取完成，等待读取完成
                _SingleExportFileAr.WaitOne();
            if (_DicXlmAddedProperty == null)
                return false;

            // A table with no entry gets null for that setting, not an empty collection.
            ExportSettings setting = new ExportSettings()
            {
                MustProperties = MustProperties.ContainsKey(singleTableName) ? MustProperties[singleTableName] : null,
                OptionalProperties = OptionalProperties.ContainsKey(singleTableName) ? OptionalProperties[singleTableName] : null,
                Comments = Comments.ContainsKey(singleTableName) ? Comments[singleTableName] : null
            };

            // The first key is the group name (a root child element of the xml), and the second is
            // a DCPCType value, so AppName and the table name must match those. A missing key
            // throws KeyNotFoundException, which faults the task, and the continuation logs it.
            Dictionary<string, Dictionary<string, string>> attachProperties = _DicXlmAddedProperty[AppName][singleTableName];
            if (_XmlAddNamePropertyPath != null)
            {
                // ToList takes a snapshot so values can be replaced while looping. The new values
                // go into the cached xml dictionary itself, so GetNewAddProperty, called next from
                // CreateTableData, and later exports of this table see them.
                foreach (var kv in attachProperties.ToList())
                {
                    attachProperties[kv.Key] = _XmlAddNamePropertyPath.Invoke(kv.Key, kv.Value);
                }
            }

            // CreateTableData runs here, on the export task, after the attachments are
            // transformed. The module's return value becomes the directory shown in the result
            // popup.
            ExportDriectoryText = this.ExportModule.ExportFile(ExportDriectoryText, filePath, CreateTableData(), attachProperties, setting);
            return true;
        }

        /// <summary>
        /// 开启新的线程处理文件导出
        /// </summary>
        /// <param name="obj"></param>
        public virtual void StartExportFile(object obj)
        {
            // The flag is set before the task starts and is cleared at the end of both
            // continuation branches.
            if (_doSthCancel)  //正在导出时不再开始新的导出
                return;

            if (CheckExportPath())
            {
                // A fresh source each run means a cancel from an earlier export does not affect
                // this one.
                cancellationTokenSource = new CancellationTokenSource();
                OnExportingFile();
                ProgressBarVisibility = Visibility.Visible;
                _doSthCancel = true;
                // The token only keeps a task from starting if it is cancelled first. The
                // continuation always runs, so a cancel still hides the progress bar and clears
                // the flag.
                Task.Factory.StartNew(()=> ExportDataFile(obj),cancellationTokenSource.Token).ContinueWith(f => {
                    // The continuation runs on a pool thread, so every property or window change
                    // goes through Dispatcher.Invoke.
                    if (cancellationTokenSource.IsCancellationRequested) //发现任务被取消了。
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => { ProgressBarVisibility = Visibility.Collapsed; }));
                        _doSthCancel = false;
                        return;
                    }

                    // Result is read only when the task did not fault, since reading it on a
                    // faulted task would rethrow. After a fault, ExportResult keeps its previous
                    // value.
                    if (f.Exception == null)
                        ExportResult = f.Result;
                    else
                    {
                        CommonFunctions.WriteExceptionLog(f.Exception, this.GetType().Name);

                    }
                    // The popup is built and shown synchronously on the dispatcher before the
                    // progress bar is hidden and the window closed.
                    ShowResultWindow("导出完成", ExportResult);

                    Application.Current.Dispatcher.Invoke(new Action(()=> {
                        ProgressBarVisibility = Visibility.Collapsed;
                        // Handlers get the finished task, holding either its result or its
                        // exception.
                        OnExportedFile(f);
                        var window = obj as Window;
                        if (window != null)
                            window.Close();
                    }));
                    // The flag is cleared only after the UI work is done, so a new export cannot
                    // start until the view is reset.
                    _doSthCancel = false;
                }, CancellationToken.None);
            }
            
        }

        /// <summary>
        /// 当导出开始的时候激发
        /// </summary>
        protected virtual void OnExportingFile()
        {
            // This is raised on the calling thread before the progress bar is shown and the task
            // starts.
            this.ExportingFile?.Invoke(this, new ExportEventArgs());
        }

        /// <summary>
        /// 当导出结束的时候激发，并把结果给出去
        /// </summary>
        /// <param name="task"></param>
        protected virtual void OnExportedFile(Task<bool> task)
        {
            this.ExportedFile?.Invoke(this, new ExportEventArgs(task));
        }

        /// <summary>
        /// 导出完成后弹出的提示框
        /// </summary>
        /// <param name="titile"></param>
        /// <param name="isSucceed"></param>
        protected void ShowResultWindow(string titile, bool isSucceed)
        {
            // The popup must be created on the UI thread. Invoke blocks the export continuation
            // until the window has been shown.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                var ldbWindow = new WinLowerRightMsg(true);
                var vm = ldbWindow.DataContext as LowerRightMsgViewModel;
                vm.Title = titile;
                // On success, the text names the export location. On failure, it shows the warning
                // state and clicking the text is disabled.
                if (isSucceed)
                    vm.Text = titile + "导出在：";
                else
                {
                    vm.Text = titile + "未能成功导出";
                    vm.IsEnableClick = false;
                    vm.ShowState = ShowState.Warning;
                }
                vm.ExplainText = this.ExportDriectoryText;
                vm.ExplainCommand = new RelayCommand(() => 
                {
                    // ExportDriectoryText is read when the text is clicked, not when the popup is
                    // built.
                    ExportModule.OpenExcelFile(ExportDriectoryText);
                });
                ldbWindow.Show();
            }));
        }

        /// <summary>
        /// 根据本次要导出的表创建DataTable并填充数据
        /// </summary>
        /// <returns></returns>
        private DataTable CreateTableData()
        {
            DataTable dt = null;
            string sheetName = null;

            // The method is called only from ExportDataFile after its null check, so SheetName has
            // a value here.
            sheetName = this.SheetName.Value.Key;

            dt = new DataTable();
            // Columns come in this order: xml-added columns, then AttachProperties columns. Each
            // takes its name from the key and its caption from the value. A name used by both
            // throws DuplicateNameException from Columns.Add.
            foreach (var kv in GetNewAddProperty(sheetName))
            {
                // IgnoreProperties filters only the xml-added columns, not the AttachProperties
                // ones.
                if (this.IgnoreProperties.ContainsKey(sheetName) && this.IgnoreProperties[sheetName].Contains(kv.Key))
                    continue;

                var dc = new DataColumn();
                dc.ColumnName = kv.Key;
                dc.Caption = kv.Value;
                dt.Columns.Add(dc);
            }

            if (this.AttachProperties.ContainsKey(sheetName))
            {
                foreach (var kv in this.AttachProperties[sheetName])
                {
                    var dc = new DataColumn();
                    dc.ColumnName = kv.Key;
                    dc.Caption = kv.Value;
                    dt.Columns.Add(dc);
                }
            }

            // If no delegate is registered for the table, it has columns but no rows unless
            // OnCreateData adds some.
            if (CreateData.ContainsKey(sheetName))
            {
                CreateData[sheetName].Invoke(dt);
            }
            
            // The hook runs after CreateData, so a subclass sees and can change the filled table.
            OnCreateData(sheetName, dt);
            return dt;
        }

        /// <summary>
        /// 当创建数据的时候，子类调用
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="dt"></param>
        protected virtual void OnCreateData(string sheetName, DataTable dt)
        {
          
        }

        /// <summary>
        /// 获取xml为新增列中的属性值
        /// 注： sheet也即表名
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        private Dictionary<string, string> GetNewAddProperty(string sheet)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // This throws KeyNotFoundException if AppName or the table is missing from the xml
            // data.
            var dictionary = _DicXlmAddedProperty[AppName][sheet];
            if (dictionary != null && dictionary.Count != 0)
            {
                // Only entries whose 新增 value is exactly the string TRUE are kept, so a lower-case
                // true is skipped. For example, an entry with DisplayName A, 新增 TRUE and 数据源 x
                // gives a column A with caption x.
                foreach (var item in dictionary.Values.Where(x => x.ContainsKey("新增")).Where(x => x["新增"].Equals("TRUE")))
                {
                    // Each kept entry must have DisplayName and 数据源 keys, or the lookup throws.
                    dic.Add(item["DisplayName"], item["数据源"]);
                }
            }

            return dic;
        }

        /// <summary>
        /// 在后台读取导出配置的xml，读取完成后通知等待的导出
        /// </summary>
        private void LoadXmlAddedPropertyAsync()
        {
            // The continuation runs whether the read succeeded or threw, so a waiting export is
            // always released. If the read threw, the field stays null. Set releases one waiting
            // thread, or stays signalled until one WaitOne consumes it.
            Task.Factory.StartNew(() => { _DicXlmAddedProperty = ReadXmlAddedProperty(); }).ContinueWith(t => { _SingleExportFileAr.Set(); });
        }

        /// <summary>
        /// 读取xml中所有机组的属性
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>> ReadXmlAddedProperty()
        {
            var dic = new Dictionary<string, Dictionary<string, Dictionary<string, Dictionary<string, string>>>>();
            // Each outer key is a root child element name. GetEntityProperty maps it to DCPCType,
            // then DisplayName, then the property's attributes.
            foreach (string rootName in XmlManager.GetRootList(AppDomain.CurrentDomain.BaseDirectory))
            {
                dic.Add(rootName, XmlManager.GetEntityProperty(AppDomain.CurrentDomain.BaseDirectory, rootName));
            }
            return dic;
        }

        /// <summary>
        /// 按表名选择本次导出的表
        /// </summary>
        /// <param name="tableName"></param>
        public void SelectTable(string tableName)
        {
            // First throws InvalidOperationException if no registered table has this name.
            SheetName = TableCollections.First(x => x.Key == tableName);
        }

        /// <summary>
        /// 添加一张导出的表，并返回该表的构建器
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="chineseName"></param>
        /// <returns></returns>
        public IExportBuilder CreateBuilder(string sheetName, string chineseName)
        {
            // There is no duplicate check, so registering a name twice adds two entries, and
            // SelectTable picks the first.
            TableCollections.Add(new KeyValuePair<string, string>(sheetName, chineseName));
            // The builder is tied to this view model and the sheet name, so the options it sets
            // apply to this table.
            return new ExportBuilder(this, sheetName);
        }

        /// <summary>
        /// 取消导出并关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Cancel(object obj)
        {
            // With no export started, the source is null and only the window closes. The token is
            // checked only before the xml wait and in the continuation, so an ExportFile call
            // already running keeps going.
            if (cancellationTokenSource != null)
                cancellationTokenSource.Cancel();

            var window = obj as Window;
            if (window != null)
                window.Close();
        }
    }
}
