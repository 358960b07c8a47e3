/*
 * Wraps a list of FpExist records, exposed as TABLE.
 */
using System.Collections.Generic;

namespace Entities.YCSBEntities
{
    public class FpExistExpand : Expand
    {
        public List<FpExist> TABLE { get; set; }
    }
}
