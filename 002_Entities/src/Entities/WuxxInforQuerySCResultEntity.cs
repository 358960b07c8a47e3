namespace Entities
{
    /// <summary>
    /// Row of the production-enterprise no-goods-information query (WuxxInforQuerySC) of the year-end settlement; the caller passes the rows on and reads no column.
    /// </summary>
    public class WuxxInforQuerySCResultEntity
    {
    }
}
