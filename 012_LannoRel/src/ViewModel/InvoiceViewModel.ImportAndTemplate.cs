/*
 * Runs the invoice module's import and template commands, each through a modal dialog chosen by
 * the current invoice kind. For VAT and consumption tax invoices, the selected rows go to a
 * DomesticSaleViewModel shown in a WPF_DomesticSale dialog. After the dialog closes, that list is
 * queried again and its selection cleared. The template command opens WPF_DownloadTemplate, whose
 * view model is given the current entity type and the guidance template type as strings.
 */
using System.Linq;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities.PlatFormEntities;
using Entities.InvoiceEntities;
using System.Windows;
using CylaVio;
using ExchangeRateEntities;
using System.Windows.Forms;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票模块ViewModel
    /// </summary>
    public partial class InvoiceViewModel : ObservableObject
    {

        #region 方法



        #region 共同部分
        /// <summary>
        /// 导入按钮功能
        /// </summary>
        private void ImportInvoice(MahApps.Metro.Controls.MetroWindow window)
        {
            DomesticSaleViewModel domesticSaleViewModel = new DomesticSaleViewModel();
            WPF_DomesticSale domesticSale;
            switch (this.TheCurrentEntityType)
            {
                case TheCurrentEntityType.增值税发票:
                    // A null or empty selection shows a prompt and returns before any dialog is
                    // created, so nothing is re-queried or cleared.
                    if (this.VatInvoiceViewModels.SelectedDC != null && this.VatInvoiceViewModels.SelectedDC.Keys.Count != 0)
                    {
                        // The selected values are copied into a new list in the dictionary's value
                        // order and passed with the entity type.
                        domesticSaleViewModel = new DomesticSaleViewModel(this.TheCurrentEntityType, (from a in this.VatInvoiceViewModels.SelectedDC.Values
                                                                                                     select a).ToList());
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择发票！", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.信息, ETRIMP_MessageBoxButtons.确认);

                        return;
                    }
                    domesticSale = new WPF_DomesticSale();
                    domesticSale.DataContext = domesticSaleViewModel;
                    // The dialog's owner is whichever application window is active; if none is
                    // active, FirstOrDefault gives null and the dialog has no owner.
                    domesticSale.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    domesticSale.ShowDialog();
                    // ShowDialog blocks until the dialog closes, so the refresh sees its results;
                    // the selection is cleared only after the new query.
                    this.VatInvoiceViewModels.QueryData();
                    this.VatInvoiceViewModels.ClearSelectedDC();
                    break;
                case TheCurrentEntityType.消费税票:
                    if (this.ConsumptionTaxInvoiceViewModels.SelectedDC != null && this.ConsumptionTaxInvoiceViewModels.SelectedDC.Keys.Count != 0)
                    {
                        domesticSaleViewModel = new DomesticSaleViewModel(this.TheCurrentEntityType, (from a in this.ConsumptionTaxInvoiceViewModels.SelectedDC.Values
                                                                                                     select a).ToList());
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择发票！", ETRIMP_MessageBoxCaption.信息, ETRIMP_MessageBoxIcon.信息, ETRIMP_MessageBoxButtons.确认);

                        return;
                    }
                    domesticSale = new WPF_DomesticSale();
                    domesticSale.DataContext = domesticSaleViewModel;
                    domesticSale.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
                    domesticSale.ShowDialog();
                    this.ConsumptionTaxInvoiceViewModels.QueryData();
                    this.ConsumptionTaxInvoiceViewModels.ClearSelectedDC();
                    break;
                // Export invoices and import tax forms reach break without opening any dialog.
                case TheCurrentEntityType.出口发票:
                case TheCurrentEntityType.进口税单:
                    break;
                // Any other entity type also returns without action.
                default:
                    return;
            }
        }

        /// <summary>
        /// 模板生成命令
        /// </summary>
        private void DownloadTemplate()
        {
            WPF_DownloadTemplate downloadTemplate = new WPF_DownloadTemplate();
            downloadTemplate.Owner = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            ((DownloadTemplateVM)downloadTemplate.DataContext).Init(this.TheCurrentEntityType.ToString(), _guidanceHints.TemplateType.ToString());
            // Init runs before ShowDialog, so the dialog opens already set to the current entity
            // and template type.
            downloadTemplate.ShowDialog();
        }

        #endregion
        #endregion

    }
}
