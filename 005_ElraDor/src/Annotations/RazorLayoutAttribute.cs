using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Razor layout annotation. Marks a property that is used as the layout.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RazorLayoutAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorLayoutAttribute" /> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorLayoutAttribute()
        {
        }
    }
}
