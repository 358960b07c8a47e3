namespace DetailEntities
{
    /// <summary>
    /// 可勾选的明细行：按主键名、主键值识别
    /// </summary>
    public interface Selected
    {
        bool Selected { get; set; }

        string GetPrimaryKeyName();

        /// <summary>
        /// 主键
        /// </summary>
        string GetPrimaryKeyValue();
    }
}
