namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// 二维码类型
    /// </summary>
    public enum printEwmcodeFlag
    {
        /// <summary>
        /// 自助申报二维码
        /// </summary>
        ZSSB = 1,
        /// <summary>
        /// 物流水单二维码
        /// </summary>
        SH_WQR = 2
    }
}
