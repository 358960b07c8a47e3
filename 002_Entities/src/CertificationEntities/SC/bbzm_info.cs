/*
 * Holds one record's values as string properties. Several carry a Property marker that names a
 * role: Key, SBFlag, SHFlag or ss_ym. The lookup methods at the end find values by that marker
 * rather than by property name. Each one walks the public properties through reflection, reads the
 * first custom attribute of each, and returns the first property whose marker text matches. Only
 * the Selected setter raises PropertyChanged; every other setter stores its value without
 * notifying listeners.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Entities.Annotations;
using Entities;
#pragma warning disable 1591

namespace CertificationEntities.SC
{
    /// <summary>
    ///     [bbzm_info]的entity.
    /// </summary>
    public class bbzm_info : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing field for Selected, the only property whose setter notifies listeners.
        /// </summary>
        private bool _Selected;
        private string _bbzm_ID;
        private string _bsy;
        private string _flag;
        private string _ss_ym;
        private string _no;
        private string _note;
        private string _sb_flag;
        private string _sb_no;
        private string _sb_rsv;
        private string _sh_flag;
        private string _yzm_code;
        private string _yzm_no;
        private string _ycj_no;
        private string _ycj_swname;
        private string _UpdateTime;

        /// <summary>
        /// Several public names differ from their fields: Remark stores _note, UnitNo stores
        /// _ycj_no, StatusFlag stores _flag and SystemTag stores _bsy. Anyone tracing a field must
        /// follow these mappings.
        /// </summary>
        public string Remark
        {
            get { return _note; }
            set { _note = value; }
        }

        public string UnitNo
        {
            get { return _ycj_no; }
            set { _ycj_no = value; }
        }

        public string ycj_swname
        {
            get { return _ycj_swname; }
            set { _ycj_swname = value; }
        }

        /// <summary>
        /// GetSBFlagValue finds this property through its SBFlag marker, not through its name.
        /// </summary>
        [Property("SBFlag")]
        public string sb_flag
        {
            get { return _sb_flag; }
            set { _sb_flag = value; }
        }

        /// <summary>
        /// SHFlag has no dedicated getter, so its value is reached through GetValue("SHFlag").
        /// </summary>
        [Property("SHFlag")]
        public string sh_flag
        {
            get { return _sh_flag; }
            set { _sh_flag = value; }
        }

        public string StatusFlag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string ReservedField
        {
            get { return _sb_rsv; }
            set { _sb_rsv = value; }
        }

        public string SystemTag
        {
            get { return _bsy; }
            set { _bsy = value; }
        }

        /// <summary>
        /// The Key marker makes Id the property that GetPrimaryKeyName and GetPrimaryKeyValue find.
        /// Moving this attribute to another property changes the key both methods report.
        /// </summary>
        [Property("Key")]
        public string Id
        {
            get { return _bbzm_ID; }
            set { _bbzm_ID = value; }
        }

        /// <summary>
        /// The marker text matches the field name, so GetValue("ss_ym") returns SsYm.
        /// </summary>
        [Property("ss_ym")]
        public string SsYm
        {
            get { return _ss_ym; }
            set { _ss_ym = value; }
        }

        public string SbNo
        {
            get { return _sb_no; }
            set { _sb_no = value; }
        }

        public string Number
        {
            get { return _no; }
            set { _no = value; }
        }

        public string yzm_code
        {
            get { return _yzm_code; }
            set { _yzm_code = value; }
        }

        public string VerificationNo
        {
            get { return _yzm_no; }
            set { _yzm_no = value; }
        }

        public string UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; }
        }

        /// <summary>
        /// 数据改变后触发的事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 然后需要手动实现它，命名需要与属性变量一样
        /// </summary>
        /// <param name="propertyName"></param>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// 取得当前对象的主键字段名
        /// </summary>
        /// <returns>主键字段名</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyName()
        {
            // Only attributes declared on each property itself are read (inherit is false), and
            // only the first of them is checked. A property whose Key marker is not first in its
            // list is therefore not found. The result is the property name, for example "Id" in
            // this class, not its value.
            foreach (var item in this.GetType().GetProperties())
            {
                var attrs = item.GetCustomAttributes(false);
                // Unmarked properties such as Remark or UnitNo have no attributes and are skipped.
                if (attrs.Length <= 0)
                {
                    continue;
                }

                if ((attrs[0] as Property).Value == "Key") return item.Name;
            }
            return null;
        }

        /// <summary>
        /// 取得当前对象的主键字段值
        /// </summary>
        /// <returns>主键字段值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetPrimaryKeyValue()
        {
            // This uses the same search as GetPrimaryKeyName but reads the matched property's
            // current value from this instance.
            foreach (var item in this.GetType().GetProperties())
            {
                var attrs = item.GetCustomAttributes(false);
                if (attrs.Length <= 0)
                {
                    continue;
                }

                // A Key property whose value is null gives null, as does a class with no property
                // carrying the Key marker.
                if ((attrs[0] as Property).Value == "Key") return item.GetValue(this, null)?.ToString();
            }
            return null;
        }

        /// <summary>
        /// 取得当前对象的SBFlag标记字段值
        /// </summary>
        /// <returns>SBFlag标记字段值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSBFlagValue()
        {
            // The same marker search, keyed on "SBFlag", so it returns the sb_flag text.
            foreach (var item in this.GetType().GetProperties())
            {
                var attrs = item.GetCustomAttributes(false);
                if (attrs.Length <= 0)
                {
                    continue;
                }

                // This returns sb_flag as text. As with the key, a null flag value gives null.
                if ((attrs[0] as Property).Value == "SBFlag") return item.GetValue(this, null)?.ToString();
            }
            return null;
        }

        /// <summary>
        /// 根据指定标记取得值
        /// </summary>
        /// <param name="value">指定标记</param>
        /// <returns>返回值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {

            // This is the general form of the value getters above; for example, GetValue("Key")
            // gives the same result as GetPrimaryKeyValue.
            foreach (var item in this.GetType().GetProperties())
            {
                var attrs = item.GetCustomAttributes(false);
                if (attrs.Length <= 0)
                {
                    continue;
                }

                // The comparison is exact and case-sensitive. GetValue("SBFlag") returns sb_flag,
                // while GetValue("sbflag") returns null, as does any tag no property carries.
                if ((attrs[0] as Property).Value == value) return item.GetValue(this, null)?.ToString();
            }
            return null;
        }
    }
}
#pragma warning restore 1591
