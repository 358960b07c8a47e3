// Hidden-string lookup providers that the code calls and the repository lacks. Each holds no
// strings and no decoder: every lookup returns string.Empty. Members are the called ones only.

namespace StringResources
{
    /// <summary>
    /// String table looked up by number (PlatformProcessing.ObfuscatorResidue, BatchModifying). Returns string.Empty.
    /// </summary>
    internal static class HiddenStrings
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}

namespace Utility
{
    /// <summary>
    /// String table looked up by number (PlatformProcessing.SchemaUpgrades). Returns string.Empty.
    /// </summary>
    internal static class PlatformService
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }
    }
}

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Numbered string constants DeclarationDataQuery reads as ETRIMP_BusinessLogic.msgNNNN. Each
    /// returns string.Empty.
    /// </summary>
    internal static class ETRIMP_BusinessLogic
    {
        internal static string msg428 { get { return string.Empty; } }
        internal static string msg648 { get { return string.Empty; } }
        internal static string msg714 { get { return string.Empty; } }
        internal static string msg1122 { get { return string.Empty; } }
        internal static string msg1128 { get { return string.Empty; } }
        internal static string msg12526 { get { return string.Empty; } }
        internal static string msg15570 { get { return string.Empty; } }
        internal static string msg16272 { get { return string.Empty; } }
        internal static string msg16290 { get { return string.Empty; } }
        internal static string msg16296 { get { return string.Empty; } }
        internal static string msg16306 { get { return string.Empty; } }
        internal static string msg16316 { get { return string.Empty; } }
        internal static string msg16342 { get { return string.Empty; } }
        internal static string msg16354 { get { return string.Empty; } }
        internal static string msg16360 { get { return string.Empty; } }
        internal static string msg16368 { get { return string.Empty; } }
        internal static string msg16376 { get { return string.Empty; } }
        internal static string msg16408 { get { return string.Empty; } }
        internal static string msg16478 { get { return string.Empty; } }
        internal static string msg16496 { get { return string.Empty; } }
        internal static string msg16514 { get { return string.Empty; } }
        internal static string msg16578 { get { return string.Empty; } }
        internal static string msg16606 { get { return string.Empty; } }
        internal static string msg16614 { get { return string.Empty; } }
        internal static string msg16628 { get { return string.Empty; } }
        internal static string msg16638 { get { return string.Empty; } }
        internal static string msg16672 { get { return string.Empty; } }
        internal static string msg16700 { get { return string.Empty; } }
        internal static string msg16774 { get { return string.Empty; } }
        internal static string msg16804 { get { return string.Empty; } }
        internal static string msg16830 { get { return string.Empty; } }
        internal static string msg16856 { get { return string.Empty; } }
        internal static string msg16874 { get { return string.Empty; } }
        internal static string msg16888 { get { return string.Empty; } }
        internal static string msg16906 { get { return string.Empty; } }
        internal static string msg16932 { get { return string.Empty; } }
        internal static string msg16950 { get { return string.Empty; } }
        internal static string msg17528 { get { return string.Empty; } }
        internal static string msg17550 { get { return string.Empty; } }
        internal static string msg17570 { get { return string.Empty; } }
        internal static string msg17676 { get { return string.Empty; } }
        internal static string msg17784 { get { return string.Empty; } }
        internal static string msg17902 { get { return string.Empty; } }
        internal static string msg18056 { get { return string.Empty; } }
        internal static string msg18172 { get { return string.Empty; } }
        internal static string msg18302 { get { return string.Empty; } }
        internal static string msg18418 { get { return string.Empty; } }
        internal static string msg18534 { get { return string.Empty; } }
        internal static string msg18636 { get { return string.Empty; } }
        internal static string msg18746 { get { return string.Empty; } }
        internal static string msg18848 { get { return string.Empty; } }
        internal static string msg18866 { get { return string.Empty; } }
        internal static string msg18930 { get { return string.Empty; } }
        internal static string msg18986 { get { return string.Empty; } }
        internal static string msg19008 { get { return string.Empty; } }
        internal static string msg19112 { get { return string.Empty; } }
        internal static string msg19200 { get { return string.Empty; } }
        internal static string msg19384 { get { return string.Empty; } }
        internal static string msg19524 { get { return string.Empty; } }
        internal static string msg19652 { get { return string.Empty; } }
        internal static string msg19784 { get { return string.Empty; } }
        internal static string msg19896 { get { return string.Empty; } }
        internal static string msg19998 { get { return string.Empty; } }
        internal static string msg20108 { get { return string.Empty; } }
        internal static string msg20224 { get { return string.Empty; } }
        internal static string msg20286 { get { return string.Empty; } }
        internal static string msg20308 { get { return string.Empty; } }
        internal static string msg20412 { get { return string.Empty; } }
        internal static string msg20548 { get { return string.Empty; } }
        internal static string msg20678 { get { return string.Empty; } }
        internal static string msg20810 { get { return string.Empty; } }
        internal static string msg20936 { get { return string.Empty; } }
        internal static string msg20954 { get { return string.Empty; } }
        internal static string msg21208 { get { return string.Empty; } }
        internal static string msg21464 { get { return string.Empty; } }
        internal static string msg21714 { get { return string.Empty; } }
        internal static string msg21954 { get { return string.Empty; } }
        internal static string msg22060 { get { return string.Empty; } }
        internal static string msg22100 { get { return string.Empty; } }
        internal static string msg22208 { get { return string.Empty; } }
        internal static string msg22232 { get { return string.Empty; } }
        internal static string msg22276 { get { return string.Empty; } }
        internal static string msg22342 { get { return string.Empty; } }
        internal static string msg22364 { get { return string.Empty; } }
        internal static string msg22378 { get { return string.Empty; } }
        internal static string msg22410 { get { return string.Empty; } }
        internal static string msg22432 { get { return string.Empty; } }
        internal static string msg22452 { get { return string.Empty; } }
        internal static string msg22460 { get { return string.Empty; } }
        internal static string msg22484 { get { return string.Empty; } }
        internal static string msg22516 { get { return string.Empty; } }
        internal static string msg22534 { get { return string.Empty; } }
        internal static string msg22554 { get { return string.Empty; } }
        internal static string msg22572 { get { return string.Empty; } }
        internal static string msg22600 { get { return string.Empty; } }
        internal static string msg22620 { get { return string.Empty; } }
        internal static string msg22642 { get { return string.Empty; } }
        internal static string msg22662 { get { return string.Empty; } }
        internal static string msg22684 { get { return string.Empty; } }
        internal static string msg22702 { get { return string.Empty; } }
        internal static string msg22732 { get { return string.Empty; } }
        internal static string msg22756 { get { return string.Empty; } }
        internal static string msg22792 { get { return string.Empty; } }
        internal static string msg22818 { get { return string.Empty; } }
        internal static string msg22840 { get { return string.Empty; } }
        internal static string msg22864 { get { return string.Empty; } }
        internal static string msg22900 { get { return string.Empty; } }
        internal static string msg22920 { get { return string.Empty; } }
        internal static string msg22936 { get { return string.Empty; } }
        internal static string msg22958 { get { return string.Empty; } }
        internal static string msg22980 { get { return string.Empty; } }
        internal static string msg22998 { get { return string.Empty; } }
        internal static string msg23016 { get { return string.Empty; } }
        internal static string msg23050 { get { return string.Empty; } }
        internal static string msg23064 { get { return string.Empty; } }
        internal static string msg23078 { get { return string.Empty; } }
        internal static string msg23092 { get { return string.Empty; } }
        internal static string msg23100 { get { return string.Empty; } }
        internal static string msg23112 { get { return string.Empty; } }
        internal static string msg23122 { get { return string.Empty; } }
        internal static string msg23134 { get { return string.Empty; } }
        internal static string msg23166 { get { return string.Empty; } }
        internal static string msg23188 { get { return string.Empty; } }
        internal static string msg23220 { get { return string.Empty; } }
        internal static string msg23340 { get { return string.Empty; } }
        internal static string msg23428 { get { return string.Empty; } }
        internal static string msg23588 { get { return string.Empty; } }
        internal static string msg23708 { get { return string.Empty; } }
        internal static string msg23740 { get { return string.Empty; } }
        internal static string msg23860 { get { return string.Empty; } }
        internal static string msg23976 { get { return string.Empty; } }
        internal static string msg23998 { get { return string.Empty; } }
        internal static string msg24166 { get { return string.Empty; } }
        internal static string msg24302 { get { return string.Empty; } }
        internal static string msg24454 { get { return string.Empty; } }
        internal static string msg24584 { get { return string.Empty; } }
        internal static string msg24628 { get { return string.Empty; } }
    }
}

