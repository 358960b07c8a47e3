/*
 * A WPF view model for a batch-edit dialog. It receives a set of rows and a tag naming the module,
 * builds read-only grid columns from the OSSParam.EntityXml entry that tag selects, and lets the
 * user pick one column and type or choose a new value for it. Every change of the picked column or
 * of the value re-runs BatchModifying.CheckInputData and stores the message in ErrowText; a
 * non-empty ErrowText stops every update routine. On confirm, OnclickQrduBtn pads some values and
 * dispatches on CurrentTag to one of four update routines, which do their database work on a
 * background task and set ProgressBarVisibility, IsOpenFlySuccess and the shared _loadFlag.
 * CurrentTag must be set before BatchModifying(list) is called, and that call must come before any
 * confirm.
 */
using ETRIMP_BusinessLogic;
using Entities;
using Entities.PlatFormEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using ElraDor.Helper;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ETRIMP_Common;
using DradaZo;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    public class BatchMotifyViewModel : ObservableObject
    {
        /// <summary>
        /// Business-logic object behind every database access here: the type dictionary, counts,
        /// the WHERE-IN query, raw update lists and EditData.
        /// </summary>
        private readonly OverDueLogic _overDueLogic;
        /// <summary>
        /// Table key chosen from CurrentTag in BatchModifying. It indexes OSSParam.EntityXml and is
        /// inserted unquoted as the table name in the SQL built by the Dzxx and Yqsb routines and
        /// the two count checks.
        /// </summary>
        private string _currentMt;
        /// <summary>
        /// Column paths whose typed value ChangeToText upper-cases before validating; the
        /// constructor sets it to only "sb_pc".
        /// </summary>
        private string[] _excludeHeaderNameArray;
        private string _displayMember;
        private string _currentTag;
        /// <summary>
        /// True while a background update runs. OnClick and BatchModifyAsync return early while it
        /// is set, and each success, failure and fault path clears it.
        /// </summary>
        private bool _loadFlag;
        /// <summary>
        /// Keyed by column name. Each inner dictionary holds attributes such as "update", "edit"
        /// and "comments", read when columns are built, and it is passed to every validation call.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _xmlValueDict;  //查询出当前tab对应的Dictionary字典
        private ObservableCollection<DataGridColumn> _dataGridColumn; //批量修改界面的DataGridColumn
        private DataGridColumn _currentDataGridColumn; //批量修改界面的DataGridColumn
        /// <summary>
        /// Shared checker used by the ChangeToText setter and by BatchModifyData. SelectItem,
        /// BatchModifyAsync and its confirm check each create their own fresh instance instead.
        /// </summary>
        private BatchModifying _batchModifying;
        private string _changeToText;
        private string _errowText;
        private string _complete;
        private string _numDoubtfulPoint;
        private Visibility _progressBarVisibility;
        private bool _isOpenFlySuccess;
        private string _showControl;
        private Dictionary<string, string> _dzTypeDic;
        /// <summary>
        /// Starts at -1, meaning nothing is selected. SelectItem sets it to 0 when a drop-down
        /// column is picked.
        /// </summary>
        private int _dzxxTypeSelectedIndex;
        private ExemptionMode _comboxSelectedItem;
        private ObservableCollection<ExemptionMode> _dataSourceCombox;
        private ObservableCollection<DataGridColumn> _comboxColumns;

        public BatchMotifyViewModel()
        {
            _excludeHeaderNameArray = new[] { "sb_pc" };
            _displayMember = "code";

            // Two fixed read-only columns for the drop-down's grid view: "value" bound to code and
            // "text" bound to name of each ExemptionMode item.
            _comboxColumns = new ObservableCollection<DataGridColumn>()
            {
                new DataGridTextColumn()
                {
                    Header = "value",
                    Binding = new Binding("code"),
                    IsReadOnly = true
                },
                   new DataGridTextColumn()
                {
                    Header = "text",
                    Binding = new Binding("name"),
                    IsReadOnly = true
                },
            };
            _progressBarVisibility = Visibility.Hidden;
            _batchModifying = new BatchModifying();
            _changeToText = string.Empty;
            _dzxxTypeSelectedIndex = -1;
            _dzTypeDic= new Dictionary<string, string>();

            _dataSourceCombox = new ObservableCollection<ExemptionMode>();
            _xmlValueDict = new Dictionary<string, Dictionary<string, string>>();
            _dataGridColumn = new ObservableCollection<DataGridColumn>();
            _overDueLogic = new OverDueLogic();
            _complete = "对外服务事项标记";
            _numDoubtfulPoint = "共计 0 条";
            // The text box is the initial editor. SelectItem switches among "TextBox",
            // "ComboxControl" and "DateControl", and the view presumably shows the matching
            // editor.
            _showControl = "TextBox";
        }

        /// <summary>
        /// 绑定เ修改成的值列的属性
        /// </summary>
        public string DisplayMember
        {
            get { return _displayMember; }
            // SelectItem sets this to "name" for txzg and to "code" for dzxx_type and yqyy. It is
            // the member of ExemptionMode used for the chosen value.
            set
            {
                _displayMember = value;
                RaisePropertyChanged("DisplayMember");
            }
        }

        /// <summary>
        /// 批量修改模块类型
        /// </summary>
        public string CurrentTag
        {
            get { return _currentTag; }
            // Raises no change notification. BatchModifying and OnclickQrduBtn both switch on this
            // value, and any tag they do not list takes the generic BatchModifyData path on
            // confirm.
            set { _currentTag = value; }
        }

        /// <summary>
        /// 需要修改的数据
        /// </summary>
        private ObservableCollection<ParentClass> ModifyList { get; set; }

        /// <summary>
        /// 绑定数据列
        /// </summary>
        public ObservableCollection<DataGridColumn> BatchEditEntityColumn
        {
            get
            {
                return _dataGridColumn;
            }
            set
            {
                _dataGridColumn = value;
                RaisePropertyChanged("BatchEditEntityColumn");
            }
        }

        /// <summary>
        /// 绑定当前选中的项列
        /// </summary>
        public DataGridColumn SelectItem
        {
            get { return _currentDataGridColumn; }
            set
            {
                // The first assignment, made by BatchModifying while the field is still null, only
                // stores the column. Editor switching and revalidation run only on later picks.
                if (_currentDataGridColumn != null)
                {
                    ShowControl = "TextBox";
                    // Upper-casing goes through the ChangeToText setter, which revalidates. At
                    // this point the field still holds the previous column, so that setter checks
                    // against the old column. The call below then checks again against the new
                    // one.
                    if (value.SortMemberPath == "dzxx_no")
                    {
                        ChangeToText = ChangeToText.ToUpper();
                    }
                    // These three columns edit through the drop-down. txzg displays by name and
                    // the other two by code. The typed text is cleared and the first item is
                    // preselected.
                    if (value.SortMemberPath == "dzxx_type" || value.SortMemberPath == "yqyy" || value.SortMemberPath == "txzg")
                    {
                        if (value.SortMemberPath == "txzg")
                        {
                            DisplayMember = "name";
                        }
                        else
                        {
                            DisplayMember = "code";
                        }
                        ChangeToText = string.Empty;
                        ShowControl = "ComboxControl";
                        DzxxTypeSelectedIndex = 0;
                    }
                    // Date columns switch to the date editor and keep the current text.
                    if (value.SortMemberPath == "signDate" || value.SortMemberPath == "rkrq")
                    {
                        ShowControl = "DateControl";
                    }

                    string checkResult = null;
                    // Revalidates the current text against the newly picked column, so ErrowText
                    // reflects the new column before the change is published.
                    new BatchModifying().CheckInputData(_xmlValueDict, value.SortMemberPath, ChangeToText, out checkResult, "");
                    ErrowText = checkResult;
                }
                // Stored only after the steps above. That order is why the ChangeToText setter
                // called in those branches still sees the previous column.
                _currentDataGridColumn = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        /// <summary>
        /// 将要修改เ的成的值
        /// </summary>
        public string ChangeToText
        {
            get { return _changeToText; }
            set
            {
                string checkResult = null;
                // A null value skips validation and leaves ErrowText as it was.
                if (value != null)
                {
                    // SelectItem must already be set here. A non-null value can therefore only be
                    // assigned after BatchModifying has picked the first column.
                    if (_excludeHeaderNameArray.Contains(SelectItem.SortMemberPath))
                    {
                        value = value.ToUpper();
                    }
                    // The check's message becomes ErrowText. The update routines treat a null or
                    // empty ErrowText as passing.
                    _batchModifying.CheckInputData(_xmlValueDict, SelectItem.SortMemberPath, value, out checkResult, "");
                    ErrowText = checkResult;
                }
                _changeToText = value;
                RaisePropertyChanged("ChangeToText");
            }
        }

        /// <summary>
        /// 提示信息模块
        /// </summary>
        public string ErrowText
        {
            get { return _errowText; }
            set
            {
                // Any non-empty value makes every update routine return at its first line. This
                // property is also where every failure is reported to the user.
                _errowText = value;
                RaisePropertyChanged("ErrowText");
            }
        }

        /// <summary>
        /// 对外服务事项标记
        /// </summary>
        public string Complete
        {
            get { return _complete; }
            set
            {
                _complete = value;
                RaisePropertyChanged("Complete");
            }
        }

        /// <summary>
        /// 疑似问题点
        /// </summary>
        public string NumDoubtfulPoint
        {
            get { return _numDoubtfulPoint; }
            set
            {
                // Set by BatchModifying to the row count. For example, 12 rows give "共计 12 条".
                _numDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 进度條显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                // Visible while a background update runs, Collapsed after success and Hidden after
                // failure or fault.
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 修改成功
        /// </summary>
        public bool IsOpenFlySuccess
        {
            get { return _isOpenFlySuccess; }
            set
            {
                // Set to true only after a successful update. Nothing in this class resets it to
                // false.
                _isOpenFlySuccess = value;
                RaisePropertyChanged("IsOpenFlySuccess");
            }
        }

        /// <summary>
        /// 控制TextBox和ComboxControl显示与隐藏
        /// </summary>
        public string ShowControl
        {
            get { return _showControl; }
            set
            {
                // Holds one of the three editor names set by SelectItem.
                _showControl = value;
                RaisePropertyChanged("ShowControl");
            }
        }

        public Dictionary<string,string> DzTypeDic
        {
            // Filled from GetDzTypeDic only for the dzxx tag. Each key and value becomes the code
            // and name of one drop-down item.
            get { return _dzTypeDic; }
            set
            {
                _dzTypeDic = value;
                RaisePropertyChanged("DzTypeDic");
            }
        }

        /// <summary>
        /// 下拉列表选中的序号
        /// </summary>
        public int DzxxTypeSelectedIndex
        {
            get { return _dzxxTypeSelectedIndex; }
            set
            {
                // SelectItem resets this to 0 whenever a drop-down column is picked.
                _dzxxTypeSelectedIndex = value;
                RaisePropertyChanged("DzxxTypeSelectedIndex");
            }
        }

        /// <summary>
        /// 当前选中的item
        /// </summary>
        public ExemptionMode ComboxSelectedItem
        {
            get { return _comboxSelectedItem; }
            set
            {
                _comboxSelectedItem = value;
                RaisePropertyChanged("ComboxSelectedItem");
            }
        }
        /// <summary>
        /// 绑定下来列表的数据
        /// </summary>
        public ObservableCollection<ExemptionMode> DataSourceCombox
        {
            get { return _dataSourceCombox; }
            set
            {
                // Replaced for the swzsjh and ycsxmdjj tags. For the dzxx tag, items are appended
                // to the collection created in the constructor.
                _dataSourceCombox = value;
                RaisePropertyChanged("DataSourceCombox");
            }
        }
        /// <summary>
        /// 绑定ComboxColumns
        /// </summary>
        public ObservableCollection<DataGridColumn> ComboxColumns
        {
            get { return _comboxColumns; }
            set
            {
                _comboxColumns = value;
                RaisePropertyChanged("ComboxColumns");
            }
        }


        /// <summary>
        /// 确认修改
        /// </summary>
        public RelayCommand<MetroWindow> QrduBtnClick
        {
            // Each read returns a new RelayCommand. The parameter is the dialog window, which
            // OnclickQrduBtn does not use.
            get { return new RelayCommand<MetroWindow>(OnclickQrduBtn); }
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand<MetroWindow> SucceedCommand
        {
            // Sets DialogResult to true, which closes a modal dialog. Unlike CancelCommand, it
            // does not check _loadFlag.
            get { return new RelayCommand<MetroWindow>(o => { o.DialogResult=true; }); }
        }

        public RelayCommand<Window> CancelCommand
        {
            // Cancel does nothing while an update runs or when no window is passed.
            get { return new RelayCommand<Window>(OnClick); }
        }
        

        /// <summary>
        /// 用来接收需要操作数据的Model
        /// </summary>
        /// <param name="modifyList">Model</param>
        public void BatchModifying(ObservableCollection<ParentClass> modifyList)
        {
            ExemptionMode myInfo;
            // Chooses the table key and fills the drop-down source for the tag. The last two cases
            // set only the key, so their editors never get drop-down items.
            switch (CurrentTag)
            {
                case "wtlc:sbhskp:swzsjh":
                    _currentMt = "WSHXDKP";
                    // Two fixed choices replace the source, with codes txzg and fssbjh.
                    _dataSourceCombox = new ObservableCollection<ExemptionMode>();
                    myInfo = new ExemptionMode() { code = "txzg", name = "退回" };
                    _dataSourceCombox.Add(myInfo);
                    myInfo = new ExemptionMode() { code = "fssbjh", name = "发送送报件回" };
                    _dataSourceCombox.Add(myInfo);
                    DataSourceCombox = _dataSourceCombox;
                    break;
                case "tysj:dzxx:dzxxsxdz":
                    _currentMt = "DZXX";
                    DzTypeDic = _overDueLogic.GetDzTypeDic();
                    foreach (KeyValuePair<string,string> kvp in DzTypeDic)
                    {
                        myInfo = new ExemptionMode() { code = kvp.Key, name = kvp.Value };
                        // Items are added to the existing DataSourceCombox instance rather than to
                        // a new collection.
                        DataSourceCombox.Add(myInfo);
                    }
                    break;
                case "tysj:ycsxmdjj:ty":
                    _currentMt = "YCSXMDJJDZ";
                    // The query aliases its columns as code and name so that QueryData can map
                    // each distinct pair onto an ExemptionMode.
                    var sql = " select distinct is_jzzxl as code,hzysj_id as name from yc_sxwtjjb ";
                    DataSourceCombox = new ObservableCollection<ExemptionMode>(_overDueLogic.QueryData<ExemptionMode>(sql));
                    break;
                case "yncp:yw:pc":
                    _currentMt = "YWYZQB";
                    break;
                case "dkecp:report:娣eC":
                    _currentMt = "DKRJ";
                    break;
            }
            // This selects the column-attribute dictionary that column building and every later
            // validation call rely on.
            _xmlValueDict = OSSParam.EntityXml[_currentMt];

            
            //遍历加载动态标题
            foreach (KeyValuePair<string, Dictionary<string, string>> kvp in _xmlValueDict)
            {
                // Only entries whose "update" and "edit" attributes are both something other than
                // "y", compared case-insensitively, become columns. Every entry therefore needs
                // both keys.
                if (!kvp.Value["update"].ToLower().Equals("y") && !kvp.Value["edit"].ToLower().Equals("y"))
                {
                    //部分类型不显示
                    if ("tysj:dzxx:dzxxsxdz".Equals(CurrentTag) && (kvp.Key.Equals("gendSfzt") || kvp.Key.Equals("gendCljg")))
                    {
                        // The dzxx tag hides gendSfzt and gendCljg even when they would otherwise
                        // qualify.
                        continue;
                    }
                    // The header text comes from the entry's "comments" attribute. The binding
                    // path is the entry key, which later serves as SortMemberPath.
                    var textBlock = new DataGridTextColumn
                    {
                        Header = kvp.Value["comments"],
                        Binding = new Binding(kvp.Key),
                        IsReadOnly = true
                    };
                    var dataGridColumn = textBlock;
                    // Columns whose header contains "时间" get a yyyy-MM-dd string format.
                    if (dataGridColumn.Header.ToString().Contains("时间"))
                    {
                        dataGridColumn.ClipboardContentBinding.StringFormat = "yyyy-MM-dd";
                    }

                    // Columns are appended to the existing collection, so the grid shows them in
                    // dictionary order.
                    BatchEditEntityColumn.Add(dataGridColumn);
                }
            }
            // At least one column must have been built, or the index throws. The first column is
            // stored without validation because the field is still null at this point.
            SelectItem = BatchEditEntityColumn[0];
            ModifyList = modifyList;
            // The list is kept for the update routines, which cast each row to their own entity
            // type.
            NumDoubtfulPoint = string.Format("共计 {0} 条", modifyList.Count);
        }

        /// <summary>
        /// 数据一键修正
        /// </summary>
        private void BatchModifyAsync()
        {
            // A validation message already on screen blocks the update.
            if (!string.IsNullOrEmpty(ErrowText))
            {
                return;
            }
            // The new value is trimmed, and null becomes empty. Every row map and the EditData
            // call use this trimmed value.
            var sbTemp = ChangeToText == null ? string.Empty : ChangeToText.Trim();
            var modifyItems = new ObservableCollection<WuXXInfoEntity>();
            Type t = typeof(WuXXInfoEntity);
            var dictModifyTemp = new Dictionary<string, Dictionary<string, string>>();
            // Reflection over WuXXInfoEntity turns each row into a string map of every property.
            // The picked column is replaced by the new value, so the map shows the row as it would
            // look after the edit.
            PropertyInfo[] propertys = t.GetProperties();
            foreach (var dataItem in ModifyList)
            {
                // Every row must be a WuXXInfoEntity. Otherwise the cast through object throws and
                // OnclickQrduBtn reports the failure.
                modifyItems.Add((WuXXInfoEntity)(object)dataItem);
                var tempValue = new Dictionary<string, string>();

                foreach (PropertyInfo property in propertys)
                {
                    if (SelectItem.SortMemberPath.Equals(property.Name))
                    {
                        tempValue[property.Name] = sbTemp;
                    }
                    else
                    {
                        var value = property.GetValue(dataItem, null);
                        // Null property values become empty strings, so the emptiness and equality
                        // checks below compare plain text.
                        tempValue[property.Name] = value == null ? string.Empty : value.ToString();
                    }
                }

                //一条数据只能填写其中一个号码
                var filledCount = 0;
                // Counts how many of fphm, bgdh and hxdh are non-empty after the edit. For
                // example, filling bgdh on a row that already has fphm gives 2, and the whole
                // batch stops.
                if (!string.IsNullOrEmpty(tempValue["fphm"]))
                {
                    filledCount++;
                }
                if (!string.IsNullOrEmpty(tempValue["bgdh"]))
                {
                    filledCount++;
                }
                if (!string.IsNullOrEmpty(tempValue["hxdh"]))
                {
                    filledCount++;
                }
                if (filledCount > 1)
                {
                    ErrowText = "电子单证一键修正只支持单个条目的修正";
                    return;
                }
                // Maps are keyed by guid. Two rows with the same guid make Add throw, which
                // OnclickQrduBtn catches.
                dictModifyTemp.Add(tempValue["guid"], tempValue);
            }

            //修改后的数据之间不能重复
            var repeatList = dictModifyTemp.Values
                .GroupBy(o => new { sb_ym = o["sb_ym"], sb_pc = o["sb_pc"], sb_xh = o["sb_xh"], fphm = o["fphm"], bgdh = o["bgdh"], hxdh = o["hxdh"], mx_xh = o["mx_xh"] })
                .Where(o => o.Count() > 1).ToList();
            if (repeatList.Count > 0)
            {
                ErrowText = "电子单证修正存在多个报关日期相同报关单号不同的问题不能修正您可以按照批次号排序后修正";
                return;
            }

            // Builds the distinct sb_ym and sb_pc concatenations, so sb_ym "A" with sb_pc "01"
            // gives "A01". These limit the database rows fetched for comparison.
            var tputListStr = dictModifyTemp.Values
                .GroupBy(o => new { sb_ym = o["sb_ym"], sb_pc = o["sb_pc"] })
                .Select(o => string.Format("{0}{1}", o.Key.sb_ym, o.Key.sb_pc)).ToList();
            DataTable existTable = _overDueLogic.QueryWhereIn(_currentMt, " select * from WSHXDKP t ", tputListStr);

            //修改后的数据不能与库中其他数据重复
            var existList = from item in dictModifyTemp.Values
                            join row in existTable.AsEnumerable()
                                on new { sb_ym = item["sb_ym"], sb_pc = item["sb_pc"], sb_xh = item["sb_xh"], fphm = item["fphm"], bgdh = item["bgdh"], hxdh = item["hxdh"], mx_xh = item["mx_xh"] }
                                equals new { sb_ym = row["sb_ym"].ToString(), sb_pc = row["sb_pc"].ToString(), sb_xh = row["sb_xh"].ToString(), fphm = row["fphm"].ToString(), bgdh = row["bgdh"].ToString(), hxdh = row["hxdh"].ToString(), mx_xh = row["mx_xh"].ToString() }
                                into rows
                            from row in rows.DefaultIfEmpty()
                            where row != null && !row["guid"].Equals(item["guid"])
                            select new { item, row };
            if (existList.Count() > 0)
            {
                ErrowText = "电子单证修正存在多个报关日期相同报关单号不同的问题不能修正您可以按照批次号排序后修正";
                return;
            }

            string errowMessage = null;
            // Runs the column check once more on the trimmed value before any write.
            var checkPassed = new BatchModifying().CheckInputData(_xmlValueDict, SelectItem.SortMemberPath, sbTemp, out errowMessage, "");
            if (!checkPassed)
            {
                ErrowText = errowMessage;
                return;
            }
            // A second confirm while an update is running is ignored here, after all checks have
            // run.
            if (_loadFlag)
            {
                return;
            }

            // The column path is captured before the task starts, so the background work uses the
            // column picked at confirm time.
            var sortMemberPath = _currentDataGridColumn.SortMemberPath;
            var editResult = false;
            var strTemp = string.Empty;
            // The task writes editResult and strTemp, and the continuation reads them after the
            // task has finished.
            var task = Task.Factory.StartNew(() =>
            {
                //打开等待界面
                ProgressBarVisibility = Visibility.Visible;
                _loadFlag = true;
                //执行修改数据
                editResult = _overDueLogic.EditData(_xmlValueDict, modifyItems, sortMemberPath, sbTemp, out strTemp);
            });

            // With no options this continuation runs on success and on fault alike. A fault leaves
            // editResult false, so the failure branch reports strTemp or the default message.
            task.ContinueWith(o =>
            {
                if (editResult)
                {
                    //关闭等待界面,切换主线程
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsOpenFlySuccess = true;
                        _loadFlag = false;
                    }));
                }
                else
                {
                    // If EditData returned no message, a generic failure text is shown.
                    if (string.IsNullOrEmpty(strTemp))
                    {
                        strTemp = "执行修改失败";
                    }
                    ErrowText = strTemp;
                    ProgressBarVisibility = Visibility.Hidden;
                    _loadFlag = false;
                }
            });
        }

        /// <summary>
        /// 电子信息修正
        /// </summary>
        private void BatchModifyDzxx()
        {
            // An existing validation message blocks the update.
            if (!string.IsNullOrEmpty(ErrowText))
            {
                return;
            }
            var sortMemberPath = _currentDataGridColumn.SortMemberPath;
            var errowMessage = string.Empty;
            var dataList = new List<XXCXEntity>();
            foreach (var dataItem in ModifyList)
            {
                // Every row must be an XXCXEntity, or the cast throws.
                dataList.Add((XXCXEntity)(object)dataItem);
            }

            // For sb_ym or sb_pc, the new value is paired with the first row's other part and
            // checked for an existing batch. Only dataList[0] is consulted, so at least one row is
            // required.
            if (sortMemberPath == "sb_ym")
            {
                errowMessage = sb_ym_pc_fv(ChangeToText, dataList[0].sb_pc);
            }
            DateTime date;
            // signDate values must parse with DateTime.TryParse. These checks apply to different
            // columns, so at most one of them sets the message.
            if (sortMemberPath == "signDate" && !DateTime.TryParse(ChangeToText, out date))
            {
                errowMessage = "日期格式不正确";
            }
            if (sortMemberPath == "sb_pc")
            {
                errowMessage = sb_ym_pc_fv(dataList[0].sb_ym, ChangeToText);
            }
            if (!string.IsNullOrEmpty(errowMessage))
            {
                ErrowText = errowMessage;
                return;
            }

            var sqlList = new List<string>();
            foreach (var dataItem in dataList)
            {
                // For dzxx_type, each row's dzxx_no length is checked against the new type, and
                // qr_flag may then be set to txzg. The first failing row stops the batch before
                // any SQL runs.
                if (sortMemberPath == "dzxx_type")
                {
                    errowMessage = xxcx_dzxx_no_fv(dataItem, ChangeToText);
                    xxcx_dzxx_type_fv(dataItem, ChangeToText);
                }
                if (!string.IsNullOrEmpty(errowMessage))
                {
                    ErrowText = errowMessage;
                    return;
                }

                string sql;
                // A dzxx_type edit also writes qr_flag, carrying either the value just set or the
                // row's existing flag. Values pass through EscapeSqlValue, while the table and
                // column names are inserted as they are.
                if (sortMemberPath == "dzxx_type")
                {
                    sql = string.Format("update {0} set {1} = '{2}', qr_flag = '{3}' where xxcx_ID = '{4}'",
                        _currentMt, sortMemberPath, EscapeSqlValue(ChangeToText), EscapeSqlValue(dataItem.qr_flag),
                        EscapeSqlValue(Convert.ToString(dataItem.xxcx_ID)));
                }
                else
                {
                    sql = string.Format("update {0} set {1} = '{2}' where xxcx_ID = '{3}'",
                        _currentMt, sortMemberPath, EscapeSqlValue(ChangeToText),
                        EscapeSqlValue(Convert.ToString(dataItem.xxcx_ID)));
                }
                sqlList.Add(sql);
            }

            // All statements go to the database in one call, and a count above 0 counts as
            // success. A faulted task is routed to BatchUpdateFailed.
            Task.Factory.StartNew(() =>
            {
                //打开等待界面
                ProgressBarVisibility = Visibility.Visible;
                _loadFlag = true;
                var count = _overDueLogic.ExecuteNonQueryDataList(sqlList);
                if (count > 0)
                {
                    //关闭等待界面,切换主线程
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsOpenFlySuccess = true;
                        _loadFlag = false;
                    }));
                }
                else
                {
                    ErrowText = "执行修改失败";
                    ProgressBarVisibility = Visibility.Hidden;
                    _loadFlag = false;
                }
            }).ContinueWith(BatchUpdateFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// A batch update whose task failed: the error is logged and shown, and the window is ready again.
        /// </summary>
        private void BatchUpdateFailed(Task o)
        {
            // Runs only for a faulted task. The exception is logged, and the same reset as the
            // non-fault failure branch follows.
            CommonFunctions.WriteExceptionLog(o.Exception, "批量修改");
            ErrowText = "执行修改失败";
            ProgressBarVisibility = Visibility.Hidden;
            _loadFlag = false;
        }

        /// <summary>
        /// 校验申报年月和批次是否已存在
        /// </summary>
        public string sb_ym_pc_fv(string sb_ym, string sb_pc)
        {
            var errowMessage = string.Empty;
            // Counts rows in _currentMt that have both values. Any count above 0 returns a
            // message, and an empty string means the pair is free.
            if (_overDueLogic.Get_tab_count(_currentMt, string.Concat(" where sb_ym = '", EscapeSqlValue(sb_ym), "' and sb_pc = '", EscapeSqlValue(sb_pc), "'")) > 0)
            {
                errowMessage = "该申报年月和批次已存在";
            }
            return errowMessage;
        }

        /// <summary>
        /// 校验电子信息号码长度是否符合电子信息种类
        /// </summary>
        public string xxcx_dzxx_no_fv(XXCXEntity dataItem, string value)
        {
            // dzxx_no must not be null here, because its Length is read for every listed type.
            string dzxxNo = dataItem.dzxx_no;
            var errowMessage = string.Empty;
            // Length rules by type: "1" needs 21, "2" needs 18, "3" allows at most 20, "4" and "5"
            // need 22, and "6" needs 13 to 20. Any other value is not checked. For example, type
            // "2" with a 20-character number fails.
            if (value == "1")
            {
                if (dzxxNo.Length != 21)
                {
                    errowMessage = "电子信息号码长度应为21位";
                }
            }
            else if (value == "2")
            {
                if (dzxxNo.Length != 18)
                {
                    errowMessage = "电子信息号码长度应为18位";
                }
            }
            else if (value == "3")
            {
                if (dzxxNo.Length > 20)
                {
                    errowMessage = "电子信息号码长度不能超过20位";
                }
            }
            else if (value == "4")
            {
                if (dzxxNo.Length != 22)
                {
                    errowMessage = "电子信息号码长度应为22位";
                }
            }
            else if (value == "5")
            {
                if (dzxxNo.Length != 22)
                {
                    errowMessage = "电子信息号码长度必须为22位";
                }
            }
            else if (value == "6")
            {
                // Both bounds are inclusive, so lengths of 13 and 20 pass.
                if (dzxxNo.Length < 13)
                {
                    errowMessage = "电子信息号码长度不能少于13位";
                }
                else if (dzxxNo.Length > 20)
                {
                    errowMessage = "电子信息号码长度应在13到20位之间";
                }
            }
            return errowMessage;
        }

        /// <summary>
        /// 根据电子信息种类设置确认标记
        /// </summary>
        public void xxcx_dzxx_type_fv(XXCXEntity dataItem, string value)
        {
            // Modifies the row in place, and the caller writes the result as qr_flag. Types "1"
            // and "2" leave the existing flag unchanged.
            if (value == "3" || value == "4" || value == "5" || value == "6")
            {
                dataItem.qr_flag = "txzg";
            }
        }

        /// <summary>
        /// 逾期申报修正
        /// </summary>
        private void BatchModifyYqsb()
        {
            if (!string.IsNullOrEmpty(ErrowText))
            {
                return;
            }
            // The trimmed value is what gets validated and written, with null becoming empty.
            var sbTemp = ChangeToText == null ? string.Empty : ChangeToText.Trim();
            var sortMemberPath = _currentDataGridColumn.SortMemberPath;
            var errowMessage = string.Empty;
            var dataList = new List<YqsbEntity>();
            foreach (var dataItem in ModifyList)
            {
                // Every row must be a YqsbEntity, or the cast throws.
                dataList.Add((YqsbEntity)(object)dataItem);
            }

            // Setting yqyy to "99" requires every row to have a non-empty note.
            if (_currentDataGridColumn.SortMemberPath.Equals("yqyy") && sbTemp.Equals("99")
                && dataList.Count(o => string.IsNullOrEmpty(o.note)) > 0)
            {
                errowMessage = "逾期原因为其他时备注不能为空";
            }
            // Clearing note fails if any row has yqyy "99". Each row's yqyy must be non-null for
            // Equals to run.
            if (_currentDataGridColumn.SortMemberPath.Equals("note") && string.IsNullOrEmpty(sbTemp)
                && dataList.Count(o => o.yqyy.Equals("99")) > 0)
            {
                errowMessage = "逾期原因为其他时备注不能为空";
            }
            // For sb_ym, the new value must not already exist in the table. The checks above cover
            // other columns, so this never overwrites their message.
            if (sortMemberPath.Equals("sb_ym"))
            {
                errowMessage = sb_ym_fv(sbTemp);
            }
            if (!string.IsNullOrEmpty(errowMessage))
            {
                ErrowText = errowMessage;
                return;
            }

            var sqlList = new List<string>();
            foreach (var dataItem in dataList)
            {
                // One update per row, keyed by yqsb_ID, with quotes in values doubled.
                sqlList.Add(string.Format("update {0} set {1} = '{2}' where yqsb_ID = '{3}'",
                    _currentMt, sortMemberPath, EscapeSqlValue(sbTemp),
                    EscapeSqlValue(Convert.ToString(dataItem.yqsb_ID))));
            }

            // Same background pattern as BatchModifyDzxx: success is marshalled to the dispatcher,
            // and a fault goes to BatchUpdateFailed.
            Task.Factory.StartNew(() =>
            {
                //打开等待界面
                ProgressBarVisibility = Visibility.Visible;
                _loadFlag = true;
                var count = _overDueLogic.ExecuteNonQueryDataList(sqlList);
                if (count > 0)
                {
                    //关闭等待界面,切换主线程
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsOpenFlySuccess = true;
                        _loadFlag = false;
                    }));
                }
                else
                {
                    ErrowText = "执行修改失败";
                    ProgressBarVisibility = Visibility.Hidden;
                    _loadFlag = false;
                }
            }).ContinueWith(BatchUpdateFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// 通用批量修改
        /// </summary>
        private void BatchModifyData()
        {
            if (!string.IsNullOrEmpty(ErrowText))
            {
                return;
            }
            // The generic path does no checks beyond ErrowText. It passes _changeToText untrimmed,
            // unlike the other routines.
            var sortMemberPath = _currentDataGridColumn.SortMemberPath;
            string strTemp = null; //向服务端传递的参数

            Task.Factory.StartNew(() =>
            {
                //打开等待界面
                ProgressBarVisibility = Visibility.Visible;
                _loadFlag = true;
                // The whole row list and the column attributes go to ModifyData, which returns
                // whether the update succeeded.
                var result = _batchModifying.ModifyData(_xmlValueDict, ModifyList, sortMemberPath,
                                                        _changeToText, true, null, out strTemp);
                if (result)
                {
                    //关闭等待界面,切换主线程
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        IsOpenFlySuccess = true;
                        _loadFlag = false;
                    }));
                }
                else
                {
                    ErrowText = "执行修改失败";
                    ProgressBarVisibility = Visibility.Hidden;
                    _loadFlag = false;
                }
            }).ContinueWith(BatchUpdateFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// 校验申报年月是否已存在
        /// </summary>
        public string sb_ym_fv(string sb_ym)
        {
            var errowMessage = string.Empty;
            // Counts rows with this sb_ym alone. Any match returns a message, and an empty string
            // means the value is free.
            if (_overDueLogic.Get_tab_count(_currentMt, string.Concat(" where sb_ym = '", EscapeSqlValue(sb_ym), "'")) > 0)
            {
                errowMessage = "该申报年月已存在";
            }
            return errowMessage;
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the value stays inside a quoted SQL literal, for example
            // a'b becomes a''b. Null stays null, which string.Format renders as empty.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="b"></param>
        private void OnClick(Window b)
        {
            // Closing is refused while an update is running.
            if (_loadFlag)
            {
                return;
            }
            if (b == null)
            {
                return;
            }
            b.DialogResult = false;
        }

        private void OnclickQrduBtn(MetroWindow btnQrdu)
        {
            try
            {
                // gendCljg is refused before any padding or dispatch.
                if ("gendCljg".Equals(_currentDataGridColumn.SortMemberPath))
                {
                    ErrowText = "该列不支持批量修改";
                    return;
                }

                var sortMemberPath = _currentDataGridColumn.SortMemberPath;
                // Padding goes through the ChangeToText setter, so the padded value is
                // revalidated. For example, sb_nf "7" becomes "0007" and sb_pc "3" becomes "03".
                if (!string.IsNullOrEmpty(_changeToText))
                {
                    if (sortMemberPath == "sb_nf")
                    {
                        ChangeToText = _changeToText.PadLeft(4, '0');
                    }
                    if (sortMemberPath == "sb_pc")
                    {
                        ChangeToText = _changeToText.PadLeft(2, '0');
                    }
                }

                // Dispatches on the same tags as BatchModifying. Any other tag uses the generic
                // ModifyData path.
                switch (CurrentTag)
                {
                    case "wtlc:sbhskp:swzsjh":
                        BatchModifyAsync();
                        break;
                    case "tysj:dzxx:dzxxsxdz":
                        BatchModifyDzxx();
                        break;
                    case "tysj:ycsxmdjj:ty":
                        BatchModifyYqsb();
                        break;
                    default:
                        BatchModifyData();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown before a background task starts, such as failed casts,
                // duplicate guids or query errors, and resets the window to idle.
                CommonFunctions.WriteExceptionLog(ex, "批量修改");
                ErrowText = "执行修改失败";
                ProgressBarVisibility = Visibility.Hidden;
                _loadFlag = false;
            }
        }

    }
}
