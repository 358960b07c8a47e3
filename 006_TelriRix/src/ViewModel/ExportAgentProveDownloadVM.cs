/*
 * Runs a two-step download of customs declaration data for a date range. The query button sends
 * the range on a background task and starts a timer that polls every m_waitTime seconds until the
 * remote side reports SUCCESS or FAIL. The download button then fetches a base64 zip and writes it
 * under the application folder. It unpacks the zip through CommonFunctions, turns each XML record
 * into a row shaped like vfp_credenceinfo, fills in missing commodity names and units, and inserts
 * new batches while marking every batch as downloaded. The uuid field links the steps: BtnSelect
 * clears it, QueryData sets it, and both the poll and the download read it, so a download always
 * uses the last query's uuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ElraDor.Helper;
using MiroMex;
using Entities;
using Entities.CustomsDeclaration;
using System.Xml;
using System.Data;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// One instance serves one query-then-download cycle at a time, because the timer and uuid are
    /// instance fields; the two service objects are static and shared by every instance.
    /// </summary>
    public class ExportAgentProveDownloadVM : ObservableObject
    {
        #region Public Properties
        /// <summary>
        /// 查询状态文本
        /// </summary>
        private string _queryText = "查询";
        /// <summary>
        /// closeTimer sets this back to its initial text whenever polling ends or the CA password
        /// check fails.
        /// </summary>
        public string QueryText
        {
            get
            {
                return _queryText;
            }
            set
            {
                _queryText = value;
                this.RaisePropertyChanged("QueryText");
            }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        private string _startDateText = "";
        /// <summary>
        /// BtnSelect copies SDateText into this when a query starts, so it keeps the range actually
        /// submitted even if the picker value changes later.
        /// </summary>
        public string StartDateText
        {
            get
            {
                return _startDateText;
            }
            set
            {
                _startDateText = value;
                this.RaisePropertyChanged("StartDateText");
            }
        }

        /// <summary>
        /// 截至时间
        /// </summary>
        private string _endDateText = "";
        public string EndDateText
        {
            get
            {
                return _endDateText;
            }
            set
            {
                _endDateText = value;
                this.RaisePropertyChanged("EndDateText");
            }
        }


        /// <summary>
        /// 反馈信息文本
        /// </summary>
        private string _fkxxText = "";
        /// <summary>
        /// fkFlag and the download steps overwrite this text; on failure it carries the message
        /// returned by the remote call.
        /// </summary>
        public string FkxxText
        {
            get
            {
                return _fkxxText;
            }
            set
            {
                _fkxxText = value;
                this.RaisePropertyChanged("FkxxText");
            }
        }

        /// <summary>
        /// 状态文本
        /// </summary>
        private string _ztText = "";
        public string ZtText
        {
            get
            {
                return _ztText;
            }
            set
            {
                _ztText = value;
                this.RaisePropertyChanged("ZtText");
            }
        }
        /// <summary>
        /// 反馈状态标识
        /// </summary>
        private int _fkFlag;
        /// <summary>
        /// Value 0 clears both texts, 1 shows the querying message and 2 shows that the query is
        /// done. Any other value only stores the number. The setter raises no notification for
        /// fkFlag itself; the UI learns of the change through FkxxText and ZtText.
        /// </summary>
        public int fkFlag
        {
            get
            {
                return _fkFlag;
            }
            set
            {
                _fkFlag = value;
                if (value == 0)
                {
                    FkxxText = "";
                    ZtText = "";
                }
                else if (value == 1)
                {
                    FkxxText = "单一窗口反馈信息\r\n查询单一窗口报关单回执信息";
                    ZtText = "正在查询，请稍候......";
                }
                else if (value == 2)
                {
                    FkxxText = "单一窗口反馈信息\r\n查询完成，可下载代理申报数据";
                    ZtText = "查询完成";
                }
            }
        }

        /// <summary>
        /// 开始日期是否可选择
        /// </summary>
        private bool _isSelectEnable = true;
        /// <summary>
        /// Set to false from the moment BtnSelect starts a query until closeTimer runs, so a second
        /// query cannot be started while one is still polling.
        /// </summary>
        public bool IsSelectEnable
        {
            get
            {
                return _isSelectEnable;
            }
            set
            {
                _isSelectEnable = value;
                this.RaisePropertyChanged("IsSelectEnable");
            }
        }

        /// <summary>
        /// 开始日期(临时)
        /// </summary>
        private string m_startdatetext = "";
        /// <summary>
        /// Holds the picked start date. QueryData reads the backing field through
        /// Convert.ToDateTime and sends it as yyyyMMdd, so any text that method accepts will work
        /// here.
        /// </summary>
        public string SDateText
        {
            get
            {
                return m_startdatetext;
            }
            set
            {
                m_startdatetext = value;
                this.RaisePropertyChanged("SDateText");
            }
        }

        /// <summary>
        /// 截至日期(临时)
        /// </summary>
        private string m_enddatetext = "";
        /// <summary>
        /// Formatted the same way as SDateText when the query is sent; BtnSelect refuses to start
        /// if either date is empty.
        /// </summary>
        public string EDateText
        {
            get
            {
                return m_enddatetext;
            }
            set
            {
                m_enddatetext = value;
                this.RaisePropertyChanged("EDateText");
            }
        }

        /// <summary>
        /// 进度条是否显示
        /// </summary>
        private Visibility _progressBarVisibility = Visibility.Hidden;
        /// <summary>
        /// Visible only from the moment Download is pressed until DownloadData finishes; every exit
        /// path of DownloadData hides it again.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set
            {
                _progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 状态是否显示
        /// </summary>
        private Visibility _ztVisibility = Visibility.Hidden;
        /// <summary>
        /// Made visible only when a poll returns SUCCESS; the query, download and failure paths all
        /// hide it.
        /// </summary>
        public Visibility ZtVisibility
        {
            get
            {
                return _ztVisibility;
            }
            set
            {
                _ztVisibility = value;
                this.RaisePropertyChanged("ZtVisibility");
            }
        }

        /// <summary>
        /// DLZM_Query, DLZM_SEL and DLZM_DOWN are called on this object in that order across one
        /// cycle: submit the range, poll by uuid, then fetch the file.
        /// </summary>
        public static readonly CustomsDeclarationDownloadDiSanFang customsDiSanFang = new CustomsDeclarationDownloadDiSanFang();

        /// <summary>
        /// Used for every database read in this class and to run the batch of insert and update
        /// statements built by Update_vfp.
        /// </summary>
        public static readonly CustomerDeclarationQuery customsQuery = new CustomerDeclarationQuery();

         /// <summary>
        /// 下载数据唯一标识
        /// </summary>
        public string uuid = "";

        /// <summary>
        /// 轮询间隔(秒)
        /// </summary>
        private int m_waitTime = 20;

        /// <summary>
        /// 计时器
        /// </summary>
        private System.Timers.Timer m_timer;
        #endregion

        #region 命令
        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand BtnSelectCommand
        {
            get
            {
                // Each read builds a new RelayCommand. The Window argument is passed through, but
                // BtnSelect and Download do not use it.
                return new RelayCommand<Window>(new Action<Window>(BtnSelect));
            }
        }

        /// <summary>
        /// 下载命令
        /// </summary>
        public ICommand DownloadCommand
        {
            get
            {
                return new RelayCommand<Window>(new Action<Window>(Download));
            }
        }
        #endregion

        #region 定时器实时效果
        /// <summary>
        /// 计时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeout(Object sender, System.Timers.ElapsedEventArgs e)
        {
            // A System.Timers.Timer with no synchronizing object raises Elapsed on a thread-pool
            // thread, so the property setters reached from here raise their notifications off the
            // UI thread.
            _timeout();
        }

        /// <summary>
        /// 检测查询情况
        /// </summary>
        private void _timeout()
        {
            try
            {
                // Only the first entry of the returned dictionary is read: its key is the status
                // and its value is the message.
                Dictionary<string, string> dic = customsDiSanFang.DLZM_SEL(uuid);

                if (dic != null && dic.Any())
                {
                    KeyValuePair<string, string> kvp = dic.First();
                    string downloadstatus = kvp.Key;

                    // Any other status, or an empty or null result, leaves the timer running, so
                    // polling repeats every m_waitTime seconds with no limit on attempts.
                    if (downloadstatus == "SUCCESS")
                    {
                        // fkFlag 2 sets both texts to the finished state; the visible status is
                        // the cue that Download can now be pressed.
                        fkFlag = 2;
                        ZtVisibility = Visibility.Visible;
                        closeTimer();
                    }
                    else if (downloadstatus == "FAIL")
                    {
                        // The remote message becomes the feedback text. The status is hidden
                        // because nothing is left to download.
                        FkxxText = dic.First().Value;
                        ZtText = "下载申报数据失败";
                        ZtVisibility = Visibility.Hidden;
                        closeTimer();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, and the timer is left running, so the next
                // tick tries again.
                CommonFunctions.WriteExceptionLog(ex, "报关单下载出现问题!");
            }
        }

        /// <summary>
        /// 关闭定时器
        /// </summary>
        private void closeTimer()
        {
            // This reset also runs on the CA-failure path in QueryData, where no timer was created
            // in that run.
            QueryText = "查询";
            IsSelectEnable = true;
            // A timer is stopped and disposed only while it is running. A null timer, before the
            // first query, or a timer that is already stopped is left alone.
            if (m_timer != null && m_timer.Enabled)
            {
                m_timer.Stop();
                m_timer.Dispose();
            }
        }
        #endregion
        /// <summary>
        /// 下载加密文件并导入
        /// </summary>
        private void DownloadData()
        {
            try
            {
                // The returned value is the full path of the saved zip, not a uuid. Null means
                // nothing was saved, and any specific failure text set inside DownLoad_YSB is
                // replaced just below with a generic message.
                string fkuuid = DownLoad_YSB(uuid);

                if (fkuuid == null)
                {
                    FkxxText = "下载反馈信息失败";
                    ZtText = "下载反馈信息失败";
                    ProgressBarVisibility = Visibility.Hidden;
                    ZtVisibility = Visibility.Hidden;
                    return;
                }

                // ImportXml returns either the insert summary from Update_vfp or the no-data
                // message, and that string becomes the status text.
                ZtText = ImportXml(fkuuid);
                // Only the downloaded zip is removed; the files extracted into the 清单数据 folder
                // stay on disk.
                if (File.Exists(fkuuid))
                {
                    File.Delete(fkuuid);
                }
                FkxxText = "下载完成";
                ProgressBarVisibility = Visibility.Hidden;
                ZtVisibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                // Every exception from the fetch, the file save, the unpacking or the database
                // import ends up here and leaves the UI in the failed state with the progress bar
                // hidden.
                CommonFunctions.WriteExceptionLog(ex, "报关单下载出现问题!");
                FkxxText = "下载反馈信息失败";
                ZtText = "下载反馈信息失败";
                ProgressBarVisibility = Visibility.Hidden;
                ZtVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 此方法用于去第三方获取下载文件
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns>下载文件地址</returns>
        public string DownLoad_YSB(string uuid)
        {
            string fkxxstr = string.Empty;//文件内容
            string filename = string.Empty;//文件名
            FkxxText = string.Empty;
            ZtText = string.Empty;
            JObject job = null;
            JArray joba = null;
            //查询第三方
            try
            {
                // On SUCCESS, the value is a JSON array whose first object carries fileBase64 and
                // fileName; only that first element is used.
                Dictionary<string, string> dic1 = customsDiSanFang.DLZM_DOWN(uuid);
                if (dic1 != null && dic1.Count > 0 && dic1.First().Key == "SUCCESS")
                {
                    joba = JArray.Parse(dic1.First().Value);
                    // An empty array leaves job null, so the method returns null further down
                    // without setting any error text.
                    if (joba.Count > 0)
                    {
                        job = JObject.Parse(joba[0].ToString());
                        fkxxstr = job["fileBase64"].ToString();
                        filename = job["fileName"].ToString();
                    }
                }
                else if (dic1 != null && dic1.Count > 0 && dic1.First().Key == "FAIL")
                {
                    // On FAIL, the remote message becomes the feedback text and the status shows
                    // the raw key.
                    FkxxText = dic1.First().Value;
                    ZtText = dic1.First().Key;
                    return null;
                }
                else
                {
                    // A null or empty dictionary, or any key other than SUCCESS or FAIL, is
                    // reported as a network problem.
                    FkxxText = "网络异常，请检查网络连接";
                    ZtText = "下载申报数据失败";
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown so that DownloadData's catch logs it and sets the
                // failure texts.
                throw ex;
            }

            // A missing name or empty content means there is nothing to write, so null is returned
            // and DownloadData reports failure.
            if (job == null || string.IsNullOrEmpty(filename) || string.IsNullOrEmpty(fkxxstr))
            {
                return null;
            }
            return DownLoadFK(fkxxstr, filename);
        }

        /// <summary>
        /// 保存下载文件
        /// </summary>
        /// <param name="fkxxstr">文件内容</param>
        /// <param name="filename">文件名</param>
        /// <returns></returns>
        public string DownLoadFK(string fkxxstr, string filename)
        {
            // The FKZL folder and everything in it are deleted on each call, so it only ever holds
            // the latest downloaded zip.
            string fkaddress = AppDomain.CurrentDomain.BaseDirectory + @"\FKZL";
            if (Directory.Exists(fkaddress))
            {
                Directory.Delete(fkaddress, true);
            }
            Thread.Sleep(500);
            string name = "";
            // Only the file part of the remote name is kept, and every ".zip" in it is replaced
            // with "_fk.zip", so "abc.zip" is saved as "abc_fk.zip". A name without ".zip" is kept
            // as it is.
            name = AppDomain.CurrentDomain.BaseDirectory + @"\FKZL\" + Path.GetFileName(filename).Replace(".zip", "_fk.zip");

            try
            {
                // Invalid base64 throws FormatException before the folder is recreated, and the
                // exception reaches DownloadData through the rethrow.
                byte[] bytes = Convert.FromBase64String(fkxxstr);
                if (bytes != null)
                {
                    if (!Directory.Exists(fkaddress))
                    {
                        Directory.CreateDirectory(fkaddress);
                    }

                    using (var ms = new MemoryStream(bytes))
                    {
                        // The folder was emptied or newly created just above, so OpenOrCreate
                        // always makes a fresh file here.
                        using (var fs = new FileStream(name, FileMode.OpenOrCreate))
                        {
                            ms.WriteTo(fs);
                        }
                    }
                }
                // This full path is what DownloadData passes to ImportXml and deletes afterwards.
                return name;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 解析下载的XML
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string ImportXml(string filename)
        {

            try
            {
                // Unlike FKZL, this extraction folder is created if missing but never cleared, so
                // files from earlier downloads stay beside the new ones.
                string path = Create_folder(AppDomain.CurrentDomain.BaseDirectory, "清单数据", true);

                List<string> list = new List<string>();
                if (Directory.Exists(path))
                {
                    // The CommonFunctions helper is called here, not this class's Fk_Decry_zip. It
                    // unpacks the zip into path and returns file names, which are later joined to
                    // path with a backslash.
                    list = CommonFunctions.Fk_Decry_zip(filename, path);
                }

                //Xml文件处理

                XmlDocument xmldoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while the files
                // load.
                xmldoc.XmlResolver = null;

                // The namespace is bound to the prefix ns2 so that the XPath below can find the
                // root element.
                string xmlns = @"http://www.customsdata.example/2012/customs/data3130";//命名空间

                XmlNamespaceManager nms = new XmlNamespaceManager(xmldoc.NameTable);

                nms.AddNamespace("ns2", xmlns);

                // Fewer than two names, or a null list, counts as nothing to import; for example,
                // an archive that yields a single file returns the no-data message.
                if (list == null || list.Count < 2)
                {
                    return "无可导入数据";
                }
                // The whole table is read here, but only its schema is needed: Clone copies the
                // columns without rows, giving a staging table of the same shape.
                DataSet credst = customsQuery.GetTableInfo(@"SELECT * FROM vfp_credenceinfo ");

                DataTable crededt = credst.Tables[0].Clone();
                foreach (string li in list)
                {
                    // Files whose name contains CUSTOMS_CHECK_INFO are skipped entirely.
                    if (!li.Contains("CUSTOMS_CHECK_INFO"))
                    {
                        try
                        {
                            // If the file is not well-formed XML, it is read again as text and the
                            // element values are re-escaped by SolveXml before parsing.
                            xmldoc.Load(path + @"\" + li);
                        }
                        catch (XmlException)
                        {
                            string newxml = SolveXml(path + @"\" + li);
                            xmldoc.LoadXml(newxml);
                        }

                        // Only files whose root is engyError_EngyDecl in the ns2 namespace
                        // contribute rows; any other file is ignored.
                        XmlNode rs = xmldoc.SelectSingleNode(@"ns2:engyError_EngyDecl", nms);

                        if (rs != null)
                        {
                            // The staging table is emptied for each file, so every record is
                            // copied into credst exactly once.
                            crededt.Clear();

                            // Each child of the root is one record, and each of its children is
                            // one field.
                            foreach (XmlNode node in rs.ChildNodes)
                            {
                                DataRow row = crededt.NewRow();
                                foreach (XmlNode element in node)
                                {
                                    string nodeName = element.Name;
                                    // ChangeText turns camel case into snake case, for example
                                    // "batchNo" into "batch_no", and EditColumnName then maps that
                                    // to the table column "pch".
                                    string columnName = ChangeText(element.Name);
                                    // This check runs before the name mapping, so an element named
                                    // "sendPerson" is dropped. An element named "sender" maps to
                                    // send_person and is copied, but the GUID step below
                                    // overwrites it.
                                    if (columnName == "send_person")
                                    {
                                        continue;
                                    }
                                    columnName = EditColumnName(columnName, "vfp_credenceinfo");

                                    // Blank values and the literal text "null" leave the cell
                                    // DBNull.
                                    if (element.InnerText.Trim() == "" || element.InnerText == "null")
                                    {
                                        continue;
                                    }

                                    //统一时间格式
                                    DateTime temp_check_date;
                                    // A value containing both '-' and ':' that parses as a date is
                                    // rewritten as yyyy-MM-dd HH:mm:ss. This changes the XML node
                                    // itself as well as the value stored below.
                                    if (element.InnerText.Contains("-") && element.InnerText.Contains(":") && DateTime.TryParse(element.InnerText, out temp_check_date))
                                    {
                                        element.InnerText = temp_check_date.ToString("yyyy-MM-dd HH:mm:ss");
                                    }

                                    //无效时间改为当前日期
                                    if (element.InnerText == "1900-01-01")
                                    {
                                        // Only the exact text "1900-01-01" reaches this branch,
                                        // because a value with a time part has already been
                                        // rewritten to include one. For ieDate, opDate and upDate
                                        // it becomes today's short date in the current culture;
                                        // for other fields it is skipped.
                                        if (nodeName == "ieDate" || nodeName == "opDate" || nodeName == "upDate")
                                        {
                                            element.InnerText = DateTime.Now.ToShortDateString();
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }

                                    // String columns that have a MaxLength are cut with
                                    // CommonFunctions.CutByteString whenever GetStringLen reports
                                    // the text as longer than that limit.
                                    if (crededt.Columns.Contains(columnName))
                                    {
                                        DataColumn column = crededt.Columns[columnName];
                                        if (column.DataType == typeof(string) && column.MaxLength != -1 && CommonFunctions.GetStringLen(element.InnerText.Trim()) > column.MaxLength)
                                        {
                                            row[columnName] = CommonFunctions.CutByteString(element.InnerText.Trim(), 0, column.MaxLength);
                                        }
                                        else
                                        {
                                            row[columnName] = element.InnerText.Trim();
                                        }
                                    }
                                    else if (nodeName == "yym" || nodeName == "yymm" || nodeName == "sbym")
                                    {
                                        // A year-month field that is not itself a column goes to
                                        // the first of sb_ym, bg_ym or ie_ym that the table has.
                                        if (crededt.Columns.Contains("sb_ym"))
                                        {
                                            row["sb_ym"] = element.InnerText.Trim();
                                        }
                                        else if (crededt.Columns.Contains("bg_ym"))
                                        {
                                            row["bg_ym"] = element.InnerText.Trim();
                                        }
                                        else if (crededt.Columns.Contains("ie_ym"))
                                        {
                                            row["ie_ym"] = element.InnerText.Trim();
                                        }
                                    }
                                }
                                // Records with no child elements are not added.
                                if (node.ChildNodes.Count != 0)
                                {
                                    #region 发送人赋值
                                    // The first column present among sender and send_person gets a
                                    // new 32-character GUID in "N" format. If neither exists, the
                                    // first column of the table gets it, replacing whatever the
                                    // XML supplied.
                                    if (crededt.Columns.Contains("sender"))
                                    {
                                        row[crededt.Columns["sender"].ColumnName] = Guid.NewGuid().ToString("N");
                                    }
                                    else if (crededt.Columns.Contains("send_person"))
                                    {
                                        row[crededt.Columns["send_person"].ColumnName] = Guid.NewGuid().ToString("N");
                                    }
                                    else
                                    {
                                        row[crededt.Columns[0].ColumnName] = Guid.NewGuid().ToString("N");
                                    }
                                    #endregion
                                    crededt.Rows.Add(row);
                                }
                            }
                            //添加计算单位之后更新商品信息
                            CmcodeMbClForXml(rs, crededt);
                            // ImportRow keeps each row's values and state, so the rows from all
                            // files add up in credst's table for a single Update_vfp call.
                            foreach (DataRow dr in crededt.Rows)
                            {
                                credst.Tables[0].ImportRow(dr);
                            }
                        }
                    }
                }

                // The no-data message is returned when no file produced a single record.
                if (credst.Tables[0] == null || credst.Tables[0].Rows.Count == 0)
                {
                    return "无可导入数据";
                }

                bool bTran = false;

                //已下载的批次
                IList<kjdl_info> kjdl = customsQuery.QueryData<kjdl_info>(@"SELECT * FROM [kjdl_info] ");

                List<string> listYcjno = new List<string>();
                foreach (kjdl_info t in kjdl)
                {
                    // The ycj_no values in kjdl_info are the batch numbers known locally.
                    // Update_vfp compares them with each row's pch to decide between inserting the
                    // row or only counting it.
                    listYcjno.Add(t.ycj_no);
                }
                string msg = Update_vfp(credst.Tables[0], "vfp_credenceinfo", listYcjno, ref bTran);
                // bTran is the result of executing the SQL batch; if it is false, the counts in
                // msg are discarded and the no-data message is shown instead.
                if (bTran)
                {
                    return msg;
                }
                else
                {
                    return "无可导入数据";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region 单一窗口（下载电子清单pch）
        /// <summary>
        /// 解密压缩包并分解出下载文件
        /// </summary>
        /// <param name="srcPath">加密文件地址</param>
        /// <param name="tarPath">解密后文件地址</param>
        /// <returns>返回解密文件</returns>
        public List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
        {
            // The source zip is copied into tarPath under its own file name, because the substring
            // starts at the last backslash. For example, "...\FKZL\a_fk.zip" with tarPath "X"
            // becomes "X\a_fk.zip". result is always set to 0.
            string FilePath = tarPath + srcPath.Substring(srcPath.LastIndexOf(@"\"));//拷贝文件的地址
            File.Copy(srcPath, FilePath, true);
            List<string> list = new List<string>();
            result = 0;
            list = CommonFunctions.FkEncodeSbFile(srcPath, FilePath, tarPath);
            return list;
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="name">目录名</param>
        /// <param name="hide">隐藏一级目录</param>
        /// <returns>返回目录</returns>
        public string Create_folder(string path, string name, bool hide)
        {
            string sFilePath = null;

            // Joined with a backslash; an existing folder and its files are kept unchanged.
            sFilePath = path + @"\" + name;
            if (!Directory.Exists(sFilePath))
            {
                Directory.CreateDirectory(sFilePath);
            }

            return sFilePath;
        }

        /// <summary>
        /// 将datatable下载入库
        /// </summary>
        /// <param name="dt">datatable</param>
        /// <param name="TabName">表名</param>
        /// <param name="list">已下载批次号</param>
        /// <param name="bTran">数据库连接状态</param>
        /// <returns>返回消息</returns>
        public string Update_vfp(DataTable dt, string TabName, List<string> list, ref bool bTran)
        {
            List<string> sqlList = new List<string>();
            StringBuilder strbul = new StringBuilder();
            int addUpdateNum = 0;
            int isExistNum = 0;
            // A row whose pch is already in the list is only counted. Any other row becomes an
            // INSERT whose column list and values come from customsQuery.AddLink and AddValueLink.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string strsql = string.Empty;
                DataRow dr = dt.Rows[i];
                dr.EndEdit();

                if (list.Contains(dr["pch"].ToString()))
                {
                    isExistNum++;
                }
                else
                {
                    strsql = strsql + " insert into [" + TabName + "](" + customsQuery.AddLink(dt) + ") values(" + customsQuery.AddValueLink(dr) + ")";
                    sqlList.Add(strsql);
                    addUpdateNum++;
                }
                // Every row, whether new or already present, adds an update setting IS_DOWNOK to 1
                // for its batch, with single quotes doubled. Rows that share a pch produce
                // repeated identical updates.
                strbul.Append(string.Format("update kjdl_info set IS_DOWNOK=1 WHERE YCJ_NO='{0}' ;", dr["pch"].ToString().Replace("'", "''")));


            }
            // All the updates run in one TRY block with a transaction, after the inserts in the
            // list, and Remove strips the final semicolon. ImportXml only calls this with at least
            // one row; with none, Remove would get index -1 and throw.
            sqlList.Add("Begin try begin TRANSACTION " + strbul.Remove(strbul.Length - 1, 1).ToString() + "COMMIT TRANSACTION end try begin catch ROLLBACK TRANSACTION end catch");
            bTran = customsQuery.UserDefineExecute(sqlList);
            if (bTran)
            {
                // Row states are accepted only when the batch reports success.
                dt.AcceptChanges();
            }
            // For example, three rows with one pch already known give "新增2条数据；已存在1条数据；".
            return "新增" + addUpdateNum + "条数据；" + "已存在" + isExistNum + "条数据；";
        }

        /// <summary>
        /// 商品名称、单位为空时修改
        /// </summary>
        /// <param name="gridNode">节点</param>
        /// <param name="dt">DataTable</param>
        public void CmcodeMbClForXml(XmlNode gridNode, DataTable dt)
        {
            // Any exception, such as a null FirstChild when the root has no records, is swallowed
            // so the import continues without the fill.
            try
            {
                List<string> list = new List<string>();

                // Field names are taken from the first record only and converted with ChangeText
                // but not EditColumnName, so a field that EditColumnName renames to cmname or
                // cmunit is not seen here.
                XmlNode rowsNode = gridNode.FirstChild;

                foreach (XmlNode row in rowsNode)
                {
                    list.Add(ChangeText(row.Name));
                }
                //当没有商品名称列的时候新增
                if (dt.Columns.Contains("cmname") && dt.Columns.Contains("cmunit") && !list.Contains("cmname") && !list.Contains("cmunit"))
                {
                    // Both branches make the same call; the fill runs whenever the table has a
                    // cmname column and the XML does not.
                    CmInfo_Cl(dt, "cmcode");
                }
                else if (dt.Columns.Contains("cmname") && !list.Contains("cmname"))
                {
                    CmInfo_Cl(dt, "cmcode");
                }

                if (dt.Columns.Contains("VFP_CertificateUnit") && dt.Columns.Contains("VFP_CertificateCnName") && !list.Contains("VFP_CertificateCnName"))
                {
                    // Here the certificate name is looked up by the code held in
                    // VFP_CertificateUnit instead of cmcode.
                    CmInfo_Cl(dt, "VFP_CertificateUnit");
                }
            }
            catch (Exception)
            { }
        }

        #region xml转移
        /// <summary>
        /// 按商品编码补充商品名称和单位
        /// </summary>
        /// <param name="dt">单证数据</param>
        /// <param name="cmName">匹配列名</param>
        public void CmInfo_Cl(DataTable dt, string cmName = "cmcode")
        {
            // The first table of this data set supplies cmcode, cmname, cmunit, start_date and
            // end_date for the lookup.
            DataSet ds = customsQuery.Get_Cmcode_Data();

            string expression = string.Empty;
            // The filter picks rows that have a code but a blank name, and a blank unit when that
            // column exists. If no case applies, expression stays empty and DataTable.Select("")
            // returns every row.
            if (cmName == "cmcode")
            {
                if (dt.Columns.Contains("cmname") && dt.Columns.Contains("cmunit"))
                {
                    expression = "ISNULL(cmcode,'') <> '' AND ISNULL(cmname,'') = '' AND ISNULL(cmunit,'') = ''";
                }
                else if (dt.Columns.Contains("cmname"))
                {
                    expression = "ISNULL(cmcode,'') <> '' AND ISNULL(cmname,'') = ''";
                }
            }
            else if (dt.Columns.Contains("VFP_CertificateCnName"))
            {
                expression = "ISNULL(" + cmName + ",'') <> '' AND ISNULL(VFP_CertificateCnName,'') = ''";
            }

            //按日期匹配有效期内的商品
            string dateColumn = string.Empty;
            // The first of these columns that exists is used to match against each reference
            // entry's validity period.
            if (dt.Columns.Contains("decl_date"))
            {
                dateColumn = "decl_date";
            }
            else if (dt.Columns.Contains("ie_date"))
            {
                dateColumn = "ie_date";
            }
            else if (dt.Columns.Contains("ex_date"))
            {
                dateColumn = "ex_date";
            }

            if (dateColumn != "")
            {
                // The row's code is trimmed but the reference code is not. A date equal to
                // start_date or end_date still matches, since both bounds are inclusive.
                var dateList = from a in dt.Select(expression).AsEnumerable()
                               join b in ds.Tables[0].AsEnumerable() on a.Field<string>(cmName).Trim() equals b.Field<string>("cmcode")
                               where a.Field<DateTime>(dateColumn) >= b.Field<DateTime>("start_date") && a.Field<DateTime>(dateColumn) <= b.Field<DateTime>("end_date")
                               select new { dr = a, cmname = b.Field<string>("cmname"), cmunit = b.Field<string>("cmunit") };

                // A row that matches several reference entries is written once for each match, and
                // the last one wins.
                foreach (var item in dateList)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmname"))
                        {
                            item.dr["cmname"] = item.cmname;
                        }
                        if (dt.Columns.Contains("cmunit"))
                        {
                            item.dr["cmunit"] = item.cmunit;
                        }
                    }
                    else if (dt.Columns.Contains("VFP_CertificateCnName"))
                    {
                        item.dr["VFP_CertificateCnName"] = item.cmname;
                    }
                }
            }

            //按年月匹配有效期内的商品
            string ymColumn = string.Empty;
            // Year-month columns give a second way to match the validity period when the table has
            // one.
            if (dt.Columns.Contains("sb_ym"))
            {
                ymColumn = "sb_ym";
            }
            else if (dt.Columns.Contains("ie_ym"))
            {
                ymColumn = "ie_ym";
            }

            if (ymColumn != "")
            {
                // The first four characters are the year and the next two the month, with the day
                // set to the 1st; a month below 1 becomes 01 and above 12 becomes 12. For example,
                // a value ending in 13 is compared as December of that year.
                var ymList = from a in dt.Select(expression).AsEnumerable()
                             join b in ds.Tables[0].AsEnumerable() on a.Field<string>(cmName).Trim() equals b.Field<string>("cmcode")
                             let ym = a[ymColumn].ToString().Trim()
                             where ym != ""
                                && Convert.ToDateTime(ym.Substring(0, 4) + "-" + (Convert.ToInt32(ym.Substring(4, 2)) < 1 ? "01" : Convert.ToInt32(ym.Substring(4, 2)) > 12 ? "12" : ym.Substring(4, 2)) + "-01") >= b.Field<DateTime>("start_date")
                                && Convert.ToDateTime(ym.Substring(0, 4) + "-" + (Convert.ToInt32(ym.Substring(4, 2)) < 1 ? "01" : Convert.ToInt32(ym.Substring(4, 2)) > 12 ? "12" : ym.Substring(4, 2)) + "-01") <= b.Field<DateTime>("end_date")
                             select new { dr = a, cmname = b.Field<string>("cmname"), cmunit = b.Field<string>("cmunit") };

                foreach (var item in ymList)
                {
                    if (cmName == "cmcode")
                    {
                        if (dt.Columns.Contains("cmname"))
                        {
                            item.dr["cmname"] = item.cmname;
                        }
                        if (dt.Columns.Contains("cmunit"))
                        {
                            item.dr["cmunit"] = item.cmunit;
                        }
                    }
                    else if (dt.Columns.Contains("VFP_CertificateCnName"))
                    {
                        item.dr["VFP_CertificateCnName"] = item.cmname;
                    }
                }
            }

            //按商品编码匹配
            var cmcodeList = from a in dt.Select(expression).AsEnumerable()
                             join g in ds.Tables[0].AsEnumerable().GroupBy(r => r.Field<string>("cmcode")) on a.Field<string>(cmName).Trim() equals g.Key.Trim()
                             select new { dr = a, cmname = g.ElementAt(0).Field<string>("cmname"), cmunit = g.ElementAt(0).Field<string>("cmunit") };

            // This pass runs last and applies the filter again, so only rows that the date and
            // year-month passes left blank are filled. They get the first reference entry for the
            // code, with the keys trimmed on both sides.
            foreach (var item in cmcodeList)
            {
                if (cmName == "cmcode")
                {
                    if (dt.Columns.Contains("cmname"))
                    {
                        item.dr["cmname"] = item.cmname;
                    }
                    if (dt.Columns.Contains("cmunit"))
                    {
                        item.dr["cmunit"] = item.cmunit;
                    }
                }
                else if (dt.Columns.Contains("VFP_CertificateCnName"))
                {
                    item.dr["VFP_CertificateCnName"] = item.cmname;
                }
            }
        }

        /// <summary>
        /// 转换文本(驼峰转下划线)
        /// </summary>
        /// <param name="strOld">原始文本</param>
        /// <returns>妥善文本</returns>
        public string ChangeText(string strOld)
        {
            // Each uppercase letter found is replaced everywhere in the running result by '_' plus
            // its lowercase form. For example, "ieDate" becomes "ie_date", a leading capital gives
            // a leading underscore ("Abc" becomes "_abc"), and "ID" becomes "_i_d".
            string strResult = strOld;

            for (int i = 0; i < strOld.Length; i++)
            {

                if (strOld[i] >= 'A' && strOld[i] <= 'Z')
                {
                    strResult = strResult.Replace(strOld[i].ToString(), "_" + strOld[i].ToString().ToLower());
                }
            }

            return strResult;
        }

        /// <summary>
        /// 处理字段名
        /// </summary>
        /// <param name="nodeName">字段</param>
        /// <param name="m_table_name">表名</param>
        /// <returns>返回文本</returns>
        public string EditColumnName(string nodeName, string m_table_name)
        {
            // The table name is wrapped in commas before the lookup, so only a whole name from the
            // list matches and a name that merely contains one does not.
            if (nodeName.Equals("stock_unit_id") && ",vfp_inventory_stockout,vfp_inventoryheader_vsd,vfp_billheader_lcl,vfp_materialsform_adj,vfp_materialsheader_adj_chk,qd_cscd001,".Contains("," + m_table_name + ","))
            {
                return "ENT_ID";
            }

            if (nodeName.Equals("gds_num") && (m_table_name == "vfp_ptfs_in_cred" || m_table_name == "vfp_ptfs_out_cred"))
            {
                return "g_num";
            }

            // These are the renames ImportXml relies on, since it always passes vfp_credenceinfo.
            // The first matching rule returns, so later rules never see those names.
            if (m_table_name == "vfp_credenceinfo")
            {
                if (nodeName.Equals("batch_no"))
                {
                    return "pch";
                }
                else if (nodeName.Equals("ym"))
                {
                    return "ie_ym";
                }
                else if (nodeName.Equals("chg_type"))
                {
                    return "ems_chg_type";
                }
                else if (nodeName.Equals("sender"))
                {
                    return "send_person";
                }
                else if (nodeName.Equals("item_num"))
                {
                    return "item_no";
                }
                else if (nodeName.Equals("name"))
                {
                    return "name1";
                }
                else if (nodeName.Equals("nm"))
                {
                    return "notice_nm";
                }
                else if (nodeName.Equals("cord"))
                {
                    return "ord";
                }
                else if (nodeName.Equals("gno"))
                {
                    return "g_num";
                }
                else if (nodeName.Equals("codet"))
                {
                    return "codet1";
                }
                else if (nodeName.Equals("rl_adr_no"))
                {
                    return "rl_sn";
                }
                else if (nodeName.Equals("midseqno"))
                {
                    return "mid_seq_flow_no";
                }
            }

            if (m_table_name == "qd_cscd001" && nodeName.Equals("start_time"))
            {
                return "date_from";
            }

            // This rule applies to every table, while the start_time rule above applies only to
            // qd_cscd001.
            if (nodeName.Equals("end_time"))
            {
                return "date_to";
            }

            if ("vfp_inventory_stockout".Equals(m_table_name))
            {
                if ("region_code".Equals(nodeName))
                {
                    return "ncs_area_code";
                }
                else if ("buyer_addr".Equals(nodeName))
                {
                    return "buyer_reg";
                }
            }

            return nodeName;
        }

        #endregion

        /// <summary>
        /// xml文件乱码问题
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>返回正确字符串</returns>
        public string SolveXml(string filename)
        {
            GC.Collect();

            string xmlString = string.Empty;
            using (StreamReader reader = new StreamReader(filename))
            {
                xmlString = reader.ReadToEnd();
            }
            StringBuilder sb = new StringBuilder();

            // Splitting on every "</" makes each piece end with the opening tag and text of the
            // element that the next piece closes. For example, "<a><b>x & y</b></a>" gives
            // "<a><b>x & y", "b>" and "a>", which are rebuilt as "<a><b>x &amp; y</b></a>".
            xmlString = xmlString.Replace("</", "☆");
            string[] strXmlList = xmlString.Split('☆');
            for (int x = 0; x < strXmlList.Length - 1; x++)
            {
                bool noEnd = false;
                // When the next piece has no '>', one is added only to read the tag name and
                // removed again afterwards, and no "</" is written for that boundary.
                if (strXmlList[x + 1].IndexOf(">") < 0)
                {
                    strXmlList[x + 1] = strXmlList[x + 1] + ">";
                    noEnd = true;
                }
                string enCode = strXmlList[x + 1].Substring(0, strXmlList[x + 1].IndexOf(">"));

                string strHead = "";
                string strXml = "";
                // Only text after an exact "<tag>" in the current piece is re-escaped. If the
                // opening tag has attributes or is missing, the whole piece is copied as it is.
                int start = strXmlList[x].IndexOf("<" + enCode + ">");
                if (start >= 0)
                {
                    strHead = strXmlList[x].Substring(0, start + enCode.Length + 2);
                    strXml = strXmlList[x].Substring(start + enCode.Length + 2);
                }
                else
                {
                    strHead = strXmlList[x];
                    strXml = "";
                }

                //只处理节点内的文本
                strXml = ReplaceXml(strXml);
                if (noEnd)
                {
                    sb.Append(strHead + strXml);
                    strXmlList[x + 1] = strXmlList[x + 1].Substring(0, strXmlList[x + 1].IndexOf(">"));
                }
                else
                {
                    sb.Append(strHead + strXml + "</");
                }
            }

            // The text after the last "</" is appended unchanged.
            sb.Append(strXmlList[strXmlList.Length - 1]);

            return sb.ToString();
        }

        /// <summary>
        /// 替换XML特殊字符
        /// </summary>
        /// <param name="input">字符串</param>
        /// <returns>妥善的字符串</returns>
        public string ReplaceXml(string input)
        {
            if (input == null)
            {
                return "";
            }
            //已转义的先还原
            if (input.IndexOf("&amp;") >= 0 || input.IndexOf("&lt;") >= 0 || input.IndexOf("&gt;") >= 0 || input.IndexOf("&quot;") >= 0 || input.IndexOf("&apos;") >= 0)
            {
                input = input.Trim().Replace("&amp;", "&");
                input = input.Trim().Replace("&lt;", "<");
                input = input.Trim().Replace("&gt;", ">");
                input = input.Trim().Replace("&quot;", "\"");
                input = input.Trim().Replace("&apos;", "'");
            }
            // The ampersand is escaped first so that the entities added by the later replacements
            // are not escaped again.
            input = input.Trim().Replace("&", "&amp;");
            input = input.Trim().Replace("<", "&lt;");
            input = input.Trim().Replace(">", "&gt;");
            input = input.Trim().Replace("\"", "&quot;");
            input = input.Trim().Replace("'", "&apos;");

            return input;

        }

        #endregion

        #region 查询数据

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="window"></param>
        private void BtnSelect(Window window)
        {
            if (string.IsNullOrEmpty(SDateText) || string.IsNullOrEmpty(EDateText))
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择查询起止日期", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            // uuid is cleared before the background task sets a new one, so a download pressed
            // meanwhile does not reuse the previous query's uuid.
            uuid = "";
            IsSelectEnable = false;
            StartDateText = m_startdatetext;
            EndDateText = m_enddatetext;
            // QueryData runs on a background task. The status texts below are set on the UI thread
            // right after it starts, and the status stays hidden until a poll succeeds.
            Task.Factory.StartNew(new Action(QueryData));
            fkFlag = 1;
            ZtText = "正在查询，请稍候......";
            ZtVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// 查询海关数据
        /// </summary>
        private void QueryData()
        {
            string err = "";
            Thread.Sleep(80);
            //检查CA密码是否配置
            if (!new PlatformProcessing().BizCheckCaPwd(out err))
            {
                // The failure texts are set through the dispatcher on the UI thread, and
                // closeTimer re-enables the query button even though no timer was started in this
                // run.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    FkxxText = "下载反馈信息失败";
                    ZtText = err;
                    closeTimer();
                }), new object[0]);
                return;
            }

            // The out parameter writes straight into the uuid field, which every timer tick and
            // the later download read.
            customsDiSanFang.DLZM_Query(Convert.ToDateTime(m_startdatetext).ToString("yyyyMMdd"), Convert.ToDateTime(m_enddatetext).ToString("yyyyMMdd"), out uuid);
            // m_waitTime is in seconds, so the default 20 gives a 20000 ms interval, and the first
            // poll comes one full interval after the query returns.
            m_timer = new System.Timers.Timer(m_waitTime * 1000);

            m_timer.Elapsed += new System.Timers.ElapsedEventHandler(timeout);
            // AutoReset keeps the timer firing until closeTimer stops it.
            m_timer.AutoReset = true;   //设置是执行一次（false）还是一直执行(true)
            m_timer.Enabled = true;     //是否执行Elapsed事件
        }
        #endregion
        #region 获取反馈信息
        /// <summary>
        /// 下载按钮
        /// </summary>
        /// <param name="window"></param>
        private void Download(Window window)
        {
            // The progress bar appears at once; DownloadData hides it on every exit path.
            ProgressBarVisibility = Visibility.Visible;
            ZtVisibility = Visibility.Hidden;
            ZtText = "正在下载，请稍候......";
            // The download runs on a background task using the last query's uuid, whatever the
            // polling status was.
            Task.Factory.StartNew(new Action(QueryFeedback));
        }

        /// <summary>
        /// 查询反馈信息
        /// </summary>
        private void QueryFeedback()
        {
            DownloadData();
        }
        #endregion

    }
}
