/*
 * Holds one risk record as plain string properties with no validation or conversion, so dates,
 * flags and the weighted index stay text for callers to parse.
 */
namespace Entities.SC.RiskControlEnttities
{
    public class risk_fxxx : ParentClass
    {

        /// <summary>
        /// 客户编码
        /// </summary>
        private string _cmcode;
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; }
        }

        /// <summary>
        /// 风险识别项目标志
        /// </summary>
        private string _isFxFlag;
        public string isFxFlag
        {
            get { return _isFxFlag; }
            set { _isFxFlag = value; }
        }

        private string _levelCode;
        /// <summary>
        /// Backed by _levelCode, so the field name and the public name gzjb differ.
        /// </summary>
        public string gzjb
        {
            get { return _levelCode; }
            set { _levelCode = value; }
        }

        /// <summary>
        /// 有效开始日期
        /// </summary>
        private string _stDate;
        /// <summary>
        /// Any text is accepted; no date format is checked.
        /// </summary>
        public string stDate
        {
            get { return _stDate; }
            set { _stDate = value; }
        }

        /// <summary>
        /// 有效结束日期
        /// </summary>
        private string _endDate;
        /// <summary>
        /// Nothing checks that this falls on or after stDate.
        /// </summary>
        public string endDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        private string _reasonCode;
        /// <summary>
        /// Backed by _reasonCode, so a search for djyy misses the field.
        /// </summary>
        public string djyy
        {
            get { return _reasonCode; }
            set { _reasonCode = value; }
        }

        /// <summary>
        /// 纳税人登记
        /// </summary>
        private string _registrationNo;
        public string nsrdjNo
        {
            get { return _registrationNo; }
            set { _registrationNo = value; }
        }
        /// <summary>
        /// These auto-properties stay null until set, like the backed ones.
        /// </summary>
        public string ieflag { get; set; }
        public string ios_cm { get; set; }
        public string rsflag { get; set; }
        public string weighted_index { get; set; }
    }
}
