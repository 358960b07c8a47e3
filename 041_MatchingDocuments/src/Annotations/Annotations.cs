using System;

namespace Entities.MatchingDocuments.Annotations
{
    /// <summary>
    /// Marker attribute with no behaviour: it names the method that raises PropertyChanged, for
    /// tools that read it; the runtime ignores it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute { }
}
