namespace TelriRix.ViewModel
{
    /// <summary>
    /// Query parameters for listing filed declarations; paging and dates are held as text, so
    /// callers format them.
    /// </summary>
    public class ModelData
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
    }
}
