/*
 * Holds one record of string, decimal and flag values as a bindable entity. Each public property
 * wraps a private field, and most setters raise PropertyChanged so a bound view refreshes. A
 * Property attribute tags selected members with a string. Four reflection methods use those tags
 * to find the key name, the key value, the SBFlag value or the value under any given tag. The
 * lookups read the live properties at call time, so they return whatever the setters last stored,
 * and no call order is needed beyond setting values before reading them.
 */
using System;
using Entities;
using Entities.Annotations;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace CertificationEntities.WM
{
    /// <summary>
    /// Implements INotifyPropertyChanged for data binding and IDataInfo. All state lives in the
    /// private fields below, and no setter validates its input. The reflection lookups at the end
    /// answer by tag rather than by property name.
    /// </summary>
    public class ProcessingOfMaterialsExemptionCertificateToWriteOffEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Every string field starts null, so an unset string getter returns null. A tag lookup on
        /// an unset tagged string returns an empty string instead, because Convert.ToString turns a
        /// null object into an empty string.
        /// </summary>
        private string _id;
        private string _ss_ym;
        private string _sb_no;
        private string _no;
        private string _item_no;
        private string _nsrdj_no;
        private string _jgqymc;
        private string _lljg_no;
        private string _hgdjc_no;
        private string _jgffph;
        private string _jldw;
        private string _jldwykjzmmc;
        /// <summary>
        /// Decimal fields start at 0 rather than null, so an unset value cannot be told apart from
        /// a stored zero.
        /// </summary>
        private decimal _sl;
        private decimal _jgfje;
        private string _inv_no;
        private string _bgd_no;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private decimal _qnt;
        private string _note;
        private string _ycj_no;
        private string _sb_flag;
        private string _sh_flag;
        private string _flag;
        private string _sb_rsv;
        private string _dzsbh;
        private string _bsy;
        private string _AddTime;
        private string _UpdateTime;
        /// <summary>
        /// _selected carries no tag, so it is reached only through Selected and never through the
        /// lookups.
        /// </summary>
        private bool _selected;
/// <summary>
/// The "Key" tag makes this the property that GetPrimaryKeyName and GetPrimaryKeyValue find. Its
/// setter raises no change notification, so a bound view does not refresh when the key is
/// reassigned.
/// </summary>
[Property("Key")]
        public string lljghx_ID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _id; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _id = value; }
        }

        /// <summary>
        /// Tagged with its own name, so GetValue("ss_ym") returns this value as a string.
        /// </summary>
        [Property("ss_ym")]
        public string ss_ym
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _ss_ym; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _ss_ym = value; NotifyPropertyChanged("ss_ym"); }
        }

        public string sb_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _sb_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _sb_no = value; NotifyPropertyChanged("sb_no"); }
        }

        public string no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _no = value; NotifyPropertyChanged("no"); }
        }

        public string item_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _item_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _item_no = value; NotifyPropertyChanged("item_no"); }
        }

        public string nsrdj_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _nsrdj_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _nsrdj_no = value; NotifyPropertyChanged("nsrdj_no"); }
        }

        public string jgqymc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _jgqymc; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _jgqymc = value; NotifyPropertyChanged("jgqymc"); }
        }

        public string lljg_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _lljg_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _lljg_no = value; NotifyPropertyChanged("lljg_no"); }
        }

        public string hgdjc_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _hgdjc_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _hgdjc_no = value; NotifyPropertyChanged("hgdjc_no"); }
        }

        public string jgffph
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _jgffph; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _jgffph = value; NotifyPropertyChanged("jgffph"); }
        }

        public string jldw
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _jldw; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _jldw = value; NotifyPropertyChanged("jldw"); }
        }

        public string jldwykjzmmc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _jldwykjzmmc; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _jldwykjzmmc = value; NotifyPropertyChanged("jldwykjzmmc"); }
        }

        public decimal sl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _sl; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _sl = value; NotifyPropertyChanged("sl"); }
        }

        public decimal jgfje
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _jgfje; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _jgfje = value; NotifyPropertyChanged("jgfje"); }
        }

        public string inv_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _inv_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _inv_no = value; NotifyPropertyChanged("inv_no"); }
        }

        public string bgd_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _bgd_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); }
        }

        public string cmcode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _cmcode; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }

        public string cmname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _cmname; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }

        public string cmunit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _cmunit; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }

        public decimal qnt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _qnt; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _qnt = value; NotifyPropertyChanged("qnt"); }
        }

        public string note
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _note; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _note = value; NotifyPropertyChanged("note"); }
        }

        public string ycj_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _ycj_no; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _ycj_no = value; NotifyPropertyChanged("ycj_no"); }
        }

        /// <summary>
        /// The "SBFlag" tag is what GetSBFlagValue searches for, and GetValue("SBFlag") returns the
        /// same result.
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _sb_flag; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
        }

        /// <summary>
        /// Reached through GetValue("SHFlag"), since no dedicated method searches for this tag.
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _sh_flag; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _sh_flag = value; NotifyPropertyChanged("sh_flag"); }
        }

        public string flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _flag; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _flag = value; NotifyPropertyChanged("flag"); }
        }

        public string sb_rsv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _sb_rsv; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _sb_rsv = value; NotifyPropertyChanged("sb_rsv"); }
        }

        public string dzsbh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _dzsbh; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _dzsbh = value; NotifyPropertyChanged("dzsbh"); }
        }

        public string bsy
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _bsy; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _bsy = value; NotifyPropertyChanged("bsy"); }
        }

        public string AddTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _AddTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _AddTime = value; NotifyPropertyChanged("AddTime"); }
        }

        /// <summary>
        /// Unlike the other setters, this one raises no PropertyChanged, so a binding on UpdateTime
        /// keeps showing the old value after a set.
        /// </summary>
        public string UpdateTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _UpdateTime; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _UpdateTime = value; }
        }

        /// <summary>
        /// Selected is not tagged, so the lookups cannot reach it, but it still notifies so a
        /// control bound to it follows changes.
        /// </summary>
        public bool Selected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get { return _selected; }
            [MethodImpl(MethodImplOptions.NoInlining)]

            set { _selected = value; NotifyPropertyChanged("Selected"); }
        }

        /// <summary>
        /// 属性变化事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知界面属性值改变了
        /// </summary>
        /// <param name="propertyName">属性的名称</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            // With no subscribers the setter still stores its value and only the event is skipped.
            // The name passed must match the property's name exactly, or bindings on that property
            // do not refresh.
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the name of the property tagged "Key", which for this class is "lljghx_ID", or
        /// null if no property carries that tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // GetProperties returns the public instance properties anew on every call, and nothing
            // is cached, so each lookup pays the full reflection cost.
            PropertyInfo[] properties = GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                // Only the first custom attribute on each property is read, and its Value is
                // compared with ordinal equality, so case must match: "key" does not match. The
                // MethodImpl attributes sit on the accessors, not the properties, so they are not
                // in this array.
                if (attributes.Length > 0
                && (attributes[0] as Property).Value == "Key")
                {
                    // The first match in reflection order wins, and here exactly one property
                    // carries "Key".
                    return property.Name;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            PropertyInfo[] properties = GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0
                && (attributes[0] as Property).Value == "Key")
                {
                    // Reads through the getter, so the result is _id. A null id comes back as an
                    // empty string, not null, so callers cannot tell it apart from an empty id.
                    return Convert.ToString(property.GetValue(this, null));
                }
            }
            // Null here means no property is tagged "Key", which differs from the empty string
            // returned above for an unset key.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            PropertyInfo[] properties = GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0
                && (attributes[0] as Property).Value == "SBFlag")
                {
                    // For example, with sb_flag set to "1" this returns "1", and with sb_flag
                    // unset it returns an empty string.
                    return Convert.ToString(property.GetValue(this, null));
                }
            }
            return null;
        }

        /// <summary>
        /// Generalises the three lookups above. The argument is a tag, not a property name, so
        /// GetValue("Key") returns the key value, while GetValue("sb_no") finds nothing because
        /// sb_no has no tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            PropertyInfo[] properties = GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo property = properties[i];
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0
                && (attributes[0] as Property).Value == value)
                {
                    return Convert.ToString(property.GetValue(this, null));
                }
            }

            // Null is returned for any tag no property carries, including a null argument, since
            // every tag value shown here is a non-null literal.
            return null;
        }
    }
}
