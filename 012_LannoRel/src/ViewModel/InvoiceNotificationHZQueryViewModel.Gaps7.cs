using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using ETRIMP_BusinessLogic;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build, while the tab's piece .7 (the notice e-mails, CreateNotificationEmails) is not built: the
    /// uploaded-notice list it declares, and the e-mail preparation the send (.14) calls. Delete this file when .7 comes in
    /// (.7 declares the same three members; PrepareEmailAttachments then calls its CreateNotificationEmails).
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel
    {
        private ObservableCollection<kp_tzd> _declarationsCollectionYsc = new ObservableCollection<kp_tzd>();
        public ObservableCollection<kp_tzd> DeclarationsCollectionYsc
        {
            get { return _declarationsCollectionYsc; }
            set { _declarationsCollectionYsc = value; RaisePropertyChanged("DeclarationsCollectionYsc"); }
        }

        public bool IsyscAllSelected
        {
            get { return _isAllSelectedyscCollection; }
            set { _isAllSelectedyscCollection = value; RaisePropertyChanged("IsyscAllSelected"); }
        }

        public List<string> YscKpData = new List<string>();

        /// <summary>The folder the attachments go into; the mails themselves are made by .7 (not built), so none is made
        /// and the send reports failure.</summary>
        private bool PrepareEmailAttachments(string tempFiles, List<EmailModel> emailModels, StringBuilder msg)
        {
            Directory.CreateDirectory(tempFiles);
            return emailModels.Count > 0;
        }
    }
}
