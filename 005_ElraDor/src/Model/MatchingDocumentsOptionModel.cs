using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// Bindable settings for how documents are matched. Every setter raises change notification by
    /// property name, so the name strings must stay equal to the property names or bound views stop
    /// updating.
    /// </summary>
    public class MatchingDocumentsOptionModel : ObservableObject
    {
        bool assocationOfSbym;
        /// <summary>
        /// 高速免显示SBYM关联
        /// </summary>
        public bool AssociationOfSbym
        {
            get
            {
                return assocationOfSbym;
            }

            set
            {
                assocationOfSbym = value;
                RaisePropertyChanged("AssociationOfSbym");
            }
        }
        bool assocationOfSbpc;
        /// <summary>
        /// 高速免显示SBPC关联
        /// </summary>
        public bool AssociationOfSbpc
        {
            get
            {
                return assocationOfSbpc;
            }

            set
            {
                assocationOfSbpc = value;
                RaisePropertyChanged("AssociationOfSbpc");
            }
        }
        bool assocationOfZero;
        /// <summary>
        /// 高速0税费关联
        /// </summary>
        public bool AssociationOfZero
        {
            get
            {
                return assocationOfZero;
            }

            set
            {
                assocationOfZero = value;
                RaisePropertyChanged("AssociationOfZero");
            }
        }
        bool assocationOfDp;
        /// <summary>
        /// 按DP关联
        /// </summary>
        public bool AssociationOfDp
        {
            get
            {
                return assocationOfDp;
            }

            set
            {
                assocationOfDp = value;
                RaisePropertyChanged("AssociationOfDp");
            }
        }
        /// <summary>
        /// Code used together with AssociationOfDp. It is stored as given with no check against
        /// that flag, so it can be non-empty while the flag is off.
        /// </summary>
        string associationDp;
        /// <summary>
        /// 按DP关联
        /// </summary>
        public string AssociationDp
        {
            get
            {
                return associationDp;
            }

            set
            {
                associationDp = value;
                RaisePropertyChanged("AssociationDp");
            }
        }
        bool assocationOfOne;
        /// <summary>
        /// 高速1元关联
        /// </summary>
        public bool AssociationOfOne
        {
            get
            {
                return assocationOfOne;
            }

            set
            {
                assocationOfOne = value;
                RaisePropertyChanged("AssociationOfOne");
            }
        }
        /// <summary>
        /// Stored as a string rather than a bool, so consumers must agree on the text values it
        /// holds.
        /// </summary>
        string  isAssociationNoTdcodeTag;
        public string IsAssociationNoTdcodeTag
        {
            get
            {
                return isAssociationNoTdcodeTag;
            }

            set
            {
                isAssociationNoTdcodeTag = value;
                RaisePropertyChanged("IsAssociationNoTdcodeTag");
            }
        }
        bool assocationOfCustom;
        /// <summary>
        /// 高速自定义关联
        /// </summary>
        public bool AssociationOfCustom
        {
            get
            {
                return assocationOfCustom;
            }

            // Setting this also drives AssociationOfCustomEnabled, so the custom text input is
            // enabled exactly when custom matching is on. Writing AssociationOfCustomEnabled
            // directly afterwards can break that pairing until this is set again.
            set
            {
                assocationOfCustom = value;
                if (assocationOfCustom)
                {
                    // Raised before AssociationOfCustom's own notification, so listeners see the
                    // enabled state change first.
                    AssociationOfCustomEnabled = true;
                }
                else
                {
                    AssociationOfCustomEnabled = false;
                }
                RaisePropertyChanged("AssociationOfCustom");
            }
        }
        string assocationOfCustomText;
        /// <summary>
        /// 高速自定义关联
        /// </summary>
        public string AssociationOfCustomText
        {
            get
            {
                return assocationOfCustomText;
            }

            set
            {
                assocationOfCustomText = value;
                RaisePropertyChanged("AssociationOfCustomText");
            }
        }
        bool assocationOfCustomEnabled;
        /// <summary>
        /// 高速自定义关联启用
        /// </summary>
        public bool AssociationOfCustomEnabled
        {
            get
            {
                return assocationOfCustomEnabled;
            }

            set
            {
                assocationOfCustomEnabled = value;
                RaisePropertyChanged("AssociationOfCustomEnabled");
            }
        }
        bool isMatchingDocumentsNewEdition;
        /// <summary>
        /// 是新票样关联
        /// </summary>
        public bool IsMatchingDocumentsNewEdition
        {
            get
            {
                return isMatchingDocumentsNewEdition;
            }

            set
            {
                isMatchingDocumentsNewEdition = value;
                RaisePropertyChanged("IsMatchingDocumentsNewEdition");
            }
        }
        bool isAssociationNobyghs;
        /// <summary>
        /// ghs无关联
        /// </summary>
        public bool IsAssociationNoByGhs
        {
            get
            {
                return isAssociationNobyghs;
            }

            // The two "no association" options are mutually exclusive: turning this on clears
            // IsAssociationNoByOnlyOne. Turning it off leaves the other option unchanged.
            set
            {
                isAssociationNobyghs = value;
                if (isAssociationNobyghs)
                {
                    // The nested setter only calls back into this one when it is set to true, so
                    // assigning false here cannot recurse.
                    IsAssociationNoByOnlyOne = false;
                }

                RaisePropertyChanged("IsAssociationNoByGhs");
            }
        }
        bool isAssociationNoByOnlyOne;
        /// <summary>
        /// 单张无关联
        /// </summary>
        public bool IsAssociationNoByOnlyOne
        {
            get
            {
                return isAssociationNoByOnlyOne;
            }

            // Mirror of IsAssociationNoByGhs: turning this on clears that option, so at most one
            // of the two is true at any time.
            set
            {
                isAssociationNoByOnlyOne = value;
                if (isAssociationNoByOnlyOne)
                {
                    // Assigning false does not call back into this setter, so the two setters
                    // cannot loop.
                    IsAssociationNoByGhs = false;
                }
                RaisePropertyChanged("IsAssociationNoByOnlyOne");
            }
        }
        bool isStartinvoicechoose;
        /// <summary>
        /// 开始判断开票时间区间
        /// </summary>
        public bool IsStartInvoiceChoose
        {
            get
            {
                return isStartinvoicechoose;
            }

            set
            {
                isStartinvoicechoose = value;
                RaisePropertyChanged("IsStartInvoiceChoose");
            }
        }
        bool assocationOfDepart;
        /// <summary>
        /// 按出发站关联
        /// </summary>
        public bool AssociationOfDepart
        {
            get
            {
                return assocationOfDepart;
            }

            set
            {
                assocationOfDepart = value;
                RaisePropertyChanged("AssociationOfDepart");
            }
        }
        /// <summary>
        /// Departure code used with AssociationOfDepart. No validation is done here.
        /// </summary>
        string associationdepart;
        /// <summary>
        /// 出发地代码
        /// </summary>
        public string AssociationDepart
        {
            get
            {
                return associationdepart;
            }

            set
            {
                associationdepart = value;
                RaisePropertyChanged("AssociationDepart");
            }
        }

        /// <summary>
        /// Defaults to Visible, the enum's zero value, until it is assigned.
        /// </summary>
        System.Windows.Visibility isStartinvoiceVisibility;
        /// <summary>
        /// 开票区间可见性
        /// </summary>
        public System.Windows.Visibility IsStartInvoiceVisibility
        {
            get { return isStartinvoiceVisibility; }
            set
            {
                isStartinvoiceVisibility = value;
                RaisePropertyChanged("IsStartInvoiceVisibility");
            }
        }
        /// <summary>
        /// Also defaults to Visible until it is assigned.
        /// </summary>
        System.Windows.Visibility startDepartLdlpnoVisibility;
        /// <summary>
        /// 出发多点可见性
        /// </summary>
        public System.Windows.Visibility StartDepartLdlpnoVisibility
        {
            get { return startDepartLdlpnoVisibility; }
            set
            {
                startDepartLdlpnoVisibility = value;
                RaisePropertyChanged("StartDepartLdlpnoVisibility");
            }
        }

        bool isspxhConfigInvoiceNum;
        public bool IsspxhConfigInvoiceNum
        {
            get { return isspxhConfigInvoiceNum; }
            set
            {
                isspxhConfigInvoiceNum = value;
                RaisePropertyChanged("IsspxhConfigInvoiceNum");
            }
        }
    }
}
