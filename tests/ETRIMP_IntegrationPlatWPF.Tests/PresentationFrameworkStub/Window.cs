// Test-run stand-in for the WPF assembly PresentationFramework, which Mono does not have (WPF is a renderer: not
// rebuilt). It holds only the types the tested code names in its fields, bases and the methods a test runs (each
// in its own file, saying which), with the members they call and no drawing: values are kept, bindings are not
// applied. Every test project copies it beside itself (with the PresentationCore stand-in in
// tests/ETRIMP_Common.Tests); the programs build against the real framework assembly.
// This file: System.Windows.Window, the type the risk-control import view model (RCDataImportViewModel) keeps its
// window in (CurrentWindow, ThisWindow), the invoice hub's view models name and the detail-collection dialogs are; and
// what ElraDor's message box (ETRIMP_MessageBoxWPF.Show) sets and calls: its title, place and ShowDialog, which hands
// the window to a test that listens on its thread (Showing: it reads the box and answers it as a user would) and
// otherwise refuses, as no window can be shown here.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window : Controls.ContentControl
    {
        [ThreadStatic]
        private static EventHandler showing;

        static Window()
        {
            // WPF registers the pack scheme the windows name their images by (PackUriHelper)
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
        }

        /// <summary>ShowDialog on this thread hands the window to the handlers (a test's answer), which may set DialogResult.</summary>
        public static event EventHandler Showing { add { showing += value; } remove { showing -= value; } }

        public string Title { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        public bool? ShowDialog()
        {
            if (showing == null)
                throw new NotSupportedException("no window can be shown in a test run");
            showing(this, EventArgs.Empty);
            return DialogResult;
        }

        /// <summary>set by the detail-collection screen when it opens a dialog over its window</summary>
        public Window Owner { get; set; }

        /// <summary>The dialog's result (the date dialog's view model, DateOfDeclarationViewModel, sets it on OK).</summary>
        public bool? DialogResult { get; set; }

        /// <summary>Named by ElraDor's options save (OptionViewModel.btn_Save_Click); no window is open in a test.</summary>
        public void Close() { }
    }

    public enum WindowStartupLocation
    {
        Manual,
        CenterScreen,
        CenterOwner
    }
}
