using System.Windows;

using Entities;
using EvmeBex;
using ElraDor.UserControls;
using DradaZo;
using System.Windows.Controls;
using CaldaNia;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities.ETAX;
using Entities.PlatFormEntities;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows.Resources;
using System.Resources;
using static ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary;
using ElraDor.Helper;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
}
