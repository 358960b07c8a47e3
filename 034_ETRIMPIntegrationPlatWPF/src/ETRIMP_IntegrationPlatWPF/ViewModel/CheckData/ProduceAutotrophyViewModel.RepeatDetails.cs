/*
 * Builds the small state-holding helpers that ProduceAutotrophyViewModel uses while checking
 * export data. One opens a modal details window over repeated export-detail rows. Others hold one
 * captured value and expose predicates or actions over customs-declaration and detail records,
 * such as matching by declaration number, checking for an invoice, or stamping a FOB amount. One
 * builds a message by appending formatted text. Each helper's field must be set before its methods
 * are called, because no method checks for null.
 */
namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : ETRIMP_IntegrationPlatWPF.Model.CheckDataBase
    {
        private sealed partial class Yoy9nsUuFs2Vt5rFIE1
        {
            // The repeated export-detail rows the details window lists.
            public System.Collections.Generic.List<ETRIMP_IntegrationPlatWPF.Model.SerialNumberToRepeatEntity> IOnqVHPQQeE;

            public void ShowRepeatDetails()
            {
                // The window is created first because its view model is read from the window's
                // DataContext rather than built here.
                WinViewDetails window = new WinViewDetails();
                // Owning the dialog to the main window keeps it centred over and modal to the
                // application's main window.
                window.Owner = System.Windows.Application.Current.MainWindow;
                // The cast throws if DataContext is not a WinviewDetailsViewModel. A null
                // DataContext makes the next line throw instead.
                WinviewDetailsViewModel viewModel = (WinviewDetailsViewModel)window.DataContext;
                // The view model gets the list reference itself, not a copy, so later changes to
                // IOnqVHPQQeE show in the window.
                viewModel._ckmxCollections = IOnqVHPQQeE;
                viewModel.ballSource = ETRIMP_IntegrationPlatWPF.Model.InfoBallSource.出口明细申报;
                viewModel.IsCkCountZero = true;
                // SetVisibility runs after the source and the zero-count flag are set, so it sees
                // those values.
                viewModel.SetVisibility();
                viewModel.GetTableHeader((string)StringResources.HiddenStrings.Get(128568));
                // ShowDialog blocks until the user closes the window, so ShowRepeatDetails returns
                // only after that.
                window.ShowDialog();
            }
        }
        private sealed class HlCodeListScope
        {
            public System.Collections.Generic.IList<Entities.ExchangeRateEntities.HlCodeEntity> hlCodes;

            /// <summary>
            /// Each GetHlCodesN ignores its declaration argument and returns the same shared
            /// hlCodes list, so every declaration maps to identical codes.
            /// </summary>
            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes1(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes2(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes3(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes4(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes5(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes6(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes7(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes8(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes9(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }

            public System.Collections.Generic.IEnumerable<Entities.ExchangeRateEntities.HlCodeEntity> GetHlCodes10(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                return hlCodes;
            }
        }
        private sealed class SameBgdNoScope
        {
            public ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm item;

            public bool IsSameBgdNo(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                // The match uses string equality on bgd_no. Two records that both lack a number
                // (null) count as the same.
                return b.bgd_no == item.bgd_no;
            }
        }
        private sealed class FobAmountScope
        {
            public ProduceAutotrophyViewModel.SameBgdNoScope parentScope;

            public decimal amount;

            public void SetFobAmount(ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm b)
            {
                // The record is changed in place. Every record passed in gets the same amount,
                // whatever its current sum.
                b.sum_fob_yb_amt = amount;
            }
        }
        private sealed class MessageBuilderScope
        {
            public System.Text.StringBuilder message;

            public void AppendFormatted(string b)
            {
                // The resource string serves as a composite format with b as argument {0}. Nothing
                // else goes between successive appends unless the format supplies it.
                message.Append(string.Format((string)StringResources.HiddenStrings.Get(187602), b));
            }
        }
        private sealed class DetailMatchScope
        {
            public ProduceAutotrophyViewModel.MessageBuilderScope parentScope;

            public ETRIMP_IntegrationPlatWPF.Model.CustomsDeclarationForExportDataConfirm item;

            public bool IsDetailOfItem(DetailEntities.SC.deqckmx_info b)
            {
                // The detail's bgd_no is compared with the item's bgd field, not its bgd_no.
                return b.bgd_no == item.bgd;
            }

            public bool IsDetailOfItemForCheck(DetailEntities.SC.deqckmx_info b)
            {
                return b.bgd_no == item.bgd;
            }
        }
        private sealed class CheckSheetScope
        {
            public DetailEntities.SC.hwcksb_info checkSheet;

            public bool IsInvoicedLine(Entities.CustomsDeclaration.kjdl_info b)
            {
                // A line counts only when its ycj_no equals the sheet's dlzm_no and it carries a
                // non-empty invoice number. An empty string counts the same as null.
                return b.ycj_no == checkSheet.dlzm_no && !string.IsNullOrEmpty(b.inv_no);
            }

            public bool IsInvoicedDeclaration(Entities.CustomsDeclaration.CustomsDeclarationForExport b)
            {
                return b.note == checkSheet.bgd_no && !string.IsNullOrEmpty(b.inv_no);
            }

            public bool IsSheetLine(Entities.CustomsDeclaration.kjdl_info b)
            {
                return b.ycj_no == checkSheet.dlzm_no;
            }

            public bool IsIssuedAfterCutoff(Entities.CustomsDeclaration.CustomsDeclarationForExport b)
            {
                // A declaration for another sheet, or one with no invoicing date, is never treated
                // as issued after the cutoff.
                if (b.note != checkSheet.bgd_no || !b.kp_date.HasValue)
                {
                    return false;
                }

                // The cutoff comes from a resource string converted to a DateTime. The comparison
                // is strict, so a date equal to the cutoff returns false.
                return b.kp_date.Value > ETRIMP_Common.CommonFunctions.ToDateTime((string)StringResources.HiddenStrings.Get(269732));
            }
        }
        private sealed class BgdNoScope
        {
            public ProduceAutotrophyViewModel.CheckSheetScope parentScope;

            public string bgdNo;

            public bool HasBgdNo(Entities.CustomsDeclaration.CustomsDeclarationForExport b)
            {
                // Plain string equality means a null bgdNo matches only declarations whose bgd_no
                // is also null.
                return b.bgd_no == bgdNo;
            }
        }
        private sealed partial class sLPU012wH8AWWbjQ3c0
        {
            public string text;

            public System.Collections.Generic.List<string> items;

            public ProduceAutotrophyViewModel owner;
        }
    }
}
