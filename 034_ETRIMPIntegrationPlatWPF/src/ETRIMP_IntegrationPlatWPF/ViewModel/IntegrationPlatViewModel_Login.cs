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
using Entities.Reports.ReportParemeters.PzhzQuery;
using Entities.Reports.Pzhz;
using DetailEntities;
using NPOI.SS.UserModel;
using ETRIMP_Common;
using ComboxNameSpace;
using ETRIMP_BusinessLogic;
using DradaZo;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities.Logs;
using EvmeBex;
using ETRIMP_IntegrationPlatWPF.View;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewReportRelation;
using ETRIMP_IntegrationPlatWPF.ServersControl.View;
using DradaZo.ImproveInfo;
using ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.RiskControl.ViewModel;
using ExtensionTaxViewModel = ETRIMP_IntegrationPlatWPF.PlatformManagement.ExtensionTax.ViewModel;
using ETRIMP_IntegrationPlatWPF.ViewModelTools;
using System.Web.Script.Serialization;
using ReportViewModel = ETRIMP_IntegrationPlatWPF.PlatformManagement.Report.ViewModel;
using ExporterType = CaldaNia.Exporters.ExporterType;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.IntelligentReport.ViewModel;
using ETRIMP_InterfaceClassLibrary;
using static ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary;
using ConfigHelper = CaldaNia.Exporters.ConfigHelper;
using ReportQueryService = ETRIMP_InterfaceClassLibraryLogic.ReportQueryService;
using ElraDor.Helper;
using DradaZo.EnterpriceBusiness;
using PlatFormEntity = Entities.PlatFormEntities;
using WelveLio;
using ConvertFileTool = ETRIMP_BusinessLogic.ConvertFileTool;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
}
