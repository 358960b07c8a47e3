/*
 * Adds to Expand three strings, COMMAND, QYLX and ATTAFILE, each a plain get/set over its own
 * field with no validation.
 */
using System.Runtime.CompilerServices;

namespace Entities.YCSBEntities
{
    public class ZFJKTssbDataUploadExpand : Expand
    {
        private string command;
        
        /// <summary>
        /// Backs QYLX. The property and field names differ, so name-based code sees QYLX, not
        /// enterpriseType.
        /// </summary>
        private string enterpriseType;
        
        private string attaFile;
        
        public string COMMAND
        {
            
            get { return this.command; }
            
            set { this.command=value; }
        }
        
        public string QYLX
        {
            
            get { return this.enterpriseType; }
            
            set { this.enterpriseType=value; }
        }
        
        public string ATTAFILE
        {
            
            get { return this.attaFile; }
            
            set { this.attaFile=value; }
        }
    }
}
