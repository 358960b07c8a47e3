/*
 * Builds manual matching rows that pair each customs declaration in BgdCollectionNew with invoices
 * from FpCollectionNew, then either submits or switches the matching mode. A cached name list is
 * loaded once and each usable entry is turned into a comma-joined row for ExcuteSQLSearch.
 * Declarations whose QYBM has no entry in DzGhsCmnameData are paired with every invoice, while
 * those with an entry are paired only with unselected invoices. Each pairing is added to
 * matchingModels on the dispatcher thread, and WaitNewImg is cleared at the end whether the run
 * succeeds or fails.
 */
using ElraDor.Helper;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using Entities.CustomsDeclaration;



namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        public void SearchOtherNewmatchingFP(MetroWindow metroWindowInstance)
        {
            try
            {
                // The load runs only while dzGhsCmnames is null or empty, so later calls reuse the
                // cached list and skip ExcuteSQLSearch entirely.
                if (this.dzGhsCmnames == null || this.dzGhsCmnames.Count <= 0)
                {
                    this.dzGhsCmnames = matchingDocumentBizLogic.GetGhsCmnameByTsjh<DzGhsCmname>();
                    List<string> sqlList = new List<string>();

                    if (this.dzGhsCmnames != null && this.dzGhsCmnames.Count > 0)
                    {
                        // Entries with a missing xfswsbh or cmname are dropped; each remaining
                        // entry gets a fresh Guid, and single quotes are doubled, so a name A'B
                        // becomes A''B.
                        sqlList.AddRange(from e in this.dzGhsCmnames
                                         where e != null && !string.IsNullOrEmpty(e.xfswsbh) && !string.IsNullOrEmpty(e.cmname)
                                         select string.Format("{0},{1},{2}", Guid.NewGuid(), e.xfswsbh.Replace("'", "''"), e.cmname.Replace("'", "''"), (e.cmunit ?? string.Empty).Replace("'", "''")));
                    }

                    // ExcuteSQLSearch is called only when at least one row was built; the list is
                    // then cleared.
                    if (sqlList.Count>0)
                    {
                        matchingDocumentBizLogic.ExcuteSQLSearch(sqlList);
                        sqlList.Clear();
                    }
                    

                }

                foreach (var CurrentBgd in BgdCollectionNew)
                {
                    // The query is deferred, so DzGhsCmnameData is read each time Any() runs
                    // below.
                    var matchedCmnames = DzGhsCmnameData.Where(e => e.xfswsbh == CurrentBgd.QYBM);

                    // With no name entry for this declaration, every invoice is considered,
                    // including ones whose own Selected flag is set.
                    if (!matchedCmnames.Any())
                    {
                        foreach (var fp in FpCollectionNew)
                        {
                            if (fp.VatInvoiceDz == null)
                            {
                                continue;
                            }

                            IEnumerable<NewMatchingFpModel> unselectedFps = fp.VatInvoiceDz.Where(e => e.Selected == false);

                            if (!unselectedFps.Any())
                            {
                                continue;
                            }

                            // Only an invoice with exactly one unselected line is paired: with
                            // three lines of which two are selected it is used, with two
                            // unselected it is skipped.
                            if (unselectedFps.Count() != 1)
                            {
                                continue;
                            }

                            // True when any JbsCmcodeInfo entry has a cmcode equal to this
                            // declaration's hgcmcode; it is passed to GetNewMatchingFpModel along
                            // with fixed zero values.
                            var hasJbsCmcode = JbsCmcodeInfo.Count(e => e.cmcode == CurrentBgd.hgcmcode) > 0;
                            var model = new MatchingModifyNewModel();
                            model.Bgd = CurrentBgd;
                            model.FpZdpd = this.GetNewMatchingFpModel(true, unselectedFps.First(), CurrentBgd, hasJbsCmcode, 0, 0, 0m, true);

                            var fpList = new List<NewMatchingFpModel>();
                            fpList.Add(model.FpZdpd);
                            model.Fp = new ObservableCollection<NewMatchingFpModel>(fpList);

                            Action action = () =>
                            {
                                this.matchingModels.Add(model);
                            };
                            // Invoke blocks until the add has run on the dispatcher thread, so
                            // rows keep the loop's order.
                            System.Windows.Application.Current.Dispatcher.Invoke(action, new object[0]);
                        }

                        // Moves to the next declaration so the matched branch below is not also
                        // run.
                        continue;
                    }


                    if (matchedCmnames.Any())
                    {
                        // Here only invoices not yet marked Selected are candidates; the
                        // one-unselected-line rule below is the same as in the branch above.
                        var candidateFps = FpCollectionNew.Where(e => e.Selected == false);

                        foreach (var fp in candidateFps)
                        {
                            if (fp.VatInvoiceDz == null)
                            {
                                continue;
                            }

                            IEnumerable<NewMatchingFpModel> unselectedFps = fp.VatInvoiceDz.Where(e => e.Selected == false);

                            if (!unselectedFps.Any())
                            {
                                continue;
                            }

                            if (unselectedFps.Count() == 1)
                            {
                                var hasJbsCmcode = JbsCmcodeInfo.Count(e => e.cmcode == CurrentBgd.hgcmcode) > 0;
                                var model = new MatchingModifyNewModel();
                                model.Bgd = CurrentBgd;
                                model.FpZdpd = this.GetNewMatchingFpModel(true, unselectedFps.First(), CurrentBgd, hasJbsCmcode, 0, 0, 0m, true);

                                var fpList = new List<NewMatchingFpModel>();
                                fpList.Add(model.FpZdpd);
                                model.Fp = new ObservableCollection<NewMatchingFpModel>(fpList);

                                Action action = () =>
                                {
                                    this.matchingModels.Add(model);
                                };
                                System.Windows.Application.Current.Dispatcher.Invoke(action, new object[0]);
                            }
                        }
                    }
                }

                // When PrepareSubmit returns true, MTSMethod runs; otherwise the mode falls back
                // to MTS_ZDPD_SD.
                if (this.PrepareSubmit(metroWindowInstance))
                {
                    MTSMethod();
                }
                else
                {
                    this.TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                }

                // Runs after submission, clearing WaitNewImg and selecting the first built row if
                // any exist.
                Action action2 = () =>
                {
                    this.WaitNewImg = false;

                    if (this.matchingModels.Count > 0)
                    {
                        this.MatchingModifyNewModelSelected = this.matchingModels.First();
                    }
                };
                System.Windows.Application.Current.Dispatcher.Invoke(action2, new object[0]);
            }
            catch (Exception ex)
            {
                // On any failure the mode falls back to MTS_ZDPD_SD. WaitNewImg is cleared on the
                // dispatcher thread.
                this.TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
                Action action3 = () =>
                {
                    this.WaitNewImg = false;
                };
                System.Windows.Application.Current.Dispatcher.Invoke(action3, new object[0]);
                // The log entry is tagged with the method name.
                CommonFunctions.WriteExceptionLog(ex, "SearchOtherNewmatchingFP");
            }
        }
    }
}
