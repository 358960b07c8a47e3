/*
 * Helpers for the invoice import view model: they trim empty trailing columns from a read table,
 * read length limits from a field cache, compare paired length specs, set status icons, run
 * batched existence queries and start the import worker. BeginCodeCheck resets the import state
 * and stages the chosen file. It unpacks a zip or copies a workbook into an import directory, and
 * only then starts Worker, which reads _workingFilePath rather than the chosen path. InfoDetect
 * drains _duplicateCheckNumbers in slices of FpInfoDetectMaxCount, turns each query result into
 * insert statements and reports failures through FailReason. SetCheckStatusIco maps CheckStatus to
 * an image and uses DownItem to choose which image controls receive it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.Helper;
using LannoRel.Model;
using LannoRel.View;
using SeldaLix;
using Entities.InvoiceEntities;
using Newtonsoft.Json;

namespace LannoRel.ViewModel
{
    public partial class InvoiceImportViewModel : ObservableObject
    {
        #region 方法

        /// <summary>
        /// Scans from the last column backwards; a column is removed when every row's value trims
        /// to an empty string. The first column holding a value ends the scan, so empty columns
        /// before it stay. With no rows, every column is removed.
        /// </summary>
        private void RemoveEmptyTrailingColumns(DataTable dataTable)
        {
            // 从最后一列开始删除整列为空的列，遇到有值的列即停止
            var columnIndex = dataTable.Columns.Count;
            // columnIndex is one past the column under test and reaches zero only when all columns
            // have been removed.
            while (columnIndex > 0)
            {
                for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
                {
                    if (!string.IsNullOrEmpty(dataTable.Rows[rowIndex][dataTable.Columns[columnIndex - 1]].ToString().Trim()))
                        return;
                }
                // 删除目标列
                dataTable.Columns.Remove(dataTable.Columns[columnIndex - 1]);
                columnIndex--;
            }
        }

        /// <summary>
        /// Reads the max-length entry for cacheName: "10,2" yields the part before the comma (10),
        /// "MAX" yields 254, and anything else is parsed as a whole number. A missing key or
        /// non-numeric text throws.
        /// </summary>
        private int ExtractMaxLength(Dictionary<string, Dictionary<string, string>> caches, string cacheName)
        {
            int maxDataLen = 0;
            var cacheMaxLen = caches[cacheName][InvoiceFieldData.MaxLengthFieldName];
            if (cacheMaxLen.Contains(","))
                maxDataLen = Convert.ToInt32(cacheMaxLen.Split(',')[0]);
            else if (cacheMaxLen.Equals("MAX"))
                maxDataLen = 254;
            else
                maxDataLen = Convert.ToInt32(cacheMaxLen);
            return maxDataLen;
        }

        /// <summary>
        /// Same parsing as ExtractMaxLength but on the min-length entry, with "MAX" meaning 0;
        /// "5,1" yields 5.
        /// </summary>
        private int ExtractMinLength(Dictionary<string, Dictionary<string, string>> caches, string cacheName)
        {
            int maxDataLen = 0;
            var cacheMaxLen = caches[cacheName][InvoiceFieldData.MinLengthFieldName];
            if (cacheMaxLen.Contains(","))
                maxDataLen = Convert.ToInt32(cacheMaxLen.Split(',')[0]);
            else if (cacheMaxLen.Equals("MAX"))
                maxDataLen = 0;
            else
                maxDataLen = Convert.ToInt32(cacheMaxLen);
            return maxDataLen;
        }

        /// <summary>
        /// Compares split max and min specs and returns a code, or an empty string when they fit,
        /// when either array is null, or when any exception occurs, since the catch swallows it and
        /// stemp is still empty.
        /// </summary>
        private string CheckDataLenth(string[] maxLenList, string[] minLenList)
        {
            int intMax;
            int intMin;
            string stemp = "";

            try
            {
                if (maxLenList != null && minLenList != null)
                {
                    // A one-part max against a two-part min is reported without comparing any
                    // values.
                    if (maxLenList.Length == 1 && minLenList.Length == 2)
                    {
                        stemp = "fpzt";
                    }
                    else if (maxLenList.Length >= 1 && minLenList.Length == 1)
                    {
                        // maxLenList[1] is read only when present; a single max entry is compared
                        // as a whole length.
                        intMax = maxLenList.Length > 1 ? maxLenList[0].AsInt() - maxLenList[1].AsInt() - 1 : maxLenList[0].AsInt();
                        // With max {"10","2"}, intMax is 10-2-1 = 7, so min {"8"} is reported; a
                        // single max {"6"} against min {"8"} is reported as well.
                        if (minLenList[0].AsInt() > intMax)
                        {
                            stemp = "fpzt";
                        }
                    }
                    else
                    {
                        // The remaining case needs at least two parts in each array; with fewer,
                        // indexing throws and the result is empty. For min {"5","2"} and max
                        // {"7","2"}, intMin is 5+2+1 = 8 > 7, giving the first code.
                        intMin = minLenList[0].AsInt() + minLenList[1].AsInt() + 1;
                        if (intMin > maxLenList[0].AsInt())
                        {
                            stemp = "fpztcd";
                        }
                        else if (minLenList[0].AsInt() > maxLenList[0].AsInt() - maxLenList[1].AsInt() - 1)
                        {
                            // For min {"8","1"} and max {"10","2"}, intMin is 10, which is not
                            // above 10, but 8 > 10-2-1 = 7, so this code is returned; min
                            // {"4","3"} against the same max falls through to the last check,
                            // where 3 > 2.
                            stemp = "fpzt";
                        }
                        else if (minLenList[1].AsInt() > maxLenList[1].AsInt())
                        {
                            stemp = "fpztcd";
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return stemp;
        }



        /// <summary>
        /// Wait, Succeed and any status other than Proceed and Error share one image, while Proceed
        /// and Error each have their own.
        /// </summary>
        public void SetCheckStatusIco()
        {
            BitmapImage bitmapImage;
            CheckStatus checkStatus = this.CheckStatus;
            if (checkStatus == CheckStatus.Wait)
            {
                bitmapImage = new BitmapImage(new Uri("../Images/dxz.png", UriKind.Relative));//待选择
            }
            else if (checkStatus == CheckStatus.Succeed)
            {
                //检测成功
                bitmapImage = new BitmapImage(new Uri("../Images/dxz.png", UriKind.Relative));
            }
            else if (checkStatus == CheckStatus.Proceed)
            {
                bitmapImage = new BitmapImage(new Uri("../Images/zzzx.png", UriKind.Relative));//正在执行
            }
            else if (checkStatus != CheckStatus.Error)
            {
                bitmapImage = new BitmapImage(new Uri("../Images/dxz.png", UriKind.Relative));
            }
            else
            {
                bitmapImage = new BitmapImage(new Uri("../Images/dqrzp.png", UriKind.Relative));
            }
            DownItem downItem = DownItem;
            // 设置条件 updates only ImageContent_tj, 执行下载 only ImageContent_zx, 下载结束 only
            // ImageContent_jg, and any other value, such as 空, updates all three.
            if (downItem != DownItem.设置条件)
            {
                if (downItem == DownItem.执行下载)
                {
                    this.ImageContent_zx.Source = bitmapImage;
                    return;
                }
                if (downItem != DownItem.下载结束)
                {
                    this.ImageContent_tj.Source = bitmapImage;
                    this.ImageContent_jg.Source = bitmapImage;
                    this.ImageContent_zx.Source = bitmapImage;
                    return;
                }
                this.ImageContent_jg.Source = bitmapImage;
                return;

            }
            else
            {
                this.ImageContent_tj.Source = bitmapImage;
                return;

            }
        }


        /// <summary>
        /// 处理飞票
        /// </summary>
        private void InfoDetect()
        {
            // These values are set before any query and are not reset when the method returns,
            // whether it returns by error or by success.
            CheckStatus = CheckStatus.Proceed;
            DownItem = DownItem.执行下载;
            IsFlyInfoDetect = true;
            try
            {
                if (this._duplicateCheckNumbers.Count > 0)
                {
                    //超量飞票分批检测
                    while (this._duplicateCheckNumbers.Count > ETRIMP_Common.GlobalSystemParam.FpInfoDetectMaxCount)
                    {
                        // Each pass takes the first FpInfoDetectMaxCount numbers. With a limit of
                        // 100 and 250 numbers, two full slices are sent here and the last 50 go to
                        // the final query below.
                        var slice_fpmsList = this._duplicateCheckNumbers.GetRange(0, ETRIMP_Common.GlobalSystemParam.FpInfoDetectMaxCount);

                        Dictionary<string, string> js_dic = BizLogic.FpExistQuery(slice_fpmsList);
                        // An ERROR entry ends the whole run. The current slice and later numbers
                        // stay in _duplicateCheckNumbers, while the inserts for slices already
                        // sent have been executed.
                        if (js_dic.ContainsKey("ERROR"))
                        {
                            FailReason = js_dic["ERROR"];
                            return;
                        }

                        var json = js_dic["TABLE"];
                        var js_fpdm_List = JsonConvert.DeserializeObject<List<FpExistCheckEntity>>(json);

                        var sqlList = new List<string>();

                        js_fpdm_List.ForEach(item =>
                        {
                            var sql = SeldaLix.Strings.InsertInspectTaxInformations(item, UserInfo.tjr_gh);
                            sqlList.Add(sql);
                        });

                        // Statements run before the slice is removed, so an exception here leaves
                        // the slice in the list and goes to the catch below.
                        DataLogic.ExcuteSql(sqlList);

                        //检验过的数据将其移除
                        this._duplicateCheckNumbers.RemoveRange(0, ETRIMP_Common.GlobalSystemParam.FpInfoDetectMaxCount);
                    }

                    // The remainder, at most FpInfoDetectMaxCount numbers, is queried once and is
                    // not removed from the list afterwards.
                    var fp_dic = BizLogic.FpExistQuery(this._duplicateCheckNumbers);
                    if (fp_dic.ContainsKey("ERROR"))
                    {
                        FailReason = fp_dic["ERROR"];
                    }
                    else
                    {
                        var fp_json = fp_dic["TABLE"];
                        var fp_list = JsonConvert.DeserializeObject<List<FpExistCheckEntity>>(fp_json);

                        var sqlList = new List<string>();

                        fp_list.ForEach(item =>
                        {
                            var sql = SeldaLix.Strings.InsertInspectTaxInformations(item, UserInfo.tjr_gh);
                            sqlList.Add(sql);
                        });

                        DataLogic.ExcuteSql(sqlList);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one from a missing TABLE key or from deserialising it,
                // replaces FailReason with this fixed message.
                LogHelper.LogError(ex, "飞票监测异常");
                FailReason = "飞票检测完成，飞票检测异常。";
            }
        }
        /// <summary>
        /// 开启查验线程
        /// </summary>
        private void BeginCodeCheck()
        {
            // Returns without touching any state while a previous run is still busy or when no
            // file is chosen.
            if (this.Worker != null && this.Worker.IsBusy)
            {
                return;
            }
            if (string.IsNullOrEmpty(this.ImportFilePath))
            {
                return;
            }
            this.ErrowDetailVisibility = Visibility.Collapsed;
            this.ImportDataList.Clear();
            this.ImportDataCollections.Clear();
            this._unzipFileName = "";
            this._unzipFolder = "";
            this._workingFilePath = this.ImportFilePath;
            this._rowsRead = this._rowsRefused = 0;
            CheckStatus = CheckStatus.Wait;
            DownItem = DownItem.空;
            // The icon is refreshed while DownItem is 空, so all three image controls show the Wait
            // image before the next step is set.
            SetCheckStatusIco();
            DownItem = DownItem.设置条件;
            CheckStatus = CheckStatus.Proceed;

            try
            {
                // The extension is lower-cased first, so ".ZIP" also counts; any other extension
                // is treated as a workbook.
                if (Path.GetExtension(this.ImportFilePath).ToLowerInvariant() == ".zip")  //zip文件导入
                {
                    this._unzipFolder = FileHelper.GetAvailabeImportDirectory();
                    try
                    {

                        // Only the first entry returned by unZipFile is used. An exception here is
                        // logged and reported as an empty archive, and the worker is not started.
                        this._unzipFileName = FolderZip.unZipFile(this._workingFilePath, this._unzipFolder, false)[0];


                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex, "发票导入遇到未预料的错误");

                        this.ErrorTextBuilder.Append("选择的ZIP文件为空");
                        return;
                    }
                    // From here _workingFilePath points at the unpacked copy, not the chosen archive.
                    this._workingFilePath = Path.Combine(this._unzipFolder, this._unzipFileName);

                }
                else //Excel文件导入
                {
                    // The workbook is copied into the import directory, overwriting any file there
                    // with the same name, so the worker reads the copy.
                    this._workingFilePath = Path.Combine(FileHelper.GetAvailabeImportDirectory(), Path.GetFileName(this.ImportFilePath));
                    File.Copy(this.ImportFilePath, this._workingFilePath, true);
                }
                //开始校验
                this.Worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // A failure while copying or starting the worker sets IsImportSuccess to false and
                // appends a message; the exception itself is only logged.
                LogHelper.LogError(ex, "发票导入遇到未预料的错误");

                this.ErrorTextBuilder.Append("导入失败：该文件已经损坏或者数据类型不匹配。");
                IsImportSuccess = false;
            }
        }
        #endregion
    }
}
