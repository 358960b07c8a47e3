/*
 * Drives a home page that shows risk-control totals: decimal count properties and two three-column
 * summary tables, each raising a change notification when set. UpdatePageState first publishes
 * tables filled with "0" placeholders. It then starts a background task that asks _bizLogic for
 * each total and for the two summary tables. Finally it moves onto the UI thread to publish the
 * counts and write the queried values into the placeholder cells by row index. Both the menu
 * command and RefreshUI start this same refresh.
 */
using DetailEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using System;
using System.Data;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public class HomePageViewModel : RCBaseViewModel
    {
        /// <summary>
        /// 风险商品客户数量
        /// </summary>
        private decimal _countRiskCustomer;
        /// <summary>
        /// Every setter raises a change notification. UpdatePageState writes some backing fields
        /// directly on a worker thread and publishes them later through these properties on the UI
        /// thread.
        /// </summary>
        public decimal CountRiskCustomer
        {
            get { return _countRiskCustomer; }
            set { _countRiskCustomer = value; RaisePropertyChanged("CountRiskCustomer"); }
        }

        /// <summary>
        /// 安全客户数量
        /// </summary>
        private decimal _countSafeCustomer;

        public decimal CountSafeCustomer
        {
            get { return _countSafeCustomer; }
            set { _countSafeCustomer = value; RaisePropertyChanged("CountSafeCustomer"); }
        }

        /// <summary>
        /// 风险商品款号数量
        /// </summary>
        private decimal _countRiskCm;

        public decimal CountRiskCm
        {
            get { return _countRiskCm; }
            set { _countRiskCm = value; RaisePropertyChanged("CountRiskCm"); }
        }

        /// <summary>
        ///安全商品款号数量
        /// </summary>
        private decimal _countSafeCm;
        public decimal CountSafeCm
        {
            get { return _countSafeCm; }
            set { _countSafeCm = value; RaisePropertyChanged("CountSafeCm"); }
        }



        /// <summary>
        /// 归类式数量
        /// </summary>
        private decimal _countGhs;

        public decimal CountGhs
        {
            get { return _countGhs; }
            set { _countGhs = value; RaisePropertyChanged("CountGhs"); }
        }


        /// <summary>
        /// W式数量
        /// </summary>
        private decimal _countWs;

        public decimal CountWs
        {
            get { return _countWs; }
            set { _countWs = value; RaisePropertyChanged("CountWs"); }
        }


        /// <summary>
        /// 够换货式
        /// </summary>
        private decimal _countGouhs;

        public decimal CountGouhs
        {
            get { return _countGouhs; }
            set { _countGouhs = value; RaisePropertyChanged("CountGouhs"); }
        }

        /// <summary>
        /// 函到归类
        /// </summary>
        private decimal _countHdgs;

        public decimal CountHdgs
        {
            get { return _countHdgs; }
            set { _countHdgs = value; RaisePropertyChanged("CountHdgs"); }
        }

        /// <summary>
        /// 行李物品
        /// </summary>
        private decimal _countXmht;

        public decimal CountXmht
        {
            get { return _countXmht; }
            set { _countXmht = value; RaisePropertyChanged("CountXmht"); }
        }

        /// <summary>
        /// Holds five rows with the same columns as SourceFp. Its 款数 cell is empty on the last
        /// three rows, and the fill loop leaves those cells blank.
        /// </summary>
        private DataTable _sourceBgd;

        public DataTable SourceBgd
        {
            get { return _sourceBgd; }
            set { _sourceBgd = value; RaisePropertyChanged("SourceBgd"); }
        }

        private DataTable _sourceFp;

        public DataTable SourceFp
        {
            get { return _sourceFp; }
            set { _sourceFp = value; RaisePropertyChanged("SourceFp"); }
        }

        /// <summary>
        /// 成考合同
        /// </summary>
        private decimal _countCkht;

        public decimal CountCkht
        {
            get { return _countCkht; }
            set { _countCkht = value; RaisePropertyChanged("CountCkht"); }
        }

        /// <summary>
        /// 归类合同
        /// </summary>
        private decimal _countGxht;

        public decimal CountGxht
        {
            get { return _countGxht; }
            set { _countGxht = value; RaisePropertyChanged("CountGxht"); }
        }

        /// <summary>
        /// 牛仔合同
        /// </summary>
        private decimal _countNxht;

        public decimal CountNxht
        {
            get { return _countNxht; }
            set { _countNxht = value; RaisePropertyChanged("CountNxht"); }
        }

        /// <summary>
        /// 归类式合理化摸底
        /// </summary>
        private decimal _countGhshmd;

        public decimal CountGhshmd
        {
            get { return _countGhshmd; }
            set { _countGhshmd = value; RaisePropertyChanged("CountGhshmd"); }
        }

        /// <summary>
        /// 函到归类合理化摸底
        /// </summary>
        private decimal _countHdgshmd;

        public decimal CountHdgshmd
        {
            get { return _countHdgshmd; }
            set { _countHdgshmd = value; RaisePropertyChanged("CountHdgshmd"); }
        }

        /// <summary>
        /// 够换货合理化摸底
        /// </summary>
        private decimal _countGouhshmd;

        public decimal CountGouhshmd
        {
            get { return _countGouhshmd; }
            set { _countGouhshmd = value; RaisePropertyChanged("CountGouhshmd"); }
        }

        /// <summary>
        /// Wu国外当前
        /// </summary>
        private decimal _countGwgouhs;

        public decimal CountGwgouhs
        {
            get { return _countGwgouhs; }
            set { _countGwgouhs = value; RaisePropertyChanged("CountGwgouhs"); }
        }

        /// <summary>
        /// Wu归类式当前
        /// </summary>
        private decimal _countGwghs;

        public decimal CountGwghs
        {
            get { return _countGwghs; }
            set { _countGwghs = value; RaisePropertyChanged("CountGwghs"); }
        }

        /// <summary>
        /// Wu国内够换式当前
        /// </summary>
        private decimal _countGngouhs;

        public decimal CountGngouhs
        {
            get { return _countGngouhs; }
            set { _countGngouhs = value; RaisePropertyChanged("CountGngouhs"); }
        }

        /// <summary>
        /// Wu合同
        /// </summary>
        private decimal _countGnghs;

        public decimal CountGnghs
        {
            get { return _countGnghs; }
            set { _countGnghs = value; RaisePropertyChanged("CountGnghs"); }
        }

        private System.Windows.Visibility _wmVisibility;

        public System.Windows.Visibility WMVisibility
        {
            get { return _wmVisibility; }
            set { _wmVisibility = value; RaisePropertyChanged("WMVisibility"); }
        }

        private System.Windows.Visibility _scVisibility;

        public System.Windows.Visibility SCVisibility
        {
            get { return _scVisibility; }
            set { _scVisibility = value; RaisePropertyChanged("SCVisibility"); }
        }

        /// <summary>
        /// Each read of this property builds a new command that wraps the base one, so the page
        /// data refresh starts before the base menu action runs.
        /// </summary>
        public override RelayCommand<System.Windows.Controls.TreeViewItem> MenuCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Controls.TreeViewItem>(b =>
                {
                    // UpdatePageState returns as soon as the background task is started, so the
                    // base command runs while the totals are still loading.
                    UpdatePageState();//打开页面时总是更新数据
                    base.MenuCommand.Execute(b);

                });
            }
        }

        /// <summary>
        /// The tables are rebuilt on every call, so each refresh starts again from "0" placeholder
        /// cells; values from an earlier run are never reformatted.
        /// </summary>
        private void UpdatePageState()
        {
            try
            {
                #region 发票页面的数据
                // The count columns are typed as string so that each cell can hold a "0" template
                // for the fill loop to format later.
                DataTable fpTable = new DataTable();
                fpTable.Columns.Add("类型", typeof(string));
                fpTable.Columns.Add("客户数量", typeof(string));
                fpTable.Columns.Add("款数", typeof(string));

                // The order of these five rows must match the rows returned by GetFpTotolInfo. The
                // fill loop pairs them only by index, not by the 类型 text.
                fpTable.Rows.Add("归类式", "0", "0");
                fpTable.Rows.Add("W式", "0", "0");
                fpTable.Rows.Add("够换式", "0", "0");
                fpTable.Rows.Add("函到归类", "0", "0");
                fpTable.Rows.Add("行李自用物品", "0", "0");
                SourceFp = fpTable;
                #endregion

                #region 布地单页面的数据
                // Clone copies the three-column schema but none of the rows, so this table starts
                // empty.
                DataTable bgdTable = fpTable.Clone();
                bgdTable.Rows.Add("现有合同", "0", "0");
                bgdTable.Rows.Add("归类合同", "0", string.Format("0"));
                // An empty 款数 cell marks a row whose count is never filled; the second loop skips
                // these cells.
                bgdTable.Rows.Add("牛仔合同", string.Format("{0}", 0), string.Empty);
                bgdTable.Rows.Add("Wu合同", string.Format("{0}", 0), string.Empty);
                // Formatting 0 with "{0:N0}" yields "0", so this cell holds the same template as
                // the other rows.
                bgdTable.Rows.Add("全部合计", string.Format("{0:N0}", 0), string.Empty);
                SourceBgd = bgdTable;
                #endregion

                // The catch block below covers only building the tables and starting this task.
                // Exceptions thrown inside the task do not reach it.
                Task.Factory.StartNew(() =>
                {
                    // These backing fields are set without raising notifications from the worker
                    // thread. The dispatcher block later assigns them through their properties.
                    _countRiskCustomer = _bizLogic.GetTotalNumer(TotolType.RiskCustomer);
                    _countSafeCustomer = _bizLogic.GetTotalNumer(TotolType.SafeCustomer);
                    _countRiskCm = _bizLogic.GetTotalNumer(TotolType.RiskCm);
                    _countSafeCm = _bizLogic.GetTotalNumer(TotolType.SafeCm);
                    _countWs = _bizLogic.GetTotalNumer(TotolType.Ws);
                    _countGhs = _bizLogic.GetTotalNumer(TotolType.Ghs);
                    _countHdgs = _bizLogic.GetTotalNumer(TotolType.Hdgs);
                    _countXmht = _bizLogic.GetTotalNumer(TotolType.Xmht);
                    _countCkht = _bizLogic.GetTotalNumer(TotolType.Ckht);
                    _countGxht = _bizLogic.GetTotalNumer(TotolType.Gxht);

                    // Unlike the fields above, these go through their properties, so the
                    // notification is raised from the worker thread. They are not reassigned in
                    // the dispatcher block.
                    CountGhshmd = _bizLogic.GetTotalNumer(TotolType.Ghshmd);

                    CountHdgshmd = _bizLogic.GetTotalNumer(TotolType.Hdgshmd);

                    // These totals are queried only for the NewAS version type. Otherwise
                    // _countGouhs and _countNxht keep their earlier values (zero at first), and
                    // those are what get republished below.
                    if (CommonEnum.DeclareSystemType.NewAS == GlobalSystemParam.CurrentSBVersionType)
                    {
                        _countGouhs = _bizLogic.GetTotalNumer(TotolType.Gouhs);
                        _countNxht = _bizLogic.GetTotalNumer(TotolType.Nxht);

                        CountGouhshmd = _bizLogic.GetTotalNumer(TotolType.Gouhshmd);

                        CountGwgouhs = _bizLogic.GetTotalNumer(TotolType.Gwgouhs);
                        CountGwghs = _bizLogic.GetTotalNumer(TotolType.Gwghs);
                        CountGngouhs = _bizLogic.GetTotalNumer(TotolType.Gngouhs);
                        CountGnghs = _bizLogic.GetTotalNumer(TotolType.Gnghs);
                    }

                    // This reassigns the captured locals, so the UI-thread lambda reads the
                    // queried tables, not the placeholder tables published above.
                    fpTable = _bizLogic.GetFpTotolInfo();
                    bgdTable = _bizLogic.GetBgdTotolInfo();

                    // Invoke blocks the worker until the UI thread has run this delegate. Bound
                    // properties and table cells are therefore changed on the UI thread. The empty
                    // array passes no arguments.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CountRiskCustomer = _countRiskCustomer;
                        CountSafeCustomer = _countSafeCustomer;
                        CountRiskCm = _countRiskCm;
                        CountSafeCm = _countSafeCm;
                        CountGhs = _countGhs;
                        CountWs = _countWs;
                        CountGouhs = _countGouhs;
                        CountHdgs = _countHdgs;
                        CountXmht = _countXmht;
                        CountCkht = _countCkht;
                        CountGxht = _countGxht;
                        CountNxht = _countNxht;

                        // The loop runs over the rows of SourceFp and reads fpTable at the same
                        // index. fpTable must therefore have at least as many rows, in the same
                        // order.
                        for (int i = 0; i < SourceFp.Rows.Count; i++)
                        {
                            DataRow row = SourceFp.Rows[i];
                            // The "0" template becomes "{0}" and is then formatted with the
                            // queried value. For example, a cell holding "0" with a query result
                            // of 12 becomes "12".
                            row["客户数量"] = string.Format(row["客户数量"].ToString().Replace("0", "{0}"), fpTable.Rows[i]["客户数量"]);
                            row["款数"] = string.Format(row["款数"].ToString().Replace("0", "{0}"), fpTable.Rows[i]["款数"]);
                        }

                        for (int i = 0; i < SourceBgd.Rows.Count; i++)
                        {
                            DataRow row = SourceBgd.Rows[i];
                            row["客户数量"] = string.Format(row["客户数量"].ToString().Replace("0", "{0}"), bgdTable.Rows[i]["客户数量"]);
                            // Rows created with an empty 款数 cell are left blank instead of being
                            // given a count.
                            if (string.IsNullOrEmpty(row["款数"].ToString())) continue;
                            row["款数"] = string.Format(row["款数"].ToString().Replace("0", "{0}"), bgdTable.Rows[i]["款数"]);
                        }
                    }), new object[0]);
                });
            }
            catch (Exception ex)
            {
                // Only failures in the synchronous setup reach this log entry.
                CommonFunctions.WriteExceptionLog(ex, "首页数据刷新失败");
            }
        }

        /// <summary>
        /// An external refresh request runs the same two-step update: placeholders first, then the
        /// loaded values.
        /// </summary>
        public override void RefreshUI()
        {
            UpdatePageState();

        }
    }
}
