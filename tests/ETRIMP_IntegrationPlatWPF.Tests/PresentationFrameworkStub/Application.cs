// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Application. As WPF's, the application is
// made on the UI thread, whose dispatcher it keeps (DispatcherObject's), and is then Current; until a test or a start
// makes one, Current is null. The login view model's constructor (UserCtrlNewLoginVM) names it; the detail-collection
// tests make one on the test thread (their LocalScreen), so that the view models' dispatcher calls run there.
// The certificate-collection program's App (029) subscribes DispatcherUnhandledException in its constructor and
// overrides OnStartup, so that its constructor (the start's first reads) runs under Mono; nothing raises or calls them.
// LoadComponent stands for the XAML reader a control's InitializeComponent calls: it gives each named part of the
// control (a field of an element type, or of a type of this assembly) a new element, so the control's code finds its
// parts (the invoice hub's filter chips, ElraDor.WPFControl.ListBoxItemClickWPF, and the detail-collection screens).
// FindResource stands for the lookup of App.xaml's resources, which a test run does not load: a key finds a new Style
// (016's verification grid takes its tick column's two styles so, PIMVerificationViewModel.LoadFixColumns).
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application : DispatcherObject
    {
        public Application()
        {
            // the thread's dispatcher is made here, so that DispatcherObject finds it
            GC.KeepAlive(System.Windows.Threading.Dispatcher.CurrentDispatcher);
            Current = this;
        }

        public static Application Current { get; private set; }

        public WindowCollection Windows { get; } = new WindowCollection();

        /// <summary>named by 032's day-rate import (the owner of its "no currency chosen" box)</summary>
        public Window MainWindow { get; set; }

        public object FindResource(object resourceKey)
        {
            return new Style();
        }

        public event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException;

        protected virtual void OnStartup(StartupEventArgs e)
        {
        }

        /// <summary>The component's named parts are made (the real loader builds them from its XAML).</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if ((typeof(FrameworkElement).IsAssignableFrom(type) || type.Assembly == typeof(Application).Assembly)
                    && !type.IsAbstract && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }
    }

    public class WindowCollection : List<Window>
    {
    }

    public class StartupEventArgs : EventArgs
    {
    }
}
