/*
 * Holds one taxpayer risk record as a set of string and nullable date properties, each stored in a
 * private backing field. Every setter assigns the value and then calls the inherited
 * NotifyPropertyChanged, without comparing against the old value, so even an unchanged assignment
 * raises a notification. The name passed is the short field-style name rather than the property
 * name.
 */
using System;

namespace Entities.RiskControlEntities
{
    public class TaxpayerRiskRecord : ParentClass
    {
        private string ghs_idField;
        /// <summary>
        /// The only member tagged with the "Key" Property attribute; its setter notifies "ghs_id",
        /// so listeners must match that string, not "RecordId".
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            get { return ghs_idField; }
            set
            { ghs_idField = value; NotifyPropertyChanged("ghs_id"); }
        }
        /// <summary>
        /// Notifies "nsrdj_no" rather than "TaxpayerRegNo", like the other renamed properties in
        /// this class.
        /// </summary>
        private string nsrdj_noField;
        /// <summary>
        /// 纳税人识别号
        /// </summary>
        public string TaxpayerRegNo
        {
            get { return nsrdj_noField; }
            set
            { nsrdj_noField = value; NotifyPropertyChanged("nsrdj_no"); }
        }
        private string nsrmcField;
        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string TaxpayerName
        {
            get { return nsrmcField; }
            set
            { nsrmcField = value; NotifyPropertyChanged("nsrmc"); }
        }
        /// <summary>
        /// Here the property and notified names match ("acc_no"), unlike the renamed properties
        /// above.
        /// </summary>
        private string acc_noField;
        /// <summary>
        /// 账户编号 
        /// </summary>
        public string acc_no
        {
            get { return acc_noField; }
            set
            { acc_noField = value; NotifyPropertyChanged("acc_no"); }
        }
        private string nsrxydjField;
        /// <summary>
        /// 纳税人信用等级 
        /// </summary>
        public string CreditLevel
        {
            get { return nsrxydjField; }
            set
            { nsrxydjField = value; NotifyPropertyChanged("nsrxydj"); }
        }
        private string sqrField;
        /// <summary>
        /// 申请人 
        /// </summary>
        public string Applicant
        {
            get { return sqrField; }
            set
            { sqrField = value; NotifyPropertyChanged("sqr"); }
        }
        /// <summary>
        /// Nullable, so null means no application date; the same holds for op_date and tz_date.
        /// </summary>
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
        /// <summary>
        /// The adjuster and adjustment date are set separately; nothing in this class keeps tz_user
        /// and tz_date in step.
        /// </summary>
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
        /// <summary>
        /// Any string, including null, is accepted unchanged; no length or content check is made.
        /// </summary>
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
    }
}
