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
        /// Opens a screen by type name and then runs act: "CustomsDeclarationImport" and the add item of
        /// OpenCertificationBody are handled; any other name opens nothing but act still runs.
        /// </summary>
        public void OpenApplication(string collectionTypeEnum, Action act)
        {
            object Content = ((ContentControl)Application.Current.MainWindow.FindName("MainContent")).Content;

            // If the main window already holds content, that content is cleared before the
            // switch below runs.
            if (Content != null)
            {
                ((ContentControl)Application.Current.MainWindow.FindName("MainContent")).Content = null;
            }
            switch (collectionTypeEnum)
            {
                case "CustomsDeclarationImport":
                    func_CustomsDeclarationImport();
                    break;
                case "CertificationBody#区域型#通关单表体#Certification":
                    // 添加 (OpenCertificationBody): the chosen certificate type's edit dialog, on a new record
                    AddCertification();
                    break;
                default:
                    break;
            }
            // act runs last so any main-window controls it uses are already created and loaded.
            if (act != null) act();//打开窗体之后再运行act(),否则会在act()中调用主窗体的控件，但没有初始化
        }
        private void func_CustomsDeclarationImport()
        {
            // The import view is opened only while MainContent is empty.
            if (((ContentControl)Application.Current.MainWindow.FindName("MainContent")).Content == null)
            {
                var contraolLibrary = new CustomsDeclarationImport();
                // a window cannot be a ContentControl's content (WPF refuses it): shown as the screen's other windows are
                contraolLibrary.Owner = Application.Current.MainWindow;
                contraolLibrary.ShowDialog();
            }
        }
        #endregion
    }
}
