using PlatFormEntity = Entities.PlatFormEntities;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using LiveCharts;
using LiveCharts.Wpf;
using System.ServiceModel;
using System.Net.Sockets;

using Entities;
using Entities.PlatFormEntities;
using DetailEntities;
using NPOI.SS.UserModel;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using DradaZo;
using ETRIMP_InterfaceClassLibraryLogic;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using System.Web.Script.Serialization;
using static ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary;
using ElraDor.Helper;
using WelveLio;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
}
