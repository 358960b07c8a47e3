/*
 * Extends Expand with a single SB_ID string, which FlzlDownloadExpand inherits and builds on.
 */
using System.Runtime.CompilerServices;

namespace Entities.YCSBEntities
{
    public class FlzlQueryExpand : Expand
    {
        private string sbId;
        
        public string SB_ID
        {
            
            get { return this.sbId; }
            
            set { this.sbId=value; }
        }
    }
}
