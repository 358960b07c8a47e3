/*
 * Carries one result row as settable properties, each backed by a private field with no checks or
 * conversion, so values read back exactly as assigned.
 */
namespace Entities
{
    public class QsbgResultEntity
    {
        private string _bgd_no;
        private string _spxh;
        private string _lj_date;
        private string _cmcode;
        private string _fd_qnt;
        private string _fd_unit;
        private decimal _usd_amt;

        /// <summary>
        /// Some public names differ from their backing fields (DeclarationNo uses _bgd_no,
        /// ModelSpec uses _spxh, Quantity uses _fd_qnt), so renaming one side does not rename the
        /// other.
        /// </summary>
        public string DeclarationNo
        {
            get { return _bgd_no; }
            set { _bgd_no = value; }
        }
        public string ModelSpec
        {
            get 
            {
                return _spxh;
            }
            set 
            {
                _spxh = value;
            }
        }
        public string lj_date
        {
            get { return _lj_date; }
            set { _lj_date = value; }
        }
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; }
        }
        /// <summary>
        /// Quantity is stored as text, so any numeric parsing or summing is up to callers.
        /// </summary>
        public string Quantity
        {
            get
            {
                return _fd_qnt;
            }
            set
            {
                _fd_qnt = value;
            }
        }
        public string fd_unit
        {
            get
            {
                return _fd_unit;
            }
            set
            {
                _fd_unit = value;
            }
        }
        /// <summary>
        /// An unset amount reads as 0, while unset string properties read as null.
        /// </summary>
        public decimal UsdAmount
        {
            get
            {
                return _usd_amt;
            }
            set
            {
                _usd_amt = value;
            }
        }
    }
}
