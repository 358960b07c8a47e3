/*
 * Code-behind for a MetroWindow whose only logic lets the user drag the window by pressing on it
 * and close it by double-clicking.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ElraDor;
using MiroMex;

using EvmeBex;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using WelveLio;
using TelriRix;
using DDIT.OnlineDeclare;
using MahApps.Metro.Controls;
using System.Data.SqlClient;

namespace TelriRix
{
    /// <summary>
    /// WPF_BatchModifying.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WPF_BatchModifying : MetroWindow
    {
        public WPF_BatchModifying()
        {
            InitializeComponent();

        }

        private void PopupOpenFile(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the primary mouse button is down.
            DragMove();
        }
       
        private void MouseDoubleClickHandler(object sender, RoutedEventArgs e)
        {
            this.Close();  //창 닫기 
        }
    }
}
