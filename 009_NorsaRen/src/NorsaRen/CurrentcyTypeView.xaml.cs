/*
 * Code-behind for a dialog window that, on load, puts keyboard focus in the bicode input and
 * selects its text so that typing replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;
using DradaZo;
using Entities;

namespace NorsaRen
{
    /// <summary>
    /// CurrentcyTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class CurrentcyTypeView : WinModification
    {
        public CurrentcyTypeView()
        {
            InitializeComponent();
            // Done in Loaded because the visual tree exists by then.
            this.Loaded += new RoutedEventHandler((object o,RoutedEventArgs a) => 
            {
                Keyboard.Focus(bicode);
                bicode.SelectAll();
            });
        }
    }
}
