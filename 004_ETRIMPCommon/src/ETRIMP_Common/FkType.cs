/*
 * Feedback kinds numbered 0 to 12 in declaration order, so reordering changes their values.
 */
namespace ETRIMP_Common
{
    /// <summary>
    /// 反馈类型(SysInformation.fkType)
    /// </summary>
    public enum FkType
    {
        na,
        b,
        c,
        d,
        e,
        HG,
        SD,
        Receiver,
        Sender,
        Both,
        YLYRM,
        YZJMT,
        Upload204
    }
}
