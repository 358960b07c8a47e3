/*
 * Twelve members with implicit values 0 to 11, so reordering or inserting a member shifts every
 * later number.
 */
namespace DradaZo
{
    public enum KzlxType
    {
        FQMSQ,
        FQLSL,
        TGSHZL,
        FQTSSXMS,
        FQTSSXZS,
        FLGLCD,
        WZHQY,
        MSD,
        WL,
        SDQ,
        WZYFJG,
        NZYFJG
    }
}
