/*
 * Holds one declaration record as a bindable entity: each backing field sits behind a property
 * whose setter stores the value and then raises PropertyChanged. The name sent with the event is
 * often a short column-style code rather than the C# property name, for example ReportPeriod
 * reports "ss_ym" and ReportFormNo reports "bgd_no", so listeners must match on those strings. A
 * few properties carry an Entities.Property attribute, and the reflection helpers near the end
 * find a property by that attribute's text and return either its name or its value as a string. No
 * call order is needed; the helpers read whatever the properties hold at the moment of the call.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using Entities.Annotations;
using Entities;

namespace CertificationEntities.SC
{
    /// <summary>
    /// 自动生成的实体类
    /// </summary>
    public class kjdl_info :  INotifyPropertyChanged, IDataInfo
    {
    #region 动态属性

        /// <summary>
        /// Backing fields for the notifying properties below; the string ones start as null and the
        /// decimal ones as 0 until a setter runs.
        /// </summary>
        private string reportPeriod;
        private string declarationNo;
        private string serialNo;
        private string taxpayerName;
        private string taxpayerRegistrationNo;
        private string wtCpcode;
        private string wtCpname;
        private string itemNo;
        /// <summary>
        /// DateTime is a value type, so an unset lj_date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        private DateTime ljDate;
        private string reportFormNo;
        private string verificationNo;
        private string verificationTypeCode;
        private string tdcodeId;
        private string tdcodeValue;
        private string tdnameValue;
        private string cmcodeValue;
        private string cmnameValue;
        private string customsGoodsName;
        private string cmunitValue;
        private decimal reportQuantity;
        private string bicodeId;
        private string bicodeValue;
        private string binameValue;
        private decimal transactionPrice;
        private decimal usdAmount;
        private decimal usdExchangeRate;
        private decimal rmbAmount;
        private string contractNo;
        private string sbSwname;
        private string noteValue;
        private string previousDeclarationNo;
        private string sbFlag;
        private string shFlag;
        private string statusFlag;
        private string declarationReserve;
        private string xxbqFlag;
        private string electronicDeclarationNo;
        /// <summary>
        /// Timestamps are kept as strings, so this class does no date parsing or format checking on
        /// them.
        /// </summary>
        private string addTime;
        private string operatorName;

        /// <summary>
        /// Written only through UpdateTime, whose setter raises no PropertyChanged event.
        /// </summary>
        private string updateTime;

        /// <summary>
        /// 主键
        /// </summary>
        [Entities.Property("Key")]
        public string RecordId { get; set; }
        
        /// <summary>
        /// 申报年月
        /// </summary>
        [Entities.Property("ss_ym")]
        public string ReportPeriod {
            // The "ss_ym" attribute text matches the name sent with the event, so
            // GetValue("ss_ym") returns this value; most other properties have no attribute
            // matching their notification name.
            get =>reportPeriod;
            // Every assignment raises the event, even when the new value equals the old one, since
            // nothing compares them before notifying.
            set { reportPeriod = value;NotifyPropertyChanged("ss_ym"); }
        }
        
        /// <summary>
        /// 申报编号
        /// </summary>
        public string DeclarationNo {
            get =>declarationNo ;
            // The event name is "sb_no", not "DeclarationNo", so a listener filtering on the
            // property name would not see this change.
            set {declarationNo = value; NotifyPropertyChanged("sb_no"); }
        }
        
        /// <summary>
        /// 序号
        /// </summary>
        public string SerialNo {
            get =>serialNo ;
            set { serialNo = value; NotifyPropertyChanged("no"); }
        }

        /// <summary>
        /// 纳税人名称
        /// </summary>
        public string TaxpayerName {
            get =>taxpayerName ;
            set { taxpayerName = value; NotifyPropertyChanged("nsrzgswjgmc"); }
        }
        
        /// <summary>
        /// 纳税人识别码
        /// </summary>
        public string TaxpayerRegistrationNo {
            get =>taxpayerRegistrationNo;
            set { taxpayerRegistrationNo = value; NotifyPropertyChanged("nsrdj_no"); }
        }
        
        /// <summary>
        /// 物料编码
        /// </summary>
        public string wt_cpcode {
            // For the snake_case properties the notification name is the property name itself,
            // unlike the renamed properties above.
            get =>wtCpcode;
            set { wtCpcode = value; NotifyPropertyChanged("wt_cpcode"); }
        }
        
        /// <summary>
        /// 物料名称
        /// </summary>
        public string wt_cpname {
            get =>wtCpname;
            set { wtCpname = value; NotifyPropertyChanged("wt_cpname"); }
        }
        
        /// <summary>
        /// 货物劳务编号
        /// </summary>
        public string item_no {
            get =>itemNo;
            set { itemNo = value; NotifyPropertyChanged("item_no"); }
        }
        
        /// <summary>
        /// 录单日期
        /// </summary>
        public DateTime lj_date {
            get => ljDate;
            set { ljDate = value;NotifyPropertyChanged("lj_date"); }
        }
        
        /// <summary>
        /// 报关单编号
        /// </summary>
        [Entities.Property("BgdNo")]
        public string ReportFormNo {
            // The attribute says "BgdNo" while the event says "bgd_no", so GetValue("bgd_no")
            // finds nothing and returns null; lookups must use "BgdNo".
            get =>reportFormNo;
            set { reportFormNo = value; NotifyPropertyChanged("bgd_no"); }
        }
        
        /// <summary>
        /// 核销单编号
        /// </summary>
        public string VerificationNo {
            get =>verificationNo;
            set { verificationNo = value; NotifyPropertyChanged("hxd_no"); }
        }
        
        /// <summary>
        /// 核销单标志
        /// </summary>
        public string VerificationTypeCode {
            get =>verificationTypeCode;
            set { verificationTypeCode = value; NotifyPropertyChanged("hxddzbqbz"); }
        }

        /// <summary>
        /// 退税率唯一内码
        /// </summary>
        public string tdcode_ID
        {
            // tdcode_ID, tdcode and tdname are separate fields; setting one neither updates nor
            // clears the others.
            get => tdcodeId; set { tdcodeId = value; NotifyPropertyChanged("tdcode_ID"); }
        }

        /// <summary>
        /// 退税率编码
        /// </summary>
        public string tdcode
        {
            get => tdcodeValue ;
            set { tdcodeValue = value; NotifyPropertyChanged("tdcode"); }
        }
        
        /// <summary>
        /// 退税率名称
        /// </summary>
        public string tdname {
            get =>tdnameValue ;
            set { tdnameValue = value; NotifyPropertyChanged("tdname"); }
        }
        
        /// <summary>
        /// 商品编码
        /// </summary>
        public string cmcode {
            get =>cmcodeValue ;
            set { cmcodeValue = value; NotifyPropertyChanged("cmcode"); }
        }
        
        /// <summary>
        /// 商品名称
        /// </summary>
        public string cmname {
            get =>cmnameValue ;
            set { cmnameValue = value; NotifyPropertyChanged("cmname"); }
        }
        
        /// <summary>
        /// 海关商品简称
        /// </summary>
        public string CustomsGoodsName {
            get =>customsGoodsName ;
            set { customsGoodsName = value; NotifyPropertyChanged("hgcmname"); }
        }

        /// <summary>
        /// 计量单位
        /// </summary>
        public string cmunit {
            get =>cmunitValue;
            set { cmunitValue = value; NotifyPropertyChanged("cmunit"); }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal ReportQuantity {
            // Quantity and the money fields below are decimal; RmbAmount is not computed from
            // UsdAmount and UsdExchangeRate here, each is assigned on its own.
            get =>reportQuantity;
            set { reportQuantity = value; NotifyPropertyChanged("bg_qnt"); }
        }

        /// <summary>
        /// 报关方式内码
        /// </summary>
        public string bicode_ID
        {
            get =>bicodeId;
            set { bicodeId = value; NotifyPropertyChanged("bicode_ID"); }
        }
        
        /// <summary>
        /// 报关方式
        /// </summary>
        public string bicode {
            get =>bicodeValue;
            set { bicodeValue = value; NotifyPropertyChanged("bicode"); }
        }

        /// <summary>
        /// 报关方式名称
        /// </summary>
        public string biname {
            get =>binameValue;
            set { binameValue = value; NotifyPropertyChanged("biname"); }
        }
        
        /// <summary>
        /// 成交总价
        /// </summary>
        public decimal TransactionPrice {
            get =>transactionPrice;
            set { transactionPrice = value; NotifyPropertyChanged("cjzj"); }
        }

        /// <summary>
        /// 美元金额
        /// </summary>
        public decimal UsdAmount {
            get => usdAmount;
            set { usdAmount = value; NotifyPropertyChanged("usd_amt"); }
        }

        /// <summary>
        /// 美元汇率
        /// </summary>
        public decimal UsdExchangeRate {
            get =>usdExchangeRate;
            set { usdExchangeRate = value; NotifyPropertyChanged("usd_hl"); }
        }

        /// <summary>
        /// 人民币金额
        /// </summary>
        public decimal RmbAmount {
            get =>rmbAmount ;
            set { rmbAmount = value; NotifyPropertyChanged("rmb_amt"); }
        }

        /// <summary>
        /// 合同号
        /// </summary>
        public string ContractNo {
            get =>contractNo;
            set { contractNo = value; NotifyPropertyChanged("ht_no"); }
        }

        /// <summary>
        /// 税务机关
        /// </summary>
        public string sb_swname {
            get =>sbSwname ;
            set { sbSwname = value; NotifyPropertyChanged("sb_swname"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note {
            get =>noteValue ;
            set { noteValue = value; NotifyPropertyChanged("note"); }
        }

        /// <summary>
        /// 原申报编号
        /// </summary>
        public string PreviousDeclarationNo {
            get =>previousDeclarationNo ;
            set { previousDeclarationNo = value; NotifyPropertyChanged("ycj_no"); }
        }

        /// <summary>
        /// 申报标志
        /// </summary>
        [Entities.Property("SBFlag")]
        public string sb_flag {
            // Marked "SBFlag", the attribute text GetSBFlagValue searches for, so that method
            // returns this property's string.
            get =>sbFlag ;
            set { sbFlag = value; NotifyPropertyChanged("sb_flag"); }
        }

        /// <summary>
        /// 审核标志
        /// </summary>
        [Entities.Property("SHFlag")]
        public string sh_flag {
            // Marked "SHFlag"; there is no dedicated getter for it, but GetValue("SHFlag") returns
            // it.
            get =>shFlag;
            set { shFlag = value; NotifyPropertyChanged("sh_flag"); }
        }
        
        /// <summary>
        /// 标志
        /// </summary>
        public string StatusFlag {
            get =>statusFlag ;
            set { statusFlag = value; NotifyPropertyChanged("flag"); }
        }

        /// <summary>
        /// 保留字段
        /// </summary>
        public string DeclarationReserve {
            get =>declarationReserve;
            set { declarationReserve = value; NotifyPropertyChanged("sb_rsv"); }
        }

        /// <summary>
        /// 标识
        /// </summary>
        public string xxbq_flag {
            get =>xxbqFlag ;
            set { xxbqFlag = value; NotifyPropertyChanged("xxbq_flag"); }
        }

        /// <summary>
        /// 电子申报序号
        /// </summary>
        public string ElectronicDeclarationNo {
            get =>electronicDeclarationNo ;
            set { electronicDeclarationNo = value; NotifyPropertyChanged("dzsbh"); }
        }
        
        /// <summary>
        /// 数据生成时间
        /// </summary>
        public string AddTime {
            get =>addTime ;
            set { addTime = value; NotifyPropertyChanged("AddTime"); }
        }
        
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperatorName
        {
            // Notifies under "bsy" rather than its own name.
            get => operatorName; set { operatorName = value; NotifyPropertyChanged("bsy"); }
        }

        /// <summary>
        /// 更新时间
        /// </summary>

        public string UpdateTime
        {
            // Besides RecordId, this is the only record property whose change raises no event, so
            // bound views are not told when it changes.
            get => updateTime; set => updateTime = value;
        }

        /// <summary>
        /// Selection state rather than record data; it notifies under its own name "Selected".
        /// </summary>
        private bool selected;

        /// <summary>
        /// 选中状态
        /// </summary> 
        public bool Selected {
            get =>selected ;
            set { selected = value; NotifyPropertyChanged("Selected"); }
        }
    #endregion
   

        /// <summary>
        /// 主键名
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            // Reflects over the public instance properties on every call; their order is not
            // guaranteed, so the first match found is what is returned. Here only RecordId is
            // marked "Key", so the result is "RecordId".
            PropertyInfo[] pie = this.GetType().GetProperties();
            foreach (PropertyInfo pi in pie)
            {
                object[] objs = pi.GetCustomAttributes(false);
                // Only the first custom attribute of each property is examined, cast with as to
                // Property before reading Value; properties without attributes are passed over by
                // the length check.
                if (objs.Length > 0 && (objs[0] as Property).Value == "Key")
                {
                    return pi.Name;
                }
            }
            // Reached when no property is marked "Key", giving null instead of an exception.
            return null;
        }

        /// <summary>
        /// 主键值
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyValue()
        {
            // Same scan as GetPrimaryKeyName, but the matching property's value is read instead of
            // its name.
            PropertyInfo[] pie = this.GetType().GetProperties();
            foreach (PropertyInfo pi in pie)
            {
                object[] objs = pi.GetCustomAttributes(false);
                //主键特性为“Key”
                if (objs.Length > 0 && (objs[0] as Property).Value == "Key")
                {
                    // Returns the key as text through ToString, so the caller gets a string
                    // whatever the property's type; an unset key gives null.
                    return pi.GetValue(this, null)?.ToString();
                }
            }
            // Null here means no key property was found, which a caller cannot tell apart from a
            // key property that is itself null.
            return null;
        }

        /// <summary>
        /// 申报标志值
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            // Finds the property marked "SBFlag", here sb_flag; for example, after sb_flag = "1"
            // this method returns "1".
            PropertyInfo[] pie = this.GetType().GetProperties();
            foreach (PropertyInfo pi in pie)
            {
                object[] objs = pi.GetCustomAttributes(false);
                if (objs.Length > 0 && (objs[0] as Property).Value == "SBFlag")
                {
                    // The null-conditional ToString turns an unset flag into null instead of
                    // throwing.
                    return pi.GetValue(this, null)?.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// 根据特性获取属性值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetValue(string value)
        {
            // General form of the lookups above: GetValue("Key") gives the same result as
            // GetPrimaryKeyValue, and GetValue("SBFlag") the same as GetSBFlagValue.
            PropertyInfo[] pie = this.GetType().GetProperties();
            foreach (PropertyInfo pi in pie)
            {
                object[] objs = pi.GetCustomAttributes(false);
                // String == compares ordinally and case-sensitively, so GetValue("sbflag") does
                // not find sb_flag and returns null.
                if (objs.Length > 0 && (objs[0] as Property).Value == value)
                {
                    // Every attributed property in this class is a string, so ToString hands back
                    // the stored text unchanged.
                    return pi.GetValue(this, null)?.ToString();
                }
            }
            // Returned both when no attribute matches and, above, when the matching property is
            // null.
            return null;
        }

        /// <summary>
        /// 当属性改变时
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected and virtual, so a derived class can change how notifications are raised; every
        /// notifying setter in this class goes through it.
        /// </summary>
        [NotifyPropertyChangedInvocator]  
        protected virtual void NotifyPropertyChanged(string propertyName)  
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler=PropertyChanged;
            if (handler != null)
            {
                // The sender is this entity and the name is whatever the setter passed, often a
                // column code rather than the property name.
                handler(this,new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
