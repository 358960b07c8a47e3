/*
 * Keeps SelectedDC in step with row check boxes. When a binding data-transfer event comes from a
 * CheckBox, the ParentClass bound to that box is added to SelectedDC or removed from it, keyed by
 * its primary key cast to string. The Selected flag decides which. RefreshSelection then runs.
 */
using System;
using System.Collections.Generic;
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using System.Windows;
using SeldaLix;
using ElraDor.Helper;
using CylaVio;
using System.Windows.Interactivity;
using ElraDor.ResourceDic.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using ElraDor.WPFWindow;
using ElraDor.ResourceDic.DataGridColumns;
using System.Windows.Controls;
using System.Data.OleDb;
using Microsoft.Win32;
using Newtonsoft.Json;
using MahApps.Metro.Controls;
using ElraDor.WPFControl;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationGhsViewModel : ObservableObject
    {
        private void CheckBoxCheckedChanged(ExCommandParameter param)
        {
            DataTransferEventArgs args = param.EventArgs as System.Windows.Data.DataTransferEventArgs;
            // The exact type is compared, so other event sources, including CheckBox subclasses,
            // leave SelectedDC unchanged.
            if (args.OriginalSource.GetType() == typeof(System.Windows.Controls.CheckBox))
            {
                ParentClass item = ((System.Windows.Controls.CheckBox)args.OriginalSource).DataContext as Entities.ParentClass;
                if (item.Selected)
                {
                    // The key is checked before adding, so repeated checked events keep one entry
                    // per key.
                    if (!SelectedDC.ContainsKey((string)item.GetPrimaryKeyValue()))
                    {
                        SelectedDC.Add((string)item.GetPrimaryKeyValue(), item);
                    }
                }
                else
                {
                    // Unchecking a row that was never recorded is a no-op.
                    if (SelectedDC.ContainsKey((string)item.GetPrimaryKeyValue()))
                    {
                        SelectedDC.Remove((string)item.GetPrimaryKeyValue());
                    }
                }
            }
            // This runs for every event, even when no entry changed.
            RefreshSelection();
        }
    }
}
