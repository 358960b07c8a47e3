/*
 * Copies the selected option menu from the OptionViewModel in the DataContext into a property on
 * the view when the view loads.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using DetailEntities;
using ETRIMP_DetailCollectingApp.ViewModel;
using TorvoNix;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// OptionView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionView : UserControl
    {
        /// <summary>
        /// A plain property with no change notification, so bindings do not see later changes to
        /// it.
        /// </summary>
        public OptionMenu SelectedOptionMenu { get; set; }
        private void OptionView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Takes one snapshot at load time, and later changes in the view model are not copied
            // over; the DataContext has to be an OptionViewModel by then.
            SelectedOptionMenu = (this.DataContext as OptionViewModel).SelectedOptionMenu;
        }
    }
}
