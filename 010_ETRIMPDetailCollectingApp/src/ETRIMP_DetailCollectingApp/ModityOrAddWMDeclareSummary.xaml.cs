/*
 * Builds the window from its markup and, in its load handler, gives sb_ym keyboard focus with its
 * contents selected, so typing replaces them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_BusinessLogic;
using Entities;
using DetailEntities;
using EvmeBex;
using System.Windows.Interactivity;
using System.Data.SqlClient;
using System.Data.Common;

namespace ETRIMP_DetailCollectingApp
{
    public partial class ModityOrAddWMDeclareSummary
    {
        public ModityOrAddWMDeclareSummary():base()
        {
            // Creates the markup-declared controls, including sb_ym, which the load handler needs.
            InitializeComponent();
        }

        private void WinManageMetaIdfRegion_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(sb_ym);
            sb_ym.SelectAll();
        }
    }
}
