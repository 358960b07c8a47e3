/*
 * Drives a two-list selection dialog. Rows of ghs passed to InitData are filtered into a left
 * collection by kpdate period and area. The user ticks rows and moves them to a right collection,
 * and the number of rows that can move is capped by a remaining declaration quota. Queries run on
 * a worker task and hand collection and flag updates to the WPF dispatcher, with WaitImg raised
 * while they run. Tick state is kept both on each row's Selected flag and in SelectedDC or
 * SelectedRightDC keyed by nsrdj_no, and the checkbox and select-all handlers keep the two in
 * step. InitData fills GhsList and the quota counters that ChangeToRight and ChangeToLeft then
 * adjust, while a dispatcher timer advances Jindu meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Input;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using ElraDor.Helper;
using DradaZo;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Interactivity;
using ElraDor.WPFWindow;
using Entities;
using EvmeBex;
using System.Windows.Data;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// View model for the dialog; it uses ThisWin, _filedsInfo, EntityName, TableName and
    /// RaisePropertyChanged from AddUpdBaseVM.
    /// </summary>
    public class RCInitializationNewViewModel : AddUpdBaseVM
    {
        /// <summary>
        /// Created in the constructor and used in InitTableStructure to load field metadata and
        /// column names.
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;
        /// <summary>
        /// Raises ticks that push Jindu upward; timer1_Tick stops it once Jindu reaches 1.
        /// </summary>
        DispatcherTimer timer;
        double jindu;
        protected List<string> listColNames;
        /// <summary>
        /// Rounded to two places on both get and set, so the 0.01 steps from timer1_Tick land on
        /// two-place values that the 0.9 and 1 checks there compare against.
        /// </summary>
        public double Jindu
        {
            get { return Math.Round(jindu, 2); }
            set
            {
                jindu = Math.Round(value, 2);
                RaisePropertyChanged("Jindu");
            }
        }
        Visibility initVisibility;
        public Visibility InitVisibility
        {
            get { return initVisibility; }
            set
            {
                initVisibility = value;
                RaisePropertyChanged("InitVisibility");
            }
        }
        /// <summary>
        /// Sets the defaults the first query relies on: the CurMonth period, the area name 全部 that
        /// turns off area filtering, and an empty right collection that QueryExecuteData subtracts
        /// from every result.
        /// </summary>
        public RCInitializationNewViewModel()
        {
            timer = new DispatcherTimer();
            // Each 200 ms tick adds 0.01 to Jindu, so going from 0 to the 0.9 hold point takes 90
            // ticks, about 18 seconds.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 200); //200毫秒          
            // Tick is raised through this thread's dispatcher, so it cannot fire while the
            // constructor is still running, before the handler on the next line is attached.
            timer.Start();
            timer.Tick += new EventHandler(timer1_Tick);
            _bizLogic = new RiskControlBizLogic();
            GhsList = new List<ghs>();
            SelectedDC = new Dictionary<string, ghs>();
            DeclarationsCollection = new ObservableCollection<ghs>();
            SelectedRightDC = new Dictionary<string, ghs>();
            DeclarationsRightCollection = new ObservableCollection<ghs>();
            kpdateCondition = "CurMonth";
            buyVisibility = Visibility.Collapsed;
            InitShowMsg = "初始化成功";
            selectAreaName = "全部";
            listBoxRiskItemIndex = 2;
            // Must come after _bizLogic is created, because it calls into it.
            InitTableStructure();
        }

        /// <summary>
        /// From 0 it climbs by 0.01 per tick and holds once it reaches 0.9; the timer stops on the
        /// first tick that finds Jindu at 1, and from that hold only an outside set of Jindu gets
        /// there.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            if (Jindu == 1)
            {
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
                return;
            }
            if (Jindu == 0.9)
            {
                return;
            }
            else
            {
                Jindu = Jindu + 0.01;
            }
        }

        #region 命令绑定

        /// <summary>
        /// 父窗体非集合属性修改后触发
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated//
        {
            // Each get builds a new RelayCommand; bound to the left grid's SourceUpdated so that a
            // checkbox binding change updates SelectedDC.
            get { return new RelayCommand<ExCommandParameter>(CheckBox_Checked); }
        }
        /// <summary>
        /// 父窗体非集合属性修改后触发
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclarationRight_SourceUpdated//
        {
            // Same as the left one but for the right grid, updating SelectedRightDC.
            get { return new RelayCommand<ExCommandParameter>(CheckBoxRight_Checked); }
        }
        /// <summary>
        /// IfAllSelect applies the current IsAllSelected value to every displayed left row.
        /// </summary>
        public RelayCommand CheckAll { get { return new RelayCommand(IfAllSelect); } }
        public RelayCommand CheckAllRight { get { return new RelayCommand(IfAllSelectRight); } }
        /// <summary>
        /// 查询
        /// </summary>
        public virtual ICommand BtnQueryCommand
        {
            // Virtual so a derived view model can supply its own query; the default clears the
            // left list and reruns the query with the current conditions.
            get { return new RelayCommand(ConditionQuery); }
        }
        //初始化修改
        public RelayCommand BtnOKCommand { get { return new RelayCommand(OkInit); } }
        //重触发企业风控
        public ICommand RenewCommand { get { return new RelayCommand<object>(RenewQY); } }
        //全部移动到已生成
        public ICommand BtnToRight { get { return new RelayCommand<object>(ChangeToRight); } }
        //全部删除所有移到列表
        public ICommand BtnToLeft { get { return new RelayCommand<object>(ChangeToLeft); } }
        /// <summary>
        /// 列表选择后初始化查询列表
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            // The handler takes the clicked ListBoxItem's TextBlock text as the new kpdate
            // condition.
            get { return new RelayCommand<ExCommandParameter>(TextBlock_Query); }
        }

        #endregion

        #region 构造

        /// <summary>
        /// 初始化表结构
        /// </summary>
        private void InitTableStructure()
        {
            // _filedsInfo is indexed first by field name and then by attribute name; each field
            // listed below gets its IsVisible attribute set to Collapsed.
            _filedsInfo = _bizLogic.LoadEntitiesDictionary(EntityName, TableName);
            _filedsInfo["areacode"]["IsVisible"] = "Collapsed";
            _filedsInfo["areacodeName"]["IsVisible"] = "Collapsed";
            _filedsInfo["standardKpdateCredit"]["IsVisible"] = "Collapsed";
            _filedsInfo["standardKpdateQuantum"]["IsVisible"] = "Collapsed";
            _filedsInfo["standardLimit"]["IsVisible"] = "Collapsed";
            _filedsInfo["preSZFHLimit"]["IsVisible"] = "Collapsed";
            _filedsInfo["perSZQuantum"]["IsVisible"] = "Collapsed";
            _filedsInfo["szxykpend"]["IsVisible"] = "Collapsed";
            _filedsInfo["normalAjustLimit"]["IsVisible"] = "Collapsed";
            _filedsInfo["normalPreLimit"]["IsVisible"] = "Collapsed";
            _filedsInfo["normalAjustQuantum"]["IsVisible"] = "Collapsed";
            _filedsInfo["overQuantum"]["IsVisible"] = "Collapsed";
            _filedsInfo["customsTrust"]["IsVisible"] = "Collapsed";
            _filedsInfo["exceedValid"]["IsVisible"] = "Collapsed";
            _filedsInfo["disposeNormal"]["IsVisible"] = "Collapsed";
            _filedsInfo["disposeSpecial"]["IsVisible"] = "Collapsed";

            _filedsInfo["nsrdj_no"]["IsVisible"] = "Collapsed";

            _filedsInfo["gateWayTrust"]["IsVisible"] = "Collapsed";
            _filedsInfo["gmStatus"]["IsVisible"] = "Collapsed";
            _filedsInfo["expEnab"]["IsVisible"] = "Collapsed";
            _filedsInfo["enterpConfigId"]["IsVisible"] = "Collapsed";
            _filedsInfo["rownum"]["IsVisible"] = "Collapsed";
            _filedsInfo["type"]["IsVisible"] = "Collapsed";
            listColNames = _bizLogic.GetTableColNames(TableName);
        }

        #endregion

        #region 初始化企业列表

        /// <summary>
        /// Full unfiltered row source set by InitData; every query filters from this list rather
        /// than from the displayed collection.
        /// </summary>
        public List<ghs> GhsList;
        ObservableCollection<ghs> declarationsCollection;
        /// <summary>
        /// 单选多选企业集合，初始化用
        /// </summary>
        public ObservableCollection<ghs> DeclarationsCollection
        {
            get { return declarationsCollection; }
            set { declarationsCollection = value; RaisePropertyChanged("DeclarationsCollection"); }
        }
        /// <summary>
        /// Set to the first row after each query that returns any rows.
        /// </summary>
        ghs selectItem;
        public ghs SelectItem
        {
            get { return selectItem; }
            set
            {
                selectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }
        /// <summary>
        /// Ticked left rows keyed by nsrdj_no; ChangeToRight moves exactly these rows, and Query
        /// re-ticks displayed rows whose primary key value is a key here.
        /// </summary>
        protected Dictionary<string, ghs> SelectedDC;
        bool isAllSelected;
        public bool IsAllSelected
        {
            get
            {
                return isAllSelected;
            }
            set
            {
                isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }
        /// <summary>
        /// Raised while background work runs and lowered on both the success and the catch paths.
        /// </summary>
        bool waitImg;
        public bool WaitImg
        {
            get { return waitImg; }
            set
            {
                waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        /// <summary>
        /// 全全品报关量
        /// </summary>
        int buyTotalCount;
        public int BuyTotalCount
        {
            get { return buyTotalCount; }
            set { buyTotalCount = value; RaisePropertyChanged("BuyTotalCount"); }
        }
        /// <summary>
        /// 剩余品报关量
        /// </summary>
        int remainCount;
        public int RemainCount
        {
            get { return remainCount; }
            set { remainCount = value; RaisePropertyChanged("RemainCount"); }
        }
        /// <summary>
        /// 初始化时的剩余报关量
        /// </summary>
        int initRemainCount;
        /// <summary>
        /// 已用报关量
        /// </summary>
        int usedCount;
        public int UsedCount
        {
            get { return usedCount; }
            set { usedCount = value; RaisePropertyChanged("UsedCount"); }
        }
        /// <summary>
        /// 已移到的企业数
        /// </summary>
        int historyGhsCount;
        /// <summary>
        /// Compared with initRemainCount in IfAllSelectRight to decide whether select-all on the
        /// right list is allowed.
        /// </summary>
        public int HistoryGhsCount
        {
            get { return historyGhsCount; }
            set { historyGhsCount = value; RaisePropertyChanged("HistoryGhsCount"); }
        }
        /// <summary>
        /// 已选的企业数
        /// </summary>
        int selectedGhsCount;
        /// <summary>
        /// Grows by the rows moved right and shrinks by the rows moved back, so it tracks the net
        /// rows the right list gained in this dialog.
        /// </summary>
        public int SelectedGhsCount
        {
            get { return selectedGhsCount; }
            set { selectedGhsCount = value; RaisePropertyChanged("SelectedGhsCount"); }
        }
        /// <summary>
        /// 扣点可报关量是否显示
        /// </summary>
        Visibility buyVisibility;
        /// <summary>
        /// Visible when UsedCount equals BuyTotalCount, and in SetGlyyCount also when BuyTotalCount
        /// is 0.
        /// </summary>
        public Visibility BuyVisibility
        {
            get { return buyVisibility; }
            set { buyVisibility = value; RaisePropertyChanged("BuyVisibility"); }
        }
        /// <summary>
        /// 初始化提示信息
        /// </summary>
        string initShowMsg;
        public string InitShowMsg
        {
            get { return initShowMsg; }
            set
            {
                initShowMsg = value;
                RaisePropertyChanged("InitShowMsg");
            }
        }
        #endregion

        #region 初始化目的地企业列表


        ObservableCollection<ghs> declarationsRightCollection;
        /// <summary>
        /// 单选多选企业集合，初始化用
        /// </summary>
        public ObservableCollection<ghs> DeclarationsRightCollection
        {
            get { return declarationsRightCollection; }
            set { declarationsRightCollection = value; RaisePropertyChanged("DeclarationsRightCollection"); }
        }
        /// <summary>
        /// 目的地多选企业集合，初始化用
        /// </summary>
        public Dictionary<string, ghs> SelectedRightDC;
        /// <summary>
        /// 右侧企业全选
        /// </summary>
        bool isAllSelectedRight;
        public bool IsAllSelectedRight
        {
            get
            {
                return isAllSelectedRight;
            }
            set
            {
                isAllSelectedRight = value;
                RaisePropertyChanged("IsAllSelectedRight");
            }
        }

        #endregion

        #region 地区码
        List<ColumnTemp> areaCodeDic;
        /// <summary>
        /// 地区下拉列表值
        /// </summary>
        public List<ColumnTemp> AreaCodeDic
        {
            // Lazily seeded with a -1 entry named 全部, the same text QueryExecuteData treats as no
            // area filter, so that entry comes first unless the list is replaced through the
            // setter.
            get
            {
                if (areaCodeDic == null)
                {
                    areaCodeDic = new List<ColumnTemp>();
                    areaCodeDic.Add(new ColumnTemp() { ColumnT = "-1", ColumnDate = "全部" });
                }
                return areaCodeDic;
            }
            set { areaCodeDic = value; RaisePropertyChanged("AreaCodeDic"); }
        }
        string selectAreaName;
        /// <summary>
        /// 选择的地区码名称
        /// </summary>
        public string SelectAreaName
        {
            get { return selectAreaName; }
            set { selectAreaName = value; RaisePropertyChanged("SelectAreaName"); }
        }
        /// <summary>
        /// 扣点列表类型选择
        /// </summary>
        int listBoxRiskItemIndex;
        /// <summary>
        /// Its backing field is listBoxRiskItemIndex, which the constructor sets to 2.
        /// </summary>
        public int ListBoxKpdateItemIndex
        {
            get { return listBoxRiskItemIndex; }
            set
            {
                listBoxRiskItemIndex = value;
                RaisePropertyChanged("ListBoxKpdateItemIndex");
            }
        }
        //扣点查询条件
        public string kpdateCondition;
        #endregion

        #region 具体实现方法
        /// <summary>
        /// 查询报关数据
        /// </summary>
        private void Query()
        {
            try
            {
                // BeginInvoke(...).Wait() blocks this worker until the dispatcher has actually set
                // WaitImg, so the busy indicator is up before filtering starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    WaitImg = true;
                })).Wait();
                Thread.Sleep(80);
                //重新加载数据
                ObservableCollection<ghs> DeclarationsCollection1 = new ObservableCollection<ghs>();
                DeclarationsCollection1 = QueryExecuteData();
                // CopyCollection runs on the dispatcher thread because DeclarationsCollection is
                // bound to the UI; it receives the existing instance, so the property still refers
                // to the same collection afterwards.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    //非集合属性无法同步
                    DataGridQuickUpdate.CopyCollection(DeclarationsCollection, DeclarationsCollection1);
                    if (DeclarationsCollection.Count > 0)
                    {
                        SelectItem = DeclarationsCollection.First();

                    }
                }));
                // Restores ticks after a requery: each displayed row whose primary key value is a
                // key in SelectedDC gets Selected set, so selections made before the requery
                // survive it.
                List<ghs> t1List = DeclarationsCollection.ToList();
                if (SelectedDC.Count > 0)
                {
                    foreach (ghs t in t1List)
                    {
                        if (SelectedDC.Keys.Contains(t.GetPrimaryKeyValue()))
                        {
                            t.Selected = true;
                        }
                    }
                }
                // Fills kpdate_quantum and recomputes the header checkbox before the busy
                // indicator is lowered.
                ModifyViewData();
                CheckIsAllSelected();
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                // On failure the indicator is still lowered so the view does not stay busy, and
                // then the exception is logged.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WaitImg = false;
                }));
                CommonFunctions.WriteExceptionLog(ex, "条件查询");
            }

        }

        /// <summary>
        /// 根据勾选状态同步已选企业集合
        /// </summary>
        public void SelectedCustomsCollection()
        {
            // For each displayed row: key present and ticked replaces the stored row, key present
            // and unticked removes it, key absent and ticked adds it; entries for rows not
            // currently displayed are left as they are.
            try
            {
                if (DeclarationsCollection.Count > 0)
                {
                    foreach (ghs t1 in DeclarationsCollection)
                    {
                        bool t2 = SelectedDC.Keys.Contains(t1.nsrdj_no);
                        if (t2)
                        {
                            if (t1.Selected)
                            {
                                SelectedDC[t1.nsrdj_no] = t1;
                            }
                            else
                            {
                                SelectedDC.Remove(t1.nsrdj_no);
                            }
                        }
                        else if (t1.Selected)
                        {
                            SelectedDC.Add(t1.nsrdj_no, t1);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// 设置扣点可报关量
        /// </summary>
        public void SetGlyyCount()
        {
            // Reads totals from the shared RiskControlViewModel.Instence entity; for example a
            // total of 100 and a remainder of 30 give a UsedCount of 70.
            BuyTotalCount = RiskControlViewModel.Instence.GlyhCountEntity.TotalZsCount;
            RemainCount = RiskControlViewModel.Instence.GlyhCountEntity.SyZsCount;
            UsedCount = BuyTotalCount - RemainCount;
            // Keeps the remaining quota as it was at load time; IfAllSelectRight compares against
            // it, while RemainCount changes with each transfer.
            initRemainCount = RemainCount;
            // BuyVisibility is shown both when all quota is used and when there is no quota at
            // all.
            if (BuyTotalCount == UsedCount || BuyTotalCount == 0)
            {
                BuyVisibility = Visibility.Visible;
            }
            else
            {
                BuyVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 初始化查询企业，加载基本数据
        /// </summary>
        /// <param name="list"></param>
        public void InitData(List<ghs> list)
        {
            try
            {
                GhsList = list;
                // Adds one area dropdown entry per distinct areacode found in
                // GlobalSystemParam.AreaCodeDictionary; rows whose code is null or not in that
                // dictionary add nothing.
                IEnumerable<IGrouping<string, ghs>> t1 = GhsList.GroupBy(a => a.areacode);
                if (t1 != null && t1.Count() > 0)
                {
                    t1.ToList().ForEach(b =>
                    {
                        if (b.Key != null)
                        {
                            if (GlobalSystemParam.AreaCodeDictionary.ContainsKey(b.Key))
                            {
                                ColumnTemp cpTemp = new ColumnTemp() { ColumnT = b.Key, ColumnDate = GlobalSystemParam.AreaCodeDictionary[b.Key] };
                                if (!AreaCodeDic.Contains(cpTemp))
                                {
                                    AreaCodeDic.Add(cpTemp);
                                }

                            }
                        }
                    });
                }
                DeclarationsCollection.Clear();
                // Reloads the quota counters from the shared entity on every call, which also
                // resets initRemainCount to the current remaining count.
                SetGlyyCount();
                QueryData();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// 执行查询
        /// </summary>
        public void QueryData()
        {
            // Clears on the calling thread, then runs Query on a thread-pool task and returns at
            // once; the results arrive later through the dispatcher.
            DeclarationsCollection.Clear();
            Action act = new Action(Query);
            Task.Factory.StartNew(act);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        protected ObservableCollection<ghs> QueryExecuteData()
        {
            ObservableCollection<ghs> declarationsCollection = new ObservableCollection<ghs>();
            // CurMonth covers the three whole months before the current one: on any day of month
            // M, AddDays(1 - Day) lands on the 1st of M, so beginTime is the 1st of M-3 and
            // endTime is the last day of M-1.
            if ("CurMonth".Equals(kpdateCondition))//查前三个月
            {
                DateTime currTime = DateTime.Now.Date;
                DateTime beginTime = currTime.AddDays(1 - currTime.Day).AddMonths(-3);
                DateTime endTime = currTime.AddDays(1 - currTime.Day).AddDays(-1);
                // Rows with an empty kpdate_start or kpdate_end always pass; otherwise both dates
                // must lie inside the window, and Convert.ToDateTime throws on text it cannot
                // parse, which ends the whole query in Query's catch.
                var query = (from r in GhsList
                             where String.IsNullOrEmpty(r.kpdate_start) || String.IsNullOrEmpty(r.kpdate_end)
                               || (Convert.ToDateTime(r.kpdate_start) >= beginTime && Convert.ToDateTime(r.kpdate_end) <= endTime)
                             select r);

                // Area filtering is skipped when the name is empty or 全部, the text of the seeded
                // dropdown entry.
                if (!String.IsNullOrEmpty(SelectAreaName) && !"全部".Equals(SelectAreaName))
                {
                    List<ghs> qList = query.ToList();

                    query = from ghs in qList
                            where ghs.areacodeName == SelectAreaName
                            select ghs;

                }

                declarationsCollection = new ObservableCollection<ghs>(query);
            }
            else if ("LastMonth".Equals(kpdateCondition))//查上月
            {
                // LastMonth spans only the previous whole month, from the 1st of M-1 through the
                // last day of M-1, with the same rule for empty dates.
                DateTime currTime = DateTime.Now.Date;
                DateTime beginTime = currTime.AddDays(1 - currTime.Day).AddMonths(-1);
                DateTime endTime = currTime.AddDays(1 - currTime.Day).AddDays(-1);
                var query = (from r in GhsList
                             where String.IsNullOrEmpty(r.kpdate_start) || String.IsNullOrEmpty(r.kpdate_end)
                             || (Convert.ToDateTime(r.kpdate_start) >= beginTime && Convert.ToDateTime(r.kpdate_end) <= endTime)
                             select r);

                if (!String.IsNullOrEmpty(SelectAreaName) && !"全部".Equals(SelectAreaName))
                {
                    List<ghs> qList = query.ToList();

                    query = from ghs in qList
                            where ghs.areacodeName == SelectAreaName
                            select ghs;

                }

                declarationsCollection = new ObservableCollection<ghs>(query);
            }
            else if (!String.IsNullOrEmpty(SelectAreaName) && !"全部".Equals(SelectAreaName))
            {
                // Any other kpdate condition applies no date filter, only this area filter.
                var query = from ghs in GhsList
                            where ghs.areacodeName == SelectAreaName
                            select ghs;

                declarationsCollection = new ObservableCollection<ghs>(query);
            }
            else
            {
                // With neither a known period nor a chosen area, every row of GhsList is taken.
                declarationsCollection = new ObservableCollection<ghs>(GhsList);
            }
            // Walks backwards so that RemoveAt does not shift rows still waiting to be checked;
            // rows already in the right collection are dropped so a row does not show in both
            // lists.
            for (int oc = declarationsCollection.Count - 1; oc >= 0; oc--)
            {
                if (DeclarationsRightCollection.Contains(declarationsCollection[oc]))
                {
                    declarationsCollection.RemoveAt(oc);
                }
            }
            return declarationsCollection;
        }
        /// <summary>
        /// 修改扣点查询后报关信息
        /// </summary>
        public void ModifyViewData()
        {
            DeclarationsCollection.ToList().ForEach
                (b =>
                {
                    // kpdate_quantum is written only when both dates are set, so start A and end B
                    // become "A-B"; otherwise any earlier value stays.
                    if (!String.IsNullOrEmpty(b.kpdate_start) && !String.IsNullOrEmpty(b.kpdate_end))
                    {
                        b.kpdate_quantum = b.kpdate_start + "-" + b.kpdate_end;
                    }
                });
        }
        #endregion

        #region 执行方法

        /// <summary>
        /// Handles a binding source update from the left grid; only updates coming from a CheckBox
        /// change SelectedDC, while CheckIsAllSelected runs for every update.
        /// </summary>
        private void CheckBox_Checked(ExCommandParameter args)
        {
            var e = args.EventArgs as DataTransferEventArgs;

            if (e.OriginalSource.GetType() == typeof(CheckBox))
            {
                var value = ((CheckBox)e.OriginalSource).DataContext as ghs;
                if (value.Selected)
                {
                    // ContainsKey guards Add, which throws on a key already present; Remove below
                    // simply returns false for an absent key.
                    if (!SelectedDC.ContainsKey(value.nsrdj_no))
                    {
                        SelectedDC.Add(value.nsrdj_no, value);
                    }

                }
                else
                {
                    SelectedDC.Remove(value.nsrdj_no);
                }
                if (BuyTotalCount == UsedCount)
                {
                    BuyVisibility = Visibility.Visible;
                }
                else
                {
                    BuyVisibility = Visibility.Collapsed;
                }
            }
            CheckIsAllSelected();
        }
        /// <summary>
        /// Mirrors the left handler against SelectedRightDC and leaves BuyVisibility unchanged.
        /// </summary>
        private void CheckBoxRight_Checked(ExCommandParameter args)
        {
            var e = args.EventArgs as DataTransferEventArgs;

            if (e.OriginalSource.GetType() == typeof(CheckBox))
            {
                var value = ((CheckBox)e.OriginalSource).DataContext as ghs;
                if (value.Selected)
                {
                    if (!SelectedRightDC.ContainsKey(value.nsrdj_no))
                    {
                        SelectedRightDC.Add(value.nsrdj_no, value);
                    }

                }
                else
                {
                    SelectedRightDC.Remove(value.nsrdj_no);
                }
            }

            CheckIsAllSelectedRight();
        }
        private void IfAllSelect()
        {
            IfAllSelectMethod(IsAllSelected);
        }
        private void IfAllSelectRight()
        {
            // Select-all on the right is refused, and the header box unticked, when
            // HistoryGhsCount exceeds the quota captured at load; for example 12 against 10 blocks
            // it.
            if (HistoryGhsCount > initRemainCount)
            {
                IsAllSelectedRight = false;
                return;

            }
            IfAllSelectMethodRight(IsAllSelectedRight);
        }

        //根据企业勾选状态设置全选框
        private void CheckIsAllSelected()
        {
            // An empty list leaves IsAllSelected as it was, since neither branch matches when
            // Count is 0.
            if (DeclarationsCollection.Count(t => !t.Selected) == 0 && DeclarationsCollection.Count > 0)
            {
                IsAllSelected = true;
                return;
            }
            if (DeclarationsCollection.Count(t => !t.Selected) > 0)
            {
                IsAllSelected = false;
            }
        }
        private void CheckIsAllSelectedRight()
        {
            if (DeclarationsRightCollection.Count(t => !t.Selected) == 0 && DeclarationsRightCollection.Count > 0)
            {
                IsAllSelectedRight = true;
                return;
            }
            if (DeclarationsRightCollection.Count(t => !t.Selected) > 0)
            {
                IsAllSelectedRight = false;
            }
        }

        /// <summary>
        /// Runs on a task: flags every displayed row, then rebuilds SelectedDC from scratch,
        /// refilling it on the dispatcher only when bl is true. A duplicate nsrdj_no makes
        /// Dictionary.Add throw, which lands in the catch, lowers WaitImg and logs the error.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            Task.Factory.StartNew(new Action(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        WaitImg = true;
                    })).Wait();
                    Thread.Sleep(80);
                    DeclarationsCollection.ToList().ForEach(g => g.Selected = bl);
                    SelectedDC.Clear();
                    if (bl)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            foreach (var t in DeclarationsCollection)
                            {
                                SelectedDC.Add(t.nsrdj_no, t);
                            }
                        }));
                    }
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        WaitImg = false;
                    }));
                    CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name);
                }
            }));

        }
        /// <summary>
        /// Mirror of IfAllSelectMethod for the right list and SelectedRightDC.
        /// </summary>
        public void IfAllSelectMethodRight(bool bl)
        {
            Task.Factory.StartNew(new Action(() =>
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        WaitImg = true;
                    })).Wait();
                    Thread.Sleep(80);
                    DeclarationsRightCollection.ToList().ForEach(g => g.Selected = bl);
                    SelectedRightDC.Clear();
                    if (bl)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(delegate
                        {
                            foreach (var t in DeclarationsRightCollection)
                            {
                                SelectedRightDC.Add(t.nsrdj_no, t);
                            }
                        }));
                    }
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        WaitImg = false;
                    }));
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        WaitImg = false;
                    }));
                    CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name);
                }
            }));

        }

        /// <summary>
        /// Setting DialogResult on a window shown with ShowDialog closes it and returns true to the
        /// caller.
        /// </summary>
        private void OkInit()
        {
            ((Window)ThisWin).DialogResult = true;
        }
        /// <summary>
        ///  重触发企业风控
        /// </summary>
        /// <param name="b"></param>
        private static void RenewQY(object b)
        {
            // Opens a separate non-modal browser window for re-triggering; the page address is
            // built from the ServerHost app setting, with a fixed local host used when that
            // setting is absent.
            WinWebBrowser browser = new WinWebBrowser();
            // Owner is the first active window, or null when no window is active, in which case
            // the browser has no owner.
            browser.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(IsActiveWindow);
            browser.Height = 500;
            browser.HTMLSource = "http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + ":7003/ordermanage_new/releaseNoConfigForVue.do";
            browser.Title = "手动重触发企业风控";
            browser.LoadingImg = LoadingImg.None;
            browser.Show();
        }
        private static bool IsActiveWindow(Window b)
        {
            return b.IsActive;
        }
        private void ChangeToRight(object b)
        {
            try
            {
                if (SelectedDC != null)
                {

                    if (SelectedDC.Count() == 0)
                    {
                        return;
                    }
                    // The quota check counts ticked rows: with RemainCount 3, ticking 5 rows shows
                    // a message and moves nothing, while ticking 2 moves them, leaves RemainCount
                    // at 1 and raises UsedCount by 2.
                    if (RemainCount < SelectedDC.Count())
                    {
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "本次移到的报关量超过剩余可用");
                        return;
                    }

                    // Iterates a copy of the dictionary's pairs; each row is unticked, appended to
                    // the right list and removed from the left one.
                    List<KeyValuePair<string, ghs>> list = SelectedDC.ToList();

                    list.ForEach(t =>
                        {
                            t.Value.Selected = false;
                            DeclarationsRightCollection.Add(t.Value);
                            DeclarationsCollection.Remove(t.Value);
                        });
                    // The counters use SelectedDC.Count before the Clear below, so all three move
                    // by the same amount.
                    RemainCount -= SelectedDC.Count();
                    SelectedGhsCount += SelectedDC.Count();
                    UsedCount += SelectedDC.Count();
                    if (BuyTotalCount == UsedCount)
                    {
                        BuyVisibility = Visibility.Visible;
                    }
                    else
                    {
                        BuyVisibility = Visibility.Collapsed;
                    }
                    // Clearing afterwards leaves SelectedDC matching the left list, which no
                    // longer contains the moved rows.
                    this.SelectedDC.Clear();
                    IsAllSelected = false;
                    IsAllSelectedRight = false;

                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name + "-将左移到右方");
            }
        }
        private void ChangeToLeft(object b)
        {
            try
            {
                if (SelectedRightDC != null)
                {

                    // No quota check is made in this direction; RemainCount grows by the number
                    // moved and UsedCount is recomputed as BuyTotalCount minus RemainCount, so
                    // total 100 with remainder 1 plus 2 returned gives 97 used.
                    if (SelectedRightDC.Count() == 0)
                    {
                        return;
                    }
                    List<KeyValuePair<string, ghs>> list = SelectedRightDC.ToList();

                    list.ForEach(t =>
                        {
                            t.Value.Selected = false;
                            // Returned rows are appended to the end of the left list rather than
                            // put back in their earlier position.
                            DeclarationsCollection.Add(t.Value);
                            DeclarationsRightCollection.Remove(t.Value);
                        });

                    SelectedGhsCount -= SelectedRightDC.Count();
                    RemainCount += SelectedRightDC.Count();

                    UsedCount = BuyTotalCount - RemainCount;

                    this.SelectedRightDC.Clear();
                    IsAllSelectedRight = false;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name + "-将左移到右方");
            }
        }
        /// <summary>
        ///  条件查询 
        /// </summary>
        private void ConditionQuery()
        {
            try
            {
                // QueryData clears again; the rerun keeps the current kpdateCondition, area and
                // SelectedDC, so earlier ticks are restored.
                DeclarationsCollection.Clear();
                QueryData();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "条件查询");
            }
        }

        /// <summary>
        /// 列表选择后条件查询 
        /// </summary>
        /// <param name="args"></param>
        private void TextBlock_Query(ExCommandParameter args)
        {
            try
            {
                // The ListBox item's TextBlock text becomes kpdateCondition as is, so item texts
                // must read CurMonth or LastMonth to get a date filter; any other text gives
                // area-only filtering.
                ListBox lb = args.Sender as ListBox;
                if (lb.SelectedItem != null)
                {
                    TextBlock tb = ((ListBoxItem)lb.SelectedItem).Content as TextBlock;
                    kpdateCondition = tb.Text;
                    // Ticks are cleared first so that Query does not restore selections made under
                    // the previous period.
                    ClearCheckBox();
                    QueryData();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, MethodInfo.GetCurrentMethod().Name + "-列表选择后初始化查询列表");
            }
        }

        /// <summary>
        /// Called before a period change so that SelectedDC starts empty and the header checkbox is
        /// unticked.
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary is assigned instead of clearing the old one. Rows that were
            // ticked have their Selected flag reset first.
            foreach (ghs g in SelectedDC.Values)
            {
                g.Selected = false;
            }
            SelectedDC = new Dictionary<string, ghs>();
        }
        #endregion
    }
}
