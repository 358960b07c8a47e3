/*
 * Window on the WinModification base that puts keyboard focus on cmname and selects its whole
 * content once the window has loaded.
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
using CylaVio;
using System.Windows.Controls.Primitives;
using SeldaLix;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using ElraDor.ResourceDic.Windows;
using System.Windows.Forms;

namespace LannoRel
{
    public partial class WPF_ModifyOrAddCommodityInfo2 : WinModification
    {
        public WPF_ModifyOrAddCommodityInfo2()
        {
            InitializeComponent();
            // Focus is set in Loaded because controls cannot take keyboard focus before the window
            // is shown.
            Loaded += (b, c) =>
            {
                Keyboard.Focus(cmname);
                // Selecting everything lets typing replace the current value at once.
                cmname.SelectAll();
            };
        }
    }
}
