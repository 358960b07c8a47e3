namespace Entities
{
    /// <summary>
    /// Row of the deferred tax-refund query of the year-end settlement; the caller hands the first row on as the reply data and reads no column of it.
    /// </summary>
    public class DeferTaxRefundResultEntity
    {
    }
}
