using System.Windows;
using ElraDor.Helper;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Members the data import (DataImportViewModel.RowChecks/.Commands) calls back on the verification screen after it wrote rows.
    /// </summary>
    public partial class PIMVerificationViewModel
    {
        private string loadingText;
        /// <summary>The loading notice the screen shows while its base data reloads (empty: none).</summary>
        public string LoadingText
        {
            get { return loadingText; }
            set { loadingText = value; RaisePropertyChanged("LoadingText"); }
        }

        /// <summary>The imported rows replaced what was ticked: the ticks are cleared and the list starts at page 1.</summary>
        public void BusinessCommit()
        {
            ClearCheckBox();
            PageCurrent = 1;
        }

        /// <summary>Shows or hides the ledger panel.</summary>
        public void SetVisible(bool visible)
        {
            JltzVisibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>Reloads the list of the chosen column setting.</summary>
        public void RefreshData()
        {
            RefreshDataMethod();
        }

        /// <summary>Shows the loading notice with the text.</summary>
        public void WinOpenLoading_UseResource(string text)
        {
            LoadingText = text;
        }

        /// <summary>Reloads the screen's data and ends the loading notice.</summary>
        public RelayCommand LoadBaseDataCommand
        {
            get { return new RelayCommand(() => { RefreshDataMethod(); LoadingText = null; }); }
        }

        /// <summary>After the feedback receipts are read (TradeFeedbackViewModel.TimerAndDownload): the rows reload.</summary>
        public void PIMVerificationUpdate()
        {
            GetTableData();
        }

        /// <summary>Downloads the import template of the screen's table.</summary>
        public void DownloadImportExcelModel()
        {
            ExportExcelTemplateMethod();
        }

        /// <summary>The processing ledger is being worked (the trade feedback clears it when it is done).</summary>
        public bool IsProcessAccount { get; set; }

        /// <summary>Reloads the list after the trade feedback (the ticks are cleared unless the checked rows were collected).</summary>
        public void GetPageData(bool collected)
        {
            if (!collected) ClearCheckBox();
            GetTableData();
        }
    }
}
