/*
 * Code-behind for a user control. Its constructor only calls InitializeComponent, which loads the
 * paired XAML markup and connects its named elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Entities.PlatFormEntities;     
using Entities;        
using Entities.InvoiceEntities;
using ExchangeRateEntities;
using ETRIMP_BusinessLogic;    
using ETRIMP_Common;
using EvmeBex;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using Microsoft.Win32;
namespace LannoRel.View.UserControls
{
    /// <summary>
    /// PaymentForm.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentForm : UserControl
    {
        public PaymentForm()
        {
            InitializeComponent();
        }
    }
}
