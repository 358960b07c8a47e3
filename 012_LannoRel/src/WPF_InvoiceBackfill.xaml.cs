/*
 * Code-behind for a window on the MahApps MetroWindow base. Its constructor only builds the
 * controls declared in the XAML, and it adds no handlers or state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ElraDor;
using EvmeBex;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Windows.Interop;
using ElraDor.ResourceDic.Windows;
using Entities;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using Entities.InvoiceEntities;
using System.Windows.Forms;
using SeldaLix;
using System.Data.SqlTypes;

namespace LannoRel
{
    public partial class WPF_InvoiceBackfill : MetroWindow
    {
        public WPF_InvoiceBackfill()
        {
            InitializeComponent();
        }
    }
}
