/*
 * Menu page view models of the main window. An abstract base holds four notifying strings handed
 * over by the menu and a virtual ProgramName. LoadData asks IntegrationPlatViewModel.instance to
 * open that program only when ProgramName is set, and does nothing for pages run inside this
 * program. Every subclass exposes one instance created when its type is initialized. The two
 * static classes at the end look up a user's name by login and open the configured bulk-trade web
 * address with that name attached.
 */
using ElraDor.Helper;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// A module page of the main window's menu (IntegrationPlatViewModel sets one as
    /// QuickDeclarationChild): the declaration month, batch, state and entrance the menu hands it,
    /// written from the menu commands, which is all they use. A page whose module is another program
    /// of the suite starts that program when it loads its data.
    /// </summary>
    public abstract class ModulePageViewModel : ObservableObject
    {
        /// <summary>
        /// Each backing field is raised under its property's own name, so those name strings must
        /// stay equal to the property names for bindings to update.
        /// </summary>
        private string _sbym;
        private string _cancelOrDeclare;
        private string _entrance;
        private string _sbpc;

        /// <summary>Declaration month (申报年月).</summary>
        public string cp0ejRGr3H
        {
            get { return _sbym; }
            // No equality check is made, so writing the same value still raises PropertyChanged.
            set { _sbym = value; RaisePropertyChanged("cp0ejRGr3H"); }
        }

        /// <summary>Cancel or declare state of the main window.</summary>
        public string Vsp3iwxRDK
        {
            get { return _cancelOrDeclare; }
            set { _cancelOrDeclare = value; RaisePropertyChanged("Vsp3iwxRDK"); }
        }

        /// <summary>Entrance the page was opened from.</summary>
        public string JuBeWq75A9
        {
            get { return _entrance; }
            set { _entrance = value; RaisePropertyChanged("JuBeWq75A9"); }
        }

        /// <summary>Declaration batch (申报批次).</summary>
        public string KoJeymAq8o
        {
            get { return _sbpc; }
            set { _sbpc = value; RaisePropertyChanged("KoJeymAq8o"); }
        }

        /// <summary>
        /// The program of the suite that holds this module (null: a page of this program).
        /// </summary>
        protected virtual string ProgramName
        {
            // A null value makes LoadData do nothing; an override that returns an executable name
            // turns the page into a launcher for that program.
            get { return null; }
        }

        /// <summary>
        /// Nothing here records that the program was started, so every call passes the name to
        /// OpenApplication again.
        /// </summary>
        public void LoadData()
        {
            if (!string.IsNullOrEmpty(ProgramName))
            {
                // through the hub's opener: a program that cannot be started is logged and reported, not thrown
                IntegrationPlatViewModel.instance.OpenApplication(ProgramName, null);
            }
        }
    }

    /// <summary>报关 (customs declaration: 006 TelriRix)</summary>
    public class CustomsViewModel : ModulePageViewModel
    {
        /// <summary>
        /// The instance is typed ObservableObject, so a caller needs a cast to reach LoadData or
        /// the menu properties.
        /// </summary>
        public static readonly ObservableObject instance = new CustomsViewModel();
        protected override string ProgramName { get { return "TelriRix.exe"; } }
    }

    /// <summary>发票 (invoices: 012 LannoRel)</summary>
    public class InvoiceViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new InvoiceViewModel();
        protected override string ProgramName { get { return "LannoRel.exe"; } }
    }

    /// <summary>勾稽单证 (matching documents: 035)</summary>
    public class MatchingViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new MatchingViewModel();
        protected override string ProgramName { get { return "ETRIMP_MatchingDocumentsApp.exe"; } }
    }

    /// <summary>明细采集 (detail collecting: 010)</summary>
    public class DetailCollectingViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new DetailCollectingViewModel();
        protected override string ProgramName { get { return "ETRIMP_DetailCollectingApp.exe"; } }
    }

    /// <summary>证明单证 (certificates: 029 SyneTia)</summary>
    public class ProveViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new ProveViewModel();
        protected override string ProgramName { get { return "SyneTia.exe"; } }
    }

    /// <summary>汇率 (exchange rates: 032 LorleRix)</summary>
    public class RateViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new RateViewModel();
        protected override string ProgramName { get { return "LorleRix.exe"; } }
    }

    /// <summary>退税率 (tax refund rates: 039 JalraVel)</summary>
    public class TaxRateViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new TaxRateViewModel();
        protected override string ProgramName { get { return "JalraVel.exe"; } }
    }

    /// <summary>退税申报 (online refund declaration: 014 ZaltaVik)</summary>
    public class RefundViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new RefundViewModel();
        protected override string ProgramName { get { return "ZaltaVik.exe"; } }
    }

    /// <summary>进料加工 (processing-trade materials: 016 DalraRex)</summary>
    public class TransferProcessingImportedMaterialsViewModel : ModulePageViewModel
    {
        /// <summary>
        /// TransferProcessingImportedMaterialsViewModel, TMSImportedMaterialViewModel and
        /// DBTSImportedMaterialViewModel all name DalraRex.exe, so opening any one of the three
        /// starts the same program.
        /// </summary>
        public static readonly ObservableObject instance = new TransferProcessingImportedMaterialsViewModel();
        protected override string ProgramName { get { return "DalraRex.exe"; } }
    }

    public class TMSImportedMaterialViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new TMSImportedMaterialViewModel();
        protected override string ProgramName { get { return "DalraRex.exe"; } }
    }

    public class DBTSImportedMaterialViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new DBTSImportedMaterialViewModel();
        protected override string ProgramName { get { return "DalraRex.exe"; } }
    }

    /// <summary>数据字典 (data dictionary: 009 NorsaRen)</summary>
    public class InformationViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new InformationViewModel();
        protected override string ProgramName { get { return "NorsaRen.exe"; } }
    }

    /// <summary>
    /// Pages from here down keep the base ProgramName of null, so their LoadData makes no call.
    /// </summary>
    public class TMSSelfRunTransitViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new TMSSelfRunTransitViewModel();
    }

    public class DBTSSelfRunTransitViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new DBTSSelfRunTransitViewModel();
    }

    public class DetailedViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new DetailedViewModel();
    }

    public class ADOneViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new ADOneViewModel();
    }

    public class ADTwoViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new ADTwoViewModel();
    }

    public class TaxViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new TaxViewModel();
    }

    public class YCSBViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new YCSBViewModel();
    }

    public class DeclarationSystemViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new DeclarationSystemViewModel();
    }

    public class OnlineCustomerViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new OnlineCustomerViewModel();
    }

    public class BillingViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new BillingViewModel();
    }

    public class FuncLeftViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new FuncLeftViewModel();
    }

    public class FuncRightViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new FuncRightViewModel();
    }

    public class ImageLeftViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new ImageLeftViewModel();
    }

    public class ImageRightViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new ImageRightViewModel();
    }

    public class RiskViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new RiskViewModel();
    }

    public class ForeignServiceViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new ForeignServiceViewModel();
    }

    public class StartOrPauseViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new StartOrPauseViewModel();
    }

    public class VersionDescriptionViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new VersionDescriptionViewModel();
    }

    public class SystemConfigurationViewModel : ModulePageViewModel
    {
        public static readonly ObservableObject instance = new SystemConfigurationViewModel();
    }

    public partial class ContactUsViewModel
    {
        /// <summary>
        /// Like the pages above, this instance is exposed as ObservableObject, so a cast is needed
        /// to reach members of the class.
        /// </summary>
        public static readonly ObservableObject instance = new ContactUsViewModel();
    }

    public partial class AboutUsViewModel
    {
        public static readonly ObservableObject instance = new AboutUsViewModel();
    }

    public partial class OnlineServiceViewModel
    {
        public static readonly ObservableObject instance = new OnlineServiceViewModel();
    }

    public partial class EvenMoreViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Unlike the others, this instance is typed as its own class, so callers need no cast.
        /// </summary>
        public static readonly EvenMoreViewModel instance = new EvenMoreViewModel();
    }
}

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// User name of a login name (user_info.User_Name of User_LogName), for the bulk-trade web link.
    /// </summary>
    public static class Repost
    {
        public static string GetUserNameByLoginName(string loginName)
        {
            // A single equality condition on User_LogName is used, with loginName passed as the
            // value.
            System.Data.DataSet ds = new EvmeBex.DataOperate().Query("user_info", new[] { System.Tuple.Create("User_LogName", EvmeBex.QueryCondition.等于, (object)loginName) });
            // A null result, a result with no tables, or no matching row all return an empty
            // string; the caller gets no exception in these cases.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return string.Empty;
            }
            // When several rows match, the first row's User_Name is used; Convert.ToString returns
            // an empty string for a null cell.
            return System.Convert.ToString(ds.Tables[0].Rows[0]["User_Name"]);
        }
    }

    /// <summary>
    /// The bulk-trade enterprise web (大宗购销企业网) for a user: its address is the option MxzkUrl;
    /// the user name is handed as the query parameter userName.
    /// </summary>
    public static class MxzkHyperlink
    {
        public static void GetData(string userName)
        {
            // The address comes from the option MxzkUrl each time, so a changed option takes
            // effect on the next call.
            string url = new EvmeBex.OptionXMLManager().GetValue("MxzkUrl");
            if (string.IsNullOrEmpty(url))
            {
                // A missing or empty option opens nothing and reports nothing.
                return;
            }
            // The separator is & when the address already has a query and ? otherwise. A null
            // userName is sent as an empty value, and EscapeDataString percent-encodes the name,
            // so a b becomes a%20b.
            System.Diagnostics.Process.Start(url + (url.Contains("?") ? "&" : "?") + "userName=" + System.Uri.EscapeDataString(userName ?? string.Empty));
        }
    }
}
