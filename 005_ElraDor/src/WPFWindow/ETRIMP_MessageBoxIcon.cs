/*
 * Icon choices for a message box, numbered 0 to 39, each value unique.
 */
namespace ElraDor.WPFWindow
{
    public enum ETRIMP_MessageBoxIcon
    {
        /// <summary>
        /// Error is 0, so an uninitialised value of this type means Error, not None (5) or Default
        /// (24).
        /// </summary>
        Error = 0,
        Information = 1,
        OK = 2,
        Question = 3,
        Warning = 4,
        None = 5,
        Exclamation = 6,
        Asterisk = 7,
        询问 = 8,
        提示 = 9,
        info = 10,
        Inform = 11,
        /// <summary>
        /// info, Inform, INFO and Info are separate members with different values, so a check
        /// against one of them does not match the others.
        /// </summary>
        INFO = 12,
        Empty = 13,
        Info = 14,
        警告 = 15,
        粗体感叹号 = 16,
        提醒 = 17,
        信息 = 18,
        Stop = 19,
        Ordinary = 20,
        Message = 21,
        Hint = 22,
        Hand = 23,
        Default = 24,
        问号 = 25,
        错误 = 26,
        滴答信息 = 27,
        infoYesNo = 28,
        Success = 29,
        ERROR = 30,
        Attention = 31,
        警示 = 32,
        确定取消 = 33,
        确定 = 34,
        提问图标 = 35,
        Warn = 36,
        Warining = 37,
        Prompt = 38,
        Help = 39,
    }
}
