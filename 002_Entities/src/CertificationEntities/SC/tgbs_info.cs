/*
 * Holds one declaration record as a bindable object: each public property keeps its value in a
 * private field, and most setters raise PropertyChanged through NotifyPropertyChanged so bound
 * views see edits. A few properties carry a Property attribute tag ("Key", "ss_ym", "SBFlag",
 * "SHFlag"). The reflection helpers at the end find a property by that tag rather than by its name
 * and return its current value as a string, or null. GetPrimaryKeyName and GetPrimaryKeyValue
 * resolve to tgbs_ID, GetSBFlagValue to sb_flag, and GetValue to whichever tagged property matches
 * its argument. No call order is needed, because each helper reads the live state on every call.
 */
using System;
using System.ComponentModel;

using Entities;
using Entities.Annotations;
using System.Xml.Serialization;

namespace CertificationEntities.SC
{
	/// <summary>
	/// 提供给前段和BLL使用的业务对象
	/// </summary>
	public class tgbs_info :INotifyPropertyChanged,IDataInfo
	{
		#region Model
		/// <summary>
		/// Backing fields for the properties below. Strings and the nullable _rk_date start as
		/// null, decimals start at zero, _lj_date starts at DateTime.MinValue and _Selected at
		/// false until something assigns them.
		/// </summary>
		private string tgbs_id;
        private string _ss_ym;
		private string _sb_no;
		private string _no;
		private string hgcode_id;
		private string _hgdm;
		private string _hgcode;
		private string _hgname;
		private DateTime _lj_date;
		private string _bgd_no;
		private string _dlzm_no;
		private string _hxd_no;
		private string _inv_no;
		private string _zyfp_no;
		private string _cmcode;
		private string _cmname;
		private string _hgcmname;
		private string _dwcode;
        private string _cmunit;
        private decimal _bg_qnt;
		private decimal _yckjh_amt;
		private decimal _ytse;
		private decimal _ytxfsse;
		private decimal _ts_amt;
		private string _ts_ym;
		private decimal _th_qnt;
		private decimal _usd_amt;
		private decimal _ckjh_amt;
		private decimal _tsl;
		private decimal _mdtse;
		private decimal _ycjmdtse;
		private string _cj_ym;
		private decimal _ybse;
		private decimal _ybxfsse;
		private string _jks_no;
		private DateTime? _rk_date;
		private string _hgqyDm;
		private string _nsrmc;
        private string _wttyzm_no;
        private string _ywlx;
		private string _note;
		private string _ycj_no;
		private string _sb_flag;
		private string _sh_flag;
		private string _flag;
		private string _dzsbh;
		private string _sb_rsv;
        private string _bsy;
		private string _AddTime;
		private string _UpdateTime;
		private bool _Selected=false;
			/// <summary>
		/// tgbs_ID
		/// </summary>
		[Property( "Key")]
        public string tgbs_ID
		{
			// Assigning the key raises no change notification. Its "Key" tag is what lets
			// GetPrimaryKeyName return "tgbs_ID" and GetPrimaryKeyValue return this value.
			set{ tgbs_id = value;}
			get{return tgbs_id;}
		}
		/// <summary>
		/// 申报月份
		/// </summary>
		[Property("ss_ym")]
        public string ss_ym
		{
			// The tag text here equals the property name, so GetValue("ss_ym") returns this month
			// string.
			set{ _ss_ym = value;  NotifyPropertyChanged("ss_ym"); }
			get{return _ss_ym;}
		}
		/// <summary>
		/// 保税申报号
		/// </summary>
		public string sb_no
		{
			// Untagged properties such as this one can only be read directly. GetValue matches
			// attribute tags, not property names, so GetValue("sb_no") returns null.
			set{ _sb_no = value;  NotifyPropertyChanged("sb_no"); }
			get{return _sb_no;}
		}
		/// <summary>
		/// 统计平台分配账册编号
		/// </summary>
		public string no
		{
			set{ _no = value;  NotifyPropertyChanged("no"); }
			get{return _no;}
		}
		/// <summary>
		/// 合格企业编码（CC+13位社会信用代码）
		/// </summary>
		public string hgcode_ID
		{
			set{ hgcode_id = value;  NotifyPropertyChanged("hgcode_id"); }
			get{return hgcode_id;}
		}
		/// <summary>
		/// 合格证代码
		/// </summary>
		public string hgDm
		{
			set{ _hgdm = value;  NotifyPropertyChanged("hgdm"); }
			get{return _hgdm;}
		}
		/// <summary>
		/// 进出口企业编码（深圳关区代码+10位工商注册号码）
		/// </summary>
		public string hgcode
		{
			set{ _hgcode = value;  NotifyPropertyChanged("hgcode"); }
			get{return _hgcode;}
		}
		/// <summary>
		/// 进出口企业名称
		/// </summary>
		public string hgname
		{
			set{ _hgname = value;  NotifyPropertyChanged("hgname"); }
			get{return _hgname;}
		}
		/// <summary>
		/// 入库或报关单日期
		/// </summary>
		public DateTime lj_date
		{
			// Being a non-nullable DateTime, an unassigned value reads as DateTime.MinValue rather
			// than null. Callers must test for that value, unlike rk_date.
			set{ _lj_date = value;  NotifyPropertyChanged("lj_date"); }
			get{return _lj_date;}
		}
		/// <summary>
		/// 报关单、交货单编号
		/// </summary>
		public string bgd_no
		{
			set{ _bgd_no = value;  NotifyPropertyChanged("bgd_no"); }
			get{return _bgd_no;}
		}
		/// <summary>
		/// 担落证明编号
		/// </summary>
		public string dlzm_no
		{
			set{ _dlzm_no = value;  NotifyPropertyChanged("dlzm_no"); }
			get{return _dlzm_no;}
		}
		/// <summary>
		/// 货验单编号
		/// </summary>
		public string hxd_no
		{
			set{ _hxd_no = value;  NotifyPropertyChanged("hxd_no"); }
			get{return _hxd_no;}
		}
		/// <summary>
		/// 发票
		/// </summary>
		public string inv_no
		{
			set{ _inv_no = value;  NotifyPropertyChanged("inv_no"); }
			get{return _inv_no;}
		}
        public string zyfp_no
        {
            // Like the other setters, this stores the value before notifying, so a handler that
            // reads the property sees the new value.
            set { _zyfp_no = value; NotifyPropertyChanged("zyfp_no"); }
            get { return _zyfp_no; }
        }
        
