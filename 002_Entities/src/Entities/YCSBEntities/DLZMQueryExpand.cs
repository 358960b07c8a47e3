/*
 * Extends Expand with a single UUID string stored in an auto-property.
 */
namespace Entities.YCSBEntities
{
    public class DLZMQueryExpand : Expand
    {
        public string UUID
        {
            get;
            set;
        }
    }
}
