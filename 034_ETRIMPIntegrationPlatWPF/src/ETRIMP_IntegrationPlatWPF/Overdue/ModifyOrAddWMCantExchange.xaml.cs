using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// 出口后续申请 (无纸贸易): hosts AddUpdBnshInfoViewModel (the overdue list opens it with the view model as DataContext)
    /// </summary>
    public partial class ModifyOrAddWMCantExchange : WinModification
    {
        public ModifyOrAddWMCantExchange()
        {
            InitializeComponent();
        }
    }
}
