// Report table names PrintReportList switches on; the class stands nowhere in the repository. The basic tables carry
// the file's own spelling of basic table 6 ("Base_Tab6"); the lists are empty (no table
// is named for them anywhere).
namespace DradaZo
{
    public static class PageUrlPath
    {
        public const string BasicTable1 = "Base_Tab1";
        public const string BasicTable2 = "Base_Tab2";
        public const string BasicTable5 = "Base_Tab5";
        public const string BasicTable5new = "Base_Tab5new";
        /// <summary>PageQuery data set of the plan table merged into basic table 2.</summary>
        public const string Plan = "Plan";
        /// <summary>Tables printed without the QR code parameter, each enclosed in "&lt;Sep&gt;".</summary>
        public const string ZSSBDYBQ = "<Sep>";
        /// <summary>Tables that may be printed only when they hold rows.</summary>
        public static readonly string[] CheckPrintTables = new string[0];
    }
}
