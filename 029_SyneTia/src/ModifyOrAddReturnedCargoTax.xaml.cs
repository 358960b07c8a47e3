namespace SyneTia
{
    /// <summary>
    /// 生产企业退运补税 edit dialog: the window the collection screen opens for tgbs_info (absent from the first commit, written as the plainest host of AddUpdSCReturnedCargoTaxVM, which it creates).
    /// </summary>
    public partial class ModifyOrAddReturnedCargoTax : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddReturnedCargoTax()
        {
            InitializeComponent();
        }
    }
}
