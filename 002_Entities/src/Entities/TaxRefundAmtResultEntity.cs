/*
 * Carries seven decimal totals as plain get/set properties. Unlike the other entities it does not
 * derive from ParentClass, so assigning a total raises no change notification. Nothing here sums
 * the totals or checks them against each other.
 */
namespace Entities
{
    /// <summary>
    /// Tax-refund amount totals of the year-end settlement (export, refund, VAT, consumption tax, offset, exempt and settled amounts).
    /// </summary>
    public class TaxRefundAmtResultEntity
    {
        /// <summary>
        /// Every total starts at 0m, so an unfilled result cannot be told apart from a real zero
        /// amount.
        /// </summary>
        private decimal _ckAmt;
        private decimal _tsAmt;
        private decimal _zzsAmt;
        private decimal _xfsAmt;
        private decimal _zhAmt;
        private decimal _byAmt;
        private decimal _jsAmt;

        /// <summary>
        /// Each setter only stores its value. A negative or out-of-range amount is accepted
        /// unchanged.
        /// </summary>
        public decimal ckAmt
        {
            get { return _ckAmt; }
            set { _ckAmt = value; }
        }
        public decimal tsAmt
        {
            get { return _tsAmt; }
            set { _tsAmt = value; }
        }
        public decimal zzsAmt
        {
            get { return _zzsAmt; }
            set { _zzsAmt = value; }
        }
        public decimal xfsAmt
        {
            get { return _xfsAmt; }
            set { _xfsAmt = value; }
        }
        public decimal zhAmt
        {
            get { return _zhAmt; }
            set { _zhAmt = value; }
        }
        public decimal byAmt
        {
            get { return _byAmt; }
            set { _byAmt = value; }
        }
        public decimal jsAmt
        {
            get { return _jsAmt; }
            set { _jsAmt = value; }
        }
    }
}
