/*
 * Adds a single UUID string to what Expand provides. The getter returns exactly the value last
 * assigned, or null before any set.
 */
namespace Entities.YCSBEntities
{
    /// <summary>
    /// 电子底账货物信息查询Json对象
    /// </summary>
    
    public class DzExpand : Expand
    {
        private string _uuid;

        public string UUID
        {
            get
            {
                return _uuid;
            }
            set
            {
                _uuid = value;
            }
        }
    }
}
