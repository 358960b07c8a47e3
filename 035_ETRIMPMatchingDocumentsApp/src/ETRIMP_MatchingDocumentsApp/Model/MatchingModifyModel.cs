/*
 * Holds one row of a matching entry screen that pairs customs declaration lines with invoices and
 * exposes the values for data binding. Assigning CustomsDeclarations or Invoices builds the string
 * key lists that the screen offers for selection. Assigning BgdNoSelected or ZyspNoSelected looks
 * the key up again in the matching collection and copies the fields of the first hit into the
 * scalar properties. The invoice selection also asks MatchingDocumentBizLogic for an amount
 * already matched and derives the amount still open. The collections must be set before either
 * selection is set, because the selection setters query them directly.
 */
using ZalraRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ETRIMP_MatchingDocumentsApp.Model
{
    // 高级匹配录入/修改数据模型
    public class MatchingModifyModel : ElraDor.Helper.ObservableObject
    {
        #region Feilds

        // 报关单集合
        private List<Entities.CustomsDeclaration.CustomsDeclarationForExport> _bgd;
        /// <summary>
        /// Raw declaration lines; the setter also seeds DeclarationKeys and FilterOptions from
        /// them.
        /// </summary>
        public List<Entities.CustomsDeclaration.CustomsDeclarationForExport> CustomsDeclarations
        {
            get { return _bgd; }
            set
            {
                _bgd = value;
                //初始化报关单号和排序的list集合
                if (_bgd != null)
                {
                    // Keys are built only while the list is empty, so a later assignment of a
                    // different collection keeps the old keys unless DeclarationKeys is cleared or
                    // replaced first.
                    if (this.DeclarationKeys.Count == 0)
                    {
                        foreach (Entities.CustomsDeclaration.CustomsDeclarationForExport item in _bgd)
                        {
                            // Key format is declaration number, a slash, then the item number
                            // left-padded with zeros to two characters: "12345" and "3" give
                            // "12345/03", while "12" or "123" stay unchanged. BgdNoSelected
                            // rebuilds the same format to find the line, so both places must stay
                            // in step.
                            this.DeclarationKeys.Add(item.bgd_no + "/" + item.spxh.PadLeft(2,'0'));
                        }
                    }
                    //输入新关单排序为“B、L”
                    if (this.FilterOptions.Count == 0)
                    {
                        // The filter choices are seeded once with these two entries, and only when
                        // a non-null collection is assigned.
                        this.FilterOptions.Add("B");
                        this.FilterOptions.Add("L");
                    }
                }
                RaisePropertyChanged("BgdNoSelected");
                RaisePropertyChanged("BgdNo");
                RaisePropertyChanged("Sz");
            }
        }

        // 发票集合
        private List<Entities.MatchingDocuments.Invoice> _fp;
        /// <summary>
        /// Raw invoices; the setter seeds InvoiceKeys from them.
        /// </summary>
        public List<Entities.MatchingDocuments.Invoice> Invoices
        {
            get { return _fp; }
            set
            {
                _fp = value;
                if (_fp != null && InvoiceKeys.Count == 0)
                {
                    foreach (Entities.MatchingDocuments.Invoice item in _fp)
                    {
                        // An invoice key is the invoice code and number joined with no separator,
                        // for example "044" and "00123" give "04400123"; ZyspNoSelected matches on
                        // the same concatenation.
                        this.InvoiceKeys.Add(item.fp_dm + item.fp_no);
                    }
                }
                RaisePropertyChanged("FpNoSelected");
                RaisePropertyChanged("FpNo");
            }
        }

        // 备案号
        private string _sb_no;
        /// <summary>
        /// Changes to this value are announced under the name "SbNo", which is also the name of a
        /// separate auto-property further down.
        /// </summary>
        public string DeclarationNo
        {
            get { return _sb_no; }
            set
            {
                _sb_no = value;
                RaisePropertyChanged("SbNo");
            }
        }

        // 报关单号
        private List<string> _bgd_no;
        /// <summary>
        /// 报关单号
        /// </summary>
        public List<string> DeclarationKeys
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
                this.RaisePropertyChanged("BgdNo");
            }
        }

        // 发票号
        private string _invNo;
        public string InvNo
        {
            get { return _invNo; }
            set
            {
                _invNo = value;
                RaisePropertyChanged("InvNo");
            }
        }

        // 序号
        private string _bgdNoSelected;
        /// <summary>
        /// Selected declaration key; a null value clears only the selection and leaves the copied
        /// fields as they were.
        /// </summary>
        public string BgdNoSelected
        {
            get
            {
                return _bgdNoSelected;
            }
            set
            {
                //改变选中的报关单号将报关单的备案码、报关单的数量、单位、备案码自动对应
                _bgdNoSelected = value;
                if (_bgdNoSelected != null)
                {
                    // Throws if CustomsDeclarations has not been set, since Where is called on the
                    // collection itself. Duplicate keys are allowed; only the first match is used
                    // below.
                    var bgd = this.CustomsDeclarations.Where(e => e.bgd_no + "/" + e.spxh.PadLeft(2, '0') == _bgdNoSelected).ToList();
                    if (bgd.Any())
                    {
                        // When nothing matches, every field below keeps its previous value.
                        InvNo = bgd.First().inv_no;
                        CommodityCode = bgd.First().cmcode;
                        //报关单数量应为入仓数量
                        DeclaredQuantity = bgd.First().fd_qnt;
                        // Both quantities start from the same entry quantity; the user can then
                        // change them separately.
                        AllocatedQuantity = bgd.First().fd_qnt;
                        Cmname = bgd.First().cmname;
                        Cmunit = bgd.First().fd_unit;
                        LjDate = bgd.First().lj_date;
                        Hgcmname = bgd.First().hgcmname;
                        // The USD total and rate are copied as stored; nothing here converts one
                        // currency into another.
                        UsdAmount = bgd.First().usd_amt;
                        UsdExchangeRate = bgd.First().usd_hl;
                        CustomsDeclarationNo = bgd.First().hgdjc_no;
                        Remark = bgd.First().yb_bz;
                    }
                }
                RaisePropertyChanged("SelectedDeclaration");
            }
        }

        // 发票号
        private List<string> _fp_no;
        public List<string> InvoiceKeys
        {
            get { return _fp_no; }
            set
            {
                _fp_no = value;
                this.RaisePropertyChanged("FpNo");
            }
        }

        // 序号
        private string _zyspNoSelected;
        /// <summary>
        /// Selected invoice key, whose format is built in the Invoices setter; a null value copies
        /// nothing.
        /// </summary>
        public string ZyspNoSelected
        {
            get
            {
                return _zyspNoSelected;
            }
            set
            {
                _zyspNoSelected = value;
                if (_zyspNoSelected != null)
                {
                    // Throws if Invoices has not been set, for the same reason as the declaration
                    // lookup.
                    var fp = this.Invoices.Where(e => e.fp_dm + e.fp_no == _zyspNoSelected).ToList();
                    if (fp.Any())
                    {
                        FpcodeId = fp.First().fpcode_ID;
                        InvoiceCode = fp.First().fp_dm;
                        InvoiceQuantity = fp.First().sl;
                        DeliveryNo = fp.First().xfswsbh;
                        // The invoice date is kept only when it is later than the parsed date
                        // "1900-01-02"; otherwise, as for a default or placeholder date, the
                        // current time is used.
                        Kpdate = fp.First().kprq.ToString().Length > 1 && fp.First().kprq > ETRIMP_Common.CommonFunctions.ConvertStringToDateTime("1900-01-02") ? fp.First().kprq : DateTime.Now;
                        //计算匹配数量
                        decimal yzmpQnt = new MatchingDocumentBizLogic().GetYzjsAmt(_zyspNoSelected);
                        // Open amount is the invoice amount minus the amount already recorded on
                        // the invoice minus the amount matched elsewhere: 1000 − 300 − 200 gives
                        // 500.
                        decimal je = (fp.First().je - fp.First().yzjs_amt - yzmpQnt);
                        // A negative result is clamped to zero, so 1000 − 300 − 800 shows 0 rather
                        // than −100.
                        AllocatedAmount = (je < 0 ? 0 : je);
                        // Quantity and InvoiceQuantity both receive the invoice quantity here.
                        Quantity = fp.First().sl;
                    }
                }
                RaisePropertyChanged("SelectedInvoice");
            }
        }

        // 排序选项
        private List<string> _sz;
        public List<string> FilterOptions
        {
            get { return _sz; }
            set
            {
                _sz = value;
                this.RaisePropertyChanged("Sz");
            }
        }

        private string _szSelected;
        /// <summary>
        /// Holds the chosen entry from FilterOptions; the change is announced under the name
        /// "Redc".
        /// </summary>
        public string SzSelected
        {
            get
            {
                return _szSelected;
            }
            set
            {
                _szSelected = value;
                this.RaisePropertyChanged("Redc");
            }
        }

        // 商品编码 
        private string _commodityCode;
        public string CommodityCode
        {
            get { return _commodityCode; }
            set
            {
                _commodityCode = value;
                // Every change to CommodityCode is mirrored into TzCmcode, but setting TzCmcode
                // directly leaves CommodityCode alone.
                TzCmcode = value;
                this.RaisePropertyChanged("CommodityCode");
            }
        }

        private string _tzCmcode;
        public string TzCmcode
        {
            get { return _tzCmcode; }
            set
            {
                _tzCmcode = value;
            }
        }

        // 已匹配入仓数量
        private decimal _declaredQuantity = 0;
        /// <summary>
        /// Filled from the declaration's entry quantity when a declaration is selected and
        /// announced so that bound fields refresh.
        /// </summary>
        public decimal DeclaredQuantity
        {
            get { return _declaredQuantity; }
            set
            {
                _declaredQuantity = value;
                this.RaisePropertyChanged("DeclaredQuantity");
            }
        }

        // 已匹配出仓数量
        private decimal _allocatedQuantity = 0;
        public decimal AllocatedQuantity
        {
            get { return _allocatedQuantity; }
            set
            {
                _allocatedQuantity = value;
                this.RaisePropertyChanged("AllocatedQuantity");
            }
        }

        // 已匹配金额
        private decimal _je = 0;
        /// <summary>
        /// Receives the clamped open amount when an invoice is selected.
        /// </summary>
        public decimal AllocatedAmount
        {
            get { return _je; }
            set
            {
                _je = value;
                this.RaisePropertyChanged("AllocatedAmount");
            }
        }

        // 品名
        private string _cmname;
        /// <summary>
        /// This property and the plain ones after it do not raise change notifications, so a bound
        /// view shows a new value only after it reads the property again.
        /// </summary>
        public string Cmname
        {
            get { return _cmname; }
            set
            {
                _cmname = value;
            }
        }
        // 单位
        private string _cmunit;
        public string Cmunit
        {
            get { return _cmunit; }
            set
            {
                _cmunit = value;
            }
        }

        // 送料数量
        private decimal _tsl;
        public decimal TotalAmount
        {
            get { return _tsl; }
            set
            {
                _tsl = value;
            }
        }
        // 实际数量
        private decimal _sl;
        /// <summary>
        /// Overwritten with the invoice quantity on each invoice selection.
        /// </summary>
        public decimal Quantity
        {
            get { return _sl; }
            set
            {
                _sl = value;
            }
        }
        // 企业成品实际数量
        private decimal _commodityQuantity;
        public decimal CommodityQuantity
        {
            get { return _commodityQuantity; }
            set
            {
                _commodityQuantity = value;
            }
        }
        // 发票实际数量
        private decimal _invoiceQuantity;
        public decimal InvoiceQuantity
        {
            get { return _invoiceQuantity; }
            set
            {
                _invoiceQuantity = value;
            }
        }
        // 送货数量
        private decimal _se;
        public decimal SecondaryAmount
        {
            get { return _se; }
            set
            {
                _se = value;
            }
        }
        // 送货金额
        private decimal _taxAmount;
        public decimal TaxAmount
        {
            get { return _taxAmount; }
            set
            {
                _taxAmount = value;
            }
        }
        // 备注
        private string _note;
        public string Note
        {
            get { return _note; }
            set
            {
                _note = value;
            }
        }

        // 入区日期
        private DateTime _ljDate;
        /// <summary>
        /// Copied from the declaration's entry date; it stays at DateTime.MinValue until a
        /// declaration is selected.
        /// </summary>
        public DateTime LjDate
        {
            get { return _ljDate; }
            set
            {
                _ljDate = value;
            }
        }
        // 海关品名
        private string _hgcmname;
        public string Hgcmname
        {
            get { return _hgcmname; }
            set
            {
                _hgcmname = value;
            }
        }
        // 总价
        private decimal _usdAmount = 0;
        public decimal UsdAmount
        {
            get { return _usdAmount; }
            set
            {
                _usdAmount = value;
            }
        }
        // 汇率
        private decimal _usdExchangeRate = 0;
        public decimal UsdExchangeRate
        {
            get { return _usdExchangeRate; }
            set
            {
                _usdExchangeRate = value;
            }
        }

        // 海关进出口单号
        private string _customsDeclarationNo;
        public string CustomsDeclarationNo
        {
            get { return _customsDeclarationNo; }
            set
            {
                _customsDeclarationNo = value;
            }
        }
        // 发票ID
        private string _fpcodeId;
        /// <summary>
        /// 发票ID
        /// </summary>
        public string FpcodeId
        {
            get { return _fpcodeId; }
            set
            {
                _fpcodeId = value;
            }
        }
        // 发票代码
        private string _invoiceCode;
        /// <summary>
        /// 发票代码
        /// </summary>
        public string InvoiceCode
        {
            get { return _invoiceCode; }
            set
            {
                _invoiceCode = value;
            }
        }
        // 购货方识别号
        private string _deliveryNo;
        /// <summary>
        /// 购货方识别号
        /// </summary>
        public string DeliveryNo
        {
            get { return _deliveryNo; }
            set
            {
                _deliveryNo = value;
            }
        }
        // 开票时间
        private DateTime _kpdate;
        /// <summary>
        /// Set only by invoice selection; see the date fallback there.
        /// </summary>
        public DateTime Kpdate
        {
            get { return _kpdate; }
            set
            {
                _kpdate = value;
            }
        }

        // 出仓错误提示
        private string _jhQntErrorText;
        /// <summary>
        /// The three error texts start empty in the constructor and raise notifications, so a view
        /// can show or clear a validation message just by assigning them.
        /// </summary>
        public string JhQntErrorText
        {
            get { return _jhQntErrorText; }
            set
            {
                _jhQntErrorText = value;
                RaisePropertyChanged("JhQntErrorText");
            }
        }

        // 金额错误提示
        private string _jeErrorText;
        public string JeErrorText
        {
            get { return _jeErrorText; }
            set
            {
                _jeErrorText = value;
                RaisePropertyChanged("JeErrorText");
            }
        }

        // 入仓错误提示
        private string _ckQntErrorText;
        public string CkQntErrorText
        {
            get { return _ckQntErrorText; }
            set
            {
                _ckQntErrorText = value;
                RaisePropertyChanged("CkQntErrorText");
            }
        }

        // 转关商品序号
        private string _remark;
        /// <summary>
        /// Filled from the declaration's remark field when a declaration is selected.
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
            }
        }
        // 料件编号
        private string _billOfLadingNo;
        public string BillOfLadingNo
        {
            get { return _billOfLadingNo; }
            set
            {
                _billOfLadingNo = value;
            }
        }
        #endregion

        #region Construs
        /// <summary>
        /// The key and option lists are created here so that the Count checks in the collection
        /// setters never meet a null list.
        /// </summary>
        public MatchingModifyModel()
        {
            this.CkQntErrorText = string.Empty;
            this.JhQntErrorText = string.Empty;
            this.JeErrorText = string.Empty;
            // Assigned through the field, so no notification is raised.
            this._note = "";
            _fp_no = new List<string>();//发票序号集合;
            _bgd_no = new List<string>();//报关单号;
            _sz = new List<string>();//排序集合;
        }
        #endregion
    
        /// <summary>行标识、排序、业务类型 (copied between the matching rows by DispatchModelUpdate)</summary>
        public int HashCode { get; set; }
        /// <summary>
        /// Plain auto-properties like these hold values without raising change notifications.
        /// </summary>
        public int Sort { get; set; }
        public string UniqueId { get; set; }
        public string BgdUniqueId { get; set; }
        public string BusinessTypeBgd { get; set; }
        public string BusinessTypeName { get; set; }
        /// <summary>购货方纳税人识别号、海关单据号、关联号、申报序号、退税额 (read and set by the matching screen)</summary>
        public string GhfnsNo { get; set; }
        public string HgdjcNo { get; set; }
        public string LdlpNo { get; set; }
        public string SbNo { get; set; }
        public decimal TsAmount { get; set; }
    }

}
