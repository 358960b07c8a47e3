/*
 * Chooses which entity class's unmatched data to load by switching on the shared
 * _theCurrentEntityType field.
 */
using Entities.InvoiceEntities;
using ElraDor.Helper;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {
        #region 全局属性定义
        private void updateListViewColumnAndSource()
        {
            // Each case passes exactly one entity class as the generic argument; for example,
            // 增值税发票 calls LoadUnMatchingEntityDatas with VatInvoice.
            switch (_theCurrentEntityType)
            {
                case TheCurrentEntityType.出口发票:LoadUnMatchingEntityDatas<OutwardInvoice>();
                    break;
                case TheCurrentEntityType.增值税发票:LoadUnMatchingEntityDatas<VatInvoice>();
                    break;
                case TheCurrentEntityType.消费税票:LoadUnMatchingEntityDatas<ConsumptionTaxInvoice>();
                    break;
                case TheCurrentEntityType.客户信息:LoadUnMatchingEntityDatas<fkdw_fp>();
                    break;
                case TheCurrentEntityType.商品信息:LoadUnMatchingEntityDatas<cmcode_fp>();
                    break;
                // Any other value of _theCurrentEntityType makes no load call, so nothing is
                // loaded.
                default:
                    break;
            }
        }
        #endregion
    }
}
