// ApplicationHelper / ProcessHelper: the program's helpers that the declaration-progress view models call
// (ApplicationHelper.instance.WaitApplicationExecute/SetSearchText/SetStateProcess,
// ProcessHelper.instance.SetExceptionAndLog) but that stand nowhere in the repository; written from those calls.
using System;
using System.Threading.Tasks;
using ElraDor.Helper;
using ETRIMP_Common;

namespace ZaltaVik
{
    /// <summary>The program's running state: the work in the background and the search/progress texts a window shows.</summary>
    public class ApplicationHelper : ObservableObject
    {
        public static readonly ApplicationHelper instance = new ApplicationHelper();

        private string _searchText = string.Empty;
        private int _stateValue;
        private string _stateText = string.Empty;
        private bool _isStateVisible;

        /// <summary>What is being loaded (e.g. the list's name).</summary>
        public string SearchText
        {
            get { return _searchText; }
            set { _searchText = value; RaisePropertyChanged("SearchText"); }
        }

        public int StateValue
        {
            get { return _stateValue; }
            set { _stateValue = value; RaisePropertyChanged("StateValue"); }
        }

        public string StateText
        {
            get { return _stateText; }
            set { _stateText = value; RaisePropertyChanged("StateText"); }
        }

        public bool IsStateVisible
        {
            get { return _isStateVisible; }
            set { _isStateVisible = value; RaisePropertyChanged("IsStateVisible"); }
        }

        /// <summary>Runs the work off the UI thread (the work hands its results to the dispatcher itself).</summary>
        public Task WaitApplicationExecute(Action action)
        {
            return Task.Factory.StartNew(action);
        }

        /// <summary>Shows what is being loaded and turns the progress display on.</summary>
        public void SetSearchText(string text)
        {
            SearchText = text;
            IsStateVisible = true;
        }

        /// <summary>Sets the progress display: value, text, shown or not.</summary>
        public void SetStateProcess(int value, string text, bool visible)
        {
            StateValue = value;
            StateText = text;
            IsStateVisible = visible;
            if (!visible)
            {
                SearchText = string.Empty;
            }
        }
    }

    /// <summary>Failures of the program's background work: written to the exception log, the progress display reset.</summary>
    public class ProcessHelper
    {
        public static readonly ProcessHelper instance = new ProcessHelper();

        public void SetExceptionAndLog(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, "ZaltaVik");
            ApplicationHelper.instance.SetStateProcess(0, ex.Message, false);
        }
    }
}
