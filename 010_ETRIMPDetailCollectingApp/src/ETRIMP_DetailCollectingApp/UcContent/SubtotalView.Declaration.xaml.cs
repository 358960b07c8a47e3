using System.Windows.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;
using System.Runtime.CompilerServices;
using DetailEntities;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// SubtotalView.xaml 的交互逻辑
    /// </summary>
    public partial class SubtotalView : UserControl
    {
    }
}
