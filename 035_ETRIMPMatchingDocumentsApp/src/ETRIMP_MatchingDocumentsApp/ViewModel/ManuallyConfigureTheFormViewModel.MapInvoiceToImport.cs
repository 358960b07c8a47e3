/*
 * Builds one import detail from one invoice line and adds it through a dispatcher.
 * MapInvoiceToImport takes header values from the outer BindingHelpers scope and its Owner,
 * commodity and business-type data from the source model's Bgd, and numbers, amounts and dates
 * from the invoice, writing each into a new ImportDetails held by an ImportDetailAdder. It then
 * rewrites the business-type code, its name and the note when a flag on Bgd matches, may zero the
 * quantity on repeat calls, and hands adder.AddImportDetail to the dispatcher last, so the detail
 * is filled before it is added. Each call also changes shared state: the scope's CurrencyCode and,
 * in one case, RetryCount. The static members are small wrappers that cast object arguments to
 * entity types and get or set one field each.
 */
using System;
using ETRIMP_MatchingDocumentsApp.Model;
using Entities.MatchingDocuments;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel:ElraDor.Helper.ObservableObject
    {
        private sealed partial class BindingHelpers
        {
            private sealed partial class InvoiceImportScope
            {
                /// <summary>
                /// 根据发票信息生成进货明细
                /// </summary>
                /// <param name="e"></param>
                public void MapInvoiceToImport(Entities.MatchingDocuments.InvoiceItem e)
                {
                    // The outer scope is cast to BindingHelpers to reach CustomerName,
                    // CurrencyCode, SelectedStatus and the Owner view model; any other type throws
                    // InvalidCastException.
                    var scope = (BindingHelpers)OuterScope;
                    // The adder carries this scope, the outer scope and the detail being built;
                    // the detail is assigned to it before being filled, so every later setter
                    // changes the same instance the adder adds.
                    var adder = new ImportDetailAdder();
                    adder.Context = this;
                    adder.Scope = OuterScope;
                    // CurrencyCode on the shared scope is replaced by Owner.Calculation_sbno
                    // before it is copied into sb_no, so the recalculated value is written back
                    // and the next call starts from it.
                    scope.CurrencyCode = scope.Owner.Calculation_sbno(scope.CurrencyCode);

                    var myImportDetails = new Entities.MatchingDocuments.ImportDetails();
                    adder.ImportDetail = myImportDetails;
                    // The id is a fresh GUID formatted with a format string read from resources;
                    // an invalid format string makes ToString throw FormatException.
                    myImportDetails.tsjh_ID = Guid.NewGuid().ToString(ResolveString(18586));
                    myImportDetails.ldlp_no = scope.CustomerName;
                    myImportDetails.sb_ym = scope.Owner.DifferenceThreshold;
                    myImportDetails.sb_no = scope.CurrencyCode;
                    myImportDetails.sb_pc = scope.Owner.associationNoValue;
                    myImportDetails.sz = "1";
                    myImportDetails.zyfp_no = e.jkshm;
                    // inv_no must be at least 10 characters long, otherwise Substring throws
                    // ArgumentOutOfRangeException; a null inv_no throws NullReferenceException.
                    myImportDetails.fp_dm = e.inv_no.Substring(0, 10);
                    myImportDetails.fpcode_ID = e.xfsfp_ID;
                    myImportDetails.ghfns_no = e.xfswsbh;
                    // The lower bound is parsed from a resource string with the current culture;
                    // an invoice dated before the bound gets the bound as kpdate, while an equal
                    // or later date is kept.
                    DateTime earliestDate = Convert.ToDateTime(ResolveString(25316));
                    myImportDetails.kpdate = e.kprq < earliestDate ? earliestDate : e.kprq;

                    // The source model must be a MatchingModifyNewModel; its Bgd supplies the
                    // commodity code, name and unit, and later the business type, its name, the
                    // note and the flag.
                    var bgd = ((MatchingModifyNewModel)SourceModel).Bgd;
                    myImportDetails.cmcode = bgd.cmcode;
                    myImportDetails.cmname = bgd.TzCmname;
                    myImportDetails.cmunit = bgd.TzCmunit;
                    myImportDetails.qnt = e.qnt;
                    SetImportAmt(myImportDetails, e.je);
                    // The value from GetInvoiceFdsl feeds both SetImportSl and SetImportTsl, and
                    // the value from GetInvoiceSe feeds both SetImportSe and SetImportTsAmt.
                    SetImportSl(myImportDetails, GetInvoiceFdsl(e));
                    SetImportSe(myImportDetails, GetInvoiceSe(e));
                    SetImportTsAmt(myImportDetails, GetInvoiceSe(e));
                    SetImportYwlxCode(myImportDetails, GetBusinessType(bgd));
                    SetImportYwlx(myImportDetails, GetBusinessTypeName(bgd));
                    SetImportNote(myImportDetails, GetMxNote(bgd));
                    SetImportTsl(myImportDetails, GetInvoiceFdsl(e));
                    SetImportZyspNo(myImportDetails, e.jkshm);

                    // The adjustments below run only when the flag read from Bgd equals the
                    // resource string; otherwise the code, name and note set from Bgd stay as they
                    // are.
                    if (StringEquals(GetExportYbBz(bgd), ResolveString(18220)))
                    {
                        object businessTypeCode = GetImportYwlxCode(myImportDetails);
                        bool adjustNote = true;
                        // Needs a non-empty business type on Bgd and a code of one or two
                        // comma-separated parts that lacks the marker token; for example "A,B"
                        // splits into 2 parts and gets the suffixes, while "A,B,C" with 3 parts
                        // falls through to the later checks.
                        if (!IsEmptyText(GetBusinessType(bgd))
                            && ((Array)SplitText(businessTypeCode, new char[] { ',' })).Length > 0
                            && ((Array)SplitText(businessTypeCode, new char[] { ',' })).Length < 3
                            && !ContainsText(businessTypeCode, ResolveString(10552)))
                        {
                            // Code and name each get their own resource suffix appended to their
                            // current value.
                            SetImportYwlxCode(myImportDetails, ConcatText(GetImportYwlxCode(myImportDetails), ResolveString(18196)));
                            SetImportYwlx(myImportDetails, ConcatText(GetImportYwlx(myImportDetails), ResolveString(18206)));
                        }
                        else if (ContainsText(GetImportYwlxCode(myImportDetails), ResolveString(10552)))
                        {
                        }
                        else if (IsEmptyText(GetImportYwlxCode(myImportDetails)))
                        {
                            // An empty code becomes the marker token, with its matching resource
                            // text as the name.
                            SetImportYwlxCode(myImportDetails, ResolveString(10552));
                            SetImportYwlx(myImportDetails, ResolveString(10566));
                        }
                        else
                        {
                            // Only a non-empty code that matched none of the cases above skips the
                            // note step; a code already containing the marker keeps its code and
                            // name but still has its note adjusted.
                            adjustNote = false;
                        }

                        if (adjustNote)
                        {
                            object note = GetImportNote(myImportDetails);
                            if (IsEmptyText(note))
                            {
                                // An empty note becomes the marker token itself.
                                SetImportNote(myImportDetails, ResolveString(10552));
                            }
                            else if (!ContainsText(ToUpperText(note), ResolveString(10552))
                                && GetByteCountOf(GetDefaultEncoding(), TrimText(note)) < 8)
                            {
                                // A note is extended only when its upper-cased text lacks the
                                // marker and its trimmed text takes fewer than 8 bytes in the
                                // encoding from GetDefaultEncoding; bytes, not characters, are
                                // counted, so multi-byte characters reach the limit sooner. For
                                // example a 2-byte note gets the suffix, and a note already
                                // holding the marker is left alone.
                                SetImportNote(myImportDetails, ConcatText(TrimText(note), ResolveString(18196)));
                            }
                        }
                    }

                    // The declaration number comes from GetExportBgdNo applied to LastError, and
                    // the data source from the outer scope's SelectedStatus.
                    SetImportBgdNo(myImportDetails, GetExportBgdNo(LastError));
                    SetImportSjly(myImportDetails, scope.SelectedStatus);
                    // Applies only when the global company flag is set and Owner.rateCheck equals
                    // the resource string.
                    if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing && scope.Owner.rateCheck == ResolveString(16324))
                    {
                        // RetryCount persists across calls: with RetryCount at 0 the detail keeps
                        // its quantity and the counter becomes 1; on each later such call qnt
                        // becomes 0.00 and the note is replaced.
                        if (RetryCount > 0)
                        {
                            myImportDetails.qnt = 0.00M;
                            SetImportNote(myImportDetails, ResolveString(16416));
                        }
                        RetryCount++;
                    }

                    // For the two MTS_ZDPD matching types the invoice's jkshm is stored as the
                    // Dzfp number; every other type gets an empty string.
                    if (scope.Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD || scope.Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
                    {
                        SetImportDzfpNo(myImportDetails, e.jkshm);
                    }
                    else
                    {
                        SetImportDzfpNo(myImportDetails, "");
                    }

                    Action addAction = new Action(adder.AddImportDetail);
                    // AddImportDetail takes no arguments and reads the detail from the adder; it
                    // runs through the dispatcher of the current application only after all fields
                    // are set.
                    InvokeOnDispatcher(GetDispatcher(GetCurrentApplication()), addAction, new object[0]);
                }

                /// <summary>
                /// Throws InvalidCastException when the argument is not a MatchingModifyNewModel.
                /// </summary>
                internal static object GetMatchingBgd(object e)
                {
                    return ((ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel)e).Bgd;
                }

                internal static object GetExportCmcode(object e)
                {
                    return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).cmcode;
                }

                /// <summary>
                /// Both arguments are cast to string, so == compares contents, two nulls count as
                /// equal, and a non-string argument throws InvalidCastException.
                /// </summary>
                internal static bool StringEquals(object e, object o)
                {
                    return (string)e == (string)o;
                }

                /// <summary>
                /// Counts the elements of a collection of NewMatchingFpModel.
                /// </summary>
                internal static int GetFpModelCount(object e)
                {
                    return ((System.Collections.ObjectModel.Collection<Entities.MatchingDocuments.NewMatchingFpModel>)e).Count;
                }

                internal static object GetDpcodeInfoCode(object e)
                {
                    return ((Entities.dpcode_info)e).dpcode;
                }

                internal static object GetExportDpcode(object e)
                {
                    return ((Entities.MatchingDocuments.ExportDetails)e).dpcode;
                }

                internal static Guid CreateGuid()
                {
                    return Guid.NewGuid();
                }

                /// <summary>
                /// Looks up a resource string by numeric id through
                /// CryptoHelper.DecryptResourceString and casts the result to string.
                /// </summary>
                internal static string ResolveString(int id)
                {
                    return (string)global::Formatting.CryptoHelper.DecryptResourceString(id);
                }

                /// <summary>
                /// Each setter from here casts the target to ImportDetails and the value to string
                /// and assigns one field; null is assigned as null, while a non-string value throws
                /// InvalidCastException.
                /// </summary>
                internal static void SetTsjhId(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).tsjh_ID = (string)o;
                }

                internal static void SetLdlpNo(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).ldlp_no = (string)o;
                }

                internal static void SetSbYm(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).sb_ym = (string)o;
                }

                internal static void SetSbNo(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).sb_no = (string)o;
                }

                internal static void SetSbPc(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).sb_pc = (string)o;
                }

                internal static void SetSz(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).sz = (string)o;
                }

                internal static object GetJkshm(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).jkshm;
                }

                internal static void SetZyfpNo(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).zyfp_no = (string)o;
                }

                internal static object GetInvNo(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).inv_no;
                }

                /// <summary>
                /// Start plus length must lie within the string, or Substring throws
                /// ArgumentOutOfRangeException.
                /// </summary>
                internal static object GetSubstring(object e, int start, int length)
                {
                    return ((string)e).Substring(start, length);
                }

                internal static void SetFpDm(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).fp_dm = (string)o;
                }

                internal static object GetXfsfpId(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).xfsfp_ID;
                }

                internal static void SetFpcodeId(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).fpcode_ID = (string)o;
                }

                internal static object GetXfswsbh(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).xfswsbh;
                }

                internal static void SetGhfnsNo(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).ghfns_no = (string)o;
                }

                internal static DateTime GetKprq(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).kprq;
                }

                /// <summary>
                /// Convert.ToDateTime uses the current culture and returns DateTime.MinValue for a
                /// null string.
                /// </summary>
                internal static DateTime ParseDate(object e)
                {
                    return Convert.ToDateTime((string)e);
                }

                internal static bool IsBefore(DateTime e, DateTime o)
                {
                    // Strict comparison: equal dates return false.
                    return e < o;
                }

                internal static void SetKpdate(object e, DateTime o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).kpdate = o;
                }

                internal static void SetCmcode(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).cmcode = (string)o;
                }

                internal static object GetCmname(object e)
                {
                    return ((Entities.CustomsDeclaration.NewMatchingBgdModel)e).TzCmname;
                }

                internal static void SetCmname(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).cmname = (string)o;
                }

                internal static object GetCmunit(object e)
                {
                    return ((Entities.CustomsDeclaration.NewMatchingBgdModel)e).TzCmunit;
                }

                internal static void SetCmunit(object e, object o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).cmunit = (string)o;
                }

                /// <summary>
                /// Quantity and amount pass as decimal with no conversion.
                /// </summary>
                internal static decimal GetQnt(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).qnt;
                }

                internal static void SetQnt(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.ImportDetails)e).qnt = o;
                }

                internal static decimal GetJe(object e)
                {
                    return ((Entities.MatchingDocuments.InvoiceItem)e).je;
                }
            }
        }
    }
}
