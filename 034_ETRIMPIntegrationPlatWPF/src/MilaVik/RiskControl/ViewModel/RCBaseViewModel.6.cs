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
        /// <summary>
        /// Views bind to this flag to show or hide an element. As an auto-property, assigning it
        /// raises no property-changed notification here.
        /// </summary>
        public bool XVisibility { get; set; }
    }
}
