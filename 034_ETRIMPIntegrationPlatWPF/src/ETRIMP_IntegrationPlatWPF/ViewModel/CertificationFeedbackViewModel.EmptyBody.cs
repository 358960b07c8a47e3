using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using DradaZo;
using System.Windows;
using DetailEntities.SC;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 核放单证审核结果反馈ViewModel
    /// </summary>
    public partial class CertificationFeedbackViewModel : ETRIMP_ControlLibrary.Helper.ObservableObject
    {
    }
}
