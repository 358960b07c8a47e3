using ElraDor.WPFWindow;
using DalraRex.Helper;

namespace DalraRex
{
    /// <summary>
    /// The month rate fetch of the adjustment (AdjustCollectBgdDataViemModel.RatesAndCommands RateData): the rate page's address
    /// (year, month, customer; under the download service address of the settings), the default customer, the
    /// four page headers renamed to the currency names the rate rows carry, and the local currency's fixed rate.
    /// </summary>
    public static class DefineConst
    {
        public static readonly string CONST_INT_YYYEAR = StaticSourceFile.URL + "exchangeRate?year={0}&month={1}&customer={2}";
        public const string DEFAULT_CUSTOMER = "";
        public const string CONST_STR_HL_COLUMN_1 = "USD_美元";
        public const string CONST_STR_HL_COLUMN_2 = "EUR_欧元";
        public const string CONST_STR_HL_COLUMN_3 = "JPY_日元";
        public const string CONST_STR_HL_COLUMN_4 = "HKD_港币";
        public const string CONST_STR_HL_FIELD_1 = "美元";
        public const string CONST_STR_HL_FIELD_2 = "欧元";
        public const string CONST_STR_HL_FIELD_3 = "日元";
        public const string CONST_STR_HL_FIELD_4 = "港币";
        public const string CONST_STR_HL_FIELD_LOCAL = "人民币";
        /// <summary>Rates are per 100 units: the local currency is 100.</summary>
        public const string CONST_STR_HL_DEFAULT_VALUE = "100";
    }

    /// <summary>
    /// Hidden-string provider the adjustment names (ETRIMP_ZHCNResource.Language.GetLanguage(n)): texts looked up by
    /// number. It holds no strings and decodes nothing: it returns string.Empty.
    /// </summary>
    public static class ETRIMP_ZHCNResource
    {
        public static class Language
        {
            public static string GetLanguage(int id)
            {
                return string.Empty;
            }
        }
    }
}

namespace DalraRex
{
    /// <summary>The ledger table the adjustment compares the declarations with when it has rows (AdjustmentViewModel.BackgroundWait).</summary>
    public static class SC_ETRIMP_ViewModel
    {
        public static class GlobalVariablesViewModel
        {
            public static string tablename = "jltz_info";
        }
    }

    /// <summary>
    /// The program's language resource the adjustment names (Resource.GetResourceInstance().ResourceLanguage.X):
    /// the message texts under their names.
    /// </summary>
    public class Resource
    {
        private static readonly Resource instance = new Resource();
        public static Resource GetResourceInstance() { return instance; }
        public LanguageTexts ResourceLanguage { get; } = new LanguageTexts();

        public class LanguageTexts
        {
            /// <summary>Import failed.</summary>
            public string ShiBanDaoRuShiBai { get { return "导入失败"; } }
        }
    }
}

namespace DalraRex.ViewModel.Common
{
    /// <summary>
    /// The yes/no box the adjustment collection shows on failure (AdjustCollectBgdDataViemModel.PropertiesAndQuery). Its text is a
    /// numbered (hidden) message: only the caption is shown.
    /// </summary>
    public static class CustomMessageBox
    {
        public static bool ShowMessageYesNo(int messageId, string caption)
        {
            return ETRIMP_MessageBoxWPF.Show(null, caption, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo) == true;
        }
    }
}
