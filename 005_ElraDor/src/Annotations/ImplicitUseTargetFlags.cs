/*
 * Combinable implicit-use target flags; WithMembers is 3, joining Itself and Members.
 */
using System;

namespace ElraDor.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members,
    }
}
