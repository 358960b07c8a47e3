/*
 * Holds one rate value, as a double, with a date string and a code string in plain settable
 * properties. The constructor sets both strings to empty so they never start as null, and hl_rmb
 * starts at 0.0.
 */
namespace Entity
{
    /// <summary>
    /// 汇率更新实体（新增/修改汇率时专用）。
    /// </summary>
    public class ExchangeRateInfoInsEntity
    {
        private string _hl_date;
        private string _bicode;
        /// <summary>
        /// No setter checks the value, so negative or zero rates are stored as given.
        /// </summary>
        private double _hl_rmb;


        public string hl_date
        {
            set { _hl_date = value; }
            get { return _hl_date; }
        }

        public string bicode
        {
            set { _bicode = value; }
            get { return _bicode; }
        }

        public double hl_rmb
        {
            set { _hl_rmb = value; }
            get { return _hl_rmb; }

        }


        public ExchangeRateInfoInsEntity()
        {
            _hl_date = "";
            _bicode = "";
        }

    }
}
