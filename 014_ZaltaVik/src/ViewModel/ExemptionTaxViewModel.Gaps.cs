// Glue of ExemptionTaxViewModel that stands nowhere in the repository, written from its callers in the
// other pieces: the obfuscated command handlers joined to the methods that do each command's job, the
// timers and counters the Tick handlers use, the hidden-string proxy, and the small helpers the
// constructor and the queries call. Handlers whose job stands only in a piece still left out
// (.ExemptionDeclarations, .CommandHandlers) are joined in ExemptionTaxViewModel.Joins.cs, left out with those pieces.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Windows.Controls;
using System.Windows.Threading;
using Entities.YCSBEntities;
using OnlineDeclarationAppAppBizLogic;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel
    {
        private ElraDor.Helper.RelayCommand queryCommand;
        private ElraDor.Helper.RelayCommand refreshCommand;
        private ElraDor.Helper.RelayCommand yzqCommand;

        /// <summary>列头查询条件和 Header 对应 (filled by DeclarationProgressColumnsTable)</summary>
        private Dictionary<string, string> columnHeaderConditions;

        /// <summary>查询按钮倒计时定时器 (SearchTimer_Tick)</summary>
        private DispatcherTimer searchTimer;

        /// <summary>查询倒计时 / 刷新倒计时 (values as ResetSearchBtn / ResetRefreshBtn set them)</summary>
        private int searchCountdown = 60;
        private int refreshCountdown = 1;

        private int _statusElapsed;

        // Handlers of the commands of their own job left out with .ExemptionDeclarations/.CommandHandlers/.SubmitAndCancel (see ExemptionTaxViewModel.Joins.cs).
        private Action ExecuteYZQ;
        private Action ExecuteDetectJQ;
        private Action ExecuteSBNotice;
        private Action ExecuteFlowCancel;

        /// <summary>当前处理的数据 (the row a command works on)</summary>
        private YcsblshInfo currentRecord;
        private Action ExecuteDQUpload;
        private Action<System.Windows.Window> ExecutePrintscreen;
        private Action ExecuteCheckDoubtfulPoint;
        private Action ExecuteToOfficialDeclaration;

        /// <summary>申报处理任务业务逻辑 (the same instance as _declarationProgressBizLogic)</summary>
        private DeclarationProgressBizLogic declarationProgressBizLogic
        {
            get { return _declarationProgressBizLogic; }
        }

        /// <summary>刷新按钮定时器: the refresh timer the constructor hands RefreshTimer_Tick.</summary>
        private DispatcherTimer refreshTimer
        {
            get { return _refreshTimer; }
        }

        private DeclarationDataSource _currentDataSource;

        /// <summary>The list the queries load: the grid's collection.</summary>
        public DeclarationDataSource CurrentDataSource
        {
            get { return _currentDataSource ?? (_currentDataSource = new DeclarationDataSource(this)); }
        }

        private static string HiddenString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>查询: the search countdown, then the query on the tax platform.</summary>
        private void ExecuteQuery()
        {
            if (!HandlerVerify())
            {
                return;
            }
            StartSearch();
            MDTOnlineQuery();
        }

        /// <summary>刷新: the refresh countdown, then the tab's list read again.</summary>
        private void ExecuteRefresh()
        {
            StartRefresh();
            TabQuery();
        }

        /// <summary>翻页</summary>
        private void ExecutePageChanged()
        {
            TabQuery();
        }

        /// <summary>The query of the tab this list stands on: the exemption list's own (the other tabs, DeclarationTabViewModels.cs).</summary>
        protected virtual void TabQuery()
        {
            MDTQuery();
        }

        /// <summary>列头 and the header texts of the list, and the period texts of the system type.</summary>
        private void TSFMViewModelInit()
        {
            DeclarationProgressColumnsTable();
            DeclarationProgressColumns = columnHeaderConditions;
            parameterset();
            ExecuteFlowCancel = CancelDeclaration;               // FlowCancelCommand: 注销 (.SubmitAndCancel)
            JoinLeftOutCommands();
        }

        partial void JoinLeftOutCommands();

        /// <summary>The search countdown timer.</summary>
        private void InitializeControls()
        {
            searchTimer = new DispatcherTimer();
            searchTimer.Interval = new TimeSpan(0, 0, 0, 1);
            searchTimer.Tick += new EventHandler(SearchTimer_Tick);
        }

        /// <summary>状态刷新: every _refreshStatusTime seconds the list is read again while no search runs.</summary>
        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            _statusElapsed += _statusCheckTime;
            if (_statusElapsed < _refreshStatusTime)
            {
                return;
            }
            _statusElapsed = 0;
            if (SearchEnable)
            {
                MDTQuery();
            }
        }

        /// <summary>申报预检 shown when the program's setting ConfigFlag is "1".</summary>
        private bool ConfigFlag()
        {
            return ConfigurationManager.AppSettings["ConfigFlag"] == "1";
        }

        /// <summary>电子底单零申报上传 shown when the program's setting DetecZCSB is "1".</summary>
        private bool DetecZCSB()
        {
            return ConfigurationManager.AppSettings["DetecZCSB"] == "1";
        }

        /// <summary>异常类型 column (pre-declaration check).</summary>
        private DataGridColumn ExceptionCollection()
        {
            DataGridTextColumn column = new DataGridTextColumn();
            column.Binding = new System.Windows.Data.Binding("ReviewMessage");
            column.IsReadOnly = true;
            column.Header = "异常类型";
            return column;
        }

        /// <summary>The grid's source as the queries set it (registration list or declaration list).</summary>
        public class DeclarationDataSource
        {
            private readonly ExemptionTaxViewModel _owner;

            public DeclarationDataSource(ExemptionTaxViewModel owner)
            {
                _owner = owner;
            }

            public ObservableCollection<YcsblshInfo> ItemsSourceRegistration
            {
                get { return _owner.DataGridCollection; }
                set { _owner.DataGridCollection = value; }
            }

            public ObservableCollection<YcsblshInfo> ItemsSourceDeclaration
            {
                get { return _owner.DataGridCollection; }
                set { _owner.DataGridCollection = value; }
            }
        }
    }
}
