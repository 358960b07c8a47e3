using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// 出口收结汇情况申报 (无纸贸易): hosts AddUpdCkshInfoViewModel (the overdue list opens it with the view model as DataContext)
    /// </summary>
    public partial class ModifyOrAddWMExportForeignExchange : WinModification
    {
        public ModifyOrAddWMExportForeignExchange()
        {
            InitializeComponent();
        }
    }
}
