/*
 * Holds one record of string, date, decimal and flag values and raises PropertyChanged from most
 * setters so that bound views can refresh. Some properties carry an Entities.Property tag ("Key",
 * "ss_ym", "SBFlag" or "SHFlag"). The four methods at the end use reflection to find the property
 * with a given tag and return either its name or its value as a string. Each lookup reads only the
 * first attribute on a property and returns null when no property carries the tag.
 */
using System;
using System.ComponentModel;
using Entities.Annotations;
namespace CertificationEntities.SC
{
    public class wtck_info : INotifyPropertyChanged,IDataInfo
    {
        #region 构造函数
        /// <summary>
        /// Nothing is initialised, so every string starts as null, lj_date as DateTime.MinValue,
        /// Amount as zero and Selected as false.
        /// </summary>
        public wtck_info()
        { 
        
        }
        #endregion

            #region   Public Field Definition

		private   String m_wtck_ID; 
        /// <summary>
        /// GetPrimaryKeyName and GetPrimaryKeyValue both look for the "Key" tag, so moving it to
        /// another property changes what they return. Unlike most setters here, this one raises no
        /// PropertyChanged.
        /// </summary>
        [Entities.Property("Key")]
		public string RecordId
		{
			get { return m_wtck_ID; }
			set { m_wtck_ID = value; }
		}

		private String m_ss_ym; 
        /// <summary>
        /// The tag text matches the property name here, so GetValue("ss_ym") returns this value.
        /// </summary>
        [Entities.Property("ss_ym")]
		public string ss_ym
		{
			get { return m_ss_ym; }
			set { 
			    m_ss_ym = value;
			     NotifyPropertyChanged("ss_ym");
                }
		}

		private String m_sb_no; 
		/// <summary>
		/// The event is raised as "sb_no", not "SocialInsuranceNumber". The other renamed
		/// properties below do the same (Number raises "no", ContractNumber raises "dlxy_no"), so a
		/// listener that filters on PropertyName must compare against these short names.
		/// </summary>
		public string SocialInsuranceNumber
		{
			get { return m_sb_no; }
			set { 
			    m_sb_no = value;
			     NotifyPropertyChanged("sb_no");
                }
		}

		private String m_no; 
		public string Number
		{
			get { return m_no; }
			set { 
			    m_no = value;
			     NotifyPropertyChanged("no");
                }
		}

		private String m_st_nsrdj; 
		public string TaxpayerRegistrationNumber
		{
			get { return m_st_nsrdj; }
			set { 
			    m_st_nsrdj = value;
			     NotifyPropertyChanged("st_nsrdj");
                }
		}

		private String m_st_cpname; 
		public string st_cpname
		{
			get { return m_st_cpname; }
			set { 
			    m_st_cpname = value;
			     NotifyPropertyChanged("st_cpname");
                }
		}

		private String m_st_cpcode; 
		public string st_cpcode
		{
			get { return m_st_cpcode; }
			set { 
			    m_st_cpcode = value;
			     NotifyPropertyChanged("st_cpcode");
                }
		}

		private String m_item_no; 
		public string item_no
		{
			get { return m_item_no; }
			set { 
			    m_item_no = value;
			     NotifyPropertyChanged("item_no");
                }
		}

		private String m_dlxy_no; 
		public string ContractNumber
		{
			get { return m_dlxy_no; }
			set { 
			    m_dlxy_no = value;
			     NotifyPropertyChanged("dlxy_no");
                }
		}

		private String m_bgd_no; 
		public string ReportNumber
		{
			get { return m_bgd_no; }
			set { 
			    m_bgd_no = value;
			     NotifyPropertyChanged("bgd_no");
                }
		}

		private DateTime m_lj_date; 
		/// <summary>
		/// This is stored as a DateTime, so when it has not been set it reads DateTime.MinValue
		/// rather than null.
		/// </summary>
		public DateTime lj_date
		{
			get { return m_lj_date; }
			set { 
			    m_lj_date = value;
			     NotifyPropertyChanged("lj_date");
                }
		}

