/*
 * Holds one record of a processing-of-materials exemption certificate as a bindable entity:
 * private backing fields sit behind public properties, and most setters raise PropertyChanged so a
 * bound view can refresh. Four properties carry a Label attribute ("Key", "ss_ym", "SBFlag",
 * "SHFlag"). Four reflection methods scan the public properties for these labels and return the
 * key property's name, the key's value, the submission flag, or the value behind any label, as
 * strings. The class does no validation or arithmetic, so amounts, quantities and prices are
 * stored exactly as they are set.
 */
#pragma warning disable
using System;
using System.ComponentModel;
using Annotations;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.WM
{
    /// <summary>
    /// 3.2.3.1 保税监管场所进出境来料加工免税证明
    /// </summary>
    public class ProcessingOfMaterialsExemptionCertificateEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>
        /// Backing field for lljg_ID, the property labelled "Key"; the reflection methods below
        /// read the key through the property, not this field.
        /// </summary>
        private string _recordId;
        private string _yearMonth;
        private string _declarationNo;
        private string _certificateNo;
        private string _itemNo;
        private string _swcode;
        private string _swname;
        private string _taxpayerRegistrationNo;
        private string _producerName;
        private string _inspectionRegistrationNo;
        private string _reportNo;
        private string _cmcode;
        private string _cmname;
        private string _cmunit;
        /// <summary>
        /// The decimal fields start at 0 rather than null, so an amount, quantity or price that was
        /// never set reads back as 0.
        /// </summary>
        private decimal _importAmount;
        private decimal _importQuantity;
        private decimal _importPrice;
        private string _processingMethod;
        private string _exemptionInvoiceNo;
        private string _fccmcode;
        private string _exportProductName;
        private string _fccmunit;
        private decimal _quantity;
        private decimal _price;
        private decimal _amount;
        private string _sjname;
        private string _note;
        private string _approvalNo;
        private string _sbFlag;
        private string _shFlag;
        private string _flag;
        private string _reservedDeclaration;
        private string _electronicNo;
        private string _submitter;
        /// <summary>
        /// Both timestamps are kept as plain strings and never parsed here, so their format is
        /// whatever the caller stores.
        /// </summary>
        private string _addTime;
        private string _updateTime;
        /// <summary>
        /// Selection state for batch operations lives in the entity itself, so each row of a bound
        /// list carries its own checkbox value.
        /// </summary>
        private bool _selected;

        /// <summary>
        /// ID
        /// </summary>
        [Label("Key")]
        public string lljg_ID
        {
            get { return _recordId; }
            // Unlike the other setters, this one raises no PropertyChanged, so a view bound to
            // lljg_ID does not see a new key assigned after binding.
            set { _recordId = value; }
        }

        /// <summary>
        /// 年月
        /// </summary>
        [Label("ss_ym")]
        public string ss_ym
        {
            get { return _yearMonth; }
            set
            {
                _yearMonth = value;
                // The field is assigned before the event fires, so handlers that read ss_ym get
                // the new value; the event fires even when the new value equals the old one,
                // because there is no equality check.
                NotifyPropertyChanged(nameof(ss_ym));
            }
        }

        /// <summary>
        /// 手册/备案号
        /// </summary>
        public string sb_no
        {
            get { return _declarationNo; }
            set
            {
                _declarationNo = value;
                // sb_no has no Label attribute, so it cannot be read through GetValue and is
                // reached only through this property.
                NotifyPropertyChanged(nameof(sb_no));
            }
        }

        /// <summary>
        /// 证明编号
        /// </summary>
        public string CertificateNo
        {
            get { return _certificateNo; }
            set
            {
                _certificateNo = value;
                NotifyPropertyChanged(nameof(CertificateNo));
            }
        }

        /// <summary>
        /// 手册分项号
        /// </summary>
        public string item_no
        {
            get { return _itemNo; }
            set
            {
                _itemNo = value;
                NotifyPropertyChanged(nameof(item_no));
            }
        }

        /// <summary>
        /// 企业代码
        /// </summary>
        public string swcode
        {
            get { return _swcode; }
            set
            {
                _swcode = value;
                NotifyPropertyChanged(nameof(swcode));
            }
        }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string swname
        {
            get { return _swname; }
            set
            {
                _swname = value;
                NotifyPropertyChanged(nameof(swname));
            }
        }

        /// <summary>
        /// 纳税人登记号
        /// </summary>
        public string TaxpayerRegistrationNo
        {
            get { return _taxpayerRegistrationNo; }
            set
            {
                _taxpayerRegistrationNo = value;
                NotifyPropertyChanged(nameof(TaxpayerRegistrationNo));
            }
        }

        /// <summary>
        /// 生产单位
        /// </summary>
        public string ProducerName
        {
            get { return _producerName; }
            set
            {
                _producerName = value;
                NotifyPropertyChanged(nameof(ProducerName));
            }
        }

        /// <summary>
        /// 海关登记号
        /// </summary>
        public string InspectionRegistrationNo
        {
            get { return _inspectionRegistrationNo; }
            set
            {
                _inspectionRegistrationNo = value;
                NotifyPropertyChanged(nameof(InspectionRegistrationNo));
            }
        }

        /// <summary>
        /// 报关单号
        /// </summary>
        public string ReportNo
        {
            get { return _reportNo; }
            set
            {
                _reportNo = value;
                NotifyPropertyChanged(nameof(ReportNo));
            }
        }

        /// <summary>
        /// 货物（商品）编码
        /// </summary>
        public string cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                NotifyPropertyChanged(nameof(cmcode));
            }
        }

        /// <summary>
        /// 货物（商品）名称
        /// </summary>
        public string cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
                NotifyPropertyChanged(nameof(cmname));
            }
        }

        /// <summary>
        /// 计量单位
        /// </summary>
        public string cmunit
        {
            get { return _cmunit; }
            set
            {
                _cmunit = value;
                NotifyPropertyChanged(nameof(cmunit));
            }
        }

        /// <summary>
        /// 进口金额
        /// </summary>
        public decimal ImportAmount
        {
            get { return _importAmount; }
            set
            {
                // The import amount, quantity and price are independent: setting ImportQuantity to
                // 10 and ImportPrice to 2.5 leaves ImportAmount unchanged rather than making it
                // 25.
                _importAmount = value;
                NotifyPropertyChanged(nameof(ImportAmount));
            }
        }

        /// <summary>
        /// 进口数量
        /// </summary>
        public decimal ImportQuantity
        {
            get { return _importQuantity; }
            set
            {
                _importQuantity = value;
                NotifyPropertyChanged(nameof(ImportQuantity));
            }
        }

        /// <summary>
        /// 进口单价
        /// </summary>
        public decimal ImportPrice
        {
            get { return _importPrice; }
            set
            {
                _importPrice = value;
                NotifyPropertyChanged(nameof(ImportPrice));
            }
        }

        /// <summary>
        /// 加工方式
        /// </summary>
        public string ProcessingMethod
        {
            get { return _processingMethod; }
            set
            {
                _processingMethod = value;
                NotifyPropertyChanged(nameof(ProcessingMethod));
            }
        }

        /// <summary>
        /// 免税发票号
        /// </summary>
        public string ExemptionInvoiceNo
        {
            get { return _exemptionInvoiceNo; }
            set
            {
                _exemptionInvoiceNo = value;
                NotifyPropertyChanged(nameof(ExemptionInvoiceNo));
            }
        }

        /// <summary>
        /// 出口商品代码
        /// </summary>
        public string fccmcode
        {
            get { return _fccmcode; }
            set
            {
                _fccmcode = value;
                NotifyPropertyChanged(nameof(fccmcode));
            }
        }

        /// <summary>
        /// 出口商品名称
        /// </summary>
        public string ExportProductName
        {
            get { return _exportProductName; }
            set
            {
                _exportProductName = value;
                NotifyPropertyChanged(nameof(ExportProductName));
            }
        }

        /// <summary>
        /// 出口商品计量单位
        /// </summary>
        public string fccmunit
        {
            get { return _fccmunit; }
            set
            {
                _fccmunit = value;
                NotifyPropertyChanged(nameof(fccmunit));
            }
        }

        /// <summary>
        /// 出口数量
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                // The export figures work the same way, and Quantity, Price and Amount are never
                // recomputed from one another here.
                _quantity = value;
                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// 出口单价
        /// </summary>
        public decimal Price
        {
            get { return _price; }
            set
            {
                _price = value;
                NotifyPropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// 出口金额
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyPropertyChanged(nameof(Amount));
            }
        }

        /// <summary>
        /// 实际加工方名称
        /// </summary>
        public string sjname
        {
            get { return _sjname; }
            set
            {
                _sjname = value;
                NotifyPropertyChanged(nameof(sjname));
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return _note; }
            set
            {
                _note = value;
                NotifyPropertyChanged(nameof(Note));
            }
        }

        /// <summary>
        /// 审批号
        /// </summary>
        public string ApprovalNo
        {
            get { return _approvalNo; }
            set
            {
                _approvalNo = value;
                NotifyPropertyChanged(nameof(ApprovalNo));
            }
        }

        /// <summary>
        /// 报送标识
        /// </summary>
        [Label("SBFlag")]
        public string sb_flag
        {
            get { return _sbFlag; }
            set
            {
                // GetSBFlagValue finds this property by its "SBFlag" label rather than by its
                // name, so the property can be renamed safely but the label text cannot be changed
                // without breaking that lookup.
                _sbFlag = value;
                NotifyPropertyChanged(nameof(sb_flag));
            }
        }

        /// <summary>
        /// 审核标识
        /// </summary>
        [Label("SHFlag")]
        public string sh_flag
        {
            get { return _shFlag; }
            set
            {
                // sh_flag has no dedicated getter method and is read by label through
                // GetValue("SHFlag").
                _shFlag = value;
                NotifyPropertyChanged(nameof(sh_flag));
            }
        }

        /// <summary>
        /// 业务状态标记
        /// </summary>
        public string Flag
        {
            get { return _flag; }
            set
            {
                _flag = value;
                NotifyPropertyChanged(nameof(Flag));
            }
        }

        /// <summary>
        /// 申报保留字段
        /// </summary>
        public string ReservedDeclaration
        {
            get { return _reservedDeclaration; }
            set
            {
                _reservedDeclaration = value;
                NotifyPropertyChanged(nameof(ReservedDeclaration));
            }
        }

        /// <summary>
        /// 电子申报号
        /// </summary>
        public string ElectronicNo
        {
            get { return _electronicNo; }
            set
            {
                _electronicNo = value;
                NotifyPropertyChanged(nameof(ElectronicNo));
            }
        }

        /// <summary>
        /// 报送人
        /// </summary>
        public string Submitter
        {
            get { return _submitter; }
            set
            {
                _submitter = value;
                NotifyPropertyChanged(nameof(Submitter));
            }
        }

        /// <summary>
        /// 增加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set
            {
                _addTime = value;
                NotifyPropertyChanged(nameof(AddTime));
            }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
                NotifyPropertyChanged(nameof(UpdateTime));
            }
        }

        /// <summary>
        /// 是否选中（用于批量操作数据）
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // Raising the event here lets a bound checkbox column redraw when code selects or
                // clears rows.
                _selected = value;
                NotifyPropertyChanged(nameof(Selected));
            }
        }


        #region INotifyPropertyChanged

        /// <summary>
        /// 属性改变
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so the null check and the call see the same
            // handler list, even if a subscriber unsubscribes in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The sender is always this entity, and the name passed through is whatever the
                // setter supplied; the setters use nameof, so the name stays in step with the
                // property if it is renamed.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// 获取实体的主键名称
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyName()
        {
            // Stays null when no public property carries the "Key" label.
            string KeyName = null;

            Type type = this.GetType();
            // GetProperties returns only public properties, and their order is not guaranteed; if
            // two properties shared a label, which one matches first would not be fixed.
            System.Reflection.PropertyInfo[] proerties = type.GetProperties();

            for (int i = 0; i < proerties.Length; i++)
            {
                // Passing false returns only attributes declared on the property itself; only the
                // first of them is examined below.
                object[] objArray = proerties[i].GetCustomAttributes(false);

                // Properties with no attributes, such as sb_no, are skipped.
                if (objArray.Length > 0)
                {
                    // The comparison is ordinal and case-sensitive. With the labels in this class
                    // the result is "lljg_ID", and null is returned when no property is labelled
                    // "Key".
                    if ((objArray[0] as LabelAttribute).GetLabel() == "Key")
                    {
                        // This is the C# property name, not the label text, which suits callers
                        // that build queries or column names from it.
                        KeyName = proerties[i].Name;
                        break;
                    }
                }
            }

            return KeyName;
        }

        /// <summary>
        /// 获取实体的主键的值
        /// </summary>
        /// <returns></returns>
        public string GetPrimaryKeyValue()
        {
            // Returns null when no property is labelled "Key" as well as when the key value is
            // null.
            string KeyValue = null;

            Type type = this.GetType();
            // Each call repeats the full reflection scan and caches nothing, so calling it for
            // every row of a large list scans the properties once per row.
            System.Reflection.PropertyInfo[] proerties = type.GetProperties();

            for (int i = 0; i < proerties.Length; i++)
            {
                object[] objArray = proerties[i].GetCustomAttributes(false);

                if (objArray.Length > 0)
                {
                    // The cast relies on every property that has an attribute carrying a Label as
                    // its first attribute, which holds for all labelled properties in this class.
                    if ((objArray[0] as LabelAttribute).GetLabel() == "Key")
                    {
                        // An lljg_ID that is still null gives null.
                        KeyValue = proerties[i].GetValue(this, null)?.ToString();
                        // Stops at the first property labelled "Key", so any later property with
                        // the same label would be ignored.
                        break;
                    }
                }
            }

            return KeyValue;
        }

        /// <summary>
        ///  获取报送标志值
        /// </summary>
        /// <returns></returns>
        public string GetSBFlagValue()
        {
            // Stays null when no property carries the "SBFlag" label.
            string FlagValue = null;

            Type type = this.GetType();
            System.Reflection.PropertyInfo[] proerties = type.GetProperties();

            for (int i = 0; i < proerties.Length; i++)
            {
                object[] objArray = proerties[i].GetCustomAttributes(false);

                if (objArray.Length > 0)
                {
                    // The comparison is exact, so a label written as "SbFlag" would not match.
                    if ((objArray[0] as LabelAttribute).GetLabel() == "SBFlag")
                    {
                        // This reads sb_flag through its "SBFlag" label. As with the key, a null
                        // flag gives null.
                        FlagValue = proerties[i].GetValue(this, null)?.ToString();
                        break;
                    }
                }
            }

            return FlagValue;
        }

        /// <summary>
        /// 获取实体指定键的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetValue(string value)
        {

            // The argument is a label, not a property name: properties without a Label cannot be
            // reached at all.
            Type type = this.GetType();
            // Works like the three methods above, but the label to match comes from the caller.
            System.Reflection.PropertyInfo[] proerties = type.GetProperties();

            for (int i = 0; i < proerties.Length; i++)
            {
                object[] objArray = proerties[i].GetCustomAttributes(false);

                if (objArray.Length > 0)
                {
                    // For example, GetValue("Key") returns the same string as GetPrimaryKeyValue,
                    // and GetValue("ss_ym") returns the year-month.
                    if ((objArray[0] as LabelAttribute).GetLabel() == value)
                    {
                        // This stops at the first property whose label matches. A labelled
                        // property holding null gives null.
                        return proerties[i].GetValue(this, null)?.ToString();
                    }
                }
            }

            // Reached when no label matches the argument exactly; for example, "ss_YM" differs in
            // case, so GetValue("ss_YM") returns null.
            return null;
        }
    }
}
