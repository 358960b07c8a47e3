using System;
using System.Runtime.CompilerServices;

namespace ElraDor.Annotations
{
    /// <summary>
    /// Razor injection annotation. Names the type and the field of a property injected into the views.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class RazorInjectionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RazorInjectionAttribute" /> class.
        /// </summary>
        /// <param name="type">The type of the injected property.</param>
        /// <param name="fieldName">The name of the injected property.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RazorInjectionAttribute([NotNull] string type, [NotNull] string fieldName)
        {
            // Stored as given with no null check; [NotNull] only informs analysis tools, so
            // callers must pass non-null values. AllowMultiple lets one assembly declare one such
            // attribute per injected property.
            Type = type;
            FieldName = fieldName;
        }

        /// <summary>
        /// Gets the type of the injected property.
        /// </summary>
        [NotNull]
        public string Type { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>
        /// Gets the name of the injected property.
        /// </summary>
        [NotNull]
        public string FieldName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
    }
}
