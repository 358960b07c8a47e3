/*
 * Bundles texts, counts, flags and paths on top of ParentClass, with no logic of its own. Only the
 * six members with get/set are properties. The rest are public fields, which tools that work
 * through properties, such as data binding, do not see.
 */
namespace Entities
{
    public class feedback : ParentClass//反馈处理信息
    {
        public string TabMeanText { get; set; }//标题说明
        public string CountText { get; set; }//数量
        public string OtherText { get; set; }
        /// <summary>
        /// Until assigned, these fields hold their defaults: null strings, false flags, and zero
        /// counts and rate.
        /// </summary>
        public string fklx;
        public string DeclarationMonth;
        public string m_cpcode;
        public string SocialCreditNo;
        public string TaxpayerRegistrationNo;
        public decimal ActualAllocationRate;
        public string WriteOffMonth;
        public string ElectronicVoucherDate;
        public string InfoVoucherDate;
        public bool showResult;
        public string DeclarationBatch;
        public bool IsUnvoided;
        public int ytskCount;
        public bool _isSuccess;
        public string SBPath;
        public string fk_path;
        public bool is_shyd_fk;
        public bool errflag;
        public int tshzWMCount;
        public int ckbainfoCount;
        public bool currentType;

        public bool WzskfDataVisibility { get; set; }//未征税金方显示状态
        public string QyhgCodeText { get; set; }//企业海关代码
        public string SbymText { get; set; }//表头申报域名
    }
}
