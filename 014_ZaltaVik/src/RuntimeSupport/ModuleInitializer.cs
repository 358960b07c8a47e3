using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
	internal partial class ModuleInitializer
	{
		private static bool initialized;

		// Obfuscator runtime hook the constructor calls, declared nowhere: a plain stand-in that does nothing.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void RuntimeHook(object instance)
		{
		}

		/// <summary>
		/// NoInlining keeps this empty method a real call rather than letting the JIT fold it away.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
			RuntimeHook(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleInitializer()
		{
		}
	}
}
