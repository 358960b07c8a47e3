/*
 * Adds to Expand a list of FlzlInfo items. The list starts null, so a caller must assign one
 * before adding items.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Entities.YCSBEntities
{
    public class FlzlUploadExpand : Expand
    {
        private List<FlzlInfo> fszlList;
        
        public List<FlzlInfo> FSZL_LIST
        {
            
            get { return this.fszlList; }
            
            set { this.fszlList=value; }
        }
    }
}
