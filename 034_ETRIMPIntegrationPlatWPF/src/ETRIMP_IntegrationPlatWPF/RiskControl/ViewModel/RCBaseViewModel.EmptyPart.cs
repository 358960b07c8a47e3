using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.Model;
using ElraDor.WPFWindow;
using Entities;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCBaseViewModel : ObservableObject
    {
    }
}
