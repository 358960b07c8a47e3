using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names and the hidden-string lookup.
    /// </summary>
    public partial class ReadInFeedBackViewModel
    {
        private readonly BizLogic _bizLogic = new BizLogic();

        /// <summary>
        /// Hidden-string lookup (a string table read by number, not in the repository): holds no
        /// strings and no decoder, and returns string.Empty.
        /// </summary>
        private static string HiddenString(int id)
        {
            return string.Empty;
        }
        private string MNA7XHqJiQ = string.Empty;
        private string HOp7cwZg4o = string.Empty;
        private string xlN7Q43rMy = string.Empty;
        private string fac70ihypJ = string.Empty;
        private bool[] P237PZDs0r = new bool[4];
        private bool Xlb7RRteBi;
            /// <summary>The open read-in screen, which the openers tell which feedback it reads (IndexOfFeedBack).</summary>
        public static ReadInFeedBackViewModel instance;

        public ReadInFeedBackViewModel()
        {
            instance = this;
            _service = new BizLogic();
        }

        /// <summary>The feedback read: 1 trade, 2 verification, 3 planning allocation BA, 4 BG (the screen refreshed after the read).</summary>
        public int IndexOfFeedBack { get; set; }

        /// <summary>False once a read fails; each run starts with it true.</summary>
        private bool errflag = true;

        /// <summary>The logic object under the name .TableControls uses.</summary>
        private BizLogic biz { get { return _bizLogic; } }

        private System.Windows.Visibility progressBarVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>The read's progress bar (a read in progress blocks a second one and the close).</summary>
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set { progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        private bool readInPageIsEnable = true;
        /// <summary>The page can be used (not while a read runs).</summary>
        public bool ReadInPageIsEnable
        {
            get { return readInPageIsEnable; }
            set { readInPageIsEnable = value; RaisePropertyChanged("ReadInPageIsEnable"); }
        }

        /// <summary>读入: the read of a feedback file (ReadInFiles, .ReadInFiles), from the read-in window.</summary>
        public System.Windows.Input.ICommand ReadInFilesCommand
        {
            get { return new ElraDor.Helper.RelayCommand<System.Windows.Window>(ReadInFiles); }
        }

        /// <summary>读入目录: the read of a folder of feedback files (ExecuteReadInCommand, .ColumnsAndUpdate).</summary>
        public System.Windows.Input.ICommand ReadInDirectoryCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ExecuteReadInCommand); }
        }

        /// <summary>查看: the feedback details (ReadInFeedBackDatail, .ReadInFiles).</summary>
        public System.Windows.Input.ICommand FeedBackDetailCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ReadInFeedBackDatail); }
        }

        /// <summary>The window the read was started from (closed before the detail view opens).</summary>
        private System.Windows.Window progressWindow;

        /// <summary>The last read found feedback files.</summary>
        public bool FeedBackSuccess { get; set; }

        /// <summary>The feedback files of the last read, decrypted into the program's feedback folder.</summary>
        public List<string> FeedBackFiles { get; private set; } = new List<string>();

        /// <summary>Reads one feedback file: the user picks it, and it is decrypted (new key first, then the older ones)
        /// into the feedback folder under the program folder; found when it held files.</summary>
        private void ReadInAuditingFeedbackFile()
        {
            string path = null;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = false };
                if (dialog.ShowDialog() == true) path = dialog.FileName;
            }));
            if (string.IsNullOrEmpty(path)) return;
            wmt79oB6Ys = path;
            FeedBackFiles = DecryptFeedback(path);
            FeedBackSuccess = FeedBackFiles.Count > 0;
        }

        /// <summary>Reads every feedback file of a folder the user picks.</summary>
        private void ReadInAuditingFeedbackDirectory()
        {
            string folder = null;
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) folder = dialog.SelectedPath;
            }));
            if (string.IsNullOrEmpty(folder)) return;
            var files = new List<string>();
            foreach (var file in System.IO.Directory.GetFiles(folder)) files.AddRange(DecryptFeedback(file));
            FeedBackFiles = files;
            FeedBackSuccess = files.Count > 0;
        }

        private static List<string> DecryptFeedback(string path)
        {
            string target = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FeedBack") + System.IO.Path.DirectorySeparatorChar;
            System.IO.Directory.CreateDirectory(target);
            string temp = target + System.IO.Path.GetFileName(path);
            System.IO.File.Copy(path, temp, true);
            return ETRIMP_Common.CommonFunctions.FkEncodeSbFile(path, temp, target) ?? new List<string>();
        }

        /// <summary>The feedback file last read, and the number of files it held.</summary>
        private string wmt79oB6Ys = string.Empty;
        private int jlfk_fkCount { get { return FeedBackFiles.Count; } }

        /// <summary>Now, as the change time the updates write.</summary>
        private static string GetNow()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
