using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC gjys_sb add/modify window (its XAML stands nowhere; the taxable-services tab opens it and reads its AddUpdGjysSbViewModel DataContext).
    /// </summary>
    public partial class ModifyOrAddITDeclare : WinModification
    {
        public ModifyOrAddITDeclare()
        {
            InitializeComponent();
        }
    }
}
