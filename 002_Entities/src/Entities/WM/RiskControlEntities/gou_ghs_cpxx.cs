/*
 * Holds one record as a bindable object: every property pairs a private backing field with a
 * setter that first stores the value and then calls the inherited NotifyPropertyChanged with the
 * property's name. Shared state is limited to those fields and whatever ParentClass keeps. No
 * member reads another, so properties can be set in any order. No setter validates, trims or
 * compares, so null, empty or repeated values are stored as given, and every assignment raises a
 * notification, even when the value is unchanged.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    public class gou_ghs_cpxx : ParentClass
    {
        /// <summary>
        /// Key
        /// </summary>	
        private string _ghs_cpxx_id;
        /// <summary>
        /// Only this property carries the Property attribute with the "Key" argument, so anything
        /// reading that attribute to find the record's identifier depends on this member keeping
        /// it.
        /// </summary>
        [Property("Key")]
        public string ghs_cpxx_id
        {
            get { return this._ghs_cpxx_id; }
            // The field is assigned before the notification, so a listener that reads ghs_cpxx_id
            // back during the call sees the new value. The literal name must match the property
            // exactly, or listeners receive a name that resolves to no property.
            set { this._ghs_cpxx_id = value; this.NotifyPropertyChanged("ghs_cpxx_id"); }
        }
        /// <summary>
        /// B
        /// </summary>	
        private string _ghs_id;
        public string ghs_id
        {
            get { return this._ghs_id; }
            // Same store-then-notify pattern as above. The name string is not derived from the
            // member, so renaming the property requires editing the literal too.
            set { this._ghs_id = value; this.NotifyPropertyChanged("ghs_id"); }
        }

        /// <summary>
        /// kp
        /// </summary>	
        private string _cmcode;
        public string cmcode
        {
            get { return this._cmcode; }
            set { this._cmcode = value; this.NotifyPropertyChanged("cmcode"); }
        }

        /// <summary>
        /// mc
        /// </summary>	
        private string _cmname;
        public string cmname
        {
            get { return this._cmname; }
            set { this._cmname = value; this.NotifyPropertyChanged("cmname"); }
        }

        /// <summary>
        /// 仿品份
        /// </summary>	
        private string _fx_flag;
        public string fx_flag
        {
            get { return this._fx_flag; }
            set { this._fx_flag = value; this.NotifyPropertyChanged("fx_flag"); }
        }

        /// <summary>
        /// 剂剂
        /// </summary>	
        private string _gzjb;
        public string gzjb
        {
            get { return this._gzjb; }
            set { this._gzjb = value; this.NotifyPropertyChanged("gzjb"); }
        }

        /// <summary>
        /// i期始
        /// </summary>	
        private Nullable<System.DateTime> _st_date;
        /// <summary>
        /// Nullable so an unset date stays null rather than DateTime.MinValue. Nothing here checks
        /// that st_date falls on or before end_date, so a reversed range is stored unchanged.
        /// </summary>
        public Nullable<System.DateTime> st_date
        {
            get { return this._st_date; }
            set { this._st_date = value; this.NotifyPropertyChanged("st_date"); }
        }

        /// <summary>
        /// i期至
        /// </summary>	
        private Nullable<System.DateTime> _end_date;
        public Nullable<System.DateTime> end_date
        {
            get { return this._end_date; }
            set { this._end_date = value; this.NotifyPropertyChanged("end_date"); }
        }

        /// <summary>
        /// 闭因
        /// </summary>	
        private string _djyy;
        public string djyy
        {
            get { return this._djyy; }
            set { this._djyy = value; this.NotifyPropertyChanged("djyy"); }
        }

        /// <summary>
        /// 格规号
        /// </summary>	
        private string _ggxh;
        public string ggxh
        {
            get { return this._ggxh; }
            set { this._ggxh = value; this.NotifyPropertyChanged("ggxh"); }
        }

        /// <summary>
        /// 人申报
        /// </summary>	
        private string _sqr;
        public string sqr
        {
            get { return this._sqr; }
            set { this._sqr = value; this.NotifyPropertyChanged("sqr"); }
        }

        /// <summary>
        /// j期申
        /// </summary>	
        private Nullable<System.DateTime> _sq_date;
        public Nullable<System.DateTime> sq_date
        {
            get { return this._sq_date; }
            set { this._sq_date = value; this.NotifyPropertyChanged("sq_date"); }
        }

        /// <summary>
        /// 建人
        /// </summary>	
        private string _cjr;
        public string cjr
        {
            get { return this._cjr; }
            set { this._cjr = value; this.NotifyPropertyChanged("cjr"); }
        }

        /// <summary>
        /// j期建
        /// </summary>	
        private Nullable<System.DateTime> _cj_date;
        /// <summary>
        /// Like the other dates, cj_date is not filled in automatically: the value is whatever the
        /// caller assigns, and null remains a valid state.
        /// </summary>
        public Nullable<System.DateTime> cj_date
        {
            get { return this._cj_date; }
            set { this._cj_date = value; this.NotifyPropertyChanged("cj_date"); }
        }

        /// <summary>
        /// 人批审
        /// </summary>	
        private string _spr;
        public string spr
        {
            get { return this._spr; }
            set { this._spr = value; this.NotifyPropertyChanged("spr"); }
        }

        /// <summary>
        /// j期批审
        /// </summary>	
        private Nullable<System.DateTime> _sp_date;
        public Nullable<System.DateTime> sp_date
        {
            get { return this._sp_date; }
            set { this._sp_date = value; this.NotifyPropertyChanged("sp_date"); }
        }

        /// <summary>
        /// 见意批审
        /// </summary>	
        private string _spyj;
        public string spyj
        {
            get { return this._spyj; }
            set { this._spyj = value; this.NotifyPropertyChanged("spyj"); }
        }

        /// <summary>
        /// 志标批审
        /// </summary>	
        private string _sp_flag;
        /// <summary>
        /// Flags such as sp_flag, flag and fx_flag are plain strings with no allowed set enforced
        /// here, so any text, including null or empty, is accepted.
        /// </summary>
        public string sp_flag
        {
            get { return this._sp_flag; }
            set { this._sp_flag = value; this.NotifyPropertyChanged("sp_flag"); }
        }

        /// <summary>
        /// 注备
        /// </summary>	
        private string _note;
        public string note
        {
            get { return this._note; }
            set { this._note = value; this.NotifyPropertyChanged("note"); }
        }

        /// <summary>
        /// 志标
        /// </summary>	
        private string _flag;
        public string flag
        {
            get { return this._flag; }
            set { this._flag = value; this.NotifyPropertyChanged("flag"); }
        }

        /// <summary>
        /// 称名工厂
        /// </summary>	
        private string _cgname;
        public string cgname
        {
            get { return this._cgname; }
            set { this._cgname = value; this.NotifyPropertyChanged("cgname"); }
        }
    
        #region 调用方使用的列
        private string _ghsbh;
        /// <summary>
        /// Written in compact one-line form, but it follows the same store-then-notify pattern, so
        /// changes to ghsbh reach listeners like every other property.
        /// </summary>
        public string ghsbh { get { return _ghsbh; } set { _ghsbh = value; this.NotifyPropertyChanged("ghsbh"); } }
        #endregion
    }
}
