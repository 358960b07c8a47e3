/*
 * Holds one record of a period and batch string, a start and end voucher number, an invoice number
 * and code, another document number and an issue date, plus audit and flag strings, as a data
 * object derived from ParentClass. The eight properties from sb_ym through kp_date pass their own
 * name to the inherited NotifyPropertyChanged on every set, even when the value is unchanged. The
 * key, AuditResult, the three flags and the user and time fields are set silently. No setter
 * checks or converts its value.
 */
using System;

namespace Entities.PlatFormEntities
{
    public class fphtsj_info : ParentClass
    {
        private string fphtsj_IDField;
        private string sb_ymField;
        private string sb_pcField;
        private string ghfns_noField;
        private string xhfns_noField;
        private string fp_noField;
        private string fp_dmField;
        private string jks_noField;
        /// <summary>
        /// This date is nullable, so an unknown issue date is null rather than DateTime.MinValue,
        /// and callers must check HasValue before reading it.
        /// </summary>
        private System.Nullable<System.DateTime> kp_dateField;
        private string sh_jgField;
        private string sb_flagField;
        private string sh_flagField;
        private string flagField;
        private string AddUserIDField;
        private string AddTimeField;
        private string UpdateUserIDField;
        private string UpdateTimeField;

        /// <summary>
        /// Model构造函数
        /// </summary>
        public fphtsj_info()
        {

        }
        /// <summary>
        /// The key is marked only with the attribute argument "Key". The empty constructor does not
        /// fill it, so fphtsj_ID stays null until a caller assigns it.
        /// </summary>
        [Property("Key")]
        public string fphtsj_ID
        {
            get { return this.fphtsj_IDField; }
            set { this.fphtsj_IDField = value; }
        }

        /// <summary>
        /// 申报年月
        /// </summary>        
        public string sb_ym
        {
            get { return this.sb_ymField; }
            // The notification string must match the property name exactly, and the same holds for
            // each notifying setter below.
            set { this.sb_ymField = value; this.NotifyPropertyChanged("sb_ym"); }
        }

        /// <summary>
        /// 申报批次
        /// </summary>        
        public string sb_pc
        {
            get { return this.sb_pcField; }
            set { this.sb_pcField = value; this.NotifyPropertyChanged("sb_pc"); }
        }

        /// <summary>
        /// 关税缴款书/代征增值税完税凭证起始号码
        /// </summary>        
        public string ghfns_no
        {
            get { return this.ghfns_noField; }
            set { this.ghfns_noField = value; this.NotifyPropertyChanged("ghfns_no"); }
        }

        /// <summary>
        /// 关税缴款书/代征增值税完税凭证终止号码
        /// </summary>        
        public string xhfns_no
        {
            // Setting the end number neither reads nor compares the start number, and the two
            // notify independently.
            get { return this.xhfns_noField; }
            set { this.xhfns_noField = value; this.NotifyPropertyChanged("xhfns_no"); }
        }

        /// <summary>
        /// 发票号码
        /// </summary>        
        public string fp_no
        {
            get { return this.fp_noField; }
            set { this.fp_noField = value; this.NotifyPropertyChanged("fp_no"); }
        }

        /// <summary>
        /// 发票代码
        /// </summary>        
        public string fp_dm
        {
            get { return this.fp_dmField; }
            set { this.fp_dmField = value; this.NotifyPropertyChanged("fp_dm"); }
        }

        /// <summary>
        /// 进口货物报关单号码
        /// </summary>        
        public string jks_no
        {
            get { return this.jks_noField; }
            set { this.jks_noField = value; this.NotifyPropertyChanged("jks_no"); }
        }

        /// <summary>
        /// 开票日期
        /// </summary>        
        public System.Nullable<System.DateTime> kp_date
        {
            get { return this.kp_dateField; }
            set { this.kp_dateField = value; this.NotifyPropertyChanged("kp_date"); }
        }

        /// <summary>
        /// 手工录入结构字段
        /// </summary>        
        public string AuditResult
        {
            // AuditResult reads and writes sh_jgField, whose name differs from the property's.
            // Unlike the properties above, it raises no notification when set.
            get { return this.sh_jgField; }
            set { this.sh_jgField = value; }
        }

        /// <summary>
        /// 申报表结构标记
        /// </summary>        
        public string sb_flag
        {
            // sb_flag, sh_flag and flag are free-form strings with no notification, and nothing
            // here restricts their values.
            get { return this.sb_flagField; }
            set { this.sb_flagField = value; }
        }

        /// <summary>
        /// 手输表结构标记
        /// </summary>        
        public string sh_flag
        {
            get { return this.sh_flagField; }
            set { this.sh_flagField = value; }
        }

        /// <summary>
        /// 单据标记
        /// </summary>        
        public string flag
        {
            get { return this.flagField; }
            set { this.flagField = value; }
        }

        /// <summary>
        /// 增加人代码
        /// </summary>        
        public string AddUserID
        {
            get { return this.AddUserIDField; }
            set { this.AddUserIDField = value; }
        }

        /// <summary>
        /// 增加时间
        /// </summary>        
        public string AddTime
        {
            // Times are stored as strings, and this class never fills AddTime or UpdateTime
            // itself.
            get { return this.AddTimeField; }
            set { this.AddTimeField = value; }
        }

        /// <summary>
        /// 修改人代码
        /// </summary>        
        public string UpdateUserID
        {
            get { return this.UpdateUserIDField; }
            set { this.UpdateUserIDField = value; }
        }

        /// <summary>
        /// 修改时间
        /// </summary>        
        public string UpdateTime
        {
            get { return this.UpdateTimeField; }
            set { this.UpdateTimeField = value; }
        }
    }
}
