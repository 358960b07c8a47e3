/*
 * Fills a result holder with a fixed list of strings, then builds a list of failed items and shows
 * it in DownloadResultList on the UI thread. When jSFIqDlhjg is false, each failed export or
 * import entry is matched against HlrIpI29xr, ix1IK5TnHE or cJpIWMQoTh. The match compares the
 * text after an entry's first three characters. Matched items that share that key are merged into
 * one result row.
 */
using ElraDor.Helper;
using DalraRex.Helper;
using System;
using System.Collections.Generic;
using System.Windows;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        private void DataReadFromXml()
        {
            // Ten entries in a fixed order; the last one is empty.
            string[] readResults =
            {
                "1766",
                "19997",
                "20096",
                "7641",
                "7653",
                "7654",
                "18098",
                "19999",
                "20097",
                ""
            };
            fRcIvooFW1.GdDownRD = readResults;
            oXNI9BVx9h = true;
        }

        private void AddOrUpdateDataRecord()
        {
            // WaitImg is set through the dispatcher so the binding changes on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = true; }));
            System.Threading.Thread.Sleep(80);
            AdjustmentViewModel.instance.NewPage(ThisWin);

            var failList = new List<string>();
            // With this flag set, no matching is done: every entry of the three collections is
            // reported.
            if (jSFIqDlhjg)
            {
                HlrIpI29xr.ForEach((o) => { failList.Add(o); });
                ix1IK5TnHE.ForEach((o) => { failList.Add(o); });
                cJpIWMQoTh.ForEach((o) => { failList.Add(o); });
            }
            else
            {
                //ck,jk
                foreach (var i in FailExportItems)
                {
                    foreach (var o in HlrIpI29xr)
                    {
                        // Example: i = "ABC123" gives "123", and o = "123XYZ" minus its last three
                        // characters also gives "123", so they match. Both strings need at least
                        // three characters, or Substring throws.
                        if (i.Substring(3, i.Length - 3) == o.Substring(0, o.Length - 3))
                        {
                            failList.Add(o);
                            break;
                        }
                    }
                }
                //jk,ck
                foreach (var i in FailImportItems)
                {
                    bool found = false;
                    foreach (var o in ix1IK5TnHE)
                    {
                        if (i.Substring(3, i.Length - 3) == o.Substring(0, o.Length - 3))
                        {
                            failList.Add(o);
                            found = true;
                            break;
                        }
                    }
                    // cJpIWMQoTh is searched only when ix1IK5TnHE had no match, and it is compared
                    // against the whole of o.
                    if (!found)
                    {
                        foreach (var o in cJpIWMQoTh)
                        {
                            if (i.Substring(3, i.Length - 3) == o)
                            {
                                failList.Add(o);
                                break;
                            }
                        }
                    }
                }
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DownloadResultList.Clear();
                var d = new List<GdDownloadResultItem>();
                foreach (var f in failList)
                {
                    if (d.Count != 0)
                    {
                        bool b = false;
                        d.ForEach((o) =>
                        {
                            // Example: "AB-001" makes a row; a later "CD-001" has the same key
                            // "001", so it is appended to that row's GdRepeatItem instead of
                            // making a new row.
                            if (f.Substring(3, f.Length - 3) == o.GdFailItem.Substring(3, o.GdFailItem.Length - 3))
                            {
                                b = true;
                                o.GdRepeatItem += (o.GdRepeatItem == "" ? "" : ",") + f;
                            }
                        });
                        if (b)
                        {
                            continue;
                        }
                    }
                    d.Add(new GdDownloadResultItem()
                    {
                        GdDownRecNo = hj_no.ToString(),
                        GdFailItem = f,
                        GdRepeatItem = ""
                    });
                }
                // Rows are added one by one, in failList order, after the old contents were
                // cleared.
                d.ForEach((o) => { Application.Current.Dispatcher.Invoke(new Action(() => { DownloadResultList.Add(o); })); });
            }), new object[0]);
        }
    }
}
