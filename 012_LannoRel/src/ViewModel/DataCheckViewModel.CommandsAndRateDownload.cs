/*
 * Gathers the data-check page's commands, exchange-rate download and parsing, export-folder
 * resolution and list-to-table filling, plus small helpers used as predicates and key selectors.
 * CheckBackgroundThread is the main rate path: for each row it reloads a rate table when the query
 * month changes, then fills that row's zero rate from the matching column. Rates can also come
 * from GetExchangeRate, which posts a form, gets cleaned HTML from GetResponse and splits it into
 * a DataTable. Failures are sent to ExceptionLogHelper and turned into empty, null or partial
 * results rather than thrown.
 */
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using WelveLio;
using ExchangeRateEntities;
using LannoRel.Model;
using HtmlAgilityPack;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Description: 数据检查页面ViewModel
    /// </summary>
    public partial class DataCheckViewModel : ObservableObject
    {
        #region 导入表格命令
        /// <summary>
        /// 编辑表格实体
        /// </summary>
        public ICommand griAdjust_CellEditEnding
        {
            // Each read of the property builds a new RelayCommand, so bindings get a fresh command
            // object every time they ask for it.
            get { return new RelayCommand<ExCommandParameter>(eqSvsJYuE5); }
        }
        /// <summary>
        /// 表格的回车命令
        /// </summary>
        public ICommand griAdjust_PreviewKeyDown
        {
            get { return new RelayCommand<ExCommandParameter>(PreviewKeyDown); }
        }
        #endregion

        #region 命令

        public ICommand FpExportCommand
        {
            // The bound command parameter is passed on as a Window.
            get { return new RelayCommand<Window>(dUqYosAaRM); }
        }

        #endregion

        #region 网络状态检查
        /// <summary>
        /// 网络状态检查
        /// </summary>
        /// <returns></returns>
        private static bool CheckNetStatus()
        {
            // The result is whatever eTnvBd3UJ6 returns for the arguments 0 and 0.
            int num = 0;
            return eTnvBd3UJ6(num, 0);
        }
        #endregion 网络状态检查

        #region 检查后台线程

        private void CheckBackgroundThread()
        {
            try
            {
                string day = string.Empty;
                // With no network the method returns before touching any row, so no rate is filled
                // in.
                if (!CheckNetStatus()) return;

                // Any exception, such as a GJXZQDM shorter than six characters making Substring
                // throw, is caught below and ends the loop, leaving the later rows unfilled.
                foreach (HLModelEntity item in OStYTEFXS9)
                {
                    // The key is "20", then the first four and next two characters of GJXZQDM,
                    // then XBNYv0x1oD; a GJXZQDM beginning "2403" gives "202403" followed by
                    // XBNYv0x1oD.
                    string queryDay = "20" + item.GJXZQDM.Substring(0, 4) + item.GJXZQDM.Substring(4, 2) + XBNYv0x1oD;

                    // The rate table is reloaded only when the key differs from the previous
                    // row's, so consecutive rows with the same key share one load.
                    if (day != queryDay)
                    {
                        var rateHelper = new ExchangeRateHelperLogic();
                        // Wait blocks until c_DataRowItemCollection finishes, so the FuDYUTiCvX
                        // reads below come after the load.
                        Task.Factory.StartNew(() =>
                        {
                            c_DataRowItemCollection(queryDay, rateHelper);
                        }).Wait();
                        day = queryDay;
                    }

                    if (FuDYUTiCvX == null) continue;
                    if (FuDYUTiCvX.Rows.Count == 0) continue;

                    // Column 0 is skipped; only columns from index 1 on are matched against
                    // GJXZQMC, and only the first row supplies values.
                    for (int i = 1; i < FuDYUTiCvX.Columns.Count; i++)
                    {
                        string code = FuDYUTiCvX.Columns[i].ColumnName;

                        // These four column names are replaced by other codes before the
                        // comparison, so a row whose GJXZQMC is the replacement code takes its
                        // rate from the original column.
                        if (code == "49492") code = "49500";
                        if (code == "49510") code = "49518";
                        if (code == "49526") code = "49534";
                        if (code == "49546") code = "49554";

                        if (code == item.GJXZQMC)
                        {
                            // A non-zero rate already on the row is kept; only zero rates are
                            // overwritten.
                            if (item.HL == 0m)
                            {
                                item.HL = Convert.ToDecimal(FuDYUTiCvX.Rows[0][i].ToString());
                            }
                            break;
                        }
                    }

                    // Runs after the column search, so this fixed rate applies only when no column
                    // supplied one.
                    if (item.GJXZQMC == "49568" && item.HL == 0m)
                    {
                        item.HL = Convert.ToDecimal("49578");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogHelper.HandleException(ex);
            }
        }

        #endregion 检查后台线程

        #region 截取网页数据
        /// <summary>
        /// 截取网页数据
        /// </summary>
        /// <param name="startDate">查询开始时间</param>
        /// <param name="endDate">查询结束时间</param>
        /// <returns>Table</returns>
        public DataTable GetExchangeRate(String startDate, String endDate)
        {
            // On an exception the table built so far is returned, so callers can get a partly
            // filled or column-only table.
            DataTable dataTable = new DataTable();
            try
            {
                string parameter;
                string html;

                // The form body is ASCII-encoded, and its byte count is set as ContentLength
                // before the stream is written.
                parameter = string.Format("jslx=0&ksrq={0}&jsrq={1}&hzbz=2", startDate, endDate);
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] data = encoding.GetBytes(parameter);

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("http://www.chinatax.gov.cn/n810341/n810755/index.html");
                request.Method = "POST";


                //配置请求头部信息
                request.ContentType = "text/html";
                request.ContentLength = data.Length;

                Stream requestStream = request.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();

                html = GetResponse(request);

                // GetResponse returns "" on any failure, which makes this method return null.
                if (html != "")
                {

                    // Every segment containing "</tr>" adds a column named by its text, and
                    // DataColumnCollection.Add throws for a name it already holds, which lands in
                    // the catch below.
                    string[] tmp = System.Text.RegularExpressions.Regex.Split(html, "<tr>", RegexOptions.None);
                    DataRow row = null;
                    for (int i = 0; i < tmp.Length; i++)
                    {
                        if (tmp[i].Contains("</tr>"))
                        {
                            dataTable.Columns.Add(tmp[i]);
                            continue;
                        }

                        // Segments met before any column exists are dropped.
                        if (dataTable.Columns.Count == 0)
                            continue;

                        // Row boundaries come from the segment index i, which also counts header
                        // segments. With two columns at i=1 and i=2, i=3 is dropped because no row
                        // exists yet; i=4 starts a row and sets cell 0, and i=5 sets cell 1 and
                        // adds the row.
                        if (i % (dataTable.Columns.Count) == 0 && i + 1 < tmp.Length)
                        {
                            row = dataTable.NewRow();
                        }
                        if (row == null)
                            continue;

                        row[i % (dataTable.Columns.Count)] = tmp[i];
                        // A row is added only when its last cell is written, so a trailing
                        // incomplete row is discarded.
                        if ((i + 1) % (dataTable.Columns.Count) == 0)
                        {
                            dataTable.Rows.Add(row);
                        }
                    }

                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                ExceptionLogHelper.HandleException(ex);
            }
            return dataTable;
        }
        #endregion 截取网页数据

        #region 解析网页数据
        private string GetResponse(HttpWebRequest request)
        {
            string strResult;
            try
            {

                //上一步得到的html为整个网页的源代码字符串
                //从该html开始截取自己需要的字符串，分析使用相应方法
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                if (myResponseStream == null)
                {
                    return "";
                }

                // The body is always read as UTF-8, whatever charset the response declares.
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                string html = myStreamReader.ReadToEnd();
                //一级截取，截取网页的核心数据，第二级数据列表
                HtmlDocument root = new HtmlDocument();
                root.LoadHtml(html);
                // When no div with class pages_content exists, SelectSingleNode yields null and
                // the next line throws, which the catch turns into "".
                HtmlNode parentNode = root.DocumentNode.SelectSingleNode("//div[@class='pages_content']");
                // Non-breaking-space entities are removed and full-width dashes become "-"; then
                // one fixed token is turned into "<tr>" and another removed, giving the markers
                // GetExchangeRate splits on.
                strResult = parentNode.InnerHtml.Replace("&nbsp;", "").Replace("－", "-");
                strResult = Regex.Replace(Regex.Replace(strResult, "49914", "<tr>"), "49922", "").Trim();

            }
            catch (Exception ex)
            {
                ExceptionLogHelper.HandleException(ex);
                return "";
            }
            return strResult;

        }
        #endregion 解析网页数据

        #region 获取数据到本地
        /// <summary>
        /// 获取数据到本地
        /// </summary>
        public string GetDataExportPath()
        {
            try
            {
                CommonXmlManager xmlManager = new CommonXmlManager();
                string dataXmlPath = xmlManager.ReadPath("EXPORTDATA_PATH");
                // A missing path gives "", while an exception gives null, so callers see two
                // different failure values.
                if (string.IsNullOrEmpty(dataXmlPath))
                {
                    return "";
                }

                // The target folder name is "1720" followed by today's date as yyyyMMdd.
                string folderName = "1720" + (DateTime.Now.ToString("yyyyMMdd"));
                // A path already ending with today's folder is returned as is, without checking
                // the directory exists.
                if (dataXmlPath.EndsWith(folderName))
                {
                    return dataXmlPath;
                }
                // A path ending in "1720" only gets the date appended, so the prefix is not
                // doubled.
                if (dataXmlPath.EndsWith("1720"))
                {
                    string filepath1 = dataXmlPath + (DateTime.Now.ToString("yyyyMMdd"));
                    if (!Directory.Exists(filepath1))
                    {
                        DirectoryInfo di = new DirectoryInfo(filepath1);
                        di.Create();
                    }
                    return filepath1;
                }

                // The folder name is joined directly with no separator, so the configured path
                // must end with one for the folder to be created inside it.
                string filepath = dataXmlPath + folderName;
                if (!Directory.Exists(filepath))
                {
                    DirectoryInfo dii = new DirectoryInfo(filepath);
                    dii.Create();
                }
                return filepath;
            }
            catch (Exception ex)
            {
                ExceptionLogHelper.HandleException(ex);
                return null;
            }

        }
        #endregion 获取数据到本地

        #region list转DataTable

        /// <summary>
        /// 填充数据集
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="list">数据集合</param>
        /// <param name="designateTable">目标表</param>
        /// <returns></returns>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            // An empty list returns the table unchanged, and its TableName is not set.
            if (list.Count > 0)
            {
                // Properties come from the first element's runtime type and are reused for every
                // element.
                PropertyInfo[] propertyInfo = list[0].GetType().GetProperties();
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow row = designateTable.NewRow();

                    // A property is copied only when a column has its exact name; every element
                    // adds a row, even one with no matching column.
                    foreach (PropertyInfo propInfo in propertyInfo)
                    {
                        if (designateTable.Columns.Contains(propInfo.Name))
                        {
                            if (propInfo.PropertyType.Name == ConstLib.col_DateTime)
                            {
                                // DateTime properties are stored as text formatted with
                                // ConstLib.datetime; a null value converts to DateTime.MinValue.
                                var date = Convert.ToDateTime(propInfo.GetValue(list[i], null));
                                row[propInfo.Name] = date.ToString(ConstLib.datetime);
                            }
                            else
                            {
                                var colData = propInfo.GetValue(list[i], null);
                                row[propInfo.Name] = colData;
                            }
                        }
                        else if (propInfo.PropertyType.Name == ConstLib.col_DataView)
                        {
                            var colData = propInfo.GetValue(list[i], null);
                            var fpEntity = colData as fkdw_fp;
                            if (fpEntity != null)
                            {
                                if (designateTable.Columns.Contains(ConstLib.xhdwsbh))
                                {
                                    row[ConstLib.xhdwsbh] = fpEntity.nsrdj_no;
                                }
                                if (designateTable.Columns.Contains(ConstLib.xhdwdzdh))
                                {
                                    row[ConstLib.xhdwdzdh] = fpEntity.address;
                                }
                                if (designateTable.Columns.Contains(ConstLib.xhdwyhzh))
                                {
                                    row[ConstLib.xhdwyhzh] = fpEntity.tel;
                                }
                                if (designateTable.Columns.Contains(ConstLib.xf_yhmc))
                                {
                                    row[ConstLib.xf_yhmc] = fpEntity.bank;
                                }
                                if (designateTable.Columns.Contains(ConstLib.xf_yhzh))
                                {
                                    row[ConstLib.xf_yhzh] = fpEntity.bank_no;
                                }
                            }
                        }
                    }

                    designateTable.Rows.Add(row);
                }
                designateTable.TableName = ConstLib.ConstLib_fkdw_fp;
            }
            return designateTable;
        }

        #endregion list转DataTable

        private void UpdateHLEntityDetailCollection()
        {
            // Both edit handlers only refresh the status icon through SetCheckBgdStatusIco.
            this.SetCheckBgdStatusIco();
        }

        private void GridEditTempHLEntity_RowDetailcode_CellEditEnding()
        {
            this.SetCheckBgdStatusIco();
        }

        /// <summary>
        /// 计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AaBackFresh_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Called when the timer elapses and only runs sG0v7Kaitn.
            this.sG0v7Kaitn();
        }

        /// <summary>
        /// 核查点击命令
        /// </summary>
        private void DCClickHlCommand()
        {
            // Only shows the progress ring; the check itself is not started here.
            ProRingControlVisibility = Visibility.Visible;
        }

        private void ExecuteHLBlankNOCheck()
        {
            HLBlankNOHelper.Execute(this._infoCollections);
        }

        private static bool Predicate(object o)
        {
            // Keeps items whose state is anything but Off; a non-DataCheckShowDataModel argument
            // throws InvalidCastException.
            return ((DataCheckShowDataModel)o).itemState != EnumDataCheck.Off;
        }

        private static KeyValue<string, string, string, string, string, string, string, string, string> SelectorTitle(object o)
        {
            // The second key part falls back to nx_no only when bgd_no is exactly ""; a null
            // bgd_no is kept as null.
            return new KeyValue<string, string, string, string, string, string, string, string, string>(
                ((ckbgd_fp)o).ckbgd_ID,
                ((ckbgd_fp)o).bgd_no == "" ? ((ckbgd_fp)o).nx_no : ((ckbgd_fp)o).bgd_no,
                ((ckbgd_fp)o).spxh,
                ((ckbgd_fp)o).spbm,
                ((ckbgd_fp)o).cmcode,
                ((ckbgd_fp)o).cmname,
                ((ckbgd_fp)o).cmunit,
                ((ckbgd_fp)o).ggxh,
                ((ckbgd_fp)o).qyspbm
                );
        }

        private static string SelectorBgd(object o)
        {
            return (string)((ckbgd_fp)o).bgd_no;
        }

        private static string SelectorNx(object o)
        {
            return (string)((ckbgd_fp)o).nx_no;
        }

        private static bool Predicate2(object o)
        {
            // The argument is cast to both DataCheckShowDataModel and ckbgd_fp, so it must be
            // both. It passes only if its state is not Off and neither bgd_no nor nx_no equals "".
            if (((DataCheckShowDataModel)o).itemState == EnumDataCheck.Off)
            {
                return false;
            }
            if (((ckbgd_fp)o).bgd_no == "")
            {
                return false;
            }
            return ((ckbgd_fp)o).nx_no != "";
        }
    }
}
