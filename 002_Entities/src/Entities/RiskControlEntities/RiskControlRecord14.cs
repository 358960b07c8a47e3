/*
 * Holds one flat risk-control record as mutable data. Each public property wraps a private backing
 * field, and every setter first stores the new value and then calls the inherited
 * NotifyPropertyChanged with that property's own public name. Nothing is validated, computed or
 * cross-checked between properties, so values come back exactly as they were assigned. The
 * notification method comes from ParentClass, and RecordId alone carries the Property("Key")
 * attribute.
 */
using System;
using System.ComponentModel;

#pragma warning disable 1591

namespace Entities.RiskControlEntities
{
    /// <summary>
    /// ZXD
    /// </summary>
    public class RiskControlRecord14:ParentClass
    {
        #region Private
        /// <summary>
        /// Backing fields, one per public property. Only the setters below write them, and the
        /// getters return them unchanged.
        /// </summary>
        private string recordId;
        private string invNo;
        private string referenceNo;
        /// <summary>
        /// The dates are nullable, so a date that was never set reads as null rather than
        /// DateTime.MinValue.
        /// </summary>
        private Nullable<System.DateTime> ljDate;
        private string shareholder;
        private string beneficiaryType;
        private string category;
        private string paymentMethod;
        private string paymentMethodName;
        private Nullable<System.DateTime> zyDate;
        private string transactionNo;
        private string accountCode;
        private string documentGroup;
        private string registrationCode;
        private string machineCode;
        private string modelSpecification;
        /// <summary>
        /// The decimal fields start at 0, so a Quantity, GrossWeight, NetWeight or Volume that was
        /// never assigned looks the same as one assigned 0.
        /// </summary>
        private decimal quantity;
        private string unit;
        private decimal grossWeight;
        private decimal netWeight;
        private decimal volume;
        private string remark;
        private string opUser;
        private Nullable<System.DateTime> opDate;
        private string tzUser;
        private Nullable<System.DateTime> tzDate;
        private string fjName;
        /// <summary>
        /// Starts as false until have_fj is set. It is stored apart from fjName, and nothing in
        /// this class keeps the flag and the attachment name in step.
        /// </summary>
        private bool haveFj;
        #endregion
        #region 构造函数
        /// <summary>
        /// Sets no field, so a new instance has null strings, null dates, zero decimals and a false
        /// flag until callers fill it through the setters.
        /// </summary>
        public RiskControlRecord14()
        {
        }
        #endregion
        #region  公共属性
        /// <summary>
        /// Id
        /// </summary>
        [Property("Key")]
        public string RecordId
        {
            // The field is assigned before the notification, so a listener that reads RecordId
            // while handling it sees the new value. There is no equality check, so assigning the
            // same value again still raises a notification.
            set {recordId=value;this.NotifyPropertyChanged("RecordId");}
            get{return recordId;}
        }
        /// <summary>
        /// 发票号
        /// </summary>
        public string inv_no
        {
            // The notification string is the public property name inv_no, not the field name
            // invNo, and every setter follows this pattern. If a property is renamed, its string
            // must change to match, or listeners keyed on the name stop seeing its updates.
            set {invNo=value;this.NotifyPropertyChanged("inv_no");}
            get{return invNo;}
        }
        /// <summary>
        /// 合同编号
        /// </summary>
        public string ReferenceNo
        {
            set {referenceNo=value;this.NotifyPropertyChanged("ReferenceNo");}
            get{return referenceNo;}
        }
        /// <summary>
        /// 录单日期
        /// </summary>
        public Nullable<System.DateTime> lj_date
        {
            // Assigning null clears the date and still raises the notification for lj_date.
            set {ljDate=value;this.NotifyPropertyChanged("lj_date");}
            get{return ljDate;}
        }
        /// <summary>
        /// 受货人
        /// </summary>
        public string Shareholder
        {
            set {shareholder=value;this.NotifyPropertyChanged("Shareholder");}
            get{return shareholder;}
        }
        /// <summary>
        /// 报关状态
        /// </summary>
        public string BeneficiaryType
        {
            set {beneficiaryType=value;this.NotifyPropertyChanged("BeneficiaryType");}
            get{return beneficiaryType;}
        }
        /// <summary>
        /// 合规税
        /// </summary>
        public string Category
        {
            set {category=value;this.NotifyPropertyChanged("Category");}
            get{return category;}
        }
        /// <summary>
        /// 运输方式
        /// </summary>
        public string PaymentMethod
        {
            set {paymentMethod=value;this.NotifyPropertyChanged("PaymentMethod");}
            get{return paymentMethod;}
        }
        /// <summary>
        /// 运输方式名称
        /// </summary>
        public string PaymentMethodName
        {
            set {paymentMethodName=value;this.NotifyPropertyChanged("PaymentMethodName");}
            get{return paymentMethodName;}
        }
        /// <summary>
        /// 送货上门日期
        /// </summary>
        public Nullable<System.DateTime> zy_date
        {
            // zy_date behaves like lj_date: any value, null included, is stored and then announced
            // under "zy_date".
            set {zyDate=value;this.NotifyPropertyChanged("zy_date");}
            get{return zyDate;}
        }
        /// <summary>
        /// 提单号:系统单号
        /// </summary>
        public string TransactionNo
        {
            set {transactionNo=value;this.NotifyPropertyChanged("TransactionNo");}
            get{return transactionNo;}
        }
        /// <summary>
        /// 装货港
        /// </summary>
        public string AccountCode
        {
            set {accountCode=value;this.NotifyPropertyChanged("AccountCode");}
            get{return accountCode;}
        }
        /// <summary>
        /// 目的港
        /// </summary>
        public string DocumentGroup
        {
            set {documentGroup=value;this.NotifyPropertyChanged("DocumentGroup");}
            get{return documentGroup;}
        }
        /// <summary>
        /// 贸易方式(进出口标识）
        /// </summary>
        public string RegistrationCode
        {
            set {registrationCode=value;this.NotifyPropertyChanged("RegistrationCode");}
            get{return registrationCode;}
        }
        /// <summary>
        /// 货物中文名称
        /// </summary>
        public string MachineCode
        {
            set {machineCode=value;this.NotifyPropertyChanged("MachineCode");}
            get{return machineCode;}
        }
        /// <summary>
        /// 规格型号
        /// </summary>
        public string ModelSpecification
        {
            set {modelSpecification=value;this.NotifyPropertyChanged("ModelSpecification");}
            get{return modelSpecification;}
        }
        /// <summary>
        /// 集数
        /// </summary>
        public decimal Quantity
        {
            // Any decimal is accepted here, including zero and negatives, because the setter
            // enforces no range.
            set {quantity=value;this.NotifyPropertyChanged("Quantity");}
            get{return quantity;}
        }
        /// <summary>
        /// 集装箱类别
        /// </summary>
        public string Unit
        {
            set {unit=value;this.NotifyPropertyChanged("Unit");}
            get{return unit;}
        }
        /// <summary>
        /// 毛重
        /// </summary>
        public decimal GrossWeight
        {
            // GrossWeight and NetWeight are stored independently, so nothing here requires the net
            // weight to stay at or below the gross weight.
            set {grossWeight=value;this.NotifyPropertyChanged("GrossWeight");}
            get{return grossWeight;}
        }
        /// <summary>
        /// 净重
        /// </summary>
        public decimal NetWeight
        {
            set {netWeight=value;this.NotifyPropertyChanged("NetWeight");}
            get{return netWeight;}
        }
        /// <summary>
        /// 体积
        /// </summary>
        public decimal Volume
        {
            set {volume=value;this.NotifyPropertyChanged("Volume");}
            get{return volume;}
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set {remark=value;this.NotifyPropertyChanged("Remark");}
            get{return remark;}
        }
        /// <summary>
        /// 录入员
        /// </summary>
        public string op_user
        {
            // op_user, op_date, tz_user and tz_date are plain settable values. Nothing in this
            // class fills them in on creation or change, so callers must set them.
            set {opUser=value;this.NotifyPropertyChanged("op_user");}
            get{return opUser;}
        }
        /// <summary>
        /// 录入时间
        /// </summary>
        public Nullable<System.DateTime> op_date
        {
            set {opDate=value;this.NotifyPropertyChanged("op_date");}
            get{return opDate;}
        }
        /// <summary>
        /// 最后修改人
        /// </summary>
        public string tz_user
        {
            set {tzUser=value;this.NotifyPropertyChanged("tz_user");}
            get{return tzUser;}
        }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public Nullable<System.DateTime> tz_date
        {
            // Setting tz_date does not update tz_user, and neither setter touches the other.
            set {tzDate=value;this.NotifyPropertyChanged("tz_date");}
            get{return tzDate;}
        }
        /// <summary>
        /// 附件名称(原文件名称)
        /// </summary>
        public string fj_name
        {
            // The name is stored exactly as given, with no trimming or path handling.
            set {fjName=value;this.NotifyPropertyChanged("fj_name");}
            get{return fjName;}
        }
        /// <summary>
        /// 有附件标记
        /// </summary>
        public bool have_fj
        {
            // Changing have_fj raises only the "have_fj" notification. Listeners that depend on
            // fj_name are not told.
            set {haveFj=value;this.NotifyPropertyChanged("have_fj");}
            get{return haveFj;}
        }
        #endregion

    }
}
