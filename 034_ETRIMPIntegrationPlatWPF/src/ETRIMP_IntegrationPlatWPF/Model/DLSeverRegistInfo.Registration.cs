// The server (DL) registration record's members that the registration pieces (UserCtrlNewRegisterVM.InitAndCountdown/.Registration/.Buttons)
// set and compare but that DLSeverRegistInfo.cs lacks: the registered company's registration and agent codes,
// its region, the server check and port of the certificate, and its tax registration number. Written from those uses.
namespace ETRIMP_IntegrationPlatWPF.Model
{
    public partial class DLSeverRegistInfo
    {
        /// <summary>注册码</summary>
        public string RegistCode { get; set; }
        /// <summary>代理码 (the certificate serials are looked up by it)</summary>
        public string AgentCode { get; set; }
        /// <summary>地区码 (compared with the entered one, zero-padded to its length)</summary>
        public string AreaCode { get; set; }
        /// <summary>服务器校验 (the country code read from the certificate)</summary>
        public string ServerCheck { get; set; }
        /// <summary>端口 (the port code read from the certificate)</summary>
        public string Port { get; set; }
        /// <summary>纳税人登记号</summary>
        public string NsrdjNo { get; set; }
    }
}
