/*
 * Runs one declaration download through the thirdPartyDownloader object. A request call returns a
 * guid, repeated query calls poll its state, and a download call fetches file content that is
 * parsed into records and written to the database. Progress lines go to GdDownInfoItems through
 * AddDownloadInfo, and early exits end through ApplyDownloadOutcome or UpdateDownloadSummary. The
 * counters downCount and downBgdCount and the processedKeys set are fields that this method adds
 * to but does not reset.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Linq;
using TelriRix.Model;
using ETRIMP_BusinessLogic;
using TelriRix.Helper;
using System.Windows.Controls;
using MiroMex;
using ElraDor.Helper;
using ETRIMP_Common;
using DataAccess_CustomsDeclaration;

#endregion // Using Directives
namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        #region public
        /// <summary>
        /// Returns early on an error key in the request, query or download reply, on a null parse
        /// result, or when polling reaches the finishing message; only the path that parses a
        /// non-null record set falls through to the summary at the end.
        /// </summary>
        private void ProcessDeclarationDownload()
        {
            string guid = string.Empty;
            // Starts as null, so the first query message, even an empty one, never counts as a
            // repeat.
            string lastMessage = null;
            var startInfo = new GdDownloadInfo();
            startInfo.GdDownInfo = DateTime.Now.ToLongTimeString() + (string)LookupText(57382) + SaveDirectory;
            startInfo.GdDownStatus = "";
            AddDownloadInfo(startInfo);

            // If the request reply carries the error key, no polling happens and the method
            // returns with the error outcome.
            Dictionary<string, string> rstBgdSq = thirdPartyDownloader.BgdSQ(Bgd, (string)LookupText(57412), (string)LookupText(57432));
            if (rstBgdSq.ContainsKey((string)LookupText(11506)))
            {
                ApplyDownloadOutcome(rstBgdSq[(string)LookupText(11506)]);
                return;
            }
            else
            {
                // This guid identifies the request in every later query, download and
                // record-update call.
                guid = rstBgdSq[(string)LookupText(16252)];
                if (!rstBgdSq.ContainsKey((string)LookupText(57452)))
                {
                    SaveDownloadRecord(thirdPartyDownloader, guid, Bgd, SDate.ToString((string)LookupText(4850)), EDate.ToString((string)LookupText(4850)));
                }

                bool keepPolling = true;
                while (keepPolling)
                {
                    // processedCount is the Thread.Sleep argument in milliseconds, so the calling
                    // thread blocks that long on every round, including rounds whose message
                    // repeats.
                    Thread.Sleep(processedCount);
                    Dictionary<string, string> rstBgdQuerry = thirdPartyDownloader.BgdQuerry(guid);
                    // A reply without the message key ends polling at once and passes its
                    // error-key value to ApplyDownloadOutcome; if that key is also missing, the
                    // indexer throws KeyNotFoundException.
                    if (!rstBgdQuerry.ContainsKey((string)LookupText(57476)))
                    {
                        keepPolling = false;
                        ApplyDownloadOutcome(rstBgdQuerry[(string)LookupText(11506)]);
                        return;
                    }

                    // A null message becomes empty and others are trimmed, so " x " and "x"
                    // compare equal.
                    string currentMessage = rstBgdQuerry[(string)LookupText(57476)] == null
                        ? string.Empty
                        : rstBgdQuerry[(string)LookupText(57476)].Trim();
                    // An unchanged message triggers no handling: the sequence "A", "A", "B" acts
                    // only on the first and third replies, so each error message shows once per
                    // change rather than once per round.
                    if (currentMessage == lastMessage)
                    {
                        continue;
                    }
                    lastMessage = currentMessage;

                    // Messages matching none of these branches keep polling with no action.
                    if (lastMessage == "")
                    {
                        ShowErrorMessage((string)LookupText(57488), null);
                    }
                    else if (lastMessage == (string)LookupText(11506))
                    {
                        keepPolling = false;
                        // First() throws if GdDownInfoItems is empty.
                        GdDownInfoItems.First().GdDownStatus = (string)LookupText(5580);
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
                        // Whether the guid-key value contains the looked-up text decides between
                        // refreshing the summary and passing that value to ApplyDownloadOutcome;
                        // both paths then update the stored record and return.
                        if (rstBgdQuerry[(string)LookupText(16252)].Contains((string)LookupText(57512)))
                        {
                            UpdateDownloadSummary();
                        }
                        else
                        {
                            ApplyDownloadOutcome(rstBgdQuerry[(string)LookupText(16252)]);
                        }
                        UpdateDownloadRecord(thirdPartyDownloader, guid);
                        return;
                    }
                    else if (lastMessage == (string)LookupText(15116))
                    {
                        // This is the only branch that ends the loop without returning, so it
                        // leads to the file download below.
                        keepPolling = false;
                        ShowErrorMessage((string)LookupText(57542), null);
                    }
                    else if (lastMessage == (string)LookupText(16252))
                    {
                        ShowErrorMessage((string)LookupText(57488), null);
                    }
                }

                // Because only that branch leaves the loop without returning, this condition holds
                // whenever execution reaches it.
                if (lastMessage == (string)LookupText(15116))
                {
                    // An error key here ends the run with that error and an updated record,
                    // skipping parsing.
                    Dictionary<string, string> rstBgdDown = thirdPartyDownloader.BgdDown(guid);
                    if (rstBgdDown.ContainsKey((string)LookupText(11506)))
                    {
                        ApplyDownloadOutcome(rstBgdDown[(string)LookupText(11506)]);
                        UpdateDownloadRecord(thirdPartyDownloader, guid);
                        return;
                    }
                    else
                    {
                        string filePath = (string)SaveBgdFileContent(thirdPartyDownloader, rstBgdDown[(string)LookupText(20260)], rstBgdDown[(string)LookupText(20284)]);
                        Dictionary<string, Dictionary<string, object>> records = LoadDeclarationRecords(filePath);
                        // A null result ends the run with a fixed outcome text and, unlike the
                        // other exits after the request, without calling UpdateDownloadRecord.
                        if (records == null)
                        {
                            ApplyDownloadOutcome((string)LookupText(57564));
                            return;
                        }
                        if (records.Count > 0)
                        {
                            foreach (KeyValuePair<string, Dictionary<string, object>> record in records)
                            {
                                bool exists = false;
                                // A true return skips the record entirely; otherwise the exists
                                // flag it sets chooses between update and insert.
                                if (checkItemExist(record.Value[(string)LookupText(2542)].ToString(), record.Value[(string)LookupText(2916)].ToString(), ref exists))
                                {
                                    continue;
                                }

                                string recordKey = record.Value[(string)LookupText(2542)].ToString();
                                if (exists)
                                {
                                    var updateItems = new Dictionary<string, Dictionary<string, object>>();
                                    // Each update is sent alone, under a fresh guid key that is
                                    // not written into the record.
                                    updateItems.Add(Guid.NewGuid().ToString((string)LookupText(17650)), record.Value);
                                    // processedKeys makes downBgdCount count distinct record keys,
                                    // while downCount sums each database call's return value; two
                                    // records sharing one key raise downBgdCount by one but add
                                    // both results to downCount.
                                    if (!processedKeys.Contains(recordKey))
                                    {
                                        processedKeys.Add(recordKey);
                                        downBgdCount++;
                                    }
                                    downCount += new CustomsDeclarationDataAccess().UpdateCKTS(updateItems);
                                }
                                else
                                {
                                    var insertItems = new Dictionary<string, Dictionary<string, object>>();
                                    string newId = Guid.NewGuid().ToString((string)LookupText(17650));
                                    // The new id goes into the record under the looked-up key and
                                    // is reused as the outer key; Dictionary.Add throws
                                    // ArgumentException if the record already holds that key.
                                    record.Value.Add((string)LookupText(18924), newId);
                                    insertItems.Add(newId, record.Value);
                                    if (!processedKeys.Contains(recordKey))
                                    {
                                        processedKeys.Add(recordKey);
                                        downBgdCount++;
                                    }
                                    downCount += new CustomsDeclarationDataAccess().InsertCKTS(insertItems);
                                }
                            }
                        }
                    }
                    UpdateDownloadRecord(thirdPartyDownloader, guid);
                }
            }

            // SaveDirectory is stripped from the first progress line on every path that reaches
            // here.
            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(SaveDirectory, "");
            var resultInfo = new GdDownloadInfo();
            resultInfo.GdDownInfo = string.Concat(DateTime.Now.ToLongTimeString(), LookupText(6932), downCount, LookupText(6966));
            resultInfo.GdDownStatus = "";
            AddDownloadInfo(resultInfo);
            // Blocks the calling thread for one second before the result properties are set.
            Thread.Sleep(1000);
            DownResult = (string)LookupText(6984);
            DownInfo = string.Concat(LookupText(6228), downBgdCount, LookupText(6250), downCount, LookupText(7284));
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DBgdItem = DownBgdItem.下载结束;
            CheckBgdStatus = CheckBgdStatus.Succeed;
            DownStatus = (string)LookupText(7010);
            // With no repeated and no failed items the details button is hidden and DownInfo keeps
            // only the two counts.
            if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
            {
                IsDisplayDetailsButton = Visibility.Hidden;
                return;
            }
            // Both formats append the repeat and fail counts and differ only in their looked-up
            // texts.
            if (UseAltInfoFormat)
            {
                DownInfo = string.Concat(DownInfo, LookupText(7108), RepeatItems.Count(), LookupText(7296), FailItems.Count(), LookupText(7146));
            }
            else
            {
                DownInfo = string.Concat(DownInfo, LookupText(7154), RepeatItems.Count(), LookupText(57310), FailItems.Count(), LookupText(7146));
            }
            IsDisplayDetailsButton = Visibility.Visible;
        }
        #endregion
    }
}
