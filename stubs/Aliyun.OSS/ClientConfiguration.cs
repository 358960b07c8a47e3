// Stand-in for Aliyun.OpenServices.ClientConfiguration (Aliyun OSS SDK, not served here): the
// client's connection settings. The local-folder replacement opens no connection, so the proxy is
// only kept.
namespace Aliyun.OpenServices
{
    public class ClientConfiguration
    {
        public string ProxyHost { get; set; }

        public int ProxyPort { get; set; }
    }
}
