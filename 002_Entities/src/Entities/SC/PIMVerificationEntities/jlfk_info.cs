/*
 * Holds one verification record as a plain entity: a key, reporting identifiers, a block of sw_
 * figures, a matching block of qy_ figures, flags, notes and audit fields. Most business
 * properties write their backing field first and then call NotifyPropertyChanged from ParentClass
 * with a string fetched from ResourceLookup.StringTable by a numeric index. Because of that order,
 * listeners see the change only after the field already holds the new value. The key, qy_data_type
 * and the four audit properties store their value without notifying.
 */
using System;
namespace Entities.SC.PIMVerificationEntities
{
    public class jlfk_info : ParentClass
    {
        /// <summary>Column of another program version the verification screens (016) read and write.</summary>
        public string qy_data_type { get; set; }
       
            #region Model
            private string _sb_ym;
            private string _sb_no;
            private string _hgdjc_no;
            /// <summary>
            /// The sw_hx_date field is nullable, so a record with no date holds null rather than
            /// DateTime.MinValue. Readers must check HasValue before using it.
            /// </summary>
            private DateTime? _sw_hx_date;
            /// <summary>
            /// The sw_ counts and amounts are non-nullable decimals, so a record that never set
            /// them reads 0 rather than null. Code therefore cannot tell an unset sw_ value from a
            /// real zero.
            /// </summary>
            private decimal _sw_jk_num;
            private decimal _sw_jk_amt;
            private decimal _sw_ck_num;
            private decimal _sw_ck_amt;
            private decimal _sw_sjfpl;
            private string _qryj;
            private DateTime? _qy_hx_date;
            /// <summary>
            /// The qy_ figures are decimal? unlike their sw_ counterparts, so they stay null until
            /// assigned. A caller comparing the two blocks must handle null first: with sw_jk_num =
            /// 5 and qy_jk_num never set, qy_jk_num reads null, not 0.
            /// </summary>
            private decimal? _qy_jk_num;
            private decimal? _qy_jk_amt;
            private decimal? _qy_ck_num;
            private decimal? _qy_ck_amt;
            private decimal? _qy_sjfpl;
            private string _note;
            private string _sb_flag;
            private string _sh_flag;
            private string _rsv_str;
            private string _flag;

            private string _jlfk_ID;
            /// <summary>
            /// The Property attribute carrying "Key" marks this column for whatever code reads that
            /// attribute. This setter raises no change notification, so binding code that watches
            /// for changes will not see a new key.
            /// </summary>
            [Property("Key")]
            public string jlfk_ID
            {
                set { _jlfk_ID = value; }
                get { return _jlfk_ID; }
            }

