/*
 * Logs a start entry, then works through ResultRows by dispatching on the first row's "actionKey".
 * One looked-up action goes to RunDownloadFlow or ProcessDownload mode 1, depending on UseJson.
 * "patient_archive" goes to ProcessDownload mode 3, and any other action clears every row. The
 * loop never removes a single row itself, so it only moves on if the called methods change
 * ResultRows.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// BGD专用数据下载helper
/// </summary>
namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        private void StartMainLoop()
        {
            var startTime = System.DateTime.Now;
            string action;
            const int timeout = 3;
            GdDownloadInfo cacheContext = new GdDownloadInfo();
            cacheContext.UpdateDescription = System.DateTime.Now.ToLongTimeString() + LookupString(220658) + ConfigKey;
            cacheContext.CallStepInfo = "";
            RaiseLogEvent(cacheContext);
            startTime = System.DateTime.Now;
            while (ResultRows.Count > 0)
            {
                // Only minute*60+second is compared, so startTime resets once more than 3 seconds
                // pass within the hour; from 59:58 to 00:02 the check is 3598+3 < 2 and does not
                // reset.
                if ((startTime.Minute * 60 + startTime.Second + timeout) < (System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second))
                    startTime = System.DateTime.Now;

                try
                {
                    Dictionary<string, string> singleData = ResultRows[0];
                    // A missing key makes the indexer throw, which the catch below turns into an
                    // exit; a null value clears all rows, ending the loop.
                    if ((action = singleData["actionKey"]) == null)
                    {
                        ResultRows.Clear();
                        continue;
                    }

                    if (action == LookupString(28696))
                    {
                        if (!UseJson)
                            RunDownloadFlow(ref singleData);
                        else
                            ProcessDownload(ref singleData, 1);
                        continue;
                    }

                    if (action == "patient_archive")
                    {
                        ProcessDownload(ref singleData, 3);
                        continue;
                    }

                    ResultRows.Clear();
                }
                catch (Exception e)
                {
                    LogException(e, "G3V2_HISInfoDownload");
                    // Any exception stops the whole loop after logging, leaving the remaining rows
                    // untouched.
                    return;
                }
            }
        }
    }
}
