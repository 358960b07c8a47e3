/*
 * Code-behind for a window derived from WinModification. The constructor builds the XAML-defined
 * UI. Once the window loads, it focuses ss_ym and selects its text so that typing replaces it. A
 * separate handler for lj_date's Loaded event moves focus to bgd_no.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SyneTiaBizLogic;



using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Net.Sockets;
using MahApps.Metro.Controls.Dialogs;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Windows.Threading;
using DetailEntities;
using System.Net.NetworkInformation;
using SyneTia;

namespace SyneTia
{
    public partial class ModifyOrAddSCAgencyExportCargo : ElraDor.ResourceDic.Windows.WinModification
    {



        public ModifyOrAddSCAgencyExportCargo()
        {
            InitializeComponent();
            // Focus is set in a Loaded handler rather than in the constructor because controls
            // cannot take keyboard focus before they are loaded.
            Loaded += (sender, args) => {
                Keyboard.Focus(ss_ym);
                ss_ym.SelectAll();
            };
        }
        private void lj_date_Loaded(object sender, RoutedEventArgs e)
        {
            // Both Loaded handlers move focus, so whichever one runs last decides which field the
            // user starts in.
            bgd_no.Focus();
            bgd_no.SelectAll();
        }
    }
}
