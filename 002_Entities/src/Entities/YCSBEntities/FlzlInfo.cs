/*
 * Carries one item as six string properties, each backed by its own field with no checks. Four are
 * identifying codes (SB_ID, LC_ID, SLZL_CODE, FLZL_CODE), plus FILENAME and ATTACHMENT.
 * FlzlUploadExpand holds a list of these, and FlzlDownloadExpand carries the same four codes
 * without the file fields.
 */
using System.Runtime.CompilerServices;

namespace Entities.YCSBEntities
{
    public class FlzlInfo
    {
        private string sbId;
        
        private string lcId;
        
        private string slzlCode;
        
        private string flzlCode;
        
        private string fileName;
        
        /// <summary>
        /// ATTACHMENT is a string, so the caller must put any file content into text form before
        /// storing it here.
        /// </summary>
        private string attachment;
        
        /// <summary>
        /// The empty constructor sets nothing, so every property is null until assigned. It also
        /// lets code that needs a parameterless constructor create instances.
        /// </summary>
        public FlzlInfo()
        {
        }
        
        public string SB_ID
        {
            
            get { return this.sbId; }
            
            set { this.sbId=value; }
        }
        
        public string LC_ID
        {
            
            get { return this.lcId; }
            
            set { this.lcId=value; }
        }
        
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
        
        public string FILENAME
        {
            
            get { return this.fileName; }
            
            set { this.fileName=value; }
        }
        
        public string ATTACHMENT
        {
            
            get { return this.attachment; }
            
            set { this.attachment=value; }
        }
    }
}
