/*
 * Lists four status values, Wait through Succeed, numbered 0 to 3.
 */
using LannoRel.Model;

namespace LannoRel.View
{
    public enum CheckSdStatus
    {
        Wait,
        Error,
        Proceed,
        Succeed
    }
}
