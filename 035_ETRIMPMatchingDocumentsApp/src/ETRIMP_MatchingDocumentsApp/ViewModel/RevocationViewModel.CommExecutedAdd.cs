/*
 * Handles the add command. It checks that the declaration and the invoice selected on the shared
 * form view model refer to the same declaration number and item number. It then looks up the
 * deduction records for that pair and adds a row that joins the declaration to the invoices those
 * records name. The duplicate check reads this view model's Revocation list, but the new row goes
 * into the shared form's CollectionNew.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DetailEntities.WM;
using ElraDor.Helper;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private void CommExecutedAdd(object obj)
        {
            // Both selections come from the singleton form view model. The `as` cast yields null
            // when the selected item is of another type, and the check below catches that.
            var model = ManuallyConfigureTheFormViewModel.instance.RelatedDeclarationController.SelectedItem as NewMatchingBgdModel;
            var SelectedItemBgd = ManuallyConfigureTheFormViewModel.instance.RelatedInvoiceController.SelectedItem as ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel;

            if (model == null || SelectedItemBgd == null)
            {
                System.Windows.MessageBox.Show("请选择报关单和发票！", "题醒", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            // The declaration number and the item number must both match; if either differs, the
            // add stops.
            if (model.bgd_no != SelectedItemBgd.Bgd.bgd_no || model.spxh != SelectedItemBgd.Bgd.spxh)
            {
                System.Windows.MessageBox.Show("选择的报关单和发票不一致！", "题醒", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }
            //判断是否已经在DataGrid中存在了：

            List<dbts_info> DtsData = EntitiesGlobalDao.GetPreOwnMoneyV(model.bgd_no + Formatting.CryptoHelper.DecryptResourceString(3660) + model.spxh.PadLeft(2, '0')).ToList();//同一个报关单号，相同商品项号
            // The lookup key joins bgd_no, a decrypted separator and spxh left-padded to two
            // digits, so item "3" becomes "03". With no records there is nothing to add.
            if (DtsData.Count == 0)
            {
                System.Windows.MessageBox.Show("未找到该报关单的抵扣记录！", "题醒", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            // Builds the same key for each row in RelatedDeclaration and compares it with the
            // first record's bgd_no.
            IEnumerable<NewMatchingBgdModel> BgdList = this.RelatedDeclaration.Where<NewMatchingBgdModel>(e => e.bgd_no + Formatting.CryptoHelper.DecryptResourceString(3660) + e.spxh.PadLeft(2, '0') == DtsData.First().bgd_no);

            //在DataGrid1中进行判断：
            if (this.Revocation.Count<MatchingModifyNewModel>(e => e.Bgd.bgd_no == BgdList.First().bgd_no && e.Bgd.spxh == BgdList.First().spxh) > 0)
            {
                // Reached when Revocation already holds a row with this declaration number and
                // item number.
                System.Windows.MessageBox.Show("发票已存在于DataGrid中！", "题醒", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            // Gathers the displayed invoices whose fp_dm followed by fp_no equals a record's
            // zyfp_no.
            ObservableCollection<NewMatchingFpModel> CollectionInvoiceNo = new ObservableCollection<NewMatchingFpModel>();

            //遍历其列表：
            foreach (var items in DtsData)
            {
                //选择查询来的该条数据
                NewMatchingFpModel fpmodellistTemp = this.RelatedInvoice.First<NewMatchingFpModel>(e => e.fp_dm + e.fp_no == items.zyfp_no);//在UI显示的发票列表中查询来的

                // Several records can name the same invoice, so an invoice already gathered is
                // skipped.
                if (CollectionInvoiceNo.Contains(fpmodellistTemp))
                {
                    continue;
                }
                else
                {
                    CollectionInvoiceNo.Add(fpmodellistTemp);
                }
            }
            ManuallyConfigureTheFormViewModel.instance.CollectionNew.Add(new MatchingModifyNewModel { Bgd = BgdList.First(), Fp = CollectionInvoiceNo });
        }
    }
}
