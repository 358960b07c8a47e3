using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic.BasicData;
using MilaVik.RiskControl.BusinessLogic.ExternalDataInterface;
using MilaVik.RiskControl.BusinessLogic.InvoiceNotification;
using MilaVik.RiskControl.Model;
using System.Windows;
using ElraDor.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using MilaVik.RiskControl.BusinessLogic.ControlParameters;
using MilaVik.ViewModel.TradePredeclaration;
using MilaVik.RiskControl.BusinessLogic.BaseDataSynchroLog;
using MilaVik.RiskControl.Model.APIAuditOrAudit;
using Entities.WM.WMParameter;
using Entities.WM.BaseData;
using ETRIMP_Common;
using System.Windows.Threading;
using MilaVik.RiskControl.Model.InvoiceNotification;
using ETRIMP_BusinessLogic;
using IxveTroBizLogic;
using Entities.WM.Common;
using CaldaNia.WM;
using CylaVio;
using System.Windows.Controls;

namespace MilaVik.RiskControl.ViewModel.InvoiceNotification
{
    public partial class InvoiceNotificationHZWriteViewModel : ViewModelBase
    {
    }
}
