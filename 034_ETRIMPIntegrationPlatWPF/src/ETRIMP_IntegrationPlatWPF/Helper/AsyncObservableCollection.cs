using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace ETRIMP_IntegrationPlatWPF.Helper
{
    /// <summary>
    /// An observable collection that the background download (AutoMaticDownloadBgd) fills from its
    /// worker thread: change events are raised on the thread that created the collection, the one
    /// that owns the bound list.
    /// </summary>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_synchronizationContext == null || SynchronizationContext.Current == _synchronizationContext)
                base.OnCollectionChanged(e);
            else
                _synchronizationContext.Send(_ => base.OnCollectionChanged(e), null);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_synchronizationContext == null || SynchronizationContext.Current == _synchronizationContext)
                base.OnPropertyChanged(e);
            else
                _synchronizationContext.Send(_ => base.OnPropertyChanged(e), null);
        }
    }
}
