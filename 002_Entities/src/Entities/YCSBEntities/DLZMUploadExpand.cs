/*
 * Extends Expand with three string properties; both date fields stay as text, and nothing here
 * parses or orders them.
 */
namespace Entities.YCSBEntities
{
    public class DLZMUploadExpand : Expand
    {
        public string DLZM_NO
        {
            get; 
            set;
        }

        public string START_LJ_DATE
        {
            get;
            set;
        }

        public string END_LJ_DATE
        {
            get;
            set;
        }
    }
}
