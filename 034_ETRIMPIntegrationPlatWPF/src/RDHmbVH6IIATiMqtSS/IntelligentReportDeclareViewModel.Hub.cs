namespace RDHmbVH6IIATiMqtSS
{
    /// <summary>
    /// The quick-declaration page object the main view model hands its settings to
    /// (IntegrationPlatViewModel QuickDeclarationCommand, which then starts DeclareSummary): the shared
    /// instance and the four settings (the built pieces .ResultFormAndPrint/.CallProxies/IntelligentReportDeclareViewModel read them as strings).
    /// </summary>
    internal partial class IntelligentReportDeclareViewModel : ElraDor.Helper.ObservableObject
    {
        public static IntelligentReportDeclareViewModel instance = new IntelligentReportDeclareViewModel();

        /// <summary>the loading object of the declaration (the main view model's lUM6LmeHV1Q)</summary>
        public string cp0ejRGr3H;
        /// <summary>the main view model's CancelOrDeclare text</summary>
        public string Vsp3iwxRDK;
        /// <summary>the calling page ("QuickDeclaration")</summary>
        public string JuBeWq75A9;
        /// <summary>the main view model's UMO6L7JRUGJ</summary>
        public string KoJeymAq8o;
    }
}
