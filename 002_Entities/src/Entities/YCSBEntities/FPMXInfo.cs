/*
 * Holds one row of five string values, each a plain get/set over a private field, with nothing
 * computed between them.
 */
namespace Entities.YCSBEntities
{
    public class FPMXInfo
    {
        private string _invoiceCode;

        private string _invoiceNum;

        /// <summary>
        /// invoiceDate is stored as text, so no date format is checked or normalised, and callers
        /// get back whatever string was set.
        /// </summary>
        private string _invoiceDate;

        /// <summary>
        /// noTaxAmount is also a string, so no parsing, rounding or arithmetic happens here. A
        /// value such as "100.50" comes back exactly as written.
        /// </summary>
        private string _noTaxAmount;

        private string _taxNum;

        /// <summary>
        /// 发票代码
        /// </summary>
        public string invoiceCode
        {
            get
            {
                return _invoiceCode;
            }
            set
            {
                _invoiceCode = value;
            }
        }

        /// <summary>
        /// 发票号码
        /// </summary>
        public string invoiceNum
        {
            get
            {
                return _invoiceNum;
            }
            set
            {
                _invoiceNum = value;
            }
        }

        /// <summary>
        /// 发票日期
        /// </summary>
        public string invoiceDate
        {
            get
            {
                return _invoiceDate;
            }
            set
            {
                _invoiceDate = value;
            }
        }


        /// <summary>
        /// 不含税金额
        /// </summary>
        public string noTaxAmount
        {
            get
            {
                return _noTaxAmount;
            }
            set
            {
                _noTaxAmount = value;
            }
        }

        /// <summary>
        /// taxNum has no link to noTaxAmount in code, and neither is derived from the other.
        /// </summary>
        public string taxNum
        {
            get
            {
                return _taxNum;
            }
            set
            {
                _taxNum = value;
            }
        }
    }
}
