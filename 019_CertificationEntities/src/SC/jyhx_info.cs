/*
 * Holds one record of string, decimal and DateTime values, and raises PropertyChanged from most
 * setters so that bound views can refresh. Five properties carry an Annotations.Label attribute.
 * The lookup methods at the end use reflection to scan the public properties for a given label and
 * return that property's name or value. jyhx_ID, labelled "Key", acts as the primary key for
 * GetPrimaryKeyName and GetPrimaryKeyValue. sb_flag, labelled "SBFlag", is read by GetSBFlagValue.
 * GetValue reaches any labelled property.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace CertificationEntities.SC
{
    public class jyhx_info : IDataInfo, INotifyPropertyChanged
    {

        private string jyhx_id;
        /// <summary>
        /// The "Key" label is what makes this the primary key: GetPrimaryKeyName returns "jyhx_ID"
        /// and GetPrimaryKeyValue returns this value, and no other property carries that label.
        /// </summary>
        [Annotations.Label("Key")]
        public string jyhx_ID
        {
            get { return jyhx_id; }
            set { jyhx_id = value; }
        }


        private string ym;
        /// <summary>
        /// Here the label matches the property name, so GetValue("ss_ym") returns this value.
        /// </summary>
        [Annotations.Label("ss_ym")]
        public string ss_ym
        {
            get { return ym; }
            // Every notifying setter passes its own property name as a literal, so renaming a
            // property means renaming the string too, or bindings stop refreshing.
            set { ym = value; NotifyPropertyChanged("ss_ym"); }
        }


        private string sb;
        public string sb_no
        {
            get { return sb; }
            set { sb = value; NotifyPropertyChanged("sb_no"); }
        }

        private string invt_no;
        public string inv_no
        {
            get { return invt_no; }
            set { invt_no = value; NotifyPropertyChanged("inv_no"); }
        }


        private string htbh;
        public string ht_no
        {
            get { return htbh; }
            set { htbh = value; NotifyPropertyChanged("ht_no"); }
        }


        private string bg;
        /// <summary>
        /// The label differs from the property name, so reflection lookups must pass "BgdNo", not
        /// "bgd_no".
        /// </summary>
        [Annotations.Label("BgdNo")]
        public string bgd_no
        {
            get { return bg; }
            set { bg = value; NotifyPropertyChanged("bgd_no"); }
        }

        /// <summary>
        /// Left unset, this holds default(DateTime), which is DateTime.MinValue. It has no label,
        /// so the lookup methods never return it.
        /// </summary>
        private System.DateTime lj;
        public System.DateTime lj_date
        {
            get { return lj; }
            set { lj = value; NotifyPropertyChanged("lj_date"); }
        }


        private string dltz;
        public string dlzm_no
        {
            get { return dltz; }
            set { dltz = value; NotifyPropertyChanged("dlzm_no"); }
        }


        private string hxlr;
        public string hxd_no
        {
            get { return hxlr; }
            set { hxlr = value; NotifyPropertyChanged("hxd_no"); }
        }

        private string cmbm;
        public string cmcode
        {
            get { return cmbm; }
            set { cmbm = value; NotifyPropertyChanged("cmcode"); }
        }


        private string cmg;
        public string cmname
        {
            get { return cmg; }
            set { cmg = value; NotifyPropertyChanged("cmname"); }
        }


        private string cmdw;
        public string cmunit
        {
            get { return cmdw; }
            set { cmdw = value; NotifyPropertyChanged("cmunit"); }
        }


        private string pich;
        public string ph
        {
            get { return pich; }
            set { pich = value; NotifyPropertyChanged("ph"); }
        }

        /// <summary>
        /// The decimal amounts have no labels and are read only through their properties, never
        /// through GetValue.
        /// </summary>
        private decimal nslg;
        public decimal qnt
        {
            get { return nslg; }
            set { nslg = value; NotifyPropertyChanged("qnt"); }
        }

        private decimal usd;
        public decimal ms_usd_amt
        {
            get { return usd; }
            set { usd = value; NotifyPropertyChanged("ms_usd_amt"); }
        }

        private decimal rmb;
        public decimal ms_rmb_amt
        {
            get { return rmb; }
            set { rmb = value; NotifyPropertyChanged("ms_rmb_amt"); }
        }

        private string z_zmlsh;
        public string zmzm_no
        {
            get { return z_zmlsh; }
            set { z_zmlsh = value; NotifyPropertyChanged("zmzm_no"); }
        }


        private string zmzm;
        public string ymzm_no
        {
            get { return zmzm; }
            set { zmzm = value; NotifyPropertyChanged("ymzm_no"); }
        }

        private string s_bak;
        public string note
        {
            get { return s_bak; }
            set { s_bak = value; NotifyPropertyChanged("note"); }
        }


        private string sb_bak;
        public string sb_rsv
        {
            get { return sb_bak; }
            set { sb_bak = value; NotifyPropertyChanged("sb_rsv"); }
        }


        private string n_fb_trace;
        public string bsy
        {
            get { return n_fb_trace; }
            set { n_fb_trace = value; NotifyPropertyChanged("bsy"); }
        }


        private string sb_flg;
        /// <summary>
        /// GetSBFlagValue finds this property by its "SBFlag" label.
        /// </summary>
        [Annotations.Label("SBFlag")]
        public string sb_flag
        {
            get { return sb_flg; }
            set { sb_flg = value; NotifyPropertyChanged("sb_flag"); }
        }

        private string sh_flg;
        /// <summary>
        /// Nothing reads this flag by name; GetValue("SHFlag") is the way to get it as a string.
        /// </summary>
        [Annotations.Label("SHFlag")]
        public string sh_flag
        {
            get { return sh_flg; }
            set { sh_flg = value; NotifyPropertyChanged("sh_flag"); }
        }


        private string dz_flg;
        public string flag
        {
            get { return dz_flg; }
            set { dz_flg = value; NotifyPropertyChanged("flag"); }
        }

        /// <summary>
        /// The add and update times are kept as plain strings, and nothing here parses or checks
        /// their format.
        /// </summary>
        private string systime;

        private string upsystime;

        #region ★★★公共属性源码Start★★★
        public string AddTime
        {
            get { return systime; }
            set { systime = value; NotifyPropertyChanged("AddTime"); }
        }
        public string UpdateTime
        {
            get { return upsystime; }
            set { upsystime = value; NotifyPropertyChanged("UpdateTime"); }
        }
        /// <summary>
        /// Backs Selected, a UI-side selection flag that notifies like the data properties.
        /// </summary>
        private bool selectstuatus;
        public bool Selected
        {
            get { return selectstuatus; }
            set { selectstuatus = value; NotifyPropertyChanged("Selected"); }
        }
        /// <summary>
        /// The field target keeps the compiler-generated delegate field, and so every subscriber,
        /// out of serialization.
        /// </summary>
        [field: NonSerializedAttribute]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        [CustomsDeclaration.Annotations.NotifyPropertyChangedInvocatorAttribute]
        protected virtual void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers, setters just store the value and no event args object is
            // created.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 获取当前类型主键
        /// </summary>
        /// <returns>主键属性名称</returns>
        public string GetPrimaryKeyName()
        {
            // Scans the runtime type's public properties, so a derived class's properties are
            // included.
            PropertyInfo[] pf;
            pf = this.GetType().GetProperties();
            foreach (PropertyInfo f in pf)
            {
                // Passing false skips inherited attributes. Properties with no attributes, such as
                // cmcode, fail the length check and are skipped.
                object[] aCustomAttr = f.GetCustomAttributes(false);
                if (aCustomAttr.Length > 0)
                {
                    // Only the first attribute is read, and it is cast with as; in this class each
                    // attributed property has just the one Label attribute. The comparison is
                    // ordinal and case-sensitive.
                    if ((aCustomAttr[0] as Annotations.LabelAttribute).GetLabel() == "Key")
                    {
                        return f.Name;
                    }
                }
            }
            // Null means no property carries the "Key" label.
            return null;
        }


        /// <summary>
        /// 获取主键值
        /// </summary>
        /// <returns>实体赋值后的主键的值</returns>
        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] pf;
            string strVal;
            pf = this.GetType().GetProperties();
            foreach (PropertyInfo f in pf)
            {
                object[] aCustomAttr = f.GetCustomAttributes(false);
                if (aCustomAttr.Length > 0)
                {
                    if ((aCustomAttr[0] as Annotations.LabelAttribute).GetLabel() == "Key")
                    {
                        // An unset key gives null, as does a class with no property labelled
                        // "Key".
                        strVal = f.GetValue(this, null)?.ToString();
                        return strVal;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取电子流程状态属性值
        /// </summary>
        /// <returns>实体赋值后的电子流程状态属性值</returns>
        public string GetSBFlagValue()
        {
            // Follows the same scan as GetPrimaryKeyValue, but matches the "SBFlag" label, so it
            // returns sb_flag's string or null.
            PropertyInfo[] pf;
            string strVal;
            pf = this.GetType().GetProperties();
            foreach (PropertyInfo f in pf)
            {
                object[] aCustomAttr = f.GetCustomAttributes(false);
                if (aCustomAttr.Length > 0)
                {
                    if ((aCustomAttr[0] as Annotations.LabelAttribute).GetLabel() == "SBFlag")
                    {
                        // An unset sb_flag gives null.
                        strVal = f.GetValue(this, null)?.ToString();
                        return strVal;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取实体属性值
        /// </summary>
        /// <returns>实体赋值后的此属性的属性值</returns>
        public string GetValue(string value)
        {
            // Generalises the label lookups: the argument is a label, not a property name.
            // GetValue("Key") returns jyhx_ID's value, just as GetPrimaryKeyValue does.
            PropertyInfo[] pf;
            string strVal;
            pf = this.GetType().GetProperties();

            foreach (PropertyInfo f in pf)
            {

                object[] aCustomAttr = f.GetCustomAttributes(false);
                if (aCustomAttr.Length > 0)
                {
                    // The first property whose first attribute's label equals the argument wins.
                    // For example, GetValue("SHFlag") returns sh_flag and GetValue("sh_flag")
                    // returns null.
                    if ((aCustomAttr[0] as Annotations.LabelAttribute).GetLabel() == value)
                    {
                        // The ?. operator turns an unset property into a null result instead of an
                        // exception.
                        strVal = f.GetValue(this, null)?.ToString();
                        return strVal;
                    }
                }
            }
            // Null is returned both for an unknown label and for a matching property whose value
            // is null, so callers cannot tell the two apart.
            return null;
        }
        #endregion ★★★公共属性源码End★★★
    }
}
