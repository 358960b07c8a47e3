// The start of the quick (summary) declaration, which no built piece holds: the main view model's
// QuickDeclarationCommand hands this page the period, batch and button text, then starts it here.
// Written from the declaration task's own steps (DeclareTaskState: LoadDeclarationData ->
// GenerateXmlData -> ShowXmlResult, each a continuation of the one before, as the WMS piece chains
// its steps) and their helper GetSummaryList (the summary list with the CA password). The CA password
// check stays in force: a failed check stops the declaration with its message.
using System.Threading.Tasks;
using System.Windows;
using ETRIMP_BusinessLogic;

namespace RDHmbVH6IIATiMqtSS
{
    internal partial class IntelligentReportDeclareViewModel
    {
        /// <summary>申报: checks the CA password, then builds the period's declaration off the UI thread.</summary>
        public void DeclareSummary()
        {
            string caMessage = string.Empty;
            if (!new PlatformProcessing().BizCheckCaPwd(false, ref caMessage))
            {
                OnDeclareStepFailed(caMessage);
                return;
            }
            string caPassword = new CryptFileAndEncodeSbFile().BizCheckCaPwd();

            ClearDeclarationResult();
            DelareVisibility = Visibility.Visible;
            DeclareTaskState state = new DeclareTaskState();
            state.Owner = this;
            Task.Factory.StartNew(() =>
            {
                state.Parameters = (object[])DeclareTaskState.GetSummaryList(xpZermitWQ, !string.IsNullOrEmpty(caPassword), caPassword, false, string.Empty);
            })
            .ContinueWith(state.LoadDeclarationData)
            .ContinueWith(state.GenerateXmlData)
            .ContinueWith(state.ShowXmlResult);
        }

        /// <summary>
        /// The declaration page's run (DeclareViewModel, after its own CA check): the same task steps on the page's
        /// period, batch and declaration folder, up to the built XML; the page shows the result itself. A step that
        /// finds nothing is reported through OnDeclareStepFailed, as in the quick declaration, and the answer is null.
        /// </summary>
        internal object[] DeclareForPage(string period, string batch, string declarePath, string caPassword)
        {
            cp0ejRGr3H = period;
            KoJeymAq8o = batch;
            JuBeWq75A9 = declarePath;
            DeclareTaskState state = new DeclareTaskState();
            state.Owner = this;
            state.Parameters = (object[])DeclareTaskState.GetSummaryList(xpZermitWQ, !string.IsNullOrEmpty(caPassword), caPassword, false, string.Empty);
            state.LoadDeclarationData(null);
            if (state.DeclarationData == null || state.DeclarationData.Length < 4)
            {
                return null;
            }
            state.GenerateXmlData(null);
            return state.XmlResult;
        }
    }
}
