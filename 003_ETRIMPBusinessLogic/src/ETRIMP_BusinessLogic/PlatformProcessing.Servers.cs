// The service log line the platform writes when its local service starts listening (034 UserCtrlNewRegisterVM.OpenHost
// calls WriteLogServers(message, port)); it stands in no piece. Written from that use: the message and the port go to
// the program's log.
using ETRIMP_Common;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        public void WriteLogServers(string message, string port)
        {
            CommonFunctions.WriteLog(message + " " + port);
        }
    }
}
