using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// 出口收结汇情况申报 (市场采购): hosts AddUpdSCCkshInfoViewModel (the overdue list opens it with the view model as DataContext)
    /// </summary>
    public partial class ModifyOrAddSCExportForeignExchange : WinModification
    {
        public ModifyOrAddSCExportForeignExchange()
        {
            InitializeComponent();
        }
    }
}
