/*
 * Holds one record of a certificate for returned exports and goods turned to domestic sale: its
 * codes, dates, quantities, tax amounts and report and review flags. It tells listeners through
 * PropertyChanged whenever a notifying property is set. Each such property stores into a private
 * backing field and then calls NotifyPropertyChanged with a name string, which is often a
 * column-style name rather than the property name. Four methods find properties by reflection,
 * reading each property's first attribute as a LabelAttribute. The property labelled "Key" gives
 * the primary key name and value, the one labelled "SBFlag" gives the report flag, and GetValue
 * matches any label text. These lookups read current values on each call, so no set-up order is
 * needed.
 */
using Annotations;
using CustomsDeclaration.Annotations;
using System;
using System.ComponentModel;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 出口退货和转内销退税证明实体类
    /// </summary>
    public class ReturnShipmentBackTaxesCertificateEntity : INotifyPropertyChanged,IDataInfo
    {
        /// <summary>
        /// Each field backs one property below, and each setter assigns it and then raises
        /// PropertyChanged without an equality check, so writing the same value again still
        /// notifies. Decimal fields start at zero, strings at null and _ljDate at DateTime.MinValue
        /// until set.
        /// </summary>
        private string _ssYm;
        private string _sbNo;
        private string _number;
        private string _hgcodeId;
        private string _hgDm;
        private string _hgcode;
        private string _hgname;
        private DateTime _ljDate;
        private string _bgdNo;
        private string _dlzmNo;
        private string _hxdNo;
        private string _invNo;
        private string _zyfpNo;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        private string _hgCmName;
        private decimal _quantity;
        private decimal _tsAmount;
        private decimal _tsl;
        private string _tsYm;
        private decimal _ysbmDtse;
        private string _cjssq;
        private decimal _ycjmDtse;
        private decimal _ytse;
        private decimal _ytxfSse;
        private decimal _thQuantity;
        private decimal _usdAmount;
        private decimal _ckjhAmount;
        private decimal _ybse;
        private decimal _ybxfSse;
        private string _jksNo;
        /// <summary>
        /// Nullable unlike _ljDate, so an entry date can be absent, while lj_date always holds some
        /// date.
        /// </summary>
        private Nullable<DateTime> _rkDate;
        private string _dzsbh;
        private string _dwcode;
        private string _hgqyDm;
        private string _nsrmc;
        private string _note;
        private string _ycjNo;
        private string _wttyzmNo;
        private string _ywlx;
        private string _sbFlag;
        private string _shFlag;
        private string _flag;
        private string _sbRsv;
        private string _bsy;
        private string _addTime;
        private string _updateTime;
        private decimal _yckjhAmount;
        private bool _selected;

        /// <summary>
        /// 唯一标识/主键
        /// </summary>
         [Label("Key")]
        public string tgbs_ID
        {
            // An auto-property with no backing field and no notification, so changing the key does
            // not raise PropertyChanged; its Label("Key") is what GetPrimaryKeyName and
            // GetPrimaryKeyValue search for.
            get;set;
        }

        /// <summary>
        /// 所属月
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym 
        {

            // Because this property carries Label("ss_ym"), its value is also reachable as
            // GetValue("ss_ym").
            get { return _ssYm; }
            set { _ssYm = value; NotifyPropertyChanged("ss_ym"); }
        }

        /// <summary>
        /// 单位编码
        /// </summary>
        public string sb_no
        {
            get { return _sbNo; }
            set { _sbNo = value; NotifyPropertyChanged("sb_no"); }
        }

        public string Number
        {
            get { return _number; }
            // Handlers receive "no" as PropertyName, not "Number", so anything that matches on the
            // name string must use "no".
            set { _number = value; NotifyPropertyChanged("no"); }
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string hgcode_ID
        {
            get { return _hgcodeId; }
            set { _hgcodeId = value; NotifyPropertyChanged("hgcode_ID"); }
        }

        public string HgDm 
        {
            get { return _hgDm; }
            // Raises "hgDm", which differs from the property name HgDm only in case; a
            // case-sensitive comparison of PropertyName treats the two as different strings.
            set { _hgDm = value; NotifyPropertyChanged("hgDm"); }
        }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string hgcode
        {
            get { return _hgcode; }
            set { _hgcode = value; NotifyPropertyChanged("hgcode"); }
        }
        public string hgname
        {
            get { return _hgname; }
            set { _hgname = value; NotifyPropertyChanged("hgname"); }
        }
        public DateTime lj_date
        {
            get { return _ljDate; }
            // A non-nullable DateTime, so a record whose date was never set reports
            // DateTime.MinValue here rather than null.
            set { _ljDate = value; NotifyPropertyChanged("lj_date"); }
         
        }
        /// <summary>
        /// 报关单号
        /// </summary>
       

        public string BgdNo
        {
            get { return _bgdNo; }
            // From here many setters raise snake_case names such as "bgd_no" instead of the
            // property name; the raised string, not the C# name, is what a PropertyChanged handler
            // sees.
            set { _bgdNo = value; NotifyPropertyChanged("bgd_no"); }
            
        }

        public string DlzmNo
        {
            get { return _dlzmNo; }
            set { _dlzmNo = value; NotifyPropertyChanged("dlzm_no"); }
            
        }

        public string HxdNo
        {
            get { return _hxdNo; }
            set { _hxdNo = value; NotifyPropertyChanged("hxd_no"); }

        }

        public string inv_no
        {
            get { return _invNo; }
            set { _invNo = value; NotifyPropertyChanged("inv_no"); }

        }

        public string ZyfpNo
        {
            get { return _zyfpNo; }
            set { _zyfpNo = value; NotifyPropertyChanged("zyfp_no"); }

        }

        public string cmcode
        {
            get { return _cmcode; }
            set { _cmcode = value; NotifyPropertyChanged("cmcode"); }
        }
        public string cmname
        {
            get { return _cmname; }
            set { _cmname = value; NotifyPropertyChanged("cmname"); }
        }

        public string cmunit
        {
            get { return _cmunit; }
            set { _cmunit = value; NotifyPropertyChanged("cmunit"); }
        }

        public string HgCmName
        {
            get { return _hgCmName; }
            set { _hgCmName = value; NotifyPropertyChanged("hgcmname"); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            // Raises "qnt" for Quantity; likewise ThQuantity raises "th_qnt", and the amount
            // properties raise names ending in "_amt".
            set { _quantity = value; NotifyPropertyChanged("qnt"); }
        }

        public decimal TsAmount
        {
            get { return _tsAmount; }
            set { _tsAmount = value; NotifyPropertyChanged("ts_amt"); }

        }

        public decimal Tsl
        {
            get { return _tsl; }
            set { _tsl = value; NotifyPropertyChanged("tsl"); }

        }

        public string ts_ym
        {
            get { return _tsYm; }
            set { _tsYm = value; NotifyPropertyChanged("ts_ym"); }
        }

        public decimal YsbmDtse
        {
            get { return _ysbmDtse; }
            set { _ysbmDtse = value; NotifyPropertyChanged("ysbmdtse"); }
        }

        public string Cjssq
        {
            get { return _cjssq; }
            set { _cjssq = value; NotifyPropertyChanged("cjssq"); }
        }

        public decimal YcjmDtse
        {
            get { return _ycjmDtse; }
            set { _ycjmDtse = value; NotifyPropertyChanged("ycjmdtse"); }
        }

        public decimal Ytse
        {
            get { return _ytse; }
            set { _ytse = value; NotifyPropertyChanged("ytse"); }
        }

        public decimal YtxfSse
        {
            get { return _ytxfSse; }
            set { _ytxfSse = value; NotifyPropertyChanged("ytxfsse"); }

        }

        public decimal ThQuantity
        {
            get { return _thQuantity; }
            set { _thQuantity = value; NotifyPropertyChanged("th_qnt"); }

        }

        public decimal UsdAmount
        {
            get { return _usdAmount; }
            set { _usdAmount = value; NotifyPropertyChanged("usd_amt"); }

        }

        public decimal CkjhAmount
        {
            get { return _ckjhAmount; }
            set { _ckjhAmount = value; NotifyPropertyChanged("ckjh_amt"); }

        }

        public decimal Ybse
        {
            get { return _ybse; }
            set { _ybse = value; NotifyPropertyChanged("ybse"); }

        }

        public decimal YbxfSse
        {
            get { return _ybxfSse; }
            set { _ybxfSse = value; NotifyPropertyChanged("ybxfsse"); }

        }

        public string JksNo
        {
            get { return _jksNo; }
            set { _jksNo = value; NotifyPropertyChanged("jks_no"); }

        }

        public Nullable<DateTime> rk_date
        {
            get { return _rkDate; }
            // Setting null here is allowed and is passed on with the "rk_date" notification like
            // any other value.
            set { _rkDate = value; NotifyPropertyChanged("rk_date"); }
        }

        /// <summary>
        /// 计算缴税申请单编号
        /// </summary>
        public string Dzsbh
        {
            get { return _dzsbh; }
            set { _dzsbh = value; NotifyPropertyChanged("dzsbh"); }
        }

        /// <summary>
        /// 单证申报抬头环节中代码
        /// <para>报关企业代码或申报企业代码</para>
        /// </summary>
        public string dwcode
        {
            get { return _dwcode; }
            set { _dwcode = value; NotifyPropertyChanged("dwcode"); }
        }

        /// <summary>
        /// 单证申报抬头环节中代码的类型
        /// <para>海关注册登记编码</para>
        /// </summary>
        public string HgqyDm
        {
            get { return _hgqyDm; }
            set { _hgqyDm = value; NotifyPropertyChanged("hgqyDm"); }
        }


        /// <summary>
        /// 单证申报抬头环节中的名称 
        /// <para>报关企业名称或申报企业名称</para>
        /// </summary>
        public string Nsrmc
        {
            get { return _nsrmc; }
            set { _nsrmc = value; NotifyPropertyChanged("nsrmc"); }
        }


        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { _note = value; NotifyPropertyChanged("note"); }
        }

        /// <summary>
        /// 原退税证明
        /// </summary>
        public string YcjNo
        {
            get { return _ycjNo; }
            set { _ycjNo = value; NotifyPropertyChanged("ycj_no"); }
        }

        /// <summary>
        /// 委托鉴证证明编码
        /// </summary>
        public string WttyzmNo
            {
            get { return _wttyzmNo; }
            set { _wttyzmNo = value; NotifyPropertyChanged("wttyzm_no"); }
        }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string ywlx
        {
            get { return _ywlx; }
            set { _ywlx = value; NotifyPropertyChanged("ywlx"); }
        }

        #region
        /// <summary>
        /// 上报标志
        ///<para>0未上报，1已上报，2上报有误</para>
        /// 
        /// </summary>
       [Label("SBFlag")] 
        public string sb_flag
        {
            get { return _sbFlag; }
            // sb_flag carries Label("SBFlag"), which is how GetSBFlagValue and GetValue("SBFlag")
            // find it; the value is kept as text, so the codes 0, 1 and 2 in the summary are
            // strings, not numbers.
            set { _sbFlag = value; NotifyPropertyChanged("sb_flag"); }
        }

        /// <summary>
        /// 审核标志
        ///<para>0未审核，1已审核，2审核有误</para>
        /// 
        /// </summary>
       [Label("SHFlag")]
        public string sh_flag
        {
            get { return _shFlag; }
            // Label("SHFlag") makes this reachable as GetValue("SHFlag"); there is no dedicated
            // getter for it as there is for sb_flag.
            set { _shFlag = value; NotifyPropertyChanged("sh_flag"); }
        }

        /// <summary>
        /// 状态 (zt: 0-未领 1-已领 2-作废), its name (ztmc) and the state shown in the list (state), as the collection screen reads them
        /// </summary>
        private string _zt;
        /// <summary>
        /// These three properties follow the same store-then-notify pattern on one line each and
        /// raise their own names.
        /// </summary>
        public string zt { get { return _zt; } set { _zt = value; NotifyPropertyChanged("zt"); } }
        private string _ztmc;
        public string ztmc { get { return _ztmc; } set { _ztmc = value; NotifyPropertyChanged("ztmc"); } }
        private string _state;
        public string state { get { return _state; } set { _state = value; NotifyPropertyChanged("state"); } }


        /// <summary>
        /// 标志
        /// <para>自己定义</para>
        /// </summary>
        public string Flag
        {
            get { return _flag; }
            set { _flag = value; NotifyPropertyChanged("flag"); }
        }

        /// <summary>
        /// 申报日期保留字段
        /// </summary>
        public string SbRsv
        {
            get { return _sbRsv; }
            set { _sbRsv = value; NotifyPropertyChanged("sb_rsv"); }
        }

        /// <summary>
        /// 保税处理标志
        /// </summary>
        public string Bsy
        {
            get { return _bsy; }
            set { _bsy = value; NotifyPropertyChanged("bsy"); }
        }

        #endregion

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            // AddTime and UpdateTime are plain strings, so no date parsing or format check happens
            // on set; both raise their own property names.
            set { _addTime = value; NotifyPropertyChanged("AddTime"); }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }

        public decimal YckjhAmount
        {
            get { return _yckjhAmount; }
            // Raises "yckjh_amt", not the property name YckjhAmount.
            set { _yckjhAmount = value; NotifyPropertyChanged("yckjh_amt"); }
        }

        #region
        /// <summary>
        /// 选中
        /// </summary>
        public bool Selected 
        {

            get { return _selected; }
            // Raises "Selected", matching the property name, so a binding on Selected is told of
            // each change.
            set { _selected = value; NotifyPropertyChanged("Selected"); }
        }
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null test and the call cannot make the call hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The sender is this record, and the args carry whatever name string the setter
                // passed.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// 获取主键名称
        /// </summary>
        public string GetPrimaryKeyName()
        {
            // GetProperties returns only public properties in no guaranteed order, so if several
            // carried Label("Key") the winner would be unspecified; here only tgbs_ID does.
            foreach (var property in this.GetType().GetProperties())
            {
                // Passing false skips inherited attributes, so only attributes declared directly
                // on the property count.
                object[] arr = property.GetCustomAttributes(false);
                if (arr.Length <= 0)
                {
                    continue;
                }
                // Only the first attribute is examined, and it is cast with as, so it must be a
                // LabelAttribute or GetLabel is called on null. A property labelled otherwise,
                // such as ss_ym with "ss_ym", is skipped.
                if ((arr[0] as LabelAttribute).GetLabel() == "Key")
                {
                    return property.Name;
                }
            }

            // Null means no public property has a first attribute labelled "Key".
            return null;
        }
        /// <summary>
        /// 根据主键找主键值
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            // Same scan as GetPrimaryKeyName, but the matching property's value is read from this
            // instance instead of its name being returned.
            foreach (var property in this.GetType().GetProperties())
            {
                object[] arr = property.GetCustomAttributes(false);
                if (arr.Length <= 0)
                {
                    continue;
                }
                if ((arr[0] as LabelAttribute).GetLabel() == "Key")
                {
                    // The value is converted with ToString; a null tgbs_ID gives null.
                    return property.GetValue(this, null)?.ToString();
                }
            }
            // Null both when no property is labelled "Key" and when the key is null, so callers
            // cannot tell the two apart.
            return null;
        }
        /// <summary>
        /// 根据快速批量报检导入的SBFlag标志找这个属性的值
        /// </summary>
        public string GetSBFlagValue()
        {
            // Gives the same result as GetValue("SBFlag"), with the label fixed.
            foreach (var property in this.GetType().GetProperties())
            {
                object[] arr = property.GetCustomAttributes(false);
                if (arr.Length <= 0)
                {
                    continue;
                }
                if ((arr[0] as LabelAttribute).GetLabel() == "SBFlag")
                {
                    // This returns the text of sb_flag, the property labelled "SBFlag". A null
                    // sb_flag gives null in the same way as a null key.
                    return property.GetValue(this, null)?.ToString();
                }
            }
            return null;
        }
        /// <summary>
        /// This looks a property up by its Label text rather than its name. The labels on this
        /// class are "Key", "ss_ym", "SBFlag" and "SHFlag", so GetValue("SHFlag") returns the
        /// sh_flag text and GetValue("ss_ym") returns null. The first matching property wins, and a
        /// matched property whose value is null gives null.
        /// </summary>
        public string GetValue(string value)
        {
            // Matching is by label text with case-sensitive string equality, not by property name.
            // GetValue("ss_ym") returns the ss_ym text because that property carries
            // Label("ss_ym"), while GetValue("Number") or GetValue("key") returns null.
            foreach (var property in this.GetType().GetProperties())
            {
                object[] arr = property.GetCustomAttributes(false);
                if (arr.Length <= 0)
                {
                    continue;
                }
                if ((arr[0] as LabelAttribute).GetLabel() == value)
                {
                    return property.GetValue(this, null)?.ToString();
                }
            }
            // Null when no label equals the argument, which looks the same as a matched property
            // holding null.
            return null;
        }
    }
}
