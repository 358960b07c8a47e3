/*
 * Window on WinModification for adding or editing a company: the constructor loads the XAML and
 * sets a new view model, and the two handlers let the user drag or close it.
 */
using System.Windows.Input;
using ElraDor.ResourceDic.Windows;


namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
    /// <summary>
    /// ModifyOrAddCompany.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddCompany : WinModification
    {
        public ModifyOrAddCompany()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.ModifyOrAddCompanyVM(); // the opener takes its view model from DataContext
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button held down, which is true inside this
            // MouseLeftButtonDown handler.
            DragMove();
        }

        private void BtnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }
    }
}
