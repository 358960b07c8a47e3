/*
 * Creates a Metro-styled window whose whole layout comes from its XAML, loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using EvmeBex;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace LannoRel
{
    public partial class BELMETRA_AddedValuetax : MetroWindow
    {
        public BELMETRA_AddedValuetax()
        {
            InitializeComponent();
        }
    }
}
