// Written for the build (no window of this name stands in the first commit): the 汇核成本 review list of the
// self-run check (ForeignTradeAutotrophyViewModel.QuantityAndExchangeChecks hands it the declarations that lack their explanation).
using System.Collections.Generic;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class HHCBClass : Window
    {
        public HHCBClass()
        {
            InitializeComponent();
        }

        /// <summary>Shows the declarations handed over.</summary>
        public void QueryDatasPlat(List<DetailEntities.WM.ExportDetailDeclarationEntity> declarations)
        {
            DataGridShow.ItemsSource = declarations;
        }
    }
}
