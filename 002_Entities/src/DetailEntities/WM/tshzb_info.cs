/*
 * Holds one tshzb_info row as a flat bag of string properties, each backed by a private field
 * whose setter stores the value and then calls the inherited NotifyPropertyChanged with the
 * property's name as a literal. No property computes or checks anything: amounts, counts and
 * totals are all kept as text, so any sum or comparison has to parse them first and decide what
 * null or empty means. tshzb_ID is the tagged key, and sb_pc and flag are declared last, in their
 * own region, but behave exactly like the rest.
 */
using System;
using Entities;

namespace DetailEntities.WM
{
    /// <summary>
    /// tshzb_info 表的行
    /// </summary>
    public class tshzb_info : ParentClass, Selected
    {
        #region model
        /// <summary>
        /// amt, amt_fw and amt_hw form one of several base/_fw/_hw triples (bnzz, byzz, zzs_se and
        /// zzs_ts follow the same shape); nothing here enforces that the _fw and _hw parts add up
        /// to the base value.
        /// </summary>
        private string _amt;
        private string _amt_fw;
        private string _amt_hw;
        /// <summary>
        /// Many names come in _num/_rec pairs, such as bbgd, bdlzm, bhxd, dlck, dljk, dz1, dz2,
        /// hjcp, jljg, lljg, lljghx, tgbs and znx; each half is an independent string, so a pair
        /// can be half-filled.
        /// </summary>
        private string _bbgd_num;
        private string _bbgd_rec;
        private string _bdlzm_num;
        private string _bdlzm_rec;
        private string _bgd_num;
        private string _bhxd_num;
        private string _bhxd_rec;
        /// <summary>
        /// The bn and by prefixes recur across amounts (bnss/byss, bnxf/byxf, bnzz/byzz); like
        /// every other field they are independent strings with no link between them.
        /// </summary>
        private string _bnss_amt;
        private string _bnxf_amt;
        private string _bnzz_amt;
        private string _bnzz_fw;
        private string _bnzz_hw;
        private string _byss_amt;
        private string _byxf_amt;
        private string _byzz_amt;
        private string _byzz_fw;
        private string _byzz_hw;
        private string _ck_amt;
        private string _ckjl_num;
        private string _cksqb_num;
        private string _dlck_num;
        private string _dlck_rec;
        private string _dljk_num;
        private string _dljk_rec;
        private string _dlzm_num;
        private string _dz1_num;
        private string _dz1_rec;
        private string _dz2_num;
        private string _dz2_rec;
        private string _fpd_num;
        private string _hjcp_num;
        private string _hjcp_rec;
        private string _hxd_num;
        private string _inv_num;
        private string _jhjl_num;
        private string _jhsqb_num;
        private string _jljg_num;
        private string _jljg_rec;
        private string _lljg_num;
        private string _lljg_rec;
        private string _lljghx_num;
        private string _lljghx_rec;
        /// <summary>
        /// Fields are declared sorted by name rather than grouped by meaning, which is why note
        /// sits among the counts.
        /// </summary>
        private string _note;
        private string _qtck_num;
        private string _sb_ym;
        private string _se;
        private string _sh_amt;
        private string _tgbs_num;
        private string _tgbs_rec;
        private string _ts_amt;
        /// <summary>
        /// Backing field for the key property tshzb_ID; like every other field it is null until
        /// set.
        /// </summary>
        private string _tshzb_ID;
        private string _xfjk_num;
        private string _xfs_se;
        private string _xfs_ts_amt;
        private string _ydk_amt;
        private string _yq_num;
        private string _znx_num;
        private string _znx_rec;
        private string _zyfp_num;
        private string _zysp_num;
        private string _zzjk_num;
        private string _zzs_se;
        private string _zzs_se_fw;
        private string _zzs_se_hw;
        private string _zzs_ts_amt;
        private string _zzs_ts_fw;
        private string _zzs_ts_hw;
        #endregion

