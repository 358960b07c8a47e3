namespace EvmeBex
{
    /// <summary>
    /// 查询用的表/视图名
    /// </summary>
    public static class EntityName
    {
        /// <summary>分包合同（实体 fbht）</summary>
        public const string VIEW_REGISTEREDTENDER_HTGL = "fbht";
    }
}
