// What the check pages set on a ball beside its colour and result button (ForeignTradeAutotrophyViewModel and
// ProduceAutotrophyViewModel pieces): the link's command, a tag, a tooltip and the spinner.
using ElraDor.Helper;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class BallSpinEntity
    {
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
    }
}
