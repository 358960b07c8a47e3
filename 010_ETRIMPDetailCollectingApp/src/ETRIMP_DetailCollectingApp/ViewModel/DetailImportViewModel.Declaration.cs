using ElraDor.Helper;
using Entities;
using TorvoNix;
using WelveLio;
using ETRIMP_ControlLibrary;
using MahApps.Metro.Controls;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using WelveLio.Params;
using ETRIMP_InterfaceClassLibraryLogic;
using WPFView;
using ElraDor.WPFUserControl;
using ETRIMP_DetailCollectingApp.BLLogic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using ETRIMP_DetailCollectingApp.View;
using Entities.Log;
using Entities.DocumentServer;
using Entities.ReceiveDoc;
using Entities.TargetInfo;
using ETRIMP_DetailCollectingApp.DLLogic;
using DetailEntities;
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    partial class DetailImportViewModel : ObservableObject
    {
    }
}
