using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: one customs-declaration row of guidance invoicing (指导开票) as the
    /// guidance screens read it; only the columns they use.
    /// </summary>
    public class GuidanceInvoiceCkbgd
    {
    }
}
