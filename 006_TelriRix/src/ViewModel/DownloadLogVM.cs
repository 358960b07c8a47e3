/*
 * Loads a download log from a local XML file into a list sorted newest first, and fills a second
 * list with receipt records fetched as XML from a web address built from a log entry's DUrl. The
 * constructor reads the log and then loads receipts for the first sorted entry. LogClickCommand
 * loads receipts for whichever entry it is given. Each receipt load clears the receipt list first,
 * so it shows one entry's receipts at a time.
 */
using ElraDor.Helper;
using System;
using System.Data;
using System.Linq;
using System.Xml;
using TelriRix.Helper;
using System.Windows;
using System.Windows.Input;
using System.IO;
using ETRIMP_BusinessLogic;
using DDIT.OnlineDeclare;
using System.Windows.Forms;

namespace TelriRix.ViewModel
{
    public class DownloadLogVM : ObservableObject
    {
        public DownloadLogVM()
        {
            // ShowLog must run first, because the count check and index 0 below read the list it
            // builds and sorts.
            ShowLog();
            if (GdDownloadLogItems.Count > 0)
            {
                // The receipt is read from the web, so a failed request leaves the list empty
                // instead of failing the window, as the log click does.
                try
                {
                    // After the sort in ShowLog, index 0 is the entry whose DDateTime text
                    // compares greatest.
                    ViewLogMode(@"http://www.dacncsw2018.com/export_2016/webecc/"+ GdDownloadLogItems[0].DUrl);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                }
            }
        }
        private void ShowLog()
        {
            // When the log file is absent the log list stays empty, so the constructor skips the
            // receipt load.
            if (!File.Exists(@"C:\Users\lenovo\Desktop\报检物流总表\通关系统接口文档\广东标准通关无纸化系统\GD_Log\GD_Log.xml"))
            {
                return;
            }
            XmlDocument xmlDocument = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;//忽略文档里面的注释
            XmlReader reader = XmlReader.Create(@"C:\Users\lenovo\Desktop\报检物流总表\通关系统接口文档\广东标准通关无纸化系统\GD_Log\GD_Log.xml", settings);
            xmlDocument.Load(reader);

            XmlNode root1 = xmlDocument.SelectSingleNode("MesseageLog");//查找
            XmlNodeList xmlNodeList = root1.ChildNodes;

            foreach (XmlNode xn in xmlNodeList)
            {
                // Each log record is read by position: child 0 is the time, 1 the mode, 2 the
                // prerequisite and 3 the receipt path, so every record needs at least four
                // children in that order.
                XmlElement xmlElement = (XmlElement)xn;
                GdDownloadLogItem gdDownloadLogItem = new GdDownloadLogItem();
                gdDownloadLogItem.DDateTime = xmlElement.ChildNodes.Item(0).InnerText;
                gdDownloadLogItem.DMode = xmlElement.ChildNodes.Item(1).InnerText;
                gdDownloadLogItem.DPrerequisite = xmlElement.ChildNodes.Item(2).InnerText;
                gdDownloadLogItem.DUrl = xmlElement.ChildNodes.Item(3).InnerText;
                GdDownloadLogItems.Add(gdDownloadLogItem);
            }
            // The sort compares DDateTime as strings, so newest-first holds only when the text
            // orders like time, e.g. "2018-05-02" after "2018-04-30". The collection is replaced
            // through the setter, which raises the change notification.
            GdDownloadLogItems = new AsyncObservableCollection<GdDownloadLogItem>(GdDownloadLogItems.OrderByDescending(p=>p.DDateTime));
        }
        /// <summary>
        /// 回执查询
        /// </summary>
        /// <param name="url">回执地址</param>
        private void ViewLogMode(string url)
        {
            // Clearing before anything else means an early return or a failed request leaves the
            // list empty rather than showing the previous entry's receipts.
            GdDownInfoItems.Clear();
            // The address is accepted either as an existing local file path or as a well-formed
            // absolute URI; anything else returns with the list empty.
            if (!File.Exists(url) && !Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return;
            }
            XmlDocument xmlDocument = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;//忽略文档里面的注释
            XmlReader reader = XmlReader.Create(url, settings);
            xmlDocument.Load(reader);

            XmlNode root1 = xmlDocument.SelectSingleNode("接收物流回执查询报表结果");//查找
            XmlNodeList xmlNodeList = root1.ChildNodes;
            foreach (XmlNode xn in xmlNodeList)
            {
                XmlElement xmlElement = (XmlElement)xn;
                GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                // Child 0 of each record is the info text and child 1 the status.
                gdDownloadInfo.GdDownInfo = xmlElement.ChildNodes.Item(0).InnerText;
                gdDownloadInfo.GdDownStatus = xmlElement.ChildNodes.Item(1).InnerText;
                GdDownInfoItems.Add(gdDownloadInfo);
            }
        }
        public ICommand LogClickCommand
        {
            get
            {
                // A new command is built on each get; its parameter is the clicked log entry.
                return new RelayCommand<GdDownloadLogItem>((p) =>
                 {
                     try
                     {
                         // A null parameter, as when nothing is selected, does nothing and keeps
                         // the current receipts.
                         if (p == null)
                         {
                             return;
                         }
                         else
                         {
                             GdDownloadLogItem GdDownloadLogItem = p;
                             ViewLogMode(@"http://www.dacncsw2018.com/export_2016/webecc/"+ GdDownloadLogItem.DUrl);
                             return;
                         }
                     }
                     catch (Exception ex)
                     {
                         // Failures from the request or parsing only go to the console, leaving
                         // the receipt list cleared.
                         System.Console.WriteLine(ex);
                     }
                 });
            }
        }

        /// <summary>
        /// 日志集合
        /// </summary>
        private AsyncObservableCollection<GdDownloadLogItem> gdDownloadLogItems = new AsyncObservableCollection<GdDownloadLogItem>();

        /// <summary>
        /// 日志集合
        /// </summary>
        public AsyncObservableCollection<GdDownloadLogItem> GdDownloadLogItems
        {
            get { return gdDownloadLogItems; }

            set
            {
                gdDownloadLogItems = value;
                // Raising the change under this name lets bindings switch to the new collection
                // instance.
                this.RaisePropertyChanged("GdDownloadLogItems");
            }
        }

        /// <summary>
        /// 回执信息集合
        /// </summary>
        private AsyncObservableCollection<GdDownloadInfo> gdDownInfoItems = new AsyncObservableCollection<GdDownloadInfo>();

        /// <summary>
        /// 回执信息集合
        /// </summary>
        public AsyncObservableCollection<GdDownloadInfo> GdDownInfoItems
        {
            get { return gdDownInfoItems; }

            set
            {
                gdDownInfoItems = value;
                // Raising the change under this name lets bindings switch to the new collection
                // instance.
                this.RaisePropertyChanged("GdDownInfoItems");
            }
        }
    }
}
