using DataAccess;
using ETRIMP_Common;
using MatchingDocuments;
using Entities.InvoiceEntities;
using Entities;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
    }
}
