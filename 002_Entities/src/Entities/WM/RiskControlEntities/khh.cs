namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Customer account record. Like ContractRecord, each setter reports a column-style name, such
    /// as khh_mc reporting "khh_mc".
    /// </summary>
    public class khh : ParentClass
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
        public string khh_mc { get { return _CustomerName; } set { _CustomerName = value; NotifyPropertyChanged("khh_mc"); } }

        /// <summary>
        /// Kept as a string, so any leading zeros in an account number are preserved.
        /// </summary>
        private string _AccountNumber;
        /// <summary>
        /// 客户账号
        /// </summary>
        public string acc_no { get { return _AccountNumber; } set { _AccountNumber = value; NotifyPropertyChanged("acc_no"); } }
        private string _DataSource;
        /// <summary>
        /// 数据来源
        /// </summary>
        public string sjly { get { return _DataSource; } set { _DataSource = value; NotifyPropertyChanged("sjly"); } }

    
        #region 调用方使用的列
        private string _JCWZF_OBJECTID;
        private string _KHMC;
        private string _OBJECTID;
        public string JCWZF_OBJECTID { get { return _JCWZF_OBJECTID; } set { _JCWZF_OBJECTID = value; this.NotifyPropertyChanged("JCWZF_OBJECTID"); } }
        public string KHMC { get { return _KHMC; } set { _KHMC = value; this.NotifyPropertyChanged("KHMC"); } }
        public string OBJECTID { get { return _OBJECTID; } set { _OBJECTID = value; this.NotifyPropertyChanged("OBJECTID"); } }
        #endregion
    }
}
