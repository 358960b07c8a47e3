/*
 * Column names and the unapproved status value shared by the contract screens; the values are
 * written and compared as text.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract
{
    /// <summary>
    /// 合同审批状态的列名与“未审批”值（新合同、新延期记录以未审批写入）
    /// </summary>
    public static class GlobalSystemParamRiskControl
    {
        public const string ApproveStatusKey = "sp_flag";
        public const string NoApproveStatus = "0";
    }

    /// <summary>
    /// 分包合同的字段名
    /// </summary>
    public static class FUNDS_PAY_COLFiledKey
    {
        public const string fbht_id = "fbht_id";
    }
}
