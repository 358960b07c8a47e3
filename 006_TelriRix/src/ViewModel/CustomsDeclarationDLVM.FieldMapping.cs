/*
 * Turns a downloaded customs receipt package into one field dictionary per declaration.
 * LoadDeclarationRecords decrypts and unzips the package into the application's data folder. It
 * reads each extracted XML file into a DataSet and walks the rows of its publicdata table. For
 * each row it follows DicMathBgdFiled, which pairs a declaration field name with its source
 * column, and it converts a few fields through thirdPartyDownloader lookups. The records are
 * returned keyed by declaration number; on failure the exception is logged, reported through
 * ApplyDownloadOutcome or ShowErrorMessage, and the caller gets null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entities;
using ElraDor.Helper;
using EvmeBex;
using System.Xml;
using ETRIMP_Common;
using System.IO;
using System.Text;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        /// <summary>
        /// 海关数字段与报关单字段对应表
        /// </summary>
        public Dictionary<string, string> DicMathBgdFiled
        {
            // The table is built on first read and cached in downloadParams2. Assigning through
            // the setter replaces it, and assigning null makes the next read rebuild this default
            // table. Keys are declaration field names and must be unique, because Add throws on a
            // repeat. Values are publicdata column names and may repeat; for example, AgentCode
            // and AgentName both read RECEIVE_NAME.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (downloadParams2 == null)
                {
                    downloadParams2 = new Dictionary<string, string>();

                    // DeclRegNo is the only entry from which LoadDeclarationRecords takes the
                    // row's result key, and the loader splits its value into DeclRegNo and
                    // DeclRegChkCode.
                    downloadParams2.Add("DeclRegNo", "IE_CORRE_NO"); //报关单海关编码
                    downloadParams2.Add("IeFlag", "PE_BIZTYPE_CODE"); //进出口标志
                    downloadParams2.Add("IeDate", "IE_DATE"); //进出境日期
                    downloadParams2.Add("CorrCompanyCode", "AD_CODE"); //境外企业代码（如AEO)
                    downloadParams2.Add("AgentCode", "RECEIVE_NAME"); //申报单位海关编码
                    downloadParams2.Add("AgentName", "RECEIVE_NAME"); //申报单位名称
                    downloadParams2.Add("CorrCompanyName", "TRADE_CO_NAME"); //境外收发货人名称
                    downloadParams2.Add("TradeCode", "ORIGIN_OWNER_CODE"); //备案时单位编码
                    downloadParams2.Add("TradeName", "ORIGIN_OWNER_NAME"); //备案时单位名称
                    downloadParams2.Add("OwnerName", "OWNER_NAME"); //收发货人名称
                    downloadParams2.Add("IeType", "IE_TYPE_CODE"); //进出口页标志
                    downloadParams2.Add("OriginCountryCode", "ORIGIN_COUNTRY_CODE"); //原产国（地区）代码
                    downloadParams2.Add("CurrencyCode", "TRADE_CURR_CODE"); //货币代码
                    downloadParams2.Add("VeriNo", "CUSTOMS_FORM_NO"); //核销单编号
                    downloadParams2.Add("DeclCurrCode", "DECL_CURR_CODE"); //币制
                    downloadParams2.Add("BillWtNo", "BILL_NO"); //提运单号
                    downloadParams2.Add("TradeAreaCode", "TRADE_AREA_CODE"); //境内收发货人
                    downloadParams2.Add("TradeAreaName", "TRADE_AREA_NAME");//境内收发货人名称
                    downloadParams2.Add("DistrictCode", "DISTRICT_CODE"); //境内目的地/境内货源地
                    downloadParams2.Add("DeclEntPerNo", "DECL_PERSON_CIQ_NO"); //申报单位检验检疫注册登记号
                    downloadParams2.Add("ConvertRatio", "CONVERT_RATIO"); //折人民币汇率
                    downloadParams2.Add("OwnerSign", "OWNER_SIGN"); //收发货人检验检疫注册登记号
                    downloadParams2.Add("TransType", "TRAF_MODE_CODE"); //运输方式
                    downloadParams2.Add("TransName", "TRAF_MODE_NAME"); //运输方式名称
                    downloadParams2.Add("TransPno", "TRANS_PNO"); //派运工具编号
                    downloadParams2.Add("TradeCoScc", "TRADE_CO"); //统一社会信用代码
                    downloadParams2.Add("TransVoyageNo", "TRANS_VOYAGE_NO"); //运输工具航次号
                    downloadParams2.Add("TrafCountryCode", "TRAF_COUNTRY_CODE"); //抵运国
                    downloadParams2.Add("TrafPlaceCode", "TRAF_PLACE_EXIT_CODE"); //离境口岸
                    downloadParams2.Add("TradeMode", "TRAD_MODE_CODE"); //贸易方式
                    downloadParams2.Add("TrafPlaceName", "TRAF_PLACE_EXIT_NAME"); //离境口岸名称
                    downloadParams2.Add("EntyPlaceCode", "EXPORT_COM_CODE"); //出境关别
                    downloadParams2.Add("EntyPlaceCname", "EXPORT_COM_NAME"); //出境关别名称
                    downloadParams2.Add("ContainerMake", "CONTAINER_MAKE"); //报关单标记唛码
                    downloadParams2.Add("TradeCountry", "TRADE_COUNTRY"); //国外收发货人编号
                    // An empty column name marks a field with no source column, and
                    // LoadDeclarationRecords stores an empty string under such a key for every
                    // row.
                    downloadParams2.Add("DestinationCountryCode", "");// 目的国（地区）代码
                    downloadParams2.Add("QuitPlace", "QUIT_PLACE"); //入区落地/装货口岸
                    downloadParams2.Add("DestPlaceCode", "DESTINAT_COUNTRY"); //目的港
                    downloadParams2.Add("DestPlaceName", "DESTINAT_NAME"); //目的港名称
                    downloadParams2.Add("CutMode", "TRAD_MODE_CODE"); //征免方式
                    downloadParams2.Add("CustomsCode", "LOC_CUSTOMS_CODE"); //主管关区
                    downloadParams2.Add("CustomsName", "LOC_CUSTOMS_NAME"); //主管关区名称
                    downloadParams2.Add("InspOrgCode", "INSP_ORG_CODE"); //检疫流向
                    downloadParams2.Add("DestinationCountry", "");//目的国（地区）
                    downloadParams2.Add("InspOrgName", "INSP_ORG_NOTE"); //检疫流向名称
                    downloadParams2.Add("DutyMode", "DUTY_MODE_CODE"); //计征方式
                    downloadParams2.Add("TotalValue", "TOTAL_VALUE");
                    downloadParams2.Add("GrossWt", "DECL_TOTAL_WT"); //关单毛重
                    downloadParams2.Add("NetWt", "DECL_TOTAL_SUPWT1"); //关单净重
                    downloadParams2.Add("License", "LICENSE"); //许可证编号
                    downloadParams2.Add("PackKind", "PACK_KIND_CODE"); //包装种类
                    downloadParams2.Add("PackKindName", ""); //包装种类名称
                    downloadParams2.Add("TrafArriveDate", ""); //出发日期
                    downloadParams2.Add("PackNo", "PACK_NO"); //件数
                    downloadParams2.Add("StatArea", "PORT_CODE"); //申报口岸（关区代码）
                    downloadParams2.Add("GoodsSeqNo", "GODS_ORDER_NO"); //商品序号
                    downloadParams2.Add("ExitDate", ""); //出境日期
                    downloadParams2.Add("StartDestDate", ""); //启运日期
                    downloadParams2.Add("PartenerCountry", "TRADE_COUNTRY"); //贸易国别
                    downloadParams2.Add("CodeTs", "CODE_T_S"); //商品编号
                    downloadParams2.Add("GoodsName", "GOODS_NAME"); //商品名称
                    downloadParams2.Add("RealNo", ""); //实货账册注册号
                    downloadParams2.Add("GModel", "GOODS_MODEL"); //规格型号
                    downloadParams2.Add("DeclCount", "DECL_COUNT"); //申报数量
                    downloadParams2.Add("DeclPriceWord", ""); //原小写申报总价（文字版）
                    downloadParams2.Add("PartenerCode", "TRADE_CO"); //贸易代码
                    downloadParams2.Add("DeclTotal", "DECL_TOTAL"); //总价
                }
                return downloadParams2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { downloadParams2 = value; }
        }

        /// <summary>
        /// 解析海关回执文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, Dictionary<string, object>> LoadDeclarationRecords(string filePath)
        {
            // Declared outside the loop and reassigned by each using block, which disposes the
            // stream once that file has been read.
            FileStream fileStream = null;
            // xmlText has two roles: it holds the repaired XML text in the XmlException fallback,
            // and later the declaration number that keys each row's record.
            string xmlText = string.Empty;
            try
            {
                // The extraction folder sits under the application base directory. Per-file paths
                // are built below by plain concatenation, so this path must keep its trailing
                // backslash.
                string extractDir = AppDomain.CurrentDomain.BaseDirectory + @"data\CIQDataFile\";

                // Decryption runs on filePath before it is unzipped, and the unzip call returns
                // the names of the extracted files. A failure in either step ends the load here
                // with null and skips the outer handler's message.
                List<string> fileNames = null;
                try
                {
                    //解密CBC文件
                    CommonFunctions.DecodeCBCFile(filePath, GlobalSystemParam.New_Crypt_Key);
                    //解压zip文件
                    fileNames = FolderZip.unshfkZipFile(filePath, extractDir, false);
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "error");
                    ApplyDownloadOutcome("解密或解压文件失败");
                    return null;
                }

                // Currency types are queried once per package and passed to every GetBzValue
                // lookup below.
                IList<ExternalCurrencyType> ExternalCurrencyTypes = new DataOperate().Query<ExternalCurrencyType>("Select * From ExternalCurrencyType");

                Dictionary<string, Dictionary<string, object>> result = new Dictionary<string, Dictionary<string, object>>();
                DataSet dataSet = null;
                foreach (string fileName in fileNames)
                {
                    // The comparison is exact and case-sensitive, so a file named in another
                    // casing is parsed like a data file.
                    if (fileName.Equals("mycustoms.xml"))
                        continue;

                    // Each file gets a fresh DataSet so that one file's tables don't merge into
                    // the next; it is disposed at the end of that file's pass.
                    dataSet = new DataSet();
                    try
                    {
                        // The parameter filePath is overwritten with the extracted file's path,
                        // which the XmlException fallback also reads.
                        filePath = string.Format(@"{0}{1}", extractDir, fileName);

                        using (fileStream = new FileStream(filePath, FileMode.Open))
                        {
                            dataSet.ReadXml(fileStream);
                        }
                    }
                    catch (XmlException)
                    {
                        // Only an XmlException falls back to SolveXml, and the repaired text is
                        // encoded as UTF-8 before being parsed again. Any other read error, or a
                        // second XmlException here, escapes to the outer catch and aborts every
                        // remaining file.
                        xmlText = CommonFunctions.SolveXml(filePath);

                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(xmlText);
                        using (MemoryStream memoryStream = new MemoryStream(bytes))
                        {
                            dataSet.ReadXml(memoryStream);
                        }
                    }

                    // Every file must contain a publicdata table. Without one, Tables returns null
                    // and the Rows access throws, and the outer catch then discards all records
                    // gathered so far.
                    foreach (DataRow row in dataSet.Tables["publicdata"].Rows)
                    {
                        #region 一条海关回执数据

                        // Reset for each row so that a row without a usable DeclRegNo does not
                        // inherit the previous row's number or the fallback XML text.
                        xmlText = string.Empty;
                        Dictionary<string, object> record = new Dictionary<string, object>();                        

                        // Each mapping entry adds at most one key to the record, except DeclRegNo,
                        // which adds two keys or none.
                        foreach (KeyValuePair<string, string> keyVal in DicMathBgdFiled)
                        {
                            //自用字段，跳过
                            if (string.IsNullOrEmpty(keyVal.Value))
                            {
                                record.Add(keyVal.Key, string.Empty);
                                continue;
                            }
                            else
                            {
                                //判断数据表是否包含某字段
                                if (dataSet.Tables["publicdata"].Columns.Contains(keyVal.Value))
                                {
                                    if (keyVal.Key.Equals("DeclRegNo"))
                                    {
                                        xmlText = row[keyVal.Value].ToString();
                                        // A value of three characters or fewer adds neither key
                                        // and leaves xmlText empty. For an 18-character value, the
                                        // first 15 characters become DeclRegNo and the last 2
                                        // become DeclRegChkCode, so the character at index 15 goes
                                        // into neither.
                                        if (xmlText.Length > 3)
                                        {
                                            record.Add("DeclRegNo", xmlText.Substring(0, xmlText.Length - 3));
                                            record.Add("DeclRegChkCode", xmlText.Substring(xmlText.Length - 2));

                                        }
                                    }
                                    else if (keyVal.Key.Equals("IeType"))
                                    {
                                        // The raw cell text is translated through
                                        // thirdPartyDownloader.GetCjType before it is stored.
                                        record.Add(keyVal.Key, thirdPartyDownloader.GetCjType(row[keyVal.Value].ToString()));
                                    }
                                    else if (keyVal.Key.Equals("OriginCountryCode") || //原产国（地区）
                                        keyVal.Key.Equals("CurrencyCode") || //货币代码
                                        keyVal.Key.Equals("DeclCurrCode")) //币制
                                    {
                                        // These three codes are converted with GetBzValue against
                                        // the currency table loaded above.
                                        record.Add(keyVal.Key, thirdPartyDownloader.GetBzValue(ExternalCurrencyTypes, row[keyVal.Value].ToString()));
                                    }
                                    else if (keyVal.Key.Equals("VeriNo") || //核销单编号
                                        keyVal.Key.Equals("BillWtNo") || //提运单号
                                        keyVal.Key.Equals("ContainerMake")) //报关单标记唛码
                                    {
                                        // A cell whose text is exactly <NULL> becomes an empty
                                        // string. Any other cell is stored as the raw cell object,
                                        // not as its string form.
                                        record.Add(keyVal.Key, row[keyVal.Value].ToString().Equals("<NULL>") ? "" : row[keyVal.Value]);
                                    }
                                    else if (keyVal.Key.Equals("ConvertRatio")) //折人民币汇率
                                    {
                                        // When the CONVERT_RATIO column exists, its cell is
                                        // ignored and the fixed string "0.1" is stored. When the
                                        // column is absent, the key is left out like any other
                                        // missing column.
                                        record.Add(keyVal.Key, "0.1");
                                    }
                                    else
                                    {
                                        // All other fields keep the cell object as DataSet.ReadXml
                                        // produced it, which is DBNull when a row lacks that
                                        // element.
                                        record.Add(keyVal.Key, row[keyVal.Value]);
                                    }

                                }
                                else
                                {
                                    // A mapped column missing from the table is only echoed to the
                                    // console, and its key is left out of the record. Consumers
                                    // must therefore not assume that every mapped key is present.
                                    Console.WriteLine(keyVal.Value);
                                }
                            }
                        }

                        // Records are keyed by xmlText. A repeated declaration number, or a second
                        // row with no usable one and thus an empty key, makes Add throw; the outer
                        // catch then turns the whole package into a null result.
                        result.Add(xmlText, record);

                        #endregion
                    }

                    dataSet.Dispose();
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure after extraction, including a missing table, a second XML parse
                // error or a duplicate key, is logged and reported with a generic message. Records
                // already built are dropped and null is returned.
                CommonFunctions.WriteExceptionLog(ex, "error");
                ShowErrorMessage("请联系开发人员：RESP解析", "详细错误：");
                return null;
            }

        }

        /// <summary>
        /// 弹出警告窗口
        /// </summary>
        /// <param name="message">抛出的错误信息</param>
        /// <param name="detail">详细消息</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowErrorMessage(string message, string detail = null)
        {
            // The appender carries the message, the optional detail and this view model as its
            // owner.
            DownloadInfoAppender appender = new DownloadInfoAppender();
            appender.Name = message;
            appender.Description = detail;
            appender.Owner = this;

            // AppendDownloadInfo is not called directly; it is queued through InvokeOnDispatcher
            // on the current dispatcher with an empty argument array.
            InvokeOnDispatcher(GetCurrentDispatcher(), new Action(appender.AppendDownloadInfo), new object[0]);
        }
    }
}
