/*
 * Nine print targets, numbered implicitly 0 to 8 in declaration order.
 */
namespace DradaZo
{
    public enum PrintOtherTable
    {
        HWBA,

        XXCX,

        WUXX,

        ZYHW_SB,

        YGSB_SB,

        HTFS,

        YQSB_SB,

        SH,

        FPHTSJ
    }
}
