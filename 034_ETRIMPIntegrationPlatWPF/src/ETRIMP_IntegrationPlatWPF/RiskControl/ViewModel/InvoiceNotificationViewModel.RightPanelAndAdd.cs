/*
 * Part of the invoice notification view model that sets up the right-hand panel for the chosen
 * menu item and handles the panel's selection and add actions. ConfigRightPanel stores the item's
 * Tag in MenuTag, picks the grid entity and the toolbar button visibility, then queries data.
 * ConfirmSelected later branches on that same MenuTag. SelectDeclarations fills KpTadData, which
 * AddInvoiceNotification requires to be non-empty before it opens the add dialog. Each handler
 * reports validation problems in a message box and does not throw to the caller.
 */
using ETRIMP_Common;
using LogHelper = ElraDor.LogTools.LogHelper;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;
using Entities;
using Entities.WM.RiskControlEntities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        #region 布局
        /// <summary>
        /// Configuration runs only while AsEntity is still null, so after the first tagged item
        /// sets an entity, later calls skip the switch and QueryData and only update the selected
        /// menu. An item with a null Tag also skips straight to SetSelectedMenu.
        /// </summary>
        private void ConfigRightPanel(TreeViewItem treeViewItem)
        {
            if (treeViewItem.Tag != null && AsEntity == null)
            {
                MenuTag = treeViewItem.Tag.ToString();
                // SearchContent and WorkContent pair this view model's runtime type name with the
                // menu tag.
                SearchContent = new string[] { GetType().Name, MenuTag };
                WorkContent = new string[] { GetType().Name, MenuTag };
                // Each case sets only some button visibilities. Any button a case leaves out keeps
                // whatever value it had before. A tag that matches no case changes nothing here
                // but still reaches QueryData.
                switch (MenuTag)
                {
                    case "<menu tag 0>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new ckbgd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnExportVisibility = Visibility.Visible;
                        // Only this menu loads the commodity code list, read through the business
                        // logic's connection name.
                        CmcodeCollection = new ObservableCollection<CommodityCode>(_bizLogic.QueryData<CommodityCode>(_bizLogic.ConnectionName));
                        break;
                    case "<menu tag 1>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new kp_tzd();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        break;
                    case "<menu tag 2>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new kp_tzd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnRevertVisibility = Visibility.Visible;
                        break;
                    case "<menu tag 3>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new kp_hzd();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        break;
                    // This case sets nothing, so AsEntity stays null and the next tagged item will
                    // run the configuration again.
                    case "<menu tag 4>":
                        break;
                    case "<menu tag 5>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new kp_tzd();
                        BtnAddVisibility = Visibility.Visible;
                        BtnModifyVisibility = Visibility.Visible;
                        BtnDeleteVisibility = Visibility.Visible;
                        BtnImportVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        break;
                    case "<menu tag 6>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new kp_hzd();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Collapsed;
                        BtnImportVisibility = Visibility.Visible;
                        BtnRevertVisibility = Visibility.Visible;
                        break;
                    case "<menu tag 7>":
                        NotVisibleColNames = new string[0];
                        AsEntity = new kp_hzd();
                        BtnAddVisibility = Visibility.Collapsed;
                        BtnModifyVisibility = Visibility.Collapsed;
                        BtnDeleteVisibility = Visibility.Collapsed;
                        BtnSubEditVisibility = Visibility.Visible;
                        BtnExportVisibility = Visibility.Visible;
                        break;
                }
                // This runs for every tag, including unmatched ones and the empty case, with the
                // entity chosen above.
                QueryData();
            }
            GetRightPanel().SetSelectedMenu(treeViewItem);
        }
        #endregion

        /// <summary>
        /// Refreshes the selection with SelectedCustomsCollection, then rebuilds KpTadData from it.
        /// If nothing is selected, KpTadData keeps its old contents and a tip is shown.
        /// </summary>
        private void SelectDeclarations()
        {
            try
            {
                SelectedCustomsCollection();
                if (SelectedDC != null && SelectedDC.Count() != 0)
                {
                    // KpTadData is cleared before refilling, so rows from an earlier selection do
                    // not pile up.
                    KpTadData.Clear();
                    FillKpTadData();
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "<text 35256>", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(ex, "<text 68470>");
            }
        }

        /// <summary>
        /// Opens the add dialog only when KpTadData has rows and both GhsName and Gxht_no are
        /// non-empty. Each failed check shows its own warning instead.
        /// </summary>
        private void AddInvoiceNotification(object window)
        {
            try
            {
                if (KpTadData != null && KpTadData.Count > 0)
                {
                    if (string.IsNullOrEmpty(GhsName) || string.IsNullOrEmpty(Gxht_no))
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "<text 68990>", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    }
                    else
                    {
                        ModifyOrAddInvoiceNotification view = new ModifyOrAddInvoiceNotification();
                        view.Owner = window as Window;
                        // The cast expects the dialog's DataContext to be a
                        // ModifyOrAddInvoiceNotificationVM. A different type throws, and the catch
                        // below logs the exception.
                        ModifyOrAddInvoiceNotificationVM viewModel = (ModifyOrAddInvoiceNotificationVM)view.DataContext;
                        viewModel.Gxht_no = Gxht_no;
                        viewModel.BtnSaveVisibility = Visibility.Collapsed;
                        viewModel.BtnImportVisibility = Visibility.Collapsed;
                        // Gxht_no and the hidden save and import buttons are set before
                        // InitControl. InvoiceContent is read only after InitControl has run.
                        viewModel.InitControl();
                        AddedValueTaxInvoiceVM invoiceViewModel = (AddedValueTaxInvoiceVM)viewModel.InvoiceContent;
                        invoiceViewModel.Gxht_no = Gxht_no;
                        // The invoice view model gets the contract number, the declaration rows,
                        // the Add status and the selected contract before InitData and
                        // LoadCommodityCode run.
                        invoiceViewModel.DeclarationsCollection = KpTadData;
                        invoiceViewModel.CurrentStatus = CurrentStatus.Add;
                        invoiceViewModel.SelectedGxht = BottomCollectionSelectedItemGxht;
                        invoiceViewModel.InitData();
                        invoiceViewModel.LoadCommodityCode();
                        viewModel.CurrentWindow = view;
                        // ShowDialog blocks until the dialog closes. The lines after it then clear
                        // the contract list and GhsName however the dialog was closed.
                        view.ShowDialog();
                        BottomCollectionGxht.Clear();
                        GhsName = "";
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "<text 69012>", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(ex, "<text 68470>");
            }
        }

        /// <summary>
        /// A non-null item has its tzd_no added through AddYscKpData before the refresh. A null
        /// item only re-queries the list from YscKpData. In both cases the uploaded selection is
        /// cleared afterwards.
        /// </summary>
        private void SelectUploadedInvoice(kp_tzd selectedItem)
        {
            try
            {
                if (selectedItem != null)
                {
                    AddYscKpData(selectedItem.tzd_no);
                }
                // The collection is replaced with a new ObservableCollection rather than updated
                // in place.
                DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>(_bizLogic.QueryAllData<kp_tzd>(YscKpData, "<text 66932>"));
                SelectedyscDC.Clear();
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrorLog(ex, "<text 68470>");
            }
        }

        /// <summary>
        /// Acts only for menu tags 2 and 6. Any other MenuTag leaves the method without doing
        /// anything.
        /// </summary>
        private void ConfirmSelected(object parameter)
        {
            try
            {
                // Tag 2 needs both a current SelectItem and at least one entry in SelectedhzdDC
                // before it loads.
                if (MenuTag == "<menu tag 2>")
                {
                    if (SelectItem == null)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "<text 69034>", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    else if (SelectedhzdDC == null || SelectedhzdDC.Count <= 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "<text 35256>", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    else
                    {
                        // DeclarationsSelectedhzdDC is cleared before LoadSelectedData, so
                        // repeated confirms do not add duplicate rows.
                        DeclarationsSelectedhzdDC.Clear();
                        LoadSelectedData();
                    }
                }
                else if (MenuTag == "<menu tag 6>")
                {
                    // Tag 6 checks only SelectItem and does not look at SelectedhzdDC.
                    if (SelectItem == null)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "<text 69034>", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    else
                    {
                        LoadSelectedData();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
