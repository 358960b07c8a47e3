using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Razor helper write method parameter annotation. Should only be used for <see cref="RazorWriteMethodAttribute" />
    /// methods where the content template is not the first parameter (such as the WebGrid method). This indicates
    /// to Intellisense which is the content parameter. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class RazorWriteMethodParameterAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorWriteMethodParameterAttribute" /> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorWriteMethodParameterAttribute()
        {
        }
    }
}
