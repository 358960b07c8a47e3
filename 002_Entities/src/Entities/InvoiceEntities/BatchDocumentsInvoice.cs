/*
 * Holds one batch-document invoice row as change-notifying properties, plus a nested class of
 * string constants naming its table and a subset of its columns. Quantities, amounts and rates are
 * decimals that default to 0, kpdate is the only nullable value, and the rest are strings. Each
 * setter stores the value and then calls NotifyPropertyChanged with its own name.
 */
using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 批量单据发票
    /// </summary>
    public class BatchDocumentsInvoice : ParentClass
    {
        /// <summary>
        /// 批量单据发票表的表名和列名
        /// </summary>
        public static class E_batch_documen_invoice
        {
            /// <summary>
            /// TABLE_NAME is spelled batch_documen_invoice, and queries must use that exact text;
            /// each column constant's value equals its name, so renaming a column changes the
            /// value, not just the constant.
            /// </summary>
            public const string TABLE_NAME = "batch_documen_invoice";
            public const string amt = "amt";
            public const string amt_next = "amt_next";
            public const string amt_sb = "amt_sb";
            public const string cmcode = "cmcode";
            public const string fp_flag = "fp_flag";
            public const string item_no = "item_no";
            public const string kpdate = "kpdate";
            public const string qnt = "qnt";
            public const string qnt_next = "qnt_next";
            public const string qnt_sb = "qnt_sb";
            public const string se = "se";
            public const string se_next = "se_next";
            public const string se_sb = "se_sb";
            public const string sl = "sl";
            public const string sz = "sz";
            /// <summary>
            /// The constants end at zyfp_no and omit BatchNumber, EntryBillNo, OptimistLock,
            /// cmname, cmunit, jhfpd_ID, ntfsid and every _last property, so a column list built
            /// from this class will not include them.
            /// </summary>
            public const string zyfp_no = "zyfp_no";
        }

        #region model
        private string _BatchNumber;
        private string _EntryBillNo;
        /// <summary>
        /// OptimistLock is a string like the identifiers; nothing in this class reads or changes it
        /// apart from its setter.
        /// </summary>
        private string _OptimistLock;
        /// <summary>
        /// amt, qnt and se each come in four forms, plain, _last, _next and _sb; the class does not
        /// relate the four values to each other, so any rule linking them must be kept by the
        /// caller.
        /// </summary>
        private decimal _amt;
        private decimal _amt_last;
        private decimal _amt_next;
        private decimal _amt_sb;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _fp_flag;
        private string _item_no;
        private string _jhfpd_ID;
        /// <summary>
        /// kpdate is DateTime?, so a missing date stays null; if filled by EntityConvert.ToEntity,
        /// a DBNull cell is skipped and a DateTime cell is converted to the underlying DateTime
        /// first.
        /// </summary>
        private DateTime? _kpdate;
        private string _ntfsid;
        /// <summary>
        /// Decimals cannot be null: a DBNull cell leaves them at 0, so an absent quantity and a
        /// zero quantity look the same here.
        /// </summary>
        private decimal _qnt;
        private decimal _qnt_last;
        private decimal _qnt_next;
        private decimal _qnt_sb;
        private decimal _se;
        private decimal _se_last;
        private decimal _se_next;
        private decimal _se_sb;
        /// <summary>
        /// sl is a decimal like the amounts, while sz is a string; both appear in the constant
        /// list.
        /// </summary>
        private decimal _sl;
        private string _sz;
        private string _zyfp_no;
        #endregion

        public string BatchNumber { get { return _BatchNumber; } set { _BatchNumber = value; this.NotifyPropertyChanged("BatchNumber"); } }
        public string EntryBillNo { get { return _EntryBillNo; } set { _EntryBillNo = value; this.NotifyPropertyChanged("EntryBillNo"); } }
        public string OptimistLock { get { return _OptimistLock; } set { _OptimistLock = value; this.NotifyPropertyChanged("OptimistLock"); } }
        public decimal amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public decimal amt_last { get { return _amt_last; } set { _amt_last = value; this.NotifyPropertyChanged("amt_last"); } }
        public decimal amt_next { get { return _amt_next; } set { _amt_next = value; this.NotifyPropertyChanged("amt_next"); } }
        public decimal amt_sb { get { return _amt_sb; } set { _amt_sb = value; this.NotifyPropertyChanged("amt_sb"); } }
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _cmname; } set { _cmname = value; this.NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _cmunit; } set { _cmunit = value; this.NotifyPropertyChanged("cmunit"); } }
        public string fp_flag { get { return _fp_flag; } set { _fp_flag = value; this.NotifyPropertyChanged("fp_flag"); } }
        public string item_no { get { return _item_no; } set { _item_no = value; this.NotifyPropertyChanged("item_no"); } }
        public string jhfpd_ID { get { return _jhfpd_ID; } set { _jhfpd_ID = value; this.NotifyPropertyChanged("jhfpd_ID"); } }
        public DateTime? kpdate { get { return _kpdate; } set { _kpdate = value; this.NotifyPropertyChanged("kpdate"); } }
        public string ntfsid { get { return _ntfsid; } set { _ntfsid = value; this.NotifyPropertyChanged("ntfsid"); } }
        public decimal qnt { get { return _qnt; } set { _qnt = value; this.NotifyPropertyChanged("qnt"); } }
        public decimal qnt_last { get { return _qnt_last; } set { _qnt_last = value; this.NotifyPropertyChanged("qnt_last"); } }
        public decimal qnt_next { get { return _qnt_next; } set { _qnt_next = value; this.NotifyPropertyChanged("qnt_next"); } }
        public decimal qnt_sb { get { return _qnt_sb; } set { _qnt_sb = value; this.NotifyPropertyChanged("qnt_sb"); } }
        public decimal se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        public decimal se_last { get { return _se_last; } set { _se_last = value; this.NotifyPropertyChanged("se_last"); } }
        public decimal se_next { get { return _se_next; } set { _se_next = value; this.NotifyPropertyChanged("se_next"); } }
        public decimal se_sb { get { return _se_sb; } set { _se_sb = value; this.NotifyPropertyChanged("se_sb"); } }
        public decimal sl { get { return _sl; } set { _sl = value; this.NotifyPropertyChanged("sl"); } }
        public string sz { get { return _sz; } set { _sz = value; this.NotifyPropertyChanged("sz"); } }
        public string zyfp_no { get { return _zyfp_no; } set { _zyfp_no = value; this.NotifyPropertyChanged("zyfp_no"); } }
    }
}
