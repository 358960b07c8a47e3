using System.ComponentModel;
using System.Reflection;
using Entities;
using Entities.Annotations;
using System.Runtime.CompilerServices;

namespace CertificationEntities.SC
{
	//申报单表
	public class DeclarationRecord2 : INotifyPropertyChanged, IDataInfo
	{
		/// <summary>
		/// The "Key" tag is what GetPrimaryKeyName and GetPrimaryKeyValue search for. Moving it to
		/// another property changes what both of them return.
		/// </summary>
		[Property("Key")]
		///<summary>
		///数据库主键
		///</summary>
		public string GUID { get; set; }
	
		///<summary>
		///税款所属月期
		///</summary>
		private string _ss_ym;

		/// <summary>
		/// GetValue("ss_ym") finds StatementMonth through this tag. Untagged properties cannot be
		/// reached through GetValue at all.
		/// </summary>
		[Property("ss_ym")]
		///<summary>
		///税款所属月期
		///</summary>
		public string StatementMonth
		{
			get { return _ss_ym; }
			set
			{
				_ss_ym = value;
				// The change is raised under the column name "ss_ym", not "StatementMonth". Every
				// setter here does the same with its own column name, so a listener must match on
				// those names.
				NotifyPropertyChanged("ss_ym");
			}
		}
	
		///<summary>
		///申报批次编号
		///</summary>
		private string _sb_no;

		///<summary>
		///申报批次编号
		///</summary>
		public string DeclarationNumber
		{
			get { return _sb_no; }
			set
			{
				_sb_no = value;
				NotifyPropertyChanged("sb_no");
			}
		}
	
		///<summary>
		///序号
		///</summary>
		private string _no;

		///<summary>
		///序号
		///</summary>
		public string RecordNumber
		{
			get { return _no; }
			set
			{
				_no = value;
				NotifyPropertyChanged("no");
			}
		}
	
		///<summary>
		///项目编号
		///</summary>
		private string _item_no;

		///<summary>
		///项目编号
		///</summary>
		public string item_no
		{
			get { return _item_no; }
			set
			{
				_item_no = value;
				NotifyPropertyChanged("item_no");
			}
		}
	
		///<summary>
		///生产销售单位识别号
		///</summary>
		private string _swcode;

		///<summary>
		///生产销售单位识别号
		///</summary>
		public string swcode
		{
			get { return _swcode; }
			set
			{
				_swcode = value;
				NotifyPropertyChanged("swcode");
			}
		}
	
		///<summary>
		///生产销售单位名称
		///</summary>
		private string _swname;

		///<summary>
		///生产销售单位名称
		///</summary>
		public string swname
		{
			get { return _swname; }
			set
			{
				_swname = value;
				NotifyPropertyChanged("swname");
			}
		}
	
		///<summary>
		///纳税登记号
		///</summary>
		private string _nsrdj_no;

		///<summary>
		///纳税登记号
		///</summary>
		public string TaxpayerRegistrationNumber
		{
			get { return _nsrdj_no; }
			set
			{
				_nsrdj_no = value;
				NotifyPropertyChanged("nsrdj_no");
			}
		}
	
		///<summary>
		///生产单位
		///</summary>
		private string _scdw;

		///<summary>
		///生产单位
		///</summary>
		public string ProductionUnit
		{
			get { return _scdw; }
			set
			{
				_scdw = value;
				NotifyPropertyChanged("scdw");
			}
		}
	
		///<summary>
		///海关登记号
		///</summary>
		private string _hgdjc_no;

		///<summary>
		///海关登记号
		///</summary>
		public string CertificateNumber
		{
			get { return _hgdjc_no; }
			set
			{
				_hgdjc_no = value;
				NotifyPropertyChanged("hgdjc_no");
			}
		}
	
		///<summary>
		///报关单号
		///</summary>
		private string _bgd_no;

		///<summary>
		///报关单号
		///</summary>
		public string DeclarationFormNumber
		{
			get { return _bgd_no; }
			set
			{
				_bgd_no = value;
				NotifyPropertyChanged("bgd_no");
			}
		}
	
