namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the declaration-month choice of the produce check page; its opener sets a YearOfDeclarationViewModel as DataContext.
    /// </summary>
    public partial class WinYearOfDeclaration : System.Windows.Window
    {
        public WinYearOfDeclaration()
        {
            InitializeComponent();

        }
    }
}
