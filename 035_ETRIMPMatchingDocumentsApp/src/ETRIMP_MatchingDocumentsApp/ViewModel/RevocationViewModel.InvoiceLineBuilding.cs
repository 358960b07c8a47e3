/*
 * Builds invoice lines and modify models for a revocation workflow by matching customs
 * declarations, import details and invoices against each other. BgdMatchContext supplies
 * single-argument predicates that compare declaration numbers: a declaration entry against the
 * export detail's bgd_no with a fixed code and padded spxh added, an import detail against that
 * same export number, and a modify model against the first of MatchingBgds. FpLineBuilder takes
 * one import detail at a time, finds the invoices in
 * ManuallyConfigureTheFormViewModel.instance.FpCollectionNew whose code plus number equals the
 * value read from that detail, and appends one merged line to FpLines. AddModifyModel then pairs
 * the first matched declaration with FpLines in a new MatchingModifyNewModel and adds it to the
 * shared CollectionNew. Most field access goes through small static getters and setters that take
 * object and cast, so a wrong runtime type shows up as an InvalidCastException at the cast.
 */
namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class RevocationViewModel : ElraDor.Helper.ObservableObject
    {
        private sealed partial class RevocationWorkflow
        {
            private sealed partial class BgdMatchContext
            {
                /// <summary>
                /// Compares one declaration entry with the export detail held by this context, and
                /// its single-argument bool shape lets it serve as a Func predicate. string.Concat
                /// turns a null bgd_no into an empty part, and the string equality used treats null
                /// as an ordinary value, so a null export number gives false instead of throwing.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public bool MatchesBgd(Entities.CustomsDeclaration.NewMatchingBgdModel e)
                {
                    // The export side's number must equal the declaration number, then the fixed
                    // code from HiddenString(3660), then spxh left-padded with '0' to two
                    // characters. For example, spxh "7" becomes "07", while "12" and "123" stay
                    // unchanged. PadLeft only lengthens and never truncates, so a three-digit spxh
                    // is kept whole. A null spxh throws inside PadLeftZero.
                    return StringEquals(ConcatThree(GetCustomsBgdNo(e), HiddenString(3660), PadLeftZero(GetCustomsSpxh(e), 2, '0')), GetExportBgdNo(ExportDetail));
                }

                /// <summary>
                /// True when the import detail's bgd_no equals the export detail's bgd_no exactly,
                /// with case-sensitive ordinal comparison. Unlike MatchesBgd, no code or spxh is
                /// added, so the import side must already carry the whole number. Two null numbers
                /// count as equal.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public bool MatchesImport(Entities.MatchingDocuments.ImportDetails e)
                {
                    return StringEquals(GetImportBgdNo(e), GetExportBgdNo(ExportDetail));
                }

                /// <summary>
                /// Each part is compared exactly and case-sensitively, and a null on both sides
                /// counts as a match for that part.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public bool MatchesModifyModel(ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel e)
                {
                    // Both the declaration number and spxh must match the first entry of
                    // MatchingBgds. Only that first entry is checked, so any others are ignored. If
                    // MatchingBgds is empty, First throws. GetModelBgd(e) is read twice and must not
                    // change between the two reads.
                    return StringEquals(GetCustomsBgdNo(GetModelBgd(e)), GetCustomsBgdNo(System.Linq.Enumerable.First<Entities.CustomsDeclaration.NewMatchingBgdModel>(MatchingBgds))) && StringEquals(GetCustomsSpxh(GetModelBgd(e)), GetCustomsSpxh(System.Linq.Enumerable.First<Entities.CustomsDeclaration.NewMatchingBgdModel>(MatchingBgds)));
                }

                /// <summary>
                /// Reads bgd_no through a cast to CustomsDeclarationForExport, so the argument must
                /// be that type or derive from it. MatchesBgd and MatchesModifyModel pass
                /// NewMatchingBgdModel values here, so those must pass the cast. A null argument
                /// throws NullReferenceException.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetCustomsBgdNo(object e)
                {
                    return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).bgd_no;
                }

                /// <summary>
                /// Looks up a string by integer id through
                /// Formatting.CryptoHelper.DecryptResourceString and returns it as object. Callers
                /// cast the result to string, so the lookup must return a string or null. The id
                /// passed in decides which text is used.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object HiddenString(int e)
                {
                    return Formatting.CryptoHelper.DecryptResourceString(e);
                }

                /// <summary>
                /// Same cast rule as GetCustomsBgdNo. The value feeds PadLeftZero in MatchesBgd and
                /// the second comparison in MatchesModifyModel.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetCustomsSpxh(object e)
                {
                    return ((Entities.CustomsDeclaration.CustomsDeclarationForExport)e).spxh;
                }

                /// <summary>
                /// Pads the string on the left with u until it is o characters long. With o = 2 and
                /// u = '0', an empty spxh becomes "00". A negative o throws
                /// ArgumentOutOfRangeException.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object PadLeftZero(object e, int o, char u)
                {
                    return ((string)e).PadLeft(o, u);
                }

                /// <summary>
                /// Joins three strings with no separator. string.Concat treats a null part as
                /// empty, so ("A", null, "B") gives "AB". Each argument must be a string or null,
                /// or the cast throws.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object ConcatThree(object e, object o, object u)
                {
                    return string.Concat((string)e, (string)o, (string)u);
                }

                /// <summary>
                /// Both MatchesBgd and MatchesImport use this as the right-hand side of their
                /// comparison.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetExportBgdNo(object e)
                {
                    // ExportDetail is read through this cast, so it must hold an ExportDetails.
                    return ((Entities.MatchingDocuments.ExportDetails)e).bgd_no;
                }

                /// <summary>
                /// Both values are cast to string first, so == resolves to the string overload,
                /// which compares values ordinally and case-sensitively rather than by reference.
                /// null equals null, but null never equals "". A non-string argument throws
                /// InvalidCastException.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static bool StringEquals(object e, object o)
                {
                    return (string)e == (string)o;
                }

                /// <summary>
                /// The cast requires an ImportDetails. This supplies the left-hand side of
                /// MatchesImport.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetImportBgdNo(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).bgd_no;
                }

                /// <summary>
                /// Returns the model's Bgd as object so it can go straight into GetCustomsBgdNo and
                /// GetCustomsSpxh, which cast it to CustomsDeclarationForExport.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetModelBgd(object e)
                {
                    return ((ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel)e).Bgd;
                }
            }

            private sealed partial class FpLineBuilder
            {
                /// <summary>
                /// Declared as object, but AddModifyModel casts it to BgdMatchContext, so it must
                /// hold one before that call. BuildFpLines only copies it into the filter.
                /// </summary>
                public object MatchContext;

                /// <summary>
                /// Handed unchanged to each ImportFilter that BuildFpLines creates.
                /// </summary>
                public object FpKey;

                /// <summary>
                /// Gets one line for each import detail that has at least one invoice match. It
                /// must be non-null before BuildFpLines adds to it, and AddModifyModel assigns it
                /// to the new model as Fp. As an ObservableCollection, it raises CollectionChanged
                /// on each Add.
                /// </summary>
                public System.Collections.ObjectModel.ObservableCollection<Entities.MatchingDocuments.NewMatchingFpModel> FpLines;

                /// <summary>
                /// For one import detail, finds the invoices whose code and number match it and
                /// appends a single merged line. A detail with no match adds nothing. Invoice-level
                /// fields come from the first match, and the usage amounts and a few identifiers
                /// come from the detail.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public void BuildFpLines(Entities.MatchingDocuments.ImportDetails e)
                {
                    // Each call builds a new filter that captures this detail, so the Where
                    // predicate compares every invoice against it. Owner, MatchContext and FpKey
                    // are copied in from this builder.
                    RevocationViewModel.RevocationWorkflow.FpLineBuilder.ImportFilter filter = new RevocationViewModel.RevocationWorkflow.FpLineBuilder.ImportFilter();
                    filter.Owner = this;
                    filter.MatchContext = MatchContext;
                    filter.FpKey = FpKey;
                    filter.Detail = e;
                    // Where is deferred, so nothing is scanned here. Any below and each later
                    // First call run the filter over FpCollectionNew again from its start and stop
                    // at the first matching element. Every copied invoice field therefore comes
                    // from the same element, provided the collection does not change in between.
                    // The static instance must already be set.
                    System.Collections.Generic.IEnumerable<Entities.MatchingDocuments.NewMatchingFpModel> matches = System.Linq.Enumerable.Where<Entities.MatchingDocuments.NewMatchingFpModel>((System.Collections.Generic.IEnumerable<Entities.MatchingDocuments.NewMatchingFpModel>)ManuallyConfigureTheFormViewModel.instance.FpCollectionNew, new System.Func<Entities.MatchingDocuments.NewMatchingFpModel, bool>(filter.MatchesDetail));
                    // With no matching invoice the method returns early and leaves FpLines
                    // untouched. This also ensures that the First calls below find an element.
                    if (!System.Linq.Enumerable.Any<Entities.MatchingDocuments.NewMatchingFpModel>(matches))
                    {
                        return;
                    }

                    // The setters used below cast this line to Invoice, so NewMatchingFpModel must
                    // derive from Invoice.
                    Entities.MatchingDocuments.NewMatchingFpModel line = new Entities.MatchingDocuments.NewMatchingFpModel();
                    // Each line gets a new random Guid, so two lines built from the same detail
                    // and invoice still differ in GuidFpId.
                    SetGuidFpId(line, CreateGuid());
                    // fpcode_ID comes from the import detail, not from the matched invoice.
                    SetInvoiceFpcodeId(line, GetImportFpcodeId(filter.Detail));
                    SetInvoiceFpDm(line, GetInvoiceFpDm(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceFpNo(line, GetInvoiceFpNo(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceJe(line, GetInvoiceJe(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceSl(line, GetInvoiceSl(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceSe(line, GetInvoiceSe(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    // The line's xfswsbh is filled from the detail's ghfns_no, while its gfswsbh
                    // comes from the matched invoice.
                    SetInvoiceXfswsbh(line, GetImportGhfnsNo(filter.Detail));
                    SetInvoiceKprq(line, GetInvoiceKprq(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceGfswsbh(line, GetInvoiceGfswsbh(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceYzjsAmt(line, GetInvoiceYzjsAmt(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceNxFlag(line, GetInvoiceNxFlag(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceReadinDa(line, GetInvoiceReadinDa(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    SetInvoiceNote(line, GetImportNote(filter.Detail));
                    // From here the usage fields take the detail's figures: amt goes to JeUse, se
                    // to SeUse, qnt to QntUse, sl to TsjhSl, tsl to TsjhTsl and ts_amt to TsAmt.
                    // The je, sl and se already copied from the invoice are left as they are, so
                    // the line carries both the invoice's values and the detail's.
                    SetFpJeUse(line, GetImportAmt(filter.Detail));
                    SetFpSeUse(line, GetImportSe(filter.Detail));
                    SetFpQntUse(line, GetImportQnt(filter.Detail));
                    SetFpTsjhSl(line, GetImportSl(filter.Detail));
                    SetFpTsjhTsl(line, GetImportTsl(filter.Detail));
                    SetFpTsAmt(line, GetImportTsAmt(filter.Detail));
                    // Xxjc is the only NewMatchingFpModel-specific field copied from the matched
                    // invoice.
                    SetFpXxjc(line, GetFpXxjc(System.Linq.Enumerable.First<Entities.MatchingDocuments.NewMatchingFpModel>(matches)));
                    // The line is appended only after every field is set, so observers of FpLines
                    // see it complete.
                    FpLines.Add(line);
                }

                /// <summary>
                /// Pairs the first declaration of MatchContext with FpLines in a new
                /// MatchingModifyNewModel and adds that to the shared
                /// ManuallyConfigureTheFormViewModel.instance.CollectionNew. Each call adds another
                /// model, and this method does not check for an existing one with the same Bgd.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                public void AddModifyModel()
                {
                    // The static instance must be set before this call, or reading CollectionNew
                    // throws.
                    System.Collections.ObjectModel.ObservableCollection<ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel> collection = ManuallyConfigureTheFormViewModel.instance.CollectionNew;
                    ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel model = new ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel();
                    // This takes the first element of the context's MatchingBgds, so the method
                    // throws if that list is empty. The cast throws if MatchContext is not a
                    // BgdMatchContext.
                    SetModelBgd(model, System.Linq.Enumerable.First<Entities.CustomsDeclaration.NewMatchingBgdModel>(((RevocationViewModel.RevocationWorkflow.BgdMatchContext)MatchContext).MatchingBgds));
                    // FpLines is assigned as it is, with no copy made here, so the model gets the
                    // lines appended by the BuildFpLines calls made before this point.
                    model.Fp = FpLines;
                    collection.Add(model);
                }

                /// <summary>
                /// Guid.NewGuid returns a random version 4 Guid, so the chance that two lines share
                /// an id is negligible.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.Guid CreateGuid()
                {
                    return System.Guid.NewGuid();
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetGuidFpId(object e, System.Guid o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).GuidFpId = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetImportFpcodeId(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).fpcode_ID;
                }

                /// <summary>
                /// Setters like this one cast the value to string. A null value is stored as null,
                /// and a non-string value throws InvalidCastException before anything is written.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceFpcodeId(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).fpcode_ID = (string)o;
                }

                /// <summary>
                /// fp_dm and fp_no are copied from the match unchanged, so the new line keeps the
                /// same code and number that made MatchesDetail true.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetInvoiceFpDm(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).fp_dm;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceFpDm(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).fp_dm = (string)o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetInvoiceFpNo(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).fp_no;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceFpNo(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).fp_no = (string)o;
                }

                /// <summary>
                /// The decimal getters and setters pass values straight through, with no rounding
                /// or conversion.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetInvoiceJe(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).je;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceJe(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).je = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetInvoiceSl(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).sl;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceSl(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).sl = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetInvoiceSe(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).se;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceSe(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).se = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetImportGhfnsNo(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).ghfns_no;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceXfswsbh(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).xfswsbh = (string)o;
                }

                /// <summary>
                /// DateTime is a value type, so the date is copied whole, with its ticks and Kind
                /// unchanged.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.DateTime GetInvoiceKprq(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).kprq;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceKprq(object e, System.DateTime o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).kprq = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetInvoiceGfswsbh(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).gfswsbh;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceGfswsbh(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).gfswsbh = (string)o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetInvoiceYzjsAmt(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).yzjs_amt;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceYzjsAmt(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).yzjs_amt = o;
                }

                /// <summary>
                /// The flag is read as object and cast back to string in SetInvoiceNxFlag, so its
                /// text is copied unchanged.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetInvoiceNxFlag(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).nx_flag;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceNxFlag(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).nx_flag = (string)o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static System.DateTime GetInvoiceReadinDa(object e)
                {
                    return ((Entities.MatchingDocuments.Invoice)e).readin_da;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceReadinDa(object e, System.DateTime o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).readin_da = o;
                }

                /// <summary>
                /// The note comes from the import detail, so the matched invoice's own note is not
                /// carried into the line.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetImportNote(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).note;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetInvoiceNote(object e, object o)
                {
                    ((Entities.MatchingDocuments.Invoice)e).note = (string)o;
                }

                /// <summary>
                /// Reads the detail's amt for JeUse. Source and target field names differ here, so
                /// follow the pairs in BuildFpLines rather than matching by name.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetImportAmt(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).amt;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpJeUse(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).JeUse = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetImportSe(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).se;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpSeUse(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).SeUse = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetImportQnt(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).qnt;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpQntUse(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).QntUse = o;
                }

                /// <summary>
                /// The detail's sl goes to TsjhSl, not to the Invoice sl, which BuildFpLines takes
                /// from the matched invoice.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetImportSl(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).sl;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpTsjhSl(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).TsjhSl = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetImportTsl(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).tsl;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpTsjhTsl(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).TsjhTsl = o;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static decimal GetImportTsAmt(object e)
                {
                    return ((Entities.MatchingDocuments.ImportDetails)e).ts_amt;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpTsAmt(object e, decimal o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).TsAmt = o;
                }

                /// <summary>
                /// Casts to NewMatchingFpModel rather than Invoice, because Xxjc belongs only to
                /// that type. The argument is the matched element of FpCollectionNew.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static object GetFpXxjc(object e)
                {
                    return ((Entities.MatchingDocuments.NewMatchingFpModel)e).Xxjc;
                }

                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetFpXxjc(object e, object o)
                {
                    ((Entities.MatchingDocuments.NewMatchingFpModel)e).Xxjc = (string)o;
                }

                /// <summary>
                /// The cast to NewMatchingBgdModel throws if o is any other type. AddModifyModel
                /// passes the first entry of MatchingBgds.
                /// </summary>
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                internal static void SetModelBgd(object e, object o)
                {
                    ((ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel)e).Bgd = (Entities.CustomsDeclaration.NewMatchingBgdModel)o;
                }

                private sealed partial class ImportFilter
                {
                    /// <summary>
                    /// Each filter holds the state for one BuildFpLines call. Owner refers back to
                    /// the builder that made it, and MatchContext and FpKey are that builder's
                    /// field values when the filter is created.
                    /// </summary>
                    public object Owner;

                    public object MatchContext;

                    public object FpKey;

                    /// <summary>
                    /// The import detail being matched. BuildFpLines reads it back as filter.Detail
                    /// through ImportDetails casts, so it must be an ImportDetails.
                    /// </summary>
                    public object Detail;

                    /// <summary>
                    /// True when the invoice's fp_dm followed directly by fp_no equals the value
                    /// GetImportZyfpNo reads from Detail. For example, fp_dm "123" and fp_no "456"
                    /// give "123456". There is no separator, so "12" with "3456" builds the same
                    /// string and matches the same way.
                    /// </summary>
                    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    public bool MatchesDetail(Entities.MatchingDocuments.NewMatchingFpModel e)
                    {
                        return StringEquals(ConcatTwo(GetFilterFpDm(e), GetFilterFpNo(e)), GetImportZyfpNo(Detail));
                    }

                    /// <summary>
                    /// The cast to Invoice succeeds on NewMatchingFpModel elements, which
                    /// BuildFpLines also relies on when it copies fields.
                    /// </summary>
                    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    internal static object GetFilterFpDm(object e)
                    {
                        return ((Entities.MatchingDocuments.Invoice)e).fp_dm;
                    }

                    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    internal static object GetFilterFpNo(object e)
                    {
                        return ((Entities.MatchingDocuments.Invoice)e).fp_no;
                    }

                    /// <summary>
                    /// Same rules as ConcatThree: no separator, null parts count as empty, and
                    /// non-string arguments throw.
                    /// </summary>
                    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                    internal static object ConcatTwo(object e, object o)
                    {
                        return string.Concat((string)e, (string)o);
                    }
                }
            }
        }
    }
}
