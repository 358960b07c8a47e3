namespace SyneTia
{
    /// <summary>
    /// 报关单导入 (检验检疫): the window the collection screen opens for huanjingspzmdz_info1 / fxzmdz_info4, absent from the
    /// first commit; written as the plainest host of CustomsDeclarationImportViewModelJy, which it creates.
    /// </summary>
    public partial class WPF_CustomsDeclarationImport : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_CustomsDeclarationImport()
        {
            InitializeComponent();
        }
    }
}
