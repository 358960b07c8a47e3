/*
 * Builds the list of PDF reports a viewer offers, pairing each known report name with one PDF file
 * found in a folder. LoadMethod fills ListCatalog with the names for one of two modes. It then
 * scans FolderPathPDF: GetPdfList adds a PDFItem for each name found in a file path, and
 * InitPdfList selects the first item. When the folder is missing or holds no PDF, the view is told
 * to disable its selector and show a message.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using ElraDor.Helper;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// ListCatalog and PrintItems must already be assigned before LoadMethod runs, since InitDic
    /// clears them in place.
    /// </summary>
    public class PDFViewerViewModel : ObservableObject
    {
        private string _FolderPathPDF;

        public string FolderPathPDF
        {
            get { return _FolderPathPDF; }
            set
            {
                _FolderPathPDF = value;
                RaisePropertyChanged(nameof(FolderPathPDF));
            }
        }

        private Visibility _ShowMsgVisibility;

        public Visibility ShowMsgVisibility
        {
            get { return _ShowMsgVisibility; }
            set
            {
                _ShowMsgVisibility = value;
                RaisePropertyChanged(nameof(ShowMsgVisibility));
            }
        }

        private bool _ComboBoxIsEnabled;

        public bool ComboBoxIsEnabled
        {
            get { return _ComboBoxIsEnabled; }
            set
            {
                _ComboBoxIsEnabled = value;
                RaisePropertyChanged(nameof(ComboBoxIsEnabled));
            }
        }

        private List<string> _ListCatalog;

        public List<string> ListCatalog
        {
            get { return _ListCatalog; }
            set { _ListCatalog = value; }
        }

        private ObservableCollection<PDFItem> _PrintItems;

        public ObservableCollection<PDFItem> PrintItems
        {
            get { return _PrintItems; }
            set
            {
                _PrintItems = value;
                RaisePropertyChanged("PrintItems");
            }
        }

        private PDFItem _PrintSelectedItem;

        public PDFItem PrintSelectedItem
        {
            get { return _PrintSelectedItem; }
            set
            {
                _PrintSelectedItem = value;
                RaisePropertyChanged(nameof(PrintSelectedItem));
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isSC">是否為股創的</param>
        public void LoadMethod(bool isSC)
        {
            // InitDic must run first because it clears PrintItems and sets the names GetPdfList
            // matches against. An exception in either step is logged and not rethrown, so the view
            // keeps whatever state was reached.
            try
            {
                InitDic(isSC);
                InitPdfList();
            }
            catch (System.Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "PDFViewerViewModel.LoadMethod");
            }
        }

        /// <summary>
        /// 初始化目錄
        /// </summary>
        public void InitDic(bool _isSC)
        {
            ListCatalog.Clear();
            PrintItems.Clear();
            PrintSelectedItem = null;

            // GetPdfList lists a file under the longest name its path contains, so a shorter name
            // does not take the files of the longer names that contain it.
            if (_isSC)
            {
                ListCatalog.Add("小型企業授信明細");
                ListCatalog.Add("企業授信明細");
                ListCatalog.Add("企業授信申請書");
                ListCatalog.Add("股創小型企業授信明細");
                ListCatalog.Add("股創企業授信明細");
                ListCatalog.Add("股創企業授信申請書");
            }
            else
            {
                ListCatalog.Add("小型企業授信明細");
                ListCatalog.Add("中小企業信用評等明細");
                ListCatalog.Add("擔保品資訊明細");
                ListCatalog.Add("授信核准書");
                ListCatalog.Add("企業授信明細");
                ListCatalog.Add("企業授信申請書");
                ListCatalog.Add("專案簽報書");
                ListCatalog.Add("補充資料");
                ListCatalog.Add("資訊揭露明細");
                ListCatalog.Add("ESG明細");
                ListCatalog.Add("股創小型企業授信體質改善明細");
                ListCatalog.Add("股創企業授信體質改善明細");
                ListCatalog.Add("股創企業授信申請書");
                ListCatalog.Add("◎A2001");
                ListCatalog.Add("◎A2002");
                ListCatalog.Add("◎A2003");
                ListCatalog.Add("◎A2004");
                ListCatalog.Add("◎A2005");
                ListCatalog.Add("◎A2006");
                ListCatalog.Add("◎A2007");
            }
        }

        /// <summary>
        /// 初始化檔案文件
        /// </summary>
        public void InitPdfList()
        {
            // GetPdfList is called here for its side effect of filling PrintItems. Its count is of
            // every PDF in the folder, matched or not.
            if (Directory.Exists(FolderPathPDF) && GetPdfList(FolderPathPDF).Count() > 0)
            {
                if (PrintItems != null)
                    PrintSelectedItem = PrintItems.First();
            }
            else
            {
                // This branch only turns the selector off and the message on; the success branch
                // leaves both as they were.
                ComboBoxIsEnabled = false;
                ShowMsgVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 讀取檔案
        /// </summary>
        public List<string> GetPdfList(string pathFolder)
        {
            // Matching runs on full paths, so a name in a folder part of the path also counts.
            var files = Directory.GetFiles(pathFolder, "*.PDF").ToList();

            int countNum = files.Count;
            // A single file yields one item under the longest matching name. If no name matches,
            // First throws and LoadMethod logs it.
            if (countNum == 1)
            {
                // Example: a path holding 股創企業授信申請書 also holds 企業授信申請書. The longer name contains
                // the shorter one and is in the path, so the shorter name is skipped and the
                // longer one is chosen.
                string catalog = ListCatalog.First(d => files.First().Contains(d)
                    && !ListCatalog.Any(c => c.Length > d.Length && c.Contains(d) && files.First().Contains(c))); //此單檔因為正常命名不會有所衝突所以直接抓路徑
                PDFItem obj = new PDFItem(catalog, files.First());
                PrintItems.Add(obj);
            }
            else
            {
                // Each name takes only its first matching file, and countNum drops by one per
                // matched name. With three files, two holding 授信核准書 and one holding 補充資料, countNum
                // goes from 3 to 1. The loop therefore runs to the end, and the second 授信核准書 file
                // gets no item.
                foreach (var catalog in ListCatalog)
                {
                    if (countNum == 0)
                        break;

                    // A file that also contains a longer catalog name including this one belongs
                    // to that longer catalog.
                    var fileList = files.Where(d => d.Contains(catalog)
                        && !ListCatalog.Any(c => c.Length > catalog.Length && c.Contains(catalog) && d.Contains(c))).ToList();
                    if (fileList.Count > 0)
                    {
                        countNum--;
                        PDFItem obj = new PDFItem(catalog, fileList.First());
                        PrintItems.Add(obj);
                    }
                }
            }
            // Callers get every PDF path found, including those that produced no item.
            return files;
        }
    }

    public partial class PDFItem : ObservableObject
    {
        /// <summary>
        /// Key is the report name and Value the file path. Setting the fields directly raises no
        /// change notice.
        /// </summary>
        public PDFItem(string key, string value)
        {
            _Key = key;
            _Value = value;
        }

        private string _Key;

        public string Key
        {
            get { return _Key; }
            set
            {
                _Key = value;
                RaisePropertyChanged("Key");
            }
        }

        private string _Value;

        public string Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Returning Key lets a list control with no display path show the report name.
        /// </summary>
        public override string ToString()
        {
            return Key;
        }
    }
}
