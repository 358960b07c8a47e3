/*
 * Combinable flags for the kinds of implicit use of a symbol.
 */
using System;

namespace ElraDor.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default is declared before its parts but equals 1 | 2 | 4 = 7, so it leaves out the 8
        /// bit.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
