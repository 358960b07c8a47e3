/*
 * Declares three marker attributes with no members. Two can be placed on methods, properties,
 * fields, events, parameters and delegates to mark whether a value may be null, and the third may
 * only be placed on methods.
 */
using System;

namespace CustomsDeclaration.Annotations
{
    [AttributeUsage( AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]  
    public sealed class CanBeNullAttribute : Attribute { }
      
    [AttributeUsage( AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.Delegate)]  
    public sealed class NotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute { }
}
