using System;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 销方发票对照
    /// </summary>
    public class xfsfp_dz : Entities.MatchingDocuments.InvoiceItem
    {
    }
}
