/*
 * Message codes for the invoice-notice screens: each code constant holds its own name as its
 * value, while CommCheckInput holds the prompt text itself.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    /// <summary>
    /// 开票通知单界面的提示与日志标题（按消息编号；文字未见于代码，取编号本身）
    /// </summary>
    public static class Messages
    {
        public const string AMSA007 = "AMSA007";
        public const string AMSA010 = "AMSA010";
        public const string AMSA011 = "AMSA011";
        public const string AMSA012 = "AMSA012";
        public const string C3W002 = "C3W002";
        /// <summary>输入值不合法</summary>
        public const string CommCheckInput = "请检查输入";
    }
}
