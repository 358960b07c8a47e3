using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Annotates a method that is a Razor helper to indicate to Intellisense that the script doesn't need to be included
    /// in the current document as it's already in the common area.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RazorHelperCommonAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorHelperCommonAttribute" /> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorHelperCommonAttribute()
        {
        }
    }
}
