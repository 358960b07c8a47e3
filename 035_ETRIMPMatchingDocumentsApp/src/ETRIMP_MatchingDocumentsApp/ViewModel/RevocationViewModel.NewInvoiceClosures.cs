/*
 * Holds the matching and row-building helpers the revocation workflow uses to turn import and
 * export details into new invoice rows on the manual form. ExportBgdClosure matches declarations
 * by number and item index. FpMatchClosure matches invoices by their combined code and number.
 * FpBuildClosure filters the form's FpCollectionNew for one import detail, copies the first hit
 * into a fresh NewMatchingFpModel in FpResults, and AddModifyModel then wraps those rows with the
 * first declaration candidate into the form's CollectionNew. Every accessor takes object arguments
 * and casts them, so a wrong runtime type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using MColor = System.Windows.Media.Color;
using Entities.CustomsDeclaration;
using System.Windows.Media;
using System.Windows;
using MbEntity = Entities.MatchingDocuments;
using System.Windows.Controls;
using ETRIMP_MatchingDocumentsApp.Model;
using System.Data;
using System.Collections;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ObservableObject
    {
        private sealed partial class RevocationWorkflow
        {
            private sealed partial class CollectionScope
            {
                /// <summary>
                /// Reads Xxjc through an object-typed handle; the argument must be a
                /// NewMatchingFpModel at runtime or the cast throws InvalidCastException.
                /// </summary>
                internal static object GetNewFpXxjc(object fp)
                {
                    return ((NewMatchingFpModel)fp).Xxjc;
                }

                /// <summary>
                /// The value must be a string or null; the (string) cast passes null through and
                /// throws for any other type.
                /// </summary>
                internal static void SetNewFpXxjc(object fp, object value)
                {
                    ((NewMatchingFpModel)fp).Xxjc = (string)value;
                }

                /// <summary>
                /// These Invoice accessors accept any object that is an MbEntity.Invoice at
                /// runtime, including the new-row models built below.
                /// </summary>
                internal static object GetInvoiceHwmc(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).hwmc;
                }

                internal static void SetInvoiceHwmc(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).hwmc = (string)value;
                }

                internal static object GetInvoiceDw(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).dw;
                }

                internal static void SetInvoiceDw(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).dw = (string)value;
                }

                internal static decimal GetInvoiceQnt(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).qnt;
                }

                internal static void SetInvoiceQnt(object invoice, decimal value)
                {
                    ((MbEntity.Invoice)invoice).qnt = value;
                }

                internal static decimal GetInvoiceDj(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).dj;
                }

                internal static void SetInvoiceDj(object invoice, decimal value)
                {
                    ((MbEntity.Invoice)invoice).dj = value;
                }

                /// <summary>
                /// Switches the quantity editor for one row; BuildFpResults sets the same flag
                /// directly when the import carries no quantity.
                /// </summary>
                internal static void SetNewFpQntZSIsEnabled(object fp, bool value)
                {
                    ((NewMatchingFpModel)fp).QntZSIsEnabled = value;
                }

                /// <summary>
                /// MatchesModifiedBgd later reads this Bgd back through GetModifiedBgd, so the
                /// value set here decides that match.
                /// </summary>
                internal static void SetMatchingModifyBgd(object model, object bgd)
                {
                    ((MatchingModifyNewModel)model).Bgd = (NewMatchingBgdModel)bgd;
                }

                /// <summary>
                /// Carries the import detail into a predicate so an invoice-number match can run
                /// inside a LINQ filter; MatchesFpNumber reads only Import.
                /// </summary>
                private sealed class FpMatchClosure
                {
                    public object Context;
                    public object Source;
                    public object Target;
                    public ImportDetails Import;

                    /// <summary>
                    /// Builds the key as fp_dm followed by fp_no and compares it with zyfp_no:
                    /// fp_dm "1234" and fp_no "5678" give "12345678". A null part counts as empty
                    /// in string.Concat. The fp argument is read through Invoice casts, so it must
                    /// be an MbEntity.Invoice at runtime.
                    /// </summary>
                    public bool MatchesFpNumber(NewMatchingFpModel fp)
                    {
                        return StringsEqual(ConcatStrings(GetInvoiceFpDm(fp), GetInvoiceFpNo(fp)), GetImportZyfpNo(Import));
                    }

                    internal static object GetInvoiceFpDm(object invoice)
                    {
                        return ((MbEntity.Invoice)invoice).fp_dm;
                    }

                    internal static object GetInvoiceFpNo(object invoice)
                    {
                        return ((MbEntity.Invoice)invoice).fp_no;
                    }

                    internal static object ConcatStrings(object first, object second)
                    {
                        return string.Concat((string)first, (string)second);
                    }

                    internal static object GetImportZyfpNo(object import)
                    {
                        return ((ImportDetails)import).zyfp_no;
                    }

                    /// <summary>
                    /// String == compares by value, ordinally and null-safely: two nulls are equal,
                    /// and a null never equals a non-null string.
                    /// </summary>
                    internal static bool StringsEqual(object first, object second)
                    {
                        return (string)first == (string)second;
                    }
                }
            }

            /// <summary>
            /// Captures the export detail and the declaration candidates the predicates compare
            /// against; BgdCandidates is read with First(), so it must be non-empty when
            /// MatchesModifiedBgd or AddModifyModel runs.
            /// </summary>
            private sealed class ExportBgdClosure
            {
                public object Reference;
                public IEnumerable<NewMatchingBgdModel> BgdCandidates;
                public ExportDetails ExportDetail;

                /// <summary>
                /// The key is bgd_no, then the resource string, then spxh left-padded with '0' to
                /// two characters. For example, spxh "3" becomes "03", "12" stays "12", and "123"
                /// is kept whole because PadLeft never truncates. A null spxh throws in PadLeft.
                /// </summary>
                public bool MatchesBgdCandidate(NewMatchingBgdModel candidate)
                {
                    return AreEqualStrings(
                        ConcatThreeStrings(GetDeclarationBgdNo(candidate), HiddenString(3660), PadLeftText(GetDeclarationSpxh(candidate), 2, '0')),
                        GetExportBgdNo(ExportDetail));
                }

                /// <summary>
                /// Import rows match on the plain bgd_no alone, without the item-index suffix that
                /// candidates need.
                /// </summary>
                public bool MatchesImportDetails(ImportDetails import)
                {
                    return AreEqualStrings(GetImportBgdNo(import), GetExportBgdNo(ExportDetail));
                }

                /// <summary>
                /// Both bgd_no and spxh must equal those of the first candidate, and spxh is
                /// compared unpadded here. First() is evaluated again for each comparison, and an
                /// empty BgdCandidates throws InvalidOperationException.
                /// </summary>
                public bool MatchesModifiedBgd(MatchingModifyNewModel model)
                {
                    return AreEqualStrings(GetDeclarationBgdNo(GetModifiedBgd(model)), GetDeclarationBgdNo(BgdCandidates.First()))
                        && AreEqualStrings(GetDeclarationSpxh(GetModifiedBgd(model)), GetDeclarationSpxh(BgdCandidates.First()));
                }

                internal static object GetDeclarationBgdNo(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).bgd_no;
                }

                /// <summary>
                /// Returns the resource string stored under the given id through CryptoHelper;
                /// MatchesBgdCandidate places it between the number and the padded item index.
                /// </summary>
                internal static object HiddenString(int id)
                {
                    return Formatting.CryptoHelper.DecryptResourceString(id);
                }

                internal static object GetDeclarationSpxh(object declaration)
                {
                    return ((CustomsDeclarationForExport)declaration).spxh;
                }

                /// <summary>
                /// Pads on the left only; text already at or above totalWidth comes back unchanged.
                /// </summary>
                internal static object PadLeftText(object text, int totalWidth, char paddingChar)
                {
                    return ((string)text).PadLeft(totalWidth, paddingChar);
                }

                internal static object ConcatThreeStrings(object first, object second, object third)
                {
                    return string.Concat((string)first, (string)second, (string)third);
                }

                internal static object GetExportBgdNo(object export)
                {
                    return ((ExportDetails)export).bgd_no;
                }

                internal static bool AreEqualStrings(object first, object second)
                {
                    return (string)first == (string)second;
                }

                internal static object GetImportBgdNo(object import)
                {
                    return ((ImportDetails)import).bgd_no;
                }

                internal static object GetModifiedBgd(object model)
                {
                    return ((MatchingModifyNewModel)model).Bgd;
                }
            }

            private sealed partial class FpBuildClosure
            {
                /// <summary>
                /// Expected to hold an ExportBgdClosure; AddModifyModel casts it, and
                /// BuildFpResults passes it to ImportState as ScratchValue.
                /// </summary>
                public object BgdClosure;
                public object SourceEntry;
                /// <summary>
                /// Gains one row per BuildFpResults call that finds a match; AddModifyModel then
                /// hands this collection to the modify model.
                /// </summary>
                public ObservableCollection<NewMatchingFpModel> FpResults;

                /// <summary>
                /// When nothing in FpCollectionNew matches, the method returns without adding
                /// anything, so FpResults can stay empty.
                /// </summary>
                public void BuildFpResults(ImportDetails importDetail)
                {
                    // ImportState bundles this closure, the declaration closure, the source entry
                    // and the import detail, so MatchesImport can read them all as the Where
                    // predicate.
                    ImportState state = new ImportState();
                    state.SharedState = this;
                    state.ScratchValue = BgdClosure;
                    state.Token = SourceEntry;
                    state.ImportDetail = importDetail;

                    // matches is a deferred query: Any() and each First() below run the filter
                    // over FpCollectionNew again, so that collection must not change while this
                    // method runs or different rows may be read.
                    IEnumerable<NewMatchingFpModel> matches = ManuallyConfigureTheFormViewModel.instance.FpCollectionNew.Where(state.MatchesImport);
                    if (!matches.Any())
                        return;

                    // Code, number, je, sl, se, kprq and gfswsbh come from the first matching row.
                    // fpcode_ID, xfswsbh (from ghfns_no), the note and the used amounts come from
                    // the import detail.
                    NewMatchingFpModel fpModel = new NewMatchingFpModel();
                    // A new Guid per call keeps each built row distinct, even when two import
                    // details match the same invoice.
                    SetFpGuid(fpModel, NewGuid());
                    SetInvoiceFpcodeId(fpModel, GetImportFpcodeId(state.ImportDetail));
                    SetInvoiceFpDm(fpModel, ReadInvoiceFpDm(matches.First()));
                    SetInvoiceFpNo(fpModel, ReadInvoiceFpNo(matches.First()));
                    SetInvoiceJe(fpModel, ReadInvoiceJe(matches.First()));
                    SetInvoiceSl(fpModel, ReadInvoiceSl(matches.First()));
                    SetInvoiceSe(fpModel, ReadInvoiceSe(matches.First()));
                    SetInvoiceXfswsbh(fpModel, ReadImportGhfnsNo(state.ImportDetail));
                    SetInvoiceKprq(fpModel, ReadInvoiceKprq(matches.First()));
                    SetInvoiceGfswsbh(fpModel, ReadInvoiceGfswsbh(matches.First()));
                    SetInvoiceAmount(fpModel, GetInvoiceAmount(matches.First()));
                    SetInvoiceFlag(fpModel, GetInvoiceFlag(matches.First()));
                    SetReadinDate(fpModel, GetReadinDate(matches.First()));
                    SetInvoiceNote(fpModel, GetImportNote(state.ImportDetail));
                    SetJeUse(fpModel, GetImportAmount(state.ImportDetail));
                    SetSeUse(fpModel, GetImportSe(state.ImportDetail));
                    SetQntUse(fpModel, GetImportQuantity(state.ImportDetail));
                    SetTsjhSl(fpModel, GetImportSl(state.ImportDetail));
                    SetTsjhTsl(fpModel, GetImportTsl(state.ImportDetail));
                    SetTsAmount(fpModel, GetImportTsAmount(state.ImportDetail));
                    SetFpRemark(fpModel, GetFpRemark(matches.First()));
                    SetInvoiceHeader(fpModel, GetInvoiceHeader(matches.First()));
                    SetInvoiceRemark(fpModel, GetInvoiceRemark(matches.First()));
                    SetInvoiceQuantity(fpModel, GetInvoiceQuantity(matches.First()));
                    SetInvoiceUnitPrice(fpModel, GetInvoiceUnitPrice(matches.First()));
                    // QntZS takes the import quantity; a null quantity disables the quantity
                    // editor, while a present one leaves QntZSIsEnabled untouched.
                    fpModel.QntZS = GetImportQuantity(state.ImportDetail);
                    if (!fpModel.QntZS.HasValue)
                        fpModel.QntZSIsEnabled = false;
                    FpResults.Add(fpModel);
                }

                /// <summary>
                /// Needs a non-empty FpResults and a non-empty BgdCandidates; First() on either
                /// empty sequence throws InvalidOperationException before anything is added to
                /// CollectionNew.
                /// </summary>
                public void AddModifyModel()
                {
                    ObservableCollection<MatchingModifyNewModel> collection = ManuallyConfigureTheFormViewModel.instance.CollectionNew;
                    MatchingModifyNewModel model = new MatchingModifyNewModel();
                    SetBgdModel(model, ((ExportBgdClosure)BgdClosure).BgdCandidates.First());
                    // Fp is assigned FpResults itself, and its first row is also set as the
                    // model's single invoice through SetFpModel.
                    model.Fp = FpResults;
                    SetFpModel(model, FpResults.First());
                    collection.Add(model);
                }

                internal static Guid NewGuid()
                {
                    return Guid.NewGuid();
                }

                internal static void SetFpGuid(object fp, Guid value)
                {
                    ((NewMatchingFpModel)fp).GuidFpId = value;
                }

                /// <summary>
                /// fpcode_ID is taken from the import detail, not from the matched invoice.
                /// </summary>
                internal static object GetImportFpcodeId(object import)
                {
                    return ((ImportDetails)import).fpcode_ID;
                }

                internal static void SetInvoiceFpcodeId(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).fpcode_ID = (string)value;
                }

                internal static object ReadInvoiceFpDm(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).fp_dm;
                }

                internal static void SetInvoiceFpDm(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).fp_dm = (string)value;
                }

                internal static object ReadInvoiceFpNo(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).fp_no;
                }

                internal static void SetInvoiceFpNo(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).fp_no = (string)value;
                }

                internal static decimal ReadInvoiceJe(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).je;
                }

                internal static void SetInvoiceJe(object invoice, decimal value)
                {
                    ((MbEntity.Invoice)invoice).je = value;
                }

                internal static decimal ReadInvoiceSl(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).sl;
                }

                internal static void SetInvoiceSl(object invoice, decimal value)
                {
                    ((MbEntity.Invoice)invoice).sl = value;
                }

                internal static decimal ReadInvoiceSe(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).se;
                }

                internal static void SetInvoiceSe(object invoice, decimal value)
                {
                    ((MbEntity.Invoice)invoice).se = value;
                }

                /// <summary>
                /// BuildFpResults stores this ghfns_no in the new row's xfswsbh field.
                /// </summary>
                internal static object ReadImportGhfnsNo(object import)
                {
                    return ((ImportDetails)import).ghfns_no;
                }

                internal static void SetInvoiceXfswsbh(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).xfswsbh = (string)value;
                }

                /// <summary>
                /// kprq is a non-nullable DateTime, copied unchanged from the first matching
                /// invoice.
                /// </summary>
                internal static DateTime ReadInvoiceKprq(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).kprq;
                }

                internal static void SetInvoiceKprq(object invoice, DateTime value)
                {
                    ((MbEntity.Invoice)invoice).kprq = value;
                }

                internal static object ReadInvoiceGfswsbh(object invoice)
                {
                    return ((MbEntity.Invoice)invoice).gfswsbh;
                }

                internal static void SetInvoiceGfswsbh(object invoice, object value)
                {
                    ((MbEntity.Invoice)invoice).gfswsbh = (string)value;
                }
            }
        }
    }
}
