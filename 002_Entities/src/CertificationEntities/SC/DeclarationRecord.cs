/*
 * Holds one declaration line as a bindable record: each setter except GUID's stores its field and
 * then calls NotifyPropertyChanged, often with a column-style name that differs from the
 * property's own name, for example DeclarationNo reports "sb_no". A few properties carry an
 * Entities.Property attribute whose Value ("Key", "ss_ym", "SBFlag", "SHFlag") serves as a lookup
 * tag. GetPrimaryKeyName, GetPrimaryKeyValue, GetSBFlagValue and GetValue find a property by that
 * tag through reflection. Subscribers are kept in a private delegate field that is updated with a
 * lock-free compare-exchange loop, and NotifyPropertyChanged reads that field once before invoking
 * it.
 */
using System;
using System.ComponentModel;
using Entities.Annotations;
using System.Reflection;
using System.Collections.Generic;
using Entities;

namespace CertificationEntities.SC
{
public class DeclarationRecord : INotifyPropertyChanged, IDataInfo
{	

	#region MemberVariable
		private string ssYm;
		private string declarationNo;
		private string serialNo;
		private string itemNo;
		private string taxpayerRegistrationNo;
		private string productionUnit;
		private string extraCode;
		private string inspectionNo;
		private string priceType;
		private string measureUnit;
		private string measureUnitName;
		private decimal quantity;
		private decimal amount;
		private string invNo;
		private string reportNo;
		private string cmCode;
		private string cmName;
		private string cmUnit;
		private decimal netQuantity;
		private string noteValue;
		private string referenceNo;
		private string sbFlag;
		private string shFlag;
		private string flagValue;
		private string reservedCode;
		private string electronicRecordNo;
		private string addTime;
		private string handlerName;
		private string updateTime;
		/// <summary>
		/// Backs GUID, the only property tagged "Key", so it is what the primary-key lookups below
		/// read.
		/// </summary>
		private string guid;
		private Boolean selected;
#endregion
	#region AttributeMember	
	/// <summary>
		/// 实体GUID
		/// </summary>
		[Entities.Property("Key")]
		public string GUID		
	{
		get
		{
			return this.guid;
		}
		// Unlike every other setter here, this one raises no notification, so bound views are not
		// told when the key changes.
		set
		{
			this.guid = value;
		}
	}
	#endregion	

