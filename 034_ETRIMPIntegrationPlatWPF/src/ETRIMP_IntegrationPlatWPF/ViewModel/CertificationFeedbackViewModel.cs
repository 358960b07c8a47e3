using ElraDor.Model;
using DradaZo;
using LiveCharts;
using LiveCharts.Wpf;
using ETRIMP_Common;
using System.Windows;
using DetailEntities.SC;
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 核放单证审核结果反馈ViewModel
    /// </summary>
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
    }
}
