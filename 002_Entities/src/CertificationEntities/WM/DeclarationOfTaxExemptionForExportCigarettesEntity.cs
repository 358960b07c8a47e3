/*
 * Holds one record of the class's string, date and decimal fields as bindable properties, and
 * looks some of them up by tag through reflection. Every property setter except the key's stores
 * the value and then calls NotifyPropertyChanged with the property's own name, which raises
 * PropertyChanged for any listener. Five properties carry a Property attribute whose Value acts as
 * a tag: Key, ss_ym, BgdNo, SBFlag and SHFlag. GetPrimaryKeyName, GetPrimaryKeyValue,
 * GetSBFlagValue and GetValue each scan the public properties in turn and stop at the first whose
 * first attribute has the wanted tag, so they read the instance's current values and need no
 * set-up call first.
 */
using Entities;
using Entities.Annotations;
using System;
using System.ComponentModel;

namespace CertificationEntities.WM
{
    public class DeclarationOfTaxExemptionForExportCigarettesEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing fields start at their type defaults: null for strings, 0 for decimals,
        /// DateTime.MinValue for _lj_date and false for _Selected.
        /// </summary>
        private string _jyhx_ID;
        private string _ss_ym;
        private string _sb_no;
        private string _inv_no;
        private string _ht_no;
        private string _bgd_no;
        private DateTime _lj_date;
        private string _dlzm_no;
        private string _hxd_no;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _ph;
        private decimal _qnt;
        private decimal _ms_usd_amt;
        private decimal _ms_rmb_amt;
        private string _zmzm_no;
        private string _ymzm_no;
        private string _note;
        private string _sb_flag;
        private string _sh_flag;
        private string _flag;
        private string _sb_rsv;
        private string _bsy;
        private string _AddTime;
        private string _UpdateTime;
        private bool _Selected;

        [Property("Key")]
        public string jyhx_ID
        {
            get { return _jyhx_ID; }
            // Unlike every other setter, this one raises no PropertyChanged, so a listener is not
            // told when the key changes.
            set { _jyhx_ID = value; }
        }
        /// <summary>
        /// The tag here matches the property name, so GetValue("ss_ym") returns this value.
        /// </summary>
        [Property("ss_ym")]
        public string ss_ym
        {
            get { return _ss_ym; }
            set { _ss_ym = value; NotifyPropertyChanged("ss_ym"); }
        }
        public string sb_no
        {
            get { return _sb_no; }
            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }
        public string inv_no
        {
            get { return _inv_no; }
            set { _inv_no = value; NotifyPropertyChanged("inv_no"); }
        }
        public string ht_no
        {
            get { return _ht_no; }
            set { _ht_no = value; NotifyPropertyChanged("ht_no"); }
        }
        /// <summary>
        /// Tagged BgdNo rather than its own name, so GetValue must be asked for "BgdNo" to reach
        /// it.
        /// </summary>
        [Property("BgdNo")]
        public string bgd_no
        {
            get { return _bgd_no; }
            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }
        public DateTime lj_date
        {
            get { return _lj_date; }
            set { _lj_date = value; NotifyPropertyChanged("lj_date"); }
        }
        public string dlzm_no
        {
            get { return _dlzm_no; }
            set { _dlzm_no = value; NotifyPropertyChanged("dlzm_no"); }
        }
        public string hxd_no
        {
            get { return _hxd_no; }
            set { _hxd_no = value; NotifyPropertyChanged("hxd_no"); }
        }
        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }
        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }
        public string ph
        {
            get { return _ph; }
            set { _ph = value; NotifyPropertyChanged("ph"); }
        }
        public decimal qnt
        {
            get { return _qnt; }
            set { _qnt = value; NotifyPropertyChanged("qnt"); }
        }
        public decimal ms_usd_amt
        {
            get { return _ms_usd_amt; }
            set { _ms_usd_amt = value; NotifyPropertyChanged("ms_usd_amt"); }
        }
        public decimal ms_rmb_amt
        {
            get { return _ms_rmb_amt; }
            set { _ms_rmb_amt = value; NotifyPropertyChanged("ms_rmb_amt"); }
        }
        public string zmzm_no
        {
            get { return _zmzm_no; }
            set { _zmzm_no = value; NotifyPropertyChanged("zmzm_no"); }
        }
        public string ymzm_no
        {
            get { return _ymzm_no; }
            set { _ymzm_no = value; NotifyPropertyChanged("ymzm_no"); }
        }
        public string note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }
        /// <summary>
        /// Read by GetSBFlagValue through this tag, and also reachable with GetValue("SBFlag").
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }
        /// <summary>
        /// Only GetValue("SHFlag") reaches this one, as there is no dedicated lookup for this tag.
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }
        public string flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }
        public string sb_rsv
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }
        public string bsy
        {
            get { return _bsy; }
            set { _bsy = value; NotifyPropertyChanged("bsy"); }
        }
        public string AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; NotifyPropertyChanged("AddTime"); }
        }
        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }
        /// <summary>
        /// Untagged, so none of the lookup methods can return it, though it still notifies like the
        /// data properties.
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; NotifyPropertyChanged("Selected"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a listener removed between the null
            // check and the call cannot leave the call running on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 得到属性主键的名字
        /// </summary>
        public string GetPrimaryKeyName()
        {
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                // Passing false skips inherited attributes. Only objs[0] is checked and it is cast
                // to Property, so the lookup relies on the first attribute of every public
                // property being a Property; each tagged property here carries just that one
                // attribute.
                object[] objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    // String == compares ordinally and case-sensitively, so only the exact text
                    // "Key" matches.
                    if (((Property)objs[0]).Value == "Key")
                    {
                        // For this class the name returned is "jyhx_ID".
                        return p.Name;
                    }
                }
            }
            // Reached only if no property carries the Key tag.
            return null;
        }

        /// <summary>
        /// 得到属性主键的值
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                object[] objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if (((Property)objs[0]).Value == "Key")
                    {
                        // The key is a string that starts as null, so an unset key is returned
                        // as an empty string. A null return
                        // means only that no property carries the Key tag.
                        return Convert.ToString(p.GetValue(this, null));
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 得到报关标志的值
        /// </summary>
        public string GetSBFlagValue()
        {
            // Same scan as the key lookups, but matching the SBFlag tag, which here marks sb_flag.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                object[] objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if (((Property)objs[0]).Value == "SBFlag")
                    {
                        // An unset sb_flag is returned as an empty string. Returns null only when
                        // no property is tagged SBFlag.
                        return Convert.ToString(p.GetValue(this, null));
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 根据属性特性遍历属性
        /// </summary>
        public string GetValue(string value)
        {
            // Matches the tag text exactly and case-sensitively. For example, "BgdNo" returns
            // bgd_no but "bgdno" returns null. The first tagged property whose tag matches is
            // used, so each tag should appear only once. As with the other lookups, a matching
            // property that holds null gives an empty string.
            foreach (System.Reflection.PropertyInfo p in this.GetType().GetProperties())
            {
                // Untagged properties have an empty attribute array and are passed over, so of the
                // twenty-seven properties only the five tagged ones can ever match.
                object[] objs = p.GetCustomAttributes(false);
                if (objs.Length > 0)
                {
                    if (((Property)objs[0]).Value == value)
                    {
                        // Calling GetValue("Key") gives the same result as GetPrimaryKeyValue.
                        return Convert.ToString(p.GetValue(this, null));
                    }
                }
            }
            // A tag that no property carries, such as "sb_no", returns null here.
            return null;
        }
    }
}
