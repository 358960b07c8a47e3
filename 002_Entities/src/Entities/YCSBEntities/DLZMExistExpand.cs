/*
 * Extends Expand with a TABLE property holding a list of DlzmExist entries.
 */
using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    public class DLZMExistExpand : Expand
    {
        public List<DlzmExist> TABLE { get; set; }
     }
}
