/*
 * Validates and normalises the rows of an imported invoice XML, given as dictionaries of field
 * name to value, and mutates each row in place. It first waits for isCodeTableLoaded, then passes
 * over every row: it adds missing fields, rewrites dates, checks flags, lengths, quantities and
 * codes, fills values from declaration and trade-mode lookups, and sets defaults. Each problem
 * appends a row-numbered line to isRightMsgSb. Four LINQ joins against cmcode and tdcode then set
 * JGFS or BZ on matching rows. The method returns true only when the builder is still empty; that
 * includes any text it already held before the call.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using WelveLio;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CaldaNia;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        /// <summary>
        /// Returns false if any message is in isRightMsgSb afterwards, or if an exception is
        /// caught; rows keep whatever changes were made before the failure.
        /// </summary>
        private bool CheckReadInXmlDataSource(StringBuilder isRightMsgSb, Dictionary<string, Dictionary<string, string>> readInXmlSource)
        {
            bool bRet = false;
            try
            {
                #region 检查导入形式发票xml源数据
                // Blocks the calling thread, polling every 500 ms with no timeout, until
                // isCodeTableLoaded turns true, so the lookups and joins below run only after that
                // flag is set.
                while (!isCodeTableLoaded)
                {
                    Thread.Sleep(500);
                }
                int rowIndex = 2;
                // Each array starts with "", so an empty value passes its membership check; only a
                // non-empty value outside the listed options is reported.
                string[] IEFlagArr = new string[] { "", OptionXmlCommon.SysOptionIEFlag_Import, OptionXmlCommon.SysOptionIEFlag_ImportFree, OptionXmlCommon.SysOptionIEFlag_ImportPresent };
                string[] decTypeFlagArr = new string[] { "", OptionXmlCommon.SysOptionIEFlag_Import, OptionXmlCommon.SysOptionIEFlag_ImportPresent };
                string[] tradeModeArr = new string[] { "", OptionXmlCommon.SysOptionIEFlag_Import, OptionXmlCommon.SysOptionIEFlag_ImportPresent };
                //1单证数据检查
                //2单行数据检查
                foreach (Dictionary<string, string> readInGoodsItem in readInXmlSource.Values)
                {
                    // Adds every field named in XmlDataFieldList to the row as "" if it is absent,
                    // so the indexers below do not throw KeyNotFoundException for those names. Any
                    // other name read later that is still absent throws and ends in the catch
                    // block.
                    foreach (Dictionary<string, string> xmlDataField in XmlDataFieldList.Values)
                    {
                        if (!readInGoodsItem.ContainsKey(xmlDataField["FIELDNAME"]))
                        {
                            readInGoodsItem.Add(xmlDataField["FIELDNAME"], "");
                        }
                        // Applies to any field whose DATATYPE contains "DATE", ignoring case.
                        if (xmlDataField["DATATYPE"].ToUpper().Contains("DATE"))
                        {
                            if (!string.IsNullOrEmpty(readInGoodsItem[xmlDataField["FIELDNAME"]].ToString()))
                            {
                                DateTime dtTemp;
                                // TryParse uses the current culture; a value it cannot parse is
                                // left exactly as read.
                                bool isDateTime = System.DateTime.TryParse(readInGoodsItem[xmlDataField["FIELDNAME"]].ToString(), out dtTemp);
                                if (isDateTime)
                                {
                                    // A parsed value is rewritten in yyyy-MM-dd form, e.g.
                                    // "2/3/2021 10:00" becomes "2021-02-03" under an en-US
                                    // culture.
                                    readInGoodsItem[xmlDataField["FIELDNAME"]] = dtTemp.ToString("yyyy-MM-dd");
                                }
                            }
                            else
                            {
                                // An empty date field is set to "0001-01-01" rather than left
                                // blank.
                                readInGoodsItem[xmlDataField["FIELDNAME"]] = "0001-01-01";
                            }
                        }
                    }
                    #region 单证检查
                    // Pads to two characters: "1" becomes "01" and "" becomes "00"; values of two
                    // or more characters are unchanged.
                    readInGoodsItem["I_E_FLAG"] = readInGoodsItem["I_E_FLAG"].ToString().PadLeft(2, '0');
                    if (readInGoodsItem["I_E_FLAG"].ToString().Equals(OptionXmlCommon.SysOptionIEFlag_Export) || readInGoodsItem["I_E_FLAG"].ToString().Equals(OptionXmlCommon.SysOptionIEFlag_ExportFree))
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：IEFLAG为进口，非进口，", rowIndex));
                    }
                    // Reported only when both numbers are empty; if just one is empty it is filled
                    // from the other below.
                    if (string.IsNullOrEmpty(readInGoodsItem["BILL_NO"].ToString()) && string.IsNullOrEmpty(readInGoodsItem["INVT_NO"].ToString()))
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：INVT_NO/BILL_NO为空，", rowIndex));
                    }
                    // This check reads the key "IEFLAG", which is a different key from the
                    // "I_E_FLAG" padded above.
                    if (!IEFlagArr.Contains(readInGoodsItem["IEFLAG"].ToString()))
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：IEFLAG存在异常值，", rowIndex));
                    }
                    if (!decTypeFlagArr.Contains(readInGoodsItem["DECLTRNO_TYPE_CODE"].ToString()))
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：DECLTRNO_TYPE_CODE存在异常值，", rowIndex));
                    }
                    if (!tradeModeArr.Contains(readInGoodsItem["TRADE_MODE"].ToString()))
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：TRADE_MODE存在异常值，", rowIndex));
                    }
                    // Uses object Equals on the stored string, so it is an ordinal, case-sensitive
                    // comparison; a non-positive TRANSF_AMT is reported only for this flag value.
                    if (readInGoodsItem["IEFLAG"].Equals(OptionXmlCommon.SysOptionIEFlag_ImportFree) && CommonFunctions.ToDecimal(readInGoodsItem["TRANSF_AMT"].ToString()) <= 0)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：发票差额分摊金额为0（TRADE_MODE=9610时校验发票差额分摊金额）", rowIndex));
                    }
                    if (!string.IsNullOrEmpty(readInGoodsItem["INVT_NO"].ToString()))
                    {
                        // Valid lengths are 8 to 12 inclusive; for example, 7 or 13 characters are
                        // reported, while 8 and 12 pass.
                        if (readInGoodsItem["INVT_NO"].ToString().Length < 8 || readInGoodsItem["INVT_NO"].ToString().Length > 12)
                        {
                            isRightMsgSb.AppendLine(string.Format("第{0}行：ini_no(发票编号/报关清单编号)长度有误……", rowIndex));
                        }
                    }
                    if (!string.IsNullOrEmpty(readInGoodsItem["BILL_NO"].ToString()))
                    {
                        if (readInGoodsItem["BILL_NO"].ToString().Length < 8 || readInGoodsItem["BILL_NO"].ToString().Length > 12)
                        {
                            isRightMsgSb.AppendLine(string.Format("第{0}行：BILL_NO(提单编号)长度有误……", rowIndex));
                        }
                    }
                    // Cross-fills the two numbers: an empty BILL_NO takes INVT_NO, then an empty
                    // INVT_NO takes BILL_NO. If both are empty, both stay empty.
                    if (string.IsNullOrEmpty(readInGoodsItem["BILL_NO"].ToString()))
                    {
                        readInGoodsItem["BILL_NO"] = readInGoodsItem["INVT_NO"];
                    }
                    if (string.IsNullOrEmpty(readInGoodsItem["INVT_NO"].ToString()))
                    {
                        readInGoodsItem["INVT_NO"] = readInGoodsItem["BILL_NO"];
                    }
                    // When a declaration row matches BILL_NO, its currency overwrites TRADE_CURR_F
                    // and its TRADE_TOTAL_F is stored under TRADE_TOTAL.
                    DataRow transf = FindDeclareRow(readInGoodsItem["BILL_NO"].ToString());
                    if (transf != null)
                    {
                        readInGoodsItem["TRADE_CURR_F"] = transf["TRADE_CURR_F"].ToString();
                        readInGoodsItem["TRADE_TOTAL"] = transf["TRADE_TOTAL_F"].ToString();
                    }
                    // A second lookup by INVT_NO is used only to fill BILL_DATE_F when that field
                    // is still empty after the date normalisation above.
                    DataRow trans = FindDeclareRow(readInGoodsItem["INVT_NO"].ToString());
                    if (string.IsNullOrEmpty(readInGoodsItem["BILL_DATE_F"].ToString()) && trans != null)
                    {
                        readInGoodsItem["BILL_DATE_F"] = trans["BILL_DATE_F"].ToString();
                    }
                    //检验贸易方式中的代码
                    if (!string.IsNullOrEmpty(readInGoodsItem["TRADEMODE"].ToString()))
                    {
                        // A trade mode that is found also supplies TRADEMODE_NAME; one that is not
                        // found only adds a message, and the name stays as read.
                        DataRow tradeModeByTdcode = FindTradeModeRow(readInGoodsItem["TRADEMODE"].ToString());
                        if (tradeModeByTdcode == null)
                        {
                            isRightMsgSb.AppendLine(string.Format("第{0}行：在监管代码表【贸易方式表】中不存在该代码", rowIndex));
                        }
                        else
                        {
                            readInGoodsItem["TRADEMODE_NAME"] = tradeModeByTdcode["TRADEMODE_NAME"].ToString();
                        }
                    }
                    //校验国家代码
                    DataRow tradeCountryByTdcode = FindCodeRow(readInGoodsItem["TRADE_COUNTRY"].ToString());
                    // Unlike the currency, customs-area and origin checks, this lookup is not
                    // skipped for an empty TRADE_COUNTRY, so an empty value is reported whenever
                    // FindCodeRow returns null for it.
                    if (tradeCountryByTdcode == null)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：在监管代码表【国家或地区表】中不存在该代码", rowIndex));
                    }
                    //校验关区
                    DataRow entryIdByTdcode = FindCodeRow(readInGoodsItem["ENTRY_ID"].ToString());
                    if (!string.IsNullOrEmpty(readInGoodsItem["ENTRY_ID"].ToString()) && entryIdByTdcode == null)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：在监管代码表【关区表】中不存在该代码", rowIndex));
                    }
                    //校验币种
                    DataRow currByTdcode = FindCodeRow(readInGoodsItem["TRADE_CURR"].ToString());
                    if (!string.IsNullOrEmpty(readInGoodsItem["TRADE_CURR"].ToString()) && currByTdcode == null)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：在监管代码表【币制表】中不存在该代码", rowIndex));
                    }
                    DataRow originCountryByTdcode = FindCodeRow(readInGoodsItem["ORIGIN_COUNTRY"].ToString());
                    if (!string.IsNullOrEmpty(readInGoodsItem["ORIGIN_COUNTRY"].ToString()) && originCountryByTdcode == null)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：在监管代码表中不存在该代码", rowIndex));
                    }
                    // Clears ENTRY_NO and I_E_DATE and sets CHECK_FLAG and PRINT_NATUI to "1" on
                    // every row, whatever the row held before.
                    readInGoodsItem["ENTRY_NO"] = string.Empty;
                    readInGoodsItem["I_E_DATE"] = string.Empty;
                    readInGoodsItem["CHECK_FLAG"] = "1";
                    readInGoodsItem["PRINT_NATUI"] = "1";
                    if (string.IsNullOrEmpty(readInGoodsItem["INPUT_CODE"].ToString()))
                    {
                        // A default input code is filled in only when the row has none.
                        readInGoodsItem["INPUT_CODE"] = OptionXmlCommon.getInpoutCode();
                    }
                    // Quantity and unit price are each reported when their decimal value equals
                    // zero. A negative value is not reported by these two checks.
                    if (CommonFunctions.ToDecimal(readInGoodsItem["COUNTNUMBER"].ToString()) == 0)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：实际数量问题：实际数量为0，无法申报", rowIndex));
                    }
                    if (CommonFunctions.ToDecimal(readInGoodsItem["UNIT_PRICE"].ToString()) == 0)
                    {
                        isRightMsgSb.AppendLine(string.Format("第{0}行：单价信息有误", rowIndex));
                    }
                    #endregion
                    rowIndex++;
                }

                //校验监管方式
                var lst = readInXmlSource.Values
                   .Join(cmcode.AsEnumerable(), q => q["TRADEMODE"].ToString(), q => q.Field<string>("CMCODE_CODE"), (q, r) => new
                   {
                       dSource = q,
                       djr = r
                   }).Where(q => q.djr.Field<string>("CMCODE_TABL").ToUpper() == "TRADE_MODE_CODE" && q.djr.Field<string>("VALID_FLAG").ToString().Equals("1") && q.djr.Field<string>("INUSE_FLAG").ToString().Equals("1"))
                   .Select(q => q.dSource)
                   .Distinct();
                // Rows kept by that join get JGFS set to "失效"; other rows keep their JGFS
                // unchanged.
                foreach (Dictionary<string, string> itm in lst)
                {
                    itm["JGFS"] = "失效";
                }

                //校验中文描述
                var lst1 = readInXmlSource.Values
                   .Where(q => !string.IsNullOrEmpty(q["GDECD"].ToString()))
                   .Join(cmcode.AsEnumerable(), q => q["GDECD"].ToString(), q => q.Field<string>("CMCODE_CODE"), (q, r) => new
                   {
                       dSource = q,
                       djr = r
                   }).Where(q => q.djr.Field<string>("CMCODE_TABL").ToUpper() == "HS_CODE" && q.djr.Field<string>("VALID_FLAG").ToString().Equals("1") && q.djr.Field<string>("INUSE_FLAG").ToString().Equals("1"))
                   .Select(q => q.dSource)
                   .Distinct();
                foreach (Dictionary<string, string> itm in lst1)
                {
                    itm["BZ"] = "失效";
                }

                //校验准备检验项目
                var lst2 = readInXmlSource.Values
                   .Where(q => !string.IsNullOrEmpty(q["GDECD"].ToString()))
                   .Join(cmcode.AsEnumerable(), q => q["GDECD"].ToString(), q => q.Field<string>("CMCODE_CODE"), (q, r) => new
                   {
                       dSource = q,
                       djr = r
                   })
                   .Join(tdcode.AsEnumerable(), q => q.dSource["STATISTICALPROJECT"].ToString(), q => q.Field<string>("TDC_CCOD"), (q, r) => new
                   {
                       hsCode = q,
                       djr = r
                   }).Where(q => q.hsCode.djr.Field<string>("CMCODE_TABL").ToUpper() == "HS_CODE" && q.hsCode.djr.Field<string>("VALID_FLAG").ToString().Equals("1") && q.hsCode.djr.Field<string>("INUSE_FLAG").ToString().Equals("1")
                   && q.djr.Field<string>("TDC_TYPE").ToUpper() == "UNIT" && q.djr.Field<string>("USEDT").ToString().Equals("1"))
                   .Select(q => q.hsCode.dSource)
                   .Distinct();
                foreach (Dictionary<string, string> itm in lst2)
                {
                    itm["BZ"] = "失效";
                }

                //校验币制
                var lst3 = readInXmlSource.Values
                   .Where(q => !string.IsNullOrEmpty(q["GDECD"].ToString()))
                   .Join(cmcode.AsEnumerable(), q => q["GDECD"].ToString(), q => q.Field<string>("CMCODE_CODE"), (q, r) => new
                   {
                       dSource = q,
                       djr = r
                   })
                   .Join(tdcode.AsEnumerable(), q => q.dSource["TRADE_CURR"].ToString(), q => q.Field<string>("TDC_CCOD"), (q, r) => new
                   {
                       hsCode = q,
                       currRow = r
                   }).Where(q => q.hsCode.djr.Field<string>("CMCODE_TABL").ToUpper() == "HS_CODE" && q.hsCode.djr.Field<string>("VALID_FLAG").ToString().Equals("1") && q.hsCode.djr.Field<string>("INUSE_FLAG").ToString().Equals("1")
                   && q.currRow.Field<string>("TDC_TYPE").ToUpper() == "CURR" && q.currRow.Field<string>("USEDT").ToString().Equals("1"))
                   .Select(q => q.hsCode.dSource)
                   .Distinct();
                // The query is deferred: Count() runs the joins once, and the foreach below runs
                // them again.
                if (lst3.Count() > 0)
                {
                    List<DataCheckTdcodeModel> tdcodeCheckList = new List<DataCheckTdcodeModel>();
                    // Wraps each code returned by GetIsTaxRebateByTdcodes in a
                    // DataCheckTdcodeModel; the first model whose Tdcode equals a row's GDECD
                    // decides that row's BZ.
                    List<string> taxRebateTdcodes = new OptionXmlCommon().GetIsTaxRebateByTdcodes();
                    taxRebateTdcodes.ForEach(code => tdcodeCheckList.Add(new DataCheckTdcodeModel(code)));
                    foreach (Dictionary<string, string> itm in lst3)
                    {
                        DataCheckTdcodeModel checkModel = tdcodeCheckList.Where(m => m.Tdcode == itm["GDECD"].ToString()).FirstOrDefault();
                        if (checkModel != null)
                        {
                            // With isSetting true, BZ becomes "失效" when IsTaxRebate is false and
                            // "" when it is true. With isSetting false, BZ is cleared, which can
                            // undo a "失效" set by the two earlier HS_CODE passes. Rows with no
                            // matching model keep the BZ they had.
                            if (checkModel.isSetting)
                            {
                                if (!checkModel.IsTaxRebate)
                                {
                                    itm["BZ"] = "失效";
                                }
                                else
                                {
                                    itm["BZ"] = "";
                                }
                            }
                            else
                            {
                                itm["BZ"] = "";
                            }
                        }
                    }
                }
                #endregion

                // Judges the outcome by the builder's total length, so text put there by the
                // caller before this call also yields false.
                if (isRightMsgSb.Length > 0)
                {
                    bRet = false;

                }
                else
                {
                    bRet = true;
                }

            }
            catch (Exception ex)
            {
                // Logs the exception, then adds one general line to the builder so the caller
                // still sees a message with the false result.
                CommonFunctions.WriteExceptionLog(ex, "开始检查导入形式发票xml源数据");
                isRightMsgSb.AppendLine(string.Format("检查导入形式发票xml源数据发生异常"));
                bRet = false;
            }

            return bRet;
        }
    }
}
