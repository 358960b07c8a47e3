using System.Collections.ObjectModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// 省份集合
    /// </summary>
    public class ProvinceInfoCollection : ObservableCollection<ProvinceModel>
    {
    }
}
