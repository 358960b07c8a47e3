using ElraDor.Helper;
using TorvoNix;
using Entities;
using DetailEntities;
using Entities.MatchingDocuments;
using Entities.InvoiceEntities;
using ETRIMP_Common;
using ElraDor.ViewModel;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 从国税模板过滤界面的ViewModel
    /// </summary>
    public partial class DownloadTemplateViewModel : ObservableObject
    {

    }
}
