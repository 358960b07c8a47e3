using System.Windows.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;
using ETRIMP_Common.StaticConstant;
using ETRIMP_DetailCollectingApp.Helper;
using System.Runtime.CompilerServices;
using DetailEntities;
using ElraDor.Models;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// SubtotalView.xaml 的交互逻辑
    /// </summary>
    public partial class SubtotalView : UserControl
    {
    }
}
