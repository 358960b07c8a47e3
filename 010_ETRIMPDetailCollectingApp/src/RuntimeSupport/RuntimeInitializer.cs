/*
 * Part of an internal class whose Initialize method and static constructor do nothing, while each
 * new instance is passed to foAU5TgFbIVsM6emvS3k.
 */
using System.Runtime.CompilerServices;
namespace RuntimeSupport
{
	internal partial class RuntimeInitializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RuntimeInitializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeInitializer()
		{
			RuntimeInitializer.foAU5TgFbIVsM6emvS3k(this);
		}

		private static bool initialized;
	}
}