	#region AttributeMappingAttribute
		/// <summary>
		/// 账套
		/// </summary>		
		[Entities.Property("ss_ym")]
		public string ss_ym
		{
			get
			{
				return ssYm;
			}
			set
			{
				ssYm=value;
				this.NotifyPropertyChanged("ss_ym");
			}
		}
		/// <summary>
		/// 进口报税编号
		/// </summary>		
		public string DeclarationNo
		{
			get
			{
				return declarationNo;
			}
			set
			{
				declarationNo=value;
				// The notification uses "sb_no", not "DeclarationNo"; a listener that filters on
				// the property name must match "sb_no" to see this change.
				this.NotifyPropertyChanged("sb_no");
			}
		}
		/// <summary>
		/// 序号
		/// </summary>		
		public string SerialNo
		{
			get
			{
				return serialNo;
			}
			set
			{
				serialNo=value;
				this.NotifyPropertyChanged("no");
			}
		}
		/// <summary>
		/// 备案料号
		/// </summary>		
		public string item_no
		{
			get
			{
				return itemNo;
			}
			set
			{
				itemNo=value;
				this.NotifyPropertyChanged("item_no");
			}
		}
		/// <summary>
		/// 保税进口单号
		/// </summary>		
		public string TaxpayerRegistrationNo
		{
			get
			{
				return taxpayerRegistrationNo;
			}
			set
			{
				taxpayerRegistrationNo=value;
				this.NotifyPropertyChanged("nsrdj_no");
			}
		}
		/// <summary>
		/// 生产加工企业代号,10
		/// </summary>		
		public string ProductionUnit
		{
			get
			{
				return productionUnit;
			}
			set
			{
				productionUnit=value;
				this.NotifyPropertyChanged("scdw");
			}
		}
		/// <summary>
		/// 流转加工贸易手册编码
		/// </summary>		
		public string ExtraCode
		{
			get
			{
				return extraCode;
			}
			set
			{
				extraCode=value;
				this.NotifyPropertyChanged("lljgmszmbh");
			}
		}
		/// <summary>
		/// 合同备案号
		/// </summary>		
		public string InspectionNo
		{
			get
			{
				return inspectionNo;
			}
			set
			{
				inspectionNo=value;
				this.NotifyPropertyChanged("hgdjc_no");
			}
		}
		/// <summary>
		/// 加工出口发票号
		/// </summary>		
		public string PriceType
		{
			get
			{
				return priceType;
			}
			set
			{
				priceType=value;
				this.NotifyPropertyChanged("jgffph");
			}
		}
		/// <summary>
		/// 境内购买料件专用发票号
		/// </summary>		
		public string MeasureUnit
		{
			get
			{
				return measureUnit;
			}
			set
			{
				measureUnit=value;
				this.NotifyPropertyChanged("jldw");
			}
		}
		/// <summary>
		/// 境内购买料件专用发票号(银川专用)
		/// </summary>		
		public string MeasureUnitName
		{
			get
			{
				return measureUnitName;
			}
			set
			{
				measureUnitName=value;
				this.NotifyPropertyChanged("jldwykjzmmc");
			}
		}
		/// <summary>
		/// 备案史量
		/// </summary>		
		public decimal Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				quantity=value;
				// Quantity is a decimal, so it starts at 0 rather than null on a new record, and
				// setting it always reports "sl".
				this.NotifyPropertyChanged("sl");
			}
		}
		/// <summary>
		/// 加工货物金额
		/// </summary>		
		public decimal Amount
		{
			get
			{
				return amount;
			}
			set
			{
				amount=value;
				this.NotifyPropertyChanged("jgfje");
			}
		}
		/// <summary>
		/// 合同号
		/// </summary>		
		public string inv_no
		{
			get
			{
				return invNo;
			}
			set
			{
				invNo=value;
				this.NotifyPropertyChanged("inv_no");
			}
		}
		/// <summary>
		/// 报关单号
		/// </summary>		
		public string ReportNo
		{
			get
			{
				return reportNo;
			}
			set
			{
				reportNo=value;
				this.NotifyPropertyChanged("bgd_no");
			}
		}
		/// <summary>
		/// 海关编码
		/// </summary>		
		public string cmcode
		{
			get
			{
				return cmCode;
			}
			set
			{
				cmCode=value;
				this.NotifyPropertyChanged("cmcode");
			}
		}
		/// <summary>
		/// 商品名称
		/// </summary>		
		public string cmname
		{
			get
			{
				return cmName;
			}
			set
			{
				cmName=value;
				this.NotifyPropertyChanged("cmname");
			}
		}
		/// <summary>
		/// 计量
		/// </summary>		
		public string cmunit
		{
			get
			{
				return cmUnit;
			}
			set
			{
				cmUnit=value;
				this.NotifyPropertyChanged("cmunit");
			}
		}
		/// <summary>
		/// 申报数(数量)
		/// </summary>		
		public decimal NetQuantity
		{
			get
			{
				return netQuantity;
			}
			set
			{
				netQuantity=value;
				this.NotifyPropertyChanged("qnt");
			}
		}
		/// <summary>
		/// 备注
		/// </summary>		
		public string note
		{
			get
			{
				return this.noteValue;
			}
			set
			{
				this.noteValue=value;
				this.NotifyPropertyChanged("note");
			}
		}
		/// <summary>
		/// 原产地,4,
		/// </summary>		
		public string ReferenceNo
		{
			get
			{
				return referenceNo;
			}
			set
			{
				referenceNo=value;
				this.NotifyPropertyChanged("ycj_no");
			}
		}
		/// <summary>
		/// SB表示申报的 CB表示存报的
		/// </summary>		
		[Entities.Property("SBFlag")]
		public string sb_flag
		{
			get
			{
				return sbFlag;
			}
			// GetSBFlagValue reads this value through the "SBFlag" tag on this property, not
			// through its name.
			set
			{
				sbFlag=value;
				this.NotifyPropertyChanged("sb_flag");
			}
		}
		/// <summary>
		/// CB:存报 DB:短板 OB 溢报 CJ:超期 SB:鼠辈 正常
		/// </summary>		
		[Entities.Property("SHFlag")]
		public string sh_flag
		{
			get
			{
				return shFlag;
			}
			set
			{
				shFlag=value;
				this.NotifyPropertyChanged("sh_flag");
			}
		}
		public string flag
		{
			get
			{
				return this.flagValue;
			}
			set
			{
				this.flagValue=value;
				this.NotifyPropertyChanged("flag");
			}
		}
		/// <summary>
		/// 备案序号FOR DB/DC:业务量 FOR BD/BC:业务 量合计
		/// </summary>		
		public string ReservedCode
		{
			get
			{
				return reservedCode;
			}
			set
			{
				reservedCode=value;
				this.NotifyPropertyChanged("sb_rsv");
			}
		}
		/// <summary>
		/// 电子申报号,20,
		/// </summary>		
		public string ElectronicRecordNo
		{
			get
			{
				return electronicRecordNo;
			}
			set
			{
				electronicRecordNo=value;
				this.NotifyPropertyChanged("dzsbh");
			}
		}
		/// <summary>
		/// 创建时间
		/// </summary>		
		public string AddTime
		{
			get
			{
				return addTime;
			}
			set
			{
				addTime=value;
				this.NotifyPropertyChanged("AddTime");
			}
		}
		/// <summary>
		/// 前台录入的不属于进口报税单的项目,加实体的核
		/// </summary>		
		public string Handler
		{
			get
			{
				return handlerName;
			}
			set
			{
				handlerName=value;
				this.NotifyPropertyChanged("bsy");
			}
		}
		/// <summary>
		/// 更新时间
		/// </summary>		
		public string UpdateTime
		{
			get
			{
				return updateTime;
			}
			set
			{
				updateTime=value;
				this.NotifyPropertyChanged("UpdateTime");
			}
		}
		/// <summary>
		/// 选中标记
		/// </summary>		
		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected=value;
				this.NotifyPropertyChanged("Selected");
			}
		}
	#endregion	
	#region INotifyPropertyChanged Members
		/// <summary>
		/// Holds the combined subscriber list; it is null while nobody is subscribed and after the
		/// last handler is removed.
		/// </summary>
		private PropertyChangedEventHandler propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler2;
				PropertyChangedEventHandler handler = this.propertyChanged;
				do
				{
					handler2 = handler;
					// Builds the new list from the snapshot and stores it only if the field still
					// equals that snapshot; if another thread changed it first, CompareExchange
					// returns the newer value, the loop sees handler != handler2 and retries, so
					// no concurrent subscription is lost.
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, (PropertyChangedEventHandler) Delegate.Combine(handler2, value), handler);
				}
				while (handler != handler2);
			}
			remove
			{
				PropertyChangedEventHandler handler2;
				PropertyChangedEventHandler handler = this.propertyChanged;
				do
				{
					handler2 = handler;
					// Same retry loop with Delegate.Remove; removing a handler that was never
					// added leaves the list as it was, and removing the last one sets the field to
					// null.
					handler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, (PropertyChangedEventHandler) Delegate.Remove(handler2, value), handler);
				}
				while (handler != handler2);
			}
		}
		[NotifyPropertyChangedInvocator]
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			// Copying to a local first means a concurrent unsubscribe that sets the field to null
			// between the check and the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = this.propertyChanged;
			if (handler != null)
			handler(this, new PropertyChangedEventArgs(propertyName));
		}
		/// <summary>
		/// 读取属性中设置的主键名
		/// </summary>
		public string GetPrimaryKeyName()
		{
			// Scans the public properties of the runtime type, so a derived class's tagged
			// properties are also seen, and the first match wins. Only the first custom attribute
			// of each property is checked, and it must be an Entities.Property: any other
			// attribute in that place makes the as-cast yield null, and reading Value then throws.
			foreach (PropertyInfo item in this.GetType().GetProperties())
			{
				object[] value = item.GetCustomAttributes(false);
				if (value.Length > 0)
				{
					if ((value[0] as Entities.Property).Value == "Key")
					{
						// Returns the property name ("GUID"), not a column name, which callers can
						// feed back into reflection.
						return item.Name;
					}
				}
			}
			// Null means no property carries the "Key" tag.
			return null;
		}		
		/// <summary>
		/// 读取属性中设置的数据库中主键字段名对应的值
		/// </summary>
		/// <returns>返回主键对应的值，string类型</returns>
		public string GetPrimaryKeyValue()
		{
			foreach (PropertyInfo item in this.GetType().GetProperties())
			{
				object[] value = item.GetCustomAttributes(false);
				if (value.Length > 0)
				{
					if ((value[0] as Entities.Property).Value == "Key")
					{
						// The null-conditional ToString returns null for an unset GUID instead of
						// throwing; a set GUID comes back unchanged, since it is already a string.
						return item.GetValue(this,null)?.ToString();
					}
				}
			}
			return null;
		}		
		/// <summary>
		/// 读取属性中设置的数据库中管理进出标记字段名对应的值
		/// </summary>
		/// <returns>返回管理进出标记对应的值，string类型</returns>
		public string GetSBFlagValue()
		{
			foreach (PropertyInfo item in this.GetType().GetProperties())
			{
				object[] value = item.GetCustomAttributes(false);
				if (value.Length > 0)
				{
					if ((value[0] as Entities.Property).Value == "SBFlag")
					{
						// With sb_flag set to "SB" this returns "SB"; an unset flag gives null, as
						// does a type with no "SBFlag" tag.
						return item.GetValue(this,null)?.ToString();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 读取属性中设置的键值对应的值
		/// </summary>
		/// <returns>返回键值对应的值，string类型</returns>
		public string GetValue(string value)
		{
			// General form of the lookups above: GetValue("Key") gives the same result as
			// GetPrimaryKeyValue, and GetValue("SHFlag") returns sh_flag. Only tagged properties
			// can be reached, so the untagged decimal amounts and the other fields return null
			// here.
			foreach(PropertyInfo item in this.GetType().GetProperties())
			{
				object[] values = item.GetCustomAttributes(false);
				if (values.Length > 0)
				{
					if ((values[0] as Entities.Property).Value == value)
					{
						return item.GetValue(this,null)?.ToString();
					}
				}
			}
			return null;
		}

	#endregion	 

/// <summary>
/// Leaves every string null, every decimal 0 and Selected false; callers fill the fields through
/// the setters, each of which (except GUID's) sends a notification.
/// </summary>
public DeclarationRecord()
{
}

}
}
