using System;
using System.Threading.Tasks;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.DeclarationCommonUtil
{
    /// <summary>
    /// Runs work off the UI thread and then, on the UI thread, either the completion callback or,
    /// when the work threw, the error callback with its exception (RCDataImportViewModel's import).
    /// </summary>
    public static class AsynExecute
    {
        public static void Execute(Action work, Action completed, Action<Exception> failed)
        {
            Task.Factory.StartNew(work).ContinueWith(t =>
            {
                Action back = () =>
                {
                    if (t.Exception != null)
                        failed(t.Exception.GetBaseException());
                    else
                        completed();
                };
                if (Application.Current != null)
                    Application.Current.Dispatcher.Invoke(back);
                else
                    back();
            });
        }
    }
}
