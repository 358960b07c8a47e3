/*
 * Holds one record of the application table as bindable string properties. All column values live
 * in the _v dictionary keyed by property name, so a column never set reads as null. Setting one
 * always raises PropertyChanged, even with an unchanged value. The IDataInfo methods give a fixed
 * key column name, GUID as the key value and sb_flag as the state. GetValue finds a property
 * through its Label attribute, which only GUID (Key) and sb_flag (SBFlag) carry.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Annotations;

namespace CertificationEntities.SC
{
    /// <summary>
    /// 来料加工免税证明申请表 (table ckts_sb_wmqyjljgmymszmsqb). Written for the build from its callers: the fields are the ones its error entity
    /// (SyneTia.Model) and the edit dialog name; GUID is the key (stored under SB_ITEM_NO), sb_flag the state.
    /// </summary>
    public class ckts_sb_wmqyjljgmymszmsqb : INotifyPropertyChanged, IDataInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each getter and setter uses its own property name as a string literal key. Renaming a
        /// property without changing both literals makes it read and write a different entry. The
        /// dictionary itself is readonly and never replaced.
        /// </summary>
        private readonly Dictionary<string, string> _v = new Dictionary<string, string>();
        /// <summary>
        /// Selected is kept outside _v because it is a bool with no label, so GetValue never
        /// returns it.
        /// </summary>
        private bool _selected;

        /// <summary>
        /// GetValue("Key") reaches this property through its label, and GetPrimaryKeyValue returns
        /// it directly.
        /// </summary>
        [Label("Key")]
        public string GUID { get { return _v.TryGetValue("GUID", out var v) ? v : null; } set { _v["GUID"] = value; NotifyPropertyChanged("GUID"); } }
        /// <summary>
        /// Labelled SBFlag, so GetValue("SBFlag") returns the same value as GetSBFlagValue.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag { get { return _v.TryGetValue("sb_flag", out var v) ? v : null; } set { _v["sb_flag"] = value; NotifyPropertyChanged("sb_flag"); } }
        /// <summary>
        /// Unlabelled columns like this one are reachable only by property name. Each is held as
        /// text, with no parsing or checking.
        /// </summary>
        public string ss_ym { get { return _v.TryGetValue("ss_ym", out var v) ? v : null; } set { _v["ss_ym"] = value; NotifyPropertyChanged("ss_ym"); } }
        public string sb_no { get { return _v.TryGetValue("sb_no", out var v) ? v : null; } set { _v["sb_no"] = value; NotifyPropertyChanged("sb_no"); } }
        public string no { get { return _v.TryGetValue("no", out var v) ? v : null; } set { _v["no"] = value; NotifyPropertyChanged("no"); } }
        public string item_no { get { return _v.TryGetValue("item_no", out var v) ? v : null; } set { _v["item_no"] = value; NotifyPropertyChanged("item_no"); } }
        /// <summary>
        /// swcode and swname are set and read independently, and nothing keeps them in step.
        /// </summary>
        public string swcode { get { return _v.TryGetValue("swcode", out var v) ? v : null; } set { _v["swcode"] = value; NotifyPropertyChanged("swcode"); } }
        public string swname { get { return _v.TryGetValue("swname", out var v) ? v : null; } set { _v["swname"] = value; NotifyPropertyChanged("swname"); } }
        public string nsrdj_no { get { return _v.TryGetValue("nsrdj_no", out var v) ? v : null; } set { _v["nsrdj_no"] = value; NotifyPropertyChanged("nsrdj_no"); } }
        public string scdw { get { return _v.TryGetValue("scdw", out var v) ? v : null; } set { _v["scdw"] = value; NotifyPropertyChanged("scdw"); } }
        public string hgdjc_no { get { return _v.TryGetValue("hgdjc_no", out var v) ? v : null; } set { _v["hgdjc_no"] = value; NotifyPropertyChanged("hgdjc_no"); } }
        public string bgd_no { get { return _v.TryGetValue("bgd_no", out var v) ? v : null; } set { _v["bgd_no"] = value; NotifyPropertyChanged("bgd_no"); } }
        public string cmcode { get { return _v.TryGetValue("cmcode", out var v) ? v : null; } set { _v["cmcode"] = value; NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _v.TryGetValue("cmname", out var v) ? v : null; } set { _v["cmname"] = value; NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _v.TryGetValue("cmunit", out var v) ? v : null; } set { _v["cmunit"] = value; NotifyPropertyChanged("cmunit"); } }
        /// <summary>
        /// jk_amt, jk_qnt and jk_pri are three separate text values. Nothing here derives one from
        /// the others or parses them.
        /// </summary>
        public string jk_amt { get { return _v.TryGetValue("jk_amt", out var v) ? v : null; } set { _v["jk_amt"] = value; NotifyPropertyChanged("jk_amt"); } }
        public string jk_qnt { get { return _v.TryGetValue("jk_qnt", out var v) ? v : null; } set { _v["jk_qnt"] = value; NotifyPropertyChanged("jk_qnt"); } }
        public string jk_pri { get { return _v.TryGetValue("jk_pri", out var v) ? v : null; } set { _v["jk_pri"] = value; NotifyPropertyChanged("jk_pri"); } }
        public string jgfs { get { return _v.TryGetValue("jgfs", out var v) ? v : null; } set { _v["jgfs"] = value; NotifyPropertyChanged("jgfs"); } }
        public string zyfp_no { get { return _v.TryGetValue("zyfp_no", out var v) ? v : null; } set { _v["zyfp_no"] = value; NotifyPropertyChanged("zyfp_no"); } }
        public string ccl { get { return _v.TryGetValue("ccl", out var v) ? v : null; } set { _v["ccl"] = value; NotifyPropertyChanged("ccl"); } }
        /// <summary>
        /// fccmcode, fccmname and fccmunit are kept apart from cmcode, cmname and cmunit. Setting
        /// one set never touches the other.
        /// </summary>
        public string fccmcode { get { return _v.TryGetValue("fccmcode", out var v) ? v : null; } set { _v["fccmcode"] = value; NotifyPropertyChanged("fccmcode"); } }
        public string fccmname { get { return _v.TryGetValue("fccmname", out var v) ? v : null; } set { _v["fccmname"] = value; NotifyPropertyChanged("fccmname"); } }
        public string fccmunit { get { return _v.TryGetValue("fccmunit", out var v) ? v : null; } set { _v["fccmunit"] = value; NotifyPropertyChanged("fccmunit"); } }
        /// <summary>
        /// Likewise qnt, pri and amt are stored as given; amt is not computed from qnt and pri.
        /// </summary>
        public string qnt { get { return _v.TryGetValue("qnt", out var v) ? v : null; } set { _v["qnt"] = value; NotifyPropertyChanged("qnt"); } }
        public string pri { get { return _v.TryGetValue("pri", out var v) ? v : null; } set { _v["pri"] = value; NotifyPropertyChanged("pri"); } }
        public string amt { get { return _v.TryGetValue("amt", out var v) ? v : null; } set { _v["amt"] = value; NotifyPropertyChanged("amt"); } }
        public string sjname { get { return _v.TryGetValue("sjname", out var v) ? v : null; } set { _v["sjname"] = value; NotifyPropertyChanged("sjname"); } }
        public string note { get { return _v.TryGetValue("note", out var v) ? v : null; } set { _v["note"] = value; NotifyPropertyChanged("note"); } }
        public string ycj_no { get { return _v.TryGetValue("ycj_no", out var v) ? v : null; } set { _v["ycj_no"] = value; NotifyPropertyChanged("ycj_no"); } }
        public string sh_flag { get { return _v.TryGetValue("sh_flag", out var v) ? v : null; } set { _v["sh_flag"] = value; NotifyPropertyChanged("sh_flag"); } }
        public string flag { get { return _v.TryGetValue("flag", out var v) ? v : null; } set { _v["flag"] = value; NotifyPropertyChanged("flag"); } }
        public string sb_rsv { get { return _v.TryGetValue("sb_rsv", out var v) ? v : null; } set { _v["sb_rsv"] = value; NotifyPropertyChanged("sb_rsv"); } }
        public string dzsbh { get { return _v.TryGetValue("dzsbh", out var v) ? v : null; } set { _v["dzsbh"] = value; NotifyPropertyChanged("dzsbh"); } }
        public string AddTime { get { return _v.TryGetValue("AddTime", out var v) ? v : null; } set { _v["AddTime"] = value; NotifyPropertyChanged("AddTime"); } }
        public string bsy { get { return _v.TryGetValue("bsy", out var v) ? v : null; } set { _v["bsy"] = value; NotifyPropertyChanged("bsy"); } }
        public string UpdateTime { get { return _v.TryGetValue("UpdateTime", out var v) ? v : null; } set { _v["UpdateTime"] = value; NotifyPropertyChanged("UpdateTime"); } }
        public string wm_sbh { get { return _v.TryGetValue("wm_sbh", out var v) ? v : null; } set { _v["wm_sbh"] = value; NotifyPropertyChanged("wm_sbh"); } }

        /// <summary>
        /// Changes to Selected are announced like the columns, so a bound check box stays in step.
        /// </summary>
        public bool Selected { get { return _selected; } set { _selected = value; NotifyPropertyChanged("Selected"); } }

        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when no handler is
        /// attached. Every setter calls it after storing, so handlers read the new value.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Callers pair this constant column name with the GUID that GetPrimaryKeyValue returns.
        /// </summary>
        public string GetPrimaryKeyName()
        {
            return "SB_ITEM_NO"; // the table's key column (the edit dialog's key field); the record's GUID is stored there
        }

        /// <summary>
        /// Null until GUID is set.
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            return GUID;
        }

        /// <summary>
        /// Null until sb_flag is set.
        /// </summary>
        public string GetSBFlagValue()
        {
            return sb_flag;
        }

        /// <summary>
        /// The value of the property labelled with the given label (as the other certificate entities do).
        /// </summary>
        public string GetValue(string value)
        {
            // Public properties are scanned in reflection order, and the first whose
            // LabelAttribute's GetLabel() equals the argument wins. The comparison is ordinal and
            // case-sensitive, so "key" matches nothing.
            var property = GetType().GetProperties().FirstOrDefault(p => p.GetCustomAttributes(false).OfType<LabelAttribute>().Any(l => l.GetLabel() == value));
            // An unknown label returns null instead of throwing. The string cast holds because
            // only string properties carry a label.
            return property == null ? null : (string)property.GetValue(this, null);
        }
    }
}