namespace ETRIMP_BusinessLogic
{
    // SQL texts and table/field names DeclarationDataBusinessLogic (DeclarationDataBusinessLogic.SystemStatusChecks.cs) reads by name. They are
    // hidden in the product: 011's copies of the same methods (DeclarationDataLogic.SbDataSetWM CpinfoFlag,
    // insert_sb_ysb, UpdateSbYmPcMt) read the same texts through CryptoHelpers.DecryptString. Each
    // returns string.Empty.

    internal static class ConstSQL
    {
        internal static string Get_EQoutSql { get { return string.Empty; } }
        internal static string slctgdzt { get { return string.Empty; } }
        internal static string Sbt { get { return string.Empty; } }
        internal static string Hct { get { return string.Empty; } }
        internal static string Cpt { get { return string.Empty; } }
        internal static string Lht { get { return string.Empty; } }
        internal static string Brt { get { return string.Empty; } }
        internal static string Zyspbr { get { return string.Empty; } }
        internal static string Rk { get { return string.Empty; } }
        internal static string Ckt { get { return string.Empty; } }
        internal static string Cntrt { get { return string.Empty; } }
    }

    internal static class UpdateSQL
    {
        internal static string KcsbybNYCp { get { return string.Empty; } }
        internal static string KcsbybNYJh { get { return string.Empty; } }
        internal static string KcsbybNYLh { get { return string.Empty; } }
        internal static string UpdateSBZBNY { get { return string.Empty; } }
        // PlatformProcessing.SchemaUpgrades UpdateSbxt171101: the declaration-system update that follows the 171101
        // script; like every statement of that piece (Utility.PlatformService.GetString) a hidden text.
        internal static string Sbxt171101 { get { return string.Empty; } }
    }
}

