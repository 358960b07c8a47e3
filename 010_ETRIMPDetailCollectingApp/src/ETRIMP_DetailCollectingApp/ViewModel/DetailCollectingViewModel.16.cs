using Entities;
using DetailEntities;
using DetailEntities.SC;
using DetailEntities.WM;
using ElraDor.Helper;
using ElraDor.ViewModel;
using TorvoNix;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ETRIMP_BusinessLogic;
using Cell = ExportToExcel.Constope.Cell;
using ETRIMP_Common;
using ElraDor.WPFControl;
using ETRIMP_BusinessLogic.Models;
using ETRIMP_DetailCollectingApp.Model;
using ETRIMP_InterfaceClassLibraryLogic.AccountBizLogic;
using System.Windows.Controls;
using ETRIMP_Common.StaticConstant;
using ExportToExcel.ExportExcel;
using ExportToExcel.OriginalEntity;
using System.Data.Common;
using ETRIMP_BusinessLogic.NoHibernateReport;
using System.Windows;
using ETRIMP_DetailCollectingApp.Helper;
using ETRIMP_DetailCollectingApp.UcContent.ReportPrintSub;
using ElraDor.Models;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
    }
}
