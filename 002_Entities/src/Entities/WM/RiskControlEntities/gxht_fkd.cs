using System;

namespace Entities.WM.RiskControlEntities
{
    public class gxht_fkd : ParentClass
    {
        private string gxht_fkd_idField;
        /// <summary>
        /// Marks the record identifier. gxht_fkd_no is a separate value and does not carry
        /// the key attribute.
        /// </summary>
        [Property("Key")]
        public string gxht_fkd_id
        {
            get { return gxht_fkd_idField; }
            // Raises "gxht_fkd_id". Anything that listens for "ContractPaymentId" will not see
            // this change.
            set
            { gxht_fkd_idField = value; NotifyPropertyChanged("gxht_fkd_id"); }
        }
        private string gxht_fkd_noField;
        public string gxht_fkd_no
        {
            get { return gxht_fkd_noField; }
            set
            { gxht_fkd_noField = value; NotifyPropertyChanged("gxht_fkd_no"); }
        }
        private string gxht_idField;
        /// <summary>
        /// 协议id
        /// </summary>
        public string gxht_id
        {
            get { return gxht_idField; }
            set
            { gxht_idField = value; NotifyPropertyChanged("gxht_id"); }
        }
        private string gxht_noField;
        /// <summary>
        /// 协议编号 
        /// </summary>
        public string gxht_no
        {
            get { return gxht_noField; }
            set
            { gxht_noField = value; NotifyPropertyChanged("gxht_no"); }
        }
        private string ht_mcField;
        /// <summary>
        /// 合同名称 
        /// </summary>
        public string ht_mc
        {
            get { return ht_mcField; }
            set
            { ht_mcField = value; NotifyPropertyChanged("ht_mc"); }
        }
        private decimal jeField;
        /// <summary>
        /// 金额 
        /// </summary>
        public decimal je
        {
            get { return jeField; }
            // Raises "je". No sign or range check is made, so negative values are stored as given.
            set
            { jeField = value; NotifyPropertyChanged("je"); }
        }
        /// <summary>
        /// Raises "nsrdj_no", the same name TaxpayerRiskRecord uses. This is the value that links a
        /// payment order to a taxpayer record.
        /// </summary>
        private string nsrdj_noField;
        /// <summary>
        /// 纳税人识别码 
        /// </summary>
        public string nsrdj_no
        {
            get { return nsrdj_noField; }
            set
            { nsrdj_noField = value; NotifyPropertyChanged("nsrdj_no"); }
        }
        private string nsrmcField;
        /// <summary>
        /// 纳税人名称 
        /// </summary>
        public string nsrmc
        {
            get { return nsrmcField; }
            set
            { nsrmcField = value; NotifyPropertyChanged("nsrmc"); }
        }
        /// <summary>
        /// The payment method code. fkfs_mc holds its display name, and the two are set
        /// independently. Nothing here keeps them consistent.
        /// </summary>
        private string fkfsField;
        public string fkfs
        {
            get { return fkfsField; }
            set
            { fkfsField = value; NotifyPropertyChanged("fkfs"); }
        }
        private string fkfs_mcField;
        public string fkfs_mc
        {
            get { return fkfs_mcField; }
            set
            { fkfs_mcField = value; NotifyPropertyChanged("fkfs_mc"); }
        }
        private string fkdxField;
        /// <summary>
        /// 对象 
        /// </summary>
        public string fkdx
        {
            get { return fkdxField; }
            set
            { fkdxField = value; NotifyPropertyChanged("fkdx"); }
        }
        private string khhField;
        /// <summary>
        /// 开户行 
        /// </summary>
        public string khh
        {
            get { return khhField; }
            set
            { khhField = value; NotifyPropertyChanged("khh"); }
        }
        private string acc_noField;
        /// <summary>
        /// 账号 
        /// </summary>
        public string acc_no
        {
            get { return acc_noField; }
            set
            { acc_noField = value; NotifyPropertyChanged("acc_no"); }
        }
        private DateTime? yfk_dateField;
        public DateTime? yfk_date
        {
            get { return yfk_dateField; }
            set
            { yfk_dateField = value; NotifyPropertyChanged("yfk_date"); }
        }
        private string sqrField;
        /// <summary>
        /// 申请人 
        /// </summary>
        public string sqr
        {
            get { return sqrField; }
            set
            { sqrField = value; NotifyPropertyChanged("sqr"); }
        }
        private DateTime? sq_dateField;
        /// <summary>
        /// 申请日期 
        /// </summary>
        public DateTime? sq_date
        {
            get { return sq_dateField; }
            set
            { sq_dateField = value; NotifyPropertyChanged("sq_date"); }
        }
        /// <summary>
        /// First approval stage: spr, sp_date, sp_flag and spyj. These are
        /// independent setters with no ordering enforced between this stage and the fs_* stage.
        /// </summary>
        private string sprField;
        /// <summary>
        /// 审批人 
        /// </summary>
        public string spr
        {
            get { return sprField; }
            set
            { sprField = value; NotifyPropertyChanged("spr"); }
        }
        private DateTime? sp_dateField;
        /// <summary>
        /// 审批日期 
        /// </summary>
        public DateTime? sp_date
        {
            get { return sp_dateField; }
            set
            { sp_dateField = value; NotifyPropertyChanged("sp_date"); }
        }
        /// <summary>
        /// Raised as "sp_flag", a name that matches the property itself. No conversion is applied
        /// to the value.
        /// </summary>
        private string sp_flagField;
        public string sp_flag
        {
            get { return sp_flagField; }
            set
            { sp_flagField = value; NotifyPropertyChanged("sp_flag"); }
        }
        private string spyjField;
        /// <summary>
        /// 审批意见 
        /// </summary>
        public string spyj
        {
            get { return spyjField; }
            set
            { spyjField = value; NotifyPropertyChanged("spyj"); }
        }
        /// <summary>
        /// Second review stage, separate from the first approval. Its fields can be set whether or
        /// not the sp_* fields are filled.
        /// </summary>
        private string fs_sprField;
        /// <summary>
        /// 复审人 
        /// </summary>
        public string fs_spr
        {
            get { return fs_sprField; }
            set
            { fs_sprField = value; NotifyPropertyChanged("fs_spr"); }
        }
        private DateTime? fs_sp_dateField;
        /// <summary>
        /// 复审日期 
        /// </summary>
        public DateTime? fs_sp_date
        {
            get { return fs_sp_dateField; }
            set
            { fs_sp_dateField = value; NotifyPropertyChanged("fs_sp_date"); }
        }
        private string fs_sp_flagField;
        public string fs_sp_flag
        {
            get { return fs_sp_flagField; }
            set
            { fs_sp_flagField = value; NotifyPropertyChanged("fs_sp_flag"); }
        }
        private string fs_spyjField;
        /// <summary>
        /// 复审意见 
        /// </summary>
        public string fs_spyj
        {
            get { return fs_spyjField; }
            set
            { fs_spyjField = value; NotifyPropertyChanged("fs_spyj"); }
        }
        private string op_userField;
        /// <summary>
        /// 录入人 
        /// </summary>
        public string op_user
        {
            get { return op_userField; }
            set
            { op_userField = value; NotifyPropertyChanged("op_user"); }
        }
        private DateTime? op_dateField;
        /// <summary>
        /// 录入日期 
        /// </summary>
        public DateTime? op_date
        {
            get { return op_dateField; }
            set
            { op_dateField = value; NotifyPropertyChanged("op_date"); }
        }
        private string tz_userField;
        /// <summary>
        /// 调整人 
        /// </summary>
        public string tz_user
        {
            get { return tz_userField; }
            set
            { tz_userField = value; NotifyPropertyChanged("tz_user"); }
        }
        private DateTime? tz_dateField;
        /// <summary>
        /// 调整日期 
        /// </summary>
        public DateTime? tz_date
        {
            get { return tz_dateField; }
            set
            { tz_dateField = value; NotifyPropertyChanged("tz_date"); }
        }
        private string noteField;
        /// <summary>
        /// 备注 
        /// </summary>
        public string note
        {
            get { return noteField; }
            set
            { noteField = value; NotifyPropertyChanged("note"); }
        }
        private string flagField;
        /// <summary>
        /// 标记 
        /// </summary>
        public string flag
        {
            get { return flagField; }
            set
            { flagField = value; NotifyPropertyChanged("flag"); }
        }
        private string fk_flagField;
        public string fk_flag
        {
            get { return fk_flagField; }
            set
            { fk_flagField = value; NotifyPropertyChanged("fk_flag"); }
        }
        /// <summary>
        /// cjr and cj_date record creation. They are distinct from op_user and op_date (entry)
        /// and from tz_user and tz_date (adjustment).
        /// </summary>
        private string cjrField;
        public string cjr
        {
            get { return cjrField; }
            set
            { cjrField = value; NotifyPropertyChanged("cjr"); }
        }
        private DateTime? cj_dateField;
        public DateTime? cj_date
        {
            get { return cj_dateField; }
            set
            { cj_dateField = value; NotifyPropertyChanged("cj_date"); }
        }
    }
}
