/*
 * Holds the title, text pieces, click text, icon and screen position of a lower-right notice for
 * binding, raising a change notification whenever one of the text properties is set. A click
 * arrives through ClickCommand: ClickEvent subscribers first get the command parameter wrapped in
 * CommandEventArgs, then DoClick receives the same parameter.
 */
using System;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.Model;

namespace ElraDor.ViewModel
{
    public class LowerRightMsgNotifyMsgViewModel : ViewModelBase
    {
        public event EventHandler ClickEvent;

        /// <summary>
        /// Icon of the notice and where the notice window stands (the main window's message
        /// notice sets them; "Top"/"Bottom", "Left"/"Right").
        /// </summary>
        public IconType IconStatus { get; set; }
        /// <summary>
        /// These two and IconStatus are plain auto-properties with no change notification, so a
        /// value changed after a binding has read it is not pushed to the view.
        /// </summary>
        public string VerticalPosition { get; set; }
        public string HorizontalPosition { get; set; }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }
        private string _firstText;
        public string FirstText
        {
            get { return _firstText; }
            set
            {
                _firstText = value;
                RaisePropertyChanged("FirstText");
            }
        }
        private string _colorFuleText;
        public string ColorFuleText
        {
            get { return _colorFuleText; }
            set
            {
                _colorFuleText = value;
                RaisePropertyChanged("ColorFuleText");
            }
        }
        private string _secondText;
        public string SecondText
        {
            get { return _secondText; }
            set
            {
                _secondText = value;
                RaisePropertyChanged("SecondText");
            }
        }

        private string _clickText;
        public string ClickText
        {
            get { return _clickText; }
            set
            {
                _clickText = value;
                RaisePropertyChanged("ClickText");
            }
        }
        /// <summary>
        /// Each read of the getter builds a new RelayCommand, but every instance runs the same
        /// delegate.
        /// </summary>
        public ICommand ClickCommand
        {
            get
            {
                return new RelayCommand<object>(d =>
                {
                    // Copying the delegate to a local keeps a handler removed between the null
                    // check and the call from causing a null invocation.
                    var handler = ClickEvent;
                    if (handler != null)
                    {
                        handler(this, new CommandEventArgs(d));
                    }
                    DoClick(d);
                });
            }
        }

        /// <summary>
        /// Empty here and called even when ClickEvent has no subscribers, so a subclass can
        /// override it to react after any external handlers.
        /// </summary>
        protected virtual void DoClick(object obj) { }
    }

    /// <summary>
    /// Icon of a lower-right notice.
    /// </summary>
    public enum IconType
    {
        Information,
        Warning,
        Error
    }
}
