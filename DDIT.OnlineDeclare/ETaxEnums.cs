// Business types and feedback sub-types of the e-tax platform client (DDIT.OnlineDeclare), absent from
// the repository: the members are the ones the callers name. Each is sent to the platform by name.
namespace DDIT.OnlineDeclare
{
    /// <summary>业务类型: what a request to the e-tax platform is about.</summary>
    public enum ETaxYwlx
    {
        Main,
        AfterApprovalApply,
        SuppleTaxInvoice,
        FK,
        YCSB_YZQ,
        YCSB_YZQDZF,
        YCSB_WZFTSYZQ,
        YcsbDeclare,
        YcsbSWRS,
        YcsbTaxpayer,
        YcsbWXNSR,
        YBNsrsbztbcx,
        CWZWBBCX,
        SMRXX,
        TIMER_0901,
        ZERO_100_FILE_DOWN,
        ZERO_210_BIG_FILE_DOWN,
        ZERO_31_BACK_WORK_LIST,
        ZERO_40_LOGIN,
        增值税申报,
        消费税申报,
        文化事业建设费申报,
        小规模申报,
        用于申报的完税费证明,
        车船税完税费证明,
        附加税完税费证明,
        申报,
        单证预审,
        特殊预审,
        外综服特殊预审,
        证书申报,
        附件下载信息
    }

    /// <summary>单证反馈类型: the kind of feedback asked for with FK_UP.</summary>
    public enum ETaxYcsbDzType
    {
        PTYHTX,
        POBXDC,
        POBXDZ,
        NHKMGL,
        NEWFKTYPE,
        ZMXG,
        EWDC,
        WZFTSFK,
        TEMP_SEND
    }

    /// <summary>
    /// Kind of customs document the e-tax platform's BGD_UP applies to download (TelriRix's customs
    /// message download asks for 报关单).
    /// </summary>
    public enum BgdType
    {
        报关单
    }
}
