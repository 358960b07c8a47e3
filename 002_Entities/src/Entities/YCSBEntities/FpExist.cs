using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// One invoice-existence record: a serial number and the ZyfpNoItem entries listed under it.
    /// </summary>
    public class FpExist:Expand
    {
        public string SerialNo { get; set; }
        /// <summary>
        /// May be null or empty; nothing in this class creates the list.
        /// </summary>
        public List<ZyfpNoItem> ZyfpNos { get; set; }
    }

    public class ZyfpNoItem
    {
        public string ZyfpNumber { get; set; }
    }
}
