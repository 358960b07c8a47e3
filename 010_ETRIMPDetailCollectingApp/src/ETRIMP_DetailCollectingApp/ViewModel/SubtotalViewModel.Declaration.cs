using ElraDor.Helper;
using System.Windows;
using TorvoNix;
using Entities;
using DetailEntities;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Windows.Controls;
using System.Data.Common;
using ElraDor.WPFControl;
using System.Runtime.CompilerServices;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 收保时小计界面的ViewModel
    /// </summary>
    public partial class SubtotalViewModel : ObservableObject
    {

    }
}
