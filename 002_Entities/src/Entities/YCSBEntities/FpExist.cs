using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// One invoice-existence record: a serial number and the ZyfpNo entries listed under it.
    /// </summary>
    public class FpExist:Expand
    {
        public string XH { get; set; }
        /// <summary>
        /// May be null or empty; nothing in this class creates the list.
        /// </summary>
        public List<ZyfpNo> ZYFP_NOS { get; set; }
    }

    public class ZyfpNo
    {
        public string ZYFP_NO { get; set; }
    }
}
