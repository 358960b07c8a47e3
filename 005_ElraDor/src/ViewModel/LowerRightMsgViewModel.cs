using ElraDor.Helper;
using System.Windows;
using System.Windows.Media;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// Holds the state of a corner notification. Every setter raises PropertyChanged even when the
    /// value is unchanged.
    /// </summary>
    public class LowerRightMsgViewModel : ObservableObject
    {

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set
            {
                this._Text = value;
                this.RaisePropertyChanged(nameof(this.Text));
            }
        }

        private string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                this._Title = value;
                this.RaisePropertyChanged(nameof(this.Title));
            }
        }

        private string _ExplainText;
        public string ExplainText
        {
            get { return _ExplainText; }
            set
            {
                this._ExplainText = value;
                this.RaisePropertyChanged(nameof(this.ExplainText));
            }
        }

        private ShowState _ShowState;
        public ShowState ShowState
        {
            get { return _ShowState; }
            set
            {
                this._ShowState = value;
                this.RaisePropertyChanged(nameof(this.ShowState));
            }
        }


        /// <summary>
        /// The notice closes by itself five seconds after it shows (the window's constructor
        /// argument, true unless given; callers that keep the notice open set false).
        /// </summary>
        public bool IsAutoClose { get; set; } = true;

        /// <summary>
        /// Changing this does not raise a change for ExplainCommand. Bindings already read keep
        /// their old command until ExplainCommand is set or re-read.
        /// </summary>
        private bool _IsEnableClick;
        public bool IsEnableClick
        {
            get { return _IsEnableClick; }
            set
            {
                this._IsEnableClick = value;
                this.RaisePropertyChanged(nameof(this.IsEnableClick));
            }
        }


        private SolidColorBrush _ExplainFontColor;
        public SolidColorBrush ExplainFontColor
        {
            get { return _ExplainFontColor; }
            set
            {
                this._ExplainFontColor = value;
                this.RaisePropertyChanged(nameof(this.ExplainFontColor));
            }
        }

        private Visibility _ExplainText_2Visibility;
        public Visibility ExplainText_2Visibility
        {
            get { return _ExplainText_2Visibility; }
            set
            {
                this._ExplainText_2Visibility = value;
                this.RaisePropertyChanged(nameof(this.ExplainText_2Visibility));
            }
        }


        private Visibility _CopiableTextVisibility;
        public Visibility CopiableTextVisibility
        {
            get { return _CopiableTextVisibility; }
            set
            {
                this._CopiableTextVisibility = value;
                this.RaisePropertyChanged(nameof(this.CopiableTextVisibility));
            }
        }

        private string _ExplainText_2;
        public string ExplainText_2
        {
            get { return _ExplainText_2; }
            set
            {
                this._ExplainText_2 = value;
                this.RaisePropertyChanged(nameof(this.ExplainText_2));
            }
        }

        /// <summary>
        /// When clicking is disabled, the getter returns null and ignores any stored command, so
        /// the notification is not clickable. When enabled and nothing was assigned, it creates a
        /// command that does nothing. That command is cached and returned on later reads.
        /// </summary>
        private RelayCommand _ExplainCommand;
        public RelayCommand ExplainCommand
        {
            get
            {
                if (this.IsEnableClick)
                {
                    return _ExplainCommand ?? (_ExplainCommand = new RelayCommand(() =>{}));
                }
                else
                {
                    return null;
                }
            }
            // A stored command is only exposed while IsEnableClick is true.
            set
            {
                this._ExplainCommand = value;
                this.RaisePropertyChanged(nameof(this.ExplainCommand));
            }
        }

        /// <summary>The notice text under the name another version's callers set (014 ExemptionTaxViewModel).</summary>
        public string MsgContext { get { return Text; } set { Text = value; } }

        /// <summary>The header under another version's name.</summary>
        public string HeadText { get { return Title; } set { Title = value; } }

        /// <summary>The explaining line under another version's name.</summary>
        public string MsgTitle { get { return ExplainText; } set { ExplainText = value; } }

        /// <summary>The notice's state under another version's name.</summary>
        public ShowState State { get { return ShowState; } set { ShowState = value; } }

        /// <summary>Text of the notice's button, which closes it (016 data import).</summary>
        public string BtnOkText { get; set; }

        /// <summary>The notice text under the name 016's data import sets.</summary>
        public string Countdown { get { return Text; } set { Text = value; } }

        /// <summary>Whether, once the countdown is over, the notice stays with its button to close it instead of closing (016 data import).</summary>
        public bool IsShowBtnCancelWhenCountdownOver { get; set; }

        /// <summary>Whether the notice can be dragged with the mouse.</summary>
        public bool IsMoveWindowEnabled { get; set; }

        /// <summary>Setters in the form 016's data import calls them.</summary>
        public void SetTitle(string title) { Title = title; }
        public void SetButtonText(string text) { BtnOkText = text; }
        public void SetLowerRightMsg(string text) { Text = text; }
        public void SetShowState(ShowState state) { ShowState = state; }
        public void SetMoveWindowEnabel(bool enabled) { IsMoveWindowEnabled = enabled; }

        /// <summary>The notice text and state under the names 016's trade feedback sets.</summary>
        public string PromptMessage { get { return Text; } set { Text = value; } }
        public ShowState showstate { get { return ShowState; } set { ShowState = value; } }

        /// <summary>The notice text under the name 034's add-company dialog sets.</summary>
        public string Msg { get { return Text; } set { Text = value; } }

        /// <summary>Header, explaining line, text and closing under the names 034's risk-control import sets.</summary>
        public string FormTitle { get { return Title; } set { Title = value; } }
        public string FormTips { get { return ExplainText; } set { ExplainText = value; } }
        public string FormMsg { get { return Text; } set { Text = value; } }
        public void SetCloseTips(bool isAutoClose) { IsAutoClose = isAutoClose; }
    }
}
