/*
 * Handles three actions of the overdue-bill view model: relating selected paperless customs
 * records through a modal dialog, opening the template download dialog, and switching the wait
 * indicator around loading. ExecuteRelate checks the selection in a fixed order and stops with a
 * message at the first failing check. It then splits the selected entities between the dialog's
 * two lists, and after the dialog closes it clears the selection and queries again. run empties
 * both lists before loading, and RunStop and QueryStop only turn the wait flag off.
 */
using ElraDor.Helper;
using System;
using System.Linq;
using System.Windows;
using ElraDor.WPFWindow;
using Entities.PlatFormEntities;
using Entities;
using System.Data;
using WelveLio;
using ElraDor.ViewModel;
using EvmeBex;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 过期未处理票据VM
    /// </summary>
    public partial class OverdueViewModel : ObservableObject
    {
        #region 报关无纸化数据关联
        /// <summary>
        /// 报关无纸化数据关联
        /// </summary>
        private void ExecuteRelate()
        {
            // Exceptions from the checks, the dialog or the new query all go to HandleException
            // instead of escaping the command.
            try
            {
                // Any other value of _businessType makes this method do nothing.
                if (_businessType == "钱台退单")
                {
                    // An empty right list is reported before the selection is looked at.
                    if (WuxxInfoRightList == null || WuxxInfoRightList.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "没有可处理的数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    if (SelectedDC.Count < 1)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    // A single selected entity whose sh_flag is GoAgain rejects the whole
                    // selection.
                    if (SelectedDC.Count(b => ((WuXXInfoEntity)b.Value).sh_flag == StaticParams.MessageType.GoAgain) > 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请不要选择机勾单证关联模板！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        return;
                    }
                    if (IsPostalPaperless())
                    {
                        // In the postal paperless case every selected entity must have a non-empty
                        // ldlp_no.
                        if (SelectedDC.Count(b => string.IsNullOrEmpty(((WuXXInfoEntity)b.Value).ldlp_no)) > 0)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "邮政无纸化不需要选择上年交单号，请重新选择！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                            return;
                        }
                    }
                    if (!IsPostalPaperless())
                    {
                        // The joined string is empty only when all three numbers are null or
                        // empty, so an entity with just bgd_no filled still passes.
                        if (SelectedDC.Count(b => string.IsNullOrEmpty(((WuXXInfoEntity)b.Value).ldlp_no + ((WuXXInfoEntity)b.Value).bgd_no + ((WuXXInfoEntity)b.Value).zyfp_no)) > 0)
                        {
                            ETRIMP_MessageBoxWPF.Show(null, "请选择编号插入模板进行报关单证关联！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                            return;
                        }
                    }
                    WinNoneFilingInformation w = new WinNoneFilingInformation();
                    // The owner is null when no window is active.
                    w.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
                    var vm = (WinNoneFilingInformationViewModel)w.DataContext;
                    // Entities with ldlp_no fill WuxxInfoMX. In the postal case the check above
                    // ensures that every selected entity lands here.
                    vm.WuxxInfoMX = SelectedDC.Values.Where(b => !string.IsNullOrEmpty(((WuXXInfoEntity)b).ldlp_no)).Select(b => (WuXXInfoEntity)b).ToList();
                    if (!IsPostalPaperless())
                    {
                        vm.WuxxInfoDbts = SelectedDC.Values.Where(b => string.IsNullOrEmpty(((WuXXInfoEntity)b).ldlp_no)).Select(b => (WuXXInfoEntity)b).ToList();
                    }
                    w.ShowDialog();
                    // Runs however the dialog was closed, so the list is always refreshed
                    // afterwards.
                    ClearSelection();
                    ThreadQuery();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }
        #endregion

        #region 下载模板
        /// <summary>
        /// 下载模板
        /// </summary>
        private void OpenDownloadTemplate(object obj)
        {
            WinDownloadTemplate w = new WinDownloadTemplate();
            w.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(b => b.IsActive);
            // vm is null if the window's DataContext is not a DownloadTemplateViewModelBase, and
            // it is passed on unchanged.
            var vm = w.DataContext as DownloadTemplateViewModelBase;
            SelectTemplateTable(vm, _tableName);
            w.ShowDialog();
        }
        #endregion

        #region 异步加载
        /// <summary>
        /// 异步加载
        /// </summary>
        private void run()
        {
            WaitImg = true;
            //清初列表数据
            WuxxInfoLeftSelectIndex = -1;
            ClearLeftList(WuxxInfoLeftList);
            ClearRightListAndSelection(WuxxInfoRightList);
        }

        private void RunStop()
        {
            WaitImg = false;
        }

        private void QueryStop()
        {
            WaitImg = false;
        }
        #endregion
    }
}
