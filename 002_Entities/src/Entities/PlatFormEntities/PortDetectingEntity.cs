/*
 * Carries one port check record: a function label, an address, a port number and a result flag,
 * each a plain property over a private field with no validation or notification.
 */
using Entities;
using Entities.PlatFormEntities;


namespace Entities.PlatFormEntities
{
    public partial class PortDetectingEntity
    {
        #region 构造函数
        public PortDetectingEntity()
        {
            Init();
        }
        #endregion


        #region 属性
        string portFunction;
        public string PortFunction
        {
            set { this.portFunction = value; }
            get { return this.portFunction; }
        }

        string address;
        public string Address
        {
            set { this.address = value; }
            get { return this.address; }
        }

        int port;
        public int Port
        {
            set { this.port = value; }
            get { return this.port; }
        }

        /// <summary>
        /// CheckResult starts false, so a record whose result was never set reads the same as a
        /// false result.
        /// </summary>
        bool checkResult;
        public bool CheckResult
        {
            set { this.checkResult = value; }
            get { return this.checkResult; }
        }
        #endregion
    }
}
