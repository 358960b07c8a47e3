// The reply of the customs/tax download server's login (AutoMaticDownloadBgd.doCmd reads
// s.response.uCertInfo / otherInfo / returnCode after JsonHelper.DeserializeJsonToObject<Response>).
// Written from that caller, with the shape 006 TelriRix.Helper.Response has for the same server.
namespace ETRIMP_IntegrationPlatWPF.Helper
{
    public class Response
    {
        public ResContent response { get; set; }
    }

    public class ResContent
    {
        public string otherInfo { get; set; }
        public string returnCode { get; set; }
        public string uCertInfo { get; set; }
    }
}
