/*
 * Twenty categories with implicit values 0 to 19, where the default is RiskCustomer and inserting
 * a member renumbers all that follow.
 */
namespace DradaZo
{
    public enum TotolType
    {
        RiskCustomer,

        SafeCustomer,

        RiskCm,

        SafeCm,

        Ws,

        Ghs,

        Gouhs,

        Hdgs,

        Xmht,

        Ckht,

        Gxht,

        Nxht,

        XmhtYq,

        Ghshmd,

        Gouhshmd,

        Hdgshmd,

        Gwgouhs,

        Gwghs,

        Gngouhs,

        Gnghs
    }
}
