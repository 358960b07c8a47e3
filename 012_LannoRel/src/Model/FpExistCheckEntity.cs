using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: FpExistCheckEntity as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class FpExistCheckEntity
    {
    }
}
