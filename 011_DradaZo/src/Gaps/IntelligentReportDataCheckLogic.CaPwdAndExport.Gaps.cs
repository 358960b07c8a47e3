// Constants and the text helper IntelligentReportDataCheckLogic.CaPwdAndExport reads; the classes stand nowhere in the repository.
// The CA password statement updates the table IntelligentReportDataCheckLogic.SbsjAndSysInfo reads the password from; the caller
// appends the quoted password.
namespace DradaZo
{
    public static class TextUtility
    {
        /// <summary>The text padded on the left with <paramref name="fill"/> to <paramref name="length"/> characters.</summary>
        public static string CompleteStringLeft(string text, int length, char fill)
        {
            return (text ?? string.Empty).PadLeft(length, fill);
        }
    }

    public static class SbbCodeConstant
    {
        /// <summary>sb_dm of the main return form in SB_SBB.</summary>
        public const int int_sbb = 1;
    }

    public static class XmlNodeUtility
    {
        /// <summary>Key of the column length in an entity's column attributes.</summary>
        public const string Length = "Length";
    }

    public static class BasicTypeConstant
    {
        public const string string_minus_one = "-1";
    }

    public static class PubSqlConstant
    {
        public const string update_ca_pwd_value = "update BusinessApp_CaServerCrypt set crypt_ca_pwd = ";
    }
}
