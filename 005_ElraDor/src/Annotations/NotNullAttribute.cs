using System;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Marks an element whose value is never null (informs analysis tools only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
