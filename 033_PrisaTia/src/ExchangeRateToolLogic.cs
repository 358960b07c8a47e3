/*
 * Downloads exchange-rate tables from a web page, maps the currency names in the page to codes,
 * and turns the rows into DataTables and entity lists. It also reads and compares rates stored in
 * a database through InterfaceClassLibrary using JSON strings. GetExchangeRate sends the request,
 * then UploadPost parses the rows whose id is GridView1 into the dtHtmlNode dictionary, and then
 * CreateDT reads that dictionary. Because of this, those two steps must run in that order on the
 * same instance. The name-to-code dictionary bicodePostDt is empty until InitBicodePostDt fills
 * it. Its "人民币" entry maps to "bicode", which marks the table's header row. Cookies and the
 * default user agent are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net;
using System.Data;
using System.IO;

using ETRIMP_Common;

using ETRIMP_InterfaceClassLibraryLogic;
using Entity;
using HtmlAgilityPack;

using Newtonsoft.Json;

namespace PrisaTia
{
    /// <summary>
    /// 汇率获取工具助手类
    /// </summary>
    public class ExchangeRateToolLogic
    {
        #region 对象初始化

        /// <summary>
        /// 接口类对象
        /// </summary>
        private InterfaceClassLibrary ifcLib;

        /// <summary>
        /// 数据集-查询汇率请求Post-币种数据集
        /// </summary>
        private Dictionary<string, string> bicodePostDt;

        /// <summary>
        /// 数据集-查询汇率返回的网页行数据
        /// </summary>
        private Dictionary<string, HtmlNode> dtHtmlNode;

        /// <summary>
        /// 数据集-查询汇率请求Post-英文数据集
        /// </summary>
        private Dictionary<string, string> bicodePostDt_text;

        /// <summary>
        /// 数据集-单个条件历史数据的网页行数据
        /// </summary>
        private Dictionary<string, HtmlNode> dtHtmlNode_text;

        /// <summary>
        /// 网络访问Cookie对象
        /// </summary>
        public static CookieContainer SharedCookies;

        /// <summary>
        /// 网络访问Agent对象
        /// </summary>
        private static string _UserAgent;
        #endregion

        #region 网络访问的辅助方法

        /// <summary>
        /// 辅助方法
        /// </summary>
        /// <param name="webAdr">指定的访问服务器方法</param>
        /// <returns>配置文件中指定的访问地址</returns>
        public static string GetWebAddress(string webAdr)
        {
            // Reads InternetAccess.xml from the application base directory and returns the url
            // attribute of the node at AddressHaders/<webAdr>. For example, webAdr "Query" selects
            // "AddressHaders/Query". A missing file, a missing node (its null Attributes throw),
            // or a missing attribute all end in the catch, which logs the error and returns null.
            string strReturn;
            string url = AppDomain.CurrentDomain.BaseDirectory + "InternetAccess.xml";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings set = new XmlReaderSettings();
                //忽略掉xml文件中的一些comment标签，提高读取效率
                set.IgnoreComments = true;
                using (XmlReader reader = XmlReader.Create(url, set))
                {
                    //加载指定的地址文件
                    xmlDoc.Load(reader);
                    //移动到指定节点(AddressHaders)
                    XmlNode node = xmlDoc.SelectSingleNode("AddressHaders/" + webAdr);
                    strReturn = node.Attributes["url"].InnerText;//得到"url"属性(返回的是请求数据的地址)
                }
                return strReturn;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取 APP.Config InternetAccess.xml 配置文件的值 出现系统异常！");
                return null;
            }
        }

        /// <summary>
        /// 设置查询列表(对应的含义)
        /// </summary>
        private void InitBicodePostDt()
        {
            // Cleared first so that later calls, from CreateRateTable and from UploadPost, do not
            // fail with a duplicate-key exception on Add. Keys are the names as they appear in the
            // page's first cell. Values are the codes that UploadPost and TransDT use.
            bicodePostDt.Clear();
            bicodePostDt.Add("人民币", "bicode");
            bicodePostDt.Add("宽街道", "ATS");
            bicodePostDt.Add("澳元", "AUD");
            bicodePostDt.Add("比利时法郎", "BEF");
            bicodePostDt.Add("瑞士法郎", "CHF");
            bicodePostDt.Add("英镑", "GBP");
            bicodePostDt.Add("瑞典克郎", "SEK");
            bicodePostDt.Add("日元", "JPY");
            bicodePostDt.Add("丹麦克郎", "DKK");
            bicodePostDt.Add("挪威克郎", "NOK");
            bicodePostDt.Add("欧元", "EUR");
            bicodePostDt.Add("芬兰马克", "FIM");
            bicodePostDt.Add("法国法郎", "FRF");
            bicodePostDt.Add("德国马克", "DEM");
            bicodePostDt.Add("希腊德拉玛", "GRD");
            bicodePostDt.Add("港币", "HKD");
            bicodePostDt.Add("爱尔兰镑", "IEP");
            bicodePostDt.Add("里拉", "ITL");
            bicodePostDt.Add("卢森堡法郎", "LUF");
            bicodePostDt.Add("马来西亚林吉特", "MYR");
            bicodePostDt.Add("荷兰盾", "NLG");
            bicodePostDt.Add("新西兰元", "NZD");
            bicodePostDt.Add("新加坡元", "SGD");
            bicodePostDt.Add("菲律宾比索", "PHP");
            bicodePostDt.Add("葡萄牙埃斯库多", "PTE");
            bicodePostDt.Add("西班牙比赛塔", "ESP");
            bicodePostDt.Add("泰铢", "THB");
            bicodePostDt.Add("美元", "USD");
        }

        /// <summary>
        /// 设置查询列表(对应的含义)
        /// </summary>
        private void InitBicodePostDt_text()
        {
            // Builds a new dictionary on every call, so repeated calls never hit duplicate keys.
            // Its values mix names from bicodePostDt with plain codes for the currencies that
            // bicodePostDt does not list.
            bicodePostDt_text = new Dictionary<string, string>();
            bicodePostDt_text.Add("Danish Krone", "丹麦克郎");
            bicodePostDt_text.Add("Norwegian Krone", "挪威克郎");
            bicodePostDt_text.Add("Thai Baht", "泰铢");
            bicodePostDt_text.Add("Pound Sterling", "英镑");
            bicodePostDt_text.Add("UAE Dirham", "AED");
            bicodePostDt_text.Add("Deutsche Mark", "DEM");
            bicodePostDt_text.Add("Singapore Dollar", "新加坡元");
            bicodePostDt_text.Add("New Zealand Dollar", "新西兰元");
            bicodePostDt_text.Add("Swedish Krona", "瑞典克郎");
            bicodePostDt_text.Add("Irish Punt", "爱尔兰镑");
            bicodePostDt_text.Add("French Franc", "法国法郎");
            bicodePostDt_text.Add("Swiss Franc", "瑞士法郎");
            bicodePostDt_text.Add("Australian Dollar", "澳元");
            bicodePostDt_text.Add("Japanese Yen", "日元");
            bicodePostDt_text.Add("Greek Drachma", "希腊德拉玛");
            bicodePostDt_text.Add("Luxembourg Franc", "卢森堡法郎");
            bicodePostDt_text.Add("Philippine Peso", "菲律宾比索");
            bicodePostDt_text.Add("Italian Lira", "里拉");
            bicodePostDt_text.Add("South African Rand", "ZAR");
            bicodePostDt_text.Add("Malaysian Ringgit", "马来西亚林吉特");
            bicodePostDt_text.Add("Hong Kong Dollar", "港币");
            bicodePostDt_text.Add("Spanish Peseta", "西班牙比赛塔");
            bicodePostDt_text.Add("Canadian Dollar", "CAD");
            bicodePostDt_text.Add("Russian Ruble", "RUB");
            bicodePostDt_text.Add("Taiwan Dollar", "TWD");
            bicodePostDt_text.Add("Korean Won", "KRW");
            bicodePostDt_text.Add("Indonesian Rupiah", "IDR");
            bicodePostDt_text.Add("Euro", "欧元");
            bicodePostDt_text.Add("Belgian Franc (CONVERTIBLE)", "比利时法郎");
            bicodePostDt_text.Add("Austrian Schilling", "宽街道");
            bicodePostDt_text.Add("Finnish Markka", "芬兰马克");
            bicodePostDt_text.Add("US Dollar", "美元");
            bicodePostDt_text.Add("Netherlands Guilder", "荷兰盾");
            bicodePostDt_text.Add("Portuguese Escudo", "葡萄牙埃斯库多");
        }

        #region HttpWebResponse 网络请求方法

        /// <summary>
        /// 创建GET方式的HTTP请求
        /// </summary>
        /// <param name="url">请求的URL服务地址</param>
        /// <param name="timeout">请求的超时时间</param>
        /// <param name="userAgent">请求的客户端浏览器信息，可以为空</param>
        /// <param name="cookies">随同HTTP请求发送的cookie信息，如果不需要身份验证可以为空</param>
        /// <returns></returns>
        public static HttpWebResponse CreateGetHttpResponse(string url, int? timeout, string userAgent, CookieCollection cookies)
        {
            // Throws before any network work when url is null or empty.
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentNullException("url");
            }
            HttpWebRequest request = null;
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // For https, installs a certificate callback on ServicePointManager. That setting
                // is process-wide, so it also applies to every later HTTPS request in the
                // application domain. This branch also forces HTTP/1.0.
                ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);
                request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }
            request.Method = "GET";
            // Starts with the shared default agent from the static constructor. A non-empty
            // userAgent argument replaces it.
            request.UserAgent = _UserAgent;
            if (!string.IsNullOrEmpty(userAgent))
            {
                request.UserAgent = userAgent;
            }
            if (timeout.HasValue)
            {
                request.Timeout = timeout.Value;
            }
            // Explicit cookies get a fresh container that holds only those cookies. Otherwise the
            // static SharedCookies container is used, so cookies set by earlier responses through
            // it are sent again.
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            else
            {
                request.CookieContainer = SharedCookies;
            }
            // GetResponse throws WebException for error status codes and network failures, and
            // nothing here catches it. The caller owns the returned response and must dispose it.
            return request.GetResponse() as HttpWebResponse;
        }

        //只接受没有错误的证书
        private static bool CheckValidationResult(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            // Accepts the certificate only when the SSL policy check reported no errors at all.
            return errors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// 从HTTP响应中获取字符串返回值
        /// </summary>
        /// <param name="webresponse">HttpWebResponse对象</param>
        /// <param name="encode">返回值的字符编码</param>
        /// <returns></returns>
        public static string GetResponseString(HttpWebResponse webresponse, Encoding encode)
        {
            // Reads the whole body as one string with the given encoding. Disposing the stream
            // does not dispose the response object itself.
            using (Stream s = webresponse.GetResponseStream())
            {
                StreamReader reader = new StreamReader(s, encode);
                return reader.ReadToEnd();
            }
        }
        #endregion

        #endregion
        #region 构造析构

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExchangeRateToolLogic()
        {
            //初始化接口类对象

            ifcLib = new InterfaceClassLibrary();
            //初始化数据集中心数据
            bicodePostDt = new Dictionary<string, string>();
            // All four dictionaries start empty. bicodePostDt stays empty until InitBicodePostDt
            // runs, and lookups against it find nothing before then.
            dtHtmlNode = new Dictionary<string, HtmlNode>();
            bicodePostDt_text = new Dictionary<string, string>();
            dtHtmlNode_text = new Dictionary<string, HtmlNode>();
        }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static ExchangeRateToolLogic()
        {
            //初始化数据集中心数据
            SharedCookies = new CookieContainer();
            // Runs once, before the first use of the type. Both values are then shared by every
            // instance and every static call.
            _UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/46.0.2490.1 Safari/537.36";
        }
        #endregion
        #region 生成传递文件的方法

        /// <summary>
        /// 生成一个 txt 记录方法
        /// </summary>
        /// <param name="str">需要记录的日志</param>
        public void SaveLog(string str)
        {
            try
            {
                // Appends a "------" separator, the local timestamp and the message to
                // ExchangeRateLog.txt. Every exception is swallowed, so a logging failure never
                // interrupts the caller.
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ExchangeRateLog.txt";

                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("------");
                        sw.WriteLine(DateTime.Now.ToString());
                        sw.WriteLine(str);
                        sw.Close();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #region 写入一个请求保存的 Excel

        /// <summary>
        /// Exchange Rate 的文件存储方法
        /// </summary>
        /// <param name="dt">需要进行存储的数据</param>
        public void SaveExchangeRate(DataTable dt)
        {
            try
            {
                // Appends to ExchangeRate.txt. Each row's cells are written separated by spaces
                // and followed by ";", all on one line. For example, a row USD, 2015-01-05, 6.12
                // becomes "USD 2015-01-05 6.12 ;". IO errors are swallowed.
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ExchangeRate.txt";

                using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("------");
                        sw.WriteLine(DateTime.Now.ToString());
                        sw.WriteLine("------");
                        sw.WriteLine("{\"Cu_Code_1\":");
                        int _index = 0;
                        foreach (DataRow dr in dt.Rows)
                        {
                            for (_index = 0; _index < dt.Columns.Count; _index++)
                            {
                                sw.Write(dr[_index].ToString());
                                sw.Write(" ");
                            }
                            sw.Write(";");
                        }
                        sw.WriteLine("{\"Cu_Code_1\":");
                        sw.Close();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion
        #region 汇率查询 - 插入数据处

        /// <summary>
        /// 汇率查询 - 插入数据处 将查询结果转换为对应的数组
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <returns></returns>
        public List<ExchangeRateInfoInsEntity> DatatableToJson(DataTable dt)
        {
            // Expects columns named bicode, date and hl_rmb. Rows with an empty bicode, including
            // a DBNull one, are skipped. A missing column or a non-numeric rate stops the loop;
            // the error is logged and the rows converted so far are returned.
            List<ExchangeRateInfoInsEntity> _insList = new List<ExchangeRateInfoInsEntity>();
            try
            {
                ExchangeRateInfoInsEntity _exrateInsList = new ExchangeRateInfoInsEntity();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (!string.IsNullOrEmpty(dt.Rows[i]["bicode"].ToString()))
                    {
                        _exrateInsList = new ExchangeRateInfoInsEntity();
                        _exrateInsList.bicode = dt.Rows[i]["bicode"].ToString();
                        // Removes the dashes from the date, so "2015-01-05" becomes "20150105".
                        _exrateInsList.hl_date = dt.Rows[i]["date"].ToString().Replace("-", "");
                        _exrateInsList.hl_rmb = Convert.ToDouble(dt.Rows[i]["hl_rmb"]);
                        _insList.Add(_exrateInsList);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "汇率查询 - 插入数据处 将查询结果转换为对应的数组并查询数据库中是否已经存在 如果存在则更加 不存在则添加 出现系统异常！");
            }
            return _insList;
        }

        /// <summary>
        /// 汇率查询 - 插入数据处 比较两个中的数据值
        /// </summary>
        /// <param name="_bicodes">参数集</param>
        /// <returns></returns>
        private List<ExchangeRateInfoInsEntity> CompareRate(List<ExchangeRateInfoInsEntity> _bicodes)
        {
            // For each entry, looks up the stored rate for the same bicode and date and keeps the
            // larger of the two values. For example, new 6.12 against stored 6.10 keeps 6.12. When
            // nothing is stored, the new value is kept. If an exception occurs, the entries built
            // before it are returned.
            List<ExchangeRateInfoInsEntity> _list = new List<ExchangeRateInfoInsEntity>();
            try
            {
                ExchangeRateInfoInsEntity _ex_Rate = new ExchangeRateInfoInsEntity();
                for (int i = 0; i < _bicodes.Count; i++)
                {
                    _ex_Rate = new ExchangeRateInfoInsEntity();
                    _ex_Rate.bicode = _bicodes[i].bicode;
                    _ex_Rate.hl_date = _bicodes[i].hl_date;
                    Dictionary<string, string> dic_SelInfo = new Dictionary<string, string>();
                    dic_SelInfo.Add("hl_date", _bicodes[i].hl_date);
                    // An empty end date asks for the single day in hl_date.
                    dic_SelInfo.Add("hl_date_end", "");
                    dic_SelInfo.Add("bicode", _bicodes[i].bicode);
                    DataTable _dt = new DataTable();
                    // The boolean result is ignored; only the row count of the returned table
                    // decides which branch runs.
                    Serial_SelectBicodes(dic_SelInfo, out _dt);
                    if (_dt.Rows.Count > 0)
                    {
                        _ex_Rate.hl_rmb = _bicodes[i].hl_rmb > Convert.ToDouble(_dt.Rows[0]["hl_rmb"]) ? _bicodes[i].hl_rmb : Convert.ToDouble(_dt.Rows[0]["hl_rmb"]);
                    }
                    else
                    {
                        _ex_Rate.hl_rmb = _bicodes[i].hl_rmb;
                    }
                    _list.Add(_ex_Rate);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "汇率查询 - 插入数据处 比较两个中的数据值 序列化选择的数据集为JSON,在数据库进行查询结果 出现系统异常！");
            }
            return _list;
        }

        #endregion
        #region 汇率设置 - 序列化 获取数据库中的汇率
        /// <summary>
        /// 汇率设置 - 序列化 获取数据库中的汇率 
        /// </summary>
        /// <param name="dic_SelInfo">传递参数的词典</param>
        /// <param name="dt">数据集</param>
        /// <returns></returns>
        public bool Serial_SelectBicodes(Dictionary<string, string> dic_SelInfo, out DataTable dt)
        {
            // dt is set to an empty table first, so a failure before the assignment still gives
            // the caller a non-null, empty table.
            dt = new DataTable();
            try
            {
                //将数据集序列化为JSON 使用的是 Newtonsoft.Json
                List<ExchangeRateInfoSelEntity> _exRateSel = dateToJson(dic_SelInfo);
                // Serializes a one-element list and strips the brackets, so the interface receives
                // a single object. For example, [{"hl_date":"20150105",...}] becomes
                // {"hl_date":"20150105",...}.
                string _instr = JsonConvert.SerializeObject(_exRateSel);
                _instr = _instr.TrimStart('[').TrimEnd(']');
                //数据库读取操作
                string _outstr = ifcLib.GetBicodes(_instr);
                // The reply must deserialize into BicodesResultSel, and its bicodes table becomes
                // the output.
                BicodesResultSel _entity = JsonConvert.DeserializeObject<BicodesResultSel>(_outstr);
                dt = _entity.bicodes;

                //判断 如果存在则返回true 否认返回false
                if (dt.Rows.Count > 0)
                {
                    // Returns true only when at least one stored row came back. No rows, or any
                    // exception, gives false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "汇率设置 - 序列化 获取数据库中的汇率 出现系统异常！");
                return false;
            }
            return false;
        }

        /// <summary>
        /// 对相应的数据日期添加网站使用到的汇率查询编号 并转换成json格式
        /// </summary>
        /// <param name="dic_SelInfo">数据集</param>
        /// <returns></returns>
        public List<ExchangeRateInfoSelEntity> dateToJson(Dictionary<string, string> dic_SelInfo)
        {
            // Requires the keys hl_date, hl_date_end and bicode. The entity is added only after
            // all three are read, so a missing key logs a KeyNotFoundException and returns an
            // empty list.
            List<ExchangeRateInfoSelEntity> _listselRate = new List<ExchangeRateInfoSelEntity>();
            try
            {
                ExchangeRateInfoSelEntity _selRate = new ExchangeRateInfoSelEntity();
                _selRate = new ExchangeRateInfoSelEntity();
                _selRate.hl_date = dic_SelInfo["hl_date"];
                _selRate.hl_date_end = dic_SelInfo["hl_date_end"];
                _selRate.bicode = dic_SelInfo["bicode"];
                _listselRate.Add(_selRate);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "将传递出来的数据集天创建外部的网站数据的编号 出现系统异常！");
            }
            return _listselRate;
        }

        /// <summary>
        /// 将JSON数据转换为对应的数据集
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        public DataTable JsonToDatatable(string json)
        {
            //因为传过来的值对应的后面有一个} 因此为了不影响参数的读取需要再进行处理
            string tablestr = json.Replace("\"result\":[", "").Trim('}');
            // Removes every "result":[ marker and trims closing braces from both ends, then lets
            // Json.NET's DataTable converter parse what is left. There is no catch here, so text
            // the converter cannot parse throws to the caller.
            DataTable dt = JsonConvert.DeserializeObject<DataTable>(tablestr);
            return dt;
        }
        #endregion
        #region 时间段拆分方法

        /// <summary>
        /// 当选择日期类型为（工作日）时对应的处理方法
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <param name="hl_date">开始时间段</param>
        /// <param name="hl_date_end">结束时间段</param>
        /// <returns></returns>
        public DataTable TransDT(DataTable dt, string hl_date, string hl_date_end)
        {
            // Fills one output row per calendar day from hl_date through hl_date_end inclusive. An
            // empty end date means only the start day. Days with no matching source rows produce
            // no output row. Unparseable dates throw to the caller because the conversion happens
            // before the try.
            DataTable _dt = new DataTable();
            DataRow _dr;
            DateTime _time, _end_time;
            _time = Convert.ToDateTime(hl_date);
            hl_date = _time.ToString("yyyy-MM-dd");
            if (!string.IsNullOrEmpty(hl_date_end))
            {
                _end_time = Convert.ToDateTime(hl_date_end);
            }
            else
            {
                _end_time = _time;
            }
            // CreateRateTable also fills bicodePostDt, which the code-to-name lookup inside the
            // loop depends on.
            CreateRateTable(dt, out _dt);
            try
            {
                while (_time.CompareTo(_end_time) <= 0)
                {
                    // The source table must have an hl_date column holding yyyy-MM-dd text. The
                    // current day is formatted the same way so that the string comparison matches.
                    DataRow[] drs = dt.Select(string.Format("hl_date ='{0}'", hl_date));
                    if (drs.Length > 0)
                    {
                        _dr = _dt.NewRow();
                        _dr[0] = _time.ToString("yyyy-MM-dd");
                        for (int j = 0; j < drs.Length; j++)
                        {
                            // The code in each matched row's first column is mapped back to its
                            // name in bicodePostDt, and that name is the output column. For
                            // example, a row (USD, 6.12) sets column 美元 to 6.12. Codes not found
                            // in the dictionary are ignored.
                            var _parameters = from c in bicodePostDt where c.Value.Equals(drs[j][0]) select c.Key;
                            if (_parameters.Count() > 0)
                            {
                                _dr[_parameters.First().ToString()] = drs[j]["hl_rmb"];
                            }
                        }
                        _dt.Rows.Add(_dr);
                    }
                    _time = _time.AddDays(1);
                    hl_date = _time.ToString("yyyy-MM-dd");
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "当选择日期类型为（工作日）时对应的处理方法 出现系统异常！");
            }
            return _dt;
        }

        /// <summary>
        /// 创建以日期和各币种为列的汇率数据集
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <param name="_dt">创建的数据集</param>
        private void CreateRateTable(DataTable dt, out DataTable _dt)
        {
            // Builds untyped columns: hl_date first, then one column per name in bicodePostDt in
            // insertion order. The "人民币" column is removed, so the key mapped to "bicode" gets no
            // rate column.
            _dt = new DataTable();
            try
            {
                _dt.Columns.Add("hl_date");
                InitBicodePostDt();
                foreach (KeyValuePair<string, string> c in bicodePostDt)
                {
                    _dt.Columns.Add(c.Key);
                }
                _dt.Columns.Remove("人民币");
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "创建汇率数据集 出现系统异常！");
            }
        }

        #endregion
        #region 数据集读取方法

        /// <summary>
        /// 实现从远程网页获取数据并返回DataTable
        /// </summary>
        /// <param name="url">服务器路径</param>
        /// <returns>DataTable</returns>
        public DataTable GetExchangeRate(string url)
        {
            // Sends a plain request to url without the shared cookies or default agent. UploadPost
            // fills dtHtmlNode and CreateDT then turns it into the table. Errors only go to the
            // console, and whatever table exists at that point, possibly empty, is returned.
            HttpWebRequest wbRequest;
            DataTable _dt = new DataTable();
            try
            {
                SaveLog("程序初始化");
                //基本网站的程序操作
                wbRequest = (HttpWebRequest)HttpWebRequest.Create(url);
                UploadPost(wbRequest);
                _dt = CreateDT();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return _dt;
        }

        /// <summary>
        /// ICP/IP获取数据处 获取返回的参数
        /// </summary>
        /// <param name="o">提交的网站请求</param>
        /// <returns>返回的字符串</returns>
        private string UploadPost(HttpWebRequest o)
        {
            // Reads the body as UTF-8 and selects every tr directly under the element whose id is
            // GridView1. The result string is always empty; the real output is the refilled
            // dtHtmlNode.
            string _back = "";
            IEnumerable<string> _keyList = null;
            try
            {
                HttpWebResponse webresponse = (HttpWebResponse)o.GetResponse();
                Stream s = webresponse.GetResponseStream();
                if (s != null)
                {
                    StreamReader reader = new StreamReader(s, Encoding.UTF8);
                    //读取返回的流
                    var reade = reader.ReadToEnd();
                    //从HTML中进行数据查询获取
                    HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(reade);
                    HtmlNodeCollection nodeCollection = doc.DocumentNode.SelectNodes("//*[@id=\"GridView1\"]/tr");
                    InitBicodePostDt();
                    dtHtmlNode = new Dictionary<string, HtmlNode>();

                    foreach (HtmlNode node in nodeCollection)
                    {
                        //币种数据的获取
                        string[] strValuesShsp = node.InnerText.Split('\n');
                        string _bicode = strValuesShsp[1].TrimStart().Replace(" ", "");
                        _keyList = from c in bicodePostDt where c.Key.Equals(_bicode) select c.Value;
                        if (_keyList.Count() <= 0)
                        {
                            continue;
                        }
                        // A name appearing twice in the page makes Add throw. The catch then ends
                        // parsing and keeps only the rows added before it.
                        dtHtmlNode.Add(_keyList.First().ToString(), node);
                    }
                    return _back;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return _back; //返回字符串
        }

        /// <summary>
        /// 查询条件历史数据
        /// </summary>
        /// <param name="o">ICP/IP获取的链接</param>
        /// <param name="p">提交的的键值对</param>
        /// <returns></returns>
        private string UploadPost(HttpWebRequest o, KeyValuePair<string, string> p)
        {
            // Stores the third tr of the GridView1 table in dtHtmlNode_text under the currency's
            // value. It also replaces dtHtmlNode with an empty dictionary, so a later CreateDT on
            // this instance returns an empty table.
            string _back = "";
            try
            {
                HttpWebResponse webresponse = (HttpWebResponse)o.GetResponse();
                Stream s = webresponse.GetResponseStream();
                if (s != null)
                {
                    StreamReader reader = new StreamReader(s, Encoding.UTF8);
                    //读取返回的流
                    var reade = reader.ReadToEnd();
                    //从HTML中进行数据查询获取
                    HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(reade);
                    HtmlNodeCollection nodeCollection = doc.DocumentNode.SelectNodes("//*[@id=\"GridView1\"]/tr");
                    dtHtmlNode = new Dictionary<string, HtmlNode>();
                    // dtHtmlNode_text is never cleared on this instance, so a second query with
                    // the same value throws on Add and is only written to the console. A page with
                    // fewer than three rows also throws here.
                    dtHtmlNode_text.Add(p.Value, nodeCollection[2]);

                    return _back;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return _back; //返回字符串
        }

        /// <summary>
        /// 返回单个条件历史数据
        /// </summary>
        /// <param name="url">请求的网站地址</param>
        /// <param name="hl_date">日期</param>
        /// <param name="bicode">币种</param>
        /// <returns></returns>
        public string GetSingleExchangeRate(string url, string hl_date, KeyValuePair<string, string> bicode)
        {
            // Posts a query form for one currency and passes the response to the overload of
            // UploadPost that records a single history row. The returned string is always empty;
            // the result lives in dtHtmlNode_text.
            string _back = "";
            try
            {
                //汇率查询前 post 的对应的query数据
                ASCIIEncoding encoding = new ASCIIEncoding();
                // Fills the form fields with hl_date and the currency key, sets the day range to 1
                // through 31, and sends the fixed button value exactly as written.
                string postData = string.Format("radio=99&YEAR1={0}&MONTH1={1}&DAY1=1&YEAR2={0}&MONTH2={1}&DAY2=31&Provider=0&Changeflag=query&Currency={2}&button1=%B2%E9%D1%AF", hl_date, hl_date, bicode.Key);

                byte[] data = encoding.GetBytes(postData);

                //初始化web请求的一些参数
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                myRequest.Method = "POST";
                myRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must equal the ASCII byte count. The body has to be written and
                // the stream closed before GetResponse runs in UploadPost.
                myRequest.ContentLength = data.Length;

                Stream newStream = myRequest.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();//写入参数

                InitBicodePostDt_text();
                _back = UploadPost(myRequest, bicode);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return _back;
        }
        #endregion
        #region 向DataTable中写入数据

        /// <summary>
        /// 向DataTable中写入数据
        /// </summary>
        /// <returns></returns>
        public DataTable CreateDT()
        {
            // Turns dtHtmlNode into a table. The "bicode" entry supplies the columns and every
            // other entry becomes a row whose first cell is its code. Header and data rows are
            // split the same way, so the piece at index j lands in column j. A data entry handled
            // before the header finds no columns and throws into the catch.
            DataRow _dr;
            string[] _temp;
            string[] _dateTime;
            int j;
            int _index;
            DataTable _dt = new DataTable();
            try
            {
                foreach (KeyValuePair<string, HtmlNode> value in dtHtmlNode)
                {
                    switch (value.Key)
                    {
                        case "bicode":
                            _dt.Columns.Add(value.Key);
                            _temp = value.Value.InnerText.Split('\n');
                            // The first and last pieces of the newline split are skipped. For
                            // example, "\nA\nB\n" gives ["", "A", "B", ""], so A and B become
                            // columns 1 and 2 after "bicode".
                            for (j = 1; j < _temp.Length - 1; j++)
                            {
                                _dt.Columns.Add(_temp[j].TrimStart().Replace(" ", ""));
                            }
                            break;
                        default:
                            _dr = _dt.NewRow();
                            _dr[0] = value.Key;
                            _dateTime = value.Value.InnerText.Split('\n');
                            // A row with more pieces than the header has columns throws on the
                            // extra index. The catch then returns the table with the rows added
                            // before it.
                            for (_index = 1; _index < _dateTime.Length - 1; _index++)
                            {
                                _dr[_index] = _dateTime[_index].TrimStart().Replace(" ", "");
                            }
                            _dt.Rows.Add(_dr);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return _dt;
        }
        #endregion
    }
}
