/*
 * Holds one delegated export certificate record as a bindable entity: its fields hold codes,
 * names, amounts, a date and a selection flag, and the setters raise PropertyChanged so views
 * bound to the object refresh. A few properties carry a Property attribute whose Value ("Key",
 * "ss_ym", "BgdNo", "SBFlag", "SHFlag") acts as a tag. GetPrimaryKeyName, GetPrimaryKeyValue,
 * GetSBFlagValue and GetValue find a property by that tag through reflection, not by its C# name.
 * Each lookup walks the public properties, checks only the first custom attribute of each, and
 * stops at the first match.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Entities.Annotations;
using Entities;

// ReSharper disable once CheckNamespace
namespace CertificationEntities.WM
{
	/// <summary>
	/// The lookup methods below match attribute tag strings, so renaming a tagged C# property keeps
	/// them working, but changing a tag string or moving a tag to another property changes what
	/// they return.
	/// </summary>
	public class DelegateExportCertificateEntity : INotifyPropertyChanged, IDataInfo
	{
		/// <summary>
		/// Backing fields for the notifying properties below. Setters overwrite them without
		/// comparing with the old value, so assigning an unchanged value still raises
		/// PropertyChanged.
		/// </summary>
		private string _ss_ym;
		private string _sb_no;
		private string _no;
		private string _nsrzgswjgmc;
		private string _nsrdj_no;
		private string _wt_cpname;
		private string _wt_cpcode;
		private string _item_no;
		/// <summary>
		/// Unlike the string fields, which start as null, this DateTime starts at DateTime.MinValue
		/// until lj_date is assigned.
		/// </summary>
		private DateTime _lj_date;
		private string _bgd_no;
		private string _hxd_no;
		private string _dzbq_flag;
		private string _tdcode_ID;
		private string _tdcode;
		private string _tdname;
		private string _cmcode;
		private string _cmname;
		private string _hgcmname;
		private string _cmunit;
		/// <summary>
		/// The decimal fields start at 0, so a record never given an amount cannot be told apart
		/// from one given 0.
		/// </summary>
		private decimal _bg_qnt;
		private string _bicode_ID;
		private string _bicode;
		private string _biname;
		private decimal _cjzj;
		private decimal _usd_amt;
		private decimal _usd_hl;
		private decimal _rmb_amt;
		private string _ht_no;
		private string _xxbq_flag;
		private string _sb_swname;
		private string _note;
		private string _ycj_no;
		private string _sb_flag;
		private string _sh_flag;
		private string _flag;
		private string _sb_rsv;
		private string _dzsbh;
		private string _bsy;
		/// <summary>
		/// The add and update times are kept as plain strings; nothing in this class parses or
		/// formats them.
		/// </summary>
		private string _addTime;
		private string _updateTime;
		private bool _selected;

		/// <summary>
		///     主键
		/// </summary>
		[Property("Key")]
		public string KeyId
		{
			// KeyId is the only auto-property, so setting it raises no PropertyChanged and bound
			// views are not told of a new key. Its "Key" tag is what GetPrimaryKeyName and
			// GetPrimaryKeyValue search for.
			[MethodImpl(MethodImplOptions.NoInlining)] get;
			[MethodImpl(MethodImplOptions.NoInlining)] set;
		}

		/// <summary>
		///     年月
		/// </summary>
		[Property("ss_ym")]
		public string ss_ym
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _ss_ym; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// The field is written before the notification so that handlers reading ss_ym see
				// the new value; every notifying setter in the class follows this order.
				_ss_ym = value;
				NotifyPropertyChanged("ss_ym");
			}
		}

		/// <summary>
		///     输往国别单号
		/// </summary>
		public string sb_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _sb_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_sb_no = value;
				NotifyPropertyChanged("sb_no");
			}
		}

		/// <summary>
		///     序号
		/// </summary>
		public string no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_no = value;
				NotifyPropertyChanged("no");
			}
		}

		/// <summary>
		///     输往国别（地区）企业名称
		/// </summary>
		public string nsrzgswjgmc
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _nsrzgswjgmc; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_nsrzgswjgmc = value;
				NotifyPropertyChanged("nsrzgswjgmc");
			}
		}

		/// <summary>
		///     对方单位代码（统一社会信用代码）
		/// </summary>
		public string nsrdj_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _nsrdj_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_nsrdj_no = value;
				NotifyPropertyChanged("nsrdj_no");
			}
		}

		/// <summary>
		///     物资名称
		/// </summary>
		public string wt_cpname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _wt_cpname; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_wt_cpname = value;
				NotifyPropertyChanged("wt_cpname");
			}
		}

		/// <summary>
		///     物资代码
		/// </summary>
		public string wt_cpcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _wt_cpcode; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_wt_cpcode = value;
				NotifyPropertyChanged("wt_cpcode");
			}
		}

		/// <summary>
		///     备案商品料号
		/// </summary>
		public string item_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _item_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_item_no = value;
				NotifyPropertyChanged("item_no");
			}
		}

		/// <summary>
		///     委托开票日期
		/// </summary>
		public DateTime lj_date
		{
			// Assigning a date raises lj_date with the new DateTime; no time-of-day trimming or
			// validation is done here.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _lj_date; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_lj_date = value;
				NotifyPropertyChanged("lj_date");
			}
		}

		/// <summary>
		///     报关单编号
		/// </summary>
		[Property("BgdNo")]
		public string bgd_no
		{
			// The "BgdNo" tag, not the name bgd_no, is what GetValue must be given, for example
			// GetValue("BgdNo").
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _bgd_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_bgd_no = value;
				NotifyPropertyChanged("bgd_no");
			}
		}

		/// <summary>
		///     合同发票编号
		/// </summary>
		public string hxd_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _hxd_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_hxd_no = value;
				NotifyPropertyChanged("hxd_no");
			}
		}

		/// <summary>
		///     电子报关单标识
		/// </summary>
		public string dzbq_flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _dzbq_flag; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_dzbq_flag = value;
				NotifyPropertyChanged("dzbq_flag");
			}
		}

		/// <summary>
		///     退运货物原始报关单统一编号
		/// </summary>
		public string tdcode_ID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _tdcode_ID; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_tdcode_ID = value;
				NotifyPropertyChanged("tdcode_ID");
			}
		}

		/// <summary>
		///     退运货物原始报关单号
		/// </summary>
		public string tdcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _tdcode; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_tdcode = value;
				NotifyPropertyChanged("tdcode");
			}
		}

		/// <summary>
		///     退运货物原始报关单企业名称
		/// </summary>
		public string tdname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _tdname; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_tdname = value;
				NotifyPropertyChanged("tdname");
			}
		}

		/// <summary>
		///     成交附件
		/// </summary>
		public string cmcode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _cmcode; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_cmcode = value;
				NotifyPropertyChanged("cmcode");
			}
		}

		/// <summary>
		///     成交附件企业名称
		/// </summary>
		public string cmname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _cmname; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_cmname = value;
				NotifyPropertyChanged("cmname");
			}
		}

		/// <summary>
		///     成交单位中文名
		/// </summary>
		public string hgcmname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _hgcmname; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_hgcmname = value;
				NotifyPropertyChanged("hgcmname");
			}
		}

		/// <summary>
		///     成交单位
		/// </summary>
		public string cmunit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _cmunit; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_cmunit = value;
				NotifyPropertyChanged("cmunit");
			}
		}

		/// <summary>
		///     报关数量
		/// </summary>
		public decimal bg_qnt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _bg_qnt; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_bg_qnt = value;
				NotifyPropertyChanged("bg_qnt");
			}
		}

		/// <summary>
		///     币制附件
		/// </summary>
		public string bicode_ID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _bicode_ID; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_bicode_ID = value;
				NotifyPropertyChanged("bicode_ID");
			}
		}

		/// <summary>
		///     币制
		/// </summary>
		public string bicode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _bicode; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_bicode = value;
				NotifyPropertyChanged("bicode");
			}
		}

		/// <summary>
		///     币制企业名称
		/// </summary>
		public string biname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _biname; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_biname = value;
				NotifyPropertyChanged("biname");
			}
		}

		/// <summary>
		///     成交总价
		/// </summary>
		public decimal cjzj
		{
			// The amount properties are stored independently: setting usd_amt or usd_hl does not
			// recompute rmb_amt or cjzj, so callers must keep them consistent.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _cjzj; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_cjzj = value;
				NotifyPropertyChanged("cjzj");
			}
		}

		/// <summary>
		///     报关单美元金额
		/// </summary>
		public decimal usd_amt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _usd_amt; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_usd_amt = value;
				NotifyPropertyChanged("usd_amt");
			}
		}

		/// <summary>
		///     美元汇率
		/// </summary>
		public decimal usd_hl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _usd_hl; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_usd_hl = value;
				NotifyPropertyChanged("usd_hl");
			}
		}

		/// <summary>
		///     人民币金额
		/// </summary>
		public decimal rmb_amt
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _rmb_amt; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_rmb_amt = value;
				NotifyPropertyChanged("rmb_amt");
			}
		}

		/// <summary>
		///     合同发票
		/// </summary>
		public string ht_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _ht_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_ht_no = value;
				NotifyPropertyChanged("ht_no");
			}
		}

		/// <summary>
		/// xxbq_flag, sb_swname and ycj_no have no Property tag, so GetValue cannot reach them and
		/// returns null for their names.
		/// </summary>
		public string xxbq_flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _xxbq_flag; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_xxbq_flag = value;
				NotifyPropertyChanged("xxbq_flag");
			}
		}

		public string sb_swname
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _sb_swname; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_sb_swname = value;
				NotifyPropertyChanged("sb_swname");
			}
		}

		/// <summary>
		///     存储
		/// </summary>
		public string note
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _note; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_note = value;
				NotifyPropertyChanged("note");
			}
		}

		public string ycj_no
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _ycj_no; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_ycj_no = value;
				NotifyPropertyChanged("ycj_no");
			}
		}

		/// <summary>
		///     申报标志
		/// </summary>
		[Property("SBFlag")]
		public string sb_flag
		{
			// The "SBFlag" tag is what GetSBFlagValue looks for; a null sb_flag comes back from
			// that method as an empty string.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _sb_flag; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_sb_flag = value;
				NotifyPropertyChanged("sb_flag");
			}
		}

		/// <summary>
		///     审核标志
		/// </summary>
		[Property("SHFlag")]
		public string sh_flag
		{
			// No dedicated getter reads this tag; GetValue("SHFlag") returns sh_flag.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _sh_flag; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_sh_flag = value;
				NotifyPropertyChanged("sh_flag");
			}
		}

		/// <summary>
		///     标志
		/// </summary>
		public string flag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _flag; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_flag = value;
				NotifyPropertyChanged("flag");
			}
		}

		/// <summary>
		///     申报平台返回业务编号
		/// </summary>
		public string sb_rsv
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _sb_rsv; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_sb_rsv = value;
				NotifyPropertyChanged("sb_rsv");
			}
		}

		/// <summary>
		///     电子申报号
		/// </summary>
		public string dzsbh
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _dzsbh; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_dzsbh = value;
				NotifyPropertyChanged("dzsbh");
			}
		}

		/// <summary>
		///     备案号
		/// </summary>
		public string bsy
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _bsy; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_bsy = value;
				NotifyPropertyChanged("bsy");
			}
		}

		/// <summary>
		///     添加时间
		/// </summary>
		public string AddTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _addTime; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_addTime = value;
				NotifyPropertyChanged("AddTime");
			}
		}

		/// <summary>
		///     更新时间
		/// </summary>
		public string UpdateTime
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _updateTime; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_updateTime = value;
				NotifyPropertyChanged("UpdateTime");
			}
		}

		/// <summary>
		///     是否已选择
		/// </summary>
		public bool Selected
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _selected; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_selected = value;
				// Selected raises PropertyChanged with an empty name, which under
				// INotifyPropertyChanged tells listeners that every property may have changed, so
				// a bound view refreshes all of its bindings, not just the selection.
				NotifyPropertyChanged(string.Empty);
			}
		}
		/// <summary>
		///     属性变更事件
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		///     属性变更通知方法
		/// </summary>
		/// <param name="propertyName">属性名称</param>
		[NotifyPropertyChangedInvocator]
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void NotifyPropertyChanged(string propertyName)
		{
			// Copying the event to a local before invoking means a handler removed on another
			// thread between the null check and the call cannot cause a NullReferenceException.
			var handler = PropertyChanged;
			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		///     获取实体主键名
		/// </summary>
		/// <returns>实体主键名</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPrimaryKeyName()
		{
			//遍历实体的所有属性
			foreach (var pi in GetType().GetProperties())
			{
				//获取所有自定义属性
				var objs = pi.GetCustomAttributes(false);

				// Properties without attributes are skipped, and only objs[0] is inspected, so a
				// Property tag placed after another attribute on the same property would not be
				// found.
				if (objs.Length <= 0) continue;

				//属性为主键属性，则返回
				if (objs[0] is Property prop && prop.Value == "Key")
					return pi.Name;
			}

			// Null means no property carries the "Key" tag; with the attributes shown, the scan
			// finds KeyId and returns "KeyId".
			return null;
		}

		/// <summary>
		///     获取实体主键值
		/// </summary>
		/// <returns>实体主键值</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPrimaryKeyValue()
		{
			//遍历实体所有属性
			foreach (var pi in GetType().GetProperties())
			{
				//获取自定义属性
				var objs = pi.GetCustomAttributes(false);

				// Same scan as GetPrimaryKeyName, but it returns the tagged property's value
				// instead of its name.
				if (objs.Length <= 0) continue;

				//属性为主键属性，则返回
				if (objs[0] is Property prop && prop.Value == "Key")
					return pi.GetValue(this, null)?.ToString() ?? string.Empty;
			}

			// The results differ: a tagged KeyId that is null yields an empty string, while null
			// here means no property carries the "Key" tag at all.
			return null;
		}

		/// <summary>
		///     获取申报标志值
		/// </summary>
		/// <returns>申报标志值</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetSBFlagValue()
		{
			//遍历实体所有属性
			foreach (var pi in GetType().GetProperties())
			{
				//获取自定义属性
				var objs = pi.GetCustomAttributes(false);

				// Properties with no attributes cannot carry the tag, so they are passed over
				// without reading their values.
				if (objs.Length <= 0) continue;

				//属性为申报标志属性，则返回
				if (objs[0] is Property prop && prop.Value == "SBFlag")
					return pi.GetValue(this, null)?.ToString() ?? string.Empty;
			}

			// Null means no property is tagged "SBFlag"; an unset sb_flag instead yields an empty
			// string, so callers can tell the two apart.
			return null;
		}

        /// <summary>
        /// 根据属性名获取属性值
        /// </summary>
        /// <param name="value">属性名</param>
        /// <returns>属性值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValue(string value)
        {
            //遍历实体所有属性
            foreach (var pi in GetType().GetProperties())
            {
                //获取自定义属性
                var objs = pi.GetCustomAttributes(false);

                // The argument is compared with tag values, not property names. GetValue("ss_ym")
                // works because that tag equals the name, but GetValue("sb_no") returns null
                // because sb_no is untagged. GetValue("Key") returns the same as
                // GetPrimaryKeyValue.
                if (objs.Length <= 0) continue;

                //属性为指定属性，则返回
                if (objs[0] is Property prop && prop.Value == value)
                    return pi.GetValue(this, null)?.ToString() ?? string.Empty;
            }

            // Null signals that no property carries the requested tag; a matching property whose
            // value is null yields an empty string instead.
            return null;
        }
	}
}
