using System;
using System.Threading;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// What the main view model (IntegrationPlatViewModel.QuickDeclarationAndPorts/.Commands, quick declaration) asks of every check
    /// page (ProduceAutotrophy/ForeignTradeAutotrophy/ForeignTradeAgencyViewModel) and no piece declares:
    /// the declaration month and batch (the page's DateOfIssue/Batch), their latest values, the search
    /// keyword, the busy flag, and running the check again.
    /// </summary>
    public partial class CheckDataBase
    {
        /// <summary>申报年月 (the page's DateOfIssue)</summary>
        public string Sbym
        {
            get { return DateOfIssue; }
            set { DateOfIssue = value; }
        }

        /// <summary>Clears/sets the month before a re-run.</summary>
        public string SetSbym
        {
            set { DateOfIssue = value; }
        }

        /// <summary>申报批次 (the page's Batch)</summary>
        public string Sbpc
        {
            get { return Batch; }
            set { Batch = value; }
        }

        public string GetSbym()
        {
            return QueryMaxSbym();
        }

        public string GetSbpc(string sbym)
        {
            return QueryMaxSbpc(sbym);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }

        private string _searchKeyword = string.Empty;
        /// <summary>The keyword the check lists are filtered by ("" shows all).</summary>
        public string SearchKeyword
        {
            get { return _searchKeyword; }
            set
            {
                _searchKeyword = value;
                RaisePropertyChanged("SearchKeyword");
            }
        }

        public virtual void Search(string keyword)
        {
            SearchKeyword = keyword ?? string.Empty;
        }

        /// <summary>
        /// Runs the page's check: its initial state, then its data (GetDataAsync) off the UI thread,
        /// busy until done; the run can be cancelled through CancellationToken.
        /// </summary>
        public virtual void LoadData()
        {
            CancellationToken = new CancellationTokenSource();
            IsBusy = true;
            Inital();
            Task task = GetDataAsync().ContinueWith(t => IsBusy = false);
            WaitTaskingList.Add(task);
        }

        /// <summary>Balls back to their first state, then the check again.</summary>
        public virtual void Reload()
        {
            ResetBallColor();
            ResetBallAction();
            LoadData();
        }

        /// <summary>A running check is cancelled first.</summary>
        public virtual void Redetect()
        {
            CancellationToken?.Cancel();
            Reload();
        }
    }
}
