// The message dialog ExemptionTaxViewModel.ExemptionDeclarations calls (MessageDxWindow stood nowhere): a plain notice
// and a success notice with a title, shown through the suite's message box.
using ElraDor.WPFWindow;

namespace ZaltaVik.ViewModel
{
    internal static class MessageDxWindow
    {
        internal static void Show(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }

        internal static void ShowSuccessMessage(string title, string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, title + message, ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }
    }
}
