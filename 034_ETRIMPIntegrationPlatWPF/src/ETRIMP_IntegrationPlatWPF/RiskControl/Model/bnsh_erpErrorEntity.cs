/*
 * Holds one boolean flag for each field name of the bnsh_erp_error set, exposed as notifying
 * properties so a bound view can react when a flag changes. The constructor first loads a
 * field-authority list for "bnsh_erp_error" from FielAuthorityHelper, then assigns every flag:
 * most get a fixed true or false, while zm_type and lcid are read from that list through
 * IsuseCollectionAuthority. The load must come before those two lookups; run earlier, they would
 * search the initial empty list and return false. Within this class only the field initializer and
 * the constructor write the list.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// Stores no record data, only flags keyed by field name. Every setter passes the property's
    /// own name as a string to the inherited RaisePropertyChanged, so renaming a property means
    /// changing that string as well, or the call names a property that no longer exists.
    /// </summary>
    public class bnsh_erpErrorEntity : ElraDor.Helper.ObservableObject
    {

        /// <summary>
        /// 字段权限设置（FielAuthorityHelper 读出）
        /// </summary>
        System.Collections.Generic.List<ETRIMP_BusinessLogic.Helper.FiledAuthorityEntity> WZ_AllBuildWayCollection = new System.Collections.Generic.List<ETRIMP_BusinessLogic.Helper.FiledAuthorityEntity>();

        /// <summary>
        /// 字段是否在权限设置中启用（未列出的字段不启用）
        /// </summary>
        bool IsuseCollectionAuthority(string fieldName)
        {
            // Exists returns true as soon as one entry matches both conditions, so duplicates are
            // harmless: with entries {lcid, IsUse=false} and {lcid, IsUse=true} the result is
            // true. A field with no entry gives false. The name match uses string ==, which is
            // ordinal and case-sensitive, so "LCID" would not match "lcid". The list must be
            // non-null here, or calling Exists throws a NullReferenceException.
            return WZ_AllBuildWayCollection.Exists(a => a.FieldName == fieldName && a.IsUse);
        }

        /// <summary>
        /// Every flag follows this pattern: a private backing bool and a public property whose
        /// setter stores the value and then calls RaisePropertyChanged. There is no check for an
        /// unchanged value, so assigning the same value again still triggers the call.
        /// </summary>
        bool _sb_id;
        public bool sb_id
        {
            get { return _sb_id; }
            set { _sb_id = value; RaisePropertyChanged("sb_id"); }
        }
        bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set { _sb_ym = value; RaisePropertyChanged("sb_ym"); }
        }
        bool _sb_pc;
        public bool sb_pc
        {
            get { return _sb_pc; }
            set { _sb_pc = value; RaisePropertyChanged("sb_pc"); }
        }
        bool _sb_no;
        public bool sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; RaisePropertyChanged("sb_no"); }
        }
        bool _ht_num;
        public bool ht_num
        {
            get { return _ht_num; }
            set { _ht_num = value; RaisePropertyChanged("ht_num"); }
        }
        bool _bgd_no;
        public bool bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; RaisePropertyChanged("bgd_no"); }
        }
        bool _inv_no;
        public bool inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; RaisePropertyChanged("inv_no"); }
        }

        bool _jxs_date;
        public bool jxs_date
        {
            get { return _jxs_date; }
            set { _jxs_date = value; RaisePropertyChanged("jxs_date"); }
        }
        bool _bicode;
        public bool bicode
        {
            get { return _bicode; }
            set { _bicode = value; RaisePropertyChanged("bicode"); }
        }
        bool _yb_amt;
        public bool yb_amt
        {
            get { return _yb_amt; }
            set { _yb_amt = value; RaisePropertyChanged("yb_amt"); }
        }
        bool _yb_hl;
        public bool yb_hl
        {
            get { return _yb_hl; }
            set { _yb_hl = value; RaisePropertyChanged("yb_hl"); }
        }
        bool _rmb_amt;
        public bool rmb_amt
        {
            get { return _rmb_amt; }
            set { _rmb_amt = value; RaisePropertyChanged("rmb_amt"); }
        }

        bool _sh_bicode;
        public bool sh_bicode
        {
            get { return _sh_bicode; }
            set { _sh_bicode = value; RaisePropertyChanged("sh_bicode"); }
        }
        bool _ysh_yb_amt;
        public bool ysh_yb_amt
        {
            get { return _ysh_yb_amt; }
            set { _ysh_yb_amt = value; RaisePropertyChanged("ysh_yb_amt"); }
        }
        bool _wsh_yb_amt;
        public bool wsh_yb_amt
        {
            get { return _wsh_yb_amt; }
            set { _wsh_yb_amt = value; RaisePropertyChanged("wsh_yb_amt"); }
        }
        bool _wsh_bl;
        public bool wsh_bl
        {
            get { return _wsh_bl; }
            set { _wsh_bl = value; RaisePropertyChanged("wsh_bl"); }
        }

        bool _bnsh_yycd;
        public bool bnsh_yycd
        {
            get { return _bnsh_yycd; }
            set { _bnsh_yycd = value; RaisePropertyChanged("bnsh_yycd"); }
        }
        bool _bnsh_yy;
        public bool bnsh_yy
        {
            get { return _bnsh_yy; }
            set { _bnsh_yy = value; RaisePropertyChanged("bnsh_yy"); }
        }

        bool _zm_type;
        public bool zm_type
        {
            get { return _zm_type; }
            set { _zm_type = value; RaisePropertyChanged("zm_type"); }
        }
        bool _htsh_date;
        public bool htsh_date
        {
            get { return _htsh_date; }
            set { _htsh_date = value; RaisePropertyChanged("htsh_date"); }
        }
        bool _ht_no;
        public bool ht_no
        {
            get { return _ht_no; }
            set { _ht_no = value; RaisePropertyChanged("ht_no"); }
        }
        bool _note;
        public bool note
        {
            get { return _note; }
            set { _note = value; RaisePropertyChanged("note"); }
        }

        bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; RaisePropertyChanged("sb_flag"); }
        }
        bool _rd_flag;
        public bool rd_flag
        {
            get { return _rd_flag; }
            set { _rd_flag = value; RaisePropertyChanged("rd_flag"); }
        }
        bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; RaisePropertyChanged("sh_flag"); }
        }
        bool _op_user;
        public bool op_user
        {
            get { return _op_user; }
            set { _op_user = value; RaisePropertyChanged("op_user"); }
        }
        bool _op_date;
        public bool op_date
        {
            get { return _op_date; }
            set { _op_date = value; RaisePropertyChanged("op_date"); }
        }
        bool _tz_user;
        public bool tz_user
        {
            get { return _tz_user; }
            set { _tz_user = value; RaisePropertyChanged("tz_user"); }
        }
        bool _tz_date;
        public bool tz_date
        {
            get { return _tz_date; }
            set { _tz_date = value; RaisePropertyChanged("tz_date"); }
        }
        bool _rsv_str;
        public bool rsv_str
        {
            get { return _rsv_str; }
            set { _rsv_str = value; RaisePropertyChanged("rsv_str"); }
        }
        bool _flag;
        public bool flag
        {
            get { return _flag; }
            set { _flag = value; RaisePropertyChanged("flag"); }
        }
        bool _sb_rsv;
        public bool sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; RaisePropertyChanged("sb_rsv"); }
        }
        bool _ycj_no;
        public bool ycj_no
        {
            get { return _ycj_no; }
            set { _ycj_no = value; RaisePropertyChanged("ycj_no"); }
        }
        bool _lcid;
        public bool lcid
        {
            get { return _lcid; }
            set { _lcid = value; RaisePropertyChanged("lcid"); }
        }
        bool _cjr;
        public bool cjr
        {
            get { return _cjr; }
            set { _cjr = value; RaisePropertyChanged("cjr"); }
        }
        bool _cj_date;
        public bool cj_date
        {
            get { return _cj_date; }
            set { _cj_date = value; RaisePropertyChanged("cj_date"); }
        }
        bool _spr;
        public bool spr
        {
            get { return _spr; }
            set { _spr = value; RaisePropertyChanged("spr"); }
        }
        bool _sp_date;
        public bool sp_date
        {
            get { return _sp_date; }
            set { _sp_date = value; RaisePropertyChanged("sp_date"); }
        }
        bool _sp_flag;
        public bool sp_flag
        {
            get { return _sp_flag; }
            set { _sp_flag = value; RaisePropertyChanged("sp_flag"); }
        }
        bool _spyj;
        public bool spyj
        {
            get { return _spyj; }
            set { _spyj = value; RaisePropertyChanged("spyj"); }
        }
        bool _ht_id;
        public bool ht_id
        {
            get { return _ht_id; }
            set { _ht_id = value; RaisePropertyChanged("ht_id"); }
        }
        bool _sqr;
        public bool sqr
        {
            get { return _sqr; }
            set { _sqr = value; RaisePropertyChanged("sqr"); }
        }
        bool _sq_date;
        public bool sq_date
        {
            get { return _sq_date; }
            set { _sq_date = value; RaisePropertyChanged("sq_date"); }
        }

        public bnsh_erpErrorEntity()
        {
            // The list created by the field initializer is emptied and then replaced by the list
            // returned for the key "bnsh_erp_error". That returned list is the one
            // IsuseCollectionAuthority searches, so this assignment must stay ahead of the zm_type
            // and lcid lines below.
            WZ_AllBuildWayCollection.Clear();
            WZ_AllBuildWayCollection = ETRIMP_BusinessLogic.Helper.FielAuthorityHelper.GetFiledAuthorityEntity("bnsh_erp_error");

            // The flags from sb_id through rmb_amt are fixed to true whatever the authority list
            // holds. Each assignment goes through its setter, so each one also calls
            // RaisePropertyChanged during construction.
            sb_id = true;
            sb_ym = true;
            sb_pc = true;
            sb_no = true;
            ht_num = true;
            bgd_no = true;
            inv_no = true;

            jxs_date = true;
            bicode = true;
            yb_amt = true;
            yb_hl = true;
            rmb_amt = true;

            // These four flags start false. Nothing else in this class sets them, so they stay
            // false unless a caller changes them.
            sh_bicode = false;
            ysh_yb_amt = false;
            wsh_yb_amt = false;
            wsh_bl = false;

            // bnsh_yycd and bnsh_yy are fixed to true, like the first group.
            bnsh_yycd = true;
            bnsh_yy = true;
            // zm_type is the first flag that depends on the loaded list. It is true only if some
            // entry has FieldName "zm_type" with IsUse set, and false when the field is unlisted.
            zm_type = IsuseCollectionAuthority("zm_type");
            // htsh_date is fixed true, while its neighbours ht_no and note start false.
            htsh_date = true;
            ht_no = false;
            note = false;

            // The run from sb_flag to spyj starts false, except ycj_no and lcid, which are set
            // differently below.
            sb_flag = false;
            rd_flag = false;
            sh_flag = false;
            op_user = false;
            op_date = false;
            tz_user = false;
            tz_date = false;
            rsv_str = false;
            flag = false;
            sb_rsv = false;
            // ycj_no is fixed to true, unlike the false flags around it.
            ycj_no = true;
            // lcid follows the authority list in the same way as zm_type. For example, a list
            // holding only {zm_type, IsUse=true} makes zm_type true and lcid false.
            lcid = IsuseCollectionAuthority("lcid");
            cjr = false;
            cj_date = false;
            spr = false;
            sp_date = false;
            sp_flag = false;
            spyj = false;

            // The last three flags also start false. All 43 flags are assigned here, so after
            // construction 16 are fixed true, zm_type and lcid depend on the list, and the rest
            // are false: 16 to 18 true in total.
            ht_id = false;
            sqr = false;
            sq_date = false;
        }
    }
}
