namespace Entities
{
    /// <summary>
    /// 出口发票状态(查询时以数值传入)
    /// </summary>
    public enum InvoiceStatus
    {
        /// <summary>
        /// 海关已签
        /// </summary>
        CustomsSigned = 1
    }
}
