using Newtonsoft.Json;

namespace ETRIMP_IntegrationPlatWPF.Helper
{
    /// <summary>
    /// Json conversion the feedback and download view models use (Newtonsoft.Json).
    /// </summary>
    public static class JsonHelper
    {
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
