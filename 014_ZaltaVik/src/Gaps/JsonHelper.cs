// JSON helper the feedback read-in (WinYZQFKViewModel.LoginAndSbzt) calls; written from its use over Newtonsoft.Json.
using Newtonsoft.Json;

namespace ZaltaVik.ViewModel
{
    internal static class JsonHelper
    {
        /// <summary>an object as JSON text</summary>
        public static string ObjectToJSON2(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
