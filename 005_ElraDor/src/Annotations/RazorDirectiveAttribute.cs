using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Razor directive annotation. Used when a method has something to do with a Razor directive so Intellisense can
    /// highlight the directive.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorDirectiveAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorDirectiveAttribute" /> class.
        /// </summary>
        /// <param name="directive">The directive.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorDirectiveAttribute([NotNull] string directive)
        {
            // Stored as given with no null check; [NotNull] only informs analysis tools.
            // AllowMultiple lets one assembly declare several directives, one attribute each.
            Directive = directive;
        }

        /// <summary>
        /// Gets the directive.
        /// </summary>
        [NotNull]
        public string Directive { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
    }
}
