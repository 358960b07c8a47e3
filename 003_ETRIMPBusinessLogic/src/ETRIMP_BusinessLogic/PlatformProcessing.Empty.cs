using ETRIMP_Common;
using Entities.MatchingDocuments;
using Entities.InvoiceEntities;
using Entities;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
    }
}
