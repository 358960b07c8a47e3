using System.Collections.Generic;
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
        // Backing field of ComboBoxCollections_HL (.2); the constructor (.8) fills it under the name hlModelItems.
        private ObservableCollection<HLModelEntity> pysBI1IBOL;
        private ObservableCollection<HLModelEntity> hlModelItems
        {
            get { return pysBI1IBOL; }
            set { pysBI1IBOL = value; }
        }

        // Backing field of IsOpen_FlyTaxRebate (.2).
        private bool SURBYR8aXU;

        // Currency table the rate check (.3) loads and the rate rows (.13) read; the same list as _CurrencyType (.cs).
        private IList<CurrencyType> currencyTypes
        {
            get { return _CurrencyType; }
            set { _CurrencyType = value; }
        }

        private CommonXmlManager xmlManager;
        private Dictionary<string, string> codeLookup;

        // IsInternetConnected (.4): wininet's connection state, as MainWindow.xaml.cs declares it.
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool fTIJA8hZYN(int flag, int mustBeZero);
    }
}
