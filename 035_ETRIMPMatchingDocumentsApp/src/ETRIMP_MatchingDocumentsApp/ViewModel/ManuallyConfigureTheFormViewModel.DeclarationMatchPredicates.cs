/*
 * These nested classes capture a declaration model, a modify record, an invoice list or the owning
 * view model in fields, and expose predicate methods that compare records by concatenated string
 * keys. Declarations are compared by declaration number plus item sequence, and invoices by code
 * plus number. InvoiceSource reads the declaration and view model through its DeclarationScope,
 * and ApplyUpdates changes that view model's collection and counters. Every field a method reads
 * must be assigned before that method runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Entities;
using Entities.CustomsDeclaration;
using Entities.InvoiceEntities;
using Entities.MatchingDocuments;
using ElraDor.Helper;
using GalviLor;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_MatchingDocumentsApp.Model;
using Microsoft.Win32;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        private sealed partial class FpNoteFilter
        {
            private static string BuildFpKey(NewMatchingFpModel e)
            {
                // The key joins code and number with no separator, so "12" + "345" and "123" +
                // "45" give the same key "12345".
                return e.fp_dm + e.fp_no;
            }
        }

        private sealed class GroupMatchState
        {
            public BgdImportState ScopeContext;
            public NewMatchingBgdModel NewBgd;

            public bool MatchesBgdAndSpxh(MatchingModifyNewModel e)
            {
                // Both sides join bgd_no and spxh, so bgd_no "A1" with spxh "2" is compared as
                // "A12".
                return e.Bgd.bgd_no + e.Bgd.spxh == NewBgd.bgd_no + NewBgd.spxh;
            }

            public bool MatchesBgd(MatchingModifyNewModel e)
            {
                // Compares the declaration number alone, so every item of the same declaration
                // matches, whatever its spxh.
                return e.Bgd.bgd_no == NewBgd.bgd_no;
            }
        }

        private sealed class BgdMatchPredicate
        {
            public BgdImportState OwnerScope;
            public NewMatchingBgdModel NewBgdModel;

            public bool MatchesModifiedBgd(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == NewBgdModel.bgd_no + NewBgdModel.spxh;
            }

            public bool MatchesBgdSpxhPair(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == NewBgdModel.bgd_no + NewBgdModel.spxh;
            }
        }

        private sealed class BgdMatchCondition
        {
            public BgdImportState Scope;
            public NewMatchingBgdModel NewBgdSource;

            public bool MatchesBgd(MatchingModifyNewModel e)
            {
                return e.Bgd.bgd_no + e.Bgd.spxh == NewBgdSource.bgd_no + NewBgdSource.spxh;
            }
        }

        private sealed class DeclarationScope
        {
            public ManuallyConfigureTheFormViewModel ViewModel;
            public NewMatchingBgdModel NewBgd;
            public IEnumerable<InvoiceItem> InvoicesList;

            public bool MatchesCmcode(JbsCmcode e)
            {
                // Picks the code record whose cmcode equals the declaration's TzCmcode.
                return e.cmcode == NewBgd.TzCmcode;
            }

            public bool ContainsInvoiceNo(NewMatchingFpModel e)
            {
                // The inv_no projection is rebuilt on every call, and InvoicesList must be
                // assigned first.
                return InvoicesList.Select(x => x.inv_no).Contains(e.fp_dm + e.fp_no);
            }
        }

        private sealed class InvoiceSource
        {
            public DeclarationScope Context;
            public MatchingModifyNewModel ModifyModel;

            public bool MatchesFp(NewMatchingFpModel e)
            {
                // Matches any invoice whose ZyspNo equals that of the modify record's FpZdpd.
                return e.ZyspNo == ModifyModel.FpZdpd.ZyspNo;
            }

            public bool MatchesFpCurrent(NewMatchingFpModel e)
            {
                return e.ZyspNo == ModifyModel.FpZdpd.ZyspNo;
            }

            public bool MatchesFpAlt(NewMatchingFpModel e)
            {
                return e.ZyspNo == ModifyModel.FpZdpd.ZyspNo;
            }

            public bool IsPendingInvoice(InvoiceItem e)
            {
                // An invoice qualifies only when iszdpp is false, its quantity equals the
                // declaration's cj_qnt exactly, and its inv_no equals the FpZdpd code plus number.
                return !e.iszdpp
                    && e.qnt == Context.NewBgd.cj_qnt
                    && e.inv_no == ModifyModel.FpZdpd.fp_dm + ModifyModel.FpZdpd.fp_no;
            }

            public void ApplyUpdates()
            {
                // Moves one record from pending to matched, so 3 matched and 5 pending become 4
                // and 4, and LoadText is rebuilt with ypdCount first and ddpdCount second.
                Context.ViewModel.CollectionNew.Add(ModifyModel);
                Context.ViewModel.ddpdCount--;
                Context.ViewModel.ypdCount++;
                Context.ViewModel.LoadText = string.Format(Formatting.CryptoHelper.DecryptResourceString(16362), Context.ViewModel.ypdCount, Context.ViewModel.ddpdCount);
            }
        }

        private sealed partial class InvoiceMatchScope
        {
            public InvoiceSource Source;
            public DeclarationScope Context;
            public NewMatchingFpModel FpModel;
        }
    }
}
