/*
 * Tracks checkbox selections for two grids and opens the dialog that adds an invoice notification.
 * A checkbox binding event updates one of two dictionaries keyed by primary key, SelectedyscDC or
 * SelectedDC, and then re-evaluates that grid's select-all state. QueryDataYsc rebuilds the kp_tzd
 * collection and passes SelectedyscDC to NOReset. AddNotification hands KpTadData and the chosen
 * supplier to a modal dialog's view model, then clears the supplier state once the dialog closes.
 * The parameterless select-all methods forward the current all-selected flags to their overloads.
 */
using LannoRel.Model;
using SeldaLix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using Entities;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using LannoRel.ViewModel;
using Microsoft.Reporting.WinForms;
using System.Windows.Interactivity;
using Entities.MatchingDocuments;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
using System.Threading;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ElraDor.Helper.ObservableObject
    {
        #region 加载方法
        #endregion
        /// <summary>
        /// An existing key is removed only when its row is now unchecked, and a missing key is
        /// added (cast to kp_tzd) only when checked. A checked row already present, or an unchecked
        /// one absent, changes nothing. SwitchIfSelectAll_Ysc runs even when the event target is
        /// not a checkbox.
        /// </summary>
        private void SetSelected_Ysc(ExCommandParameter eventArgs)
        {
            var e = eventArgs.EventArgs as DataTransferEventArgs;

            // This is an exact type match, so a control derived from CheckBox is not treated as a
            // checkbox here.
            if (e.TargetObject.GetType() == typeof(CheckBox))
            {
                var declaration = ((CheckBox)e.TargetObject).DataContext as ParentClass;
                if (SelectedyscDC.ContainsKey(declaration.GetPrimaryKey()))
                {
                    if (!IsChecked(declaration))
                    {
                        SelectedyscDC.Remove(declaration.GetPrimaryKey());

                    }
                }
                else if (IsChecked(declaration))
                {
                    SelectedyscDC.Add(declaration.GetPrimaryKey(), (kp_tzd)declaration);

                }
            }
            SwitchIfSelectAll_Ysc();
        }
        private void QueryDataYsc(kp_tzd listCollections)
        {
            try
            {
                if (listCollections != null)
                {
                    // Related data is queried by bgd_no only when a row is passed; with null, only
                    // the main list reloads.
                    QueryDataKpTzdGlxx(listCollections.bgd_no);
                }


                // Assigning a new collection object replaces the bound list as a whole instead of
                // editing the old one.
                DeclarationsCollectionYsc = new ObservableCollection<kp_tzd>(_bizDataLogic.QueryAllData<kp_tzd>(YscKpData, R.Kp_Tzd_bala));

                NOReset(SelectedyscDC);
            }
            catch (Exception e) { e.ShowExceptionMessage(R.ExceptionCaption); }
        }
        #region 添加发票
        private void AddNotification(object b)
        {
            try
            {
                // Two conditions must hold: KpTadData has at least one item and Ghs_Name is set;
                // otherwise an error box is shown instead.
                if (KpTadData != null && KpTadData.Count > 0)
                {
                    if (string.IsNullOrEmpty(Ghs_Name))
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "请先选择供货商", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.错误, ETRIMP_MessageBoxButtons.确认);
                    }
                    else
                    {
                        WPF_ModifyOrAddInvoiceNotification modifying = new WPF_ModifyOrAddInvoiceNotification();
                        SetWinnessStyle(modifying, b as Window);
                        ModifyOrAddInvoiceNotificationVM vm = (ModifyOrAddInvoiceNotificationVM)modifying.DataContext;

                        vm.ModifyPurchaserVM.Visibility = Visibility.Collapsed;
                        // ShowKpTzdView is called before KpTzdViewModel is read and cast on the
                        // next line.
                        vm.ShowKpTzdView();
                        var kpTzdVM = (AddedValuetaxKpTzdViewModel)vm.KpTzdViewModel;
                        kpTzdVM.DeclarationsCollection = KpTadData;
                        // Data, status and supplier are assigned before LoadGhsData and QueryData
                        // so that those calls see them.
                        kpTzdVM.CurrentStatus = CurrentStatus.Added;
                        // The supplier is read from BottomCollectionSelectedItemGhs, not from the
                        // Ghs_Name checked above.
                        kpTzdVM.Ghs_Name = BottomCollectionSelectedItemGhs.Ghs_Name;
                        kpTzdVM.LoadGhsData();
                        kpTzdVM.QueryData();
                        vm.CurrentWindow = modifying;
                        // ShowDialog blocks, so the clearing below happens only after the dialog
                        // is closed.
                        modifying.ShowDialog();
                        BottomCollectionGxht.Clear();
                        Ghs_Name = "";
                    }
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, "您没有选择相关的发票不允许进行附加相关文件", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.错误, ETRIMP_MessageBoxButtons.确认);
                }

            }
            catch (Exception e)
            {
                e.ShowExceptionMessage(R.ExceptionCaption);
            }
        }
        #endregion
        private void IfAllSelectMethodYsc()
        {
            IfAllSelectMethodYsc(IsyscAllSelected);
        }

        /// <summary>
        /// Same sync rule as SetSelected_Ysc, but it fills SelectedDC and stores the row as
        /// ParentClass without a cast.
        /// </summary>
        private void SetSelected(ExCommandParameter eventArgs)
        {
            var e = eventArgs.EventArgs as DataTransferEventArgs;
            if (e.TargetObject.GetType() == typeof(CheckBox))
            {
                var declaration = ((CheckBox)e.TargetObject).DataContext as ParentClass;
                if (SelectedDC.ContainsKey(declaration.GetPrimaryKey()))
                {
                    if (!IsChecked(declaration))
                    {
                        SelectedDC.Remove(declaration.GetPrimaryKey());
                    }
                }
                else if (IsChecked(declaration))
                {
                    SelectedDC.Add(declaration.GetPrimaryKey(), declaration);
                }
            }
            SwitchIfSelectAll();
        }
        /// <summary>
        /// 全选
        /// </summary>
        private void IfAllhzdSelectMethod()
        {
            // Forwards the current IshzdAllSelected flag to the overload that applies it.
            IfAllhzdSelectMethod(IshzdAllSelected);
        }
    }
}
