/*
 * States an item can show. The first twelve are single bits from 1 to 2048, and the rest count
 * upward one at a time from 4096.
 */
namespace ElraDor.ResourceDic.Helper
{
    public enum ItemState
    {
        /// <summary>
        /// None is 1, not 0, so the default value of an ItemState (0) matches no named member.
        /// </summary>
        None = 1,
        SuccessItem = 2,
        SelectedItem = 4,
        WarningItem = 8,
        NomalItem = 16,
        DisabledItem = 32,
        ErrorItem = 64,
        OrdinaryState = 128,
        Waiting = 256,
        Error = 512,
        Complete = 1024,
        Checking = 2048,
        // 006 data check / agent-proof confirmation states (numbered on past the powers of two: int has room for no more)
        Succeed = 4096,
        /// <summary>
        /// From here on, values rise by one and overlap the low bits: Right (4097) equals Succeed |
        /// None. Compare these members with ==; do not combine them or test them as flags.
        /// </summary>
        Right = 4097,
        Normal = 4098,
        Failed = 4099,
        警示 = 4100,
        提示 = 4101,
        失败 = 4102,
        成功 = 4103,
        Success = 4104,
        DisPress = 4105,
        检查中 = 4106,
        success = 4107,
        error = 4108,
        Default = 4109,
        Enabled = 4110,
        Yellow = 4111,
        Green = 4112,
        Red = 4113,
        Loading = 4114,
        Successful = 4115,
        Clear = 4116,
        DeterminationWarehouse = 4117,
        查询 = 4118,
        已处理 = 4119,
        处理失败 = 4120,
        WritingTaxRebateSucceed = 4121,
        Pass = 4122,
        Running = 4123,
        Failure = 4124,
        Abort = 4125,
        已审核 = 4126,
    }
}
