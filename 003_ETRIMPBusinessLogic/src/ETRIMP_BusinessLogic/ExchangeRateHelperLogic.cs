/*
 * Fetches foreign exchange rates over HTTP, turns the returned HTML table rows into DataTables and
 * entity lists, and passes rate queries and SQL on to an interface client and a data-access
 * object. For a full page, GetExchangeRate sends the request, ReadHtml keeps each table row whose
 * currency label is a key of dicBiCodeMap in the dicNodeHttp field, and CreateDT builds a table
 * from that field, so ReadHtml must run first on the same instance. Stored rates are read back
 * through interClass.GetBicodes with one JSON object as the query, and TransDT spreads such rows
 * into one row per date with one column per currency. The lookup maps are refilled by dicBiCode
 * and InitBiCodesMap before use, while the static cookie container and default user agent are
 * shared by all instances through CreateGetHttpResponse.
 */
using Entity;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using HtmlAgilityPack;
using System.IO;
using System.Xml;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Instance fields carry parsed rows and lookup maps from one call to the next, so a fetch's
    /// results stay on the instance until a later call replaces them.
    /// </summary>
    public class ExchangeRateHelperLogic
    {
        /// <summary>
        /// Created once in the constructor; the database wrappers at the end of the class delegate
        /// to it.
        /// </summary>
        private readonly DataOperate dataAccessHelper;

        /// <summary>
        /// Its GetBicodes call answers the rate queries built by Serial_SelectBicodes and
        /// Serial_SelectAllBicodes.
        /// </summary>
        private ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary interClass;

        /// <summary>
        /// Maps a currency label as it appears on the page to its code-and-name string; dicBiCode
        /// clears and refills it.
        /// </summary>
        private Dictionary<string, string> dicBiCodeMap;

        /// <summary>
        /// Rows kept by ReadHtml, keyed by code-and-name string, with the header row under bicode;
        /// CreateDT reads it.
        /// </summary>
        private Dictionary<string, HtmlNode> dicNodeHttp;

        /// <summary>
        /// Reverse direction of dicBiCodeMap, from code-and-name string to page label, rebuilt by
        /// InitBiCodesMap.
        /// </summary>
        private Dictionary<string, string> dicBiCodesMap;

        /// <summary>
        /// One table row per single-rate query, keyed by bicode.Value; the shown methods only add
        /// to it, never clear it.
        /// </summary>
        private Dictionary<string, HtmlNode> dicNodeHttps;
        
        /// <summary>
        /// Static, so cookies set by responses are kept and sent again by any CreateGetHttpResponse
        /// call that passes no cookies, across all instances.
        /// </summary>
        public static CookieContainer ckct = new CookieContainer();

        /// <summary>
        /// Default User-Agent, used by CreateGetHttpResponse when its own userAgent argument is
        /// null or empty.
        /// </summary>
        private static string userAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64)";


        /// <summary>
        /// Looks up the first element named webAdr at any depth in XML\Address.xml under the
        /// application base directory and returns its url attribute. A missing file, a missing
        /// element (null node) or a missing attribute all end in the catch and give null, so
        /// callers must check for null.
        /// </summary>
        public static string GetWebAddress(string webAdr)
        {
            string adr = null;
            string webPath = AppDomain.CurrentDomain.BaseDirectory + @"XML\Address.xml";
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true; //忽略注释
                using (XmlReader reader = XmlReader.Create(webPath, settings))
                {
                    //Load the file into the XmlDocument
                    doc.Load(reader);
                    // webAdr is used as an XPath step as given, so it has to be a valid element
                    // name.
                    adr = doc.SelectSingleNode("//" + webAdr).Attributes["url"].InnerText;
                }
                return adr;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        //定义变量存储要解析的内容 
        //币制
        private void dicBiCode()
        {
            // Clearing first lets this run on every fetch and in CreateTargetTable without Add
            // throwing on duplicate keys. A row matches only when its cell text, after ReadHtml
            // trims it and strips spaces, equals a key character for character.
            dicBiCodeMap.Clear();
            // The header label maps to bicode, which CreateDT takes as the signal to build columns
            // instead of a data row; CreateTargetTable later removes the column this key produces.
            dicBiCodeMap.Add("币制", "bicode");
            dicBiCodeMap.Add(" USD　", "USD_美元");
            dicBiCodeMap.Add(" EUR　", "EUR_欧元");
            // The trailing number is part of the stored name string; nothing in this class reads
            // it as a quantity.
            dicBiCodeMap.Add(" JPY　", "JPY_日元　100");
            dicBiCodeMap.Add(" HKD　", "HKD_港币");
            dicBiCodeMap.Add(" GBP　", "GBP_英镑");

            dicBiCodeMap.Add(" AUD　", "AUD_澳大利亚元");
            dicBiCodeMap.Add(" CAD　", "CAD_加拿大元");
            dicBiCodeMap.Add(" CNY　", "CNY_人民币");
            dicBiCodeMap.Add(" SGD　", "SGD_新加坡元");
            dicBiCodeMap.Add(" FRF　", "FRF_法郎");

            dicBiCodeMap.Add(" NZD　", "NZD_新西兰元");
            dicBiCodeMap.Add(" CHF　", "CHF_瑞士法郎");
            dicBiCodeMap.Add(" KRW　", "KRW_韩国元");
            dicBiCodeMap.Add(" THB　", "THB_泰国铢");
            dicBiCodeMap.Add(" DKK　", "DKK_丹麦克朗");

            dicBiCodeMap.Add(" NOK　", "NOK_挪威克朗　20");
            dicBiCodeMap.Add(" SEK　", "SEK_瑞典克朗　20");
            dicBiCodeMap.Add(" BEF　", "BEF_比利时法郎");
            dicBiCodeMap.Add(" NLG　", "NLG_荷兰盾");
            dicBiCodeMap.Add(" MOP　", "MOP_澳大利亚元");

            dicBiCodeMap.Add(" ATS　", "ATS_奥地利先令");
            dicBiCodeMap.Add(" ESP　", "ESP_西班牙比塞塔　100");
            dicBiCodeMap.Add(" PTE　", "PTE_葡萄牙埃斯库多　100");
            dicBiCodeMap.Add(" ITL　", "ITL_意大利里拉　1000");
            dicBiCodeMap.Add(" DEM　", "DEM_德国马克");

            dicBiCodeMap.Add(" SAR　", "SAR_沙特里亚尔");
            dicBiCodeMap.Add(" MYR　", "MYR_巴西里亚尔");
        }



        /// <summary>
        /// 获取汇率页面并解析为dt
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public DataTable GetExchangeRate(string url)
        {
            // Stays an empty table if creating the request throws.
            DataTable json = new DataTable();
            try
            {
                // Appends a timestamped entry to Log/Log.txt before the request is made.
                SaveLog("获取html");
                HttpWebRequest webRequest = null;

                // WebRequest.Create throws for a malformed URL or unsupported scheme; that failure
                // is only written to the console.
                webRequest = (HttpWebRequest)WebRequest.Create(url);
                //解析
                ReadHtml(webRequest);

                //创建datatable
                json = CreateDT();

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // CreateDT reads dicNodeHttp, just refilled by ReadHtml; when ReadHtml throws it
            // resets that map, so the table comes back empty rather than holding an earlier page.
            return json;
        }

        /// <summary>
        /// 读取html页面
        /// </summary>
        /// <param name="httpWebRequest"></param>
        /// <returns></returns>
        private string ReadHtml(HttpWebRequest httpWebRequest)
        {
            // The returned string is always empty; the real output is the dicNodeHttp field, read
            // afterwards by CreateDT.
            string value = "";
            try
            {
                //读到的网页数据
                string readHtml = "";

                // GetResponse throws WebException for error status codes and network failures,
                // ending in the catch.
                var webResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var receiveStream = webResponse.GetResponseStream();
                if (receiveStream != null)
                {
                    // Decoded as UTF-8 regardless of the charset named in the response headers.
                    var sr = new StreamReader(receiveStream, Encoding.UTF8);
                    readHtml = sr.ReadToEnd(); //读到的网页数据

                    //处理读取的html
                    var doc = new HtmlDocument();
                    doc.LoadHtml(readHtml);

                    // SelectNodes returns null when the page has no tr elements; the foreach then
                    // throws and the catch leaves dicNodeHttp empty.
                    var htmlNodes = doc.DocumentNode.SelectNodes("//tr");

                    // Refills the label map so rows are matched against a fresh copy.
                    dicBiCode();

                    // Replaced before filling so rows from an earlier page never mix with this
                    // one.
                    dicNodeHttp = new Dictionary<string, HtmlNode>();

                    foreach (var htmlNode in htmlNodes)
                    {
                        // A row's InnerText keeps the newlines between cells, so splitting on \n
                        // gives cells by position, and piece 1 is taken as the currency label. A
                        // row whose text has no newline makes rateInfo[1] throw and, through the
                        // catch, discards every row found so far.
                        var rateInfo = htmlNode.InnerText.ToString().Split('\n');
                        //获取匹配的币值标明
                        string xz = rateInfo[1].TrimStart().Replace(" ", "");
                        // Exact key match; rows whose label has no entry are skipped. A match
                        // stores the row under the mapped value, which puts the header row under
                        // bicode.
                        var xzNames = dicBiCodeMap.Where(i => i.Key.Equals(xz)).Select(i => i.Value);
                        if (xzNames.Count() <= 0)
                        {
                            continue;
                        }
                        else
                        {
                            // Add throws on a repeated currency, which ends the loop through the
                            // outer catch, and no rows are kept.
                            dicNodeHttp.Add(xzNames.First().ToString(), htmlNode);
                        }
                    }
                    return value;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // A fresh map means any failure, even midway through the loop, leaves CreateDT
                // with nothing instead of a partial set.
                dicNodeHttp = new Dictionary<string, HtmlNode>();
            }
            return value;
        }

        /// <summary>
        /// 发送http 获取 单条汇率信息
        /// </summary>
        /// <param name="url"></param>
        /// <param name="hl_date"></param>
        /// <param name="bicode"></param>
        /// <returns></returns>
        public string GetSingleExchangeRate(string url, string hl_date, KeyValuePair<string, string> bicode)
        {
            // Always returned empty; the fetched row ends up in dicNodeHttps.
            string value = "";
            try
            {
                ASCIIEncoding encoding = new ASCIIEncoding();
                // The date fills businessNode, startTime and endTime, so the query covers a single
                // day, and bicode.Key goes in as currencyName; row and currencyValue are fixed.
                string postData = string.Format("currencyValue=400&businessNode={0}&startTime={1}&row=2&currencyName={2}&endTime={1}",
                    hl_date, hl_date, bicode.Key);
                // ASCIIEncoding turns each non-ASCII character into a question mark, so the body
                // carries only ASCII text.
                byte[] data = encoding.GetBytes(postData);

                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded"; ;
                myRequest.ContentLength = data.Length;
                // ContentLength must be set before the request stream is opened, and the stream is
                // closed before GetResponse in ReadSingleHtml sends the request.
                Stream newStream = myRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();


                //初始化dicBiCodesMap
                InitBiCodesMap();

                //抓取页面判断是否
                value = ReadSingleHtml(myRequest, bicode);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Exceptions from building or sending the request are only logged to the console, and
            // the empty string is still returned.
            return value;
        }

        /// <summary>
        /// 读取https页面
        /// </summary>
        /// <param name="httpWebRequest"></param>
        /// <returns></returns>
        private string ReadSingleHtml(HttpWebRequest httpWebRequest, KeyValuePair<string, string> bicode)
        {
            // The returned string is always empty; the result is the entry added to dicNodeHttps.
            string value = "";
            try
            {
                var webResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                var receiveStream = webResponse.GetResponseStream();
                if (receiveStream != null)
                {
                    var sr = new StreamReader(receiveStream, Encoding.UTF8);
                    string readHtml = sr.ReadToEnd(); //读到的网页数据
                    //处理读取的html
                    var doc = new HtmlDocument();
                    doc.LoadHtml(readHtml);

                    // Only the third tr (index 2) is kept; fewer than three rows, or none at all
                    // (SelectNodes gives null), throws and is only logged.
                    var htmlNodes = doc.DocumentNode.SelectNodes("//tr");

                    dicNodeHttp = new Dictionary<string, HtmlNode>();

                    // Keyed by bicode.Value; dicNodeHttps is never cleared here, so a second
                    // request for the same currency throws on Add and its row is not stored.
                    dicNodeHttps.Add(bicode.Value, htmlNodes[2]);


                    return value;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return value;
        }

        /// <summary>
        /// 创建dt返回结果
        /// </summary>
        /// <returns></returns>
        public DataTable CreateDT()
        {
            // Columns come only from the bicode entry, so it has to be enumerated before any data
            // row; a data row met while the table has no columns makes dr[0] throw, and the catch
            // returns what was built so far.
            DataTable dt = new DataTable();
            try
            {
                foreach (var htmlNode in dicNodeHttp)
                {
                    // ReadHtml stored the header row under bicode because its label maps to that
                    // value.
                    if (htmlNode.Key.Equals("bicode"))
                    {
                        dt.Columns.Add(htmlNode.Key);
                        var colInfo = htmlNode.Value.InnerText.ToString().Split('\n');
                        // The first and last pieces are skipped as text outside the cells.
                        // Example: header text \nA\nB\nC\n splits into five pieces, so s runs 1 to
                        // 3 and adds A, B and C after bicode, four columns in all; two cells
                        // cleaning to the same name throw DuplicateNameException.
                        for (int s = 1; s < colInfo.Length - 1; s++)
                        {
                            dt.Columns.Add(colInfo[s].ToString().TrimStart().Replace(" ", ""));
                        }
                    }
                    else
                    {
                        // Column 0 gets the code-and-name string and piece j goes to column j, so
                        // a data row lines up only when it splits into as many pieces as the
                        // header; a longer row throws on an index past the last column.
                        var dr = dt.NewRow();
                        dr[0] = htmlNode.Key;
                        var interinfo = htmlNode.Value.InnerText.ToString().Split('\n');
                        for (int j = 1; j < interinfo.Length - 1; j++)
                        {
                            // Same cleaning as the header names: leading whitespace and all ASCII
                            // spaces removed.
                            dr[j] = interinfo[j].ToString().TrimStart().Replace(" ", "");
                        }
                        dt.Rows.Add(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return dt;
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="str"></param>
        public void SaveLog(string str)
        {
            try
            {
                // The Log folder under the application base must already exist; FileMode.Append
                // creates the file but not the folder, and any failure is silently ignored.
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Log/" + "Log.txt";

                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    // Closing the writer flushes it and closes the FileStream before the using
                    // block disposes the stream again.
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine("");
                    sw.WriteLine(DateTime.Now.ToString());
                    sw.WriteLine(str);
                    sw.Close();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 输出dt到txt
        /// </summary>
        /// <param name="dt"></param>
        public void SaveExchangeRate(DataTable dt)
        {
            try
            {
                // Same location rules as SaveLog: the Log folder must exist and errors are
                // swallowed.
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Log/" + "ExchangeRate.txt";

                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine("");
                    sw.WriteLine(DateTime.Now.ToString());
                    sw.WriteLine("");
                    // The same marker line is written before and after the rows, bracketing each
                    // run's block in the appended file.
                    sw.WriteLine("【str】");


                    int k = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        k = 0;
                        // Every cell is followed by a space, including the last, and each row ends
                        // with CRLF; DBNull cells write as empty text.
                        while (k < dt.Columns.Count)
                        {
                            sw.Write(dr[k].ToString());
                            sw.Write(" ");
                            k = k + 1;
                        }
                        sw.Write("\r\n");
                    }

                    sw.WriteLine("【str】");
                    sw.Close();
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// dt转换为汇率实体列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<ExchangeRateInfoInsEntity> DatatableToJson(DataTable dt)
        {
            // No JSON is produced; each row becomes an entity. The table needs bicode, singleRate
            // and CNY columns, and if one is missing or CNY does not convert, the catch returns
            // the entities made before the failing row.
            List<ExchangeRateInfoInsEntity> listInsModel = new List<ExchangeRateInfoInsEntity>();
            try
            {
                ExchangeRateInfoInsEntity modelIns = new ExchangeRateInfoInsEntity();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows with an empty or DBNull bicode are skipped.
                    if (!string.IsNullOrEmpty(dt.Rows[i]["bicode"].ToString()))
                    {
                        modelIns = new ExchangeRateInfoInsEntity();
                        modelIns.bicode = dt.Rows[i]["bicode"].ToString();
                        // Every dash is removed from the singleRate text, which becomes the
                        // entity's date.
                        modelIns.hl_date = dt.Rows[i]["singleRate"].ToString().Replace("-", "");
                        modelIns.hl_rmb = Convert.ToDouble(dt.Rows[i]["CNY"]);
                        listInsModel.Add(modelIns);
                    }
                }
            }
            catch
            {

            }
            return listInsModel;
        }

        /// <summary>
        /// 取最新值
        /// </summary>
        /// <param name="listInsModel"></param>
        private List<ExchangeRateInfoInsEntity> GetMaxInsEntity(List<ExchangeRateInfoInsEntity> listInsModel)
        {
            // New entities are built, so the input list is left unchanged.
            List<ExchangeRateInfoInsEntity> listModel = new List<ExchangeRateInfoInsEntity>();
            try
            {
                ExchangeRateInfoInsEntity model;
                DataTable dt;
                Dictionary<string, string> dic_ExchangeRateput;

                // One remote query per entity, run in list order.
                for (int i = 0; i < listInsModel.Count; i++)
                {
                    model = new ExchangeRateInfoInsEntity();
                    model.bicode = listInsModel[i].bicode;
                    model.hl_date = listInsModel[i].hl_date;
                    dic_ExchangeRateput = new Dictionary<string, string>();
                    // These three keys are the ones dateToJson reads; leaving one out would make
                    // it return an empty query list.
                    dic_ExchangeRateput.Add("hl_date", listInsModel[i].hl_date);
                    dic_ExchangeRateput.Add("hl_date_end", "");
                    dic_ExchangeRateput.Add("bicode", listInsModel[i].bicode);

                    dt = new DataTable();
                    Serial_SelectBicodes(dic_ExchangeRateput, out dt);
                    if (dt.Rows.Count > 0)
                    {
                        // Keeps the larger of the new rate and the first stored row's HL_RMB.
                        // Example: new 6.9 against stored 7.1 keeps 7.1; with no stored row the
                        // new rate is used as is.
                        model.hl_rmb = ((listInsModel[i].hl_rmb) > Convert.ToDouble(dt.Rows[0]["HL_RMB"])) ? listInsModel[i].hl_rmb : Convert.ToDouble(dt.Rows[0]["HL_RMB"]);
                    }
                    else
                    {
                        model.hl_rmb = listInsModel[i].hl_rmb;
                    }
                    listModel.Add(model);
                }
            }
            catch
            {

            }
            // An exception, such as a non-numeric HL_RMB, returns only the entities made before
            // it.
            return listModel;
        }

        /// <summary>
        /// 查询汇率
        /// </summary>
        /// <param name="dic_SelInfo"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool Serial_SelectBicodes(Dictionary<string, string> dic_SelInfo, out DataTable dt)
        {
            // When the query returns no rows, dt holds that empty result and the method returns
            // false; on an exception it returns false with dt as last assigned.
            dt = new DataTable();
            try
            {
                // 序列化
                List<ExchangeRateInfoSelEntity> expldModel = dateToJson(dic_SelInfo);

                // A one-element list serializes as [{...}], and trimming the brackets leaves the
                // single object GetBicodes receives.
                string str2 = JsonConvert.SerializeObject(expldModel);
                // Trimming removes every bracket at the ends, one each here; an empty list from
                // dateToJson serializes as [] and becomes an empty string.
                string pra_expld = str2.TrimStart('[');
                pra_expld = pra_expld.TrimEnd(']');

                string json1 = interClass.GetBicodes(pra_expld);
                // The reply has to be JSON with a bicodes member that Json.NET reads as a
                // DataTable.
                BicodesResultSel bicodesModel = JsonConvert.DeserializeObject<BicodesResultSel>(json1);
                dt = bicodesModel.bicodes;
                // True only when at least one stored rate matches.
                if (dt.Rows.Count > 0)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }



        /// <summary>
        /// 查询指定日期内可用汇率
        /// </summary>
        /// <param name="hldateStr"></param>
        /// <param name="hldateEndStr"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public bool Serial_SelectAllBicodes(string hldateStr, string hldateEndStr, out DataTable dt)
        {
            string pra_expld = "";
            string json1 = "";
            BicodesResultSel bicodesModel;
            bool flag;
            dt = new DataTable();
            try
            {
                // 序列化
                List<ExchangeRateInfoSelEntity> expldModel = new List<ExchangeRateInfoSelEntity>();
                // Only the two dates are set, with dashes removed, and no bicode, unlike
                // Serial_SelectBicodes; a null date makes Replace throw and the method return
                // false.
                expldModel.Add(new ExchangeRateInfoSelEntity() 
                { 
                    hl_date = hldateStr.Replace("-","") ,
                    hl_date_end = hldateEndStr.Replace("-","")
                });

                pra_expld = JsonConvert.SerializeObject(expldModel);
                pra_expld = pra_expld.TrimStart('[');
                pra_expld = pra_expld.TrimEnd(']');

                // Same single-object trimming and reply shape as Serial_SelectBicodes.
                json1 = interClass.GetBicodes(pra_expld);
                bicodesModel = JsonConvert.DeserializeObject<BicodesResultSel>(json1);
                dt = bicodesModel.bicodes;
                if (dt.Rows.Count > 0)
                {
                    flag = true;
                    return flag;
                }
            }
            catch
            {
                flag = false;
                return flag;
            }

            return false;

        }

        //json
        public List<ExchangeRateInfoSelEntity> dateToJson(Dictionary<string, string> dic_SelInfo)
        {
            // Returns a one-element list; a missing key throws KeyNotFoundException inside the try
            // and the list comes back empty.
            List<ExchangeRateInfoSelEntity> listSelModel = new List<ExchangeRateInfoSelEntity>();
            try
            {
                ExchangeRateInfoSelEntity modelSel = new ExchangeRateInfoSelEntity();
                modelSel = new ExchangeRateInfoSelEntity();
                modelSel.hl_date = dic_SelInfo["hl_date"];
                modelSel.hl_date_end = dic_SelInfo["hl_date_end"];
                modelSel.bicode = dic_SelInfo["bicode"];
                listSelModel.Add(modelSel);
            }
            catch
            {

            }
            return listSelModel;
        }

        /// <summary>
        /// Removes the "string":"{ marker wherever it occurs, then Trim strips all leading and
        /// trailing closing braces before deserializing, so what remains must be a JSON array of
        /// objects for Json.NET to build rows.
        /// </summary>
        public DataTable JsonToDatatable(string json)
        {
            json = json.Replace("\"string\":\"{", "").Trim('}');
            // Nothing here catches parse errors, so they reach the caller.
            DataTable dt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(json);
            return dt;
        }

        /// <summary>
        /// 将目标货币dt转化为汇率补齐日期的dt
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="hl_date"></param>
        /// <param name="hl_date_end"></param>
        /// <returns></returns>
        public DataTable TransDT(DataTable dt, string hl_date, string hl_date_end)
        {
            // One row per date that has data and one column per currency label, filled with HL_RMB
            // values.
            DataTable dtTarget = new DataTable();

            DataRow rowTarget;
            DateTime curDate;
            DateTime endDate;
            DataRow[] arr_dr;

            // Convert.ToDateTime parses with the current culture and runs outside the try, so an
            // unparseable start or end date throws to the caller.
            curDate = Convert.ToDateTime(hl_date);

            // hl_date is reused as the yyyyMMdd form of the current day for the row filter.
            hl_date = curDate.ToString("yyyyMMdd");

            // With no end date the loop runs once, for the start date alone; an end before the
            // start gives a table with columns and no rows.
            if (string.IsNullOrEmpty(hl_date_end))
            {
                endDate = curDate;
            }
            else
            {
                endDate = Convert.ToDateTime(hl_date_end);
            }

            // Also refills dicBiCodeMap, which the currency lookup in the loop depends on.
            CreateTargetTable(dt, out dtTarget);

            try
            {
                // Steps one day at a time with both ends included. Example: an end date two days
                // after the start runs three times and adds up to three rows, one per day that has
                // data.
                while (curDate.CompareTo(endDate) <= 0)
                {
                    // The yyyyMMdd value goes into the filter without quotes, so the expression
                    // parses it as a number literal.
                    arr_dr = dt.Select(string.Format("hl_date={0}", hl_date));

                    // A day with no stored rows adds no row at all, not an empty one.
                    if (arr_dr.Length > 0)
                    {
                        //目标币值
                        rowTarget = dtTarget.NewRow();
                        // Column 0 is singleRate, so the date is written there by index.
                        rowTarget[0] = curDate.ToString("yyyyMMdd");

                        for (int i = 0; i < arr_dr.Length; i++)
                        {
                            // Reverse lookup: the stored row's first cell is compared with the
                            // map's values, and the matching page label names the target column.
                            // string.Equals(object) holds only when that cell is a string with the
                            // same text, so a name not in dicBiCodeMap leaves its rate out.
                            var str1 = dicBiCodeMap.Where(i1 => i1.Value.Equals(arr_dr[i][0])).Select(i2 => i2.Key);
                            if (str1.Count() > 0)
                            {
                                // If several stored rows for a day map to the same label, the last
                                // one wins.
                                rowTarget[str1.First().ToString()] = arr_dr[i]["HL_RMB"];
                            }
                        }

                        dtTarget.Rows.Add(rowTarget);
                    }

                    // hl_date advances with curDate so the next filter uses the next day.
                    curDate = curDate.AddDays(1);
                    hl_date = curDate.ToString("yyyyMMdd");
                }
            }
            catch
            {

            }

            // A failure inside the loop returns the rows added before it.
            return dtTarget;
        }

        /// <summary>
        /// Gives the target table a singleRate column followed by one column per currency label,
        /// after refilling dicBiCodeMap.
        /// </summary>
        private void CreateTargetTable(DataTable dt, out DataTable dtTarget)
        {
            dtTarget = new DataTable();
            try
            {
                dt.Select("");
                // Added first so it is column 0, which TransDT writes by index.
                dtTarget.Columns.Add("singleRate");
                dicBiCode();
                foreach (var item in dicBiCodeMap)
                {
                    // Column names keep the labels exactly, including padding, matching the names
                    // TransDT looks up.
                    dtTarget.Columns.Add(item.Key);
                }

                // Drops the column made from the header label, leaving only currency columns after
                // singleRate.
                dtTarget.Columns.Remove("币制");
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// 序列化页面币值对应名称
        /// </summary>
        private void InitBiCodesMap()
        {
            // A new dictionary on each call, so repeated calls never hit duplicate keys.
            dicBiCodesMap = new Dictionary<string, string>();

            // Keys use the same code-and-name strings as the values of dicBiCodeMap and values
            // hold page labels, though some labels here carry no padding.
            dicBiCodesMap.Add ("CNY_人民币", " CNY　");
            dicBiCodesMap.Add ("SGD_新加坡元", " SGD　");
            dicBiCodesMap.Add ("SAR_沙特里亚尔", " SAR　");
            dicBiCodesMap.Add ("GBP_英镑", " GBP　");
            dicBiCodesMap.Add ("TWD_港元", "TWD");
            dicBiCodesMap.Add ("ARS_比索", "ARS");
            dicBiCodesMap.Add ("ESP_西班牙比塞塔　100", " ESP　");
            dicBiCodesMap.Add ("ATS_奥地利先令", " ATS　");
            dicBiCodesMap.Add ("AUD_澳大利亚元", " AUD　");
            dicBiCodesMap.Add ("NOK_挪威克朗　20", " NOK　");
            dicBiCodesMap.Add ("CHF_瑞士法郎", " CHF　");
            dicBiCodesMap.Add ("HKD_港币", " HKD　");
            dicBiCodesMap.Add ("EUR_欧元", " EUR　");
            dicBiCodesMap.Add ("CAD_加拿大元", " CAD　");
            dicBiCodesMap.Add ("THB_泰国铢", " THB　");
            dicBiCodesMap.Add ("BEF_比利时法郎", " BEF　");
            dicBiCodesMap.Add ("PTE_葡萄牙埃斯库多　100", " PTE　");
            dicBiCodesMap.Add ("SEK_瑞典克朗　20", " SEK　");
            dicBiCodesMap.Add ("IDR_印尼卢比　10000", "IDR");
            dicBiCodesMap.Add ("NLG_荷兰盾", " NLG　");
            dicBiCodesMap.Add ("DKK_丹麦克朗", " DKK　");
            dicBiCodesMap.Add ("DEM_德国马克", " DEM　");
            dicBiCodesMap.Add ("PHP_印度比索", "PHP");
            dicBiCodesMap.Add ("XEU_欧洲货币单位", "XEU");
            dicBiCodesMap.Add ("INR_印度卢比　100", "INR");
            dicBiCodesMap.Add ("RUB_俄罗斯卢布", "RUB");
            dicBiCodesMap.Add ("BRL_巴西雷亚尔", "BRL");
            dicBiCodesMap.Add ("FRF_法郎", " FRF　");
            dicBiCodesMap.Add ("JPY_日元　100", " JPY　");
            dicBiCodesMap.Add ("USD_美元", " USD　");
            dicBiCodesMap.Add ("NZD_新西兰元", " NZD　");
            dicBiCodesMap.Add ("MYR_巴西里亚尔", " MYR　");
            dicBiCodesMap.Add ("MOP_澳大利亚元", " MOP　");
            dicBiCodesMap.Add ("ITL_意大利里拉　1000", " ITL　");

        }

        /// <summary>
        /// 创建webrequest
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeout"></param>
        /// <param name="userAgent"></param>
        /// <param name="cookies"></param>
        /// <returns></returns>
        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            // A null or empty URL is rejected before any request is built.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            HttpWebRequest request = null;

            //有关https-ssl请求
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // The ServicePointManager callback changes certificate checks for every later
                // request in the application domain, not just this one; CheckValidationResult
                // accepts a certificate only when no policy error is reported.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                request = WebRequest.Create(url) as HttpWebRequest;
                // HTTPS requests are sent as HTTP/1.0.
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = "GET";
            // The class name is needed because the userAgent parameter hides the static field.
            request.UserAgent = ExchangeRateHelperLogic.userAgent;
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }

            if (timeout.HasValue)
            {
                // Milliseconds; without a value the HttpWebRequest default applies.
                request.Timeout = timeout.Value;
            }

            if (cookies != null)
            {
                // Given cookies go in a fresh container, so cookies set by this response are not
                // kept in ckct.
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            else
            {
                // Without cookies the shared static container is used, so cookies from earlier
                // responses are sent and new ones kept.
                request.CookieContainer = ckct;
            }

            // GetResponse throws WebException for error status codes; the caller owns the returned
            // response and has to dispose it.
            return request.GetResponse() as HttpWebResponse;
        }

        /// <summary>
        /// 证书验证
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {

            // Any name mismatch, chain error or missing certificate rejects the connection.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
        /// <summary>
        /// 把响应流转换为文本
        /// </summary>
        /// <param name="webresponse"></param>
        /// <param name="encode"></param>
        /// <returns></returns>
        public static string GetResponseString(HttpWebResponse webresponse, Encoding encode)
        {
            // Disposes the response stream but not the response; the whole body is read into
            // memory with the given encoding.
            using (Stream s = webresponse.GetResponseStream())
            {
                StreamReader sr = new StreamReader(s, encode);
                return sr.ReadToEnd();
            }
        }

        #region 访问goldenlayer层
        /// <summary>
        /// All four maps start empty; dicBiCodeMap gets entries only when dicBiCode runs, from
        /// ReadHtml or CreateTargetTable.
        /// </summary>
        public ExchangeRateHelperLogic()
        {
            dataAccessHelper = new DataOperate();

            interClass = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary();

            dicBiCodeMap = new Dictionary<string, string>();

            dicNodeHttp = new Dictionary<string, HtmlNode>();

            dicBiCodesMap = new Dictionary<string, string>();

            dicNodeHttps = new Dictionary<string, HtmlNode>();


        }


        /// <summary>
        /// 获取表结构
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetTableColNames(string tableName)
        {
            // Delegates straight to DataOperate with the table name as given.
            return dataAccessHelper.GetTableColNames(tableName);
        }
        /// <summary>
        /// 拼接insert语句
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public string InsertSql(string tableName, Dictionary<string, object> data)
        {
            // Null or empty data gives an empty string rather than SQL, so callers must check
            // before executing.
            if (data == null || data.Count == 0)
            {
                return "";
            }

            StringBuilder sbField = new StringBuilder();
            StringBuilder sbData = new StringBuilder();

            // Each pair adds a leading comma to both lists, and Remove(0, 1) later drops the
            // first. Example: keys a and b give insert into T(a,b)values(x,y), with x and y as
            // returned by FormatFieldContent.
            foreach (var item in data)
            {
                sbField.Append(string.Format(",{0}", item.Key));
                sbData.Append(string.Format(",{0}", dataAccessHelper.FormatFieldContent(item.Value)));
            }
            string sql = string.Format("insert into {0}({1})values({2})", tableName, sbField.Remove(0, 1), sbData.Remove(0, 1));

            return sql;
        }
        /// <summary>
        /// 执行多条语句
        /// </summary>
        /// <param name="sql">事务中多条sql语句</param>
        public int ExcuteSql(List<string> sql)
        {
            StringBuilder sbResult = new StringBuilder();

            // The whole list goes to DataOperate in one call, and its int result is returned
            // unchanged.
            return dataAccessHelper.ExcuteSql(sql);
        }
        /// <summary>
        /// 执行单条语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExcuteSql(string sql)
        {
            // Passes the statement to DataOperate.ExecuteSql and returns its result.
            return dataAccessHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 复制底帐库
        /// </summary>
        /// <param name="qylx">企业类型</param>
        /// <param name="cpcode">产品代码(非备案商品)</param>
        /// <param name="nsrdj_no">纳税人登记号</param>
        /// <returns></returns>
        public bool CopyDLDBFile(int qylx, string cpcode, string nsrdj_no)
        {
            return dataAccessHelper.CopyDLDBFile(qylx, cpcode, nsrdj_no);
        }

        /// <summary>
        /// 日志记录
        /// </summary>
        /// <param name="username">操作人</param>
        /// <param name="methodName">方法名称</param>
        /// <param name="systype">系统类型</param>
        /// <param name="pams">参数明细</param>
        public void CommonMethod(string username, string methodName, string systype = "", object[] pams = null)
        {
            // Optional systype and pams pass straight through to DataOperate.
            dataAccessHelper.CommonMethod(username, methodName, systype, pams);
        }

        /// <summary>
        /// Runs sql as given and returns DataOperate.Query's DataSet.
        /// </summary>
        public DataSet SelectData(string sql)
        {
            return dataAccessHelper.Query(sql);
        }

        #endregion
    }
}
