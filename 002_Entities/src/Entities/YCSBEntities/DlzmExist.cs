/*
 * Extends Expand with an XH string and a list of DlzmNo entries.
 */
using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    public class DlzmExist:Expand
    {
        public string XH{ get; set; }

        public List<DlzmNo> DLZM_NOS { get; set; }
    }
}
