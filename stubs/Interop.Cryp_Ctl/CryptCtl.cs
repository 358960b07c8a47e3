// Stand-in for the CA crypto control's interop (Cryp_Ctl.CryptCtl / _CryptCtl; the control drives
// the CA certificate UKey). The control and its device are not rebuilt: no CA device is present on
// this machine, so every call leaves a non-zero error code (ErrState, LastError, ErrCode,
// GetErrCode()) and an error message, and yields no certificate data and no signature. Every CA,
// certificate or UKey check made through it therefore refuses.
namespace Cryp_Ctl
{
    public interface _CryptCtl
    {
        int ErrState { get; }

        int LastError { get; }

        int ErrCode { get; }

        string ErrMsg { get; }

        string strResult { get; }

        int GetErrCode();

        void Init();

        void Initialize();

        void GetVerInfo();

        void OpenDevice(string provider, string container, int type, string password);

        void GetCertData(int item, string certificate);

        void SignData(string data, int length, string password, string certificate, object option);

        void VerifySign(string signedData, string data, int length, string certificate);

        void CheckKey();

        void CloseDevice();

        void Release();
    }

    public class CryptCtl : _CryptCtl
    {
        /// <summary>Error code of every call: no CA device present.</summary>
        private const int NoDevice = -1;
        private const string NoDeviceMessage = "No CA device (UKey) is present on this machine.";

        public CryptCtl()
        {
            ReportNoDevice();
        }

        public int ErrState { get; private set; }

        public int LastError { get; private set; }

        public int ErrCode { get; private set; }

        public string ErrMsg { get; private set; }

        public string strResult { get; private set; }

        public int GetErrCode()
        {
            return ErrCode;
        }

        public void Init()
        {
            ReportNoDevice();
        }

        public void Initialize()
        {
            ReportNoDevice();
        }

        public void GetVerInfo()
        {
            ReportNoDevice();
        }

        public void OpenDevice(string provider, string container, int type, string password)
        {
            ReportNoDevice();
        }

        public void GetCertData(int item, string certificate)
        {
            ReportNoDevice();
        }

        public void SignData(string data, int length, string password, string certificate, object option)
        {
            ReportNoDevice();
        }

        public void VerifySign(string signedData, string data, int length, string certificate)
        {
            ReportNoDevice();
        }

        public void CheckKey()
        {
            ReportNoDevice();
        }

        public void CloseDevice()
        {
            ReportNoDevice();
        }

        public void Release()
        {
            ReportNoDevice();
        }

        private void ReportNoDevice()
        {
            ErrState = NoDevice;
            LastError = NoDevice;
            ErrCode = NoDevice;
            ErrMsg = NoDeviceMessage;
            strResult = string.Empty;
        }
    }
}
