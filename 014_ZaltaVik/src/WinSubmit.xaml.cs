// Code-behind of WinSubmit (the window stood nowhere): the opener reads its DataContext as WinSubmitViewModel;
// the submit button runs its InsertData, and the window closes when the view model sets IsCloseWindow.
using System.Windows;
using MahApps.Metro.Controls;
using ZaltaVik.ViewModel;

namespace ZaltaVik
{
    public partial class WinSubmit : MetroWindow
    {
        public WinSubmit()
        {
            InitializeComponent();
            WinSubmitViewModel vm = new WinSubmitViewModel();
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsCloseWindow" && vm.IsCloseWindow)
                    Close();
            };
            DataContext = vm;
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            ((WinSubmitViewModel)DataContext).InsertData();
        }
    }
}
