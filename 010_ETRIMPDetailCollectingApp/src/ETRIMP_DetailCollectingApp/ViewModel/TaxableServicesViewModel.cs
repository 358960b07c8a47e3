using ElraDor.Helper;
using TorvoNix;
using System.Windows.Controls;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 服务类界面的ViewModel
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        
    }
}
