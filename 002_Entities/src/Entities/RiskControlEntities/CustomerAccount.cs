namespace Entities.RiskControlEntities
{
    /// <summary>
    /// Customer account record. Like ContractRecord, each setter reports a column-style name, such
    /// as CustomerName reporting "khh_mc".
    /// </summary>
    public class CustomerAccount : ParentClass
    {
        private string _uuid;
        /// <summary>
        /// uuid
        /// </summary>
        [Property("Key")]
        public string uuid { get { return _uuid; } set { _uuid = value; NotifyPropertyChanged("uuid"); } }

        private string _CustomerName;
        /// <summary>
        /// 客户户名
        /// </summary>
        public string CustomerName { get { return _CustomerName; } set { _CustomerName = value; NotifyPropertyChanged("khh_mc"); } }

        /// <summary>
        /// Kept as a string, so any leading zeros in an account number are preserved.
        /// </summary>
        private string _AccountNumber;
        /// <summary>
        /// 客户账号
        /// </summary>
        public string AccountNumber { get { return _AccountNumber; } set { _AccountNumber = value; NotifyPropertyChanged("acc_no"); } }
        private string _DataSource;
        /// <summary>
        /// 数据来源
        /// </summary>
        public string DataSource { get { return _DataSource; } set { _DataSource = value; NotifyPropertyChanged("sjly"); } }

    }
}
