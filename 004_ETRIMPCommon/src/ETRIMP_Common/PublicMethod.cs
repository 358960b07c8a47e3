// PublicMethod.Dispatcher, which 029's collection screen queues its table refresh on, stands nowhere in the
// repository: written from that caller.
using System.Windows;
using System.Windows.Threading;

namespace ETRIMP_Common
{
    public static class PublicMethod
    {
        /// <summary>界面线程的调度器 (the running application's, else the current thread's)</summary>
        public static Dispatcher Dispatcher
        {
            get { return Application.Current != null ? Application.Current.Dispatcher : Dispatcher.CurrentDispatcher; }
        }
    }
}
