// Written for the build: the template-download screen's constants (DownloadTemplateVMRes: its choices,
// labels and table names, used as switch labels, so constants) and the control library's
// resource class ETRIMP_ControlLibrary.Res.String (its .resx is not in the repository: every string
// is string.Empty). Nothing reveals the constants' texts: each holds its own name.
namespace LannoRel.ViewModel
{
    /// <summary>
    /// Being const, each value is compiled into every use site and can serve as a switch case
    /// label. The values are pairwise distinct, which a switch needs, even where names differ by
    /// one character, such as 撤销未开具发票 and 撤销未开具的发票. Changing one value changes which case a stored
    /// or passed string reaches.
    /// </summary>
    internal static class DownloadTemplateVMRes
    {
        /// <summary>
        /// These values contain no path characters. Splitting an ordinary path such as C:\a\b on
        /// PathSeparator or AltPathSeparator returns a one-element array holding the whole path.
        /// </summary>
        internal const string AltPathSeparator = "AltPathSeparator";
        internal const string AltPathSuffix = "AltPathSuffix";
        internal const string DefaultDoubtfulPoint = "DefaultDoubtfulPoint";
        internal const string ExportPathMarker = "ExportPathMarker";
        internal const string PathSeparator = "PathSeparator";
        /// <summary>
        /// String switches and == compare ordinally and case-sensitively. So ptZyfpTable and
        /// zzsZyfpTable are separate keys, and "ddfptable" matches neither ddfpTable nor ddfp.
        /// </summary>
        internal const string ZZSzyfp = "ZZSzyfp";
        internal const string bgdCheckTable = "bgdCheckTable";
        internal const string bgdTable = "bgdTable";
        internal const string billingNoticeFP = "billingNoticeFP";
        internal const string billingNoticeTable = "billingNoticeTable";
        /// <summary>
        /// ddfp is a prefix of ddfpTable, and dzfpTable shares its start with dzfpList and
        /// dzfpDetail. A StartsWith or Contains test would accept several of these, so only exact
        /// equality tells them apart.
        /// </summary>
        internal const string ddfp = "ddfp";
        internal const string ddfpTable = "ddfpTable";
        internal const string dzfpDetail = "dzfpDetail";
        internal const string dzfpList = "dzfpList";
        internal const string dzfpTable = "dzfpTable";
        internal const string guidanceFP = "guidanceFP";
        internal const string guidanceTable = "guidanceTable";
        /// <summary>
        /// BGD and DZFP each come in phase1 and phase2 forms, four separate values, so a switch
        /// needs one case per phase and kind.
        /// </summary>
        internal const string phase1BGD = "phase1BGD";
        internal const string phase1DZFP = "phase1DZFP";
        internal const string phase2BGD = "phase2BGD";
        internal const string phase2DZFP = "phase2DZFP";
        internal const string ptZYFP = "ptZYFP";
        internal const string ptZyfpTable = "ptZyfpTable";
        internal const string zzsZyfpTable = "zzsZyfpTable";
        /// <summary>
        /// The Chinese-named constants are compared the same ordinal way. A label that differs by a
        /// trailing space or a full-width character matches no case.
        /// </summary>
        internal const string 取消 = "取消";
        internal const string 执行查询显示 = "执行查询显示";
        /// <summary>
        /// This value begins with the full text of 执行查询显示, so a prefix test for the shorter label
        /// also accepts this one.
        /// </summary>
        internal const string 执行查询显示BGYFPSJXQ = "执行查询显示BGYFPSJXQ";
        internal const string 按受理流水号查询发票 = "按受理流水号查询发票";
        internal const string 撤销已导入到发票系统的发票 = "撤销已导入到发票系统的发票";
        internal const string 撤销未开具发票 = "撤销未开具发票";
        internal const string 撤销未开具发票按货号打印 = "撤销未开具发票按货号打印";
        internal const string 撤销未开具的发票 = "撤销未开具的发票";
        internal const string 撤销未开具的漏单发票 = "撤销未开具的漏单发票";
        internal const string 无背景单中药材对应发票清单 = "无背景单中药材对应发票清单";
        internal const string 未开发票的受理记录 = "未开发票的受理记录";
        internal const string 正常 = "正常";
        internal const string 混凑 = "混凑";
        internal const string 漏单 = "漏单";
        internal const string 电子发票明细查询 = "电子发票明细查询";
        /// <summary>
        /// 电子发票明细查询 is a prefix of this value, so only exact comparison separates the two.
        /// </summary>
        internal const string 电子发票明细查询1 = "电子发票明细查询1";
        internal const string 错单 = "错单";
        internal const string 顺序号凭证对应发票明细表 = "顺序号凭证对应发票明细表";
    }
}

