using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Razor helper write literal method annotation. Razor helpers that use the Write method must be annotated
    /// with the <see cref="RazorWriteMethodAttribute" /> attribute so that Intellisense knows how to deal with template
    /// content inside the method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorWriteLiteralMethodAttribute" /> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorWriteLiteralMethodAttribute()
        {
        }
    }
}
