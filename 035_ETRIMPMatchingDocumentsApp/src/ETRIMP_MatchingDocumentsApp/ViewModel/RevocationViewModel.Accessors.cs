/*
 * Holds small static helpers that the nested revocation workflow calls instead of touching members
 * directly: each one reads or writes a single field or property, calls one method, or forwards to
 * a library call. Parameters typed as object are cast to the concrete type inside the helper, so a
 * wrong runtime type surfaces as an InvalidCastException at that cast rather than at compile time.
 * Getters hand back their value boxed as object. The nested BgdMatchContext carries one export row
 * and its matched declarations from one workflow stage to the next.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DetailEntities.WM;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Small static accessors the undo screen's pieces call and that no piece declares (obfuscator
    /// proxies of plain member reads/writes and calls), written from their uses.
    /// </summary>
    public partial class RevocationViewModel
    {
        // obfuscated field the constructor clears (.Commands), declared nowhere
        private string lE7tVisaQH;

        /// <summary>
        /// Forwards the integer id to Formatting.CryptoHelper.DecryptResourceString and returns its
        /// result untyped, so callers cast it back to string themselves.
        /// </summary>
        internal static object HiddenString(int e)
        {
            return Formatting.CryptoHelper.DecryptResourceString(e);
        }

        /// <summary>
        /// Casts both sides to string and compares with string.Equals, which is ordinal; two nulls
        /// compare equal, and a non-string argument throws InvalidCastException at the cast.
        /// </summary>
        internal static bool StringEquals(object e, object o)
        {
            return string.Equals((string)e, (string)o);
        }

        /// <summary>
        /// True for both null and the empty string; any non-string argument fails at the cast.
        /// </summary>
        internal static bool IsEmptyString(object e)
        {
            return string.IsNullOrEmpty((string)e);
        }

        /// <summary>
        /// Lets callers test IsBusy before StartWorker, because BackgroundWorker.RunWorkerAsync
        /// throws InvalidOperationException while a previous run is still busy.
        /// </summary>
        internal static bool IsWorkerBusy(BackgroundWorker e)
        {
            return e.IsBusy;
        }

        /// <summary>
        /// CancelAsync only raises CancellationPending for the DoWork handler to poll; it throws
        /// InvalidOperationException if the worker's WorkerSupportsCancellation is false.
        /// </summary>
        internal static void CancelWorker(BackgroundWorker e)
        {
            e.CancelAsync();
        }

        internal static void StartWorker(BackgroundWorker e)
        {
            e.RunWorkerAsync();
        }

        /// <summary>
        /// Empties the collection in place, so WPF bindings to the same ObservableCollection
        /// receive a Reset notification instead of losing the instance.
        /// </summary>
        internal static void ClearMatchingModifyNew(ObservableCollection<MatchingModifyNewModel> e)
        {
            e.Clear();
        }

        internal static void SetDgvSelectedItemBgd(ManuallyConfigureTheFormViewModel e, MatchingModifyNewModel o)
        {
            e.DgvSelectedItemBgd = o;
        }

        internal static void SetCurrentMatchingType(ManuallyConfigureTheFormViewModel e, MatchingType o)
        {
            e.TheCurrentMatchingType = o;
        }

        internal static void SetSelectTag(MatchingDocumentsViewModel e, string o)
        {
            e.SelectTag = o;
        }

        /// <summary>
        /// These four setters take the target and value as object and cast both; a null value is
        /// assigned as-is, while a non-string value throws InvalidCastException.
        /// </summary>
        internal static void SetSumValuesMatching(object e, object o)
        {
            ((ManuallyConfigureTheFormViewModel)e).SumValuesMatching = (string)o;
        }

        internal static void SetYearOfDeclaration(object e, object o)
        {
            ((ManuallyConfigureTheFormViewModel)e).YearOfDeclaration = (string)o;
        }

        internal static void SetPcOfDeclaration(object e, object o)
        {
            ((ManuallyConfigureTheFormViewModel)e).PcOfDeclaration = (string)o;
        }

        internal static void SetAssociationNumber(object e, object o)
        {
            ((ManuallyConfigureTheFormViewModel)e).AssociationNumber = (string)o;
        }

        internal static void InvokeSelectedCollectionBgd(ManuallyConfigureTheFormViewModel e)
        {
            e.SelectedCollectionBgd();
        }

        internal static void InvokeSelectedCollectionFp(ManuallyConfigureTheFormViewModel e)
        {
            e.SelectedCollectionFp();
        }

        internal static void InvokeMtsMethod(ManuallyConfigureTheFormViewModel e)
        {
            e.MTSMethod();
        }

        /// <summary>
        /// The ExportDetails getters below return single fields boxed as object;
        /// GetAssociationNumber reads the ldlp_no field.
        /// </summary>
        internal static object GetBgdNo(ExportDetails e)
        {
            return e.bgd_no;
        }

        internal static object GetInvNo(ExportDetails e)
        {
            return e.inv_no;
        }

        internal static object GetYwlx(ExportDetails e)
        {
            return e.ywlx;
        }

        internal static object GetYwlxCode(ExportDetails e)
        {
            return e.ywlxcode;
        }

        internal static object GetSbYm(ExportDetails e)
        {
            return e.sb_ym;
        }

        internal static object GetSbPc(ExportDetails e)
        {
            return e.sb_pc;
        }

        internal static object GetAssociationNumber(ExportDetails e)
        {
            return e.ldlp_no;
        }

        internal static object GetZyfpNo(ImportDetails e)
        {
            return e.zyfp_no;
        }

        /// <summary>
        /// Unlike GetZyfpNo, these ImportDetails getters accept object and cast it, so passing any
        /// other type throws InvalidCastException.
        /// </summary>
        internal static object GetImportBgdNo(object e)
        {
            return ((ImportDetails)e).bgd_no;
        }

        internal static object GetImportSjly(object e)
        {
            return ((ImportDetails)e).sjly;
        }

        internal static object GetImportZyfpNo(object e)
        {
            return ((ImportDetails)e).zyfp_no;
        }

        internal static void SetInvNo(object e, object o)
        {
            ((NewMatchingBgdModel)e).inv_no = (string)o;
        }

        internal static void SetBusinessType(object e, object o)
        {
            ((NewMatchingBgdModel)e).BusinessType = (string)o;
        }

        internal static void SetBusinessTypeName(object e, object o)
        {
            ((NewMatchingBgdModel)e).BusinessTypeName = (string)o;
        }

        /// <summary>
        /// Writes the same BusinessType property as SetBusinessType, and SetBgdBusinessTypeName
        /// below writes the same property as SetBusinessTypeName.
        /// </summary>
        internal static void SetBgdBusinessType(object e, object o)
        {
            ((NewMatchingBgdModel)e).BusinessType = (string)o;
        }

        internal static void SetBgdBusinessTypeName(object e, object o)
        {
            ((NewMatchingBgdModel)e).BusinessTypeName = (string)o;
        }

        internal static void SetBgdHwlx(object e, object o)
        {
            ((NewMatchingBgdModel)e).hwlx = (string)o;
        }

        internal static void SetBgdHwlxCode(object e, object o)
        {
            ((NewMatchingBgdModel)e).hwlxcode = (string)o;
        }

        /// <summary>
        /// The dbts_info getters below each return one field of the detail row, boxed as object.
        /// </summary>
        internal static object GetDetailAmount(dbts_info e)
        {
            return e.amt;
        }

        internal static object GetDetailSe(dbts_info e)
        {
            return e.se;
        }

        internal static object GetDetailQuantity(dbts_info e)
        {
            return e.qnt;
        }

        internal static object GetDetailSl(dbts_info e)
        {
            return e.sl;
        }

        internal static object GetDetailTsl(dbts_info e)
        {
            return e.tsl;
        }

        internal static object GetDetailTsAmount(dbts_info e)
        {
            return e.ts_amt;
        }

        internal static object GetDetailNote(dbts_info e)
        {
            return e.note;
        }

        internal static object GetDetailHwlx(dbts_info e)
        {
            return e.hwlx;
        }

        internal static object GetDetailHwlxCode(dbts_info e)
        {
            return e.hwlxcode;
        }

        internal static object GetDetailYwlx(dbts_info e)
        {
            return e.ywlx;
        }

        internal static object GetDetailYwlxCode(dbts_info e)
        {
            return e.ywlxcode;
        }

        internal static object GetInvoiceReadinDate(NewMatchingFpModel e)
        {
            return e.readin_da;
        }

        internal static object GetNewMatchingXxjc(NewMatchingFpModel e)
        {
            return e.Xxjc;
        }

        /// <summary>
        /// Unboxes straight to DateTime, so the value must be a boxed DateTime; null throws
        /// NullReferenceException and any other type throws InvalidCastException.
        /// </summary>
        internal static void SetInvoiceReadinDate(object e, object o)
        {
            ((NewMatchingFpModel)e).readin_da = (DateTime)o;
        }

        internal static void SetInvoiceNote(object e, object o)
        {
            ((NewMatchingFpModel)e).note = (string)o;
        }

        /// <summary>
        /// Takes the model strongly typed but casts the flag value, so only a string or null is
        /// accepted.
        /// </summary>
        internal static void SetInvoiceFlag(NewMatchingFpModel e, object o)
        {
            e.nx_flag = (string)o;
        }

        internal static void SetNewMatchingXxjc(object e, object o)
        {
            ((NewMatchingFpModel)e).Xxjc = (string)o;
        }

        /// <summary>
        /// Convert.ToDecimal turns null into 0, parses strings using the current culture and
        /// converts other numeric types; text that cannot be parsed throws FormatException.
        /// SetNewMatchingSeUse through SetNewMatchingTsAmount below follow the same rule.
        /// </summary>
        internal static void SetNewMatchingJeUse(object e, object o)
        {
            ((NewMatchingFpModel)e).JeUse = Convert.ToDecimal(o);
        }

        internal static void SetNewMatchingSeUse(object e, object o)
        {
            ((NewMatchingFpModel)e).SeUse = Convert.ToDecimal(o);
        }

        internal static void SetNewMatchingQntUse(object e, object o)
        {
            ((NewMatchingFpModel)e).QntUse = Convert.ToDecimal(o);
        }

        internal static void SetNewMatchingTsjhSl(object e, object o)
        {
            ((NewMatchingFpModel)e).TsjhSl = Convert.ToDecimal(o);
        }

        internal static void SetNewMatchingTsjhTsl(object e, object o)
        {
            ((NewMatchingFpModel)e).TsjhTsl = Convert.ToDecimal(o);
        }

        internal static void SetNewMatchingTsAmount(object e, object o)
        {
            ((NewMatchingFpModel)e).TsAmt = Convert.ToDecimal(o);
        }

        private sealed partial class RevocationWorkflow
        {
            /// <summary>
            /// The export row being withdrawn and the declarations it matches (set in .RevocationReport, read in .InvoiceLineBuilding).
            /// </summary>
            private sealed partial class BgdMatchContext
            {
                /// <summary>
                /// Typed as the enclosing RevocationWorkflow, which gives the context a way to
                /// reach that workflow object.
                /// </summary>
                public RevocationWorkflow ResultValue;
                public ExportDetails ExportDetail;
                /// <summary>
                /// Declared as IEnumerable, so every enumeration re-runs whatever deferred query
                /// may lie behind it.
                /// </summary>
                public System.Collections.Generic.IEnumerable<NewMatchingBgdModel> MatchingBgds;
            }
        }
    }
}
