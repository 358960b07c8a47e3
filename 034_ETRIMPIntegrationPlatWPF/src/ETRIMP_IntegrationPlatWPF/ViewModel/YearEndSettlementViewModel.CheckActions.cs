/*
 * Partial view-model code that handles the ends of a check run and the commands that open dialogs
 * or message other windows. The static constructor builds the shared instance. Both post-check
 * callbacks hide the progress bar: one re-enables the view and expands a matching result group,
 * the other shows an error box. The dialog actions own their modal window by whichever window is
 * active. The two publish actions send the same topic with different filters and flag.
 */
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.ResourceDic.Helper;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.Model.CheckYearEndSettlementModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class YearEndSettlementViewModel : ViewModelBase
    {
        /// <summary>
        /// Runs once, before the type is first used, so the instance exists before any static
        /// member reads it.
        /// </summary>
        static YearEndSettlementViewModel()
        {
            instance = new YearEndSettlementViewModel();
        }

        private void PostTaskCheckAction_CheckAll()
        {
            ProgressValue = 0;
            ProgressValue = 100;
            IsEnabled = true;
            ProgressVisibility = Visibility.Collapsed;
            // The query is lazy and is enumerated again by First, so it is searched twice.
            var models = CheckModels.Where(b => b.Title == "TitlePlaceholder");
            if (models.Any())
            {
                (models.First() as CheckYearEndSettlementExpanderModel).IsOpen = true;
            }
        }

        private void PostTaskCheckAction()
        {
            ProgressValue = 0;
            ProgressVisibility = Visibility.Collapsed;
            ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, Lu7wjvKtuK, ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.客户端提示, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.确定);
        }

        private static void OutsideDataDownloadAction(object parameter)
        {
            Views.OutsideDataDownloadView view = new Views.OutsideDataDownloadView();
            // If no window is active, the owner is null and the dialog opens without an owner.
            view.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
            view.ShowDialog();
        }

        private void RunCheckAction()
        {
            CswwL4DecZ();
        }

        private void DataExportAction()
        {
            WinDataExport win;
            win = new WinDataExport()
            {
                Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive),
            };
            (win.DataContext as DataExportVM).WPF_DataExport(this.ParamterDictionary);
            win.ShowDialog();
        }

        private static void PushMessageToEndowmentInsuranceAction()
        {
            NotifyMessager messager = ObservableObject.WindowSwitcher as NotifyMessager;
            // Asks the named tab to open with one equality filter on the code field and the flag
            // set to true.
            TabNameAndConditionParameter tabNameAndCondition = new TabNameAndConditionParameter("企职年金", new Filter("WeiHuRenYuanCode", "1", "等于"), true);
            messager.Publish("端到端:企职年金窗口", tabNameAndCondition);
        }

        private static void PushMessageToEndowmentInsuranceCloseAction()
        {
            NotifyMessager messager = ObservableObject.WindowSwitcher as NotifyMessager;
            // Uses the same topic and tab name, but with an empty filter list and the flag set to
            // false.
            TabNameAndConditionParameter tabNameAndCondition = new TabNameAndConditionParameter("企职年金", new List<Filter>(), false);
            messager.Publish("端到端:企职年金窗口", tabNameAndCondition);
        }

    }
}
