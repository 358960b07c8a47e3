/*
 * Holds three string filters (a start date, an end date and a code), which the constructor sets to
 * empty rather than null. Two companion classes carry results: one wraps a DataTable and one pairs
 * a flag string with a message string.
 */
using System.Data;

namespace Entity
{
    /// <summary>
    /// 汇率查询实体（仅用于汇率查询）。
    /// </summary>
    public class ExchangeRateInfoSelEntity
    {
        private string _hl_date;
        private string _hl_date_end;
        private string _bicode;

        public string hl_date
        {
            set { _hl_date = value; }
            get { return _hl_date; }
        }

        public string hl_date_end
        {
            set { _hl_date_end = value; }
            get { return _hl_date_end; }
        }

        public string bicode
        {
            set { _bicode = value; }
            get { return _bicode; }

        }


        /// <summary>
        /// 构造函数
        /// </summary>
		public ExchangeRateInfoSelEntity()
        {
            _hl_date = "";
            _hl_date_end = "";
            _bicode = "";
        }

    }
    public class BicodesResultSel
    {
        /// <summary>
        /// This public field has no initializer, so it stays null until a caller assigns a table.
        /// </summary>
        public DataTable bicodes;
    }

    public class BicodesResultIns
    {
        public string success_flag;
        public string success_msg;
    }
}
