/*
 * Holds one row of the invoice-awaiting-certification table together with columns a caller
 * supplies and the names used on a red-letter invoice being written. Values come in through
 * property setters. Some properties store into private backing fields and then hand their own name
 * to NotifyPropertyChanged, inherited from ParentClass. The rest are plain auto-properties that
 * store the value without that call. sjlyText is the one computed member and turns the sjly code
 * into display text on each read. No setter reads another property, so setters may run in any
 * order.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// 待认证发票表
    /// </summary>
    public class zzsfp : ParentClass
    {
        /// <summary>
        /// Backing fields for the table properties that notify on change. The other table columns,
        /// such as amounts, tax numbers and flags, are auto-properties and call nothing when set.
        /// </summary>
        private string _fp_no;
        private string _fp_dm;
        private DateTime _kprq;
        private string _xmht_no;
        private string _kp_hzd_id;

        /// <summary>
        /// 发票ID 主键
        /// </summary>         
        [Property("Key")]
        public string fpcode_ID { get; set; }

        /// <summary>
        /// 发票号码(8303_fp_no )
        /// </summary>         
        public string fp_no
        {
            // Returns the stored number unchanged, so a row never assigned reports null.
            get { return _fp_no; }
            set
            {
                // The field is written first, so by the time NotifyPropertyChanged receives
                // "fp_no" the getter already returns the new value.
                _fp_no = value;
                // The literal must match the property name exactly; renaming the property without
                // changing this string would pass a name that no longer exists.
                NotifyPropertyChanged("fp_no");
            }
        }

        /// <summary>
        /// 发票代码(8303_fp_dm )
        /// </summary>         
        public string fp_dm
        {
            get { return _fp_dm; }
            set
            {
                // Same store-then-notify order as fp_no, with the name "fp_dm".
                _fp_dm = value;
                NotifyPropertyChanged("fp_dm");
            }
        }

        /// <summary>
        /// 金额(8303_je )
        /// </summary>         
        public decimal je { get; set; }

        /// <summary>
        /// 税率(8303_sl )
        /// </summary>         
        public decimal sl { get; set; }

        /// <summary>
        /// 税额(8303_se )
        /// </summary>         
        public decimal se { get; set; }

        /// <summary>
        /// 销方税务署(8303_xfswsbh )
        /// </summary>         
        public string xfswsbh { get; set; }

        /// <summary>
        /// 购方税务署(8303_gfswsbh )
        /// </summary>         
        public string gfswsbh { get; set; }

        /// <summary>
        /// 开票日期(8303_kprq )
        /// </summary>         
        public DateTime kprq
        {
            // kprq is a non-nullable DateTime, so an unset row reads DateTime.MinValue rather than
            // null, unlike kprq_t and kp_date below.
            get { return _kprq; }
            set
            {
                _kprq = value;
                NotifyPropertyChanged("kprq");
            }
        }

        /// <summary>
        /// 已认证金额(8303_yzjs_amt )
        /// </summary>         
        public decimal yzjs_amt { get; set; }

        /// <summary>
        /// 是否认证标志(8303_nx_flag )
        /// </summary>         
        public string nx_flag { get; set; }

        /// <summary>
        /// 认证日期(8303_readin_da )
        /// </summary>         
        public DateTime readin_da { get; set; }

        /// <summary>
        /// 备注(8303_note )
        /// </summary>         
        public string note { get; set; }

        /// <summary>
        /// 缺联标志(8303_pp_flag )
        /// </summary>         
        public string pp_flag { get; set; }

        /// <summary>
        /// flag1(8303_flag1 )
        /// </summary>         
        public string flag1 { get; set; }

        /// <summary>
        /// 删除标志(8303_flag2 )
        /// </summary>         
        public bool flag2 { get; set; }


        /// <summary>
        /// sjly is an auto-property, so assigning it calls no NotifyPropertyChanged, and nothing
        /// signals that sjlyText has changed.
        /// </summary>
        public string sjly { get; set; }

        /// <summary>
        /// Read-only, with no field of its own; it is recomputed from sjly on every get.
        /// </summary>
        public string sjlyText
        {
            get {
                // Only the exact string "0" selects the user-added text. The string == comparison
                // is ordinal and case-sensitive, so null, "" and " 0" all fail it.
                if (sjly == "0")
                {
                    return "用户添加";
                }
                else {
                    // Every other value lands here. For example, sjly = "1", "2", null or "" each
                    // gives 税局回盘.
                    return "税局回盘";
                }                
            }
        }

        //综合
        #region 【系统相关列】
        /// <summary>
        /// 添加时间（8303_AddTime)
        /// </summary>
        public string AddTime { get; set; }
        /// <summary>
        /// 修改时间（8303_UpdateTime）
        /// </summary>
        public string UpdateTime { get; set; }
        #endregion

        /// <summary>
        /// 认证日期
        /// </summary>    
        public string rzrq { get; set; }

        /// <summary>
        /// 缺联标志，中文(8303_pp_flag )
        /// </summary>
        public string jhbz { get; set; }



        /// <summary>
        /// 项目合同编号(8303_xmht_no )
        /// </summary>
        public string xmht_no
        {
            get { return _xmht_no; }
            set
            {
                // As with fp_no, the value is stored before NotifyPropertyChanged gets "xmht_no".
                _xmht_no = value;
                NotifyPropertyChanged("xmht_no");
            }
        }

        /// <summary>
        /// 开票回执单号(8303_kp_hzd_id )
        /// </summary>
        public string kp_hzd_id
        {
            get { return _kp_hzd_id; }
            set
            {
                // Stores the receipt number, then passes "kp_hzd_id".
                _kp_hzd_id = value;
                NotifyPropertyChanged("kp_hzd_id");
            }
        }
    
        #region 调用方使用的列
        /// <summary>
        /// Backing fields for the caller-supplied columns. Each public property below writes its
        /// own field and then passes its exact name to NotifyPropertyChanged.
        /// </summary>
        private string _cust_org_combin_code;
        private string _fpdm;
        private string _fphm;
        private string _fpmx_fpdm;
        private string _fpmx_fphm;
        private string _fpmx_uuid;
        private string _fpzt_dm;
        private string _gf_addr_phone;
        /// <summary>
        /// These dates are nullable, so a caller can leave kp_date, kprq_t and rqe unset as null,
        /// which the non-nullable kprq and readin_da cannot express.
        /// </summary>
        private DateTime? _kp_date;
        private string _kp_no;
        private string _kp_tzd_no;
        private DateTime? _kprq_t;
        private DateTime? _rqe;
        /// <summary>
        /// No equality check comes before the call, so assigning the same value again still calls
        /// NotifyPropertyChanged.
        /// </summary>
        public string cust_org_combin_code { get { return _cust_org_combin_code; } set { _cust_org_combin_code = value; this.NotifyPropertyChanged("cust_org_combin_code"); } }
        public string fpdm { get { return _fpdm; } set { _fpdm = value; this.NotifyPropertyChanged("fpdm"); } }
        public string fphm { get { return _fphm; } set { _fphm = value; this.NotifyPropertyChanged("fphm"); } }
        public string fpmx_fpdm { get { return _fpmx_fpdm; } set { _fpmx_fpdm = value; this.NotifyPropertyChanged("fpmx_fpdm"); } }
        public string fpmx_fphm { get { return _fpmx_fphm; } set { _fpmx_fphm = value; this.NotifyPropertyChanged("fpmx_fphm"); } }
        public string fpmx_uuid { get { return _fpmx_uuid; } set { _fpmx_uuid = value; this.NotifyPropertyChanged("fpmx_uuid"); } }
        public string fpzt_dm { get { return _fpzt_dm; } set { _fpzt_dm = value; this.NotifyPropertyChanged("fpzt_dm"); } }
        public string gf_addr_phone { get { return _gf_addr_phone; } set { _gf_addr_phone = value; this.NotifyPropertyChanged("gf_addr_phone"); } }
        /// <summary>
        /// Assigning null is allowed here and still passes "kp_date" to NotifyPropertyChanged.
        /// </summary>
        public DateTime? kp_date { get { return _kp_date; } set { _kp_date = value; this.NotifyPropertyChanged("kp_date"); } }
        public string kp_no { get { return _kp_no; } set { _kp_no = value; this.NotifyPropertyChanged("kp_no"); } }
        public string kp_tzd_no { get { return _kp_tzd_no; } set { _kp_tzd_no = value; this.NotifyPropertyChanged("kp_tzd_no"); } }
        public DateTime? kprq_t { get { return _kprq_t; } set { _kprq_t = value; this.NotifyPropertyChanged("kprq_t"); } }
        public DateTime? rqe { get { return _rqe; } set { _rqe = value; this.NotifyPropertyChanged("rqe"); } }
        #endregion
    

        // the red-letter write's (012) names on the invoice being written
        private string _ID_w;
        /// <summary>
        /// This ID is separate from the key fpcode_ID, which carries [Property("Key")]; setting one
        /// leaves the other unchanged.
        /// </summary>
        public string ID { get { return _ID_w; } set { _ID_w = value; this.NotifyPropertyChanged("ID"); } }
        private string _GFMC_w;
        /// <summary>
        /// GFMC and the later gfmc are two distinct properties with separate fields _GFMC_w and
        /// _gfmc_w, because C# names are case-sensitive; writing one leaves the other untouched.
        /// </summary>
        public string GFMC { get { return _GFMC_w; } set { _GFMC_w = value; this.NotifyPropertyChanged("GFMC"); } }
        private string _fpzldm_w;
        public string fpzldm { get { return _fpzldm_w; } set { _fpzldm_w = value; this.NotifyPropertyChanged("fpzldm"); } }
        private string _cplb_w;
        public string cplb { get { return _cplb_w; } set { _cplb_w = value; this.NotifyPropertyChanged("cplb"); } }
        private string _fp_hm_w;
        /// <summary>
        /// fp_hm is a different property from fp_no and fphm, and each keeps its own value.
        /// </summary>
        public string fp_hm { get { return _fp_hm_w; } set { _fp_hm_w = value; this.NotifyPropertyChanged("fp_hm"); } }
        private string _yfp_hm_w;
        public string yfp_hm { get { return _yfp_hm_w; } set { _yfp_hm_w = value; this.NotifyPropertyChanged("yfp_hm"); } }
        private string _gfmc_w;
        public string gfmc { get { return _gfmc_w; } set { _gfmc_w = value; this.NotifyPropertyChanged("gfmc"); } }
        private string _gfsh_w;
        public string gfsh { get { return _gfsh_w; } set { _gfsh_w = value; this.NotifyPropertyChanged("gfsh"); } }
        private string _gflxdh_w;
        public string gflxdh { get { return _gflxdh_w; } set { _gflxdh_w = value; this.NotifyPropertyChanged("gflxdh"); } }
        private string _tzdbh_w;
        public string tzdbh { get { return _tzdbh_w; } set { _tzdbh_w = value; this.NotifyPropertyChanged("tzdbh"); } }
        /// <summary>
        /// DKJE is a non-nullable decimal, so an unset row reads 0 rather than null.
        /// </summary>
        private decimal _DKJE_w;
        public decimal DKJE { get { return _DKJE_w; } set { _DKJE_w = value; this.NotifyPropertyChanged("DKJE"); } }
        private DateTime _KPRQ_w;
        /// <summary>
        /// KPRQ is distinct from kprq. Setting KPRQ updates _KPRQ_w and passes "KPRQ", leaving
        /// _kprq and its "kprq" name untouched.
        /// </summary>
        public DateTime KPRQ { get { return _KPRQ_w; } set { _KPRQ_w = value; this.NotifyPropertyChanged("KPRQ"); } }
        private DateTime? _tzd_time_w;
        /// <summary>
        /// tzd_time is nullable, so setting it to null still passes "tzd_time" to
        /// NotifyPropertyChanged.
        /// </summary>
        public DateTime? tzd_time { get { return _tzd_time_w; } set { _tzd_time_w = value; this.NotifyPropertyChanged("tzd_time"); } }
    }
}
