/*
 * Extends Expand with one UUID string, which is stored and returned as given and is null until it
 * is set.
 */
namespace Entities.YCSBEntities
{
    /// <summary>
    /// 增值税纳税申报扩展信息
    /// </summary>
    
    public class NSSBVATExpand : Expand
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
