/*
 * Holds summary figures for undeclared records: a total count, a US dollar amount and three
 * category counts, all as plain settable properties with no checks.
 */
namespace Entities
{
    public class UndeclareBGDQueryResultEntity
    {
        /// <summary>
        /// The class does not relate the category counts to totalCount, so any rule that they add
        /// up must be kept by the code that fills them.
        /// </summary>
        private int _totalCount;
        /// <summary>
        /// The amount is decimal, so money sums avoid binary rounding; when unset it reads as 0.
        /// </summary>
        private decimal _usdAmt;
        private int _refundTaxCount;
        private int _wuxxCount;
        private int _noTaxRebateCount;
        /// <summary>
        /// 总份数
        /// </summary>
        public int totalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; }
        }
        /// <summary>
        /// 未报关总帳册金额(美元)
        /// </summary>
        public decimal usdAmt
        {
            get { return _usdAmt; }
            set { _usdAmt = value; }
        }
        /// <summary>
        /// 未报关退税数量
        /// </summary>
        public int refundTaxCount
        {
            get { return _refundTaxCount; }
            set { _refundTaxCount = value; }
        }
        /// <summary>
        /// 未报关无需退税数量
        /// </summary>
        public int wuxxCount
        {
            get { return _wuxxCount; }
            set { _wuxxCount = value; }
        }
        /// <summary>
        /// 未报关不退税数量
        /// </summary>
        public int noTaxRebateCount
        {
            get { return _noTaxRebateCount; }
            set { _noTaxRebateCount = value; }
        }
    }
}
