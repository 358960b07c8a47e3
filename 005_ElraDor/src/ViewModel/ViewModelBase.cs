/*
 * Base view model giving each screen a bindable title and Loaded and Closed commands, which
 * derived view models fill in by overriding the virtual handlers.
 */
using ElraDor.Helper;
using System.Windows.Input;

namespace ElraDor.ViewModel
{
    public class ViewModelBase : ObservableObject
    {
        private string _displayName;
        /// <summary>
        /// 画面标题
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            // Raises the change notice on every set, even when the value is unchanged.
            set { _displayName = value; RaisePropertyChanged("DisplayName"); }
        }

        public ICommand LoadedCommand { get { return new RelayCommand<object>(LoadedEvent); } }
        protected virtual void LoadedEvent(object obj) { }

        public ICommand ClosedCommand { get { return new RelayCommand<object>(ClosedEvent); } }
        protected virtual void ClosedEvent(object obj) { }
    }
}
