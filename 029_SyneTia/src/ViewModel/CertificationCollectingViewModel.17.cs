using ElraDor.Helper;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using ElraDor.ViewModel;
using System;
using System.Data.SqlClient;
using EvmeBex;
using ETRIMP_BusinessLogic;
using CertificationEntities;
using SyneTiaBizLogic;
using System.Windows.Controls;
using System.Windows;
using SyneTia.View;

namespace SyneTia.ViewModel
{
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        #region 打开内容界面
        /// <summary>
        /// Switches the main window's content by type name and then runs act. Only
        /// "CustomsDeclarationImport" is handled; any other name opens nothing but act still runs.
        /// </summary>
        public void OpenApplication(string collectionTypeEnum, Action act)
        {
            object Content = ((ContentControl)Application.Current.MainWindow.FindName("MainContent")).Content;

            // If the main window already holds content, the main window is closed before the
            // switch below runs.
            if (Content != null)
            {
                System.Windows.Application.Current.MainWindow.Close();
            }
            switch (collectionTypeEnum)
            {
                case "CustomsDeclarationImport":
                    func_CustomsDeclarationImport();
                    break;
                default:
                    break;
            }
            // act runs last so any main-window controls it uses are already created and loaded.
            if (act != null) act();//打开窗体之后再运行act(),否则会在act()中调用主窗体的控件，但没有初始化
        }
        private void func_CustomsDeclarationImport()
        {
            // The import view is created only when MainContent is empty, so an existing view and
            // its state are never replaced.
            if (((ContentControl)Application.Current.MainWindow.FindName("MainContent")).Content == null)
            {
                var contraolLibrary = new CustomsDeclarationImport();
                ((ContentControl)Application.Current.MainWindow.FindName("MainContent")).Content = contraolLibrary;
            }
        }
        #endregion
    }
}