namespace ETRIMP_ControlLibrary.Res
{
    /// <summary>
    /// Inside namespace ETRIMP_ControlLibrary.Res, the simple name String binds to this class ahead
    /// of System.String. Code in that namespace must write string or System.String for the built-in
    /// type.
    /// </summary>
    internal static class String
    {
        /// <summary>
        /// The properties are get-only and static, so callers cannot assign them. They never return
        /// null, so methods can be called on the result without a null check. Because all of them
        /// are equal, a Dictionary keyed by two of them throws ArgumentException on the second Add.
        /// </summary>
        internal static string BaseInfo_Name_Code { get { return string.Empty; } }

        internal static string BaseInfo_Name_Name { get { return string.Empty; } }

        internal static string BaseInfo_TaxCode_Code { get { return string.Empty; } }

        internal static string DataGridTextCol_Export { get { return string.Empty; } }

        internal static string DataGridTextCol_ExportValue { get { return string.Empty; } }

        internal static string DataGridTextCol_Field { get { return string.Empty; } }

        internal static string DataGridTextCol_Text { get { return string.Empty; } }

        /// <summary>
        /// Passed as the format to DateTime.ToString, an empty string selects the current culture's
        /// general "G" pattern, so the output includes the time part.
        /// </summary>
        internal static string DateFormat_Short { get { return string.Empty; } }

        internal static string Invoice_Abnormal_State { get { return string.Empty; } }

        internal static string Invoice_Abnormal_State2 { get { return string.Empty; } }

        internal static string Invoice_AssociatedInvoiceDTO_Name { get { return string.Empty; } }

        internal static string Invoice_AssociatedInvoiceDTO_Parvalue { get { return string.Empty; } }

        internal static string Invoice_AssociatedInvoiceDTO_Parvalue2 { get { return string.Empty; } }

        internal static string Invoice_Bgd_Info { get { return string.Empty; } }

        internal static string Invoice_Bgd_No { get { return string.Empty; } }

        internal static string Invoice_Bgd_No2 { get { return string.Empty; } }

        internal static string Invoice_Bgd_No3 { get { return string.Empty; } }

        /// <summary>
        /// The unsuffixed, 2 and 3 forms are separate properties. A caller reading one form is not
        /// affected by a change to another.
        /// </summary>
        internal static string Invoice_Detail_Amount { get { return string.Empty; } }

        internal static string Invoice_Detail_Amount2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Batch { get { return string.Empty; } }

        internal static string Invoice_Detail_Batch2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Code { get { return string.Empty; } }

        internal static string Invoice_Detail_Code2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Currency { get { return string.Empty; } }

        internal static string Invoice_Detail_Currency2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Flag { get { return string.Empty; } }

        internal static string Invoice_Detail_Flag2 { get { return string.Empty; } }

        internal static string Invoice_Detail_FobPrice { get { return string.Empty; } }

        internal static string Invoice_Detail_FobPrice2 { get { return string.Empty; } }

        internal static string Invoice_Detail_GoodsCode { get { return string.Empty; } }

        internal static string Invoice_Detail_GoodsCode2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Name { get { return string.Empty; } }

