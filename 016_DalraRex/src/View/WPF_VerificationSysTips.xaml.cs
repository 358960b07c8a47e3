namespace DalraRex
{
    /// <summary>
    /// The notice the verification screen shows (PIMVerificationViewModel.CommandMethods, 综合查询) when the selected rows cannot be collected for adjustment.
    /// </summary>
    public partial class WPF_VerificationSysTips : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_VerificationSysTips()
        {
            InitializeComponent();
        }
    }
}
