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

        /// <summary>外发加工单号 (matched to z_deqckmx.gdh)</summary>
        public string fd_billno { get; set; }

        /// <summary>退税商品库版本日期 (the commodity-code lookup takes the range of these dates)</summary>
        public System.DateTime codets { get; set; }

        /// <summary>报关单表头原币金额 (after deductions)</summary>
        public decimal bg_ybje { get; set; }

        #region 汇率代码 (the exchange-rate step, ProduceAutotrophyViewModel.ExchangeRates, joins them to hl codes)
        /// <summary>原币币制代码</summary>
        public string yb_hl_code { get { return yb_bz; } set { yb_bz = value; } }
        /// <summary>美元币制代码</summary>
        public string usd_hl_code { get; set; } = "USD";
        /// <summary>运费币制代码</summary>
        public string yf_hl_code { get { return yf_bz; } set { yf_bz = value; } }
        /// <summary>保费币制代码</summary>
        public string bf_hl_code { get { return bf_bz; } set { bf_bz = value; } }
        /// <summary>杂费币制代码</summary>
        public string zf_hl_code { get { return zf_bz; } set { zf_bz = value; } }
        #endregion

        /// <summary>证件号 (lines whose number starts with "SY_" are left out of the totals)</summary>
        public string zjh { get; set; }

        #region 单一窗口商品项 (the produce check's simplified-levy update, ProduceAutotrophyViewModel.SimplifyMergeTax)
        /// <summary>成交数量 (计量单位数量)</summary>
        public decimal MVP_ITEM_amou { get; set; }
        /// <summary>总价</summary>
        public decimal MVP_ITEM_totalPrice { get; set; }
        /// <summary>单价</summary>
        public decimal MVP_ITEM_price { get; set; }
        /// <summary>毛重</summary>
        public decimal MVP_ITEM_grossWeight { get; set; }
        /// <summary>第三数量 (简易征税数量)</summary>
        public decimal MVP_ITEM_item3rdAmou { get; set; }
        public string MVP_ITEM_tradeCountry { get; set; }
        public string MVP_ITEM_item { get; set; }
        public string MVP_ITEM_productModel { get; set; }
        public int MVP_ITEM_tradeCurr { get; set; }
        #endregion

    }
}
