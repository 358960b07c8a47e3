using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using System.Windows;
using ElraDor.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_Common;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using CylaVio;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {
    }
}
