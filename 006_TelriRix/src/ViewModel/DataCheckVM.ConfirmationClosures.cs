/*
 * Small state-holding classes whose methods act as per-item predicates and callbacks for
 * DataCheckVM. The matchers test a declaration row against a record by number and a two-character
 * code. The collector appends one update statement per id to a shared list. The check context
 * loads exchange rates for one code and stores the result on the owning view model.
 */
using MiroMex;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using TelriRix.Model;
using Resources2;
using System.Collections.Generic;
using System.Data;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 數據檢查VM
    /// </summary>
    public partial class DataCheckVM : ObservableObject
    {
        private sealed partial class ConfirmationLoopContext
        {
            /// <summary>
            /// Dbfcode is compared after left-padding the record code with '0' to width two, so "5"
            /// matches "05"; codes of two or more characters compare unchanged.
            /// </summary>
            public bool MatchesRecord(CustomsDeclarationForInsertDbfTable e)
            {
                return e.Bgd_no == Record.bgd && e.Dbfcode == Record.dbfcode.PadLeft(2, '0');
            }

            public bool MatchesRecordAgain(CustomsDeclarationForInsertDbfTable e)
            {
                return e.Bgd_no == Record.bgd && e.Dbfcode == Record.dbfcode.PadLeft(2, '0');
            }
        }

        private sealed class ConfirmedDeclarationMatcher
        {
            public BgdCountUpdater CountUpdater;
            public CustomsDeclarationForExportDataConfirm Confirm;

            /// <summary>
            /// Same padded comparison as MatchesRecord, but against Confirm, which must be assigned
            /// before this is called.
            /// </summary>
            public bool MatchesConfirm(CustomsDeclarationForInsertDbfTable e)
            {
                return e.Bgd_no == Confirm.bgd && e.Dbfcode == Confirm.dbfcode.PadLeft(2, '0');
            }

            public bool MatchesConfirmAgain(CustomsDeclarationForInsertDbfTable e)
            {
                return e.Bgd_no == Confirm.bgd && e.Dbfcode == Confirm.dbfcode.PadLeft(2, '0');
            }
        }

        private sealed class BgdIdCollector
        {
            public List<string> Statements;
            public DataCheckVM Owner;

            /// <summary>
            /// Each call appends one built statement to Statements, which must already exist,
            /// passing the string e as the last argument.
            /// </summary>
            public void AddUpdate(string e)
            {
                Statements.Add(Owner.declarationQuery.GetUpdateCol(CryptoHelper.DecryptPayloadText(16238), CryptoHelper.DecryptPayloadText(16232), CryptoHelper.DecryptPayloadText(18924), e).ToString());
            }

            public void AddClearUpdate(string e)
            {
                // Builds the same statement shape as AddUpdate, but with an empty string in place
                // of the second value.
                Statements.Add(Owner.declarationQuery.GetUpdateCol(CryptoHelper.DecryptPayloadText(16238), "", CryptoHelper.DecryptPayloadText(18924), e).ToString());
            }
        }

        private sealed class BicodeScope
        {
            public string Bicode;
        }

        private sealed class CheckContext
        {
            public BicodeScope Scope;
            public ExchangeRateHelperLogic RateLogic;
            public DataTable Table;
            public DataCheckVM Owner;

            public void LoadRates()
            {
                // Bicode is passed for both parameters here and in TransDT. TransDT must run
                // afterwards, since it reads the Table filled by this call and its result replaces
                // Owner.rateTable.
                RateLogic.Serial_SelectAllBicodes(Scope.Bicode, Scope.Bicode, out Table);
                Owner.rateTable = RateLogic.TransDT(Table, Scope.Bicode, Scope.Bicode);
            }
        }
    }
}
