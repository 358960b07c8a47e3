using System;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// Members of the agency declaration dialog its commands and task chain name and no piece declares
    /// (written as the foreign-trade service's own declaration dialog does them).
    /// </summary>
    public partial class FTCSDataDeclareViewModel
    {
        /// <summary>远程申报：打开远程申报程序并切换到其申报日期</summary>
        private void RemoteDeclaration()
        {
            ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.OpenApplication((string)Application.Current.Resources["EntertainmentName_YCSB"], (Action)(() =>
            {
                ObservableObject.WindowSwitcher.Do("Remote", "ChagneRemoteDate");
            }));
        }

        /// <summary>检查通过后、申报前：清除上次的出错提示</summary>
        private void ClearErrorText(Task previous)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => { ErrorText = string.Empty; }));
        }

        /// <summary>查看申报结果的程序（海关监控中心）</summary>
        private static class ResultMenu
        {
            public static class AppInfo
            {
                public static string AppName
                {
                    get { return (string)Application.Current.Resources["EntertainmentName_HGJKZX"]; }
                }
            }
        }
    }
}
