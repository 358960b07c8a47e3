/*
 * Lets the user pick files and imports them. SelectFiles stores the chosen paths in FilePath and
 * FilePaths and sets fileAccepted and the error text. ImportFiles then works on those FilePaths:
 * it decrypts each file's text with a work number, checks it, parses it as XML into a DataSet and
 * passes it to wbsj_readxml, which fills one shared dictionary across all files. Entries that
 * collide or already exist in the database are then removed or flagged, and the rest are inserted.
 * Problems are reported through ErrowText or errorLog, and importWorker.CancellationPending is
 * checked between stages so that a cancel returns false early.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using DDIT.OnlineDeclare;
using DDIT.OnlineDeclare.Entities;
using ElraDor.Helper;
using MiroMex;
using WelveLio;
using Microsoft.Win32;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 读入单ViewModel
    /// </summary>
    public partial class ReadInViewModel : ObservableObject
    {
        /// <summary>
        /// 选择文件
        /// </summary>
        private void SelectFiles()
        {
            // Clears the previous error text and selection before the dialog opens, so a cancelled
            // dialog leaves no stale paths behind.
            ErrowText = "";
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            FilePath = "";
            FilePaths = null;
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                FilePath = dialog.FileNames[0];
                FilePaths = dialog.FileNames;
            }
            else
            {
                if (FilePath == null || FilePath.Trim() == "")
                {
                    return;
                }
                ErrowText = "●未选择文件,请选择随附单证文件！";
                ImportErrowVisibility = System.Windows.Visibility.Visible;
            }
            // FilterIndex is 1-based, so only a selection made under the dialog's first filter
            // sets fileAccepted to true.
            if (dialog.FilterIndex != 1)
            {
                fileAccepted = false;
                return;
            }
            fileAccepted = true;
            // With more than one path, the error is shown and FilePath is cleared, but FilePaths
            // still keeps every selected name.
            if (FilePaths.Count() > 1)
            {
                ErrowText = "●请选择两个以上的随附单证文件！";
                FilePath = "";
                ImportErrowVisibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        private bool ImportFiles()
        {
            try
            {
                // The work number is the key given to DecryptData; without it the import stops
                // before any file is read.
                string workno = new CustomsDeclarationDownload().GetCustomerWorkNoTen();
                if (string.IsNullOrEmpty(workno))
                {
                    errorLog.Append("●请配置业务参数,没有对应的有效业务参数！");
                    return false;
                }
                // Each decrypted text is kept by index, so the conversion loop below parses the
                // same text without reading or decrypting the file again.
                string[] fileContents = new string[FilePaths.Length];
                for (int i = 0; i < FilePaths.Length; i++)
                {
                    string[] FilePathExtension = new string[FilePaths.Length];
                    fileContents[i] = (string)DecryptData(workno, ReadFileText(FilePaths[i]));
                    string fileRead = fileContents[i];
                    // The whole decrypted text is compared against each exact name; any match
                    // writes an error ending in π, the separator every message here uses, and
                    // stops the import.
                    switch (fileRead)
                    {
                        case "101---37Y63---HCBG----20170331.xml":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（核注清单表头）与本系统不符π");
                            return false;
                        case "101---37Y63---HCCDZ.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（核注清单表体）与本系统不符π");
                            return false;
                        case "101---37Y63---HCYSDZ.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（核注核销单）与本系统不符π");
                            return false;
                        case "101---37Y63---HCYSB.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（核注核销单表）与本系统不符π");
                            return false;
                        case "101---37Y63---WBBG.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（出库单表头）与本系统不符π");
                            return false;
                        case "101---37Y63---WBCDZ.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（出库单表体）与本系统不符π");
                            return false;
                        case "101---37Y63---TXJHCDZ.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（特殊出口加工区标识表）与本系统不符π");
                            return false;
                        case "101---37Y63---SB.XML":
                        case "101---37Y63---SBB.XML":
                            errorLog.Append("●" + FilePathExtension[i] + "2015版海关底账表数据格式（？？？）与本系统不符π");
                            return false;
                    }

                    // Only text containing this name goes on to the next file; text without it is
                    // rejected with an error.
                    if (!fileRead.Contains("BDBG-----20170331.xml"))
                    {
                        if (int.Parse(fileRead) > int.Parse("HCBG----20170331.xml")
                            && int.Parse(fileRead) < int.Parse("BDBG-----20170331.xml"))
                        {
                            // Takes the last character as a number, e.g. text ending in "3" gives
                            // 3, which is shown in the message.
                            var lsNum = Convert.ToInt32(fileRead.Substring(fileRead.Length - 1, 1));
                            string sLsNum = lsNum.ToString();
                            errorLog.Append("●" + FilePathExtension[i] + "存在一份确认报关单核放信息(联系海关核查）第" +
                                                      sLsNum + "份π");
                            return false;
                        }

                        errorLog.Append("●" + FilePathExtension[i] + "文件类型与系统名称不一致，解析失败" + fileRead + "π");
                        return false;
                    }

                    // Cancellation is checked once per file, after it has passed validation.
                    if (importWorker.CancellationPending)
                    {
                        return false;
                    }
                }
                Dictionary<string, Dictionary<string, object>> hcDict = new Dictionary<string, Dictionary<string, object>>();
                // The reader ignores DTDs and has no resolver, so it does not process DTDs or
                // fetch external references while parsing.
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                xmlSettings.DtdProcessing = DtdProcessing.Ignore;
                xmlSettings.XmlResolver = null;
                #region 转换
                for (int i = 0; i < FilePaths.Length; i++)
                {
                    DataSet xmlds = new DataSet();
                    try
                    {
                        xmlds.ReadXml(XmlReader.Create(new StringReader(fileContents[i]), xmlSettings));
                    }
                    catch (System.Xml.XmlException)
                    {
                        // If the decrypted text is not valid XML, the file is resolved again from
                        // its path and parsed from UTF-8 bytes.
                        var file = (string)ResolveXml(FilePaths[i]);
                        using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(file)))
                        {
                            xmlds.ReadXml(XmlReader.Create(ms, xmlSettings));
                        }
                    }

                    // wbsj_readxml takes one object array: [0] is this file's DataSet, [1] is the
                    // shared hcDict, so entries from every file build up in the same dictionary.
                    object[] objects = new object[2];
                    objects[0] = xmlds;
                    objects[1] = hcDict;

                    if (importWorker.CancellationPending)
                    {
                        return false;
                    }
                    wbsj_readxml(objects);

                    // cancelRequested is reset before returning, so a later import does not start
                    // out already stopped.
                    if (cancelRequested == true)
                    {
                        cancelRequested = false;
                        errorLog.Append("●保存数据时发生错误。");
                        return false;
                    }

                    // Records the dictionary size after each file, so it holds the running total
                    // of entries.
                    processedRowCount = hcDict.Count;
                }

                if (importWorker.CancellationPending)
                {
                    return false;
                }

                if (hcDict != null && hcDict.Count > 0)
                {
                    List<string> keyList = new List<string>(hcDict.Keys);

                    // Groups every entry by "bgd_no-ysd_no" and spxh; totalCount adds up the
                    // number of key/value pairs in the grouped dictionaries.
                    var stuByAgeDic = from dic in hcDict.Values
                                      group dic by new
                                      {
                                          bgd_no = dic["bgd_no"].ToString() + "-" + dic["ysd_no"].ToString(),
                                          spxh = dic["spxh"].ToString()
                                      } into g

                                      select
                                       new
                                       {
                                           g.Key.bgd_no,
                                           g.Key.spxh,
                                           totalCount = g.Sum(a => a.Count()),
                                       };

                    List<string> delkeyslist = new List<string>();
                    string select_bgdno = string.Empty;
                    foreach (var item in stuByAgeDic)
                    {
                        // Builds a comma-separated SQL list of quoted values with single quotes
                        // doubled, e.g. bgd_no "A-01" and spxh "3" give 'A-013',; no separator is
                        // placed between the two parts.
                        select_bgdno += "'" + item.bgd_no.Replace("'", "''") + item.spxh.Replace("'", "''") + "',";
                        if (item.totalCount > 1)
                        {
                            // A group's key is bgd_no followed by spxh, so removal below only hits
                            // hcDict keys built the same way.
                            delkeyslist.Add(item.bgd_no + item.spxh);
                        }
                    }

                    duplicateRowCount = 0;
                    // Takes one off the processed count for every group marked for removal.
                    processedRowCount -= delkeyslist.Count();
                    if (select_bgdno != "")
                    {
                        // Drops the trailing comma so the list can go straight into a query.
                        select_bgdno = select_bgdno.Substring(0, select_bgdno.Length - 1);
                    }

                    // Removes entries only when there are fewer groups than entries, meaning at
                    // least two entries share a group.
                    if (stuByAgeDic.Count() != hcDict.Count())
                    {
                        delkeyslist.ForEach(p1 => hcDict.Remove(p1));
                    }
                    if (importWorker.CancellationPending)
                    {
                        return false;
                    }
                    // The query gets the quoted list; the rows it returns are records that already
                    // exist for these keys.
                    using (DataSet ds = declarationQuery.GetDisassemblyPartVoucherData(select_bgdno))
                    {
                        if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                        {
                            string unmatchflag = string.Empty;
                            List<String> unmatchlist = new List<string>();
                            foreach (DataRow drow in ds.Tables[0].Rows)
                            {
                                // Each key is B_NO plus YSD_NO padded on the left to two
                                // characters, e.g. YSD_NO "5" becomes "05", to match dictionary
                                // keys.
                                unmatchflag += "'" + drow["B_NO"].ToString().Replace("'", "''") + drow["YSD_NO"].ToString().PadLeft(2, '0').Replace("'", "''") + "',";
                                unmatchlist.Add(drow["B_NO"].ToString() + drow["YSD_NO"].ToString().PadLeft(2, '0'));
                            }
                            if (unmatchflag != "")
                            {
                                unmatchflag = unmatchflag.Substring(0, unmatchflag.Length - 1);
                            }

                            // With IsConver set, existing records are flagged through
                            // UpdateMergerBgdFlag and stay in hcDict; otherwise they are counted
                            // as duplicates and removed so they are not inserted.
                            if (IsConver)
                            {
                                declarationQuery.UpdateMergerBgdFlag(unmatchflag);
                            }
                            else
                            {
                                duplicateRowCount += ds.Tables[0].Rows.Count;
                                unmatchlist.ForEach(p2 => hcDict.Remove(p2));
                            }
                        }
                    }
                    if (importWorker.CancellationPending)
                    {
                        return false;
                    }
                    if (hcDict.Count != 0)
                    {
                        // Inserts what is left; the flag update runs only when the insert reports
                        // more than zero rows.
                        if (new DataAccess_CustomsDeclaration.CustomsDeclarationDataAccess().InsertCKTSAI(hcDict) > 0)
                        {
                            declarationQuery.UpdateBgdFlag(hcDict);
                        }
                    }
                }
                else
                {
                    // Reached when parsing yielded no entries; the message is logged but the
                    // method still returns true.
                    errorLog.Append("●该文件不是有效的商品备案详情表xml。");
                }
                #endregion 转换
                return true;
            }
            catch (System.Xml.XmlException)
            {
                // Catches XML errors raised outside the per-file fallback, including a failure of
                // the re-read.
                errorLog.Append("●该文件不是有效的备案xml。");
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
