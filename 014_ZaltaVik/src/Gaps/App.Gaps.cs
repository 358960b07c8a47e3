// Members of App that the view models read but that stand nowhere in the repository.
namespace ZaltaVik
{
    public partial class App
    {
        /// <summary>电子底单上传 shown (the DQ upload option of the list): the program's setting DetecZCSB, which
        /// ExemptionTaxViewModel's constructor reads for the same button.</summary>
        public static bool IsDQXML
        {
            get { return System.Configuration.ConfigurationManager.AppSettings["DetecZCSB"] == "1"; }
        }

        /// <summary>申报走税务平台接口 (the e-tax declaration, GlobalSystemParam.IsETaxDeclare, as 042 YZQFeedbackLogic chooses its back end).</summary>
        public static bool HasTaxAPIWebService()
        {
            return ETRIMP_Common.GlobalSystemParam.IsETaxDeclare;
        }
    }
}
