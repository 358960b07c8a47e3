/*
 * Helper classes for the customs declaration view model that do work off the UI thread and report
 * back to it. GroupingClosure.ExecuteLoad ticks the declarations whose bgd_no is in SelectedKeys.
 * It then re-queries the list and adds matching rows to the owner's SelectedDC. Finally it builds
 * a summary that ProgressMessageContext shows in a lower-right popup through the dispatcher.
 * ExportTextBuilder appends formatted bgd_no or ckbgd_ID values to two shared StringBuilders, and
 * CollectionCopyContext clears the selected item before copying a snapshot back into the displayed
 * collection.
 */
using DDIT.OnlineDeclare;
using Entities.CustomsDeclaration;
using ETRIMP_BusinessLogic;
using TelriRix.Model;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using ETRIMP_Common;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 报关单ViewModel类
    /// </summary>
    public partial class CustomsDeclarationVM : ScreenViewModel
    {
        private sealed partial class GroupingClosure
        {
            /// <summary>
            /// 按单号勾选报关单并提示结果
            /// </summary>
            public void ExecuteLoad()
            {
                try
                {
                    // The context carries the result text, and its View link lets
                    // ShowResultMessage reach the owner to clear the wait flag.
                    ProgressMessageContext context = new ProgressMessageContext();
                    context.View = this;
                    // Sets the wait flag on the UI thread and blocks until that dispatched call
                    // has finished, so the indicator is raised before the query starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(this.ShowWaitImage)).Wait();
                    System.Threading.Thread.Sleep(80);
                    try
                    {
                        // GroupName is read on the UI thread; any exception here is swallowed, so
                        // GroupName keeps its earlier value and the method carries on.
                        Application.Current.Dispatcher.Invoke(new Action(this.ReadInputCollection));
                    }
                    catch
                    {
                    }
                    // First pass over the displayed rows: only rows whose bgd_no was requested and
                    // that are not yet Selected get changed.
                    foreach (var e in this.Owner.CustomsDeclarationsCollection)
                    {
                        if (!this.SelectedKeys.Contains(e.bgd_no))
                        {
                            continue;
                        }
                        if (e.Selected)
                        {
                            continue;
                        }
                        e.Selected = true;
                    }
                    // Count before adding, used for the "newly added" figure; for example 3 before
                    // and 7 after reports 4.
                    int oldDeclare_Completened = this.Owner.SelectedDC.Count;

                    int totalNum;
                    // Queries page 1 for GroupName with NMax as the page size, so the selected
                    // rows come from the query result and not only from the rows on screen.
                    ObservableCollection<CustomsDeclarationForExport> newCustomsDeclarationsCollection = this.Owner.QueryAll(this.GroupName, this.Owner.NMax, 1, out totalNum);
                    foreach (var it in newCustomsDeclarationsCollection)
                    {
                        if (!this.SelectedKeys.Contains(it.bgd_no))
                        {
                            continue;
                        }
                        else if (this.Owner.CargoOrProduct == Inquire.Product)
                        {
                            // In Product mode SelectedDC is keyed by bgd_no. Checking Keys first
                            // keeps Add from being called twice with one key.
                            if (!this.Owner.SelectedDC.Keys.Contains(it.bgd_no))
                            {
                                this.Owner.SelectedDC.Add(it.bgd_no, it);
                            }
                        }
                        else
                        {
                            // Other modes key by ckbgd_ID, so rows sharing a bgd_no are stored
                            // separately when their IDs differ.
                            if (!this.Owner.SelectedDC.Keys.Contains(it.ckbgd_ID))
                            {
                                this.Owner.SelectedDC.Add(it.ckbgd_ID, it);
                            }
                        }
                    }
                    this.Owner.RefreshSummary(this.Owner.sWhere);
                    context.Message = "";
                    // With no keys a fixed message is used. Otherwise the message gets the added
                    // count and the still-missing count when SelectedDC has entries, or just the
                    // key count when it is empty.
                    if (this.SelectedKeys.Count > 0)
                    {
                        if (this.Owner.CargoOrProduct == Inquire.Product)
                        {
                            if (this.Owner.SelectedDC.Count > 0)
                            {
                                // Counts requested numbers still absent from SelectedDC after
                                // adding; keys A, B and C with only A and B stored gives 1.
                                int addCount = this.SelectedKeys.Where(this.IsNotSelected).Count();
                                context.Message = string.Format(Resources2.CryptoHelper.DecryptPayloadText(62794), (this.Owner.SelectedDC.Count - oldDeclare_Completened), addCount);
                            }
                            else
                            {
                                context.Message = string.Format(Resources2.CryptoHelper.DecryptPayloadText(62848), this.SelectedKeys.Count);
                            }
                        }
                        else
                        {
                            if (this.Owner.SelectedDC.Count > 0)
                            {
                                // Here the keys are IDs, so absence is tested against the distinct
                                // bgd_no values of the stored declarations instead.
                                int addCount = this.SelectedKeys.Where(this.IsGroupKeyUnselected).Count();
                                context.Message = string.Format(Resources2.CryptoHelper.DecryptPayloadText(62898), (this.Owner.SelectedDC.Count - oldDeclare_Completened), addCount);
                            }
                            else
                            {
                                context.Message = string.Format(Resources2.CryptoHelper.DecryptPayloadText(62952), this.SelectedKeys.Count);
                            }
                        }
                    }
                    else
                    {
                        context.Message = Resources2.CryptoHelper.DecryptPayloadText(63002);
                    }
                    // The popup is shown on the UI thread, and ShowResultMessage also lowers the
                    // wait flag.
                    Application.Current.Dispatcher.Invoke(new Action(context.ShowResultMessage));
                }
                catch (Exception e)
                {
                    // On failure the wait flag is cleared and the error is logged; no result popup
                    // is shown.
                    Application.Current.Dispatcher.Invoke(new Action(this.HideWaitImage));
                    CommonFunctions.WriteExceptionLog(e, Resources2.CryptoHelper.DecryptPayloadText(60918));
                }
            }

            private void ShowWaitImage()
            {
                this.Owner.WaitImg = true;
            }

            public void ReadInputCollection()
            {
                this.GroupName = this.Owner.InputCollection();
            }

            private bool IsNotSelected(string e)
            {
                // Copies the keys into a new list on every call, then scans it linearly.
                return !(this.Owner.SelectedDC.Keys.ToList<string>().Contains(e));
            }

            private bool IsGroupKeyUnselected(string e)
            {
                // Both selectors are built on first use and reused on later calls.
                if (KeySelector == null)
                {
                    KeySelector = new Func<CustomsDeclarationForExport, string>(GetDeclarationKey);
                }
                if (GroupKeySelector == null)
                {
                    GroupKeySelector = new Func<IGrouping<string, CustomsDeclarationForExport>, string>(GetGroupKey);
                }
                // Grouping the stored declarations by bgd_no and taking each group's key yields
                // the distinct bgd_no values, which e is checked against.
                return !(this.Owner.SelectedDC.Values.GroupBy(KeySelector).Select(GroupKeySelector).ToList<string>().Contains(e));
            }

            private void HideWaitImage()
            {
                this.Owner.WaitImg = false;
            }

            private static string GetDeclarationKey(CustomsDeclarationForExport e)
            {
                return e.bgd_no;
            }

            private static string GetGroupKey(IGrouping<string, CustomsDeclarationForExport> e)
            {
                return e.Key;
            }
        }

        private sealed class ProgressMessageContext
        {
            /// <summary>
            /// Lets the result display reach the owning view model.
            /// </summary>
            public GroupingClosure View;
            public string Message;

            /// <summary>
            /// 右下角提示处理结果
            /// </summary>
            public void ShowResultMessage()
            {
                // Clears the wait flag before opening the lower-right message window.
                this.View.Owner.WaitImg = false;
                WinLowerRightMsg win = new WinLowerRightMsg(true);
                LowerRightMsgViewModel msgViewModel = win.DataContext as LowerRightMsgViewModel;
                msgViewModel.Title = Resources2.CryptoHelper.DecryptPayloadText(63034);
                msgViewModel.Text = Resources2.CryptoHelper.DecryptPayloadText(63046);
                // The text built in ExecuteLoad becomes the explanation line, and clicking the
                // window is disabled.
                msgViewModel.ExplainText = this.Message;
                msgViewModel.IsEnableClick = false;
                win.Show();
            }
        }

        /// <summary>
        /// Both builders must be assigned before either append method is called; each call appends
        /// one value using the same format string.
        /// </summary>
        private sealed class ExportTextBuilder
        {
            public StringBuilder DeclarationNoBuilder;
            public StringBuilder IdTextBuilder;

            public void AppendDeclarationNo(CustomsDeclarationForExport exportInfo)
            {
                this.DeclarationNoBuilder.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(12498), exportInfo.bgd_no));
            }

            public void AppendDeclarationId(CustomsDeclarationForExport exportInfo)
            {
                this.IdTextBuilder.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(12498), exportInfo.ckbgd_ID));
            }
        }

        /// <summary>
        /// Pairs a saved collection with the view model it is restored into.
        /// </summary>
        private sealed class CollectionCopyContext
        {
            public ObservableCollection<CustomsDeclarationForExport> CollectionSnapshot;
            public CustomsDeclarationVM ViewModel;

            /// <summary>
            /// 重新赋值报关单集合
            /// </summary>
            public void RestoreCollection()
            {
                // Clears the selected item first, then copies the snapshot into the existing
                // CustomsDeclarationsCollection through DataGridQuickUpdate rather than assigning
                // a new collection.
                ViewModel.CustomsDeclarationsSelectedItem = null;
                DataGridQuickUpdate.CopyCollection<CustomsDeclarationForExport>(ViewModel.CustomsDeclarationsCollection, CollectionSnapshot);
            }
        }
    }
}
