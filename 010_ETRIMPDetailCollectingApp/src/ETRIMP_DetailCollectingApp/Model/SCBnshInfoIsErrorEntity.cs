/*
 * Holds two bindable sets of boolean markers, one for each field of a settlement-related
 * declaration record and one for each field of a second record type, so each field can be shown as
 * in error or not. Both classes derive from ObservableObject and follow one pattern: a private
 * bool backing field, a getter that returns it, and a setter that stores the value and then calls
 * RaisePropertyChanged with the property's name as a string. No property depends on another, and
 * no method reads or combines the markers, so they can be set in any order. A new instance starts
 * with every marker false, the default for bool.
 */
namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary> 
    /// 功能描述    ：结汇　关联申报单信息　错误信息实体类
    /// </summary>
   public class SCBnshInfoIsErrorEntity : ElraDor.Helper.ObservableObject
   {
        /// <summary>
        /// 申报单年[sb_ym]
        /// </summary>
        private bool _sb_ym;
        /// <summary>
        /// The summary above names the declaration year, but the property is a bool. It marks
        /// whether that field is in error and does not hold the year itself. The same is true of
        /// every property in both classes: each summary names the data field that its marker stands
        /// for.
        /// </summary>
        public bool sb_ym
        {
            // Returns only the stored bool and raises nothing, so reading a marker has no side
            // effects.
            get { return _sb_ym; }
            set
            {
                // The value is stored before the notification is raised, so a handler that reads
                // sb_ym back during the call sees the new value.
                _sb_ym = value;
                // The name is a string literal that the compiler does not check. If the property
                // is renamed, this literal must change with it, or the raised name will no longer
                // match the property.
                RaisePropertyChanged("sb_ym");
            }
        }

        /// <summary>
        /// 申报单流水号[sb_no]
        /// </summary>
        private bool _sb_no;
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                // The setter has no equality check. Assigning false to a marker that is already
                // false still stores it and still raises the notification.
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
        }

        /// <summary>
        /// 记账凭证NO.[inv_no]
        /// </summary>
        private bool _inv_no;
        public bool inv_no
        {
            get { return _inv_no; }
            set
            {
                _inv_no = value;
                RaisePropertyChanged("inv_no");
            }
        }

        /// <summary>
        /// 报关单号[bgd_no]
        /// </summary>
        private bool _bgd_no;
        /// <summary>
        /// A property with this name also exists in SCCysmInfoIsErrorEntity below. The two classes
        /// share no base beyond ObservableObject and no interface, so code that marks this field on
        /// both must address each type separately.
        /// </summary>
        public bool bgd_no
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
        }

        /// <summary>
        /// 结售日期[jxs_date]
        /// </summary>
        private bool _jxs_date;
        public bool jxs_date
        {
            get { return _jxs_date; }
            set
            {
                _jxs_date = value;
                RaisePropertyChanged("jxs_date");
            }
        }

        /// <summary>
        /// 企业代码[bicode_ID]
        /// </summary>
        private bool _bicode_ID;
        /// <summary>
        /// bicode_ID and bicode below carry the same summary text, but they are independent markers
        /// with separate backing fields. Setting one never changes the other.
        /// </summary>
        public bool bicode_ID
        {
            get { return _bicode_ID; }
            set
            {
                _bicode_ID = value;
                RaisePropertyChanged("bicode_ID");
            }
        }

        /// <summary>
        /// 企业代码[bicode]
        /// </summary>
        private bool _bicode;
        public bool bicode
        {
            get { return _bicode; }
            set
            {
                _bicode = value;
                RaisePropertyChanged("bicode");
            }
        }

        /// <summary>
        /// 企业名称[biname]
        /// </summary>
        private bool _biname;
        public bool biname
        {
            get { return _biname; }
            set
            {
                _biname = value;
                RaisePropertyChanged("biname");
            }
        }

        /// <summary>
        /// 原币金额[yb_amt]
        /// </summary>
        private bool _yb_amt;
        /// <summary>
        /// Each amount field in this class has its own marker, so yb_amt can be flagged without
        /// flagging rmb_amt or yb_hl.
        /// </summary>
        public bool yb_amt
        {
            get { return _yb_amt; }
            set
            {
                _yb_amt = value;
                RaisePropertyChanged("yb_amt");
            }
        }

        /// <summary>
        /// 结汇折美元金额[yb_hl]
        /// </summary>
        private bool _yb_hl;
        public bool yb_hl
        {
            get { return _yb_hl; }
            set
            {
                _yb_hl = value;
                RaisePropertyChanged("yb_hl");
            }
        }

        /// <summary>
        /// 结汇人民币金额[rmb_amt]
        /// </summary>
        private bool _rmb_amt;
        public bool rmb_amt
        {
            get { return _rmb_amt; }
            set
            {
                _rmb_amt = value;
                RaisePropertyChanged("rmb_amt");
            }
        }

        /// <summary>
        /// 收汇企业代码[sh_bicode_ID]
        /// </summary>
        private bool _sh_bicode_ID;
        /// <summary>
        /// As with bicode_ID and bicode, sh_bicode_ID and sh_bicode are separate markers despite
        /// their similar summaries, and each raises only its own name.
        /// </summary>
        public bool sh_bicode_ID
        {
            get { return _sh_bicode_ID; }
            set
            {
                _sh_bicode_ID = value;
                RaisePropertyChanged("sh_bicode_ID");
            }
        }

        /// <summary>
        /// 企业代码[sh_bicode]
        /// </summary>
        private bool _sh_bicode;
        public bool sh_bicode
        {
            get { return _sh_bicode; }
            set
            {
                _sh_bicode = value;
                RaisePropertyChanged("sh_bicode");
            }
        }

        /// <summary>
        /// 企业名称[sh_biname]
        /// </summary>
        private bool _sh_biname;
        public bool sh_biname
        {
            get { return _sh_biname; }
            set
            {
                _sh_biname = value;
                RaisePropertyChanged("sh_biname");
            }
        }

        /// <summary>
        /// 预收账申报美元金额[ysh_yb_amt]
        /// </summary>
        private bool _ysh_yb_amt;
        public bool ysh_yb_amt
        {
            get { return _ysh_yb_amt; }
            set
            {
                _ysh_yb_amt = value;
                RaisePropertyChanged("ysh_yb_amt");
            }
        }

        /// <summary>
        /// 预收账申报美元金额[wsh_yb_amt]
        /// </summary>
        private bool _wsh_yb_amt;
        /// <summary>
        /// This marker is independent of ysh_yb_amt above. Each keeps its own backing field and
        /// raises its own property name.
        /// </summary>
        public bool wsh_yb_amt
        {
            get { return _wsh_yb_amt; }
            set
            {
                _wsh_yb_amt = value;
                RaisePropertyChanged("wsh_yb_amt");
            }
        }

        /// <summary>
        /// 预收账申报金额换算率[wsh_bl]
        /// </summary>
        private bool _wsh_bl;
        public bool wsh_bl
        {
            get { return _wsh_bl; }
            set
            {
                _wsh_bl = value;
                RaisePropertyChanged("wsh_bl");
            }
        }

        /// <summary>
        /// 保稅减免货物原因代码[bnsh_yycd]
        /// </summary>
        private bool _bnsh_yycd;
        /// <summary>
        /// bnsh_yycd and bnsh_yy are flagged separately, so a caller may mark one of the pair in
        /// error while leaving the other false.
        /// </summary>
        public bool bnsh_yycd
        {
            get { return _bnsh_yycd; }
            set
            {
                _bnsh_yycd = value;
                RaisePropertyChanged("bnsh_yycd");
            }
        }

        /// <summary>
        /// 保稅减免货物原因[bnsh_yy]
        /// </summary>
        private bool _bnsh_yy;
        public bool bnsh_yy
        {
            get { return _bnsh_yy; }
            set
            {
                _bnsh_yy = value;
                RaisePropertyChanged("bnsh_yy");
            }
        }

        /// <summary>
        /// 种类[zm_type]
        /// </summary>
        private bool _zm_type;
        public bool zm_type
        {
            get { return _zm_type; }
            set
            {
                _zm_type = value;
                RaisePropertyChanged("zm_type");
            }
        }

        /// <summary>
        /// 合同签订日期[htsh_date]
        /// </summary>
        private bool _htsh_date;
        public bool htsh_date
        {
            get { return _htsh_date; }
            set
            {
                _htsh_date = value;
                RaisePropertyChanged("htsh_date");
            }
        }

        /// <summary>
        /// 合同号[ht_no]
        /// </summary>
        private bool _ht_no;
        public bool ht_no
        {
            get { return _ht_no; }
            set
            {
                _ht_no = value;
                RaisePropertyChanged("ht_no");
            }
        }


        /// <summary>
        /// [note]
        /// </summary>
        private bool _Note;
        /// <summary>
        /// The backing field is _Note with a capital letter, but the name raised below is the
        /// property name note in lower case. The string has to match the property name, not the
        /// field name.
        /// </summary>
        public bool note
        {
            get { return _Note; }
            set
            {
                _Note = value;
                RaisePropertyChanged("note");
            }
        }
        
        /// <summary>
        /// 申报单状态[sb_flag]
        /// </summary>
        private bool _sb_flag;
        /// <summary>
        /// sb_flag and sh_flag are markers for the two status fields. They are separate from flag
        /// at the end of the class, and setting them does not change flag.
        /// </summary>
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// 收汇状态[sh_flag]
        /// </summary>
        private bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// 有效标識[bsy]
        /// </summary>
        private bool _bsy;
        public bool bsy
        { 
            get { return _bsy; }
            set 
            { 
                _bsy = value; 
                RaisePropertyChanged("bsy"); 
            } 
        }

        /// <summary>
        /// 修改人[rsv_str]
        /// </summary>
        private bool _rsv_str;
        /// <summary>
        /// rsv_str exists only in this class. SCCysmInfoIsErrorEntity has no property of that name,
        /// so code that marks it works with this class only.
        /// </summary>
        public bool rsv_str
        { 
            get { return _rsv_str; }
            set 
            { 
                _rsv_str = value; 
                RaisePropertyChanged("rsv_str"); 
            } 
        }

        /// <summary>
        /// 错误标识flag
        /// </summary>
        private bool _flag;
        /// <summary>
        /// Unlike the other markers, flag is not tied to a single data field; its summary calls it
        /// the error flag. Nothing in this class sets it from the other markers, so it stays false
        /// until a caller assigns it, even when field markers are true.
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }
    }

    /// <summary>
    /// Uses the same pattern as the class above, for a second record shape. It repeats the markers
    /// that both classes share (sb_ym, sb_no, inv_no, bgd_no, note, sb_flag, sh_flag, flag and bsy)
    /// and adds its own amount, currency and reason markers. It has no rsv_str marker.
    /// </summary>
    public class SCCysmInfoIsErrorEntity : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 申报单年[sb_ym]
        /// </summary>
        private bool _sb_ym;
        public bool sb_ym
        {
            get { return _sb_ym; }
            set
            {
                _sb_ym = value;
                RaisePropertyChanged("sb_ym");
            }
        }

        /// <summary>
        /// 申报单流水号[sb_no]
        /// </summary>
        private bool _sb_no;
        public bool sb_no
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged("sb_no");
            }
        }

        /// <summary>
        /// 记账凭证NO.[inv_no]
        /// </summary>
        private bool _inv_no;
        public bool inv_no
        {
            get { return _inv_no; }
            set
            {
                _inv_no = value;
                RaisePropertyChanged("inv_no");
            }
        }

        /// <summary>
        /// 收汇美元金额[i_usd_amt]
        /// </summary>
        private bool _i_usd_amt;
        /// <summary>
        /// i_usd_amt and i_rmb_amt are flagged separately, so an error in the dollar amount can be
        /// shown without flagging the renminbi amount.
        /// </summary>
        public bool i_usd_amt
        {
            get { return _i_usd_amt; }
            set
            {
                _i_usd_amt = value;
                RaisePropertyChanged("i_usd_amt");
            }
        }

        /// <summary>
        /// 收汇人名金额[i_rmb_amt]
        /// </summary>
        private bool _i_rmb_amt;
        public bool i_rmb_amt
        {
            get { return _i_rmb_amt; }
            set
            {
                _i_rmb_amt = value;
                RaisePropertyChanged("i_rmb_amt");
            }
        }

        /// <summary>
        /// 报关单号[bgd_no]
        /// </summary>
        private bool _bgd_no;
        public bool bgd_no
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
        }

        /// <summary>
        /// 电子帐册号[dlzm_no]
        /// </summary>
        private bool _dlzm_no;
        /// <summary>
        /// dlzm_no appears only in this class. The first class has no property of that name.
        /// </summary>
        public bool dlzm_no
        {
            get { return _dlzm_no; }
            set
            {
                _dlzm_no = value;
                RaisePropertyChanged("dlzm_no");
            }
        }

        /// <summary>
        /// 付款美元金额[b_usd_amt]
        /// </summary>
        private bool _b_usd_amt;
        /// <summary>
        /// b_usd_amt and b_rmb_amt mirror the i_ pair above, with one marker for each amount, and
        /// each raises only its own name.
        /// </summary>
        public bool b_usd_amt
        {
            get { return _b_usd_amt; }
            set
            {
                _b_usd_amt = value;
                RaisePropertyChanged("b_usd_amt");
            }
        }

        /// <summary>
        /// 付款人名金额[b_rmb_amt]
        /// </summary>
        private bool _b_rmb_amt;
        public bool b_rmb_amt
        {
            get { return _b_rmb_amt; }
            set
            {
                _b_rmb_amt = value;
                RaisePropertyChanged("b_rmb_amt");
            }
        }

        /// <summary>
        /// 成交金额[cy_amt]
        /// </summary>
        private bool _cy_amt;
        public bool cy_amt
        {
            get { return _cy_amt; }
            set
            {
                _cy_amt = value;
                RaisePropertyChanged("cy_amt");
            }
        }

        /// <summary>
        /// 成交币种[cy_bl]
        /// </summary>
        private bool _cy_bl;
        /// <summary>
        /// cy_bl is the marker for the currency of the transaction amount. It is set apart from
        /// cy_amt, so either can be flagged alone.
        /// </summary>
        public bool cy_bl
        {
            get { return _cy_bl; }
            set
            {
                _cy_bl = value;
                RaisePropertyChanged("cy_bl");
            }
        }

        /// <summary>
        /// 差异原因[cy_reason]
        /// </summary>
        private bool _cy_reason;
        public bool cy_reason
        {
            get { return _cy_reason; }
            set
            {
                _cy_reason = value;
                RaisePropertyChanged("cy_reason");
            }
        }


        /// <summary>
        /// [note]
        /// </summary>
        private bool _Note;
        /// <summary>
        /// As in the first class, the backing field is _Note while the raised name is the
        /// lower-case property name note.
        /// </summary>
        public bool note
        {
            get { return _Note; }
            set
            {
                _Note = value;
                RaisePropertyChanged("note");
            }
        }
        
        /// <summary>
        /// 申报单状态[sb_flag]
        /// </summary>
        private bool _sb_flag;
        public bool sb_flag
        {
            get { return _sb_flag; }
            set
            {
                _sb_flag = value;
                RaisePropertyChanged("sb_flag");
            }
        }

        /// <summary>
        /// 收汇状态[sh_flag]
        /// </summary>
        private bool _sh_flag;
        public bool sh_flag
        {
            get { return _sh_flag; }
            set
            {
                _sh_flag = value;
                RaisePropertyChanged("sh_flag");
            }
        }

        /// <summary>
        /// 错误标识flag
        /// </summary>
        private bool _flag;
        /// <summary>
        /// Like flag in the first class, this marker is set only by whoever assigns it. No member
        /// here derives it from the field markers.
        /// </summary>
        public bool flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                RaisePropertyChanged("flag");
            }
        }
        /// <summary>
        /// 有效标主[bsy]
        /// </summary>
        private bool _bsy;
        /// <summary>
        /// This is the last marker in this class. A marker added to either class needs the same
        /// three parts: a bool field, a getter, and a setter that raises the new property's exact
        /// name.
        /// </summary>
        public bool bsy
        { 
            get { return _bsy; }
            set 
            { 
                _bsy = value; 
                RaisePropertyChanged("bsy"); 
            } 
        }
    }
}
