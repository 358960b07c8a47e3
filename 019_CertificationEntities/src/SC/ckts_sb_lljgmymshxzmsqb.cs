/*
 * Holds one record of the application table as bindable string properties. Every column value
 * lives in the _v dictionary keyed by property name, so an unset column reads as null. Setting a
 * column always raises PropertyChanged, even when the value is unchanged. The IDataInfo methods
 * return a fixed key column name, GUID as the key value and sb_flag as the state. GetValue finds a
 * property by its Label attribute, which only GUID (Key) and sb_flag (SBFlag) carry.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Annotations;

namespace CertificationEntities.SC
{
    /// <summary>
    /// 来料加工免税证明核销申请表 (table ckts_sb_lljgmymshxzmsqb). Written for the build from its callers: the fields are the ones its error entity
    /// (SyneTia.Model) and the edit dialog name; GUID is the key (stored under SB_ITEM_NO), sb_flag the state.
    /// </summary>
    public class ckts_sb_lljgmymshxzmsqb : INotifyPropertyChanged, IDataInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each getter and setter uses its property name as a string literal key. Renaming a
        /// property without changing both literals makes it read and write a different entry. The
        /// dictionary itself is readonly and never replaced.
        /// </summary>
        private readonly Dictionary<string, string> _v = new Dictionary<string, string>();
        /// <summary>
        /// Selected is kept outside _v because it is a bool and carries no label, so GetValue never
        /// returns it.
        /// </summary>
        private bool _selected;

        /// <summary>
        /// GetValue("Key") resolves to this property through its label, and GetPrimaryKeyValue
        /// returns it directly.
        /// </summary>
        [Label("Key")]
        public string GUID { get { return _v.TryGetValue("GUID", out var v) ? v : null; } set { _v["GUID"] = value; NotifyPropertyChanged("GUID"); } }
        /// <summary>
        /// Labelled SBFlag, so GetValue("SBFlag") returns the same value as GetSBFlagValue.
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag { get { return _v.TryGetValue("sb_flag", out var v) ? v : null; } set { _v["sb_flag"] = value; NotifyPropertyChanged("sb_flag"); } }
        /// <summary>
        /// The remaining columns carry no label and are reachable only by property name. Every
        /// column is held as text, with no parsing or checking.
        /// </summary>
        public string ss_ym { get { return _v.TryGetValue("ss_ym", out var v) ? v : null; } set { _v["ss_ym"] = value; NotifyPropertyChanged("ss_ym"); } }
        public string sb_no { get { return _v.TryGetValue("sb_no", out var v) ? v : null; } set { _v["sb_no"] = value; NotifyPropertyChanged("sb_no"); } }
        public string no { get { return _v.TryGetValue("no", out var v) ? v : null; } set { _v["no"] = value; NotifyPropertyChanged("no"); } }
        public string item_no { get { return _v.TryGetValue("item_no", out var v) ? v : null; } set { _v["item_no"] = value; NotifyPropertyChanged("item_no"); } }
        public string nsrdj_no { get { return _v.TryGetValue("nsrdj_no", out var v) ? v : null; } set { _v["nsrdj_no"] = value; NotifyPropertyChanged("nsrdj_no"); } }
        public string scdw { get { return _v.TryGetValue("scdw", out var v) ? v : null; } set { _v["scdw"] = value; NotifyPropertyChanged("scdw"); } }
        public string jgqymc { get { return _v.TryGetValue("jgqymc", out var v) ? v : null; } set { _v["jgqymc"] = value; NotifyPropertyChanged("jgqymc"); } }
        public string lljg_no { get { return _v.TryGetValue("lljg_no", out var v) ? v : null; } set { _v["lljg_no"] = value; NotifyPropertyChanged("lljg_no"); } }
        public string lljgmszmbh { get { return _v.TryGetValue("lljgmszmbh", out var v) ? v : null; } set { _v["lljgmszmbh"] = value; NotifyPropertyChanged("lljgmszmbh"); } }
        public string hgdjc_no { get { return _v.TryGetValue("hgdjc_no", out var v) ? v : null; } set { _v["hgdjc_no"] = value; NotifyPropertyChanged("hgdjc_no"); } }
        public string jgffph { get { return _v.TryGetValue("jgffph", out var v) ? v : null; } set { _v["jgffph"] = value; NotifyPropertyChanged("jgffph"); } }
        public string jldw { get { return _v.TryGetValue("jldw", out var v) ? v : null; } set { _v["jldw"] = value; NotifyPropertyChanged("jldw"); } }
        public string jldwykjzmmc { get { return _v.TryGetValue("jldwykjzmmc", out var v) ? v : null; } set { _v["jldwykjzmmc"] = value; NotifyPropertyChanged("jldwykjzmmc"); } }
        public string sl { get { return _v.TryGetValue("sl", out var v) ? v : null; } set { _v["sl"] = value; NotifyPropertyChanged("sl"); } }
        public string jgfje { get { return _v.TryGetValue("jgfje", out var v) ? v : null; } set { _v["jgfje"] = value; NotifyPropertyChanged("jgfje"); } }
        public string inv_no { get { return _v.TryGetValue("inv_no", out var v) ? v : null; } set { _v["inv_no"] = value; NotifyPropertyChanged("inv_no"); } }
        public string bgd_no { get { return _v.TryGetValue("bgd_no", out var v) ? v : null; } set { _v["bgd_no"] = value; NotifyPropertyChanged("bgd_no"); } }
        public string cmcode { get { return _v.TryGetValue("cmcode", out var v) ? v : null; } set { _v["cmcode"] = value; NotifyPropertyChanged("cmcode"); } }
        public string cmname { get { return _v.TryGetValue("cmname", out var v) ? v : null; } set { _v["cmname"] = value; NotifyPropertyChanged("cmname"); } }
        public string cmunit { get { return _v.TryGetValue("cmunit", out var v) ? v : null; } set { _v["cmunit"] = value; NotifyPropertyChanged("cmunit"); } }
        public string qnt { get { return _v.TryGetValue("qnt", out var v) ? v : null; } set { _v["qnt"] = value; NotifyPropertyChanged("qnt"); } }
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
        /// Changes to Selected are announced the same way as the columns, so a bound check box
        /// stays in step.
        /// </summary>
        public bool Selected { get { return _selected; } set { _selected = value; NotifyPropertyChanged("Selected"); } }

        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing when there are no
        /// subscribers. Every setter calls it after storing, so handlers read the new value.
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
            return "bgdh"; // the table's key column (the edit dialog's key field); the record's GUID is stored there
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
            // An unknown label returns null rather than throwing. The string cast holds because
            // only string properties carry a label.
            return property == null ? null : (string)property.GetValue(this, null);
        }
    }
}
