/*
 * Fills the public static delegate fields of a type at run time from metadata tokens. The static
 * constructor caches the assembly's manifest module in CurrentModule, and BindTypeMembers then
 * turns a type row number into a TypeDef token. For each public field of that type it derives a
 * method token from the field's own token, resolves that method and stores a delegate to it in the
 * field. The runtime runs the static constructor before BindTypeMembers can use CurrentModule.
 */
using System;
using ETRIMP_BusinessLogic;
using EvmeBex;
using System.Reflection;
using System.Reflection.Emit;

namespace ReflectionHelpers
{
    internal partial class ReflectionMemberBinder
    {
        /// <summary>
        /// Set once by the static constructor; each use casts it back to Module.
        /// </summary>
        internal static object CurrentModule;

        /// <summary>
        /// The constructor chain the instance constructor calls; like object's constructor it does
        /// nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void RunBaseConstructor(object o)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReflectionMemberBinder()
        {
            EnsureInitialized();
            RunBaseConstructor(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ReflectionMemberBinder()
        {
            EnsureInitialized();
            // GetTypeFromHandle on typeof(...).TypeHandle yields the same Type as typeof itself.
            CurrentModule = GetManifestModule(GetTypeFromHandle(typeof(ReflectionMemberBinder).TypeHandle).Assembly);
        }

        /// <summary>
        /// Its signature, one object parameter and no result, matches RunBaseConstructor.
        /// </summary>
        internal delegate void ObjectAction(object o);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BindTypeMembers(int typemdt)
        {
            // 33554432 is 0x02000000, the TypeDef table tag of ECMA-335 tokens, so typemdt 5
            // resolves the type with token 0x02000005.
            Type p = ResolveType2(CurrentModule, 33554432 + typemdt);
            FieldInfo[] flds = p.GetFields();
            for (int i = 0; i < flds.Length; i++)
            {
                FieldInfo fld = flds[i];
                // Adding 0x06000000 to a field token such as 0x04000012 gives 0x0A000012, a
                // MemberRef token with the same row number, which ResolveMethod also accepts.
                MethodInfo m = (MethodInfo)ResolveMethod2(CurrentModule, GetMetadataToken(fld) + 100663296);
                // The delegate type is p itself, so the bound type must be a delegate type whose
                // fields hold its own type. The target must be a static method with a matching
                // signature, or CreateDelegate throws ArgumentException, and the null target means
                // every field must be static.
                SetFieldValue(fld, null, CreateDelegate(p, m));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type ResolveType2(object o, int s)
        {
            return ((Module)o).ResolveType(s);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMetadataToken(object o)
        {
            return ((MemberInfo)o).MetadataToken;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveMethod2(object o, int s)
        {
            // The resolved member is cast to MethodInfo by the caller, so a token naming a
            // constructor would fail that cast.
            return ((Module)o).ResolveMethod(s);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDelegate(Type o, object s)
        {
            return Delegate.CreateDelegate(o, (MethodInfo)s);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFieldValue(object o, object s, object t)
        {
            ((FieldInfo)o).SetValue(s, t);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized()
        {
            Bootstrap.Initializer.WarmUp();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle o)
        {
            return Type.GetTypeFromHandle(o);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetManifestModule(object o)
        {
            return ((Assembly)o).ManifestModule;
        }
    }
}