		///<summary>
		///厂名编号
		///</summary>
		private string _cmcode;

		///<summary>
		///厂名编号
		///</summary>
		public string cmcode
		{
			get { return _cmcode; }
			set
			{
				_cmcode = value;
				NotifyPropertyChanged("cmcode");
			}
		}
	
		///<summary>
		///厂名称
		///</summary>
		private string _cmname;

		///<summary>
		///厂名称
		///</summary>
		public string cmname
		{
			get { return _cmname; }
			set
			{
				_cmname = value;
				NotifyPropertyChanged("cmname");
			}
		}
	
		///<summary>
		///厂单位
		///</summary>
		private string _cmunit;

		///<summary>
		///厂单位
		///</summary>
		public string cmunit
		{
			get { return _cmunit; }
			set
			{
				_cmunit = value;
				NotifyPropertyChanged("cmunit");
			}
		}
	
		///<summary>
		///价款
		///</summary>
		private decimal _jk_amt;

		///<summary>
		///价款
		///</summary>
		public decimal ImportAmount
		{
			// The price, quantity, unit price and amount figures are plain decimals. Setting one
			// never recalculates another, so the caller keeps them consistent.
			get { return _jk_amt; }
			set
			{
				_jk_amt = value;
				NotifyPropertyChanged("jk_amt");
			}
		}
	
		///<summary>
		///价款数量
		///</summary>
		private decimal _jk_qnt;

		///<summary>
		///价款数量
		///</summary>
		public decimal ImportQuantity
		{
			get { return _jk_qnt; }
			set
			{
				_jk_qnt = value;
				NotifyPropertyChanged("jk_qnt");
			}
		}
	
		///<summary>
		///价款单价
		///</summary>
		private decimal _jk_pri;

		///<summary>
		///价款单价
		///</summary>
		public decimal ImportPrice
		{
			get { return _jk_pri; }
			set
			{
				_jk_pri = value;
				NotifyPropertyChanged("jk_pri");
			}
		}
	
		///<summary>
		///价格方式
		///</summary>
		private string _jgfs;

		///<summary>
		///价格方式
		///</summary>
		public string InspectionMethod
		{
			get { return _jgfs; }
			set
			{
				_jgfs = value;
				NotifyPropertyChanged("jgfs");
			}
		}
	
		///<summary>
		///专用发票号
		///</summary>
		private string _zyfp_no;

		///<summary>
		///专用发票号
		///</summary>
		public string SpecialInvoiceNumber
		{
			get { return _zyfp_no; }
			set
			{
				_zyfp_no = value;
				NotifyPropertyChanged("zyfp_no");
			}
		}
	
		///<summary>
		///差率
		///</summary>
		private decimal _ccl;

		///<summary>
		///差率
		///</summary>
		public decimal Proportion
		{
			get { return _ccl; }
			set
			{
				_ccl = value;
				NotifyPropertyChanged("ccl");
			}
		}
	
		///<summary>
		///复出厂编号
		///</summary>
		private string _fccmcode;

		///<summary>
		///复出厂编号
		///</summary>
		public string fccmcode
		{
			get { return _fccmcode; }
			set
			{
				_fccmcode = value;
				NotifyPropertyChanged("fccmcode");
			}
		}
	
		///<summary>
		///复出厂名称
		///</summary>
		private string _fccmname;

		///<summary>
		///复出厂名称
		///</summary>
		public string ReferenceProductName
		{
			get { return _fccmname; }
			set
			{
				_fccmname = value;
				NotifyPropertyChanged("fccmname");
			}
		}
	
		///<summary>
		///复出厂单位
		///</summary>
		private string _fccmunit;

		///<summary>
		///复出厂单位
		///</summary>
		public string fccmunit
		{
			get { return _fccmunit; }
			set
			{
				_fccmunit = value;
				NotifyPropertyChanged("fccmunit");
			}
		}
	
		///<summary>
		///数量
		///</summary>
		private decimal _qnt;

