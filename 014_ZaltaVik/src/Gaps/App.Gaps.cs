// Members of App that the view models read but that stand nowhere in the repository.
namespace ZaltaVik
{
    public partial class App
    {
        /// <summary>电子底单以 XML 上传 (the DQ upload option of the list); nothing in the code sets it, so it stays false.</summary>
        public static bool IsDQXML { get; set; }

        /// <summary>申报走税务平台接口 (the e-tax declaration, GlobalSystemParam.IsETaxDeclare, as 042 YZQFeedbackLogic chooses its back end).</summary>
        public static bool HasTaxAPIWebService()
        {
            return ETRIMP_Common.GlobalSystemParam.IsETaxDeclare;
        }
    }
}
