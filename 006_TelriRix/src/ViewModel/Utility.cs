using ElraDor.WPFWindow;

namespace TelriRix.ViewModel
{
    // Written from its only caller (ExportAgentProveConfirmVM.MissingCmcodeCheck: Utility.OutputMsgLbl(text, title, 3) on the UI thread);
    // the class stands nowhere in the repository. It shows the step's title and the text in the suite's message box,
    // whose caption comes from a fixed list; the number is taken as the message box icon.
    internal static class Utility
    {
        public static void OutputMsgLbl(string msgText, string title, int icon)
        {
            ETRIMP_MessageBoxWPF.Show(null, title + "\r" + msgText, ETRIMP_MessageBoxCaption.系统提示, (ETRIMP_MessageBoxIcon)icon);
        }
    }
}
