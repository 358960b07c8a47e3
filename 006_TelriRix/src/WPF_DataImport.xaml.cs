namespace TelriRix
{
    /// <summary>
    /// 清单数据导入: the declaration numbers read from an Excel sheet are selected in the main list
    /// (ImportBgdViewModel, opened by CustomsDeclarationVM's BgdImportDataCommand). No window for this view
    /// model stands in the repository; this is the plainest one its commands need.
    /// </summary>
    public partial class WPF_DataImport : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_DataImport()
        {
            InitializeComponent();
        }
    }
}
