// The produce check page's names for the ball's result button (ProduceAutotrophyViewModel pieces): the button's
// click is set as RoundVisibility right after ShowButton/GetButtonContent show and caption it.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class BallSpinEntity
    {
        public RelayCommand RoundVisibility { get { return ButtonCommand; } set { ButtonCommand = value; } }
    }
}
