using System.Windows;

using Entities;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using EvmeBex;
using DradaZo;
using ETRIMP_BusinessLogic;
using Entities.PlatFormEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using WelveLio;
using CaldaNia;
using ETRIMP_Common;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using DDIT.OnlineDeclare;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class UserCtrlNewLoginVM : ObservableObject
    {
    }
}
