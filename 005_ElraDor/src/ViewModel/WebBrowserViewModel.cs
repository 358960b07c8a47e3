/*
 * View model for a browser view: it holds HTML text that raises a change notice when set, and
 * supplies a command for new-window events typed on ExCommandParameter.
 */
using System;
using ElraDor.Helper;
using System.Windows.Input;
using ElraDor.Interactivity;

namespace ElraDor.ViewModel
{
    public class WebBrowserViewModel : ObservableObject
    {
        private string _htmlSource;

        public string HTMLSource
        {
            get { return _htmlSource; }
            set
            {
                _htmlSource = value;
                RaisePropertyChanged("HTMLSource");
            }
        }


        /// <summary>
        /// Static, so one lazily built delegate is shared by every instance; each get of
        /// NewWindowCommand still wraps it in a new RelayCommand.
        /// </summary>
        private static Action<ExCommandParameter> _simpleHandler;
        public ICommand NewWindowCommand
        {
            get
            {
                if (_simpleHandler == null)
                {
                    _simpleHandler = (d) => HandleSimpleCommand(d);
                }
                return new RelayCommand<ExCommandParameter>(_simpleHandler);
            }
        }

        private static void HandleSimpleCommand(object d)
        {
            
        }
    }
}
