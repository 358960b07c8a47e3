// Members of DataExportVM that ExemptionTaxViewModel.ShowDataExportWindow sets and the class lacks.
using System.Windows;

namespace ZaltaVik.ViewModel
{
    public partial class DataExportVM
    {
        private string _fileName;
        /// <summary>导出文件名</summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; RaisePropertyChanged(nameof(FileName)); }
        }

        private Visibility _progressVisibility;
        /// <summary>导出进度的可见性</summary>
        public Visibility ProgressVisibility
        {
            get { return _progressVisibility; }
            set { _progressVisibility = value; RaisePropertyChanged(nameof(ProgressVisibility)); }
        }

        /// <summary>The window hosting this view model (so it can close it).</summary>
        public Window CurrentWindow { get; set; }
    }
}
