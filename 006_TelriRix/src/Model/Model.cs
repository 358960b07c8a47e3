namespace TelriRix.Model
{
    #region BondedInventoryAuditingPlanModel 模型

    /// <summary>
    /// 查询类型
    /// </summary>
    public enum Inquire
    {
        /// <summary>
        /// 商品明细
        /// </summary>
        Product = 1,
        /// <summary>
        /// 货物信息
        /// </summary>
        Cargo = 2,
    }

    /// <summary>
    /// 节点状态
    /// </summary>
    public enum CheckBgdStatus
    {
        /// <summary>
        /// 等待
        /// </summary>
        Wait,
        /// <summary>
        /// 异常
        /// </summary>
        Error,
        /// <summary>
        /// 进行中
        /// </summary>
        Proceed,
        /// <summary>
        /// 成功
        /// </summary>
        Succeed,
        /// <summary>
        /// 错误状态
        /// </summary>
        ErrorState,
    }

    /// <summary>
    /// 检查页面子项所有
    /// </summary>
    public enum CheckBgdItem
    {
        /// <summary>
        /// Values are implicit and positional, so 空 is 0 and each later name's number is its
        /// position. Inserting or reordering a member renumbers every member after it.
        /// </summary>
        空,
        ERP明细,
        业务关联,
        汇率配置,
        商品代码,
        商品类型,
        信息检测,
        检查完成,
        数据检查,
        所属年月,
        数据处理,
        操作完成,
        折算数量,
    }

    /// <summary>
    /// 统计页面子项索引
    /// </summary>
    public enum ConfirmBgdItem
    {
        /// <summary>
        /// These share names with CheckBgdItem but not numbers: 数据检查 is 1 here and 7 there. Convert
        /// between the two enums by name, never by casting the value.
        /// </summary>
        空,
        数据检查,
        所属年月,
        数据处理,
        操作完成,
    }
    #endregion





    #region Bzc下载模型
    /// <summary>
    /// 列表页下载页的子项信息
    /// </summary>
    public enum DownBgdItem
    {
        /// <summary>
        /// 空 is 0, the default of an unset field, so it stands for no step selected.
        /// </summary>
        空,
        设置条件,
        执行下载,
        下载结束
    }
    #endregion


}
