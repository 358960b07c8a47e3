using System;

namespace Entities.RiskControlEntities
{
    /// <summary>
    /// 待认证发票表
    /// </summary>
    public class zzsfp : ParentClass
    {
        /// <summary>
        /// Only fp_no, fp_dm, kprq, xmht_no and kp_hzd_id have backing fields and raise change
        /// notices. The auto-properties change silently, so listeners never see edits to amounts,
        /// flags or dates.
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
            get { return _fp_no; }
            set
            {
                _fp_no = value;
                // The string passed must match the property name exactly. Renaming the property
                // without updating this literal leaves listeners waiting on the old name.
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
                _fp_dm = value;
                // This fires on every assignment, even when the new value equals the old one.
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
            get { return _kprq; }
            set
            {
                _kprq = value;
                // DateTime is a value type, so an unset kprq reads as DateTime.MinValue rather
                // than null, and assigning it still raises the notice.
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
        /// Only the string "0" is treated as user-added. Any other value, including null, empty or
        /// an unknown code, is shown as returned by the tax bureau.
        /// </summary>
        public string sjly { get; set; }

        public string sjlyText
        {
            get {
                // This is an ordinal string comparison, so " 0" or a numeric-looking "00" falls
                // into the else branch.
                if (sjly == "0")
                {
                    return "用户添加";
                }
                else {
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
                _xmht_no = value;
                // Like the other notifying setters, this raises the notice without checking
                // whether the value changed.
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
                _kp_hzd_id = value;
                // The notice name must stay in step with the property name, as with the other
                // notifying setters.
                NotifyPropertyChanged("kp_hzd_id");
            }
        }
    }
}
