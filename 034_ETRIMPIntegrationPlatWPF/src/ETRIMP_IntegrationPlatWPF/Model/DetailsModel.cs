using Entities.CustomsDeclaration;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public class DetailsModel : CustomsDeclarationForExport
    {
        private decimal bmzdkse;

        /// <summary>
        /// 清单编号
        /// </summary>
        public string sbNo { get; set; }

        /// <summary>
        /// Read-only label for display: only three statuses are mapped, and any other value,
        /// including null or empty, shows as "未申报".
        /// </summary>
        public string sbztTest
        {
            get
            {
                string sbzt = this.sbzt;
                if (sbzt == "暂存") //暂存
                {
                    return "已暂存";
                }
                if (sbzt == "海关通过") //审核通过
                {
                    return "已通过";
                }
                if (sbzt == "退回企业")
                {
                    return "退回修改";
                }
                return "未申报";
            }
        }

        /// <summary>
        ///  汇总 海关加注 审批金额
        /// </summary>
        public decimal hwckyb_amt { set; get; }

        /// <summary>
        ///  汇总 海关加注 规格型号
        /// </summary>
        public string hwckyb_hl { get; set; }

        public decimal hwckrmb_amt { set; get; }

        public decimal hwckztsce { get; set; }

        /// <summary>
        /// Always computed as RMB amount times rate, e.g. 1000 × 0.13 = 130; the setter stores into
        /// bmzdkse, which this getter never reads, so assigning a value does not change what is
        /// read back.
        /// </summary>
        public decimal hwckbmzdkse { get { return hwckrmb_amt * hwckztsce; } set { bmzdkse = value; } }

        public decimal hwckytse { get; set; }

        /// <summary>
        /// 行号 (zero-padded row number the produce page's OrdeyByList gives each row)
        /// </summary>
        public string ROWNUM { get; set; }
    }
}
