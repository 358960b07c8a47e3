/*
 * Loads the rows of the adjustment grid on a worker thread and pushes every change to a UI-bound
 * property through the application dispatcher. WaitBackgroundWork shows the wait indicator, then
 * fetches hxbgd and Szchx adjustment rows from myBiz and concatenates them, in one of two modes
 * chosen by BtnCome. It publishes the combined collection as DataCollection, fills remarks and
 * markType from each row's jltz_resultCode, reselects remembered rows and runs select-all. An
 * empty result shows a warning and sets the window's DialogResult to false; any exception hides
 * the indicator and reports the error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Threading;
using Entities;
using TalviFen;
using Entities.SC.PIMVerificationEntities;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using MahApps.Metro.Controls;

#pragma warning disable 169, 649

namespace DalraRex.ViewModel
{
    public partial class AdjustmentViewModel : ObservableObject
    {
        /// <summary>
        /// The window parameter is used only to set DialogResult to false when no rows are loaded.
        /// </summary>
        private void WaitBackgroundWork(Window window)
        {
            try
            {
                // Waiting on the BeginInvoke operation makes sure WaitImg is set before the 80 ms
                // pause and the queries that follow.
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    WaitImg = true;
                })).Wait();
                Thread.Sleep(80);

                ObservableCollection<ParentClass> dataCollection = new ObservableCollection<ParentClass>();
                // When BtnCome is true, the full data set is loaded and the cancel controls are
                // shown. Otherwise only the numbers in bgd_noNotList are loaded, the export button
                // is shown and the first grid column is hidden.
                if (BtnCome)
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Sb_ymVisibility = Visibility.Visible;
                        CancelVisibility = Visibility.Visible;
                        ExportBtnVisibility = Visibility.Collapsed;
                    }));
                    dataCollection = new ObservableCollection<ParentClass>(myBiz.GetHxbgdAdjustData<hxbgd_fk>());
                    var SzDataCollection = new ObservableCollection<ParentClass>(myBiz.GetSzchxAdjustData<hxbgd_fk>());
                    dataCollection = new ObservableCollection<ParentClass>(dataCollection.Concat(SzDataCollection));

                    // Contrast rows are added only when Sel_TabCount reports rows in the global
                    // tablename.
                    if (myBiz.Sel_TabCount(SC_ETRIMP_ViewModel.GlobalVariablesViewModel.tablename, "") > 0)
                    {
                        ObservableCollection<ParentClass> AdjustDataCollection = new ObservableCollection<ParentClass>(myBiz.GetAllBgdData<hxbgd_fk>(CommonSqls.GetHxbgdWithJltzContrast));
                        StringBuilder remark = new StringBuilder();
                        // Joins the bgd_no values with ';'. For example, rows A and B give "A;B;",
                        // the last ';' is removed, and UpdateJltzFlag receives "A;B". This step is
                        // skipped when there are no rows.
                        foreach (hxbgd_fk tmp in AdjustDataCollection)
                        {
                            remark.Append(string.Format("{0};", tmp.bgd_no));
                        }
                        if (remark.Length > 0)
                        {
                            UpdateJltzFlag(remark.Remove(remark.Length - 1, 1).ToString());
                        }
                        dataCollection = new ObservableCollection<ParentClass>(dataCollection.Concat(AdjustDataCollection));
                        // Rows from the NotIn query are not added to dataCollection. They only get
                        // a remark and are marked unselected through SetNoSelect on the
                        // dispatcher.
                        ObservableCollection<ParentClass> AdjustDataCollectionNotIn = new ObservableCollection<ParentClass>(myBiz.GetAllBgdData<hxbgd_fk>(CommonSqls.GetHxbgdWithJltzContrastNotIn));
                        if (AdjustDataCollectionNotIn != null && AdjustDataCollectionNotIn.Count > 0)
                        {
                            TzShortVisibility = Visibility.Visible;
                            foreach (hxbgd_fk tmp in AdjustDataCollectionNotIn)
                            {
                                // Trim allows for padded result codes. As in the main loop, a
                                // missing code leaves the remark empty.
                                if (string.IsNullOrEmpty(tmp.jltz_resultCode))
                                {
                                    tmp.remarks = string.Empty;
                                }
                                else if (tmp.jltz_resultCode.Trim() == "9999")
                                {
                                    tmp.remarks = "消项碳素和报关单不符!";
                                }
                                else if (tmp.jltz_resultCode.Trim() == "9997")
                                {
                                    tmp.remarks = "消项碳素过多";
                                }
                                else
                                {
                                    tmp.remarks = string.Empty;
                                }
                            }
                            Application.Current.Dispatcher.Invoke(new Action(AdjustDataCollectionNotIn.SetNoSelect));
                        }
                    }
                }
                else
                {
                    // Builds the same ';'-separated list from bgd_noNotList that the main branch
                    // builds for bgd_no values.
                    StringBuilder CheckString = new StringBuilder();
                    foreach (String tmp in bgd_noNotList)
                    {
                        CheckString.Append(string.Format("{0};", tmp));
                    }
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        Sb_ymVisibility = Visibility.Collapsed;
                        CancelVisibility = Visibility.Collapsed;
                        ExportBtnVisibility = Visibility.Visible;
                        GridColumnsCollection[0].Visibility = Visibility.Collapsed;
                    }));
                    // StringBuilder.Remove changes the builder in place, so the Szchx query on the
                    // next line also receives the trimmed list without the final ';'.
                    dataCollection = new ObservableCollection<ParentClass>(myBiz.GetHxbgdAdjustData<hxbgd_fk>(CheckString.Remove(CheckString.Length - 1, 1).ToString()));
                    var SzDataCollection = new ObservableCollection<ParentClass>(myBiz.GetSzchxAdjustData<hxbgd_fk>(CheckString.ToString()));
                    dataCollection = new ObservableCollection<ParentClass>(dataCollection.Concat(SzDataCollection));
                }
                // DataCollection is assigned on the dispatcher thread. The loops below then read
                // it from this worker thread.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    DataCollection = dataCollection;
                }));

                // Business rows get only a remark, and any code other than 9999 or 9997 leaves
                // their remark unchanged. Other rows get markType "1" when there is no code, and
                // markType "2" plus a remark for 9999 or 9997. Any other code leaves their
                // markType and remark as they were.
                foreach (hxbgd_fk tmp in DataCollection)
                {
                    if (tmp.contrastType == "business")
                    {
                        if (string.IsNullOrEmpty(tmp.jltz_resultCode))
                        {
                            tmp.remarks = string.Empty;
                        }
                        else if (tmp.jltz_resultCode.Trim() == "9999")
                        {
                            tmp.remarks = "消项碳素和报关单不符!";
                        }
                        else if (tmp.jltz_resultCode.Trim() == "9997")
                        {
                            tmp.remarks = "消项碳素过多";
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(tmp.jltz_resultCode))
                        {
                            tmp.markType = "1";
                        }
                        else if (tmp.jltz_resultCode.Trim() == "9999")
                        {
                            tmp.markType = "2";
                            tmp.remarks = "消项碳素和报关单不符!";
                        }
                        else if (tmp.jltz_resultCode.Trim() == "9997")
                        {
                            tmp.markType = "2";
                            tmp.remarks = "消项碳素过多";
                        }
                    }
                }
                // Rows are matched by GetPrimaryKeyValue against the keys of hs_hxbgd_nos. The
                // lookup runs only when at least one key is stored.
                List<ParentClass> list = DataCollection.ToList();
                // Rows whose key was remembered in hs_hxbgd_nos are preselected before the
                // select-all pass runs.
                if (hs_hxbgd_nos.Keys.Count > 0)
                {
                    foreach (ParentClass n in list)
                    {
                        if (hs_hxbgd_nos.Keys.Contains(n.GetPrimaryKeyValue()))
                        {
                            n.Selected = true;
                        }
                    }
                }
                // The select-all step runs after the preselection, so it sees the rows already
                // marked Selected.
                IsAllSelected = true;
                IfAllSelectMethod(true);
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WaitImg = false;
                    // The emptiness check runs on the dispatcher after WaitImg is cleared. It
                    // shows a warning and sets DialogResult to false on the window that was passed
                    // in.
                    if (DataCollection.Count == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "报关单余量小于TABLE重量无任何余量！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                        window.DialogResult = false;
                    }
                }));
            }
            catch (Exception ee)
            {
                // The exception path clears the wait indicator and shows a generic error box on
                // the dispatcher. It then passes the exception itself to ShowMsgBox.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    WaitImg = false;
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "系统异常", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                }));
                ShowMsgBox(ee, "ex");
            }
        }
    }
}
