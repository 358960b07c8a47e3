/*
 * Holds a set of boolean flags, one per field name of a collected detail record, and reports each
 * change by calling RaisePropertyChanged, which it inherits from ObservableObject. Every flag
 * starts false, because the constructor assigns nothing. Each setter stores its value first and
 * only then calls RaisePropertyChanged with a name obtained from GetText, so anything reading the
 * property during that call sees the new value. The names are looked up by number on every
 * assignment rather than written as literals, and no state is shared between the properties beyond
 * that static lookup.
 */
using ElraDor.Helper;

namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// 记录详细采集错误信息のEntity
    /// </summary>
    public class WmLsckInfoIsErrorEntiy : ObservableObject
    {
        /// <summary>
        /// 0001 LDLP_NO
        /// </summary>
        private bool m_ldlp_no;
        /// <summary>
        /// Flags here are plain booleans with no validation: true or false is stored exactly as
        /// given, and the notification follows either way.
        /// </summary>
        public bool ldlp_no
        {
            get { return m_ldlp_no; }
            // The setter raises the notification on every assignment, including when the new value
            // equals the stored one, so setting ldlp_no to false twice in a row produces two
            // notifications.
            set
            {
                m_ldlp_no = value;
                // GetText(6622) runs on each set, and the string it returns is the name listeners
                // receive, so a binding watching ldlp_no is told of the change only if that string
                // matches the name it watches.
                RaisePropertyChanged(GetText(6622));
            }
        }
        /// <summary>
        /// 0001 sb_ym
        /// </summary>
        private bool m_sb_ym;
        public bool sb_ym
        {
            get { return m_sb_ym; }
            set
            {
                // Assignment comes before the notification; swapping these two steps would let a
                // handler that reads sb_ym during the notification see the old value.
                m_sb_ym = value;
                RaisePropertyChanged(GetText(9890));
            }
        }
        /// <summary>
        /// 0001 sb_pc
        /// </summary>
        private bool m_sb_pc;
        public bool sb_pc
        {
            get { return m_sb_pc; }
            set
            {
                m_sb_pc = value;
                RaisePropertyChanged(GetText(10024));
            }
        }
        /// <summary>
        /// 0001 sb_no
        /// </summary>
        private bool m_sb_no;
        public bool sb_no
        {
            get { return m_sb_no; }
            set
            {
                m_sb_no = value;
                RaisePropertyChanged(GetText(6964));
            }
        }
        /// <summary>
        /// 0001 cmcode
        /// </summary>
        private bool m_cmcode;
        public bool cmcode
        {
            get { return m_cmcode; }
            set
            {
                m_cmcode = value;
                RaisePropertyChanged(GetText(19970));
            }
        }
        /// <summary>
        /// 0001 cmname
        /// </summary>
        private bool m_cmname;
        public bool cmname
        {
            get { return m_cmname; }
            set
            {
                m_cmname = value;
                RaisePropertyChanged(GetText(10130));
            }
        }
        /// <summary>
        /// 0001 ht_no
        /// </summary>
        private bool m_ht_no;
        public bool ht_no
        {
            get { return m_ht_no; }
            set
            {
                m_ht_no = value;
                RaisePropertyChanged(GetText(10478));
            }
        }
        /// <summary>
        /// 0001 jwdw_name
        /// </summary>
        private bool m_jwdw_name;
        public bool jwdw_name
        {
            get { return m_jwdw_name; }
            set
            {
                m_jwdw_name = value;
                RaisePropertyChanged(GetText(37464));
            }
        }
        /// <summary>
        /// 0001 gbcode_ID
        /// </summary>
        private bool m_gbcode_ID;
        /// <summary>
        /// gbcode_ID and gbcode are independent flags with separate backing fields, so setting one
        /// neither reads nor changes the other.
        /// </summary>
        public bool gbcode_ID
        {
            get { return m_gbcode_ID; }
            set
            {
                m_gbcode_ID = value;
                RaisePropertyChanged(GetText(45562));
            }
        }
        /// <summary>
        /// 0001 gbcode
        /// </summary>
        private bool m_gbcode;
        public bool gbcode
        {
            get { return m_gbcode; }
            set
            {
                m_gbcode = value;
                RaisePropertyChanged(GetText(19620));
            }
        }
        /// <summary>
        /// 0001 gbname
        /// </summary>
        private bool m_gbname;
        public bool gbname
        {
            get { return m_gbname; }
            set
            {
                m_gbname = value;
                RaisePropertyChanged(GetText(45584));
            }
        }
        /// <summary>
        /// 0001 usd_total
        /// </summary>
        private bool m_usd_total;
        /// <summary>
        /// The amount-named flags usd_total, rmb_total, rmb_amt, usd_amt, ckjh_amt and ts_amt hold
        /// only true or false, not amounts, and none of them is derived from another in this class.
        /// </summary>
        public bool usd_total
        {
            get { return m_usd_total; }
            set
            {
                m_usd_total = value;
                RaisePropertyChanged(GetText(39124));
            }
        }
        /// <summary>
        /// 0001 rmb_total
        /// </summary>
        private bool m_rmb_total;
        public bool rmb_total
        {
            get { return m_rmb_total; }
            set
            {
                m_rmb_total = value;
                RaisePropertyChanged(GetText(37486));
            }
        }
        /// <summary>
        /// 0001 skpz_num
        /// </summary>
        private bool m_skpz_num;
        public bool skpz_num
        {
            get { return m_skpz_num; }
            set
            {
                m_skpz_num = value;
                RaisePropertyChanged(GetText(45600));
            }
        }
        /// <summary>
        /// 0001 rmb_amt
        /// </summary>
        private bool m_rmb_amt;
        public bool rmb_amt
        {
            get { return m_rmb_amt; }
            set
            {
                m_rmb_amt = value;
                RaisePropertyChanged(GetText(684));
            }
        }
        /// <summary>
        /// 0001 usd_amt
        /// </summary>
        private bool m_usd_amt;
        public bool usd_amt
        {
            get { return m_usd_amt; }
            set
            {
                m_usd_amt = value;
                RaisePropertyChanged(GetText(716));
            }
        }
        /// <summary>
        /// 0001 ckjh_amt
        /// </summary>
        private bool m_ckjh_amt;
        public bool ckjh_amt
        {
            get { return m_ckjh_amt; }
            set
            {
                m_ckjh_amt = value;
                RaisePropertyChanged(GetText(2070));
            }
        }
        /// <summary>
        /// 0001 tsl
        /// </summary>
        private bool m_tsl;
        public bool tsl
        {
            get { return m_tsl; }
            set
            {
                m_tsl = value;
                RaisePropertyChanged(GetText(10446));
            }
        }
        /// <summary>
        /// 0001 ts_amt
        /// </summary>
        private bool m_ts_amt;
        public bool ts_amt
        {
            get { return m_ts_amt; }
            set
            {
                m_ts_amt = value;
                RaisePropertyChanged(GetText(774));
            }
        }
        /// <summary>
        /// 0001 dzbq_flag
        /// </summary>
        private bool m_dzbq_flag;
        public bool dzbq_flag
        {
            get { return m_dzbq_flag; }
            set
            {
                m_dzbq_flag = value;
                RaisePropertyChanged(GetText(10456));
            }
        }
        /// <summary>
        /// 0001 ywlxcode
        /// </summary>
        private bool m_ywlxcode;
        public bool ywlxcode
        {
            get { return m_ywlxcode; }
            set
            {
                m_ywlxcode = value;
                RaisePropertyChanged(GetText(20254));
            }
        }
        /// <summary>
        /// 0001 ywlx
        /// </summary>
        private bool m_ywlx;
        /// <summary>
        /// ywlxcode and ywlx are set separately, so marking one leaves the other unchanged and a
        /// caller that wants both flagged must assign both.
        /// </summary>
        public bool ywlx
        {
            get { return m_ywlx; }
            set
            {
                m_ywlx = value;
                RaisePropertyChanged(GetText(10068));
            }
        }
        /// <summary>
        /// 0001 note
        /// </summary>
        private bool m_note;
        /// <summary>
        /// Like every member here, note is a bool, so it records only a yes or no for that field,
        /// not any note text.
        /// </summary>
        public bool note
        {
            get { return m_note; }
            set
            {
                m_note = value;
                RaisePropertyChanged(GetText(22462));
            }
        }
        /// <summary>
        /// 0001 zh_flag
        /// </summary>
        private bool m_zh_flag;
        public bool zh_flag
        {
            get { return m_zh_flag; }
            set
            {
                m_zh_flag = value;
                RaisePropertyChanged(GetText(10394));
            }
        }
        /// <summary>
        /// 0001 by_flag
        /// </summary>
        private bool m_by_flag;
        public bool by_flag
        {
            get { return m_by_flag; }
            set
            {
                m_by_flag = value;
                RaisePropertyChanged(GetText(10412));
            }
        }
        /// <summary>
        /// 0001 sb_rsv
        /// </summary>
        private bool m_sb_rsv;
        public bool sb_rsv
        {
            get { return m_sb_rsv; }
            set
            {
                m_sb_rsv = value;
                RaisePropertyChanged(GetText(10312));
            }
        }
        /// <summary>
        /// 0001 flag
        /// </summary>
        private bool m_flag;
        /// <summary>
        /// flag is its own member, distinct from sb_flag, tz_flag, sh_flag and the other names
        /// ending in _flag, and has its own backing field and lookup id.
        /// </summary>
        public bool flag
        {
            get { return m_flag; }
            set
            {
                m_flag = value;
                RaisePropertyChanged(GetText(10328));
            }
        }
        /// <summary>
        /// 0001 sb_flag
        /// </summary>
        private bool m_sb_flag;
        public bool sb_flag
        {
            get { return m_sb_flag; }
            set
            {
                m_sb_flag = value;
                RaisePropertyChanged(GetText(10340));
            }
        }
        /// <summary>
        /// 0001 tz_flag
        /// </summary>
        private bool m_tz_flag;
        public bool tz_flag
        {
            get { return m_tz_flag; }
            set
            {
                m_tz_flag = value;
                RaisePropertyChanged(GetText(10358));
            }
        }
        /// <summary>
        /// 0001 sh_flag
        /// </summary>
        private bool m_sh_flag;
        public bool sh_flag
        {
            get { return m_sh_flag; }
            set
            {
                m_sh_flag = value;
                RaisePropertyChanged(GetText(10376));
            }
        }
        /// <summary>
        /// 0001 sh_time
        /// </summary>
        private bool m_sh_time;
        /// <summary>
        /// Although named after a time, sh_time stores only a bool and notifies with whatever name
        /// the lookup returns for 45450.
        /// </summary>
        public bool sh_time
        {
            get { return m_sh_time; }
            set
            {
                m_sh_time = value;
                RaisePropertyChanged(GetText(45450));
            }
        }
        /// <summary>
        /// 0001 bsy
        /// </summary>
        private bool m_bsy;
        public bool bsy
        {
            get { return m_bsy; }
            set
            {
                m_bsy = value;
                // If GetText throws here, m_bsy has already been updated on the line above, so the
                // flag changes without any notification reaching listeners; the same ordering
                // holds in every setter.
                RaisePropertyChanged(GetText(45364));
            }
        }

        #region 构造方法
        /// <summary>
        /// The parameterless constructor sets nothing, so a new instance has every flag false, the
        /// default for bool fields, and callers then set individual flags to true to mark them.
        /// </summary>
        public WmLsckInfoIsErrorEntiy()
        {
        }
        #endregion

        /// <summary>
        /// GetText is static and keeps no cache of its own, so all instances share it and each
        /// setter call performs the lookup again; a null result passes through the cast unchanged
        /// and is handed to RaisePropertyChanged as is.
        /// </summary>
        private static string GetText(int id)
        {
            // The id is resolved to a string through
            // StringResources.HiddenStrings.Get and cast to string. Every setter
            // passes its result to RaisePropertyChanged as the changed property's name. The cast
            // throws if the lookup returns something other than a string or null.
            return (string)StringResources.HiddenStrings.Get(id);
        }
    }
}