/// <summary>
/// Table and field names of the declaration checks (global namespace, as the code names it:
/// global::DeclarationBasicInfo). Hidden like the texts above; each returns string.Empty.
/// </summary>
internal static class DeclarationBasicInfo
{
    internal static class TableName
    {
        internal static string ZTC_XY { get { return string.Empty; } }
        internal static string RK { get { return string.Empty; } }
        internal static string JH_CP { get { return string.Empty; } }
        internal static string LH_CP { get { return string.Empty; } }
        internal static string YSB_XY { get { return string.Empty; } }
    }

    internal static class FiledName
    {
        internal static string BGD_BH { get { return string.Empty; } }
    }
}

namespace ETRIMP_BusinessLogic
{
    // Names DeclarationDataBusinessLogic.ConditionsAndXmlWM (CreateNewXMLWM, Get_SQL) reads: 011's copy of the same
    // writer (DeclarationDataLogic.ControlDataWM CreateNewXMLWM) reads the same texts through
    // CryptoHelpers.DecryptString. Hidden texts: each returns string.Empty.

    internal static class CommonConstant
    {
        internal static string CMDYName { get { return string.Empty; } }
        internal static string Criterion_Line { get { return string.Empty; } }
        internal static string FarmatName { get { return string.Empty; } }
    }

    internal static class DXET_CONST
    {
        internal static string FQcdmDeclarationColl { get { return string.Empty; } }
        internal static string FQcdmServiceLinkList { get { return string.Empty; } }
        internal static string FXwzsb { get { return string.Empty; } }
        internal static string FxwzsbTable { get { return string.Empty; } }
    }
}