        internal static string Invoice_Detail_Name2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Operator { get { return string.Empty; } }

        internal static string Invoice_Detail_Operator2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Period { get { return string.Empty; } }

        internal static string Invoice_Detail_Period2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Price { get { return string.Empty; } }

        internal static string Invoice_Detail_Price2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Quantity { get { return string.Empty; } }

        internal static string Invoice_Detail_Quantity2 { get { return string.Empty; } }

        internal static string Invoice_Detail_RefundRate { get { return string.Empty; } }

        internal static string Invoice_Detail_RefundRate2 { get { return string.Empty; } }

        internal static string Invoice_Detail_RefundRate3 { get { return string.Empty; } }

        internal static string Invoice_Detail_Remark { get { return string.Empty; } }

        internal static string Invoice_Detail_Remark2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Seller { get { return string.Empty; } }

        internal static string Invoice_Detail_Seller2 { get { return string.Empty; } }

        internal static string Invoice_Detail_SellerTaxNo { get { return string.Empty; } }

        internal static string Invoice_Detail_SellerTaxNo2 { get { return string.Empty; } }

        internal static string Invoice_Detail_SerialNo { get { return string.Empty; } }

        internal static string Invoice_Detail_SerialNo2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Spec { get { return string.Empty; } }

        internal static string Invoice_Detail_Spec2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Status { get { return string.Empty; } }

        internal static string Invoice_Detail_Status2 { get { return string.Empty; } }

        /// <summary>
        /// The Invoice_Detail_Tab_ entries are separate members from the Invoice_Detail_ ones of
        /// similar name, such as Invoice_Detail_Tab_Code and Invoice_Detail_Code. Each use must
        /// name the one it reads.
        /// </summary>
        internal static string Invoice_Detail_Tab_Code { get { return string.Empty; } }

        internal static string Invoice_Detail_Tab_Code2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Tab_Remark { get { return string.Empty; } }

        internal static string Invoice_Detail_Tab_RowNo { get { return string.Empty; } }

        internal static string Invoice_Detail_Tab_SPBM { get { return string.Empty; } }

        internal static string Invoice_Detail_Tab_TaxTotle { get { return string.Empty; } }

        internal static string Invoice_Detail_Tab_UnitPrice { get { return string.Empty; } }

        internal static string Invoice_Detail_TaxAmount { get { return string.Empty; } }

        internal static string Invoice_Detail_TaxAmount2 { get { return string.Empty; } }

        internal static string Invoice_Detail_TaxRate { get { return string.Empty; } }

        internal static string Invoice_Detail_TaxRate2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Total { get { return string.Empty; } }

        internal static string Invoice_Detail_Total2 { get { return string.Empty; } }

        internal static string Invoice_Detail_Unit { get { return string.Empty; } }

        internal static string Invoice_Detail_Unit2 { get { return string.Empty; } }

        internal static string Invoice_DicText_TaxRate { get { return string.Empty; } }

        internal static string Invoice_FPHM_Type { get { return string.Empty; } }

        internal static string Invoice_FPHM_Type2 { get { return string.Empty; } }

        internal static string Invoice_ID { get { return string.Empty; } }

        internal static string Invoice_ID2 { get { return string.Empty; } }

        internal static string Invoice_Order_AccoutNumber { get { return string.Empty; } }

        internal static string Invoice_Order_AccoutNumber2 { get { return string.Empty; } }

        internal static string Invoice_Order_BuyPhone { get { return string.Empty; } }

        internal static string Invoice_Order_BuyPhone2 { get { return string.Empty; } }

        internal static string Invoice_Order_Date { get { return string.Empty; } }

        internal static string Invoice_Order_DateTime { get { return string.Empty; } }

        internal static string Invoice_Order_Seller { get { return string.Empty; } }

        internal static string Invoice_Order_Seller2 { get { return string.Empty; } }

        internal static string Invoice_Order_Seller3 { get { return string.Empty; } }
    }
}
