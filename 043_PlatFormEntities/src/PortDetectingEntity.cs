namespace PlatFormEntities
{
    /// <summary>
    /// Describes one port check; only the function name can be read back, the rest are write-only.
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
            set { address = value; }
        }
        private int port;

        public int Port
        {
            set { port = value; }
        }
        private bool checkResult;

        public bool CheckResult
        {
            set { checkResult = value; }
        }

    }
}
