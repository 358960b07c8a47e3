using System;
using System.ComponentModel;
using Annotations;
using CustomsDeclaration.Annotations;

namespace CertificationEntities.WM
{
    public class DeclarationOfTaxExemptionForExportCigarettesEntity : INotifyPropertyChanged, IDataInfo
    {
        /// <summary>键</summary>
        [Label("Key")]
        public string JyhxId { get; set; }

        private string settlementYearMonth;
        [Label("ss_ym")]
        public string ss_ym { get { return settlementYearMonth; }
            set { settlementYearMonth = value;
                this.NotifyPropertyChanged("ss_ym"); }
        }

        private string shippingBillNo;
        public string sb_no { get { return shippingBillNo; }
            set { shippingBillNo = value;
                this.NotifyPropertyChanged("sb_no"); }
        }

        private string invNo;
        public string inv_no { get { return invNo; }
            set { invNo = value;
                this.NotifyPropertyChanged("inv_no"); }
        }

        private string contractNo;
        public string ContractNo { get { return contractNo; }
            set { contractNo = value;
                this.NotifyPropertyChanged("ht_no"); }
        }

        private string releaseNo;
        /// <summary>报关单号</summary>
        [Label("BgdNo")]
        public string ReleaseNo { get { return releaseNo; }
            set { releaseNo = value;
                this.NotifyPropertyChanged("bgd_no"); }
        }

        private System.DateTime ljDate;
        public System.DateTime lj_date { get { return ljDate; }
            set { ljDate = value;
                this.NotifyPropertyChanged("lj_date"); }
        }

        private string agentCertificateNo;
        public string AgentCertificateNo { get { return agentCertificateNo; }
            set { agentCertificateNo = value;
                this.NotifyPropertyChanged("dlzm_no"); }
        }

        private string verificationNo;
        /// <summary>核销单编号</summary>
        public string VerificationNo { get { return verificationNo; }
            set { verificationNo = value;
                this.NotifyPropertyChanged("hxd_no"); }
        }

        private string cmCode;
        /// <summary>商品编码</summary>
        public string cmcode { get { return cmCode; }
            set { cmCode = value;
                this.NotifyPropertyChanged("cmcode"); }
        }

        private string cmName;
        /// <summary>商品名称</summary>
        public string cmname { get { return cmName; }
            set { cmName = value;
                this.NotifyPropertyChanged("cmname"); }
        }

        private string cmUnit;
        /// <summary>数量单位</summary>
        public string cmunit { get { return cmUnit; }
            set { cmUnit = value;
                this.NotifyPropertyChanged("cmunit"); }
        }

        private string batchNo;
        public string BatchNo { get { return batchNo; }
            set { batchNo = value;
                this.NotifyPropertyChanged("ph"); }
        }

        private decimal quantity;
        /// <summary>出货数量</summary>
        public decimal Quantity { get { return quantity; }
            set { quantity = value;
                this.NotifyPropertyChanged("qnt"); }
        }

        private decimal usdAmount;
        /// <summary>美元价格</summary>
        public decimal UsdAmount { get { return usdAmount; }
            set { usdAmount = value;
                this.NotifyPropertyChanged("ms_usd_amt"); }
        }

        private decimal rmbAmount;
        /// <summary>人民币价格</summary>
        public decimal RmbAmount { get { return rmbAmount; }
            set { rmbAmount = value;
                this.NotifyPropertyChanged("ms_rmb_amt"); }
        }

        private string exportDeclarationNo;
        public string ExportDeclarationNo { get { return exportDeclarationNo; }
            set { exportDeclarationNo = value;
                this.NotifyPropertyChanged("zmzm_no"); }
        }

        private string importDeclarationNo;
        public string ImportDeclarationNo { get { return importDeclarationNo; }
            set { importDeclarationNo = value;
                this.NotifyPropertyChanged("ymzm_no"); }
        }

        private string noteText;
        /// <summary>备注</summary>
        public string note { get { return noteText; }
            set { noteText = value;
                this.NotifyPropertyChanged("note"); }
        }

        private string sbFlag;
        /// <summary>上报标识</summary>
        [Label("SBFlag")]
        public string sb_flag { get { return sbFlag; }
            set { sbFlag = value;
                this.NotifyPropertyChanged("sb_flag"); }
        }

        private string shFlag;
        /// <summary>审核标识</summary>
        [Label("SHFlag")]
        public string sh_flag { get { return shFlag; }
            set { shFlag = value;
                this.NotifyPropertyChanged("sh_flag"); }
        }

        private string flagValue;
        /// <summary>删除标识</summary>
        public string flag { get { return flagValue; }
            set { flagValue = value;
                this.NotifyPropertyChanged("flag"); }
        }

        private string sbReserve;
        public string SbReserve { get { return sbReserve; }
            set { sbReserve = value;
                this.NotifyPropertyChanged("sb_rsv"); }
        }

        private string bsy;
        /// <summary>报送员</summary>
        public string Bsy { get { return bsy; }
            set { bsy = value;
                this.NotifyPropertyChanged("bsy"); }
        }

        private string addTime;
        /// <summary>新增时间</summary>
        public string AddTime { get { return addTime; }
            set { addTime = value;
                this.NotifyPropertyChanged("AddTime"); }
        }

        private string updateTime;
        /// <summary>修改时间</summary>
        public string UpdateTime { get { return updateTime; }
            set { updateTime = value;
                this.NotifyPropertyChanged("UpdateTime"); }
        }

        private bool selected;
        public bool Selected { get { return selected; }
            set { selected = value;
                this.NotifyPropertyChanged("Selected"); }
        }


        private PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler current = this.propertyChanged;
                do
                {
                	previous = current;
                	PropertyChangedEventHandler combined;
                	combined = (PropertyChangedEventHandler)System.Delegate.Combine(previous, value);
                	current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref propertyChanged, combined, previous);
                } while (current != previous);
            }
            remove
            {
                PropertyChangedEventHandler previous;
                PropertyChangedEventHandler current = this.propertyChanged;
                do
                {
                	previous = current;
                	PropertyChangedEventHandler remaining;
                	remaining = (PropertyChangedEventHandler)System.Delegate.Remove(previous, value);
                	current = System.Threading.Interlocked.CompareExchange(ref propertyChanged, remaining, previous);
                } while (current != previous);
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.propertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


        public string GetPrimaryKeyName()
        {
            var properties = this.GetType().GetProperties();
            object[] attributes;
            foreach (var property in properties)
            {
                attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == ("Key"))
                {
                    return "jyhx_ID"; // the table's key column (the edit dialog's key field), not the property name
                }
            }

            return null;
        }

        public string GetPrimaryKeyValue()
        {
            var properties = this.GetType().GetProperties();
            object[] attributes;
            foreach (var property in properties)
            {
                attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == ("Key"))
                {
                    return Convert.ToString(property.GetValue(this, null));
                }
            }

            return null;
        }

        public string GetSBFlagValue()
        {
            var properties = this.GetType().GetProperties();
            foreach (var property in properties)
            {
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == ("SBFlag"))
                {
                    return Convert.ToString(property.GetValue(this, null));
                }
            }

            return null;
        }

        public string GetValue(string value)
        {
            var properties = this.GetType().GetProperties();
            foreach (var property in properties)
            {
                object[] attributes = property.GetCustomAttributes(false);
                if (attributes.Length > 0 && (attributes[0] as LabelAttribute).GetLabel() == value)
                {
                    return Convert.ToString(property.GetValue(this, null));
                }
            }

            return null;
        }

    }
}
