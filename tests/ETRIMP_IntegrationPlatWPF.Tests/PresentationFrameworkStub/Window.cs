// Test-run stand-in for the WPF assembly PresentationFramework, which Mono does not have (WPF is a renderer: not
// rebuilt). It holds only the types the tested code names in its fields, bases and the methods a test runs (each
// in its own file, saying which), with the members they call and no drawing: values are kept, bindings are not
// applied. Every test project copies it beside itself (with the PresentationCore stand-in in
// tests/ETRIMP_Common.Tests); the programs build against the real framework assembly.
// This file: System.Windows.Window, the type the risk-control import view model (RCDataImportViewModel) keeps its
// window in (CurrentWindow, ThisWindow), the invoice hub's view models name and the detail-collection dialogs are.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window : Controls.ContentControl
    {
        /// <summary>set by the detail-collection screen when it opens a dialog over its window</summary>
        public Window Owner { get; set; }

        /// <summary>The dialog's result (the date dialog's view model, DateOfDeclarationViewModel, sets it on OK).</summary>
        public bool? DialogResult { get; set; }

        /// <summary>Named by ElraDor's options save (OptionViewModel.btn_Save_Click); no window is open in a test.</summary>
        public void Close() { }
    }
}
