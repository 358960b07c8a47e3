using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using TelriRix.Model;
using System.Windows;
using ElraDor.Model;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM
    {
        /// <summary>shows the waiting ring while the worker runs (ProRingControlVisibility)</summary>
        private void ShowProgressRing()
        {
            ProRingControlVisibility = Visibility.Visible;
        }

        /// <summary>
        /// the effective code picked in the combo box (an entry of cmcode_Effective: code -> {name, rate, tag})
        /// becomes the entry's selected code, name and rate
        /// </summary>
        private static void ApplyCmcodeSelection(CustomsDeclarationForCheckCmcode entry, object selected)
        {
            KeyValuePair<string, string[]> pair = (KeyValuePair<string, string[]>)selected;
            SetCmcodeEffective(entry, pair.Key);
            SetCmnameEffective(entry, pair.Value[0]);
            SetTslEffective(entry, decimal.Parse(pair.Value[1], CultureInfo.InvariantCulture));
        }

        /// <summary>the trade-mode list starts empty for each tax-rebate check, which fills it again</summary>
        private static void UpdateListTdcodes(ObservableCollection<DataCheckTdcodeModel> tdcodes)
        {
            tdcodes.Clear();
        }
    }
}
