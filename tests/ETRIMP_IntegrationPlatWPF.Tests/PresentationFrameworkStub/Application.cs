// Test-run stand-in (see Window.cs): System.Windows.Application, named by the login view model's
// constructor (UserCtrlNewLoginVM), so that the tests can compile that constructor under Mono. No
// application runs in a test: Current stays null, as before a WPF program starts.
// The certificate-collection program's App (029) subscribes DispatcherUnhandledException in its constructor and
// overrides OnStartup, so that its constructor (the start's first reads) runs under Mono; nothing raises or calls them.
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public Dispatcher Dispatcher { get; private set; }

        public event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException;

        protected virtual void OnStartup(StartupEventArgs e)
        {
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }
}
