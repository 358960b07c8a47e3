// Obfuscator runtime hook the window's constructor calls, declared nowhere: a plain stand-in that does nothing.
using System.Runtime.CompilerServices;

namespace ZaltaVik
{
    public partial class WinYZQFK
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RuntimeHook(object instance)
        {
        }
    }
}
