using System;
using System.ComponentModel;
using System.Data;
using Entities;
using Entities.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 实体类。(类属性注释从数据表字段中自动生成)
    /// </summary>
    public class SupplementaryContractForExportEntity : INotifyPropertyChanged, IDataInfo
    {
        #region Model

        /// <summary>
        /// tssb_ID
        /// </summary>
        [Property("Key")]
        public string TssbId { get; set; }
        /// <summary>
        /// ldlp_no
        /// </summary>
        public string LdlpNo { get; set; }
        /// <summary>
        /// dpcode_ID
        /// </summary>
        public string dpcode_ID { get; set; }
        /// <summary>
        /// dpcode
        /// </summary>
        public string dpcode { get; set; }
        /// <summary>
        /// dpname
        /// </summary>
        public string dpname { get; set; }
        /// <summary>
        /// ss_ym
        /// </summary>
        [Property("ss_ym")]
        public string SsYm { get; set; }

        /// <summary>
        /// sb_pc
        /// </summary>
        public string SbPc { get; set; }
        /// <summary>
        /// sb_no
        /// </summary>
        public string SbNo { get; set; }
        /// <summary>
        /// hgdjc_no
        /// </summary>
        public string HgdjcNo { get; set; }
        /// <summary>
        /// inv_no
        /// </summary>
        public string inv_no { get; set; }
        /// <summary>
        /// lj_date
        /// </summary>
        public DateTime lj_date { get; set; }
        /// <summary>
        /// bgd_no
        /// </summary>
        public string BgdNo { get; set; }
        /// <summary>
        /// usd_amt
        /// </summary>
        public decimal UsdAmt { get; set; }
        /// <summary>
        /// usd_hl
        /// </summary>
        public decimal UsdRate { get; set; }
        /// <summary>
        /// rmb_amt
        /// </summary>
        public decimal RmbAmt { get; set; }
        /// <summary>
        /// hxd_no
        /// </summary>
        public string HxdNo { get; set; }
        /// <summary>
        /// dlzm_no
        /// </summary>
        public string DlzmNo { get; set; }
        /// <summary>
        /// cmcode
        /// </summary>
        public string cmcode { get; set; }
        /// <summary>
        /// cmname
        /// </summary>
        public string cmname { get; set; }
        /// <summary>
        /// cmunit
        /// </summary>
        public string cmunit { get; set; }
        /// <summary>
        /// qnt
        /// </summary>
        public decimal qnt { get; set; }
        /// <summary>
        /// ts_qnt
        /// </summary>
        public decimal TsQuantity { get; set; }
        /// <summary>
        /// ts_pri
        /// </summary>
        public decimal TsPrice { get; set; }
        /// <summary>
        /// ckjh_amt
        /// </summary>
        public decimal CkjhAmount { get; set; }
        /// <summary>
        /// tsl
        /// </summary>
        public decimal TaxRate { get; set; }
        /// <summary>
        /// zzs_ts_amt
        /// </summary>
        public decimal ZzsTsAmount { get; set; }
        /// <summary>
        /// xfs_ts_amt
        /// </summary>
        public decimal XfsTsAmount { get; set; }
        /// <summary>
        /// yqshzm_no
        /// </summary>
        public string YqshzmNo { get; set; }
        /// <summary>
        /// dzbq_flag
        /// </summary>
        public string dzbq_flag { get; set; }
        /// <summary>
        /// note
        /// </summary>
        public string note { get; set; }
        /// <summary>
        /// sb_rsv
        /// </summary>
        public string SbRsv { get; set; }

        /// <summary>
        /// sb_flag
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag { get; set; }

        /// <summary>
        /// GCA申报
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag { get; set; }

        /// <summary>
        /// flag
        /// </summary>
        public string flag { get; set; }

        /// <summary>
        /// tz_flag
        /// </summary>
        public string tz_flag { get; set; }
        /// <summary>
        /// ht_no
        /// </summary>
        public string HtNo { get; set; }
        /// <summary>
        /// item_no
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// bhtba
        /// </summary>
        public string Bhtba { get; set; }
        /// <summary>
        /// bsy
        /// </summary>
        public string Bsy { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            // PropertyChanged is raised on every assignment, even when the value is unchanged, so
            // bound views refresh each time.
            set { _Selected = value; NotifyPropertyChanged("Selected"); }
        }
        private bool _Selected;
        #endregion

        #region Methods


        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that a subscriber removed between the null
            // check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public string GetPrimaryKeyName()
        {
            // GetType gives the runtime type, so properties added by a derived class are searched
            // as well.
            var objType = this.GetType();
            foreach (var p in objType.GetProperties())
            {
                var att = p.GetCustomAttributes(false);
                // Only the first custom attribute of each property is examined, so a Property tag
                // must come first on its property to be found. The match is the first in
                // GetProperties order.
                if (att.Length > 0 && (att[0] as Property).Value == "Key")
                {
                    return p.Name;
                }
            }
            // A null result means no property carries the "Key" tag.
            return null;
        }

        public string GetPrimaryKeyValue()
        {
            var objType = this.GetType();
            string returnvalue = null;
            foreach (var p in objType.GetProperties())
            {
                var att = p.GetCustomAttributes(false);
                if (att.Length > 0 && (att[0] as Property).Value == "Key")
                {
                    // A null key value gives a null result. TssbId is the property tagged "Key".
                    return p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                }
            }
            return returnvalue;
        }

        //锁定状态
        public string GetSBFlagValue()
        {
            var objType = this.GetType();
            string returnvalue = null;
            foreach (var p in objType.GetProperties())
            {
                var att = p.GetCustomAttributes(false);
                if (att.Length > 0 && (att[0] as Property).Value == "SBFlag")
                {
                    // sb_flag carries the "SBFlag" tag; a null value gives a null result.
                    return p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                }
            }
            return returnvalue;
        }

        //根据传入的自定义标识查询值
        public string GetValue(string value)
        {
            var objType = this.GetType();
            foreach (var p in objType.GetProperties())
            {
                var att = p.GetCustomAttributes(false);
                // The tag is compared with ==, which is an exact, case-sensitive match. For
                // example, GetValue("SHFlag") returns sh_flag, and GetValue("ss_ym") returns SsYm.
                // A tag that no property carries gives null.
                if (att.Length > 0 && (att[0] as Property).Value == value)
                {
                    // A matched property holding null gives null. DateTime and decimal values come
                    // back in the current culture's default format.
                    return p.GetValue(this, null) == null ? null : p.GetValue(this, null).ToString();
                }
            }
            return null;
        }

        #endregion
    }
}
