namespace Entities.Common
{
    /// <summary>
    /// 行类的设置查询
    /// </summary>
    public static class SysSetManager
    {
        /// <summary>
        /// 行的主键属性名(标 [Property("Key")] 的属性)
        /// </summary>
        public static string GetParentClassKey(object item)
        {
            return ((ParentClass)item).GetPrimaryKeyName();
        }
    }
}
