/*
 * Declares part of an internal helper class; its instance constructor passes the new instance to
 * la7ck5BVVECUo11F2S3E.
 */
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
    internal partial class RuntimeHelper
    {
        /// <summary>
        /// NoInlining keeps each marked member a real call instead of being inlined by the JIT.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeHelper()
        {
            la7ck5BVVECUo11F2S3E(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeHelper()
        {
        }

        private static bool initialized;
    }
}
