using System.Windows;
using System.Windows.Controls;
using ETRimp_Bizlogic;
using ETRIMP_BusinessLogic.Models;
using ETRIMP_Common;
using DetailEntities;
using ETRIMP_Common.StaticConstant;
using ETRIMP_DetailCollectingApp.Common;
using ETRIMP_DetailCollectingApp.ViewModel;
using TorvoNix;
using ETRIMP_Common.LogHelper;
using ElraDor.ViewModel;
using ElraDor.Resources.Language;
using ElraDor.Models;
using ElraDor.WPFControl;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using ETRIMP_Common.Utility;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// OptionView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionView : UserControl
    {
        public OptionMenu SelectedOptionMenu { get; set; }
        private void OptionView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // This copies the menu once at load. Later changes to the model's SelectedOptionMenu
            // are not reflected. It throws if DataContext is not an OptionViewModel.
            SelectedOptionMenu = (this.DataContext as OptionViewModel).SelectedOptionMenu;
        }
    }
}
