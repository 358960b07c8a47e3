// ETRIMP_MessageBoxEx (called as BELMETRA_MessageBoxEx by 029's collection screen) stands nowhere in the
// repository: written from that caller, over the suite's message box.
using System;
using ElraDor.WPFWindow;

namespace ElraDor.Helper
{
    public static class ETRIMP_MessageBoxEx
    {
        /// <summary>异常提示: the exception's message in an error box</summary>
        public static bool? ShowDialog(Exception ex)
        {
            return ETRIMP_MessageBoxWPF.Show(null, ex == null ? string.Empty : ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error);
        }

        /// <summary>异常提示: the given text in an error box (the exception is the one it tells of)</summary>
        public static bool? ShowDialog(string message, Exception ex)
        {
            return ETRIMP_MessageBoxWPF.Show(null, message ?? (ex == null ? string.Empty : ex.Message), ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error);
        }
    }
}
