/*
 * Plain item for a province drop-down that pairs a name with a count and raises no change
 * notifications.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.Model
{
    /// <summary>
    /// 标签：省份下拉
    /// </summary>
    public class ProvinceModel
    {
        public ProvinceModel()
        {

        }

        //省份名称
        public string Name { get; set; }
        //省份数量
        public int Count { get; set; }
    }
}
