/*
 * Supplies per-record readers and select-all syncing for the manual form-configuration view model.
 * The static readers take an untyped record and pass it to shared getters, turning the enterprise
 * end date into a DateTime and casting text fields to string. MatchesExportFilter joins four
 * string comparisons into one test. The two Update methods count the checked items in the
 * declaration and invoice lists and set the matching select-all flag, and leave it as it was when
 * a list is only partly checked.
 */
using ElraDor.Helper;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using System;
using System.Linq;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows;
using DetailEntities;



namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {

        /// <summary>
        /// True only when all four comparisons hold: the Kzlx value equals the name of 一般, the Sb
        /// and Sh flags both equal resource string 3642, and the flag equals resource string 2942;
        /// the checks stop at the first mismatch.
        /// </summary>
        private static bool MatchesExportFilter(object e)
        {
            return AreStringsEqual(GetKzlx(e), CommonEnum.SysinfoKzlx.一般.ToString())
                && AreStringsEqual(GetSbFlag(e), GetResourceString(3642))
                && AreStringsEqual(GetShFlag(e), GetResourceString(3642))
                && AreStringsEqual(GetFlag(e), GetResourceString(2942));
        }

        private static DateTime ReadDateValue2(object e)
        {
            return ParseToDateTime(GetEnterpriseEndDate(e));
        }

        private static decimal ReadDecimalValue(object e)
        {
            return GetCkQnt(e);
        }

        private static decimal ReadDecimalRate(object e)
        {
            return GetJhQnt(e);
        }

        private static decimal ReadDecimalQuantity(object e)
        {
            return GetCkQnt(e);
        }

        private static decimal ReadDecimalTotal(object e)
        {
            return GetJe(e);
        }

        /// <summary>
        /// The explicit string cast passes null through but throws InvalidCastException for a
        /// non-string value; the other text readers below behave the same way.
        /// </summary>
        private static string ReadTextField(object e)
        {
            return (string)GetCustomsExportBgdNo(e);
        }

        private static string ReadNameField(object e)
        {
            return (string)GetExportHtNo(e);
        }

        private static string ReadTextValue(object e)
        {
            return (string)GetCustomsExportBgdNo(e);
        }

        private static string ReadNameValue(object e)
        {
            return (string)GetExportHtNo(e);
        }

        private static string ReadCodeField(object e)
        {
            return (string)GetInvoiceFpNo(e);
        }

        private static string ReadCodeValue(object e)
        {
            return (string)GetInvoiceFpNo(e);
        }

        /// <summary>
        /// 根据报关单勾选情况更新全选状态
        /// </summary>
        private void UpdateSelectAllDeclarations()
        {
            // The Count > 0 check keeps an empty list, whose unselected count is also zero, from
            // being marked all selected; an empty list falls through to the next branch and
            // becomes false.
            if (exportDeclarations.Count(IsDeclarationUnselected) == 0 && exportDeclarations.Count > 0)
            {
                IsAllSelectedBgd = true;
            }
            else if (exportDeclarations.Count(IsDeclarationSelected) == 0)
            {
                // Reached only when some item is unchecked, so with 3 declarations and 2 checked
                // neither branch runs and IsAllSelectedBgd keeps its previous value.
                IsAllSelectedBgd = false;
            }
        }
        /// <summary>
        /// 报关单是否已勾选
        /// </summary>
        /// <param name="e">报关单</param>
        private static bool IsDeclarationSelected(object e)
        {
            // Throws InvalidCastException if the item is not a CustomsDeclarationForExport.
            return ((CustomsDeclarationForExport)e).Selected;
        }
        /// <summary>
        /// 报关单是否未勾选
        /// </summary>
        /// <param name="e">报关单</param>
        private static bool IsDeclarationUnselected(object e)
        {
            return !((CustomsDeclarationForExport)e).Selected;
        }
        /// <summary>
        /// 根据发票勾选情况更新全选状态
        /// </summary>
        private void UpdateSelectAllInvoices()
        {
            // Same rule as UpdateSelectAllDeclarations, applied to invoices and IsAllSelectedFp.
            if (invoices.Count(IsInvoiceUnselected) == 0 && invoices.Count > 0)
            {
                IsAllSelectedFp = true;
            }
            else if (invoices.Count(IsInvoiceSelected) == 0)
            {
                IsAllSelectedFp = false;
            }
        }
        /// <summary>
        /// 发票是否未勾选
        /// </summary>
        /// <param name="e">发票</param>
        private static bool IsInvoiceUnselected(object e)
        {
            return !((Invoice)e).IsSelectedFp;
        }
        /// <summary>
        /// 发票是否已勾选
        /// </summary>
        /// <param name="e">发票</param>
        private static bool IsInvoiceSelected(object e)
        {
            return ((Invoice)e).IsSelectedFp;
        }
    }
}
