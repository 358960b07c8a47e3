namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    using ElraDor.ResourceDic.Windows;
    using System.Windows;
    using ElraDor.ResourceDic.Combobox;
    using System.Windows.Input;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Data.SqlClient;

    public partial class ModifyOrAddProcurementContractPayment : WinModification
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModifyOrAddProcurementContractPayment()
        {
            // This creates gxht_no and gxht_fkd_no, which the Loaded handler uses.
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment.ModifyOrAddProcurementContractPaymentVM { TableName = "gxht_fkd", EntityName = "gxht_fkd", KeyFiled = "gxht_fkd_id" }; // the opener takes its view model from DataContext; table and key of the record it edits (the key the page hands as KeyValue)
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Win_ModifyOrAddContractPurchasePayment_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to gxht_no, which is the second control in the grid and not the first.
            Keyboard.Focus(gxht_no);
            // This selects the text of gxht_fkd_no, the first control in the grid, while keyboard
            // focus stays on gxht_no.
            gxht_fkd_no.SelectAll();
        }
    }
}
