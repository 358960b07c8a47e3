
/*
 * Lists five status values, numbered 0 to 4 in declaration order.
 */
namespace LannoRel.Model
{
    public enum CheckStatus
    {
        Wait,
        Error,
        Proceed,
        Succeed,
        ErrorState
    }
}
