// What the produce page's invoice-detail opener (ProduceAutotrophyViewModel.JumpCommandsAndFiles InvoicePageCommand) sets on
// the dialog's view model and no piece declares: the divider margin and the allocation column's visibility.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel
    {
        private Thickness theThickness;
        /// <summary>对分割线的设置 (the dialog's divider margin)</summary>
        public Thickness TheThickness
        {
            get { return theThickness; }
            set { theThickness = value; RaisePropertyChanged("TheThickness"); }
        }

        private Visibility visible = Visibility.Collapsed;
        /// <summary>分摊列显示 (shown when the profit-apportionment module is permitted)</summary>
        public Visibility Visible
        {
            get { return visible; }
            set { visible = value; RaisePropertyChanged("Visible"); }
        }
    }
}
