/*
 * Describes a download request. It inherits SB_ID from FlzlQueryExpand and adds SLZL_CODE,
 * FLZL_CODE and LC_ID, all plain strings that start as null.
 */
using System.Runtime.CompilerServices;

namespace Entities.YCSBEntities
{
    /// <summary>
    /// Together these four keys match FlzlInfo's identifying properties, leaving out FILENAME and
    /// ATTACHMENT.
    /// </summary>
    public class FlzlDownloadExpand : FlzlQueryExpand
    {
        private string slzlCode;
        
        private string flzlCode;
        
        private string lcId;
        
        public string SLZL_CODE
        {
            
            get { return this.slzlCode; }
            
            set { this.slzlCode=value; }
        }
        
        public string FLZL_CODE
        {
            
            get { return this.flzlCode; }
            
            set { this.flzlCode=value; }
        }
        
        public string LC_ID
        {
            
            get { return this.lcId; }
            
            set { this.lcId=value; }
        }
    }
}
