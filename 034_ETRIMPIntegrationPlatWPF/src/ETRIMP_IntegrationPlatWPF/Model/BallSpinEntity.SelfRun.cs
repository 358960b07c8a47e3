// The self-run (外贸自营) check page's names for the ball state (ForeignTradeAutotrophyViewModel pieces): the finished
// colour read back as 报警/main content/temp, and the ball's result button and link under other names.
using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class BallSpinEntity
    {
        public string baoJing { get { return BallColor; } }
        public object MainContent { get { return BallColor; } }
        public string Temp { get { return BallColor; } }

        public Visibility Visibility { get { return ButtonVisibility; } set { ButtonVisibility = value; } }
        public Visibility HisEntity { get { return ButtonVisibility; } set { ButtonVisibility = value; } }
        public Visibility DetailVisibility { get { return ButtonVisibility; } set { ButtonVisibility = value; } }
        public string HisEntityLabel { get { return ButtonContent as string; } set { ButtonContent = value; } }
        public string DetailText { get { return ButtonContent as string; } set { ButtonContent = value; } }
        public string Header { get { return ButtonContent as string; } set { ButtonContent = value; } }
        public RelayCommand ButtonClick { get { return ButtonCommand; } set { ButtonCommand = value; } }
        public RelayCommand BallBaseComandEx { get { return ButtonCommand; } set { ButtonCommand = value; } }
        public RelayCommand BCommand { get { return ButtonCommand; } set { ButtonCommand = value; } }
        public RelayCommand Command { get { return ButtonCommand; } set { ButtonCommand = value; } }
        public RelayCommand ClickCommand { get { return ButtonCommand; } set { ButtonCommand = value; } }

        private RelayCommand _linkCommand;
        public RelayCommand LinkCommand
        {
            get { return _linkCommand; }
            set { _linkCommand = value; RaisePropertyChanged("LinkCommand"); }
        }

        private object _tag;
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; RaisePropertyChanged("Tag"); }
        }

        private string _toolTip;
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; RaisePropertyChanged("ToolTip"); }
        }

        private Visibility _showSpinner = Visibility.Collapsed;
        public Visibility ShowSpinner
        {
            get { return _showSpinner; }
            set { _showSpinner = value; RaisePropertyChanged("ShowSpinner"); }
        }

        /// <summary>The ball's hint action (a click on its tip link).</summary>
        public RelayCommand TipEvnet { get { return LinkCommand; } set { LinkCommand = value; } }
    }
}
