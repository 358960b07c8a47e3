/*
 * Reads single properties of InvoiceItem and ghs objects through private static methods that other
 * parts of InvoiceDataLogic call; GetInserthzdData, for example, reads the supplier's nsrdj_no,
 * nsrmc and scjydz this way.
 */
using System;
using System.Runtime.CompilerServices;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;

namespace SeldaLix
{
    /// <summary>
    /// One-line accessors over the seller-invoice item (xfsfp_dz row) and the supplier
    /// (ghs): each returns one property of its argument.
    /// </summary>
    public partial class InvoiceDataLogic
    {
        #region 销方发票(InvoiceItem)
        /// <summary>
        /// NoInlining makes the JIT keep each accessor as a real call, so it appears as its own
        /// frame in stack traces and profilers. A null argument throws NullReferenceException
        /// inside the accessor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemXfsfpId(InvoiceItem x) { return x.xfsfp_ID; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemJkshm(InvoiceItem x) { return x.jkshm; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime GetItemTfrq(InvoiceItem x) { return x.tfrq; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemGfswsbh(InvoiceItem x) { return x.gfswsbh; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemXfswsbh(InvoiceItem x) { return x.xfswsbh; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemGfsCpcode(InvoiceItem x) { return x.gfsCpcode; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemInvNo(InvoiceItem x) { return x.inv_no; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetItemQnt(InvoiceItem x) { return x.qnt; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetItemDw(InvoiceItem x) { return x.dw; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetItemDj(InvoiceItem x) { return x.dj; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetItemJe(InvoiceItem x) { return x.je; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetItemFdsl(InvoiceItem x) { return x.fdsl; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static decimal GetItemSe(InvoiceItem x) { return x.se; }
        #endregion

        #region 供货商(ghs)
        /// <summary>
        /// These feed nsrdj_no, nsrmc and scjydz to GetInserthzdData; a null ghsData there fails at
        /// GetTaxpayerNsrdjNo, the first of these reads it makes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTaxpayerNsrdjNo(ghs x) { return x.nsrdj_no; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTaxpayerNsrmc(ghs x) { return x.nsrmc; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetTaxpayerScjydz(ghs x) { return x.scjydz; }
        #endregion
    }
}
