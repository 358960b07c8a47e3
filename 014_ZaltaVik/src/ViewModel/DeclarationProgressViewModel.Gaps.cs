// DeclarationProgressViewModel's OpenOptionWindow, named by its OpenOptionCommand and standing nowhere
// in 014; written as 006's CustomsDeclarationVM does it (ElraDor's shared options window).
using System.Linq;
using System.Windows;

namespace ZaltaVik.ViewModel
{
    public partial class DeclarationProgressViewModel
    {
        /// <summary>The program options, owned by the active window.</summary>
        private void OpenOptionWindow()
        {
            ElraDor.WPFWindow.WPF_Options options = new ElraDor.WPFWindow.WPF_Options();
            options.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            options.ShowDialog();
        }
    }
}
