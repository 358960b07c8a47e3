namespace GardeDex
{
    /// <summary>
    /// Message texts of the program.
    /// </summary>
    internal static class Global
    {
        /// <summary>
        /// Shown when an unhandled exception ends the program.
        /// </summary>
        public const string MSG_SYS_INTERIOR_ERR = "系统内部错误";
    }
}
