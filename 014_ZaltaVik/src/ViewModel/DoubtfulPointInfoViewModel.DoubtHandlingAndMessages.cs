/*
 * Shows the user-facing results of doubtful-point work: a modal handling window for a list of
 * shyd_fk records, a message box for load failures, and a lower-right pop-up whose command opens a
 * file. WaitImg is cleared before the handling window and the error box appear. It also compares a
 * record's ydtg_flag to a value and copies a new collection into shfkList.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using System.Collections.ObjectModel;
using DetailEntities.SC;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// Uses decimal equality, so scale does not matter: a ydtg_flag of 1.0 matches a flag of 1.
        /// </summary>
        private static bool IsFlagMatched(shyd_fk item, decimal flag)
        {
            return item.ydtg_flag == flag;
        }

        private void ShowDoubtHandling(List<shyd_fk> list)
        {
            // Fills each record's ls from its ydcode before the window binds to the list.
            foreach (shyd_fk item in list)
            {
                item.ls = SimplifyMergeTax.FeedBackYwlxYY(item.ydcode);
            }
            WaitImg = false;
            WinDoubtHandling winDoubt = new WinDoubtHandling();
            winDoubt.Owner = System.Windows.Application.Current.MainWindow;
            WinDoubtHandingViewModel vm = (WinDoubtHandingViewModel)winDoubt.DataContext;
            // The collection is set before LoadData, so LoadData sees these records.
            vm.shfkList = new ObservableCollection<shyd_fk>(list);
            ((WinDoubtHandingViewModel)winDoubt.DataContext).LoadData();
            // ShowDialog blocks until the user closes the window, with the main window as owner.
            winDoubt.ShowDialog();
        }

        private void ShowLoadError(Exception ex)
        {
            WaitImg = false;
            // Shows the exception's own text only in e-tax declare mode and only when it contains
            // one of two markers; every other failure gets a fixed message.
            if (GlobalSystemParam.IsETaxDeclare && (ex.Message.Contains("...") || ex.Message.Contains(GlobalSystemParam.ErrorMsgE05)))
            {
                ETRIMP_MessageBoxResult result = ETRIMP_MessageBoxWPF.Show(null, ex.Message);
            }
            else
            {
                ETRIMP_MessageBoxResult result = ETRIMP_MessageBoxWPF.Show(null, "...");
            }
        }

        private static void ShowFileMessage(string explainText, string filePath)
        {
            WinLowerRightMsg winMsg = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgVm = winMsg.DataContext as LowerRightMsgViewModel;
            msgVm.Title = "...";
            msgVm.Text = "...";
            msgVm.ExplainText_2 = "...";
            msgVm.ExplainText_2Visibility = Visibility.Visible;
            msgVm.ExplainText = explainText;
            // The lambda keeps filePath, so the file opens only when the explain command runs.
            msgVm.ExplainCommand = new RelayCommand(() => CommonFunctions.OpenFile(filePath));
            // Show is not modal, so this method returns while the pop-up stays open.
            winMsg.Show();
        }

        private static void ShowFeedbackFileMessage(string filePath)
        {
            // The explanation shown is SysInformation.ycFKPath, whatever filePath is.
            ShowFileMessage(SysInformation.ycFKPath, filePath);
        }

        private void RefreshList(ObservableCollection<shyd_fk> items)
        {
            DataGridQuickUpdate.CopyCollection<shyd_fk>(shfkList, items);
        }
    }
}
