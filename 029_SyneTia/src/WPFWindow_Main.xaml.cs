using System.Windows.Controls;
using MahApps.Metro.Controls;
using SyneTia.ViewModel;

namespace SyneTia
{
    /// <summary>
    /// The program's shell (written for the build: the first commit names it, CertificationCollectingViewModel
    /// owns its dialogs to it and switches its MainContent): the window App opens, showing the collection
    /// screen (its XAML creates CertificationCollectingViewModel as DataContext and binds the screen's commands).
    /// </summary>
    public partial class WPFWindow_Main : MetroWindow
    {
        public WPFWindow_Main()
        {
            InitializeComponent();
            // the tick column stands first in the screen's column list (CreateGridColumns keeps the first column)
            CertificationCollectingViewModel viewModel = (CertificationCollectingViewModel)DataContext;
            DataGridColumn checkColumn = (DataGridColumn)Resources["CheckColumn"];
            viewModel.ShowGridColumn.Insert(0, checkColumn);
            if (DataGridCertification.Columns.IndexOf(checkColumn) > 0)
                DataGridCertification.Columns.Move(DataGridCertification.Columns.IndexOf(checkColumn), 0);
        }

        /// <summary>字段排序: the screen sorts by querying again (SortingCommand), and sets the column's arrow itself</summary>
        private void DataGridCertification_Sorting(object sender, DataGridSortingEventArgs e)
        {
            e.Handled = true;
            ((CertificationCollectingViewModel)DataContext).SortingCommand.Execute(e);
        }
    }
}