		///<summary>
		///数量
		///</summary>
		public decimal Quantity
		{
			get { return _qnt; }
			set
			{
				_qnt = value;
				NotifyPropertyChanged("qnt");
			}
		}
	
		///<summary>
		///单价
		///</summary>
		private decimal _pri;

		///<summary>
		///单价
		///</summary>
		public decimal Price
		{
			get { return _pri; }
			set
			{
				_pri = value;
				NotifyPropertyChanged("pri");
			}
		}
	
		///<summary>
		///金额
		///</summary>
		private decimal _amt;

		///<summary>
		///金额
		///</summary>
		public decimal Amount
		{
			get { return _amt; }
			set
			{
				_amt = value;
				NotifyPropertyChanged("amt");
			}
		}
	
		///<summary>
		///受检企业名称
		///</summary>
		private string _sjname;

		///<summary>
		///受检企业名称
		///</summary>
		public string sjname
		{
			get { return _sjname; }
			set
			{
				_sjname = value;
				NotifyPropertyChanged("sjname");
			}
		}
	
		///<summary>
		///备注
		///</summary>
		private string _note;

		///<summary>
		///备注
		///</summary>
		public string Remark
		{
			get { return _note; }
			set
			{
				_note = value;
				NotifyPropertyChanged("note");
			}
		}
	
		///<summary>
		///原产境批号
		///</summary>
		private string _ycj_no;

		///<summary>
		///原产境批号
		///</summary>
		public string ReferenceNumber
		{
			get { return _ycj_no; }
			set
			{
				_ycj_no = value;
				NotifyPropertyChanged("ycj_no");
			}
		}
	
		///<summary>
		///申报标记1：有效2：作废
		///</summary>
		private string _sb_flag;

		/// <summary>
		/// The "SBFlag" tag is what GetSBFlagValue looks for, and GetValue("SBFlag") reaches this
		/// property the same way.
		/// </summary>
		[Property("SBFlag")]
		///<summary>
		///申报标记1：有效2：作废
		///</summary>
		public string sb_flag
		{
			get { return _sb_flag; }
			set
			{
				_sb_flag = value;
				NotifyPropertyChanged("sb_flag");
			}
		}
	
		///<summary>
		///审核标志：1:以生成；2：已审核；3:已作废；4已申报
		///</summary>
		private string _sh_flag;

		/// <summary>
		/// GetValue("SHFlag") finds this property through this tag. No dedicated getter reads it.
		/// </summary>
		[Property("SHFlag")]
		///<summary>
		///审核标志：1:以生成；2：已审核；3:已作废；4已申报
		///</summary>
		public string sh_flag
		{
			get { return _sh_flag; }
			set
			{
				_sh_flag = value;
				NotifyPropertyChanged("sh_flag");
			}
		}
	
		///<summary>
		///标志位
		///</summary>
		private string _flag;

		///<summary>
		///标志位
		///</summary>
		public string Status
		{
			get { return _flag; }
			set
			{
				_flag = value;
				NotifyPropertyChanged("flag");
			}
		}
	
		///<summary>
		///备用2
		///</summary>
		private string _sb_rsv;

		///<summary>
		///备用2
		///</summary>
		public string DeclarationReserved
		{
			get { return _sb_rsv; }
			set
			{
				_sb_rsv = value;
				NotifyPropertyChanged("sb_rsv");
			}
		}
	
		///<summary>
		///电子申报号
		///</summary>
		private string _dzsbh;

		///<summary>
		///电子申报号
		///</summary>
		public string ElectronicDeclarationNumber
		{
			get { return _dzsbh; }
			set
			{
				_dzsbh = value;
				NotifyPropertyChanged("dzsbh");
			}
		}
	
		///<summary>
		///添加时间
		///</summary>
		private string _AddTime;

		///<summary>
		///添加时间
		///</summary>
		public string AddTime
		{
			get { return _AddTime; }
			set
			{
				_AddTime = value;
				NotifyPropertyChanged("AddTime");
			}
		}
	
		///<summary>
		///备用
		///</summary>
		private string _bsy;

