/*
 * Holds the bindable state of the certification feedback view model: a wait flag, two texts, a
 * feedback row collection and a panel visibility, each setter raising a change notification
 * through ObservableObject. The private constructor stores itself in a static field so other code
 * can reach the latest instance.
 */
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel : ObservableObject
    {
            
       static readonly IntelligentBussinessInformationCheckScore ienties = new IntelligentBussinessInformationCheckScore();


        /// <summary>
        /// Overwritten on every construction, so it refers to the most recently built object.
        /// </summary>
        public static CertificationFeedbackViewModel instance;
        CertificationFeedbackViewModel() {

            instance = this;
            // Field initializers run before this body, so QyhgCodeText is still empty here and the
            // panel starts collapsed.
            if (!string.IsNullOrEmpty(QyhgCodeText))
            {
                WzskfDataVisibility = Visibility.Visible;
            }
            else { 
                WzskfDataVisibility = Visibility.Collapsed;
            }
        }

        bool _WaitImg = true;
        public bool WaitImg
        {
            get { return _WaitImg; }
            // Raises the notification even when the value is unchanged.
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        string _QyhgCodeText = "";
        public string QyhgCodeText {
            get { return _QyhgCodeText; }
            set { _QyhgCodeText = value; RaisePropertyChanged("QyhgCodeText"); }
        }

        string _SbymText = "";
        public string SbymText
        {
            get { return _SbymText; }
            set { _SbymText = value; RaisePropertyChanged("SbymText"); }
        }


        ObservableCollection<CertificationFeedBackEnties> _FkDataTableText = new ObservableCollection<CertificationFeedBackEnties>();
        public ObservableCollection<CertificationFeedBackEnties> FkDataTableText
        {
            get { return _FkDataTableText; }
            set {
                // Replacing the collection needs this notification; adding to it is reported by
                // the collection itself.
                _FkDataTableText = value;
                RaisePropertyChanged("FkDataTableText");
            }
        }
     


        Visibility _WzskfDataVisibility = Visibility.Collapsed;
        public Visibility WzskfDataVisibility
        {
            get { return _WzskfDataVisibility; }
            set { _WzskfDataVisibility = value; RaisePropertyChanged("WzskfDataVisibility"); }
        }

       
    }
}
