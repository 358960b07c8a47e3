namespace TelriRix.ViewModel
{
    /// <summary>
    /// Same query fields as ModelData plus certno, kept as a separate type rather than derived from
    /// it.
    /// </summary>
    public class ModelDataXML
    {
        /// <summary>
        /// 页大小
        /// </summary>
        public string pageSize { get; set; }
        /// <summary>
        /// 当前页
        /// </summary>
        public string curPage { get; set; }
        /// <summary>
        /// 申报单号
        /// </summary>
        public string entryId { get; set; }
        /// <summary>
        /// 申报起始日期
        /// </summary>
        public string startDate { get; set; }
        /// <summary>
        /// 申报结束日期
        /// </summary>
        public string endDate { get; set; }
        /// <summary>
        /// 申报类型
        /// </summary>
        public string decType { get; set; }
        /// <summary>
        /// 企业编号
        /// </summary>
        public string certno { get; set; }

        // Request fields the customs message download sets (CustomsDeclarationDLVM.cmd_downloadReportsByXml).
        public string appId { get; set; }
        public string requestCode { get; set; }
        public string cardNumber { get; set; }
        public string pw { get; set; }
        public string ckm { get; set; }
        public string userPass { get; set; }
        public string yzm { get; set; }
        public string note { get; set; }
        public string requestId { get; set; }
    }
}