        /// <summary>
        /// 账册商品编码（海关商品编码）
        /// </summary>
        public string cmcode
		{
			set{ _cmcode = value;  NotifyPropertyChanged("cmcode"); }
			get{return _cmcode;}
		}
		/// <summary>
		/// 账册商品名称
		/// </summary>
		public string cmname
		{
			set{ _cmname = value;  NotifyPropertyChanged("cmname"); }
			get{return _cmname;}
		}
		/// <summary>
		/// 合格证商品序号（商品编码＋HG＋校验位）
		/// </summary>
		public string hgcmname
		{
			set{ _hgcmname = value;  NotifyPropertyChanged("hgcmname"); }
			get{return _hgcmname;}
		}
		public string dwcode
		{
			set{ _dwcode = value;  NotifyPropertyChanged("dwCode"); }
			get{return _dwcode;}
		}
		public string cmunit
        {
            set { _cmunit = value; NotifyPropertyChanged("cmUnit"); }
            get { return _cmunit; }
        }
        /// <summary>
        /// 报关商品量
        /// </summary>
        public decimal bg_qnt
		{
			// Decimal amounts default to 0, so a zero read here cannot be told apart from a value
			// that was never filled in.
			set{ _bg_qnt = value;  NotifyPropertyChanged("bg_qnt"); }
			get{return _bg_qnt;}
		}
		/// <summary>
		/// 原出口加貸稅額
		/// </summary>
		public decimal yckjh_amt
		{
			set{ _yckjh_amt = value;  NotifyPropertyChanged("yckjh_amt"); }
			get{return _yckjh_amt;}
		}
		/// <summary>
		/// 原出口退税率
		/// </summary>
		public decimal ytse
		{
			set{ _ytse = value;  NotifyPropertyChanged("ytse"); }
			get{return _ytse;}
		}
		/// <summary>
		/// 原出口退消费税额
		/// </summary>
		public decimal ytxfsse
		{
			set{ _ytxfsse = value;  NotifyPropertyChanged("ytxfsse"); }
			get{return _ytxfsse;}
		}
		/// <summary>
		/// 调税金额
		/// </summary>
		public decimal ts_amt
		{
			set{ _ts_amt = value;  NotifyPropertyChanged("ts_amt"); }
			get{return _ts_amt;}
		}
		/// <summary>
		/// 调税年月
		/// </summary>
		public string ts_ym
		{
			set{ _ts_ym = value;  NotifyPropertyChanged("ts_ym"); }
			get{return _ts_ym;}
		}
		/// <summary>
		/// 调税数量
		/// </summary>
		public decimal th_qnt
		{
			set{ _th_qnt = value;  NotifyPropertyChanged("th_qnt"); }
			get{return _th_qnt;}
		}
		/// <summary>
		/// 美元金额
		/// </summary>
		public decimal usd_amt
		{
			set{ _usd_amt = value;  NotifyPropertyChanged("usd_amt"); }
			get{return _usd_amt;}
		}
		/// <summary>
		/// 出口退税率
		/// </summary>
		public decimal ckjh_amt
		{
			set{ _ckjh_amt = value;  NotifyPropertyChanged("ckjh_amt"); }
			get{return _ckjh_amt;}
		}
		/// <summary>
		/// 退税率
		/// </summary>
		public decimal tsl
		{
			set{ _tsl = value;  NotifyPropertyChanged("tsl"); }
			get{return _tsl;}
		}
		//累计已申报免抵税额
		public decimal mdtse
		{
			set{ _mdtse = value;  NotifyPropertyChanged("mdtse"); }
			get{return _mdtse;}
		}
		/// <summary>
		/// 已出口加貸稅額
		/// </summary>
		public decimal ycjmdtse
		{
			set{ _ycjmdtse = value;  NotifyPropertyChanged("ycjmdtse"); }
			get{return _ycjmdtse;}
		}
		/// <summary>
		/// 出口年月
		/// </summary>
		public string cj_ym
		{
			set{ _cj_ym = value;  NotifyPropertyChanged("cj_ym"); }
			get{return _cj_ym;}
		}
		/// <summary>
		/// 免抵税额
		/// </summary>
		public decimal ybse
		{
			set{ _ybse = value;  NotifyPropertyChanged("ybse"); }
			get{return _ybse;}
		}
		/// <summary>
		/// 已出口退消费税额
		/// </summary>
		public decimal ybxfsse
		{
			set{ _ybxfsse = value;  NotifyPropertyChanged("ybxfsse"); }
			get{return _ybxfsse;}
		}
		/// <summary>
		/// 进口退税证明编号
		/// </summary>
		public string jks_no
		{
			set{ _jks_no = value;  NotifyPropertyChanged("jks_no"); }
			get{return _jks_no;}
		}
		/// <summary>
		/// 入库日期
		/// </summary>
		public DateTime? rk_date
		{
			// Nullable, so null here means no date was set, which lj_date cannot express.
			set{ _rk_date = value;  NotifyPropertyChanged("rk_date"); }
			get{return _rk_date;}
		}
		/// <summary>
		/// 合格证企业代码
		/// </summary>
		public string hgqyDm
		{
			set{ _hgqyDm = value;  NotifyPropertyChanged("hgqydm"); }
			get{return _hgqyDm;}
		}
		/// <summary>
		/// 纳税人名称
		/// </summary>
		public string nsrmc
		{
			set{ _nsrmc = value;  NotifyPropertyChanged("nsrmc"); }
			get{return _nsrmc;}
		}
		/// <summary>
		/// 委托代理证明编号
		/// </summary>
		public string wttyzm_no
		{
			set{ _wttyzm_no = value;  NotifyPropertyChanged("wttyzm_no"); }
			get{return _wttyzm_no;}
		}
		/// <summary>
		/// 业务类型（申报地免抵增值税）
		/// </summary>
		public string ywlx
		{
			set{ _ywlx = value;  NotifyPropertyChanged("ywlx"); }
			get{return _ywlx;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string note
		{
			set{ _note = value;  NotifyPropertyChanged("note"); }
			get{return _note;}
		}
		/// <summary>
		/// 原出境单编号
		/// </summary>
		public string ycj_no
		{
			set{ _ycj_no = value;  NotifyPropertyChanged("ycj_no"); }
			get{return _ycj_no;}
		}
		/// <summary>
		/// 申报标识
		/// </summary>
		[Property("SBFlag")]
        public string sb_flag
		{
			// Tagged "SBFlag", so GetSBFlagValue() and GetValue("SBFlag") both return this string,
			// or null when it is unset.
			set{ _sb_flag = value; NotifyPropertyChanged("sb_flag"); }
			get{return _sb_flag;}
		}
		/// <summary>
		/// 审核通过标识
		/// </summary>
		[Property("SHFlag")]
        public string sh_flag
		{
			// Reached through GetValue("SHFlag"). GetValue("sh_flag") returns null because lookups
			// compare against the tag text.
			set{ _sh_flag = value;  NotifyPropertyChanged("sh_flag"); }
			get{return _sh_flag;}
		}
		/// <summary>
		/// 增消标识
		/// </summary>
		public string flag
		{
			set{ _flag = value;  NotifyPropertyChanged("flag"); }
			get{return _flag;}
		}
		/// <summary>
		/// 电子申报号
		/// </summary>
		public string dzsbh
		{
			set{ _dzsbh = value;  NotifyPropertyChanged("dzsbh"); }
			get{return _dzsbh;}
		}
		/// <summary>
		/// 申报预留字段
		/// </summary>
		public string sb_rsv
		{
			set{ _sb_rsv = value;  NotifyPropertyChanged("sb_rsv"); }
			get{return _sb_rsv;}
		}
        public string bsy
        {
            set { _bsy = value; NotifyPropertyChanged("bsy"); }
            get { return _bsy; }
        }

        public string AddTime
		{
			// AddTime and UpdateTime are plain strings with no change notification and no tag, so
			// none of the lookup helpers return them.
			set{ _AddTime = value; }
			get{return _AddTime;}
		}
		public string UpdateTime
		{
			set{ _UpdateTime = value; }
			get{return _UpdateTime;}
		}

		public bool Selected{
			// Raises notification like the data properties but carries no tag, so the reflection
			// helpers never see it.
			set{ _Selected = value;  NotifyPropertyChanged("Selected");}
			get{return _Selected;}
		}
		#endregion Model

			#region Serializable
		/// <summary>
		/// Raised by NotifyPropertyChanged with the name string each setter passes in; there are no
		/// subscribers until a binding or caller attaches one.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local means that a handler removed between the null check
			// and the call cannot turn the invocation into a null call. With no subscribers,
			// nothing is raised. The method is virtual, so a derived class can intercept every
			// notification.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion	
			

		#region 自定义方法
        /// <summary>
        /// 获取主键属性名
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            // this.GetType() gives the runtime type, so a derived class's public properties, and
            // its tags, are scanned as well. For this class the loop stops at tgbs_ID.
            foreach (System.Reflection.PropertyInfo propertyInfo in this.GetType().GetProperties())
            {
                object[] propAttrs = propertyInfo.GetCustomAttributes(false);
                // Properties with no attributes at all are skipped here, which covers every
                // untagged property in this class.
                if (propAttrs.Length > 0)
                {
                    // The C# string == operator is ordinal and case-sensitive, so only the exact
                    // text "Key" marks the primary key.
                    if ((propAttrs[0] as Entities.Property).Value == "Key")//主键
                    {
                        return propertyInfo.Name;
                    }
                }
            }
            // Reached only when no public property carries the "Key" tag.
            return null;
        }
        /// <summary>
        /// 获取Key值
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyValue()
        {
            // Same scan as GetPrimaryKeyName, but this returns the key's value instead of its
            // name. For example, after tgbs_ID = "A1" it returns "A1".
            foreach (System.Reflection.PropertyInfo propertyInfo in this.GetType().GetProperties())
            {
                object[] propAttrs = propertyInfo.GetCustomAttributes(false);
                if (propAttrs.Length > 0)
                {
                    if ((propAttrs[0] as Entities.Property).Value == "Key")//主键
                    {
                        // GetValue returns null when the key is unset, so null is returned for a
                        // record whose tgbs_ID was never assigned.
                        return propertyInfo.GetValue(this, null) == null ? null : propertyInfo.GetValue(this, null).ToString();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 获取申报标识的值
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            // Equivalent to GetValue("SBFlag"); the tag is fixed instead of passed in.
            foreach (System.Reflection.PropertyInfo propertyInfo in this.GetType().GetProperties())
            {
                object[] propAttrs = propertyInfo.GetCustomAttributes(false);
                if (propAttrs.Length > 0)
                {
                    if ((propAttrs[0] as Entities.Property).Value == "SBFlag")
                    {
                        // sb_flag is a string that may be null, so this returns null when the flag
                        // has not been set. The trailing return null means
                        // only that no property carries the "SBFlag" tag.
                        return propertyInfo.GetValue(this, null) == null ? null : propertyInfo.GetValue(this, null).ToString();
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 获取指定标识属性的值
        /// </summary>
        /// <returns></returns>
        public string GetValue(string value)
        {
            // The argument is tag text, not a property name. Example: with sh_flag = "1",
            // GetValue("SHFlag") walks the properties, finds the one whose first attribute reads
            // "SHFlag" and returns "1". GetValue("Key") returns the same result as
            // GetPrimaryKeyValue.
            foreach (System.Reflection.PropertyInfo propertyInfo in this.GetType().GetProperties())
            {
                object[] propAttrs = propertyInfo.GetCustomAttributes(false);
                if (propAttrs.Length > 0)
                {
                    if ((propAttrs[0] as Entities.Property).Value == value)
                    {
                        // Non-string properties are formatted by ToString under the current
                        // culture. The same caveats as above apply: a null value returns null, and only
                        // the first attribute is examined.
                        return propertyInfo.GetValue(this, null) == null ? null : propertyInfo.GetValue(this, null).ToString();
                    }
                }
            }
            // Returned when no property's first attribute matches the requested tag, for example
            // GetValue("note").
            return null;
        }
		#endregion	 
	}
}
