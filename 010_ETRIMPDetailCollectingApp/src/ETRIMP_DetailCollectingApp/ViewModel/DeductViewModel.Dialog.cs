/*
 * Drives a WPF dialog that finds records by a typed list of keys, lets the user tick rows in a
 * grid, and saves reversed copies of the ticked rows under a new six-character number.
 * SelectDeductIndex picks the key column the search uses (TextName). SelectDeductData appends
 * results to ColumnsDeductData without repeating IDs and ticks every row, while the checkbox
 * commands keep SelectedDC in step with each row's Selected flag. Create_Deduct reconciles that
 * dictionary, checks BgdChangeToTextNew, then runs sc_cj_hwck on a worker task. That method
 * negates the amounts, rewrites marker text and saves through DataBizLogic, then closes the dialog
 * on the UI thread and refreshes the list held by DetailCollectingViewModel.instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using TorvoNix;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using DetailEntities.SC;
using System.Threading.Tasks;
using System.Windows.Threading;
using ElraDor.Interactivity;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 特殊信息提取ViewModel类
    /// </summary>
    public class DeductViewModel : ObservableObject
    {                   
        /// <summary>
        /// 接口层
        /// </summary>
        private readonly DataBizLogic _dbl = new DataBizLogic();

        /// <summary>
        /// 采集信息选择帮助提示
        /// </summary>
        private string _TextHelper;
        /// <summary>
        /// Hint text shown above the input box; SelectDeductIndex replaces it whenever the mode
        /// switches to 0 or 1.
        /// </summary>
        public string TextHelper
        {
            get { return _TextHelper; }
            set
            {
                _TextHelper = value;
                this.RaisePropertyChanged("TextHelper");
            }
        }

        /// <summary>
        /// 选择采集内容
        /// </summary>
        private string _SelectText;
        /// <summary>
        /// Comma-separated keys typed by the user; every change clears BgdErrorText, so an old
        /// validation message disappears as soon as the input is edited.
        /// </summary>
        public string SelectText
        {
            get { return _SelectText; }
            set
            {
                _SelectText = value;
                BgdErrorText = "";
                this.RaisePropertyChanged("SelectText");
            }
        }

        /// <summary>
        /// 设名保单变更Text错误提示说明
        /// </summary>
        private string _BgdErrorText;
        /// <summary>
        /// Validation message set by SelectDeductData when the search text is missing or has the
        /// wrong length.
        /// </summary>
        public string BgdErrorText
        {
            get { return _BgdErrorText; }
            set
            {
                _BgdErrorText = value;
                this.RaisePropertyChanged("BgdErrorText");
            }
        }

        /// <summary>
        /// 当前选择的提取信息Index
        /// </summary>
        private int _SelectDeductIndex;

        /// <summary>
        /// Mode switch: 1 searches with the column name "fh" and 0 with "bbh", and each switch also
        /// clears SelectText, which in turn clears BgdErrorText. Any other value is stored without
        /// touching TextName, the hint or the text, so the previous mode's column name stays in
        /// effect.
        /// </summary>
        public int SelectDeductIndex
        {
            get { return _SelectDeductIndex; }
            set
            {
                if (value == 1)
                {
                    TextName = "fh";
                    TextHelper = "在下方输入(使用逗号分割),例如:MTF109360000014,MTF109360000015";
                    SelectText = "";
                }
                else if (value == 0)
                {
                    TextName = "bbh";
                    TextHelper = "在下方输入(使用逗号分割),例如:1981021,19992021";
                    SelectText = "";
                }
                _SelectDeductIndex = value;
                this.RaisePropertyChanged("SelectDeductIndex");
            }
        }

        /// <summary>
        /// Column name passed with SelectText to SelectSCDeductData; kept in step with
        /// SelectDeductIndex and also set to "fh" by the constructor.
        /// </summary>
        public string TextName;

        /// <summary>
        /// 判断窗口是预审还是归档
        /// </summary>
        public bool CurrentType = (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.YSSB ? true : false);

        /// <summary>
        /// 表格填充数据集合
        /// </summary>
        private ObservableCollection<hwcksb_info> _ColumnsDeductData;

        /// <summary>
        /// Rows shown in the grid. Search results are appended rather than replacing earlier ones,
        /// and each row's Selected flag is what the checkbox logic reads.
        /// </summary>
        public ObservableCollection<hwcksb_info> ColumnsDeductData
        {
            get { return _ColumnsDeductData; }
            set
            {
                _ColumnsDeductData = value;
                this.RaisePropertyChanged("ColumnsDeductData");
            }
        }


        /// <summary>
        /// 错误提示说明
        /// </summary>
        private string _DedErrorText = "";

        /// <summary>
        /// Error for the new number field. Create_Deduct starts the save only when this is empty,
        /// so it also acts as the gate for a valid six-character value.
        /// </summary>
        public string DedErrorText
        {
            get { return _DedErrorText; }
            set
            {
                _DedErrorText = value;
                this.RaisePropertyChanged("DedErrorText");
            }
        }
        
        /// <summary>
        /// 保单变更前Text
        /// </summary>
        private string _BgdChangeToTextNew = "";

        /// <summary>
        /// Target number that sc_cj_hwck writes into the bgdh column of every reversed row. The
        /// setter re-validates on each change: a value of 5 or 7 characters leaves the length error
        /// in DedErrorText, and exactly 6 clears it.
        /// </summary>
        public string BgdChangeToTextNew
        {
            get { return _BgdChangeToTextNew; }
            set
            {
                _BgdChangeToTextNew = value;
                DedErrorText = "";
                if (value.Length != 6)
                {
                    DedErrorText = "长度只能为6,请重新输入。";
                }
                this.RaisePropertyChanged("BgdChangeToTextNew");
            }
        }


        /// <summary>
        /// 返回采集信息界面是否可用
        /// </summary>
        private bool _DeductPageIsEnable;

        /// <summary>
        /// Enables the dialog page; the constructor turns it on and nothing else in this class
        /// changes it.
        /// </summary>
        public bool DeductPageIsEnable
        {
            get { return _DeductPageIsEnable; }
            set
            {
                _DeductPageIsEnable = value;
                this.RaisePropertyChanged("DeductPageIsEnable");
            }
        }

        /// <summary>
        /// 有数据 (the opener sets it when it copied ticked rows in)
        /// </summary>
        public bool IsHaveDataEnabled { get; set; }

        public bool enabled;

        /// <summary>
        /// 是否显示进度条
        /// </summary>
        private Visibility _ProgressBarVisibility;
        /// <summary>
        /// sc_cj_hwck shows the progress bar before querying and hides it on both the error and the
        /// success paths, always through the dispatcher because that method runs off the UI thread.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set
            {
                _ProgressBarVisibility = value;
                this.RaisePropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// 表格是否全选的标识(默认未选中为False)
        /// </summary>
        private bool _IsAllSelected;
        /// <summary>
        /// Bound to the header checkbox. CheckBoxSelected recomputes it from the rows, and CheckAll
        /// pushes its value down to every row.
        /// </summary>
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set
            {
                _IsAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }
        /// <summary>
        /// 选中需要修改的类型
        /// </summary>
        public Dictionary<string, hwcksb_info> SelectedDC { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeductViewModel()
        {
            //初始化信息
            IsAllSelected = false;
            // Going through the property rather than the field also fills TextName and the hint
            // text and clears SelectText for mode 1.
            SelectDeductIndex = 1;
            DeductPageIsEnable = true;
            CurrentType = (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.YSSB ? true : false);
            // The collections are created here so the search and selection methods start with
            // non-null instances.
            ColumnsDeductData = new ObservableCollection<hwcksb_info>();
            ProgressBarVisibility = Visibility.Collapsed;
            SelectedDC = new Dictionary<string, hwcksb_info>();
            TextName = "fh";

        }

       /// <summary>
       /// 导出采集数据
       /// </summary>
       /// <param name="thiswin"></param>
        public void sc_cj_hwck(Window thiswin)
        {
            System.Action action = null;
            string sql = "", table;
            StringBuilder sb = new StringBuilder();
            Boolean bj = false;
            Boolean hasError = false;

            // Runs on a worker task started by Create_Deduct, so every change the UI observes goes
            // through Application.Current.Dispatcher.Invoke, which blocks until the UI thread has
            // run it.
            Application.Current.Dispatcher.Invoke(new System.Action(ProgressBar));
            table = "";
            // Builds a quoted, comma-separated list from the selected IDs and doubles any embedded
            // single quotes: for the keys A and O'B the builder holds 'A','O''B', with a trailing
            // comma that is stripped before the query.
            foreach (KeyValuePair<string, hwcksb_info> DC in SelectedDC)
            {
                sb.Append(string.Format("'{0}',", DC.Key.Replace("'", "''")));
            }
            DataTable dt = new DataTable();
            try
            {
                // Remove(Length - 1, 1) assumes at least one key was appended; an empty SelectedDC
                // would throw here, so callers must ensure a selection exists first.
                dt = _dbl.SelectHwcksbData(sb.Remove(sb.Length - 1, 1).ToString());
                DataSet dlzm1 = _dbl.Get_cjdlzm1(table);
                DataSet dlzm2 = _dbl.Get_cjdlzm2(table);
                DataSet bgd1 = _dbl.Get_cjbgd1(table);
                DataSet bgd2 = _dbl.Get_cjbgd2(table);
                // Each fetched row becomes a reversing copy with a fresh GUID key, the new number
                // from BgdChangeToTextNew, code "01", the six amounts negated, and the reference,
                // date and id fields blanked.
                foreach (DataRow row in dt.AsEnumerable())
                {
                    row["hwck_djh"] = Guid.NewGuid();
                    row["bgdh"] = BgdChangeToTextNew;
                    row["gddm_ID"] = "01";
                    // Negation flips the sign: 120.50 becomes -120.50 and a negative amount
                    // becomes positive, which the marker test below relies on.
                    row["bbld3"] = 0 - TorvoNix.BizFunction.ToDecimal(row["bbld3"].ToString());
                    row["ljzbf1"] = 0 - TorvoNix.BizFunction.ToDecimal(row["ljzbf1"].ToString());
                    row["ljzbf2"] = 0 - TorvoNix.BizFunction.ToDecimal(row["ljzbf2"].ToString());
                    row["sczj1"] = 0 - TorvoNix.BizFunction.ToDecimal(row["sczj1"].ToString());
                    row["sczj2"] = 0 - TorvoNix.BizFunction.ToDecimal(row["sczj2"].ToString());
                    row["clye"] = 0 - TorvoNix.BizFunction.ToDecimal(row["clye"].ToString());
                    row["bgdqbchao_ID"] = "";
                    row["bgdqbrjj_ID"] = "";
                    row["bgdh_ID"] = "";
                    row["bgdhzh_ID"] = "";
                    row["sbzh"] = "";
                    row["bfsj"] = "";
                    row["bbgrq"] = "";
                    row["bbgid"] = "";
                    // The test runs after negation, so this branch is taken when the original
                    // bbld3 was positive and either the original ljzbf1 was positive, or ljzbf1
                    // was zero and the original sczj1 was positive. Example: bbld3 100, ljzbf1 0,
                    // sczj1 30 become -100, 0, -30 and take this branch.
                    if (CommonFunctions.ToDecimal(row["bbld3"].ToString()) < 0
                        && (CommonFunctions.ToDecimal(row["ljzbf1"].ToString()) < 0
                            || (CommonFunctions.ToDecimal(row["ljzbf1"].ToString()) == 0 && CommonFunctions.ToDecimal(row["sczj1"].ToString()) < 0)))
                    {
                        // Rebuilds the list without its third element and without empty parts,
                        // then appends #DEDUCT#: "a,b,c,d" becomes "a,b,d,#DEDUCT#". An empty
                        // field becomes just "#DEDUCT#", because Split returns a single empty
                        // part.
                        string[] aa = row["bdbzhao"].ToString().Split(',');
                        if (aa != null && aa.Length > 0)
                        {
                            sql = string.Empty;
                            for (int i = 0; i < aa.Length; i++)
                            {
                                if (i == 2 || aa[i] == "")
                                {
                                    continue;
                                }
                                sql = sql + aa[i] + ",";
                            }
                            sql = sql + "#DEDUCT#";
                            row["bdbzhao"] = sql;
                        }
                        // Same rewrite for bbzenzi_del, which also drops its third element and
                        // ends with #DEDUCT_DEL#.
                        string[] b = row["bbzenzi_del"].ToString().Split(',');
                        if (b != null && b.Length > 0)
                        {
                            sql = string.Empty;
                            for (int i = 0; i < b.Length; i++)
                            {
                                if (i == 2 || b[i] == "")
                                {
                                    continue;
                                }
                                sql = sql + b[i] + ",";
                            }
                            sql = sql + "#DEDUCT_DEL#";
                            row["bbzenzi_del"] = sql;
                        }
                    }
                    else
                    {
                        // Rows that do not qualify have every known marker removed from both
                        // columns, so "x,#OLD1#" becomes "x," and no marker carries over into the
                        // copy.
                        string bdbzhao = row["bdbzhao"].ToString().Replace("#OLD1#", "");
                        string bbzenziDel = row["bbzenzi_del"].ToString().Replace("#OLD_DEL1#", "");
                        bdbzhao = bdbzhao.Replace("#OLD2#", "");
                        bbzenziDel = bbzenziDel.Replace("#OLD_DEL2#", "");
                        bdbzhao = bdbzhao.Replace("#DEDUCT#", "");
                        bbzenziDel = bbzenziDel.Replace("#DEDUCT_DEL#", "");
                        row["bdbzhao"] = bdbzhao;
                        row["bbzenzi_del"] = bbzenziDel;
                    }
                }
                dlzm1.Dispose();
                dlzm2.Dispose();
                bgd1.Dispose();
                bgd2.Dispose();
            }
            catch (Exception ex)
            {
                hasError = true;
                CommonFunctions.WriteExceptionLog(ex, "数据发生异常, 查询数据失败！");
            }
            // On any failure while reversing, nothing is saved; the progress bar is hidden and the
            // user is told.
            if (hasError)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    ProgressBarVisibility = Visibility.Collapsed;
                    ETRIMP_MessageBoxWPF.Show(null, "数据发生异常, 查询数据失败！");
                }));
                return;
            }
            // Update_vfp receives the table with its first column as the primary key and without
            // jlzrz. Both changes happen only after the error check, so a failed query never
            // reaches the save.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
            if (dt.Columns.Contains("jlzrz"))
            {
                dt.Columns.Remove("jlzrz");
            }
            bj = false;
            // Failures from this point on are outside the try block, and because Create_Deduct
            // does not wait for its task, they do not reach its catch either.
            _dbl.Update_vfp(dt, table, ref bj);
            // The success message counts SelectedDC before the dictionary is cleared at the end of
            // this block, so the order here matters. Setting DialogResult to true closes the
            // dialog before the main list is reloaded through DetailCollectingViewModel.instance.
            action = () =>
            {
                ProgressBarVisibility = Visibility.Collapsed;
                thiswin.DialogResult = true;
                WinLowerRightMsg win = new WinLowerRightMsg(true);
                LowerRightMsgViewModel vm = new LowerRightMsgViewModel();
                vm.Text = "创建成功";
                vm.Title = "提示";
                vm.ExplainText = string.Format("已成功创建相应的 {0} 个保单.", SelectedDC.Count);
                vm.ShowState = ShowState.Success;
                vm.IsEnableClick = false;
                win.DataContext = vm;
                win.Show();
                new DetailCollectingViewModel().ClearCheckBox();
                SelectedDC.Clear();
                DetailCollectingViewModel.instance.QueryData();
            };
            Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// 是否全选
        /// </summary>
        /// <param name="bl"></param>
        public void IfAllSelectMethod(bool bl)
        {
            Action<hwcksb_info> action = null;
            try
            {
                // The dictionary is rebuilt from scratch: it is always cleared, then filled with
                // every grid row when bl is true. Add throws on a repeated hwcksb_ID, and the
                // catch only writes the exception to the console, leaving the dictionary partly
                // filled and the row flags unchanged.
                SelectedDC.Clear();
                if (bl)
                {
                   foreach (hwcksb_info item in ColumnsDeductData)
                    {
                       SelectedDC.Add(item.hwcksb_ID, item);
                    }
                }
                
                // The flag is copied into a local that the delegate captures. ToList takes a
                // snapshot, so ForEach walks a fixed list while setting Selected on each row.
                bool b = bl;
                if (action == null)
                {
                    action = new Action<hwcksb_info>(delegate(hwcksb_info e)
                    {
                        e.Selected = b;
                    });
                }
                ColumnsDeductData.ToList().ForEach(action);
            }
            catch(Exception exc)
            {
                Console.WriteLine(exc);
            }
        }

        /// <summary>
        /// 选中集合
        /// </summary>
        public void SelectedCollection()
        {
            // Reconciles SelectedDC with the grid using each row's Selected flag: ticked rows are
            // added or refreshed and unticked ones are removed. Keys with no matching grid row are
            // left in place, and any exception is swallowed without a message.
            try
            {
                if (ColumnsDeductData.Count>0)
                {
                    foreach (hwcksb_info entity in ColumnsDeductData)
                    {
                        if (SelectedDC.Keys.Contains(entity.hwcksb_ID))
                        {
                            if (entity.Selected)
                            {
                                SelectedDC[entity.hwcksb_ID] = entity;
                            }
                            else
                            {
                                //实体没有选中状态
                                SelectedDC.Remove(entity.hwcksb_ID);
                            }
                        }
                        else
                        {
                            if (entity.Selected)
                            {
                                //如果实体是选中状态
                                SelectedDC.Add(entity.hwcksb_ID, entity);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// CheckBox触发事件  
        /// </summary>
        private void CheckBoxSelected()
        {
            // The header state follows the rows. In a non-empty grid with every row ticked it
            // becomes true, any unticked row makes it false, and an empty grid returns without
            // changing it.
            if (ColumnsDeductData.Count > 0 && ColumnsDeductData.Count(e => e.Selected == false) == 0)
            {
                IsAllSelected = true;
            }
            else
            {
                if (ColumnsDeductData.Count(e => e.Selected == false) > 0)
                {

                }
                else
                {
                    return;
                }
                IsAllSelected = false;
            }
        }
        /// <summary>
        /// 初始化空数据
        /// </summary>
        private void Init()
        {
            // Resets the selection by replacing the dictionary rather than clearing it, so code
            // still holding the old instance keeps its entries.
            IsAllSelected = false;
            SelectedDC = new Dictionary<string, hwcksb_info>();
        }

        public ICommand CloseCommand
        {
            get
            {
                // A new command is built on each read; it closes the window passed as its
                // parameter with DialogResult false.
                return new RelayCommand<Window>((e) => { e.DialogResult = false; });
            }
        }

        /// <summary>
        /// 显示进度条
        /// </summary>
        private void ProgressBar()
        {
            ProgressBarVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 选择采集信息数据
        /// </summary>
        public ICommand SelectDataBtn
        {
            get
            {
                // Runs the search with the current mode and text and appends the results to the
                // grid.
                return new RelayCommand(() => { SelectDeductData(); });
            }
        }


       /// <summary>
       /// 开始采集
       /// </summary>
        public void SelectDeductData()
        {
            try
            {
                // Searching happens only when the declaration type read at construction is YSSB;
                // otherwise the button does nothing.
                if (CurrentType)
                {
                    // In mode 1 the text is required, and its whole length, commas included, must
                    // be 18 or 21 characters. Both failures show the same message and stop. Mode 0
                    // has no length rule, and empty text there simply skips the search.
                    if (string.IsNullOrEmpty(SelectText) && SelectDeductIndex == 1)
                    {
                        BgdErrorText = "当提取条件为回执时,选择采集内容之后必须与回执一起提取。";
                        return;
                    }
                    if (SelectDeductIndex == 1 && SelectText.Length != 18 && SelectText.Length != 21)
                    {
                        BgdErrorText = "当提取条件为回执时,选择采集内容之后必须与回执一起提取。";
                        return;
                    }
                    if (!string.IsNullOrEmpty(SelectText) && !string.IsNullOrEmpty(TextName))
                    {
                        ObservableCollection<hwcksb_info> DeductDataList = new ObservableCollection<hwcksb_info>(_dbl.SelectSCDeductData<hwcksb_info>(SelectText, TextName));

                        // IDs are read from the grid before the loop, so rows already shown are
                        // skipped and the new results are added in query order.
                        List<string> tableIDs = ColumnsDeductData.Select(e => e.hwcksb_ID).ToList();
                        foreach (var item in DeductDataList)
                        {
                            //如果新查出的元素在表格已经存在，则继续下一个元素。
                            if (tableIDs.Contains(item.hwcksb_ID))
                                continue;

                            ColumnsDeductData.Add(item);
                        }

                        // Every row, old and new, is ticked, and SelectedDC is rebuilt to hold all
                        // of them.
                        IfAllSelectMethod(true);
                    }
                }

            }
            catch (Exception ex)
            {
                // Query failures are only logged; the grid keeps the rows it already had.
                CommonFunctions.WriteExceptionLog(ex, "数据发生异常, 查询数据失败！");
            }
        }

        public ICommand CreateDeductBtnCommand
        { 
            get
            {
                return new RelayCommand<Window>((e) => { Create_Deduct(e); });
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="e"></param>
        private void Create_Deduct(Window e)
        {
            try
            {
                // SelectedDC is brought in line with the row flags first, so the empty check below
                // sees the grid's real state.
                SelectedCollection();
                if (SelectedDC == null || SelectedDC.Count == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请勾选想要提取的信息!");
                    return;
                }
                // An empty number never went through the setter's length test, so the error is set
                // here explicitly.
                if (string.IsNullOrEmpty(BgdChangeToTextNew))
                {
                    DedErrorText = "长度只能为6,请重新输入。";
                    return;
                }
                // A non-empty DedErrorText means the last value typed was not 6 characters long.
                // In that case the save is skipped without a further message, and the error
                // already shown stays.
                if (string.IsNullOrEmpty(DedErrorText))
                {
                    // The save runs on a thread-pool task so the dialog stays responsive; the task
                    // is neither awaited nor stored.
                    Task.Factory.StartNew(() => sc_cj_hwck(e));
                }
            }
            catch (Exception exception)
            {
                CommonFunctions.WriteExceptionLog(exception, "数据发生异常, 查询数据失败！");
            }
        }

        /// <summary>
        /// 表格中的 Header的 CheckBox复选框 全选 按钮方法
        /// </summary>
        public RelayCommand CheckAll
        {
            // Pushes the header checkbox's current value to every row and rebuilds SelectedDC to
            // match.
            get { return new RelayCommand(() => IfAllSelectMethod(IsAllSelected)); }
        }

        /// <summary>
        /// DataGrid中CheckBox筛选
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdatedBgd
        {
            get
            {
                // Fires on each binding source update in the grid. Only updates from a CheckBox
                // whose DataContext is a row change SelectedDC, keyed by the row's primary key
                // value as a string. Both branches check membership first, so repeated events for
                // the same state change nothing. The header state is recomputed on every event,
                // including one with a null parameter.
                return new RelayCommand<ExCommandParameter>((e) =>
                    {
                        if (e != null)
                        {
                            // The exact type comparison means an update raised by a subclass of
                            // CheckBox is ignored.
                            if (((DataTransferEventArgs)e.EventArgs).OriginalSource.GetType() == typeof(CheckBox))
                            {
                                hwcksb_info dc = (((DataTransferEventArgs)e.EventArgs).OriginalSource as CheckBox).DataContext as hwcksb_info;
                                if (dc != null)
                                {
                                    if (dc.Selected && !SelectedDC.ContainsKey((string)dc.GetPrimaryKeyValue()))
                                    {
                                        SelectedDC.Add((string)dc.GetPrimaryKeyValue(), dc);
                                    }
                                    else if (!dc.Selected && SelectedDC.ContainsKey((string)dc.GetPrimaryKeyValue()))
                                    {
                                        SelectedDC.Remove((string)dc.GetPrimaryKeyValue());
                                    }
                                }
                            }
                        }
                        CheckBoxSelected();
                    });
            }
        }
       
    }
}
