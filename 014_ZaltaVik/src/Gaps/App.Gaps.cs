// Members of App that the view models read but that stand nowhere in the repository.
namespace ZaltaVik
{
    public partial class App
    {
        /// <summary>电子底单以 XML 上传 (the DQ upload option of the list); nothing in the code sets it, so it stays false.</summary>
        public static bool IsDQXML { get; set; }
    }
}
