/*
 * Code-behind for a WPF editing window for a contract record. It creates the view model before the
 * XAML is built. When the window loads, it puts the cursor in the contract-number box and raises
 * the window's minimum height to fit the measured tab content, never above MaxHeight.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Contract
{
    /// <summary>
    /// ModifyOrAddContractInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddContractInfo : WinModification
    {
        public ModifyOrAddContractInfo()
        {
            // Runs before InitializeComponent so the XAML bindings resolve against the view model
            // from the start.
            Init();
            InitializeComponent();
        }
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(gxht_no);
            // Selecting all the text lets the first keystroke replace the existing number.
            gxht_no.SelectAll();

            Size size = ControlsHelper.GetMaxSize(ControlsHelper.GetVisualChild<TabControl>(this), new Size(this.MaxContentWidth, double.PositiveInfinity), new Size(0, 120));

            double maxheight = size.Height;
            // Math.Min caps the result, so content measuring 900 with a MaxHeight of 700 gives a
            // MinHeight of 700.
            this.MinHeight = Math.Min(this.MaxHeight, maxheight);
        }
        private void Pickerloaded(object sender, RoutedEventArgs e)
        {
            // Focus and select-all are done when the picker loads, so typing overwrites its
            // current value.
            yfk.Focus();
            yfk.SelectAll();
        }
    

        /// <summary>
        /// 窗口的 ViewModel（打开者从 DataContext 取得并初始化）
        /// </summary>
        private void Init()
        {
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Contract.ModifyOrAddContractInfoVM { TableName = "gxht", EntityName = "gxht", KeyFiled = "gxht_id" }; // table and key of the record the page hands as KeyValue
        }
    }
}
