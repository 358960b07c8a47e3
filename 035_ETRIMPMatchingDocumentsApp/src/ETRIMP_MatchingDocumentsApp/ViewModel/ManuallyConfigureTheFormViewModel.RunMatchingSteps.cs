/*
 * Builds one export detail record and a set of import detail records from one matching model, and
 * hands each record to the application dispatcher to be added. RunMatchingSteps first settles the
 * CustomerName value that every record stores as its LdlpNo. When commodities are loaded it takes
 * that value from ExportLookup; otherwise it takes it from the contract, reference and declaration
 * numbers. It then copies fields of the model's bgd into the export record, adjusting date,
 * business type, note and RMB amount, and queues the record. Each invoice in e.Fp then becomes an
 * import record that reuses the export's bgd number and note rules, with a scope counter deciding
 * which records keep their quantity.
 */
using Entities;
using ElraDor.Helper;
using ETRIMP_Common;
using ETRIMP_MatchingDocumentsApp.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using Microsoft.Win32;
using MahApps.Metro.Controls;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class BindingHelpers
        {
            /// <summary>
            /// Each call advances both ImportNumber and CurrencyCode through
            /// Owner.Calculation_sbno, so every run consumes fresh numbers.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunMatchingSteps(ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel e)
            {
                // scope carries the source model and the export record into the callbacks used
                // below (IsSourceModel, MatchesExportDpCode, AddExportDetailEntry,
                // MapInvoiceToImport), so it must be filled before any of them runs.
                var scope = new InvoiceImportScope();
                scope.OuterScope = this;
                scope.SourceModel = e;
                // ImportNumber is replaced by the value Owner.Calculation_sbno derives from it,
                // and the new value becomes the export's SbNo.
                ImportNumber = Owner.Calculation_sbno(ImportNumber);
                ExportDetails export = new ExportDetails();
                scope.LastError = export;
                // bgd is fetched once and read for every export and import field below.
                object bgd = GetModifyBgd(e);

                if (Owner.isCommodityLoaded)
                {
                    // Invoices are grouped by GetInvoiceKey, and only the groups that
                    // HasDuplicates accepts are kept; the filter also supplies ContainsGroupKey
                    // for the lookup query.
                    var groupFilter = new GroupKeyFilter();
                    groupFilter.PrimaryContext = scope;
                    groupFilter.SecondaryContext = this;
                    groupFilter.GroupedSource = e.Fp
                        .GroupBy(fp => GetInvoiceKey(fp))
                        .Where(group => HasDuplicates(group))
                        .Select(group => WrapGroup(group));

                    if (groupFilter.GroupedSource.Any())
                    {
                        // When duplicate groups exist, the name is the smallest GetPairValue among
                        // the ExportLookup entries that ContainsGroupKey accepts, so the result
                        // does not depend on invoice order.
                        CustomerName = ExportLookup.Where(groupFilter.ContainsGroupKey).Min(pair => GetPairValue(pair));
                    }
                    else if (GetFpModelCount(e.Fp) >= 1)
                    {
                        // With no duplicates but at least one invoice, the first invoice's number
                        // is used directly as the ExportLookup key.
                        CustomerName = ExportLookup[(string)GetInvoiceNumber(e.Fp.First())];
                    }
                    else
                    {
                        // Otherwise the invoices of the Owner.matchingModels entry picked by
                        // scope.IsSourceModel are searched, and the first invoice number found in
                        // ExportLookup wins; if none is found, CustomerName keeps its previous
                        // value.
                        List<NewMatchingFpModel> models = Owner.matchingModels.First(scope.IsSourceModel).Fp.ToList();
                        foreach (NewMatchingFpModel model in models)
                        {
                            string key = (string)GetInvoiceNumber(model);
                            if (ExportLookup.ContainsKey(key))
                            {
                                CustomerName = ExportLookup[key];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Without loaded commodities, this branch runs when GetIsldlpNoOnlyOne(bgd)
                    // holds or saving is enabled, and the chosen name is also written back into
                    // ContractNumber.
                    if (GetIsldlpNoOnlyOne(bgd) || Owner.isSaveEnabled)
                    {
                        if (!IsEmptyString(ContractNumber))
                        {
                            // When the resolved ContractNumber equals ReferenceCode, ReferenceCode
                            // is resolved instead; either way ContractNumber and CustomerName
                            // receive the same text.
                            if (AreStringsEqual(Owner.ResolveYearText(ContractNumber), ReferenceCode))
                                ContractNumber = CustomerName = Owner.ResolveYearText(ReferenceCode);
                            else
                                ContractNumber = CustomerName = Owner.ResolveYearText(ContractNumber);
                        }
                        else if (IsEmptyString(ReferenceCode))
                        {
                            // When both numbers are empty, DeclarationNumber is used unchanged,
                            // without ResolveYearText.
                            ContractNumber = CustomerName = DeclarationNumber;
                        }
                        else
                        {
                            ContractNumber = CustomerName = Owner.ResolveYearText(ReferenceCode);
                        }
                    }
                    else if (Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
                    {
                        // For MTS_ZDPD_ZD the name is cached per bgd number in ImportLookup, so
                        // later models with the same bgd number reuse the first name chosen.
                        string bgdNo = (string)GetBgdNo(bgd);
                        if (ImportLookup.ContainsKey(bgdNo))
                        {
                            CustomerName = ImportLookup[bgdNo];
                        }
                        else
                        {
                            if (!IsEmptyString(ReferenceCode))
                                ReferenceCode = CustomerName = Owner.ResolveYearText(ReferenceCode);
                            else if (IsEmptyString(ContractNumber))
                                ReferenceCode = CustomerName = DeclarationNumber;
                            else
                                ReferenceCode = CustomerName = Owner.ResolveYearText(ContractNumber);
                            // Add runs only after ContainsKey returned false, so a duplicate key
                            // never reaches it.
                            ImportLookup.Add(bgdNo, CustomerName);
                        }
                    }
                    else
                    {
                        // A non-empty ReferenceCode is used here as it stands, without
                        // ResolveYearText, unlike the two branches above.
                        if (!IsEmptyString(ReferenceCode))
                            CustomerName = ReferenceCode;
                        else if (IsEmptyString(ContractNumber))
                            ReferenceCode = CustomerName = DeclarationNumber;
                        else
                            ReferenceCode = CustomerName = Owner.ResolveYearText(ContractNumber);
                    }

                    // fpRemark takes whichever number parses to the larger integer, and
                    // ReferenceCode on a tie; for example, "12" against "9" makes 12 <= 9 false,
                    // so ContractNumber is chosen.
                    Owner.fpRemark = ParseInt(ContractNumber) <= ParseInt(ReferenceCode) ? ReferenceCode : ContractNumber;
                    // IsMatched is set only in this branch; when commodities are loaded it keeps
                    // its earlier value.
                    IsMatched = GetIsldlpNoOnlyOne(bgd);
                }

                // Each export gets a new GUID id, formatted with the text from
                // GetLocalizedText(18586).
                SetTssbId(export, CreateGuid().ToString((string)GetLocalizedText(18586)));
                SetLdlpNo(export, CustomerName);
                SetExportSbYm(export, Owner.DifferenceThreshold);
                SetSbNo(export, ImportNumber);
                SetSbPc(export, Owner.associationNoValue);
                object invNo = GetInvNo(bgd);
                SetInvNo(export, invNo);
                Owner.InvNo = (string)invNo;

                // Dates earlier than minimumDate are raised to it, both for the export LjDate here
                // and for each import Kpdate in the loop.
                DateTime minimumDate = ParseDate(GetLocalizedText(25316));
                DateTime bgdDate = GetExportLjDate(bgd);
                SetLjDate(export, IsDateBefore(bgdDate, minimumDate) ? minimumDate : bgdDate);
                // The bgd number, a separator text and spxh left-padded with '0' to two characters
                // are joined, so spxh "7" becomes "07"; import records copy this composite later.
                SetBgdNo(export, ConcatThreeStrings(GetBgdNo(bgd), GetLocalizedText(3660), PadLeftString(GetSpxh(bgd), 2, '0')));
                SetUsdAmount(export, GetUsdAmount(bgd));
                SetUsdHl(export, GetUsdHl(bgd));
                SetCmCode(export, GetCmCode(bgd));
                SetCmName(export, GetTzCmName(bgd));
                SetHgCmName(export, GetHgCmName(bgd));
                // GetTzCmCode and GetTzCmName are also stored as SbCmCode and SbCmName only when
                // CompanyCheckFlag is set.
                if (CompanyCheckFlag)
                {
                    SetSbCmCode(export, GetTzCmCode(bgd));
                    SetSbCmName(export, GetTzCmName(bgd));
                }
                SetCmUnit(export, GetTzCmUnit(bgd));
                SetQnt(export, GetFdQnt(bgd));

                object contractNo = GetHtNo(bgd);
                // Under FENTALIXCompanyUsing the note is the contract number without its first two
                // characters, so "AB123" becomes "123"; otherwise the bgd's MxNote is used.
                if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing)
                    SetNote(export, SubstringOf(contractNo, 2, GetStringLength(contractNo) - 2));
                else
                    SetNote(export, GetMxNote(bgd));

                object marker = GetLocalizedText(10552);
                object businessType = GetBusinessType(bgd);
                // The business type is copied unchanged unless YbBz equals the
                // GetLocalizedText(18220) text; in that case the code, name and note may gain
                // suffixes depending on the code's shape.
                if (!AreStringsEqual(GetYbBz(bgd), GetLocalizedText(18220)))
                {
                    SetYwlxCode(export, businessType);
                    SetYwlx(export, GetBusinessTypeName(bgd));
                }
                else
                {
                    bool isSingleType = false;
                    if (!IsEmptyString(businessType))
                    {
                        // A code counts as a single type when splitting on commas gives one or two
                        // parts and it lacks the marker; "A,B" qualifies, but "A,B,C" does not.
                        int partCount = ((Array)SplitString(businessType, new[] { ',' })).Length;
                        isSingleType = partCount > 0 && partCount < 3 && !StringContains(businessType, marker);
                    }

                    bool adjustNote = true;
                    if (isSingleType)
                    {
                        SetYwlxCode(export, ConcatStrings(businessType, GetLocalizedText(18196)));
                        SetYwlx(export, ConcatStrings(GetBusinessTypeName(bgd), GetLocalizedText(18206)));
                    }
                    else if (StringContains(businessType, marker))
                    {
                        SetYwlxCode(export, businessType);
                        SetYwlx(export, GetBusinessTypeName(bgd));
                    }
                    else if (!IsEmptyString(businessType))
                    {
                        // A non-empty code with three or more parts and no marker is stored
                        // unchanged, and it also leaves the note untouched.
                        SetYwlxCode(export, businessType);
                        SetYwlx(export, GetBusinessTypeName(bgd));
                        adjustNote = false;
                    }
                    else
                    {
                        // An empty code is replaced by the marker and its matching name text.
                        SetYwlxCode(export, marker);
                        SetYwlx(export, GetLocalizedText(10566));
                    }

                    // In the remaining cases an empty note becomes the marker. Otherwise the note
                    // gets the suffix when its upper-case form lacks the marker and its trimmed
                    // text is under 8 bytes in the default encoding.
                    if (adjustNote)
                    {
                        object note = GetNote(export);
                        if (IsEmptyString(note))
                            SetNote(export, marker);
                        else if (!StringContains(ToUpperString(note), marker) && CountByteLength(GetDefaultEncoding(), TrimText(note)) < 8)
                            SetNote(export, ConcatStrings(TrimText(note), GetLocalizedText(18196)));
                    }
                }

                // On page 6 the dp code is two characters of CustomerName starting at index 4, so
                // "ABCD12XY" gives "12". Its name comes from the first DpcodeCollection item that
                // scope.MatchesExportDpCode accepts, if there is one.
                if (Owner.pageIndex == 6)
                {
                    SetExportDpcode(export, SubstringOf(CustomerName, 4, 2));
                    IEnumerable<dpcode_info> exportDpcodes = Owner.DpcodeCollection.Where(scope.MatchesExportDpCode);
                    if (exportDpcodes.Any())
                        SetExportDpname(export, GetDpcodeInfoName(exportDpcodes.First()));
                }

                // YbAmount is used as the RMB amount only when the customs type and YbBz both
                // match their texts and YbAmount is non-zero.
                if (AreStringsEqual(GetCustomsType(bgd), GetLocalizedText(25340))
                    && AreStringsEqual(GetYbBz(bgd), GetLocalizedText(18220))
                    && IsDecimalNotEqual(GetYbAmount(bgd), 0m))
                {
                    SetExportRmbAmount(export, GetYbAmount(bgd));
                }
                else
                {
                    // Otherwise the amount is UsdAmount times UsdHl divided by 100, rounded to 2
                    // places away from zero; 1234.56 at 7.1 gives 87.65376, which is stored as
                    // 87.65.
                    SetExportRmbAmount(export, RoundDecimal(DivideDecimal(MultiplyDecimal(GetUsdAmount(bgd), GetUsdHl(bgd)), 100m), 2, MidpointRounding.AwayFromZero));
                }
                SetExportHgdjcNo(export, GetCustomsDeclarationNo(bgd));
                SetExportSjly(export, SelectedStatus);
                // The finished export is added through scope.AddExportDetailEntry on the
                // application's dispatcher, not directly on the calling thread.
                InvokeOnDispatcher(GetObjectDispatcher(GetCurrentApplication()), new Action(scope.AddExportDetailEntry), new object[0]);

                // RetryCount counts the import records built under the FENTALIX 16324 rateCheck
                // rule, so it must start at zero for each model.
                scope.RetryCount = 0;
                var matcher = new ImportMatcher();
                matcher.UnusedContext = scope;
                matcher.ScopeRef = this;
                // The ToList copy fixes the loop to a snapshot of e.Fp. matcher is reused with
                // only MatchingRecord changed per invoice, while each invoice gets a new importer.
                foreach (NewMatchingFpModel fp in e.Fp.ToList())
                {
                    matcher.MatchingRecord = fp;
                    var importer = new DpCodeImporter();
                    importer.FirstContext = matcher;
                    importer.SecondContext = scope;
                    importer.ImportScope = this;

                    // Under FENTALIX, an invoice that already matches an entry in
                    // Owner.ImportDetailss only gets an allocation update on the dispatcher. It
                    // creates no record and advances neither CurrencyCode nor RetryCount.
                    if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing && Owner.ImportDetailss.Any(matcher.MatchesImportDetail))
                    {
                        InvokeOnDispatcher(GetObjectDispatcher(GetCurrentApplication()), new Action(matcher.ApplyMatchingAllocation), new object[0]);
                        continue;
                    }

                    // Each new import takes the next number from Owner.Calculation_sbno, kept in
                    // CurrencyCode.
                    CurrencyCode = Owner.Calculation_sbno(CurrencyCode);
                    ImportDetails import = new ImportDetails();
                    importer.ImportDetail = import;
                    SetImportTsjhId(import, CreateGuid().ToString((string)GetLocalizedText(18586)));
                    SetImportLdlpNo(import, CustomerName);
                    SetImportSbYm(import, Owner.DifferenceThreshold);
                    SetImportSbNo(import, CurrencyCode);
                    SetImportSbPc(import, Owner.associationNoValue);
                    SetImportSz(import, GetLocalizedText(3666));
                    SetImportZyfpNo(import, GetFpModelZyspNo(fp));
                    SetImportFpDm(import, GetInvoiceFpDm(fp));
                    if (!ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing)
                        SetImportFpcodeId(import, GetInvoiceFpcodeId(fp));
                    SetImportGhfnsNo(import, GetInvoiceNumber(fp));
                    DateTime invoiceDate = GetInvoiceKprq(fp);
                    SetImportKpdate(import, IsDateBefore(invoiceDate, minimumDate) ? minimumDate : invoiceDate);
                    SetImportCmcode(import, GetCmCode(bgd));
                    SetImportCmname(import, GetTzCmName(bgd));
                    SetImportCmunit(import, GetTzCmUnit(bgd));
                    SetImportQnt(import, GetFpModelQntUse(fp));

                    // For entity type 自动配单 with MTS_ZDPD_SD, quantity becomes the bgd's FdQnt when
                    // ZdpdOnlyOneVisibility is Visible, or else a non-zero QntZS; otherwise QntUse
                    // stays.
                    if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单
                        && Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD)
                    {
                        if (Owner.ZdpdOnlyOneVisibility == System.Windows.Visibility.Visible)
                            SetImportQnt(import, GetFdQnt(bgd));
                        else if (fp.QntZS.HasValue && fp.QntZS.Value != 0)
                            SetImportQnt(import, fp.QntZS.Value);
                    }

                    // Under FENTALIX with MTS_ZDPD_ZD, the 14244 rateCheck text takes a non-zero
                    // QntZS and the 16324 text takes the bgd's FdQnt.
                    if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing && Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
                    {
                        if (AreStringsEqual(Owner.rateCheck, GetLocalizedText(14244)))
                        {
                            if (fp.QntZS.HasValue && fp.QntZS.Value != 0)
                                SetImportQnt(import, fp.QntZS.Value);
                        }
                        else if (AreStringsEqual(Owner.rateCheck, GetLocalizedText(16324)))
                        {
                            SetImportQnt(import, GetFdQnt(bgd));
                        }
                    }

                    SetImportAmt(import, GetFpModelJeUse(fp));
                    SetImportSl(import, GetFpModelTsjhSl(fp));
                    SetImportSe(import, GetFpModelSeUse(fp));
                    SetImportTsAmt(import, GetFpModelTsAmt(fp));
                    SetImportYwlxcode(import, GetBusinessType(bgd));
                    SetImportYwlx(import, GetBusinessTypeName(bgd));
                    SetImportNote(import, GetMxNote(bgd));
                    // The FENTALIX note overwrites the MxNote set just above, using the same
                    // contract-number trimming as the export.
                    if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing)
                        SetImportNote(import, SubstringOf(contractNo, 2, GetStringLength(contractNo) - 2));
                    SetImportTsl(import, GetFpModelTsjhTsl(fp));

                    // The export's business type rules are applied to the import's copy of the
                    // code; the emptiness test reads the bgd's code, which equals the import code
                    // set above.
                    if (AreStringsEqual(GetYbBz(bgd), GetLocalizedText(18220)))
                    {
                        object importTypeCode = GetImportYwlxcode(import);
                        bool isSingleImportType = false;
                        if (!IsEmptyString(GetBusinessType(bgd)))
                        {
                            int partCount = ((Array)SplitString(importTypeCode, new[] { ',' })).Length;
                            isSingleImportType = partCount > 0 && partCount < 3 && !StringContains(importTypeCode, marker);
                        }

                        bool adjustImportNote = true;
                        if (isSingleImportType)
                        {
                            SetImportYwlxcode(import, ConcatStrings(importTypeCode, GetLocalizedText(18196)));
                            SetImportYwlx(import, ConcatStrings(GetImportYwlx(import), GetLocalizedText(18206)));
                        }
                        else if (!StringContains(importTypeCode, marker))
                        {
                            if (IsEmptyString(importTypeCode))
                            {
                                SetImportYwlxcode(import, marker);
                                SetImportYwlx(import, GetLocalizedText(10566));
                            }
                            else
                            {
                                adjustImportNote = false;
                            }
                        }

                        if (adjustImportNote)
                        {
                            object importNote = GetImportNote(import);
                            if (IsEmptyString(importNote))
                                SetImportNote(import, marker);
                            else if (!StringContains(ToUpperString(importNote), marker) && CountByteLength(GetDefaultEncoding(), TrimText(importNote)) < 8)
                                SetImportNote(import, ConcatStrings(TrimText(importNote), GetLocalizedText(18196)));
                        }
                    }

                    // The import links to its export through the composite bgd number built
                    // earlier.
                    SetImportBgdNo(import, GetExportBgdNo(export));
                    SetImportSjly(import, SelectedStatus);
                    if (Owner.pageIndex == 6)
                    {
                        SetImportDpcode(import, SubstringOf(CustomerName, 4, 2));
                        IEnumerable<dpcode_info> importDpcodes = Owner.DpcodeCollection.Where(importer.MatchesDpCode);
                        if (importDpcodes.Any())
                            SetImportDpname(import, GetDpcodeInfoName(importDpcodes.First()));
                    }

                    // Under FENTALIX with the 16324 rateCheck, only the first such import keeps
                    // its quantity. Each later one gets 0.00 and the 16416 note, so with
                    // MTS_ZDPD_ZD the bgd's FdQnt stays on a single record.
                    if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing && AreStringsEqual(Owner.rateCheck, GetLocalizedText(16324)))
                    {
                        if (scope.RetryCount > 0)
                        {
                            SetImportQnt(import, 0.00m);
                            SetImportNote(import, GetLocalizedText(16416));
                        }
                        scope.RetryCount++;
                    }

                    // For MTS_ZDPD_SD and MTS_ZDPD_ZD, DzfpNo joins the invoice's FpDm, FpNo and
                    // Spxh; every other type stores an empty string.
                    if (Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD || Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD)
                        SetImportDzfpNo(import, ConcatThreeStrings(GetInvoiceFpDm(fp), GetInvoiceFpNo(fp), GetInvoiceSpxh(fp)));
                    else
                        SetImportDzfpNo(import, "");

                    // Each import is added on the dispatcher through its own importer, which holds
                    // that record.
                    InvokeOnDispatcher(GetObjectDispatcher(GetCurrentApplication()), new Action(importer.AddImportDetailEntry), new object[0]);
                }

                // Under FENTALIX, the model's xfsFp invoices are passed to
                // scope.MapInvoiceToImport when rateCheck equals the 7730 text or the type is
                // MTS_ZDPD_SD; a null or empty list is skipped.
                if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing
                    && e.xfsFp != null
                    && e.xfsFp.Count() > 0
                    && (AreStringsEqual(Owner.rateCheck, GetLocalizedText(7730)) || Owner.TheCurrentMatchingType == MatchingType.MTS_ZDPD_SD))
                {
                    e.xfsFp.ToList().ForEach(scope.MapInvoiceToImport);
                }
            }
        }
    }
}
