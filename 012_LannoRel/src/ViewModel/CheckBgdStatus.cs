/*
 * Lists the same five names as Model CheckStatus, numbered 0 to 4.
 */
using LannoRel.Model;

namespace LannoRel.ViewModel
{
    public enum CheckBgdStatus
    {
        Wait,
        Error,
        Proceed,
        Succeed,
        ErrorState
    }
}