		private String m_cmcode; 
		public string cmcode
		{
			get { return m_cmcode; }
			set { 
			    m_cmcode = value;
			     NotifyPropertyChanged("cmcode");
                }
		}

		private String m_cmname; 
		public string cmname
		{
			get { return m_cmname; }
			set { 
			    m_cmname = value;
			     NotifyPropertyChanged("cmname");
                }
		}

		private String m_bicode_ID; 
		public string bicode_ID
		{
			get { return m_bicode_ID; }
			set { 
			    m_bicode_ID = value;
			     NotifyPropertyChanged("bicode_ID");
                }
		}

		private String m_bicode; 
		public string bicode
		{
			get { return m_bicode; }
			set { 
			    m_bicode = value;
			     NotifyPropertyChanged("bicode");
                }
		}

		private String m_biname; 
		public string biname
		{
			get { return m_biname; }
			set { 
			    m_biname = value;
			     NotifyPropertyChanged("biname");
                }
		}

		private Decimal m_amt; 
		/// <summary>
		/// This property has no tag, so GetValue("amt") returns null rather than the amount.
		/// </summary>
		public decimal Amount
		{
			get { return m_amt; }
			set { 
			    m_amt = value;
			     NotifyPropertyChanged("amt");
                }
		}

		private String m_sb_swname; 
		public string sb_swname
		{
			get { return m_sb_swname; }
			set { 
			    m_sb_swname = value;
			     NotifyPropertyChanged("sb_swname");
                }
		}

		private String m_note; 
		public string Note
		{
			get { return m_note; }
			set { 
			    m_note = value;
			     NotifyPropertyChanged("note");
                }
		}

		private String m_ycj_no; 
		public string VoucherNumber
		{
			get { return m_ycj_no; }
			set { 
			    m_ycj_no = value;
			     NotifyPropertyChanged("ycj_no");
                }
		}

		private String m_sb_flag; 
        /// <summary>
        /// The "SBFlag" tag is what GetSBFlagValue and GetValue("SBFlag") search for.
        /// </summary>
        [Entities.Property("SBFlag")]
		public string sb_flag
		{
			get { return m_sb_flag; }
			set { 
			    m_sb_flag = value;
			     NotifyPropertyChanged("sb_flag");
                }
		}

		private String m_sh_flag; 
        /// <summary>
        /// No dedicated method reads this flag; GetValue("SHFlag") returns it.
        /// </summary>
        [Entities.Property("SHFlag")]
		public string sh_flag
		{
			get { return m_sh_flag; }
			set { 
			    m_sh_flag = value;
			     NotifyPropertyChanged("sh_flag");
                }
		}

		private String m_flag; 
		public string Flag
		{
			get { return m_flag; }
			set { 
			    m_flag = value;
			     NotifyPropertyChanged("flag");
                }
		}

		private String m_sb_rsv; 
		public string SocialInsuranceReserve
		{
			get { return m_sb_rsv; }
			set { 
			    m_sb_rsv = value;
			     NotifyPropertyChanged("sb_rsv");
                }
		}

		private String m_rsv_str; 
		public string rsv_str
		{
			get { return m_rsv_str; }
			set { 
			    m_rsv_str = value;
			     NotifyPropertyChanged("rsv_str");
                }
		}

		private String m_dzsbh; 
		public string ElectronicReceiptCode
		{
			get { return m_dzsbh; }
			set { 
			    m_dzsbh = value;
			     NotifyPropertyChanged("dzsbh");
                }
		}

		private String m_BSY; 
		public string BusinessType
		{
			get { return m_BSY; }
			set { 
			    m_BSY = value;
			     // The lowercase "bsy" is raised even though the field is m_BSY.
			     NotifyPropertyChanged("bsy");
                }
		}

		private String m_AddTime; 
		/// <summary>
		/// The time is kept as a string, so no date parsing or validation happens here.
		/// </summary>
		public string AddTime
		{
			get { return m_AddTime; }
			set { 
			    m_AddTime = value;
			     NotifyPropertyChanged("AddTime");
                }
		}

