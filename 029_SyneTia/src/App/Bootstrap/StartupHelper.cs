/*
 * Provides an empty static Initialize method and an instance constructor that passes each new
 * object to paRZRAFu3oknTqqSGVw.
 */
using System.Runtime.CompilerServices;

namespace App.Bootstrap
{
    partial class StartupHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StartupHelper()
        {
            paRZRAFu3oknTqqSGVw(this);
        }
    }
}