            /// <summary>
            /// 报送年月
            /// </summary>
            public string sb_ym
            {
                // The setter does no comparison before notifying, so the notification fires on
                // every assignment, even when the new value equals the old one.
                set { _sb_ym = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(628)); }
                get { return _sb_ym; }
            }
            /// <summary>
            /// 申报编号
            /// </summary>
            public string sb_no
            {
                set { _sb_no = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(1758)); }
                get { return _sb_no; }
            }
            /// <summary>
            /// 核查单编号
            /// </summary>
            public string hgdjc_no
            {
                set { _hgdjc_no = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(1772)); }
                get { return _hgdjc_no; }
            }
            /// <summary>
            /// 核销日期
            /// </summary>
            public DateTime? sw_hx_date
            {
                // Assigning null clears the date and still raises the notification.
                set { _sw_hx_date = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10340)); }
                get { return _sw_hx_date; }
            }
            /// <summary>
            /// 进口免摘单数量
            /// </summary>
            public decimal sw_jk_num
            {
                set { _sw_jk_num = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10364)); }
                get { return _sw_jk_num; }
            }
            /// <summary>
            /// 进口免摘单美元额
            /// </summary>
            public decimal sw_jk_amt
            {
                set { _sw_jk_amt = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10386)); }
                get { return _sw_jk_amt; }
            }
            /// <summary>
            /// 出口免摘单数量
            /// </summary>
            public decimal sw_ck_num
            {
                set { _sw_ck_num = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10408)); }
                get { return _sw_ck_num; }
            }
            /// <summary>
            /// 出口免摘单美元额
            /// </summary>
            public decimal sw_ck_amt
            {
                set { _sw_ck_amt = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10430)); }
                get { return _sw_ck_amt; }
            }
            /// <summary>
            /// 商检随机率
            /// </summary>
            public decimal sw_sjfpl
            {
                // No range check is done, so any decimal, including negatives or values above 1 or
                // 100, is stored exactly as given.
                set { _sw_sjfpl = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10452)); }
                get { return _sw_sjfpl; }
            }
            /// <summary>
            /// 核查依据
            /// </summary>
            public string qryj
            {
                set { _qryj = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10472)); }
                get { return _qryj; }
            }
            /// <summary>
            /// 查验日期
            /// </summary>
            public DateTime? qy_hx_date
            {
                set { _qy_hx_date = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10484)); }
                get { return _qy_hx_date; }
            }
            /// <summary>
            /// 查验免摘单数量
            /// </summary>
            public decimal? qy_jk_num
            {
                // Null is accepted here and is reported like any other value, which lets a screen
                // clear a checked count back to the unset state.
                set { _qy_jk_num = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10508)); }
                get { return _qy_jk_num; }
            }
            /// <summary>
            /// 查验免摘单美元额
            /// </summary>
            public decimal? qy_jk_amt
            {
                set { _qy_jk_amt = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10530)); }
                get { return _qy_jk_amt; }
            }
            /// <summary>
            /// 查验免摘单数量
            /// </summary>
            public decimal? qy_ck_num
            {
                set { _qy_ck_num = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10552)); }
                get { return _qy_ck_num; }
            }
            /// <summary>
            /// 查验免摘单美元额
            /// </summary>
            public decimal? qy_ck_amt
            {
                set { _qy_ck_amt = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10574)); }
                get { return _qy_ck_amt; }
            }
            /// <summary>
            /// 查验商检随机率
            /// </summary>
            public decimal? qy_sjfpl
            {
                set { _qy_sjfpl = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(10596)); }
                get { return _qy_sjfpl; }
            }
            /// <summary>
            /// 备注
            /// </summary>
            public string note
            {
                // Null and empty strings are both stored as given. The class does not treat them
                // differently from other text.
                set { _note = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(214)); }
                get { return _note; }
            }
            /// <summary>
            /// 申报标记
            /// </summary>
            public string sb_flag
            {
                set { _sb_flag = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(724)); }
                get { return _sb_flag; }
            }
            /// <summary>
            /// 审核标记
            /// </summary>
            public string sh_flag
            {
                set { _sh_flag = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(742)); }
                get { return _sh_flag; }
            }
            /// <summary>
            /// 冗余字段
            /// </summary>
            public string rsv_str
            {
                set { _rsv_str = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(1946)); }
                get { return _rsv_str; }
            }
            /// <summary>
            /// 有效标志
            /// </summary>
            public string flag
            {
                set { _flag = value; NotifyPropertyChanged(ResourceLookup.StringTable.Get(548)); }
                get { return _flag; }
            }
            /// <summary>
            /// The audit properties use plain fields with no notification, so setting them does not
            /// mark the record as changed for listeners.
            /// </summary>
            private string _AddUserID;
            public string AddUserID
            {
                set { _AddUserID = value; }
                get { return _AddUserID; }
            }
            /// <summary>
            /// AddTime is a string, not a DateTime, so no parsing or format check happens here.
            /// Whatever text the caller supplies is kept unchanged.
            /// </summary>
            private string _AddTime;
            public string AddTime
            {
                set { _AddTime = value; }
                get { return _AddTime; }
            }
            private string _UpdateUserID;
            public string UpdateUserID
            {
                set { _UpdateUserID = value; }
                get { return _UpdateUserID; }
            }
            /// <summary>
            /// UpdateTime is also a string, so ordering records by it compares text, not time,
            /// unless callers keep one sortable format.
            /// </summary>
            private string _UpdateTime;
            public string UpdateTime
            {
                set { _UpdateTime = value; }
                get { return _UpdateTime; }
            }
            #endregion Model

        /// <summary>
        /// Runs the ParentClass constructor and nothing else. The string fields, including
        /// qy_data_type, therefore start null, the nullable fields start null and the sw_ decimals
        /// start at 0.
        /// </summary>
        public jlfk_info() : base()
        {
        }
    }
}
