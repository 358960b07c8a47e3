/*
 * Static accessors cast an untyped object to a row type (ghs, kp_tzd_glxx, jksfd_info or
 * DataOperate) and return one member, so code that holds rows as object can still read their
 * fields. The accessors typed decimal hand back the value itself, while the others return it as
 * object. InsertContext holds the state that MxRowWriter instances share: the owning logic object,
 * the invoice, the field list and the dictionary that collects output rows. MxRowWriter.ExportRow
 * turns one jksfd_mx row into a field dictionary through the owner, stamps it with a fresh Guid
 * key, its Label and the invoice's sfdh, and adds it under that key. Every field of InsertContext,
 * and the writer's Parent, has to be assigned before the first ExportRow call.
 */
using EvmeBex;
using Newtonsoft.Json;
using ReflectionHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectLxdh(object o)
        {
            // The cast throws InvalidCastException for anything but a ghs row, and a null
            // argument throws NullReferenceException.
            return ((Entities.WM.RiskControlEntities.ghs)o).lxdh;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectKhh(object o)
        {
            return ((Entities.WM.RiskControlEntities.ghs)o).khh;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectAccNo(object o)
        {
            return ((Entities.WM.RiskControlEntities.ghs)o).acc_no;
        }

        /// <summary>
        /// string.Concat over objects treats a null argument as empty and calls ToString on the
        /// rest, so ("A", null, 5) yields "A5".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatValues(object o, object s, object t)
        {
            return string.Concat(o, s, t);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectCmname(object o)
        {
            // The accessors from here on expect a kp_tzd_glxx row; passing a ghs row fails at
            // the cast.
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).cmname;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectGgxh(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).ggxh;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectUnit(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).unit;
        }

        /// <summary>
        /// Unlike the accessors above, this and the other decimal accessors return an unboxed
        /// decimal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectDqQnt(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).dq_qnt;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectPri(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).pri;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectJe(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).je;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectSl(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).sl;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectSe(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).se;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectJghj(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).jghj;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectTsl(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).tsl;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectUuid(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).uuid;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectTse(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).tse;
        }

        /// <summary>
        /// This accessor goes back to the ghs row type, not kp_tzd_glxx.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectGhsId(object o)
        {
            return ((Entities.WM.RiskControlEntities.ghs)o).ghs_id;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectBgdNo(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).bgd_no;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static decimal SelectAmt(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).amt;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectFpNo(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).fp_no;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectCmcode(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).cmcode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SelectGxhtNo(object o)
        {
            return ((Entities.WM.RiskControlEntities.kp_tzd_glxx)o).gxht_no;
        }

        /// <summary>
        /// Both string arguments are cast rather than converted, so a non-string value throws
        /// InvalidCastException, while null passes the cast and reaches GetDataAmount as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int FetchDataAmount(object o, object s, object t)
        {
            return ((DataOperate)o).GetDataAmount((string)s, (string)t);
        }

        /// <summary>
        /// This makes the same WarmUp call as InsertContext.EnsureInitialized and
        /// MxRowWriter.InitializeType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EnsureLibraryInitialized()
        {
            Bootstrap.Initializer.WarmUp();
        }

        /// <summary>
        /// Holds the state shared by every MxRowWriter whose Parent points here, so rows exported
        /// by several writers, each with its own Label, gather in one RowsByKey.
        /// </summary>
        private sealed class InsertContext
        {
            /// <summary>
            /// Maps the Guid string made in ExportRow to that row's field dictionary.
            /// </summary>
            public Dictionary<string, Dictionary<string, object>> RowsByKey;
            public InvoiceDataLogic Owner;
            public Entities.InvoiceEntities.jksfd_info Invoice;
            /// <summary>
            /// Passed to GetDataDic on every export, so every row is built from the same field
            /// list.
            /// </summary>
            public List<string> FieldNames;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public InsertContext()
            {
                // WarmUp runs before the base constructor chain.
                EnsureInitialized();
                RunInsertContextBaseConstructor(this);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EnsureInitialized()
            {
                Bootstrap.Initializer.WarmUp();
            }
        }

        /// <summary>
        /// Exports detail rows of one invoice into the parent context. ExportRow dereferences
        /// Parent, Parent.Owner and Parent.RowsByKey, so a null in any of them throws
        /// NullReferenceException.
        /// </summary>
        private sealed class MxRowWriter
        {
            public InsertContext Parent;
            /// <summary>
            /// Copied into every row this writer exports, which lets rows from different writers in
            /// one RowsByKey be told apart.
            /// </summary>
            public string Label;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MxRowWriter()
            {
                InitializeType();
                RunMxRowWriterBaseConstructor(this);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void ExportRow(Entities.InvoiceEntities.jksfd_mx o)
            {
                // The dictionary from GetDataDic is stored as returned, with three keys set on top
                // of it.
                Dictionary<string, object> s = Parent.Owner.GetDataDic(o, Parent.FieldNames);
                // A new Guid, formatted with a format string taken from the lookup, serves both as
                // the row key and as a value inside the row.
                string t = CreateId().ToString((string)ResolveString(1694));
                // Assignment through the indexer overwrites any value GetDataDic already put under
                // this key instead of throwing.
                s[(string)ResolveString(14186)] = t;
                s[(string)ResolveString(13082)] = Label;
                // Every detail row gets the invoice's sfdh, which ties it back to Parent.Invoice.
                s[(string)ResolveString(13102)] = SelectSfdh(Parent.Invoice);
                // Add would throw ArgumentException on a duplicate key. With a fresh Guid per row
                // a clash is practically impossible, but if one happened the first row would stay
                // and this one would be dropped without notice.
                if (!Parent.RowsByKey.ContainsKey(t))
                {
                    Parent.RowsByKey.Add(t, s);
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeType()
            {
                Bootstrap.Initializer.WarmUp();
            }

            /// <summary>
            /// Guid.NewGuid gives a random version 4 Guid, so two calls return different ids.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static Guid CreateId()
            {
                return Guid.NewGuid();
            }

            /// <summary>
            /// The lookup result comes back as object and callers cast it to string, so a
            /// non-string entry throws InvalidCastException at the call site.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ResolveString(int o)
            {
                return MessageResources.Lookup.Get(o);
            }

            /// <summary>
            /// A null invoice or one of another type fails here, during ExportRow, after the row
            /// dictionary has already been built.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SelectSfdh(object o)
            {
                return ((Entities.InvoiceEntities.jksfd_info)o).sfdh;
            }
        }
    }
}
