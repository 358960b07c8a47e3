/*
 * Reads and writes settings kept in one XML options file, whose path every method gets by passing
 * CommonBase.dgOptionFile through CommonFunctions.FilePathMapping. Each call loads a fresh
 * XmlDocument, so nothing is cached between calls, and every setter rewrites the whole file right
 * after its change. The exchange-rate methods work as a group: CreatExchangeRate makes sure the
 * file and a set/ExchangeRate element with CBC, CBC2 and DEF attributes exist, SetExchangeRate
 * marks one known name true and the other two false, and GetExchangeRate copies the first true one
 * into GlobalSystemParam.CurrentExchangeRateType. Every method catches its exceptions, logs them
 * and falls back to an empty list, null, false, an empty string or no change.
 */
using System;
using System.Collections.Generic;  
using System.Linq;  
using System.Xml; 
using System.IO;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using EvmeBex;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        #region public List<string> GetAllCurrencyList()
        /// <summary>
        ///取得页面的列表列表可显示配置项
        /// </summary>
        /// <returns></returns>
        public List<string> GetAllCurrencyList()
        {
            // Returned as is when the file has no Currencys root or loading fails, so callers get
            // an empty list rather than null.
            List<string> lAllField = new List<string>();
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    //取得所有需要显示的字段id
                    XmlNode xn = xdc.SelectSingleNode("/Currencys");
                    // The absolute path matches only a root element named Currencys, while the
                    // other methods here read a root named set; with any other root nothing is
                    // added.
                    if (xn != null)
                    {
                        // Every child is cast to XmlElement, which works because comments were
                        // dropped while reading; any other non-element child, such as a text node,
                        // throws during the cast and is logged by the catch.
                        XmlNodeList nodeList = xn.ChildNodes;
                        //记录所有设定过显示的字段id
                        lAllField.AddRange(nodeList.Cast<XmlElement>().Select(p => p.InnerText));
                    }
                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }

            return lAllField;
        }
        #endregion
        

        #region public void SetIsFocusByCode(string bicode, string isFocusValue)
        /// <summary>
        /// 设置关注还是取消关注
        /// </summary>
        /// <param name="bicode">页面值</param>
        /// <param name="isFocusValue">N或Y</param>
        public void SetIsFocusByCode(string bicode, string isFocusValue)
        {
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    XmlNode xn = xdc.SelectSingleNode("/Currencys");
                    if (xn != null)
                    {
                        XmlNodeList nodeList = xn.ChildNodes;
                        // Only the first child whose text equals bicode is updated: the loop body
                        // returns after one save, and when no child matches, the file is not
                        // written at all.
                        using (IEnumerator<XmlElement> ie = nodeList.Cast<XmlElement>().Where(p => p.InnerText == bicode).GetEnumerator())
                        {
                            while (ie.MoveNext())
                            {
                                XmlElement element = ie.Current;
                                //1 update
                                element.SetAttribute("Flag", isFocusValue);
                                // The reader still holds the options file open, and closing it
                                // before Save lets Save reopen the same path for writing; the
                                // later dispose by using does no harm.
                                reader.Close();

                                //保存xml文件
                                xdc.Save(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
                                return;
                            }
                        }
                    }

                }

            }
            catch (Exception err)
            {
                // The error is logged twice, once with CommonBase.AppLogFile and once with the
                // same string every other catch in this file passes.
                CommonFunctions.WriteExceptionLog(err, CommonBase.AppLogFile);
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }
        }
        #endregion

        #region GetFocusDay() - 获取汇率更新时间
        /// <summary>
        /// 获取汇率更新时间
        /// </summary>
        /// <returns>yyyy-mm-dd</returns>
        public string GetFocusDay()
        {
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    // SelectSingleNode("set") is relative to the document node, so it matches only
                    // a root element named set; a missing root or UpdateTime attribute throws and
                    // the method returns null. The text is returned exactly as stored, with no
                    // check of its date format.
                    return xdc.SelectSingleNode("set").Attributes["UpdateTime"].InnerText;
                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
                return null;
            }
        }
        #endregion

        #region GetConfigCkfpNum() - 获取出口发票使用配置
        /// <summary>
        /// 获取出口发票使用配置
        /// </summary>
        /// <returns></returns>
        public bool GetConfigCkfpNum()
        {
            string result = null;
            bool IsCkfpNum = false;
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    // If set/CkfpConfig is missing, reading InnerText throws before result is
                    // assigned, so the catch leaves IsCkfpNum at false.
                    result = xdc.SelectSingleNode("set/CkfpConfig").InnerText;
                }

                IsCkfpNum = result.ToBool();
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }
            return IsCkfpNum;
        }
        #endregion

        #region public void SetFocusDay(string paramDay) - 设置汇率更新时间
        /// <summary>
        /// 设置汇率更新时间
        /// </summary>
        /// <param name="paramDay">参数时间</param>
        public void SetFocusDay(string paramDay)
        {
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    // Only an existing UpdateTime attribute can be changed; if it is missing, the
                    // indexer returns null, the assignment throws and the file is left unwritten.
                    xdc.SelectSingleNode("set").Attributes["UpdateTime"].InnerText = paramDay;
                    // Closed before Save because the reader's open handle on the same file would
                    // block writing to it.
                    reader.Close();
                    //保存xml文件
                    xdc.Save(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }
        }
        #endregion

        /// <summary>
        /// 设置换算比例
        /// </summary>
        /// <param name="paramDay"></param>
        public void SetExchangeRate(string paramDay)
        {
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    // paramDay carries a rate type name, not a day: CBC, CBC2 or DEF. Each branch
                    // writes all three attributes so exactly one is true, e.g. "CBC2" gives
                    // CBC=false, CBC2=true, DEF=false. Any other value, including null, matches no
                    // branch, and the file is saved with its attributes unchanged.
                    if ("CBC".Equals(paramDay)) {
                        // All three attributes must already exist, as CreatExchangeRate adds them;
                        // a missing one throws on InnerText, the save is skipped, and attributes
                        // already set in this branch are lost with the in-memory document.
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC"].InnerText = "true";
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC2"].InnerText = "false";
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["DEF"].InnerText = "false";
                    } else if ("CBC2".Equals(paramDay)) {
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC"].InnerText = "false";
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC2"].InnerText = "true";
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["DEF"].InnerText = "false";
                    } else if ("DEF".Equals(paramDay))
                    {
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC"].InnerText = "false";
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC2"].InnerText = "false";
                        xdc.SelectSingleNode("set/ExchangeRate").Attributes["DEF"].InnerText = "true";
                    }
                    reader.Close();
                    //保存xml文件
                    xdc.Save(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }
        }

        /// <summary>
        /// 取得换算比例
        /// </summary>
        public void GetExchangeRate()
        {
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    // A missing ExchangeRate element or attribute throws here, and the catch
                    // leaves CurrentExchangeRateType at its previous value.
                    xdc.Load(reader);
                    // Attributes are checked in the order CBC, CBC2, DEF, and the first whose text
                    // converts to true wins, so a file with both CBC2 and DEF true gives CBC2. If
                    // none is true, CurrentExchangeRateType keeps its previous value.
                    if (xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC"].InnerText.ToBool())
                    {
                        GlobalSystemParam.CurrentExchangeRateType = ExchangeRateType.CBC;
                    }
                    else if (xdc.SelectSingleNode("set/ExchangeRate").Attributes["CBC2"].InnerText.ToBool())
                    {
                        GlobalSystemParam.CurrentExchangeRateType = ExchangeRateType.CBC2;
                    }
                    else if (xdc.SelectSingleNode("set/ExchangeRate").Attributes["DEF"].InnerText.ToBool())
                    {
                        GlobalSystemParam.CurrentExchangeRateType = ExchangeRateType.DEF;
                    }
                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }

        }

        /// <summary>
        /// 创建换算比例
        /// </summary>
        public void CreatExchangeRate() {
            try
            {
                XmlDocument originalDoc = new XmlDocument();
                // When the options file does not exist, a file holding only an empty set root is
                // written first, so the Load below has something to read.
                if (!File.Exists(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile)))
                {
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement root = newDoc.CreateElement("set");
                    newDoc.AppendChild(root);
                    newDoc.Save(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
                }
                // Loaded directly from the path rather than through a comment-ignoring reader, so
                // comments are kept and written back if this method saves.
                originalDoc.Load(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
                // If the root is not named set, set is null and the next line throws, which the
                // catch logs without creating anything.
                XmlNode set = originalDoc.SelectSingleNode("/set");
                XmlNode exchangeRate = set.SelectSingleNode("ExchangeRate");
                XmlElement el = null;
                // An existing ExchangeRate element is left exactly as it is, and the file is saved
                // only when the element is added, so calls after the first change nothing. The new
                // element starts with CBC as the selected rate type.
                if (exchangeRate == null)
                {
                    el = originalDoc.CreateElement("ExchangeRate");
                    el.SetAttribute("CBC", "true");
                    el.SetAttribute("CBC2", "false");
                    el.SetAttribute("DEF", "false");
                    set.AppendChild(el);
                    originalDoc.Save(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));

                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }

        }

        /// <summary>
        /// 取得序号排序
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumberOrderByWays()
        {
            string v_SerialNumber = string.Empty;
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    // Returns the stored text unchanged; the documented values are Y and N, but
                    // nothing here checks them. A missing set/SerialNumber node throws, and the
                    // catch returns an empty string, the same result as a node that is present but
                    // empty.
                    v_SerialNumber = xdc.SelectSingleNode("set/SerialNumber").InnerText;
                }
                return v_SerialNumber;
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
                return "";
            }
        }

        /// <summary>
        /// 修改序号排序
        /// </summary>
        /// <param name="SerialNumber">Y: 序号/(库位)货号排序      N: 库位/(库位)货号排序</param>
        public void UpdateSerialNumberOrderByWays(string SerialNumber)
        {
            string v_SerialNumber = string.Empty;
            try
            {
                XmlDocument xdc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略注释
                using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                {
                    xdc.Load(reader);
                    // Setting InnerText replaces all children of SerialNumber with one text node;
                    // the node must already exist, otherwise the exception skips the save.
                    xdc.SelectSingleNode("set/SerialNumber").InnerText = SerialNumber;
                    reader.Close();
                    xdc.Save(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile));
                }
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
            }
        }


        public string GetDLClientNsrdj_no() {
            try
            {
                XmlDocument xdc = new XmlDocument();
                // In the BackStage login status the XML comes from
                // _dataOperate.GetClientNsrdj_noParam as a string instead of from the options
                // file; any other status reads the file. The cast throws if that call returns a
                // non-string object, and LoadXml throws on text that is not well-formed XML; both
                // end in the catch with an empty string.
                if (GlobalSystemParam.CurrentLoginStatus == LoginStatus.BackStage)
                {
                    string v_nsrdj_no = (string)_dataOperate.GetClientNsrdj_noParam();
                    xdc.LoadXml(v_nsrdj_no);
                }
                else {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;//忽略注释
                    using (XmlReader reader = XmlReader.Create(CommonFunctions.FilePathMapping(CommonBase.dgOptionFile), settings))
                    {
                        xdc.Load(reader);
                    }
                }

                // The same XPath, CommonBase.dgOptionFileNsrdjNo, is applied to whichever document
                // was loaded, so both sources need the same layout; no match throws and the method
                // returns an empty string.
                return xdc.SelectSingleNode(CommonBase.dgOptionFileNsrdjNo).InnerText;
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "GetAllFieldsList");
                return "";
            }
        }
    }
}
