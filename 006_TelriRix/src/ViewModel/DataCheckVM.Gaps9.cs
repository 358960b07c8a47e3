using System.Collections.ObjectModel;
using System.Windows;
using ElraDor.Model;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        /// <summary>shows the waiting ring while the worker runs (ProRingControlVisibility)</summary>
        private void ShowProgressRing()
        {
            ProRingControlVisibility = Visibility.Visible;
        }

        /// <summary>the trade-mode list starts empty for each tax-rebate check, which fills it again</summary>
        private static void UpdateListTdcodes(ObservableCollection<DataCheckTdcodeModel> tdcodes)
        {
            tdcodes.Clear();
        }
    }
}
