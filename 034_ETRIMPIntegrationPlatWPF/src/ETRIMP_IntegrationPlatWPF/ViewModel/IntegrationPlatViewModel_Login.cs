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
using ExtensionTaxViewModel = ETRIMP_IntegrationPlatWPF.PlatformManagement.ExtensionTax.ViewModel;
using System.Web.Script.Serialization;
using ReportViewModel = ETRIMP_IntegrationPlatWPF.PlatformManagement.Report.ViewModel;
using ExporterType = CaldaNia.Exporters.ExporterType;
using static ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary;
using ConfigHelper = CaldaNia.Exporters.ConfigHelper;
using ReportQueryService = ETRIMP_InterfaceClassLibraryLogic.ReportQueryService;
using ElraDor.Helper;
using PlatFormEntity = Entities.PlatFormEntities;
using WelveLio;
using ConvertFileTool = ETRIMP_BusinessLogic.ConvertFileTool;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
}
