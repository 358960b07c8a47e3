// Test-run stand-in for the WPF assembly PresentationFramework, which Mono does not have. It holds only
// System.Windows.Window, the type the risk-control import view model (RCDataImportViewModel) keeps its
// window in (CurrentWindow, ThisWindow), so that the tests can load that class under Mono.
// It is copied beside the tests only; the program builds against the real framework assembly.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window : FrameworkElement
    {
        /// <summary>The dialog's result (the date dialog's view model, DateOfDeclarationViewModel, sets it on OK).</summary>
        public bool? DialogResult { get; set; }

        /// <summary>Named by ElraDor's options save (OptionViewModel.btn_Save_Click); no window is open in a test.</summary>
        public void Close() { }
    }
}
