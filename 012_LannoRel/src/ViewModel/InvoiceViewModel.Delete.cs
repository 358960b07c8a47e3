/*
 * Deletes the rows the user has selected in whichever invoice grid is active, chosen by
 * TheCurrentEntityType. Each handled branch follows the same order: it refuses an empty selection
 * with a prompt, asks the user to confirm the count, collects keys from the selected entries and
 * hands them to BizLogic for removal. It then returns the grid to its first page, reloads it and
 * clears the selection. The VAT branch can also remove entries through DeleteDzfpList and may
 * start a platform sync. The export branch builds a batch of statements and executes them together
 * instead of calling DeleteData.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 发票视图模型
    /// </summary>
    public partial class InvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// 删除发票
        /// </summary>
        private void DeleteInvoice()
        {
            // The branches are independent, and each one reads only its own grid's selection.
            switch (TheCurrentEntityType)
            {
                case TheCurrentEntityType.增值税发票:
                    // A null or empty selection shows the prompt and leaves, so nothing below runs
                    // without at least one selected entry.
                    if (VatInvoiceViewModels.SelectedDC == null || VatInvoiceViewModels.SelectedDC.Count() == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择需要删除的发票！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.Ok);
                        return;
                    }
                    // The count comes from the same selection that is deleted, so three selected
                    // rows produce a prompt stating 3 invoices.
                    int totvice = VatInvoiceViewModels.SelectedDC.Count();
                    var retvice = ETRIMP_MessageBoxWPF.Show(null, string.Format("共有{0}张发票，是否确认需要删除？", totvice), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OkCancel);
                    // The result is compared with true, so cancelling or any other non-true
                    // result, including null, stops before any data changes.
                    if (retvice != true)
                    {
                        return;
                    }
                    // Each selected entry's ntfsid becomes a key passed to DeleteData, together
                    // with the named delete operation for this grid.
                    List<string> ntfsid1 = VatInvoiceViewModels.SelectedDC.Values.Select(items => items.ntfsid).ToList();
                    BizLogic.DeleteData("ODS_TB_TYJ_FPXXBGD_DELETE", ntfsid1);
                    // The second key list joins fp_dm and fp_no as strings, so "123" and "456"
                    // give "123456". It is built before the check but used only when IsCheckE
                    // returns false.
                    List<string> dzfplist = VatInvoiceViewModels.SelectedDC.Values.Select(items => items.fp_dm + items.fp_no).ToList();
                    if (!IsCheckE(VatInvoiceViewModels))
                    {
                        BizLogic.DeleteDzfpList(dzfplist);
                    }
                    // The sync test starts on a task that marshals straight back to the UI
                    // dispatcher, so this method does not wait for it and goes on to reload the
                    // grid. The sync runs only when a window named WindowMaster is open and
                    // IsAutoSync returns true.
                    Task.Factory.StartNew(() =>
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (Application.Current.Windows.Cast<Window>().Count(w => w.Name == "WindowMaster") > 0
                                && new OptionXmlCommon().IsAutoSync())
                            {
                                new PlatformProcessing().SyncPlatformData(false);
                            }
                        }));
                    });
                    // The page is reset to one before LoadData so the reload starts at the first
                    // page, and the selection is cleared only after the reload.
                    VatInvoiceViewModels.PageIndex = 1;
                    VatInvoiceViewModels.LoadData();
                    VatInvoiceViewModels.ClearSelected();
                    break;
                case TheCurrentEntityType.消费税票:
                    if (ConsumptionTaxInvoiceViewModels.SelectedDC == null || ConsumptionTaxInvoiceViewModels.SelectedDC.Count() == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择需要删除的发票！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.Ok);
                        return;
                    }
                    int totctivce = ConsumptionTaxInvoiceViewModels.SelectedDC.Count();
                    var retctivce = ETRIMP_MessageBoxWPF.Show(null, string.Format("共有{0}张发票，是否确认需要删除？", totctivce), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OkCancel);
                    if (retctivce != true)
                    {
                        return;
                    }
                    // The flow matches the VAT branch and is keyed by ntfsid, but it has no second
                    // key list and no sync.
                    List<string> ntfsid2 = ConsumptionTaxInvoiceViewModels.SelectedDC.Values.Select(items => items.ntfsid).ToList();
                    BizLogic.DeleteData("ODS_TB_TYJ_XFSFPXXBGD_DELETE", ntfsid2);
                    ConsumptionTaxInvoiceViewModels.PageIndex = 1;
                    ConsumptionTaxInvoiceViewModels.LoadData();
                    ConsumptionTaxInvoiceViewModels.ClearSelected();
                    break;
                case TheCurrentEntityType.出口发票:
                    if (OutwardInvoiceViewModels.SelectedDC == null || OutwardInvoiceViewModels.SelectedDC.Count() == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择需要删除的发票！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.Ok);
                        return;
                    }
                    int totoutvice = OutwardInvoiceViewModels.SelectedDC.Count();
                    var retoutvice = ETRIMP_MessageBoxWPF.Show(null, string.Format("共有{0}张发票，是否确认需要删除？", totoutvice), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OkCancel);
                    if (retoutvice != true)
                    {
                        return;
                    }
                    // Two statement lists are gathered into one batch: the first keyed by zyfp_no
                    // and the second by ntfsid, both from GetDelOrUptList with the same second
                    // argument.
                    List<string> zyfplist3 = OutwardInvoiceViewModels.SelectedDC.Values.Select(items => items.zyfp_no).ToList();
                    List<string> delsql3 = new List<string>();
                    delsql3.AddRange(BizLogic.GetDelOrUptList("ODS_TB_TYJ_CKHCXX_VIEW", "etl_col_out_invoice", zyfplist3));
                    List<string> ntfsid3 = OutwardInvoiceViewModels.SelectedDC.Values.Select(items => items.ntfsid).ToList();
                    delsql3.AddRange(BizLogic.GetDelOrUptList("ODS_TB_TYJ_CKFPXX_UPDATE", "etl_col_out_invoice", ntfsid3));
                    // ExcuteSql is skipped when both calls return nothing, so an empty batch is
                    // never sent.
                    if (delsql3.Count > 0)
                    {
                        BizLogic.ExcuteSql(delsql3);
                    }
                    // This grid uses PageCurrent, QueryData and ClearCheckBox, where the VAT grid
                    // uses PageIndex, LoadData and ClearSelected.
                    OutwardInvoiceViewModels.PageCurrent = 1;
                    OutwardInvoiceViewModels.QueryData();
                    OutwardInvoiceViewModels.ClearCheckBox();
                    break;
                case TheCurrentEntityType.进口税单:
                    break;
                case TheCurrentEntityType.进货分批单:
                    if (BatchDocumentsViewModels.SelectedDC == null || BatchDocumentsViewModels.SelectedDC.Count() == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请选择需要删除的发票！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.Ok);
                        return;
                    }
                    int totwpvice = BatchDocumentsViewModels.SelectedDC.Count();
                    var retwpvice = ETRIMP_MessageBoxWPF.Show(null, string.Format("共有{0}张发票，是否确认需要删除？", totwpvice), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OkCancel);
                    if (retwpvice != true)
                    {
                        return;
                    }
                    // This branch is keyed by ntfsid like the other DeleteData branches, and it
                    // reloads through QueryData with false.
                    List<string> ntfsid4 = BatchDocumentsViewModels.SelectedDC.Values.Select(items => items.ntfsid).ToList();
                    BizLogic.DeleteData("ODS_TB_TYJ_JHFPDXX_DELETE", ntfsid4);
                    BatchDocumentsViewModels.PageCurrent = 1;
                    BatchDocumentsViewModels.QueryData(false);
                    BatchDocumentsViewModels.ClearCheckBox();
                    break;
                // Any other entity type leaves without prompting or deleting.
                default:
                    return;
            }
        }
    }
}
