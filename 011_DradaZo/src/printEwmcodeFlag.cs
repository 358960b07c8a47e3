/*
 * Codes start at 1, and DBTS_SB and GLLBPDSB share 3, so they compare equal.
 */
namespace DradaZo
{
    public enum printEwmcodeFlag
    {

        ZSSB = 1,

        SH_WQR = 2,

        DBTS_SB = 3,

        GLLBPDSB = 3,



    }



}
