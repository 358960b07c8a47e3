/*
 * Declares an empty, sealed marker attribute that can be applied to any code element.
 */
namespace ETRIMP_MatchingDocumentsApp.Annotations
{
    using System;

    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoReorder : Attribute
    {
        public NoReorder()
        {
        }
    }
}
