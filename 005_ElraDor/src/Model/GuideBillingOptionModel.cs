/*
 * Holds guide-billing defaults as plain auto-properties: although the class derives from
 * ObservableObject, none of these setters raises a change notification, so a bound view does not
 * see values changed in code afterwards.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// 导单计费设置的默认值（保存为 BaseData_SetGuideBillingOption 的参数）
    /// </summary>
    public class GuideBillingOptionModel : ObservableObject
    {
        public string TradeMode { get; set; }
        public string TransMode { get; set; }
        public string TradeCountry { get; set; }
        public string DestinationPort { get; set; }
        public string TransactionMode { get; set; }
        public string PackType { get; set; }
        public string GoodsUnit { get; set; }
        public string Currency { get; set; }
        public string DistrictCode { get; set; }
        public string Origin { get; set; }
        public string DutyMode { get; set; }
        public string Purpose { get; set; }
        /// <summary>
        /// Each IsCheck flag pairs with a rate kept as text; nothing here parses the rate or ties
        /// it to the flag.
        /// </summary>
        public bool IsCheckWeight { get; set; }
        public string WeightRate { get; set; }
        public bool IsCheckPrice { get; set; }
        public string PriceRate { get; set; }
    }
}
