// Written for the build: the program's string resources (Properties/Resources.resx is not in the
// repository). It holds no texts: every string is string.Empty.
namespace LannoRel.Properties
{
    /// <summary>
    /// Every member is a get-only static property with no backing field and no initialisation, so
    /// each read returns the same value and nothing here depends on call order or on the calling
    /// thread.
    /// </summary>
    internal static class Resources
    {
        internal static string InvoiceQueryViewModel_InvoiceQueryViewModel_List { get { return string.Empty; } }

        internal static string Column1 { get { return string.Empty; } }

        internal static string Column2 { get { return string.Empty; } }

        internal static string CqaTg { get { return string.Empty; } }

        internal static string Cqaa { get { return string.Empty; } }

        internal static string Cqac { get { return string.Empty; } }

        internal static string Cqactax { get { return string.Empty; } }

        internal static string Cqah { get { return string.Empty; } }

        internal static string Cqai { get { return string.Empty; } }

        internal static string Cqain { get { return string.Empty; } }

        internal static string Cqaj { get { return string.Empty; } }

        internal static string Cqak { get { return string.Empty; } }

        internal static string Cqam { get { return string.Empty; } }

        internal static string Cqan { get { return string.Empty; } }

        internal static string Cqao { get { return string.Empty; } }

        internal static string Cqap { get { return string.Empty; } }

        internal static string Cqaq { get { return string.Empty; } }

        internal static string Cqar { get { return string.Empty; } }

        internal static string Cqas { get { return string.Empty; } }

        internal static string Cqat { get { return string.Empty; } }

        internal static string Cqav { get { return string.Empty; } }

        internal static string Cqaw { get { return string.Empty; } }

        internal static string EmptyDrrow { get { return string.Empty; } }

        internal static string EmptyXml { get { return string.Empty; } }

        internal static string ErrowXml { get { return string.Empty; } }

        internal static string ErrowXmlFormat { get { return string.Empty; } }

        internal static string ExtensionSeparator { get { return string.Empty; } }

        internal static string GfmcNameSpace { get { return string.Empty; } }

        internal static string GreenTaxRate { get { return string.Empty; } }

        internal static string GreenTaxRateEnd { get { return string.Empty; } }

        internal static string IdNameSpace { get { return string.Empty; } }

        internal static string ImportDataMessage { get { return string.Empty; } }

        internal static string IntoDataFormat { get { return string.Empty; } }

        internal static string InvoiceCaption_1 { get { return string.Empty; } }

        internal static string InvoiceChaxun { get { return string.Empty; } }

        internal static string InvoiceErrow { get { return string.Empty; } }

        internal static string ModifyInspectionCaption { get { return string.Empty; } }

        internal static string NotifaRowsNumber { get { return string.Empty; } }

        internal static string OnlySelectOneLine { get { return string.Empty; } }

        internal static string PlatesNoMatch { get { return string.Empty; } }

        internal static string RaiExportFile { get { return string.Empty; } }

        internal static string RaiUncompressed { get { return string.Empty; } }

        internal static string SelectControl { get { return string.Empty; } }

        internal static string Separator { get { return string.Empty; } }

        internal static string SjlyflgNameSpace { get { return string.Empty; } }

        internal static string SsdsfshNameSpace { get { return string.Empty; } }

        internal static string SystemPassword { get { return string.Empty; } }

        internal static string TheInvoiceDetailsMissing { get { return string.Empty; } }

        internal static string TheUploadBasicInformationIsInconsistentWithTheBasicInformationOfTheCurrentInvoice { get { return string.Empty; } }

        internal static string UploadInvoiceDisplayFailed { get { return string.Empty; } }

        internal static string XfdzdhNameSpace { get { return string.Empty; } }

        internal static string XfswsbhNameSpace { get { return string.Empty; } }

        internal static string XfyhzhNameSpace { get { return string.Empty; } }

        internal static string XmlOpenFileFilter { get { return string.Empty; } }

        internal static string XmlUncompressed { get { return string.Empty; } }
    }
}
