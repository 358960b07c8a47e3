/*
 * Code-behind for a WinModification window that adds or edits a payment record: the constructor
 * builds the XAML elements, then sets DataContext to a view model configured with table name,
 * entity name and key field, and the Window_Loaded handler puts the cursor in the gxht_no box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor;
using ElraDor.ResourceDic.Windows;
using DetailEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Payment
{
    /// <summary>
    /// ModifyOrAddAbdProcurementContractPayment.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddAbdProcurementContractPayment : WinModification
    {
        public ModifyOrAddAbdProcurementContractPayment()
        {
            InitializeComponent();
            Init();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this.gxht_no);
            // Selecting the whole text means the user's first keystroke replaces the existing
            // value.
            this.gxht_no.SelectAll();
        }
    

        /// <summary>
        /// 窗口的 ViewModel（打开者从 DataContext 取得并初始化）
        /// </summary>
        private void Init()
        {
            // TableName and EntityName share the same string here, with gxht_fkd_id as the key
            // field.
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Payment.ModifyOrAddAbdProcurementContractPaymentVM { TableName = "gw_gxht_fkd", EntityName = "gw_gxht_fkd", KeyFiled = "gxht_fkd_id" };
        }
    }
}
