/*
 * Normalizes a dictionary of invoice rows in place, then flags rows by matching them against the
 * cmcode and tdcode tables. Row fields are keyed by strings from DecryptPayloadText, so below a
 * number such as 11708 means the key produced for that id. The method first blocks until dataReady
 * is set. It then fills missing mapped fields, reformats date fields and pads the month field to
 * two digits (e.g. "3" becomes "03"). Paired fields fill each other, and values are copied from
 * rows found by FindCustomsRow and FindTradeRow; four LINQ joins then choose which rows to mark,
 * and tax-rebate settings can set or clear the last mark.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using MiroMex;
using TelriRix.Model;
using ElraDor.Helper;
using ElraDor.Model;
using WelveLio;
using MahApps.Metro;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using TelriRix;
using HtmlAgilityPack;
using System.Windows.Controls;

namespace TelriRix.ViewModel
{
    public partial class AICustomsAndInvoiceDownloadVM : ObservableObject
    {
        #region 数据校验以及发票整理
        /// <summary>
        /// 数据校验以及发票整理
        /// </summary>
        /// <param name="dicInvoiceInfo"></param>
        /// <returns></returns>
        private bool NormalizeDeclarationRows(Dictionary<string, Dictionary<string, object>> dicInvoiceInfo)
        {
            // 额外添加语句如果未有响应则一直阻断
            while (!this.dataReady)
            {
                // Polls every 500 ms on the calling thread and does not go on while dataReady
                // stays false, so another part of the class must set it.
                Thread.Sleep(500);
            }
            // Any exception below is caught, logged and turned into false, including
            // KeyNotFoundException from indexing a field that is neither in the row nor in
            // columnMappings; rows handled before the failure keep their changes.
            try
            {
                //循环数据类型转换
                foreach (var tempDicInvoice in dicInvoiceInfo.Values)
                {
                    // Each mapping value is itself a dictionary: its 2666 entry names the row
                    // field and its 19338 entry holds the type text, which is upper-cased before
                    // the Contains check.
                    foreach (var dicDataType in this.columnMappings.Values)
                    {
                        // Adding missing mapped fields as empty strings lets every mapped field be
                        // indexed later without throwing.
                        if (!tempDicInvoice.ContainsKey(dicDataType[Resources2.CryptoHelper.DecryptPayloadText(2666)]))
                        {
                            tempDicInvoice.Add(dicDataType[Resources2.CryptoHelper.DecryptPayloadText(2666)], string.Empty);
                        }
                        //判断日期类型
                        if (dicDataType[Resources2.CryptoHelper.DecryptPayloadText(19338)].ToUpper().Contains(Resources2.CryptoHelper.DecryptPayloadText(27342)))
                        {
                            if (!string.IsNullOrEmpty(tempDicInvoice[dicDataType[Resources2.CryptoHelper.DecryptPayloadText(2666)]].ToString()))
                            {
                                DateTime CustomsOrInvoiceDate;

                                // TryParse uses the current culture; text it cannot parse is left
                                // as it was, and a parsed date is rewritten in the 2058 format.
                                if (DateTime.TryParse(tempDicInvoice[dicDataType[Resources2.CryptoHelper.DecryptPayloadText(2666)]].ToString(), out CustomsOrInvoiceDate))
                                {
                                    tempDicInvoice[dicDataType[Resources2.CryptoHelper.DecryptPayloadText(2666)]] = CustomsOrInvoiceDate.ToString(Resources2.CryptoHelper.DecryptPayloadText(2058));
                                }
                            }
                            else
                            {
                                // An empty date field gets the fixed 2558 text instead of staying
                                // empty.
                                tempDicInvoice[dicDataType[Resources2.CryptoHelper.DecryptPayloadText(2666)]] = Resources2.CryptoHelper.DecryptPayloadText(2558);
                            }
                        }
                    }
                    //月
                    tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(2916)] = tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(2916)].ToString().PadLeft(2, '0');


                    // Copied only when the source key exists, so rows without it keep any earlier
                    // value in 27598.
                    if (tempDicInvoice.ContainsKey(Resources2.CryptoHelper.DecryptPayloadText(11870)))
                    {
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27598)] = tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(11870)];
                    }


                    // 11708 and 26818 fill each other: if only one is empty it takes the other's
                    // value, and if both are empty both stay empty.
                    if (string.IsNullOrEmpty(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString()))
                    {
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(11708)] = tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(26818)];
                    }

                    if (string.IsNullOrEmpty(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString()))
                    {
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(26818)] = tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(11708)];
                    }


                    #region HS编码处理
                    // Fields 11724 and 27114 are filled from the customs row only when one is
                    // found; otherwise their previous values remain.
                    DataRow drZB = this.FindCustomsRow(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(11708)].ToString());
                    if (drZB != null)
                    {
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(11724)] = drZB[Resources2.CryptoHelper.DecryptPayloadText(11724)].ToString();
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27114)] = drZB[Resources2.CryptoHelper.DecryptPayloadText(11740)].ToString();
                    }
                    DataRow drZX = this.FindCustomsRow(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(26818)].ToString());
                    // Field 27030 is filled from the table only while it is empty, so a value
                    // already in the row wins.
                    if (string.IsNullOrEmpty(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27030)].ToString()) && drZX != null)
                    {
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27030)] = drZX[Resources2.CryptoHelper.DecryptPayloadText(11724)].ToString();
                    }
                    #endregion
                    // The 3342 column of the trade row is copied unconditionally.
                    DataRow drCode = this.FindTradeRow(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(12042)].ToString());
                    tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(3342)] = drCode[Resources2.CryptoHelper.DecryptPayloadText(3342)].ToString();
                    tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27980)] = string.Empty;//商品标记清空
                    tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(26162)] = string.Empty;
                    // Both quantity fields get the same 17650 constant.
                    tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(24124)] = Resources2.CryptoHelper.DecryptPayloadText(17650); // 源申报数量
                    tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(16258)] = Resources2.CryptoHelper.DecryptPayloadText(17650);//申报数量
                                                                                         //计量单位
                    if (string.IsNullOrEmpty(tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27998)].ToString()))
                    {
                        // The unit field falls back to the 28016 value only when empty.
                        tempDicInvoice[Resources2.CryptoHelper.DecryptPayloadText(27998)] = Resources2.CryptoHelper.DecryptPayloadText(28016);
                    }
                }

                #region 去重发票表体数据
                var arrInvoice = dicInvoiceInfo.Values;
                // Distinct uses the default equality of Dictionary, which is reference equality,
                // so a row matched by several cmcode rows is yielded and marked once.
                var qinvoice = arrInvoice
                    .Join(this.cmcode.AsEnumerable(), GetInvoiceJoinKey, GetCmCodeFromRow, CreateDictRowPair)
                    .Where(IsActiveInDateRange)
                    .Select(GetRecordFromPair)
                    .Distinct();

                //对发票正表数据根据条件进行去重
                foreach (var invoicetempp in qinvoice)
                {
                    // Rows not matched keep whatever value 16220 already had.
                    invoicetempp[Resources2.CryptoHelper.DecryptPayloadText(16220)] = Resources2.CryptoHelper.DecryptPayloadText(16232);
                }

                // This query first keeps rows that pass IsFieldEmpty, and it marks 16238 rather
                // than 16220, with the same value.
                var qdisrenctinvoicenpm = dicInvoiceInfo.Values
                    .Where(IsFieldEmpty)
                    .Join(this.cmcode.AsEnumerable(), GetTrimmedCode, ReadStringFromObject, CreateRowPair)
                    .Where(IsPendingInDateRange)
                    .Select(GetRecordData)
                    .Distinct();

                //对发票正表数据根据条件进行去重
                foreach (var invoicetempp in qdisrenctinvoicenpm)
                {
                    invoicetempp[Resources2.CryptoHelper.DecryptPayloadText(16238)] = Resources2.CryptoHelper.DecryptPayloadText(16232);
                }

                // A row is marked only if it matches both a cmcode row and a tdcode row and then
                // passes IsEligibleForExport.
                var qdisrenctproductInvoiceMaterial = dicInvoiceInfo.Values
                    .Where(IsRecordIncluded)
                    .Join(this.cmcode.AsEnumerable(), GetTrimmedValue, ReadTrimmedString, CreateRecordPair)
                    .Join(this.tdcode.AsEnumerable(), GetTrimmedKey, ReadKeyFromObject, CreateNestedRowPair)
                    .Where(IsEligibleForExport)
                    .Select(GetNestedRecord)
                    .Distinct();

                //对发票正表数据根据条件进行去重
                foreach (var invoicetempp in qdisrenctproductInvoiceMaterial)
                {
                    invoicetempp[Resources2.CryptoHelper.DecryptPayloadText(16238)] = Resources2.CryptoHelper.DecryptPayloadText(16232);
                }

                // qexist marks nothing here; the query is deferred, so Count() and the foreach
                // below each run the joins again.
                var qexist = dicInvoiceInfo.Values
                    .Where(HasValue)
                    .Join(this.cmcode.AsEnumerable(), GetTrimmedText, ReadTextFromObject, CreateDictPair)
                    .Join(this.tdcode.AsEnumerable(), GetTrimmedRecordKey, ReadRecordKeyFromObject, CreateFilteredRowPair)
                    .Where(IsFilteredRecordValid)
                    .Select(GetFilteredRecord)
                    .Distinct();

                #endregion

                #region 验证常规物料和监管物料的税号是否设置了退税属性
                // When no row qualifies, the tax-rebate settings are not loaded at all.
                if (qexist.Count() > 0)
                {
                    DataCheckTdcodeModel dataCheckTdcodeModel;
                    var taxRebateTdcodes = new TaxRebateTdcodeHolder();
                    taxRebateTdcodes.Records = new List<DataCheckTdcodeModel>();
                    // Records starts empty and is filled by passing each entry from
                    // GetIsTaxRebateByTdcodes to ParseLine.
                    var lstIsTaxRebate = new OptionXmlCommon().GetIsTaxRebateByTdcodes();//获取已经设置为退税属性的商品编码
                    lstIsTaxRebate.ForEach(taxRebateTdcodes.ParseLine);
                    var tdcodeFilter = new TdcodeFilter();
                    tdcodeFilter.LineParser = taxRebateTdcodes;
                    // One filter is reused, and Values is swapped for each row so that
                    // MatchesTdcode compares records against the current row.
                    foreach (var tempDicInvoice in qexist)
                    {
                        tdcodeFilter.Values = tempDicInvoice;
                        // Only the first matching record counts; with no match, the row's 16238
                        // mark stays as the earlier queries left it.
                        dataCheckTdcodeModel = taxRebateTdcodes.Records.Where(tdcodeFilter.MatchesTdcode).FirstOrDefault();
                        if (dataCheckTdcodeModel != null)
                        {
                            // With isSetting true and IsTaxRebate false, mark 16238 is set; a
                            // rebate record, or one with isSetting false, clears it. Because this
                            // runs after the material queries, it overrides their marks.
                            if (dataCheckTdcodeModel.isSetting)
                            {
                                if (!dataCheckTdcodeModel.IsTaxRebate)
                                {
                                    tdcodeFilter.Values[Resources2.CryptoHelper.DecryptPayloadText(16238)] = Resources2.CryptoHelper.DecryptPayloadText(16232);
                                }
                                else
                                {
                                    tdcodeFilter.Values[Resources2.CryptoHelper.DecryptPayloadText(16238)] = "";
                                }
                            }
                            else
                            {
                                tdcodeFilter.Values[Resources2.CryptoHelper.DecryptPayloadText(16238)] = "";
                            }
                        }
                    }
                }
                #endregion
                // Results live in the passed dictionaries; true only says that no exception
                // occurred.
                return true;
            }

            catch (Exception ex)
            {
                // Logged with the fixed 27494 message before returning false.
                CommonFunctions.WriteExceptionLog(ex, Resources2.CryptoHelper.DecryptPayloadText(27494));
                return false;
            }
        }
        #endregion
    }
}
