/*
 * Code-behind for a MetroWindow that builds its XAML controls and lets the user move the window by
 * pressing the left mouse button on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ElraDor;
using EvmeBex;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows.Interop;
using Entities;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using Entities.InvoiceEntities;
using System.Windows.Forms;
using SeldaLix;
using System.Data.SqlTypes;

namespace LannoRel
{
    public partial class WPF_InvoiceImport : MetroWindow
    {
        public WPF_InvoiceImport()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, and the MouseLeftButtonDown event
            // ensures that it is.
            DragMove();
        }
    }
}