namespace ETRIMP_BusinessLogic
{
    // Constant managers PlatformProcessing.CodeTablesAndSysinfo reads (GetAreaCode: the office-code query; SetFlglCodeInfo:
    // the TXXGFL message constant). They stand nowhere in the repository; the texts they hold are the
    // product's hidden constants: no strings here, each returns string.Empty.

    internal sealed class SysConstManager
    {
        internal static readonly SysConstManager Instance = new SysConstManager();
        internal string CONST_RILDY { get { return string.Empty; } }
    }

    internal sealed class MsgConstManager
    {
        internal static readonly MsgConstManager Instance = new MsgConstManager();
        internal string GetConstContentByName(string name) { return string.Empty; }
    }
}

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// SQL texts PlatformProcessing.MatchingDocumentsRefresh reads by name (matching-document lists, system-info switches). They
    /// stand nowhere in the repository and are the product's hidden texts (the neighbouring pieces read
    /// their statements through Utility.PlatformService.GetString): each returns string.Empty.
    /// </summary>
    internal class BaseSqlText
    {
        internal static string BGD_LIST { get { return string.Empty; } }
        internal static string FP_LIST { get { return string.Empty; } }
        internal static string VATINVOICE_LIST_Dz { get { return string.Empty; } }
        internal string lSql_SysInfo_Kz { get { return string.Empty; } }
        internal string RdxxFkUpdInfo { get { return string.Empty; } }
        // PlatformProcessing.CodeTablesAndSysinfo GetPlatFormBusinessSql: the platform's business query (042 falls back to the option XML).
        internal static string PlatFormBusinessSql { get { return string.Empty; } }
    }
}

namespace ETRIMP_BusinessLogic.Properties
{
    /// <summary>
    /// The assembly's string resources PlatformProcessing.ConversionLogic reads (the reason text of a matching result).
    /// The resource file is not in the repository: lookup provider with the called member only, returns
    /// string.Empty.
    /// </summary>
    internal static class Resources
    {
        internal static string SMatchingDocumentsProcessingBLLReason { get { return string.Empty; } }
    }
}

namespace ETRIMP_BusinessLogic
{
    // Texts SendEmailProcessing reads by name: the e-mail setting tags and the error/prompt messages
    // (stand nowhere in the repository; the product's own texts, not decoded here): each returns
    // string.Empty. ConstWordManager's two marks are plain by their names (a blank, a question mark).

    internal static class CommonConstWords
    {
        internal static string XML_TAG_EMAILSERVER { get { return string.Empty; } }
        internal static string XML_TAG_EMAILFROM { get { return string.Empty; } }
        internal static string XML_TAG_EMAILUSER { get { return string.Empty; } }
        internal static string XML_TAG_EMAILPASSWORD { get { return string.Empty; } }
    }

    internal static class Message
    {
        internal static string error_SendEmail { get { return string.Empty; } }
        internal static string error_SendEmailSMTP { get { return string.Empty; } }
        internal static string error_SendEmailIncorrectBox { get { return string.Empty; } }
        internal static string msg_SendEmailSMTP { get { return string.Empty; } }
        internal static string msg_IncorrectBox { get { return string.Empty; } }
    }

    internal static class ConstWordManager
    {
        internal const string BlankSpace = " ";
        internal const string Quest = "?";
    }
}

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Hidden-string provider PlatformProcessing.UsdAmounts reads its SQL texts from by number
    /// (getSqlByGlf1(n)). It stands nowhere in the repository: no strings, no decoder; returns string.Empty.
    /// </summary>
    internal static class SqlDatas
    {
        internal static string getSqlByGlf1(int id) { return string.Empty; }
    }
}

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>
        /// Table, column, index and trigger names looked up by number (PlatformProcessing.ExecuteScript).
        /// Returns string.Empty.
        /// </summary>
        private static string GetSchemaName(int id)
        {
            return string.Empty;
        }
    }
}
