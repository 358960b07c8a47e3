// Constants the add/edit rate dialog (CompileViewModel) uses and the first commit lacks; written from
// those uses (column names as 033 ExchangeRateDataLogic.SelectionActions reads them).
namespace LorleRix.Model
{
    /// <summary>
    /// 汇率表(REXRMO_TR_HL_CODE)列名，供调汇维护新增/修改时组装保存参数
    /// </summary>
    public static class ExchangeRateTable
    {
        public const string BI_CODE = "BICODE";
        public const string BI_NAME = "BINAME";
        public const string HL = "HL";
        public const string SBYM = "SB_YM";
        public const string HLBZ = "HLBZ";
    }

    /// <summary>
    /// 汇率主键列名
    /// </summary>
    public static class HealthCarecodeMasterrateTable
    {
        public const string HLCODE_ID = "HLCODE_ID";
    }

    /// <summary>
    /// 输入检查用正则表达式
    /// </summary>
    public static class RegularCommon
    {
        public const string YYYYMMDD = @"^\d{6}(\d{2})?$";
        public const string DECIMAL = @"^-?\d+(\.\d+)?$";
    }

    /// <summary>
    /// 调汇维护画面提示信息
    /// </summary>
    public static class Message
    {
        public const string ERROR_MSG_2023 = "申报年月格式不正确";
        public const string ERROR_MSG_2024 = "申报月份不正确";
        public const string ERROR_MSG_2025 = "币种代码不存在";
        public const string ERROR_MSG_2026 = "币种、汇率、申报年月不能为空";
        public const string ERROR_MSG_2027 = "汇率格式不正确";
    }
}
