/*
 * A MahApps Metro window whose code-behind only builds the layout declared in its XAML and lets
 * the user drag the window around with the mouse.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using ETRIMP_ControlLibrary;
using SyneTiaBizLogic;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro;
using System.Xml.Serialization;
using EvmeBex;

namespace SyneTia
{
    /// <summary>
    /// WPF_DataExportDZ.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WPF_DataExportDZ : MahApps.Metro.Controls.MetroWindow
    {
   
        #region Constructors (1) 

        public WPF_DataExportDZ()
        {
            // Creates the controls from the XAML, so this must run before any code uses them.
            InitializeComponent();
        }

        #endregion Constructors 
        #region Methods (1) 

        private void MouseDown(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove only works while the left mouse button is held down.
            this.DragMove();
        }
     

        #endregion Methods 
    }
}
