/*
 * Adds one settable auto-property string, FK_CPCODE, to what Expand carries.
 */
using Entities.WM.WZFEntities;
using System;

namespace Entities.YCSBEntities
{
    public class YzqFKQueryExpand : Expand
    {
        public String FK_CPCODE { get; set; }
    }
}
