using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DDIT.OnlineDeclare;
using ETRIMP_BusinessLogic;
using ETRIMP_BusinessLogic.Message;
using ETRIMP_Common;
using ETRIMP_Common.Entity;
using ETRIMP_ControlLibrary;
using ETRIMP_ControlLibrary.PopupControl;
using ElraDor.Helper;
using ElraDor.ResourceDic.Combobox;
using ElraDor.ResourceDic.Windows;
using DradaZo;
using MilaVik.Eai.IndexSet;
using MilaVik.Integration.Industry;
using MilaVik.Integration.IndustryBizLogic;
using MilaVik.Integration.Industry.IExport;
using MilaVik.ProgramHelper;
using MilaVik.ProductionRiskControl.CustomsData;
using MilaVik.RiskControl.Manager;
using MilaVik.RiskControl.Manager.Enterprise;
using MilaVik.RiskControl.View.Examine;
using MilaVik.RiskControl.View.FileManagement;
using MilaVik.RiskControl.NewView;
using IntegrationPlat;
using Entities.Common;
using Entities.ConstantParameter;
using Entities.EnumEntity;
using Entities.IO.User;
using Entities.PermissionModule;
using Entities.RiskControlEntities.Enterprise;
using Entities.YCSB;
using EvmeBex;
using ETRIMP_Common.Type_Conversion;
using Entities.IO.CommonTraderPermission;
using DradaZo.PublishTools;
using MilaVik.RiskControl.BizLogic.RecordDocument;
using Entities.RiskControlEntities.RecordDocument;
namespace MilaVik.RiskControl.View.RecordDocument
{
    /// <summary>
    /// ModifyOrAddExportInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddExportInvoice : WinModification
    {
        /// <summary>
        /// Dialog for adding or editing an export sales invoice. Focus starts on xmht_no when the
        /// window loads.
        /// </summary>
        public ModifyOrAddExportInvoice()
        { 
            // Init runs before InitializeComponent, so whatever it sets up exists before the XAML
            // controls and their handlers are created.
            Init();
            InitializeComponent();
        }
        /// <summary>
        /// Wired to the window's Loaded event; the controls are in the visual tree by then, so
        /// keyboard focus can land.
        /// </summary>
        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(xmht_no);
        }
        /// <summary>
        /// Handles kp_date's CalendarClosed despite its name. It moves to the field after the date
        /// and selects its text, so typing replaces it. It also runs when the calendar closes
        /// without a pick.
        /// </summary>
        private void Gf_mc_loaded(object sender, RoutedEventArgs e)
        {
            gf_mc.Focus();
            gf_mc.SelectAll();
        }
    }
}
