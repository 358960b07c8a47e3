using System.Windows;
using System.Windows.Forms;
using System.Windows.Resources;

using Entities.ParamEntities;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using ETRIMP_IntegrationPlatWPF.View;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.ExtensionTax.View;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.TaxControl.View;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.Report.View;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.SysHelp.View;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.SysRunMonitor.View;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.RiskControl.View;
using ETRIMP_IntegrationPlatWPF.InformationManagement.CompanyInfo.View;
using ETRIMP_IntegrationPlatWPF.InformationManagement.CustomersInfo.View;
using ETRIMP_IntegrationPlatWPF.InformationManagement.GoodsInfo.View;
using ETRIMP_IntegrationPlatWPF.InformationManagement.ProjectInfo.View;
using ETRIMP_IntegrationPlatWPF.InformationManagement.NewsInfo.View;
using ETRIMP_IntegrationPlatWPF.BaseInformation.Distiller.View;
using ETRIMP_IntegrationPlatWPF.BaseInformation.ExchangeRateDictionary.View;
using ETRIMP_IntegrationPlatWPF.BaseInformation.HolidaysManagement.View;
using ETRIMP_IntegrationPlatWPF.BaseInformation.VersionManagement.View;
using ETRIMP_IntegrationPlatWPF.BaseInformation.SystemParameterControl.View;
using ETRIMP_IntegrationPlatWPF.BaseInformation.SystemUpgrade.View;
using ETRIMP_IntegrationPlatWPF.ConfigFiles;
using ElraDor.Model;
using EvmeBex;
using ComboxNameSpace;
using System.Windows.Threading;
using ETRIMP_IntegrationPlatWPF.PlatformManagement.IntelligentReport.View;
using ETRIMP_ExporterUIWPF.Pages;
using ETRIMP_ExporterUIWPF.ViewModels;
using CaldaNia;
using CaldaNia.Exporters;
using Entities;
using ElraDor.UserControls;

namespace ETRIMP_IntegrationPlatWPF.PublicMethods
{
}
