/*
 * Holds the bindable state for a lower-right reminder panel: visibility flags for its parts, the
 * text of a new-version notice with its links and countdown seconds, and a list of unreachable
 * address and port pairs. Each property setter stores the value and then raises PropertyChanged
 * with the property's own name, so bound WPF controls refresh. GetPortMsg switches the panel into
 * its port-message mode and builds PortMsg from detection results, while OpenDownloadXT opens a
 * download address built from configuration.
 */
using ElraDor.Helper;
using Entities.PlatFormEntities;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public class LowerRightMsgRemindViewModel : ObservableObject
    {
        private string diffDate;
        public string DiffDate
        {
            get { return diffDate; }
            set 
            {
                diffDate = value; 
                // The string passed must match the property name exactly, or bindings to it will
                // not refresh.
                RaisePropertyChanged("DiffDate"); 
            }
        }
        private Visibility msgRemindVis = Visibility.Collapsed;
        /// <summary>
        /// The update reminder, its close button, the hint line and its text (set by the main window).
        /// </summary>
        public Visibility MsgRemindVis
        {
            get { return msgRemindVis; }
            set { msgRemindVis = value; RaisePropertyChanged("MsgRemindVis"); }
        }
        private Visibility msgCloseVis = Visibility.Visible;
        public Visibility MsgCloseVis
        {
            get { return msgCloseVis; }
            set { msgCloseVis = value; RaisePropertyChanged("MsgCloseVis"); }
        }
        private Visibility visibilityFlag = Visibility.Visible;
        public Visibility VisibilityFlag
        {
            get { return visibilityFlag; }
            set { visibilityFlag = value; RaisePropertyChanged("VisibilityFlag"); }
        }
        private string hintText;
        public string HintText
        {
            get { return hintText; }
            set { hintText = value; RaisePropertyChanged("HintText"); }
        }
        private Visibility isShowLowVarsion = Visibility.Collapsed;
        public Visibility IsShowLowVarsion
        {
            get { return isShowLowVarsion; }
            set 
            {
                isShowLowVarsion = value; 
                RaisePropertyChanged("IsShowLowVarsion");
            }
        }
        /// <summary>
        /// The new-version notice as the main window fills it (IntegrationPlatViewModel.VersionAndMessages CheckNewVersion): its text,
        /// the page and the download address of the new version, and the seconds it stays up.
        /// </summary>
        private string contentInfo;
        public string ContentInfo
        {
            get { return contentInfo; }
            set { contentInfo = value; RaisePropertyChanged("ContentInfo"); }
        }
        private string url;
        public string Url
        {
            get { return url; }
            set { url = value; RaisePropertyChanged("Url"); }
        }
        private string downLoadUrl;
        public string DownLoadUrl
        {
            get { return downLoadUrl; }
            set { downLoadUrl = value; RaisePropertyChanged("DownLoadUrl"); }
        }
        private int seconds;
        public int Seconds
        {
            get { return seconds; }
            set { seconds = value; RaisePropertyChanged("Seconds"); }
        }
        public void AddSecond(int second)
        {
            // Goes through the Seconds setter, so each call raises a change notice; a negative
            // argument lowers the count.
            Seconds += second;
        }
        private Visibility isShowMsgDif = Visibility.Collapsed;
        public Visibility IsShowMsgDif
        {
            get { return isShowMsgDif; }
            set 
            {
                isShowMsgDif = value;
                RaisePropertyChanged("IsShowMsgDif"); 
            }
        }
        private Visibility isShowMsgOut = Visibility.Collapsed;
        public Visibility IsShowMsgOut
        {
            get { return isShowMsgOut; }
            set 
            {
                isShowMsgOut = value; 
                RaisePropertyChanged("IsShowMsgOut");
            }
        }
        private Visibility isShowPortMsg = Visibility.Collapsed;
        public Visibility IsShowPortMsg
        {
            get { return isShowPortMsg; }
            set 
            {
                isShowPortMsg = value; 
                RaisePropertyChanged("IsShowPortMsg");
            }
        }
        private string portMsg = "";
        public string PortMsg
        {
            get { return portMsg; }
            set 
            {
                portMsg = value; 
                RaisePropertyChanged("PortMsg");
            }
        }
        public void GetPortMsg(List<PortDetectingEntity> list)
        {
            // Shows the port message and hides the difference message, so only the port view is
            // active after this call.
            this.IsShowPortMsg = Visibility.Visible;
            this.IsShowMsgDif = Visibility.Collapsed;
            this.isShowMsgOut = Visibility.Collapsed;
            // True sorts above false, so passed entries come first; the LINQ sort is stable, so
            // failed entries keep their list order.
            var orderbyDesc =
             from a in list
             orderby a.CheckResult descending
             select a;
            foreach (var item in orderbyDesc)
            {
                // Only failed checks are written; for example an entry with Address "host" and
                // Port 80 adds "\r", then "host:80" padded with spaces to 30 characters, then two
                // "\t\r" pairs.
                if (!item.CheckResult)
                {
                    // PortMsg is not cleared here, so a second call appends to the text the first
                    // call left.
                    this.PortMsg = PortMsg + "\r" + (item.Address + ":" + item.Port).PadRight(30, ' ');
                    this.PortMsg += "\t\r";
                    this.PortMsg += "\t\r";
                }
            }
            // With an empty list, or when every check passed, this trailing "\r" is the only text
            // added.
            this.PortMsg += "\r";
        }
        public ICommand OpenDownloadXT
        {
            get
            {
                // Each read builds a new command. The host comes from the ServerHost app setting
                // and falls back to a fixed local host when that key is missing, and Process.Start
                // hands the resulting address to the system's default handler.
                return new RelayCommand(() => System.Diagnostics.Process.Start("http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + "/ActFileSystem/FileDownLoad/JJ.rar"));
            }
        }
    }
}