        /// <summary>
        /// Worked example for all these setters: if EntityConvert.ToEntity fills this row from a
        /// column holding decimal 1250.50, Convert.ChangeType turns it into the string "1250.50"
        /// under the current culture, and a culture with a comma separator gives "1250,50" instead;
        /// a DBNull cell leaves the property null.
        /// </summary>
        public string amt { get { return _amt; } set { _amt = value; this.NotifyPropertyChanged("amt"); } }
        public string amt_fw { get { return _amt_fw; } set { _amt_fw = value; this.NotifyPropertyChanged("amt_fw"); } }
        public string amt_hw { get { return _amt_hw; } set { _amt_hw = value; this.NotifyPropertyChanged("amt_hw"); } }
        /// <summary>
        /// The _num properties carry their values as text; an empty string and null are both
        /// possible and are different values to any caller that compares them.
        /// </summary>
        public string bbgd_num { get { return _bbgd_num; } set { _bbgd_num = value; this.NotifyPropertyChanged("bbgd_num"); } }
        public string bbgd_rec { get { return _bbgd_rec; } set { _bbgd_rec = value; this.NotifyPropertyChanged("bbgd_rec"); } }
        public string bdlzm_num { get { return _bdlzm_num; } set { _bdlzm_num = value; this.NotifyPropertyChanged("bdlzm_num"); } }
        public string bdlzm_rec { get { return _bdlzm_rec; } set { _bdlzm_rec = value; this.NotifyPropertyChanged("bdlzm_rec"); } }
        /// <summary>
        /// bgd_num, fpd_num, hxd_num, inv_num and several others have no matching _rec property,
        /// unlike the paired names.
        /// </summary>
        public string bgd_num { get { return _bgd_num; } set { _bgd_num = value; this.NotifyPropertyChanged("bgd_num"); } }
        public string bhxd_num { get { return _bhxd_num; } set { _bhxd_num = value; this.NotifyPropertyChanged("bhxd_num"); } }
        public string bhxd_rec { get { return _bhxd_rec; } set { _bhxd_rec = value; this.NotifyPropertyChanged("bhxd_rec"); } }
        public string bnss_amt { get { return _bnss_amt; } set { _bnss_amt = value; this.NotifyPropertyChanged("bnss_amt"); } }
        public string bnxf_amt { get { return _bnxf_amt; } set { _bnxf_amt = value; this.NotifyPropertyChanged("bnxf_amt"); } }
        public string bnzz_amt { get { return _bnzz_amt; } set { _bnzz_amt = value; this.NotifyPropertyChanged("bnzz_amt"); } }
        public string bnzz_fw { get { return _bnzz_fw; } set { _bnzz_fw = value; this.NotifyPropertyChanged("bnzz_fw"); } }
        public string bnzz_hw { get { return _bnzz_hw; } set { _bnzz_hw = value; this.NotifyPropertyChanged("bnzz_hw"); } }
        public string byss_amt { get { return _byss_amt; } set { _byss_amt = value; this.NotifyPropertyChanged("byss_amt"); } }
        public string byxf_amt { get { return _byxf_amt; } set { _byxf_amt = value; this.NotifyPropertyChanged("byxf_amt"); } }
        public string byzz_amt { get { return _byzz_amt; } set { _byzz_amt = value; this.NotifyPropertyChanged("byzz_amt"); } }
        public string byzz_fw { get { return _byzz_fw; } set { _byzz_fw = value; this.NotifyPropertyChanged("byzz_fw"); } }
        public string byzz_hw { get { return _byzz_hw; } set { _byzz_hw = value; this.NotifyPropertyChanged("byzz_hw"); } }
        public string ck_amt { get { return _ck_amt; } set { _ck_amt = value; this.NotifyPropertyChanged("ck_amt"); } }
        public string ckjl_num { get { return _ckjl_num; } set { _ckjl_num = value; this.NotifyPropertyChanged("ckjl_num"); } }
        public string cksqb_num { get { return _cksqb_num; } set { _cksqb_num = value; this.NotifyPropertyChanged("cksqb_num"); } }
        public string dlck_num { get { return _dlck_num; } set { _dlck_num = value; this.NotifyPropertyChanged("dlck_num"); } }
        public string dlck_rec { get { return _dlck_rec; } set { _dlck_rec = value; this.NotifyPropertyChanged("dlck_rec"); } }
        public string dljk_num { get { return _dljk_num; } set { _dljk_num = value; this.NotifyPropertyChanged("dljk_num"); } }
        public string dljk_rec { get { return _dljk_rec; } set { _dljk_rec = value; this.NotifyPropertyChanged("dljk_rec"); } }
        public string dlzm_num { get { return _dlzm_num; } set { _dlzm_num = value; this.NotifyPropertyChanged("dlzm_num"); } }
        /// <summary>
        /// dz1 and dz2 are two parallel _num/_rec pairs with no shared logic; changing one leaves
        /// the other untouched.
        /// </summary>
        public string dz1_num { get { return _dz1_num; } set { _dz1_num = value; this.NotifyPropertyChanged("dz1_num"); } }
        public string dz1_rec { get { return _dz1_rec; } set { _dz1_rec = value; this.NotifyPropertyChanged("dz1_rec"); } }
        public string dz2_num { get { return _dz2_num; } set { _dz2_num = value; this.NotifyPropertyChanged("dz2_num"); } }
        public string dz2_rec { get { return _dz2_rec; } set { _dz2_rec = value; this.NotifyPropertyChanged("dz2_rec"); } }
        public string fpd_num { get { return _fpd_num; } set { _fpd_num = value; this.NotifyPropertyChanged("fpd_num"); } }
        public string hjcp_num { get { return _hjcp_num; } set { _hjcp_num = value; this.NotifyPropertyChanged("hjcp_num"); } }
        public string hjcp_rec { get { return _hjcp_rec; } set { _hjcp_rec = value; this.NotifyPropertyChanged("hjcp_rec"); } }
        public string hxd_num { get { return _hxd_num; } set { _hxd_num = value; this.NotifyPropertyChanged("hxd_num"); } }
        public string inv_num { get { return _inv_num; } set { _inv_num = value; this.NotifyPropertyChanged("inv_num"); } }
        public string jhjl_num { get { return _jhjl_num; } set { _jhjl_num = value; this.NotifyPropertyChanged("jhjl_num"); } }
        public string jhsqb_num { get { return _jhsqb_num; } set { _jhsqb_num = value; this.NotifyPropertyChanged("jhsqb_num"); } }
        public string jljg_num { get { return _jljg_num; } set { _jljg_num = value; this.NotifyPropertyChanged("jljg_num"); } }
        public string jljg_rec { get { return _jljg_rec; } set { _jljg_rec = value; this.NotifyPropertyChanged("jljg_rec"); } }
        public string lljg_num { get { return _lljg_num; } set { _lljg_num = value; this.NotifyPropertyChanged("lljg_num"); } }
        public string lljg_rec { get { return _lljg_rec; } set { _lljg_rec = value; this.NotifyPropertyChanged("lljg_rec"); } }
        public string lljghx_num { get { return _lljghx_num; } set { _lljghx_num = value; this.NotifyPropertyChanged("lljghx_num"); } }
        public string lljghx_rec { get { return _lljghx_rec; } set { _lljghx_rec = value; this.NotifyPropertyChanged("lljghx_rec"); } }
        public string note { get { return _note; } set { _note = value; this.NotifyPropertyChanged("note"); } }
        public string qtck_num { get { return _qtck_num; } set { _qtck_num = value; this.NotifyPropertyChanged("qtck_num"); } }
        /// <summary>
        /// sb_ym and sb_pc (declared at the end) share names with properties of qksm_info; this
        /// class has no sb_flag or sb_no.
        /// </summary>
        public string sb_ym { get { return _sb_ym; } set { _sb_ym = value; this.NotifyPropertyChanged("sb_ym"); } }
        public string se { get { return _se; } set { _se = value; this.NotifyPropertyChanged("se"); } }
        /// <summary>
        /// sh_amt, ts_amt, ck_amt and ydk_amt are more _amt strings; if a caller totals them,
        /// parsing failures and nulls are its concern, as this class holds raw text only.
        /// </summary>
        public string sh_amt { get { return _sh_amt; } set { _sh_amt = value; this.NotifyPropertyChanged("sh_amt"); } }
        public string tgbs_num { get { return _tgbs_num; } set { _tgbs_num = value; this.NotifyPropertyChanged("tgbs_num"); } }
        public string tgbs_rec { get { return _tgbs_rec; } set { _tgbs_rec = value; this.NotifyPropertyChanged("tgbs_rec"); } }
        public string ts_amt { get { return _ts_amt; } set { _ts_amt = value; this.NotifyPropertyChanged("ts_amt"); } }
        /// <summary>
        /// Property("Key") marks tshzb_ID; it is the only tagged property, so a lookup of the key
        /// by this attribute finds exactly one.
        /// </summary>
        [Property("Key")]
        public string tshzb_ID { get { return _tshzb_ID; } set { _tshzb_ID = value; this.NotifyPropertyChanged("tshzb_ID"); } }
        public string xfjk_num { get { return _xfjk_num; } set { _xfjk_num = value; this.NotifyPropertyChanged("xfjk_num"); } }
        /// <summary>
        /// xfs_se and xfs_ts_amt mirror se and ts_amt under the xfs_ prefix, as zzs_se and
        /// zzs_ts_amt do; the class keeps all three variants side by side without deriving one from
        /// another.
        /// </summary>
        public string xfs_se { get { return _xfs_se; } set { _xfs_se = value; this.NotifyPropertyChanged("xfs_se"); } }
        public string xfs_ts_amt { get { return _xfs_ts_amt; } set { _xfs_ts_amt = value; this.NotifyPropertyChanged("xfs_ts_amt"); } }
        public string ydk_amt { get { return _ydk_amt; } set { _ydk_amt = value; this.NotifyPropertyChanged("ydk_amt"); } }
        public string yq_num { get { return _yq_num; } set { _yq_num = value; this.NotifyPropertyChanged("yq_num"); } }
        public string znx_num { get { return _znx_num; } set { _znx_num = value; this.NotifyPropertyChanged("znx_num"); } }
        public string znx_rec { get { return _znx_rec; } set { _znx_rec = value; this.NotifyPropertyChanged("znx_rec"); } }
        public string zyfp_num { get { return _zyfp_num; } set { _zyfp_num = value; this.NotifyPropertyChanged("zyfp_num"); } }
        public string zysp_num { get { return _zysp_num; } set { _zysp_num = value; this.NotifyPropertyChanged("zysp_num"); } }
        public string zzjk_num { get { return _zzjk_num; } set { _zzjk_num = value; this.NotifyPropertyChanged("zzjk_num"); } }
        /// <summary>
        /// zzs_se splits into _fw and _hw, while zzs_ts_amt pairs with zzs_ts_fw and zzs_ts_hw,
        /// dropping the _amt suffix on the parts; keep those exact spellings when binding by name.
        /// </summary>
        public string zzs_se { get { return _zzs_se; } set { _zzs_se = value; this.NotifyPropertyChanged("zzs_se"); } }
        public string zzs_se_fw { get { return _zzs_se_fw; } set { _zzs_se_fw = value; this.NotifyPropertyChanged("zzs_se_fw"); } }
        public string zzs_se_hw { get { return _zzs_se_hw; } set { _zzs_se_hw = value; this.NotifyPropertyChanged("zzs_se_hw"); } }
        public string zzs_ts_amt { get { return _zzs_ts_amt; } set { _zzs_ts_amt = value; this.NotifyPropertyChanged("zzs_ts_amt"); } }
        public string zzs_ts_fw { get { return _zzs_ts_fw; } set { _zzs_ts_fw = value; this.NotifyPropertyChanged("zzs_ts_fw"); } }
        public string zzs_ts_hw { get { return _zzs_ts_hw; } set { _zzs_ts_hw = value; this.NotifyPropertyChanged("zzs_ts_hw"); } }
    
            #region 录入窗口的字段 (named by the add/modify dialog of this table)
        /// <summary>
        /// sb_pc and flag have their backing fields declared inline in this region instead of in
        /// the model region; their setters follow the same store-then-notify order.
        /// </summary>
        private string _sb_pc;
        private string _flag;
        public string sb_pc { get { return _sb_pc; } set { _sb_pc = value; this.NotifyPropertyChanged("sb_pc"); } }
        /// <summary>
        /// flag is a plain string; this class defines no allowed values for it.
        /// </summary>
        public string flag { get { return _flag; } set { _flag = value; this.NotifyPropertyChanged("flag"); } }
        #endregion
    }
}
