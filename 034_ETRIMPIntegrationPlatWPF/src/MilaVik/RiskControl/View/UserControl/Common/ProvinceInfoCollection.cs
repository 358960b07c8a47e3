using System.Collections.ObjectModel;
using MilaVik.RiskControl.Model;

namespace MilaVik.RiskControl.View.UserControl.Common
{
    /// <summary>
    /// 省份集合
    /// </summary>
    public class ProvinceInfoCollection : ObservableCollection<ProvinceModel>
    {
    }
}
