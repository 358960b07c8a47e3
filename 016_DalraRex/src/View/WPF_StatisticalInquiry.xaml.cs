using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The adjustment statistics window its callers (AdjustCollectBgdDataViemModel.WindowHandlers/.CommodityCodeCheck) open with AdjustTwoViewModel as its DataContext.
    /// </summary>
    public partial class WPF_StatisticalInquiry : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_StatisticalInquiry()
        {
            InitializeComponent();
            DataContext = new AdjustTwoViewModel();
        }
    }
}
