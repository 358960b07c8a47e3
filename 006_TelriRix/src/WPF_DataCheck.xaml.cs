using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using TelriRix.ViewModel;
using System.Windows.Threading;

namespace TelriRix
{
    /// <summary>
    /// WPF_DataCheck.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_DataCheck : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_DataCheck()
        {
            // InitializeComponent creates the DataCheckVM data context and the side panels, so
            // named controls exist only after it.
            this.InitializeComponent();
            // DataObject.Pasting is an attached event the interactivity triggers cannot name: the paste
            // checks of the year-month and batch boxes (DataCheckVM txtSb_ym_Pasting / txtSb_pc_Pasting) join here.
            DataObject.AddPastingHandler(txtSb_ym, (s, e) => ((DataCheckVM)DataContext).txtSb_ym_Pasting.Execute(new ElraDor.Interactivity.ExCommandParameter { Sender = txtSb_ym, EventArgs = e }));
            DataObject.AddPastingHandler(txtSb_pc, (s, e) => ((DataCheckVM)DataContext).txtSb_pc_Pasting.Execute(new ElraDor.Interactivity.ExCommandParameter { Sender = txtSb_pc, EventArgs = e }));
        }
    }
}
