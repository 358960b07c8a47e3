using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using ElraDor.Model;
using Entities.CustomsDeclaration;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        // Cached delegates and small helpers of the check (declared nowhere), written from their uses.
        private static Func<CustomsDeclarationForExport, string> ExportTextAq;
        private static Func<CustomsDeclarationForExport, decimal> ExportDecimalSelector;
        private static Func<CustomsDeclarationForExportDataConfirm, decimal> ConfirmDecimalSelector;
        private static Func<Window, bool> WindowFilter;

        /// <summary>two amounts equal (to the cent as given)</summary>
        internal static bool AmountEquals(decimal left, decimal right) { return left == right; }

        internal static bool CompareAmount(decimal left, decimal right) { return left == right; }

        /// <summary>the net amount, rounded to the cent as the other amounts of the check</summary>
        internal static decimal AdjustAmount(decimal value) { return Math.Round(value, 2, MidpointRounding.AwayFromZero); }

        internal static object ConvertValue(object value) { return value == null ? null : value.ToString(); }

        internal static void ClearCollection(IList collection) { if (collection != null) collection.Clear(); }

        internal static void ClearItems(IList collection) { if (collection != null) collection.Clear(); }

        /// <summary>the rebate flag of a trade mode (stored under its code by SetIsTaxRebateByTdcodes)</summary>
        internal static bool GetTdcodeFlag(DataCheckTdcodeModel model) { return model.IsTaxRebate; }

        internal static void EditTdcode(OptionXmlCommon option, object tdcode, string flag)
        {
            option.SetIsTaxRebateByTdcodes((string)tdcode, flag);
        }

        private static void ShowErrorMessage(string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(message), message);
        }

        private sealed partial class CheckResultState
        {
            public IList<CustomsDeclarationForExport> ExportDeclarations;
        }
    }
}
