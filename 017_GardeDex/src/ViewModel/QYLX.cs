namespace GardeDex.ViewModel
{
    /// <summary>
    /// 客户档案类型 (khda_info.qylx): the values the customer dialog stores, "1" for its first option and "2" for the other.
    /// </summary>
    public enum QYLX
    {
        整户 = 1,
        扣缴 = 2
    }
}
