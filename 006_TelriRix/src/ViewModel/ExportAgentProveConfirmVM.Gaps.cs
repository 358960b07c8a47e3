using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Entities;
using ETRIMP_Common;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    // Members of the agent-proof confirmation view model that its pieces use and that stand nowhere.
    public partial class ExportAgentProveConfirmVM
    {
        // Backing field of ComboBoxCollections_HL (.BoundPropertiesAndWorker); the constructor (.ConstructorAndCommands) fills it under the name hlModelItems.
        private ObservableCollection<HLModelEntity> hlComboBoxItems;
        private ObservableCollection<HLModelEntity> hlModelItems
        {
            get { return hlComboBoxItems; }
            set { hlComboBoxItems = value; }
        }

        // Backing field of IsOpen_FlyTaxRebate (.BoundPropertiesAndWorker).
        private bool isOpenFlyTaxRebate;

        // Currency table the rate check (.MissingRateSearch) loads and the rate rows (.CurrencyBinding) read; the same list as _CurrencyType (.cs).
        private IList<CurrencyType> currencyTypes
        {
            get { return _CurrencyType; }
            set { _CurrencyType = value; }
        }

        private CommonXmlManager xmlManager;

        // The processing-trade findings of the type check (.WPF), listed with its other findings.
        private Dictionary<string, string> parameterLookup = new Dictionary<string, string>();

        /// <summary>The type check's (.WPF) split-currency findings: (kjdl_ID, text, ycj_no, cmcode).</summary>
        private sealed class CmcodeCheckState
        {
            public List<CodeEntries.CodeEntry<string, string, string, string>> Records;
        }

        /// <summary>
        /// The type check's (.WPF) tax-rebate trade-code options and the codes of its findings, as the
        /// data check's TdcodeCheckContext (DataCheckVM.TdcodeAndBatchClosures) handles them: a code not yet set is listed
        /// for the user (checkItems, with the findings' ids), a set one lands among the findings.
        /// </summary>
        private sealed class CodeSelectionContext
        {
            public CmcodeCheckState RecordsHolder;
            public ExportAgentProveConfirmVM Owner;
            public List<ElraDor.Model.DataCheckTdcodeModel> TdcodeModels;

            public void ParseLine(string line)
            {
                string[] o = line.Trim().Split(',');
                if (o.Length > 3)
                {
                    TdcodeModels.Add(new ElraDor.Model.DataCheckTdcodeModel { tdcode = o[0], tdname = o[1], isSetting = o[2].ToUpper() == "Y", IsTaxRebate = o[3].ToUpper() == "Y" });
                }
            }

            public void ProcessCodeSelection(string code)
            {
                ElraDor.Model.DataCheckTdcodeModel selected = TdcodeModels.FirstOrDefault(m => m.tdcode == code);
                if (selected == null)
                {
                    return;
                }
                List<CodeEntries.CodeEntry<string, string, string, string>> records = RecordsHolder.Records.Where(r => r.GetFourth() == code).ToList();
                if (!selected.isSetting)
                {
                    ElraDor.Model.DataCheckTdcodeModel model = new ElraDor.Model.DataCheckTdcodeModel { tdcode = selected.tdcode, tdname = selected.tdname, isSetting = true, IsTaxRebate = true };
                    model.ckbgdIdList = records.Select(r => r.GetFirst()).ToList();
                    Owner.newDispatcher.Invoke(new System.Action(() => Owner.checkItems.Add(model)));
                    return;
                }
                Dictionary<string, string> target = selected.IsTaxRebate ? Owner.valueLookup : Owner.nameLookup;
                foreach (CodeEntries.CodeEntry<string, string, string, string> r in records)
                {
                    if (!target.ContainsKey(r.GetFirst()))
                    {
                        target.Add(r.GetFirst(), r.GetThird());
                    }
                }
            }
        }
        private Dictionary<string, string> codeLookup;
    }
}

namespace TelriRix.ViewModel
{
    // The language-resource lookup the agent-proof type check (ExportAgentProveConfirmVM.WPF.cs) names:
    // texts and statements looked up by key in the user's language file, which the repository lacks.
    // Like the part's other hidden-string providers it holds no text and returns string.Empty.
    internal static class ReadXmlResource
    {
        internal static string LoadLanResource(string key, string languageClassName)
        {
            return string.Empty;
        }
    }

    internal sealed class UserTemplate
    {
        internal string LanguageClassName { get { return string.Empty; } }

        internal static UserTemplate GetUserTemplate()
        {
            return new UserTemplate();
        }
    }
}
