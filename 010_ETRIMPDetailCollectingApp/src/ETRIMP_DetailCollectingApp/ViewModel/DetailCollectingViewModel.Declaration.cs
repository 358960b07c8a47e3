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
using ETRIMP_Common;
using ElraDor.WPFControl;
using ETRIMP_DetailCollectingApp.Model;
using System.Windows.Controls;
using System.Data.Common;
using System.Windows;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DetailCollectingViewModel : ObservableObject
    {
    }
}
