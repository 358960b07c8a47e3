namespace Entities.YCSBEntities
{
    /// <summary>
    /// 公共常量 (value chosen plainly: nothing in the code reveals it)
    /// </summary>
    public static class ComConstant
    {
        /// <summary>
        /// 超时状态码
        /// </summary>
        public const string CONST_COVER_TIMEOUT = "TIMEOUT";
    }
}
