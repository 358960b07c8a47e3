/*
 * Holds one export detail record as a plain property bag derived from Entities.ParentClass, with
 * each private field mirroring the upper-case column named in its trailing comment. Values go in
 * and out only through the public properties, and there are no methods, validation or shared
 * state, so properties can be read or written in any order. cksh_ID is marked as the record key
 * through the Entities.Property("Key") attribute. A few properties have only a getter, so callers
 * cannot assign those values through this class.
 */
using System;
namespace Entities.PlatFormEntities.SC
{
    /// <summary>
    /// 出口明细信息
    /// </summary>
    public class cksh2_info : Entities.ParentClass
    {    
        #region Info
        private string _cksh_ID; //CKSH_ID
        /// <summary>
        /// No other property in the class carries the "Key" attribute. The key is a string, so it
        /// stays null until assigned.
        /// </summary>
        [Entities.Property("Key")]        
        public string cksh_ID  //CKSH_ID
        {
            get { return _cksh_ID; }
            // This setter, like every other setter here, stores the value exactly as given, with
            // no trimming, null check or format check.
            set { _cksh_ID =  value;}
        }
        private string _sb_ym; //上报年月
        public string sb_ym  //上报年月
        {
            get { return _sb_ym; }
            set { _sb_ym =  value;}
        }
        private string _sb_no; //上报编号
        public string sb_no  //上报编号
        {
            get { return _sb_no; }
            set { _sb_no =  value;}
        }
        private string _bgd_no; //报关单号
        public string bgd_no  //报关单号
        {
            get { return _bgd_no; }
            set { _bgd_no =  value;}
        }
        private string _inv_no; //INV_NOVARCHAR
        public string inv_no  //INV_NOVARCHAR
        {
            get { return _inv_no; }
            set { _inv_no =  value;}
        }
        private System.DateTime _jxs_date; //JXS_DATE
        /// <summary>
        /// DateTime is a value type, so an unassigned date reads as DateTime.MinValue rather than
        /// null; callers cannot detect a missing date with a null test.
        /// </summary>
        public System.DateTime jxs_date  //JXS_DATE
        {
            get { return _jxs_date; }
            set { _jxs_date =  value;}
        }
        private string _bicode_ID; //BICODE_ID
        public string bicode_ID  //BICODE_ID
        {
            get { return _bicode_ID; }
            set { _bicode_ID =  value;}
        }
        private string _bicode; //BICODE
        public string bicode  //BICODE
        {
            get { return _bicode; }
            set { _bicode =  value;}
        }
        private string _biname; //BINAME
        public string biname  //BINAME
        {
            get { return _biname; }
            set { _biname =  value;}
        }
        private decimal _yb_amt; //YB_AMT
        /// <summary>
        /// Unassigned decimals read as 0, so an unset amount looks the same as a real zero.
        /// </summary>
        public decimal yb_amt  //YB_AMT
        {
            get { return _yb_amt; }
            set { _yb_amt =  value;}
        }
        private decimal _yb_hl; //YB_HL
        public decimal yb_hl  //YB_HL
        {
            get { return _yb_hl; }
            set { _yb_hl =  value;}
        }
        private decimal _rmb_amt; //RMB_AMT
        /// <summary>
        /// The class does not derive rmb_amt from yb_amt and yb_hl; each of the three is stored
        /// independently, so the caller must keep them consistent.
        /// </summary>
        public decimal rmb_amt  //RMB_AMT
        {
            get { return _rmb_amt; }
            set { _rmb_amt =  value;}
        }
        private string _srpz_no; //SRPZ_NO
        public string srpz_no  //SRPZ_NO
        {
            get { return _srpz_no; }
            set { _srpz_no =  value;}
        }
        private System.DateTime _sh_date; //SH_DATE
        /// <summary>
        /// sh_date has the same DateTime.MinValue default as jxs_date when it is never assigned.
        /// </summary>
        public System.DateTime sh_date  //SH_DATE
        {
            get { return _sh_date; }
            set { _sh_date = value; }
        }
        private string _jhfscode_ID; //JHFSCODE_ID
        private string _jhfscode; //JHFSCODE
        /// <summary>
        /// This property has only a getter, so callers cannot set jhfscode through it.
        /// </summary>
        public string jhfscode  //JHFSCODE
        {
            get { return _jhfscode; }
        }
        private string _jhfsname; //JHFSNAME
        public string jhfsname  //JHFSNAME
        {
            get { return _jhfsname; }
            set { _jhfsname =  value;}
        }
        private string _bkcode; //BKCODE
        private string _busicode; //BUSICODE
        public string busicode  //BUSICODE
        {
            get { return _busicode; }
            set { _busicode =  value;}
        }
        private string _sh_bicode_ID; //SH_BICODE_ID
        /// <summary>
        /// sh_bicode_ID is read-only to callers, while its neighbours sh_bicode and sh_biname have
        /// setters.
        /// </summary>
        public string sh_bicode_ID  //SH_BICODE_ID
        {
            get { return _sh_bicode_ID; }
        }
        private string _sh_bicode; //SH_BICODE
        public string sh_bicode  //SH_BICODE
        {
            get { return _sh_bicode; }
            set { _sh_bicode =  value;}
        }
        private string _sh_biname; //SH_BINAME
        public string sh_biname  //SH_BINAME
        {
            get { return _sh_biname; }
            set { _sh_biname =  value;}
        }
        private decimal _sh_yb_amt; //SH_YB_AMT
        /// <summary>
        /// The sh_ amounts are separate fields from yb_amt, yb_hl and rmb_amt, and setting one
        /// group never changes the other.
        /// </summary>
        public decimal sh_yb_amt  //SH_YB_AMT
        {
            get { return _sh_yb_amt; }
            set { _sh_yb_amt =  value;}
        }
        private decimal _sh_yb_hl; //SH_YB_HL
        public decimal sh_yb_hl  //SH_YB_HL
        {
            get { return _sh_yb_hl; }
            set { _sh_yb_hl =  value;}
        }
        private decimal _sh_rmb_amt; //SH_RMB_AMT
        public decimal sh_rmb_amt  //SH_RMB_AMT
        {
            get { return _sh_rmb_amt; }
            set { _sh_rmb_amt =  value;}
        }
        private string _fh_user; //FH_USER
        public string fh_user  //FH_USER
        {
            get { return _fh_user; }
            set { _fh_user =  value;}
        }
        private string _fh_addr; //FH_ADDR
        private string _fjksfh_yy; //FJKSFH_YY
        /// <summary>
        /// fjksfh_yy exposes only a getter.
        /// </summary>
        public string fjksfh_yy  //FJKSFH_YY
        {
            get { return _fjksfh_yy; }
        }
        private string _fjkdfh_yy; //FJKDFH_YY
        private string _note; //NOTEVARCHAR
        public string note  //NOTEVARCHAR
        {
            get { return _note; }
            set { _note =  value;}
        }
        private string _sb_flag; //SB_FLAG
        /// <summary>
        /// Flags are free-form strings, and no set of allowed values is enforced here.
        /// </summary>
        public string sb_flag  //SB_FLAG
        {
            get { return _sb_flag; }
            set { _sb_flag =  value;}
        }
        private string _sh_flag; //SH_FLAG
        public string sh_flag  //SH_FLAG
        {
            get { return _sh_flag; }
            set { _sh_flag =  value;}
        }
        private string _bsy; //BSY
        public string bsy  //BSY
        {
            get { return _bsy; }
            set { _bsy =  value;}
        }
        private string _rsv_str; //RSV_STR
        /// <summary>
        /// rsv_str has only a getter, so it cannot be assigned through this property.
        /// </summary>
        public string rsv_str  //RSV_STR
        {
            get { return _rsv_str; }
        }
        private string _flag; //FLAG
        /// <summary>
        /// flag, like sb_flag and sh_flag, accepts any string, including null.
        /// </summary>
        public string flag  //FLAG
        {
            get { return _flag; }
            set { _flag =  value;}
        }
        private string _UpdateTime; //UPDATETIME
        #endregion

    }
}