		///<summary>
		///备用
		///</summary>
		public string Handler
		{
			get { return _bsy; }
			set
			{
				_bsy = value;
				NotifyPropertyChanged("bsy");
			}
		}
	
		///<summary>
		///更新时间
		///</summary>
		private string _UpdateTime;

		///<summary>
		///更新时间
		///</summary>
		public string UpdateTime
		{
			get { return _UpdateTime; }
			set
			{
				_UpdateTime = value;
				NotifyPropertyChanged("UpdateTime");
			}
		}
	
		///<summary>
		///申报单表勾选
		///</summary>
		private bool _Selected;

		///<summary>
		///申报单表勾选
		///</summary>
		public bool Selected
		{
			// This is a view-side tick box. It has no Property tag, so the tag-based lookups never
			// see it.
			get { return _Selected; }
			set
			{
				_Selected = value;
				NotifyPropertyChanged("Selected");
			}
		}
	
		public event PropertyChangedEventHandler PropertyChanged;
	
		[NotifyPropertyChangedInvocator]
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			// The handler is copied to a local first so that a subscriber removed on another
			// thread between the null test and the call cannot leave a null delegate to invoke.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	
		/// <summary>
		/// Scans the public properties of the runtime type, so a subclass's tagged properties are
		/// included. It returns the name of the first property tagged "Key", or null if none is
		/// tagged.
		/// </summary>
		public string GetPrimaryKeyName()
		{
			PropertyInfo[] properties = this.GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				// Only the first custom attribute of each property is compared. A property whose
				// tag sits behind some other attribute will not be matched.
				object[] propertyAttribute = property.GetCustomAttributes(false);
				if (propertyAttribute.Length > 0)
				{
					// The "as" cast gives null when the first attribute is not a Property, and
					// reading Value from it then throws. Any attribute added to a property here
					// should be a Property tag placed first.
					if ((propertyAttribute[0] as Property).Value == "Key")
					{
						return property.Name;
					}
				}
			}
			return null;
		}
	
		/// <summary>
		/// Finds the "Key" property the same way as GetPrimaryKeyName and returns its value as
		/// text.
		/// </summary>
		public string GetPrimaryKeyValue()
		{
			PropertyInfo[] properties = this.GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				object[] propertyAttribute = property.GetCustomAttributes(false);
				if (propertyAttribute.Length > 0)
				{
					if ((propertyAttribute[0] as Property).Value == "Key")
					{
						// An unset GUID yields null.
						object keyValue = property.GetValue(this, null);
						return keyValue == null ? null : keyValue.ToString();
					}
				}
			}
			return null;
		}
	
		/// <summary>
		/// Returns sb_flag as text. Per the field comment, 1 means valid and 2 means voided. As
		/// with the key value, a null sb_flag yields null.
		/// </summary>
		public string GetSBFlagValue()
		{
			PropertyInfo[] properties = this.GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				object[] propertyAttribute = property.GetCustomAttributes(false);
				if (propertyAttribute.Length > 0)
				{
					if ((propertyAttribute[0] as Property).Value == "SBFlag")
					{
						object flagValue = property.GetValue(this, null);
						return flagValue == null ? null : flagValue.ToString();
					}
				}
			}
			return null;
		}
	

		///<summary>
		///通过输入的字符获取属性值，如果该属性值未输入返回Null
		///</summary>
		///<param name="value"></param>
		///<returns></returns>
		public string GetValue(string value)
		{
			PropertyInfo[] properties = this.GetType().GetProperties();
			foreach (PropertyInfo property in properties)
			{
				object[] propertyAttribute = property.GetCustomAttributes(false);
				if (propertyAttribute.Length > 0)
				{
					if ((propertyAttribute[0] as Property).Value == value)
					{
						object propertyValue = property.GetValue(this, null);
						// A tagged property that holds null yields null rather than throwing. An
						// empty string comes back unchanged.
						return propertyValue == null ? null : propertyValue.ToString();
					}
				}
			}
			// Null is also returned when no property carries the requested tag, so a null result
			// cannot tell an unset value from a tag that does not exist.
			return null;
		}
	}
}
