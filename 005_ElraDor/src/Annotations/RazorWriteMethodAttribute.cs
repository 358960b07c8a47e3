using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Razor helper write method annotation. Razor helpers that use the Write method must be annotated
    /// with the <see cref="RazorWriteMethodAttribute" /> attribute so that Intellisense
    /// knows how to deal with template content inside the method. In cases where the method has a few parameters before
    /// the value such as in the WebGrid method, the <see cref="RazorWriteMethodParameterAttribute" /> attribute
    /// should be used as well to indicate which the parameter is. If they are omitted the code will still work but the 
    /// content will not have any Intellisense support.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteMethodAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorWriteMethodAttribute" /> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorWriteMethodAttribute()
        {
        }
    }
}
