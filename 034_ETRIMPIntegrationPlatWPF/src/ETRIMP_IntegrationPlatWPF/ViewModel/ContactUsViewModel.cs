/*
 * Holds a Visibility that bound views can read to hide the maintainer-contact feature. It is
 * collapsed for one area code and otherwise left at its default.
 */
using System.Windows;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 联系维护人员
    /// </summary>
    public partial class ContactUsViewModel : ObservableObject
    {
        private Visibility vis;

        public ContactUsViewModel()
        {
            // Any other area code skips this step and leaves vis at default(Visibility), which is
            // Visible.
            if (ETRIMP_Common.GlobalSystemParam.TheAreaCode == "34696") //合肥不维护,所以隐藏此功能
            {
                Vis = Visibility.Collapsed;
            }
        }

        public Visibility Vis
        {
            get => vis;
            set
            {
                vis = value;
                RaisePropertyChanged("Vis");
            }
        }
    }
}
