namespace ElraDor
{
    /// <summary>
    /// 开票设置的定义
    /// </summary>
    public static class TaxControlDefine
    {
        /// <summary>
        /// 发票录入方式（Option.xml 中 OptionInvoice 节点的 type 属性）
        /// </summary>
        public enum InvoiceType
        {
            /// <summary>
            /// 补录方式
            /// </summary>
            Supplementary,
        }
    }
}
