/*
 * Numbers detail rows, opens the invoice detail dialog, and runs a tax report retrieval:
 * NsbVatDetail submits a date window through reportCheckLogic, polls every five seconds until
 * success, cancellation or the shared countdownSeconds counter runs out, then fetches the result.
 * SaveDownFiles writes that result under the Download folder, and Fk_Decry_zip_3401450 decrypts it
 * into the Decodification folder and parses the XML rows into NsbVatModel items. Those items are
 * appended to the caller's list. The Download folder is deleted once parsing ends, and
 * countdownSeconds is reset to 300 whenever its timer was started. The command properties build a
 * new RelayCommand on each read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.InvoiceEntities;
using System.IO;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ETRIMP_Common;
using System.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Xml;


namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel : CheckDataBase
    {
        /// <summary>
        /// 计算行数
        /// </summary>
        /// <param name="Exportinvoicelist"></param>
        /// <returns></returns>
        public List<DetailsModel> OrdeyByList(List<DetailsModel> Exportinvoicelist)
        {
            // Renumbers the list in place and returns the same instance, with ROWNUM zero-padded
            // to a common width. For example, with 150 items the width is 3 and the seventh item
            // gets "007"; with 5 items the width is 2 and it gets "05". An empty list comes back
            // unchanged, and a null list throws inside the try, is logged, and gives null.
            try
            {
                //获取该信息的最大长
                int maxlen = 0;
                // The width is the digit count of the item count, but never less than 2.
                int maxClen = Exportinvoicelist.Count.ToString().Length < 2 ? 2 : Exportinvoicelist.Count.ToString().Length;

                Exportinvoicelist.ForEach(x =>
                {
                    maxlen++;
                    string temp = "";
                    // Adds as many zeros as the width minus the digits of the current position.
                    // Positions never exceed Count, so the padding count is never negative.
                    for (int i = 1; i <= maxClen - maxlen.ToString().Length; i++)
                    {
                        temp += "0";
                    }
                    x.ROWNUM = temp + maxlen;
                });
                return Exportinvoicelist;
            }
            catch (Exception sqe)
            {
                CommonFunctions.WriteExceptionLog(sqe, "OrdeyByList.");
            }
            return null;
        }


        /// <summary>
        ///设置进度条动画
        /// </summary>
        public void SetTheThickness()
        {
            // Top 410 and bottom -410 move the element down by 410 without changing its height;
            // the detail dialog below sets the same property to a zero margin.
            TheThickness = new Thickness(0, 410, 0, -410);
        }

        /// <summary>
        /// 开具情况（发票数据详情）
        /// </summary>
        public void InvoicePageCommand()
        {
            // The dialog is owned by the main window, so it stays on top of it. Its DataContext
            // must be a WinExportDetialViewModel, or the casts below throw InvalidCastException.
            WinExportViewDetails win = new WinExportViewDetails();
            win.Owner = Application.Current.MainWindow;
            win.AllData.TheThickness = new Thickness(0, 0, 0, 0);
            ((WinExportDetialViewModel)win.DataContext).DateOfIssue = DateOfIssue;
            ((WinExportDetialViewModel)win.DataContext).WinCauseDescriptionList = new ObservableCollection<OutwardInvoice>(WinCauseDescriptionList.OrderBy(x => x.inv_no).ToList()); ;

            // ModulePermissions is split on commas and matched exactly against the enum name, so a
            // value with spaces around the commas does not match. Without a match, Visible keeps
            // the view model's own default.
            if (GlobalSystemParam.ModulePermissions.Split(',').Contains(FunctionModule.ShareProfitApportionment.ToString()))
            {
                ((WinExportDetialViewModel)win.DataContext).Visible = Visibility.Visible;
            }
            // ShowDialog blocks until the user closes the window.
            win.ShowDialog();
        }

        /// <summary>
        /// 保存附件
        /// </summary>
        /// <param name="attstr">附件内容（Base64）</param>
        /// <param name="filename">文件名</param>
        /// <returns></returns>
        public string SaveDownFiles(string attstr, string filename)
        {
            // Returns the full path of the written file, or "" on failure; NsbVatDetail treats ""
            // as failure.
            string downpath = "";
            string newpath = "";
            downpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Download", "ETRIMP_IntegrationPlat_Zip");
            // The whole folder is removed on each call, so at most the file from the latest call
            // is left in it.
            if (Directory.Exists(downpath))//计算机中可能存在与文件同名的文件夹，先删除它
            {
                Directory.Delete(downpath, true);
            }
            // Pauses half a second between deleting the folder and recreating it.
            Thread.Sleep(500);
            // ".xml" is always appended, whatever the content is.
            newpath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Download", "ETRIMP_IntegrationPlat_Zip", filename + ".xml");
            try
            {
                // Invalid Base64 throws FormatException and null throws ArgumentNullException;
                // both are caught below and give "".
                byte[] b = Convert.FromBase64String(attstr);
                if (b != null)
                {
                    if (!Directory.Exists(downpath))
                    {
                        Directory.CreateDirectory(downpath);
                    }
                    using (MemoryStream ms = new MemoryStream(b))
                    {
                        // OpenOrCreate does not truncate, but the folder was just deleted, so the
                        // file is always new here.
                        using (FileStream fs = new FileStream(newpath, FileMode.OpenOrCreate))
                        {
                            //使用内存流填充文件流
                            ms.WriteTo(fs);
                        }
                    }
                }
                return newpath;
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "SaveDownFiles附件下载:error");
                return "";
            }

        }


        /// <summary>
        /// 上传审核
        /// </summary>
        /// <param name="sqSbym">截至日期</param>
        /// <param name="nsbs"> 附件集合（返回值）</param>
        /// <param name="CancellationTokenNew">正在执行任务</param>
        /// <returns></returns>
        public bool NsbVatDetail(string sqSbym, List<NsbVatModel> nsbs, CancellationTokenSource CancellationTokenNew)
        {
            // GetNsstatus ends as "SUCCESS", "warning" (countdown ran out) or "Endtask"
            // (cancelled). timestatus records whether the timer was created, so it is only stopped
            // and disposed when it exists.
            string GetNsstatus = "";
            bool timestatus = false;
            try
            {
                string dateSBPC = string.Empty;

                if (CancellationTokenNew.IsCancellationRequested)
                {
                    return false;
                }
                CommonFunctions.WriteExceptionLog(new Exception("入参：代码" + this.DateOfIssue + ".开始" + sqSbym + ".结束:"), "NsbVatDetail");
                string begtime = "";
                // With no sqSbym, the window starts on the first day of DateOfIssue's month;
                // otherwise it starts on the month after sqSbym. For example, sqSbym "202401"
                // gives "2024-02-01", and an empty sqSbym with DateOfIssue "202403" gives
                // "2024-03-01".
                if (string.IsNullOrEmpty(sqSbym))
                {
                    begtime = this.DateOfIssue.Substring(0, 4) + "-" + this.DateOfIssue.Substring(4, 2) + "-01";
                }
                else
                {
                    begtime = (CommonFunctions.ToDateTime(sqSbym.Substring(0, 4) + "-" + sqSbym.Substring(4, 2) + "-01").AddMonths(1)).ToString("yyyy-MM-dd");
                }

                // The end is the first day of the month after DateOfIssue, so "202403" gives
                // 2024-04-01. A DateOfIssue shorter than six characters makes Substring throw,
                // which the catch below turns into false.
                DateTime ToTime = CommonFunctions.ToDateTime(this.DateOfIssue.Substring(0, 4) + "-" + this.DateOfIssue.Substring(4, 2) + "-01").AddMonths(1);
                CommonFunctions.WriteExceptionLog(new Exception(string.Format("NSBVAT_UP:kshssqq:{0},kshssqz:{1}", this.DateOfIssue, begtime, ToTime.ToString("yyyy-MM-dd"))), "NsbVatDetail");
                // dateSBPC is the request identifier used by the later query and fetch calls. An
                // empty value or "0" skips the polling and ends in false.
                reportCheckLogic.NSSBVAT_UP(begtime, ToTime.ToString("yyyy-MM-dd"), out dateSBPC);

                if (!string.IsNullOrEmpty(dateSBPC) && dateSBPC != "0")
                {
                    // This loop polls the query every 5 seconds. It ends only on success, on
                    // cancellation, or when the counter countdownSeconds drops below zero.
                    while (true)
                    {
                        // Cancellation is checked before the countdown, so a cancelled task always
                        // ends as "Endtask" even after the time has run out.
                        if (CancellationTokenNew.IsCancellationRequested)
                        {
                            GetNsstatus = "Endtask";
                        }
                        else if (countdownSeconds < 0)
                        {
                            GetNsstatus = "warning";
                        }
                        else
                        {
                            Dictionary<string, string> json = reportCheckLogic.NSSBVAT_CX(dateSBPC);
                            // Any response dictionary that contains a "SUCCESS" key counts as
                            // done; other content just means the poll goes on.
                            if (json != null && json.Any() && json.ContainsKey("SUCCESS"))
                            {
                                GetNsstatus = "SUCCESS";
                            }
                            else
                            {
                                // The one-second countdown timer starts on the first unsuccessful
                                // poll only. Each tick lowers countdownSeconds by one, so a starting
                                // value of 300 gives about 300 seconds of waiting.
                                if (!timestatus)
                                {
                                    // Elapsed runs on a thread pool thread and keeps lowering
                                    // countdownSeconds while this thread sleeps.
                                    countdownTimer = new System.Timers.Timer(1000);//设置Interval属性： 
                                    countdownTimer.Elapsed += new System.Timers.ElapsedEventHandler(ShutdownTimer_Elapsed);//到达时间的时候执行事件； 
                                    countdownTimer.AutoReset = true;//设置是执行一次（false）还是一直执行(true)； 
                                    countdownTimer.Enabled = true;
                                    timestatus = true;
                                }
                                // With a 5-second wait and a 300-second countdown, the service is
                                // queried about 60 times before "warning".
                                Thread.Sleep(5000);
                            }
                        }
                        if (GetNsstatus == "SUCCESS" || GetNsstatus == "warning" || GetNsstatus == "Endtask")
                        {
                            // Resetting countdownSeconds to 300 makes the next call start with a
                            // full wait.
                            if (timestatus)
                            {
                                countdownTimer.Stop();
                                countdownTimer.Dispose();
                                countdownSeconds = 300;
                            }
                            if (GetNsstatus == "SUCCESS")
                            {
                                CommonFunctions.WriteExceptionLog(new Exception(string.Format("NSBVAT_UP:kshssqq:{0},kshssqz:{1}.请求唯一号成功", this.DateOfIssue, begtime, ToTime.ToString("yyyy-MM-dd"))), "NsbVatDetail");
                                JObject query = null;
                                string guid = "";
                                string filename = "";
                                if (CancellationTokenNew.IsCancellationRequested)
                                {
                                    return false;
                                }
                                // Only the first dictionary entry is checked. A "SUCCESS" value is
                                // a JSON array, and only its first element's uuid and filename are
                                // used.
                                Dictionary<string, string> XZ = reportCheckLogic.NSSBVAT_XZ(dateSBPC);
                                if (XZ != null && XZ.Count > 0)
                                {
                                    if (XZ.First().Key == "SUCCESS")
                                    {
                                        JArray ja = JArray.Parse(XZ.First().Value);
                                        if (ja.Count > 0)
                                        {
                                            query = JObject.Parse(ja[0].ToString());
                                            // If the element has no uuid or filename, the indexer
                                            // gives null, ToString throws, and the catch returns
                                            // false.
                                            guid = query["uuid"].ToString();
                                            filename = query["filename"].ToString();
                                        }
                                    }
                                }
                                // An "ERROR" first entry ends the call with false without writing
                                // a file.
                                if (XZ != null && XZ.Count > 0)
                                {
                                    if (XZ.First().Key == "ERROR" && XZ.Count > 0)
                                    {
                                        return false;
                                    }
                                }
                                if (CancellationTokenNew.IsCancellationRequested)
                                {
                                    return false;
                                }
                                // All three values must be present; otherwise the call falls
                                // through to false.
                                if (query != null && !string.IsNullOrEmpty(filename) && !string.IsNullOrEmpty(guid))
                                {
                                    if (CancellationTokenNew.IsCancellationRequested)
                                    {
                                        return false;
                                    }
                                    // The uuid text is what SaveDownFiles decodes as Base64 and
                                    // writes as the .xml file.
                                    string Enclosureguidandan = SaveDownFiles(guid, filename);
                                    //附件解压并且对应
                                    if (string.IsNullOrEmpty(Enclosureguidandan))
                                    {
                                        return false;
                                    }
                                    if (CancellationTokenNew.IsCancellationRequested)
                                    {
                                        return false;
                                    }

                                    // Results reach the caller only through nsbs being filled; a
                                    // null return means decryption or parsing failed. An empty
                                    // list still counts as success.
                                    List<NsbVatModel> parsed = Fk_Decry_zip_3401450(Enclosureguidandan, nsbs, CancellationTokenNew);

                                    if (parsed != null)
                                    {
                                        CommonFunctions.WriteExceptionLog(new Exception(string.Format("NSBVAT_UP:kshssqq:{0},kshssqz:{1}.获取文件成功", this.DateOfIssue, begtime, ToTime.ToString("yyyy-MM-dd"))), "NsbVatDetail");
                                        return true;
                                    }
                                }
                                return false;
                            }

                            // Reached only on "warning" or "Endtask"; both log the failure and
                            // give false.
                            CommonFunctions.WriteExceptionLog(new Exception(string.Format("NSBVAT_UP:kshssqq:{0},kshssqz:{1}.获取文件失败", this.DateOfIssue, begtime, ToTime.ToString("yyyy-MM-dd"))), "NsbVatDetail");
                            return false;
                        }
                    }
                }
                return false;

            }
            catch (Exception sqe)
            {
                CommonFunctions.WriteExceptionLog(sqe, "parsing anomalies");
                // The timer is stopped and the countdown reset here too, so an exception never
                // leaves the timer running.
                if (timestatus)
                {
                    countdownTimer.Stop();
                    countdownTimer.Dispose();
                    countdownSeconds = 300;
                }
                return false;
            }
        }

        /// <summary>
        /// 定时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShutdownTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Called once a second by the timer in NsbVatDetail; the polling loop reads this
            // counter to decide when to stop.
            countdownSeconds--;
        }

        /// <summary>
        /// 解密附件并解析
        /// </summary>
        /// <param name="zipPath">附件路径</param>
        /// <param name="nsbList">结果集合</param>
        /// <param name="cancellationTokenSource">正在执行任务</param>
        /// <returns></returns>
        private List<NsbVatModel> Fk_Decry_zip_3401450(string zipPath, List<NsbVatModel> nsbList, CancellationTokenSource cancellationTokenSource)
        {
            // Created before the try, so an error here goes to the caller's catch instead of this
            // method's. The Decodification folder is not removed by the finally block below.
            string PathZipDocuments = Create_folder(AppDomain.CurrentDomain.BaseDirectory, "Decodification", true);//解密存放文件
            try
            {
                List<string> decodingList = new List<string>();
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return null;
                }
                if (Directory.Exists(PathZipDocuments))
                {
                    // Decrypts the saved file into PathZipDocuments and returns the names of the
                    // files produced; the names are later joined to that folder with a backslash.
                    decodingList = CommonFunctions.Fk_Decry_zip(zipPath, PathZipDocuments);
                }
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return null;
                }

                // With a null XmlResolver, external resources referenced by the document are not
                // fetched while loading.
                XmlDocument xd = new XmlDocument();
                xd.XmlResolver = null;
                var filepath = "http://www.chinatax.gov.cn/taxml/TaxInnerQuery/";
                XmlNamespaceManager ns;
                // XPath needs a prefix bound to the document's namespace URI, so "X" is registered
                // and used in the query below.
                ns = new XmlNamespaceManager(xd.NameTable);
                ns.AddNamespace("X", filepath);



                // Parsing goes on only if the decrypted names include this exact entry; otherwise
                // null.
                if (decodingList == null || !decodingList.Contains("験篘拊敛."))
                {
                    return null;
                }
                // The loop returns after the first file, either with the list or with null, so
                // only decodingList's first entry is parsed.
                foreach (string s in decodingList)
                {
                    try
                    {
                        xd.Load(PathZipDocuments + "\\" + s);
                    }
                    catch (XmlException)
                    {
                        // If the file fails to load as XML, SolveXml reads it into a string and
                        // that string is loaded instead; an error from that load goes to the outer
                        // catch.
                        string str = CommonFunctions.SolveXml(PathZipDocuments + "\\" + s);
                        xd.LoadXml(str);
                    }
                    // The rows sit under hzxx/SJ/DATA in that namespace. If the node is missing
                    // the result is null, even if earlier calls already filled the list.
                    XmlNode DZXXNode = xd.SelectSingleNode("//X:hzxx/X:SJ/X:DATA", ns);
                    if (DZXXNode == null)
                    {
                        return null;
                    }

                    // Each child of DATA becomes one model. A missing child element leaves that
                    // property at its default.
                    foreach (XmlNode node in DZXXNode.ChildNodes)
                    {
                        NsbVatModel e1 = new NsbVatModel();

                        XmlElement nsrxx = node["NSRSBH"];
                        if (nsrxx != null)
                        {
                            e1.nsrsbh = nsrxx.InnerText;
                        }

                        XmlElement skssqq = node["SKSSQQ"];
                        if (skssqq != null)
                        {
                            e1.skssqq = skssqq.InnerText;
                        }

                        XmlElement skssqz = node["SKSSQZ"];
                        if (skssqz != null)
                        {
                            e1.skssqz = skssqz.InnerText;
                        }

                        XmlElement qmldse = node["QMLDSE"];
                        if (qmldse != null)
                        {
                            // Values in exponent form such as "1.5E+3" are parsed with
                            // NumberStyles.Float, giving 1500. If TryParse fails the value stays
                            // 0. The null provider means the current culture's number format is
                            // used.
                            if (qmldse.InnerText.ToUpper().Contains("E"))
                            {
                                decimal qmldse1 = 0;
                                decimal.TryParse(qmldse.InnerText, System.Globalization.NumberStyles.Float, null, out qmldse1);
                                e1.qmldse = qmldse1;
                            }
                            else
                            {
                                e1.qmldse = CommonFunctions.ToDecimal(qmldse.InnerText);
                            }
                        }

                        XmlElement mdtbfckxse = node["MDTBFCKXSE"];
                        if (mdtbfckxse != null)
                        {
                            if (mdtbfckxse.InnerText.ToUpper().Contains("E"))
                            {
                                decimal mdtbfckxse1 = 0;
                                decimal.TryParse(mdtbfckxse.InnerText, System.Globalization.NumberStyles.Float, null, out mdtbfckxse1);
                                e1.mdtbfckxse = mdtbfckxse1;
                            }
                            else
                            {
                                e1.mdtbfckxse = CommonFunctions.ToDecimal(mdtbfckxse.InnerText);
                            }
                        }

                        XmlElement bmzdkse = node["BMZDKSE"];
                        if (bmzdkse != null)
                        {
                            if (bmzdkse.InnerText.ToUpper().Contains("E"))
                            {
                                decimal bmzdkse1 = 0;
                                decimal.TryParse(bmzdkse.InnerText, System.Globalization.NumberStyles.Float, null, out bmzdkse1);
                                e1.bmzdkse = bmzdkse1;
                            }
                            else
                            {
                                e1.bmzdkse = CommonFunctions.ToDecimal(bmzdkse.InnerText);
                            }
                        }

                        // Rows are appended to the caller's list, so rows from earlier calls stay
                        // in it, and the same list is returned.
                        nsbList.Add(e1);
                    }
                    return nsbList;
                }

                return null;
            }
            catch (Exception sqe)
            {
                CommonFunctions.WriteExceptionLog(sqe, "解密内蒙接口（VAT）XZ:失败" + DateOfIssue + "解密VAT");
                return null;
            }
            finally
            {
                // The Download folder, including the file written by SaveDownFiles, is removed on
                // every outcome. Delete errors are swallowed so they cannot replace the return
                // value.
                var filepath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Download");
                if (Directory.Exists(filepath))
                {
                    try
                    {
                        Directory.Delete(filepath, true);
                    }
                    catch (Exception)
                    {

                    }
                }

            }
        }

        /// <summary>
        /// 复制并解密申报文件
        /// </summary>
        /// <param name="srcPath">源文件</param>
        /// <param name="tarPath">目标目录</param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<string> Fk_Decry_zip(string srcPath, string tarPath, int result)
        {
            // Keeps the source file's name, including its leading backslash, under tarPath. A
            // source path with no backslash makes LastIndexOf return -1, and Substring then
            // throws. An existing copy is overwritten.
            string tarFile = tarPath + srcPath.Substring(srcPath.LastIndexOf("\\"));
            File.Copy(srcPath, tarFile, true);
            // Returns whatever file list FkEncodeSbFile produces from the source and the copied
            // file.
            List<string> fileList = CommonFunctions.FkEncodeSbFile(srcPath, tarFile, tarPath);
            return fileList;
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="path">上级目录</param>
        /// <param name="name">文件夹名</param>
        /// <param name="hide"></param>
        /// <returns></returns>
        public string Create_folder(string path, string name, bool hide)
        {
            string folder = Path.Combine(path, name);
            // Creates the folder only when it is missing and returns the combined path either way.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        /// <summary>
        /// Each read of this and the command properties below builds a new RelayCommand around the
        /// named method, so bindings that read a property twice get two separate instances.
        /// </summary>
        public ICommand OpenBgdApplicationCommand
        {
            get
            {
                return new RelayCommand(OpenBgdApplicationCommandMethod);
            }
        }

        public ICommand OpenCkfpApplicationCommand
        {
            get
            {
                return new RelayCommand(OpenCkfpApplicationCommandMethod);
            }
        }

        public ICommand OpenMxcjApplicationCommand
        {
            get
            {
                // The generic form passes the binding's CommandParameter to
                // OpenMxcjApplicationCommandMethod as an object.
                return new RelayCommand<object>(OpenMxcjApplicationCommandMethod);
            }
        }

        public ICommand OpenMatchingDocumentsCommand
        {
            get
            {
                return new RelayCommand(OpenMatchingDocumentsMethod);
            }
        }

        public ICommand OpenDetailCollectingCommand
        {
            get
            {
                return new RelayCommand(OpenDetailCollectingMethod);
            }
        }

        public ICommand OpenExportInvoiceExceptionDataCommand
        {
            get
            {
                return new RelayCommand(OpenExportInvoiceExceptionDataCommandMethod);
            }
        }

        /// <summary>
        /// Unlike the others, this property is typed as RelayCommand rather than ICommand. It wraps
        /// T6l6X2KIl1i.
        /// </summary>
        public RelayCommand DeclareOverviewClickCommand
        {
            get
            {
                return new RelayCommand(T6l6X2KIl1i);
            }
        }

        public ICommand DeclareTheDetailsClickCommand
        {
            get
            {
                return new RelayCommand(YuS6XJ6YR9W);
            }
        }

        public ICommand DeclareTheDetailsExportCommand
        {
            get
            {
                return new RelayCommand(KcJ649ttZZR);
            }
        }
    }
}
