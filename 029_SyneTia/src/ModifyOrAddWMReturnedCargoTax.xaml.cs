namespace SyneTia
{
    /// <summary>
    /// 外贸企业退运补税 edit dialog: the window the collection screen opens for wmhstgbs_info (absent from the first commit, written as the plainest host of AddUpdReturnedCargoTaxVM, which it creates).
    /// </summary>
    public partial class ModifyOrAddWMReturnedCargoTax : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddWMReturnedCargoTax()
        {
            InitializeComponent();
        }
    }
}
