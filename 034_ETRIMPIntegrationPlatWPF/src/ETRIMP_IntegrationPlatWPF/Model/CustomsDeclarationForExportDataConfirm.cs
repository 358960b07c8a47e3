using Entities.CustomsDeclaration;


namespace ETRIMP_IntegrationPlatWPF.Model
{
    /// <summary>
    /// 出口报关单页面化数据实体
    /// </summary>
    public class CustomsDeclarationForExportDataConfirm : CustomsDeclarationForExport
    {
        /// <summary>
        /// B
        /// </summary>
        public decimal sum_zf {get;set;}

        /// <summary>
        /// C
        /// </summary>
        public decimal sum_bf { get; set; }
        
        /// <summary>
        /// D
        /// </summary>
        public decimal sum_yf { get; set; }

        /// <summary>
        /// E
        /// </summary>
        public decimal sum_yf_qnt { get; set; }

        /// <summary>
        /// F
        /// </summary>
        public decimal qnt { get; set; }

        /// <summary>
        /// G
        /// </summary>
        public string bicode { get; set; }

        /// <summary>
        /// H
        /// </summary>
        public decimal rmb_amt { get; set; }

        /// <summary>
        /// I 征收税率
        /// </summary>
        public string zssl { get; set; }

        /// <summary>
        /// J
        /// </summary>
        public decimal tsl { get; set; }

        /// <summary>
        /// K
        /// </summary>
        public decimal ztsce { get; set; }

        /// <summary>
        /// L
        /// </summary>
        public decimal ts_amt { get; set; }

        /// <summary>
        /// M 
        /// </summary>
        public string cmunit { get; set; }

        /// <summary>
        /// N
        /// </summary>
        public decimal fob_amt { get; set; }

        /// <summary>
        /// 原报关字段号
        /// </summary>
        public string tz_cmcode { get; set; }

        /// <summary>
        /// 原商品名称
        /// </summary>
        public string tz_cmname { get; set; }

        /// <summary>
        /// Excel 是否数据覆盖
        /// </summary>
        public bool isDataCoverage { get; set; }
        /// <summary>
        /// 同一票内同一料件，新增的明细序号
        /// </summary>
        public string ldlp_no { get; set; }
        /// <summary>
        /// cjzj 创建增加字段的值
        /// </summary>
        public decimal cjzj { get; set; }
        /// <summary>
        /// bgd 不改单
        /// </summary>
        public string bgd { get; set; }

        /// <summary>
        /// Stored and bound as plain text with no validation in this record, so any code value,
        /// including null, passes through unchanged.
        /// </summary>
        public string ywlxcode { get; set; }

        /// <summary>
        /// Kept beside ywlxcode as a separate string; nothing here keeps the two in step, so
        /// callers must set both together.
        /// </summary>
        public string ywlx { get; set; }

    }
}
