/*
 * Pairs a target address and port with its purpose and a result flag that a checker fills in.
 */
namespace Entities.PlatFormEntities
{
    /// <summary>
    /// Describes one port check.
    /// </summary>
    public class PortDetectingEntity
    {
        private string portFunction;

        public string PortFunction
        {
            get { return portFunction; }
            set { portFunction = value; }
        }
        private string address;

        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        /// <summary>
        /// Zero until set; nothing limits it to valid port numbers.
        /// </summary>
        private int port;

        public int Port
        {
            get { return port; }
            set { port = value; }
        }
        /// <summary>
        /// False by default, so an unchecked entry reads like a failed check.
        /// </summary>
        private bool checkResult;

        public bool CheckResult
        {
            get { return checkResult; }
            set { checkResult = value; }
        }

    }
}
