/*
 * Static helpers take untyped objects, cast them to an outward invoice or a string, and return its
 * bgd_no, a substring or a length. A wrong argument type makes the cast throw.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using ElraDor.Helper;

using EvmeBex;
using ETRIMP_Common;
using Entities;
using WelveLio;


using Entities.InvoiceEntities;
using Newtonsoft.Json;
using CylaVio;

using DradaZo;
using System.Web;
using ETRIMP_IntegrationPlatWPF.Views;
using System.Runtime.CompilerServices;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel : ObservableObject
    {
        private sealed partial class InvoiceFieldAccessors
        {



            /// <summary>
            /// NoInlining stops the JIT from inlining these calls, so each one stays a separate
            /// stack frame.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetDeclarationNumber(object invoice)
            {
                return ((Entities.InvoiceEntities.OutwardInvoice)invoice).bgd_no;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetSubstring(object text, int startIndex, int length)
            {
                // Example: "ABCDEF" with 2 and 3 gives "CDE". A range past the end throws
                // ArgumentOutOfRangeException.
                return ((string)text).Substring(startIndex, length);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetLength(object text)
            {
                // A null argument throws NullReferenceException here.
                return ((string)text).Length;
            }
        }
    }
}
