using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Marks an element whose members Resharper should not reorder.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] 
    public sealed class NoReorder : Attribute
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NoReorder" /> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoReorder()
        {
        }
    }
}
