namespace Entities
{
    /// <summary>
    /// Plain currency code record with no change notification, so bound views do not see later
    /// edits to an instance.
    /// </summary>
    public class ExternalCurrencyType
    {
        public ExternalCurrencyType()
        {
        }

        /// <summary>
        /// 对外币信息ID(*)
        /// </summary>
        public string zhbicode_ID { get; set; }

        /// <summary>
        /// 对外币信息代码(*)
        /// </summary>
        public string zhbicode { get; set; }

        /// <summary>
        /// 币种代码(*)
        /// </summary>
        public string bicode { get; set; }

        /// <summary>
        /// 对外币信息名称(*)
        /// </summary>
        public string zhbiname { get; set; }

        /// <summary>
        /// 币种备注
        /// </summary>
        public string note { get; set; }
    }
}
