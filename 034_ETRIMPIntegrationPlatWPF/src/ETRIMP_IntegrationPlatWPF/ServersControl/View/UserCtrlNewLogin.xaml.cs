using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using System.Windows;
using System.Windows.Controls;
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
using DDIT.OnlineDeclare;
using ElraDor.UserControls;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
}
