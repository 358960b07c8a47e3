// The quick-declaration page's state that the first-commit pieces of DeclareViewModel (its
// closure classes: CA password prompt, failure notice, result handler) set and read, and
// that no file declares. Written from those uses.
using System.Data;
using System.Windows;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    internal partial class DeclareViewModel : ObservableObject
    {
        /// <summary>The caption of the declare button the main window gets back after a failed run (as IntegrationPlatViewModel.Commands sets it).</summary>
        public string DeclareCaption { get { return "申报"; } }

        private string pdfDirectory;
        /// <summary>Folder of the PDF tables the declaration produced.</summary>
        public string PdfDirectory { get { return pdfDirectory; } set { pdfDirectory = value; RaisePropertyChanged("PdfDirectory"); } }

        private Visibility pdfPreviewVisibility = Visibility.Collapsed;
        public Visibility PdfPreviewVisibility { get { return pdfPreviewVisibility; } set { pdfPreviewVisibility = value; RaisePropertyChanged("PdfPreviewVisibility"); } }

        private Visibility delareVisibility = Visibility.Collapsed;
        /// <summary>The declaration progress panel.</summary>
        public Visibility DelareVisibility { get { return delareVisibility; } set { delareVisibility = value; RaisePropertyChanged("DelareVisibility"); } }

        private Visibility ycsbVisibility = Visibility.Collapsed;
        /// <summary>The remote-declaration (YCSB) button.</summary>
        public Visibility YCSBVisibility { get { return ycsbVisibility; } set { ycsbVisibility = value; RaisePropertyChanged("YCSBVisibility"); } }

        private string path;
        /// <summary>The declaration file the run wrote.</summary>
        public string Path { get { return path; } set { path = value; RaisePropertyChanged("Path"); } }

        private DataView resultView;
        /// <summary>The declaration's result table as the page shows it.</summary>
        public DataView ResultView { get { return resultView; } set { resultView = value; RaisePropertyChanged("ResultView"); } }

        private string status;
        public string Status { get { return status; } set { status = value; RaisePropertyChanged("Status"); } }

        public void LoadResultTable(DataTable table)
        {
            ResultView = table == null ? null : table.DefaultView;
        }

        public void ShowStatus(string text)
        {
            Status = text;
        }

        /// <summary>Back to the state before a declaration: no result, file, status or preview.</summary>
        public void ResetDeclare()
        {
            ResultView = null;
            Path = string.Empty;
            PdfDirectory = string.Empty;
            PdfPreviewVisibility = Visibility.Collapsed;
            YCSBVisibility = Visibility.Collapsed;
            Status = string.Empty;
        }

        private static object GetDataContext(FrameworkElement element)
        {
            return element.DataContext;
        }
    }
}
