/*
 * Holds one editable matching row that pairs a declaration model (Bgd) with a collection of
 * invoice models (Fp), a separate invoice model (FpZdpd) and invoice items (xfsFp), and raises
 * PropertyChanged so that bound views refresh. Any add, remove or replace inside Fp is reported as
 * a change of the Fp property itself, so listeners need not watch the collection. TzCmcode and
 * TzCmname fall back to the Bgd values when they are empty, so Bgd must be set before they are
 * read.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using ElraDor.Annotations;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using Entities.InvoiceEntities;

namespace ETRIMP_MatchingDocumentsApp.Model
{
    public sealed class MatchingModifyNewModel : INotifyPropertyChanged
    {
        private NewMatchingBgdModel bgd;
        private ObservableCollection<NewMatchingFpModel> fp;
        private NewMatchingFpModel fpZdpd;
        private ObservableCollection<InvoiceItem> xfsFpItems;
        private string tzCmcode;
        private string tzCmname;
        private string cmunit;
        private string errorReason;
        private bool selected;

        /// <summary>
        /// Starts with empty collections and a blank FpZdpd so a new row never exposes null lists.
        /// The FpZdpd assignment raises PropertyChanged before any handler can be attached.
        /// </summary>
        public MatchingModifyNewModel()
        {
            xfsFp = new ObservableCollection<InvoiceItem>();
            fp = new ObservableCollection<NewMatchingFpModel>();
            FpZdpd = new NewMatchingFpModel();
            ErrorReason = string.Empty;
            // This subscription is matched by the detach in the Fp setter, so exactly one
            // collection forwards its changes at a time.
            Fp.CollectionChanged += FpOnCollectionChanged;
        }

        private void FpOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            OnPropertyChanged("Fp");
        }

        public NewMatchingBgdModel Bgd
        {
            get { return bgd; }
            set
            {
                bgd = value;
                OnPropertyChanged("Bgd");
            }
        }

        public ObservableCollection<NewMatchingFpModel> Fp
        {
            get { return fp; }
            set
            {
                // Detaching from the old collection first stops it from still raising Fp changes
                // after it is replaced. Assigning null throws when the handler is attached to the
                // new value.
                fp.CollectionChanged -= FpOnCollectionChanged;
                fp = value;
                fp.CollectionChanged += FpOnCollectionChanged;
                OnPropertyChanged("Fp");
            }
        }

        public NewMatchingFpModel FpZdpd
        {
            get
            {
                return fpZdpd;
            }
            set
            {
                fpZdpd = value;
                OnPropertyChanged("FpZdpd");
            }
        }

        public ObservableCollection<InvoiceItem> xfsFp
        {
            get { return xfsFpItems; }
            set
            {
                xfsFpItems = value;
                OnPropertyChanged("xfsFp");
            }
        }

        public string TzCmcode
        {
            get
            {
                // On the first read while empty, Bgd.cmcode is copied in and kept, so later
                // changes to Bgd do not show here. No notification is raised for this copy, and a
                // null Bgd throws.
                if (string.IsNullOrEmpty(tzCmcode))
                    tzCmcode = Bgd.cmcode;
               
                return tzCmcode;
            }
            set {
                tzCmcode = value;
                OnPropertyChanged("TzCmcode");
            } 
        }

        public string TzCmname
        {
            get {
                if (string.IsNullOrEmpty(tzCmname))
                    tzCmname = Bgd.cmname;
               
                return tzCmname;
            }
            set {
                tzCmname = value;
                OnPropertyChanged("TzCmname");
            } 
        }

        public string Cmunit
        {
            get { return cmunit; }
            // Unlike the other setters, this one raises no PropertyChanged, so bound views do not
            // see changes to Cmunit.
            set { cmunit = value; }
        }

        public string ErrorReason
        {
            get { return errorReason; }
            set {
                errorReason = value;
                OnPropertyChanged("ErrorReason");
            }
        }

        public bool Selected
        {
            get { return selected; }
            set {
                selected = value;
                OnPropertyChanged("Selected");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>行标识、排序、业务类型 (copied between the matching rows by DispatchModelUpdate)</summary>
        public int HashCode { get; set; }
        public int Sort { get; set; }
        public string UniqueId { get; set; }
        public string BgdUniqueId { get; set; }
        public string BusinessTypeBgd { get; set; }
        public string BusinessTypeName { get; set; }
        public string BusinessTypeFp { get; set; }
    }
}
