/*
 * Declares enums; the three flag enums build composite members by OR-ing single bits, so a
 * composite value passes a bitwise test for each bit it contains.
 */
using System;

namespace TelriRix.Annotations
{
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3,
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        /// <summary>
        /// Equals 6, the ModifyExistingContent bit plus bit 4, so any UpdatedContent value also
        /// tests as ModifyExistingContent.
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4,
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Equals 7, the three lower bits combined; InstantiatedNoFixedConstructorSignature (8) is
        /// not included.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// Equals 3.
        /// </summary>
        WithMembers = Itself | Members,
    }
}
