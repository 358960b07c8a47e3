// The program's members that DetailCollectingViewModel.FieldLookups calls and that stand nowhere:
// App.CurrentApp (the running program), its MainUI (the shell window) with the busy notice shown
// while a bulk selection runs, and ErrorRecord (the exception log).
using System;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp
{
    public partial class App
    {
        public static App CurrentApp
        {
            get { return (App)Current; }
        }

        /// <summary>
        /// 主界面: the shell window
        /// </summary>
        public DetailCollecting MainUI
        {
            get { return MainWindow as DetailCollecting; }
        }

        public void ErrorRecord(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, "DetailCollecting");
        }
    }

    public partial class DetailCollecting
    {
        /// <summary>
        /// 显示忙碌提示: the screen's wait shade on, the text in the title
        /// </summary>
        public void DispBusyInfo(string info)
        {
            DetailCollectingViewModel vm = DataContext as DetailCollectingViewModel;
            if (vm != null)
                vm.WaitImg = true;
            TitalText.Text = info;
        }

        public void ClearBusyInfo()
        {
            DetailCollectingViewModel vm = DataContext as DetailCollectingViewModel;
            if (vm != null)
                vm.WaitImg = false;
            TitalText.Text = string.Empty;
        }
    }
}
