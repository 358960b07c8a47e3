namespace SyneTia
{
    /// <summary>
    /// 来料加工免税证明核销 edit dialog (absent from the first commit): the plainest host of the view model its opener sets as DataContext (AddUpdatelljgmshxVM or the write-off view model).
    /// </summary>
    public partial class ModifyOrAddSCMaterialsProcessingVerification : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddSCMaterialsProcessingVerification()
        {
            InitializeComponent();
        }
    }
}
