using System.Windows;

namespace ETRIMP_Common
{
    /// <summary>
    /// Text resources looked up by their key in the running application's resources (016's customs download logs
    /// one under "MUserControl_Column136"). A key the application does not hold gives string.Empty.
    /// </summary>
    public static class ResourceHelper
    {
        public static string FindStringResourceByKey(string key)
        {
            var app = Application.Current;
            return app == null ? string.Empty : app.TryFindResource(key) as string ?? string.Empty;
        }
    }
}