		/// <summary>
		/// This setter raises no PropertyChanged, unlike AddTime, so bound views are not told when
		/// it changes.
		/// </summary>
		private String m_UpdateTime; 
		public string UpdateTime
		{
			get { return m_UpdateTime; }
			set { 
			    m_UpdateTime = value;
			    }
		}

		private bool m_Selected;
		/// <summary>
		/// This property has no tag, so the reflection lookups never return it.
		/// </summary>
		public bool Selected
		{
			get { return m_Selected; }
			set { 
			    m_Selected = value;
			     NotifyPropertyChanged("Selected");
                }
		}

		#endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// 返回主键的名字
        /// <remarks>如果有主键，返回主键变量的名字。</remarks>
        /// </summary>
        /// <returns>如果有主键，返回主键变量的名字，没有返回空</returns>
        public string GetPrimaryKeyName()
        {
            // For this class the loop stops at RecordId, the property tagged "Key", and returns
            // the string "RecordId".
            System.Type entityType = this.GetType();

            foreach (System.Reflection.PropertyInfo pi in entityType.GetProperties())
            {
                // Properties without attributes give an empty array and fail the Length check. For
                // the others only atts[0] is compared, so a tag in a later attribute position is
                // never matched.
                var atts = pi.GetCustomAttributes(false) as object[];

                if (atts.Length > 0)
                {
                    if ((atts[0] as Entities.Property).Value == "Key")
                    {
                        return pi.Name; //说明：返回变量名，而不是主键的值，主键的值可以用GetPrimaryKeyValue()
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 返回主键的值
        /// <remarks>如果有主键，返回主键的值。</remarks>
        /// </summary>
        /// <returns>如果有主键，返回主键的值，否则返回空</returns>
        public string GetPrimaryKeyValue()
        {
            // The key's value is returned rather than its name. For example, RecordId = "A1" gives
            // "A1".
            System.Type entityType = this.GetType();

            foreach (System.Reflection.PropertyInfo pi in entityType.GetProperties())
            {
                var atts = pi.GetCustomAttributes(false) as object[];

                if (atts.Length > 0)
                {
                    if ((atts[0] as Entities.Property).Value == "Key")
                    {
                        // A key that is still null gives null.
                        var keyValue = pi.GetValue(this, null);
                        return keyValue == null ? null : keyValue.ToString();
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// 得到表示申报标志的字段的值
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            System.Type entityType = this.GetType();

            // This method repeats the key lookup but matches the "SBFlag" tag, so it returns the
            // value of sb_flag.
            foreach (System.Reflection.PropertyInfo pi in entityType.GetProperties())
            {
                var atts = pi.GetCustomAttributes(false) as object[];

                if (atts.Length > 0)
                {
                    if ((atts[0] as Entities.Property).Value == "SBFlag")
                    {
                        // If sb_flag has not been set, its value is null and null is returned.
                        var flagValue = pi.GetValue(this, null);
                        return flagValue == null ? null : flagValue.ToString();
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// 通过传入value参数的字符串值，决定返回哪个变量的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetValue(string value)
        {
            System.Type entityType = this.GetType();

            // The argument is matched against tags, not property names, using case-sensitive
            // string ==. GetValue("SHFlag") returns sh_flag, whereas GetValue("sh_flag") and
            // GetValue("shflag") both return null.
            foreach (System.Reflection.PropertyInfo pi in entityType.GetProperties())
            {
                var atts = pi.GetCustomAttributes(false) as object[];

                if (atts.Length > 0)
                {
                    if ((atts[0] as Entities.Property).Value == value)
                    {
                        var propValue = pi.GetValue(this, null);
                        // Non-string properties are converted with ToString(). For example, a
                        // DateTime is formatted using the current culture.
                        return propValue == null ? null : propValue.ToString();
                    }
                }
            }

            // A null result can mean either that no property carries the tag or that the tagged
            // property's value is null.
            return null;
        }
    }

}
