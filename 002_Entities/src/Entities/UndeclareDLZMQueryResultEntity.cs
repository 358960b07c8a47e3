/*
 * Holds summary figures for undeclared records: a total count, amounts in US dollars and in yuan,
 * and three category counts, all as plain settable properties.
 */
namespace Entities
{
    public class UndeclareDLZMQueryResultEntity
    {
        /// <summary>
        /// Property names carry a notDeclare prefix that the fields lack or spell as noDeclare, so
        /// search for both spellings when changing either side.
        /// </summary>
        private int _totalCount;
        private decimal _usdAmt;
        /// <summary>
        /// The yuan and dollar amounts are stored separately with no conversion here, so they agree
        /// only if whoever fills them sets both.
        /// </summary>
        private decimal _rmbAmt;
        private int _noDeclareRefundTaxCount;
        private int _noDeclareNoTaxRebateCount;
        /// <summary>
        /// Unset counts and amounts read as zero.
        /// </summary>
        private int _taxRefundCount;
        /// <summary>
        /// 总份数
        /// </summary>
        public int notDeclareTotalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; }
        }
        /// <summary>
        /// 未报关总价(美元)
        /// </summary>
        public decimal notDeclareUsdAmt
        {
            get { return _usdAmt; }
            set { _usdAmt = value; }
        }
        /// <summary>
        /// 未报关总价(人民币)
        /// </summary>
        public decimal notDeclareRmbAmt
        {
            get { return _rmbAmt; }
            set { _rmbAmt = value; }
        }
        /// <summary>
        /// 未报关退税
        /// </summary>
        public int notDeclareRefundTaxCount
        {
            get { return _noDeclareRefundTaxCount; }
            set { _noDeclareRefundTaxCount = value; }
        }
        /// <summary>
        /// 未报关无需退税
        /// </summary>
        public int notDeclareNoTaxRebateCount
        {
            get { return _noDeclareNoTaxRebateCount; }
            set { _noDeclareNoTaxRebateCount = value; }
        }
        /// <summary>
        /// 网办退税
        /// </summary>
        public int taxRefundCount
        {
            get { return _taxRefundCount; }
            set { _taxRefundCount = value; }
        }
    }
}
