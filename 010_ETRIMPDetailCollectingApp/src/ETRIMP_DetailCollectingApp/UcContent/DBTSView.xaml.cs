using ETRIMP_DetailCollectingApp.ViewModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Windows;
using ETRIMP_Common;
using DetailEntities;
using TorvoNix;
using System.Runtime.CompilerServices;
using ElraDor.ViewModel;

namespace ETRIMP_DetailCollectingApp.UcContent
{ 
    /// <summary>
    /// DBTSView.xaml 的交互逻辑
    /// </summary>
    public partial class DBTSView : UserControl
    { }
}
