/*
 * Holds one outward invoice's header data, import amounts and customs-declaration details as a
 * mutable record. Only inv_no and the properties in the closing region raise the inherited
 * NotifyPropertyChanged; all the others change silently, so a listener sees no event when they are
 * set. The identifier is stored in a field named _InvoiceId but is exposed only as ckfp_ID.
 */
using System;

namespace Entities.InvoiceEntities
{
    public class OutwardInvoice: ParentClass
    {
        
        private string _inv_no;
        /// <summary>
        /// There is no InvoiceId property. The _InvoiceId field is read and written only through
        /// ckfp_ID.
        /// </summary>
        public string ckfp_ID { get { return _InvoiceId; } set { _InvoiceId = value; } }
        private string _InvoiceId;
        /// <summary>
        /// Unlike InvoiceLine.InvoiceDate, this setter raises no notification, so
        /// NotifyPropertyChanged listeners get nothing when it changes.
        /// </summary>
        public DateTime? InvoiceDate { get { return _InvoiceDate; } set { _InvoiceDate = value; } }
        private DateTime? _InvoiceDate;
        /// <summary>
        /// This is the only header property that notifies. Its backing field is declared at the top
        /// of the class, not next to it.
        /// </summary>
        public string inv_no { get { return _inv_no; } set { _inv_no = value; NotifyPropertyChanged("inv_no"); } }
        public string DeliveryNo { get { return _DeliveryNo; } set { _DeliveryNo = value; } }
        private string _DeliveryNo;
        /// <summary>
        /// TotalAmount and BillAmount are independent decimals, each starting at 0, with no link or
        /// check between them.
        /// </summary>
        public decimal TotalAmount { get { return _TotalAmount; } set { _TotalAmount = value; } }
        private decimal _TotalAmount;
        public string ContractNo { get { return _ContractNo; } set { _ContractNo = value; } }
        private string _ContractNo;
        public string OrderNo { get { return _OrderNo; } set { _OrderNo = value; } }
        private string _OrderNo;
        public decimal BillAmount { get { return _BillAmount; } set { _BillAmount = value; } }
        private decimal _BillAmount;
        public string ClientName { get { return _ClientName; } set { _ClientName = value; } }
        private string _ClientName;
        public string zygname { get { return _zygname; } set { _zygname = value; } }
        private string _zygname;
        public string Status { get { return _Status; } set { _Status = value; } }
        private string _Status;
        public string note { get { return _note; } set { _note = value; } }
        private string _note;
        /// <summary>
        /// This is a nullable date that starts as null, whereas AddTime and UpdateTime below are
        /// strings with no format enforced.
        /// </summary>
        public DateTime? lj_date { get { return _lj_date; } set { _lj_date = value; } }
        private DateTime? _lj_date;
        public string AddTime { get { return _AddTime; } set { _AddTime = value; } }
        private string _AddTime;
        public string UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; } }
        private string _UpdateTime;
        public string ReconciliationNo { get { return _ReconciliationNo; } set { _ReconciliationNo = value; } }
        private string _ReconciliationNo;

        /// <summary>
        /// These auto-properties raise no notification. yb_amt starts at 0 and the two strings
        /// start at null.
        /// </summary>
        public string ntfsid { get; set; }
        public decimal yb_amt { get; set; }
        public string zyfp_no { get; set; }
        /// <summary>the export-invoice import's amounts (ImportViewModel.DataImport): 报检金额, or 报检单金额 × 报检总金额比例 / 100 where it is
        /// empty; 内销金额; and 报关数量, the first as a whole percentage of 内销金额</summary>
        public decimal InvoiceAmountInspected { get; set; }
        /// <summary>
        /// Like the amount above, these four are auto-properties that raise no change event when
        /// set. Nothing here keeps the ratio within any range or consistent with the amounts.
        /// </summary>
        public decimal InvoiceAmountInspectedRatio { get; set; }
        public decimal InvoiceAmount { get; set; }
        public decimal InvoiceInAmount { get; set; }
        public decimal InvoiceDecQuantity { get; set; }
        #region 调用方使用的列
        /// <summary>
        /// Each property in this region notifies with a string literal equal to its own name, so
        /// renaming one means changing that literal too. DateOfIssue is a string, unlike the
        /// DateTime? dates in the header.
        /// </summary>
        private string _NotesOnCustomsDeclarationForm;
        public string NotesOnCustomsDeclarationForm { get { return _NotesOnCustomsDeclarationForm; } set { _NotesOnCustomsDeclarationForm = value; NotifyPropertyChanged("NotesOnCustomsDeclarationForm"); } }
        private string _DateOfIssue;
        public string DateOfIssue { get { return _DateOfIssue; } set { _DateOfIssue = value; NotifyPropertyChanged("DateOfIssue"); } }
        private string _DecEmsNo;
        public string DecEmsNo { get { return _DecEmsNo; } set { _DecEmsNo = value; NotifyPropertyChanged("DecEmsNo"); } }
        private string _ReportNumber;
        public string ReportNumber { get { return _ReportNumber; } set { _ReportNumber = value; NotifyPropertyChanged("ReportNumber"); } }
        private string _IcEnterpriseportCode;
        public string IcEnterpriseportCode { get { return _IcEnterpriseportCode; } set { _IcEnterpriseportCode = value; NotifyPropertyChanged("IcEnterpriseportCode"); } }
        private string _bgd_no;
        /// <summary>
        /// The lowercase names are also the literal names passed to NotifyPropertyChanged, so
        /// listeners must use them exactly as written.
        /// </summary>
        public string bgd_no { get { return _bgd_no; } set { _bgd_no = value; NotifyPropertyChanged("bgd_no"); } }
        private string _dlzm_no;
        public string dlzm_no { get { return _dlzm_no; } set { _dlzm_no = value; NotifyPropertyChanged("dlzm_no"); } }
        private string _bgd_type_name;
        public string bgd_type_name { get { return _bgd_type_name; } set { _bgd_type_name = value; NotifyPropertyChanged("bgd_type_name"); } }
        private string _Remark;
        /// <summary>
        /// This property is named Remark, in the singular, while InvoiceLine uses Remarks. Copying
        /// values between the two classes by property name would miss it.
        /// </summary>
        public string Remark { get { return _Remark; } set { _Remark = value; NotifyPropertyChanged("Remark"); } }
        #endregion
    }
}
