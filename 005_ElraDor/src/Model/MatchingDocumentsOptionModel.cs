/*
 * Holds the settings for document matching, association and printing as plain values that a view
 * can bind to. Each option is a private backing field behind a public property. Each setter stores
 * the new value and then passes the property's name to RaisePropertyChanged, which comes from
 * ObservableObject. Only two places couple properties: AssociationOfCustom drives
 * AssociationOfCustomEnabled, and IsAssociationNoByGhs and IsAssociationNoByOnlyOne exclude each
 * other. Nothing here loads, saves, parses or validates values, so strings arrive and leave
 * exactly as assigned, null included.
 */
using ElraDor.Helper;

namespace ElraDor.Model
{
    /// <summary>
    /// Setters have no equality check, so assigning the value a property already holds still raises
    /// a change notification. Bool options start false, string options start null, and Visibility
    /// options start at the enum's zero member, Visible, until assigned.
    /// </summary>
    public class MatchingDocumentsOptionModel : ObservableObject
    {
        /// <summary>
        /// The backing field is spelled assocation while the property is spelled Association; code
        /// that touches the field directly must use the field's spelling.
        /// </summary>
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

            // The value is stored before notifying, so any handler that reads AssociationOfSbym
            // during the notification already sees the new value.
            set
            {
                assocationOfSbym = value;
                // Nothing ties this literal to the property name at compile time, so renaming the
                // property without editing the string leaves listeners hearing about a name that
                // no longer exists.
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
        /// <summary>
        /// This flag and the AssociationDp string are separate values; setting the flag true does
        /// not require or clear the string, and neither setter looks at the other.
        /// </summary>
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
        /// Stored unchecked, so an empty or null code can sit beside a true AssociationOfDp; any
        /// check has to happen in code that reads both.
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
        /// Despite the Is prefix this holds a string, not a bool, and it is null until assigned;
        /// readers must compare text rather than test truth.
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

            // Assigning this property also assigns AssociationOfCustomEnabled, so the two end up
            // equal after every assignment here; assigning true, for example, raises
            // AssociationOfCustomEnabled first and AssociationOfCustom second.
            set
            {
                assocationOfCustom = value;
                // Both branches copy the new value into AssociationOfCustomEnabled, so the enabled
                // flag is notified on every assignment, even when its value does not change.
                if (assocationOfCustom)
                {
                    AssociationOfCustomEnabled = true;
                }
                else
                {
                    AssociationOfCustomEnabled = false;
                }
                // This notification comes after the enabled flag's, so a listener to
                // AssociationOfCustomEnabled may run while AssociationOfCustom's own notification
                // is still pending.
                RaisePropertyChanged("AssociationOfCustom");
            }
        }
        /// <summary>
        /// The custom text is kept separately from the flag; turning AssociationOfCustom off does
        /// not clear it, so earlier text survives a later re-enable.
        /// </summary>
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
        /// <summary>
        /// Its public setter can still move this flag away from AssociationOfCustom; they only line
        /// up again the next time AssociationOfCustom is assigned.
        /// </summary>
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
        /// <summary>
        /// An independent flag; no setter in this class reads or changes it.
        /// </summary>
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

            // Together with IsAssociationNoByOnlyOne this forms an either-or pair: both may be
            // false, but through these setters both are never true at once.
            set
            {
                isAssociationNobyghs = value;
                // Only true triggers the clearing; assigning false leaves the other flag as it is,
                // so turning one off never switches the other on.
                if (isAssociationNobyghs)
                {
                    // This assignment does not loop back, because the other setter receives false
                    // and so skips its own clearing branch. Trace: assigning true here stores
                    // true, assigns false to IsAssociationNoByOnlyOne (which notifies), then
                    // notifies IsAssociationNoByGhs.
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

            // The mirror of IsAssociationNoByGhs: storing true first and then clearing the other
            // flag keeps the two exclusive whichever one was set last.
            set
            {
                isAssociationNoByOnlyOne = value;
                if (isAssociationNoByOnlyOne)
                {
                    // The nested setter receives false, so it stores it, notifies
                    // IsAssociationNoByGhs and returns without calling back into this property.
                    IsAssociationNoByGhs = false;
                }
                RaisePropertyChanged("IsAssociationNoByOnlyOne");
            }
        }
        /// <summary>
        /// Not linked to IsStartInvoiceVisibility in this class; showing or hiding the related
        /// input and setting this flag are separate assignments.
        /// </summary>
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
        /// <summary>
        /// Pairs with the AssociationDepart code string, but like the DP pair neither setter reads
        /// or clears the other.
        /// </summary>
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
        /// The field is spelled in lower case while the property uses camel case; the property name
        /// is what the notification string uses.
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
        /// Uses the WPF Visibility enum, so the class depends on the WPF assembly; until it is
        /// assigned the default value is Visible, which shows the bound element.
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
        /// Also defaults to Visible, and no code in this class sets it from any of the flags.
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

        /// <summary>
        /// The property name starts with Isspxh, in that casing, and the notification literal
        /// repeats it exactly.
        /// </summary>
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
        /// <summary>
        /// From here on the same store-then-notify pattern is written on one line, with an
        /// underscore-prefixed backing field.
        /// </summary>
        private bool _IsSendMatchMessage;
        public bool IsSendMatchMessage
        {
            get { return _IsSendMatchMessage; }
            set { _IsSendMatchMessage = value; RaisePropertyChanged("IsSendMatchMessage"); }
        }
        /// <summary>
        /// The printing flags below are independent booleans; none of their setters read or change
        /// one another.
        /// </summary>
        private bool _IsPrintBarcodeForSZ;
        public bool IsPrintBarcodeForSZ
        {
            get { return _IsPrintBarcodeForSZ; }
            set { _IsPrintBarcodeForSZ = value; RaisePropertyChanged("IsPrintBarcodeForSZ"); }
        }
        private bool _IsPrintWithOutDoublePin;
        public bool IsPrintWithOutDoublePin
        {
            get { return _IsPrintWithOutDoublePin; }
            set { _IsPrintWithOutDoublePin = value; RaisePropertyChanged("IsPrintWithOutDoublePin"); }
        }
        private bool _IsPrintByDeclDeclNo;
        public bool IsPrintByDeclDeclNo
        {
            get { return _IsPrintByDeclDeclNo; }
            set { _IsPrintByDeclDeclNo = value; RaisePropertyChanged("IsPrintByDeclDeclNo"); }
        }
        private bool _IsPrintWithLandscape;
        public bool IsPrintWithLandscape
        {
            get { return _IsPrintWithLandscape; }
            set { _IsPrintWithLandscape = value; RaisePropertyChanged("IsPrintWithLandscape"); }
        }
        private bool _IsAutoIntegrationOriReport;
        public bool IsAutoIntegrationOriReport
        {
            get { return _IsAutoIntegrationOriReport; }
            set { _IsAutoIntegrationOriReport = value; RaisePropertyChanged("IsAutoIntegrationOriReport"); }
        }
        /// <summary>
        /// The code strings below start null and are stored unchecked, so consumers must handle
        /// null and any formatting themselves.
        /// </summary>
        private string _ChannelID;
        public string ChannelID
        {
            get { return _ChannelID; }
            set { _ChannelID = value; RaisePropertyChanged("ChannelID"); }
        }
        private string _CountyCode;
        public string CountyCode
        {
            get { return _CountyCode; }
            set { _CountyCode = value; RaisePropertyChanged("CountyCode"); }
        }
        private string _StationCode;
        public string StationCode
        {
            get { return _StationCode; }
            set { _StationCode = value; RaisePropertyChanged("StationCode"); }
        }
        /// <summary>
        /// The Bln flags each switch one item on or off independently, and any number of them may
        /// be true at once.
        /// </summary>
        private bool _BlnWithCustomOrder;
        public bool BlnWithCustomOrder
        {
            get { return _BlnWithCustomOrder; }
            set { _BlnWithCustomOrder = value; RaisePropertyChanged("BlnWithCustomOrder"); }
        }
        private bool _BlnWithForwarderOrder;
        public bool BlnWithForwarderOrder
        {
            get { return _BlnWithForwarderOrder; }
            set { _BlnWithForwarderOrder = value; RaisePropertyChanged("BlnWithForwarderOrder"); }
        }
        private bool _BlnWithBookingNo;
        public bool BlnWithBookingNo
        {
            get { return _BlnWithBookingNo; }
            set { _BlnWithBookingNo = value; RaisePropertyChanged("BlnWithBookingNo"); }
        }
        private bool _BlnWithWCKY;
        public bool BlnWithWCKY
        {
            get { return _BlnWithWCKY; }
            set { _BlnWithWCKY = value; RaisePropertyChanged("BlnWithWCKY"); }
        }
        private bool _ECommerceTransShipment;
        public bool ECommerceTransShipment
        {
            get { return _ECommerceTransShipment; }
            set { _ECommerceTransShipment = value; RaisePropertyChanged("ECommerceTransShipment"); }
        }
        private bool _NVOCC;
        public bool NVOCC
        {
            get { return _NVOCC; }
            set { _NVOCC = value; RaisePropertyChanged("NVOCC"); }
        }
        private bool _BlnWithQty;
        public bool BlnWithQty
        {
            get { return _BlnWithQty; }
            set { _BlnWithQty = value; RaisePropertyChanged("BlnWithQty"); }
        }
        private bool _BlnWithPack;
        public bool BlnWithPack
        {
            get { return _BlnWithPack; }
            set { _BlnWithPack = value; RaisePropertyChanged("BlnWithPack"); }
        }
        private bool _BlnWithGW;
        public bool BlnWithGW
        {
            get { return _BlnWithGW; }
            set { _BlnWithGW = value; RaisePropertyChanged("BlnWithGW"); }
        }
        private bool _BlnWithNW;
        public bool BlnWithNW
        {
            get { return _BlnWithNW; }
            set { _BlnWithNW = value; RaisePropertyChanged("BlnWithNW"); }
        }
        private bool _BlnWithCBM;
        public bool BlnWithCBM
        {
            get { return _BlnWithCBM; }
            set { _BlnWithCBM = value; RaisePropertyChanged("BlnWithCBM"); }
        }
        /// <summary>
        /// The GWU, NWU and CBMU flags are separate from the GW, NW and CBM flags; setting one does
        /// not set its counterpart.
        /// </summary>
        private bool _BlnWithGWU;
        public bool BlnWithGWU
        {
            get { return _BlnWithGWU; }
            set { _BlnWithGWU = value; RaisePropertyChanged("BlnWithGWU"); }
        }
        private bool _BlnWithNWU;
        public bool BlnWithNWU
        {
            get { return _BlnWithNWU; }
            set { _BlnWithNWU = value; RaisePropertyChanged("BlnWithNWU"); }
        }
        private bool _BlnWithCBMU;
        public bool BlnWithCBMU
        {
            get { return _BlnWithCBMU; }
            set { _BlnWithCBMU = value; RaisePropertyChanged("BlnWithCBMU"); }
        }
        private bool _BlnWithMOT;
        public bool BlnWithMOT
        {
            get { return _BlnWithMOT; }
            set { _BlnWithMOT = value; RaisePropertyChanged("BlnWithMOT"); }
        }
        /// <summary>
        /// Read alongside IsMatchByCustomsNo by whatever uses it, but the setter does not require
        /// that flag, and it accepts null or empty text.
        /// </summary>
        private string _CustomsNo;
        public string CustomsNo
        {
            get { return _CustomsNo; }
            set { _CustomsNo = value; RaisePropertyChanged("CustomsNo"); }
        }
        /// <summary>
        /// A string, so any numeric meaning has to be parsed by its consumer; no conversion happens
        /// here.
        /// </summary>
        private string _ExceedContractNoVal;
        public string ExceedContractNoVal
        {
            get { return _ExceedContractNoVal; }
            set { _ExceedContractNoVal = value; RaisePropertyChanged("ExceedContractNoVal"); }
        }
        private string _HammerTemplateItem;
        public string HammerTemplateItem
        {
            get { return _HammerTemplateItem; }
            set { _HammerTemplateItem = value; RaisePropertyChanged("HammerTemplateItem"); }
        }
        /// <summary>
        /// An independent flag; nothing here links it to ExceedContractNoVal or IsMatchByContract.
        /// </summary>
        private bool _IsContractValueDivValue;
        public bool IsContractValueDivValue
        {
            get { return _IsContractValueDivValue; }
            set { _IsContractValueDivValue = value; RaisePropertyChanged("IsContractValueDivValue"); }
        }
        private bool _IsFillPreEntryNumber;
        public bool IsFillPreEntryNumber
        {
            get { return _IsFillPreEntryNumber; }
            set { _IsFillPreEntryNumber = value; RaisePropertyChanged("IsFillPreEntryNumber"); }
        }
        /// <summary>
        /// This flag does not change any other matching option when set; those keep their values,
        /// and honoring it is up to the code that reads the model.
        /// </summary>
        private bool _IsForbidMatchingDocuments;
        public bool IsForbidMatchingDocuments
        {
            get { return _IsForbidMatchingDocuments; }
            set { _IsForbidMatchingDocuments = value; RaisePropertyChanged("IsForbidMatchingDocuments"); }
        }
        private bool _IsForbidSecondeWarehouse;
        public bool IsForbidSecondeWarehouse
        {
            get { return _IsForbidSecondeWarehouse; }
            set { _IsForbidSecondeWarehouse = value; RaisePropertyChanged("IsForbidSecondeWarehouse"); }
        }
        /// <summary>
        /// Unlike the exclusive pair above, setting IsMatchAll does not clear the IsMatchBy flags,
        /// so several matching modes can be true together.
        /// </summary>
        private bool _IsMatchAll;
        public bool IsMatchAll
        {
            get { return _IsMatchAll; }
            set { _IsMatchAll = value; RaisePropertyChanged("IsMatchAll"); }
        }
        private bool _IsMatchByContract;
        public bool IsMatchByContract
        {
            get { return _IsMatchByContract; }
            set { _IsMatchByContract = value; RaisePropertyChanged("IsMatchByContract"); }
        }
        private bool _IsMatchByCustomsNo;
        public bool IsMatchByCustomsNo
        {
            get { return _IsMatchByCustomsNo; }
            set { _IsMatchByCustomsNo = value; RaisePropertyChanged("IsMatchByCustomsNo"); }
        }
        /// <summary>
        /// Paired with the MatchDay string and, like IsMatchByMonth, not exclusive with it: day and
        /// month matching can both be true.
        /// </summary>
        private bool _IsMatchByDay;
        public bool IsMatchByDay
        {
            get { return _IsMatchByDay; }
            set { _IsMatchByDay = value; RaisePropertyChanged("IsMatchByDay"); }
        }
        private bool _IsMatchByInvoice;
        public bool IsMatchByInvoice
        {
            get { return _IsMatchByInvoice; }
            set { _IsMatchByInvoice = value; RaisePropertyChanged("IsMatchByInvoice"); }
        }
        private bool _IsMatchByMonth;
        public bool IsMatchByMonth
        {
            get { return _IsMatchByMonth; }
            set { _IsMatchByMonth = value; RaisePropertyChanged("IsMatchByMonth"); }
        }
        /// <summary>
        /// An independent flag; no setter here reads it.
        /// </summary>
        private bool _IsMatchingDocumentsData;
        public bool IsMatchingDocumentsData
        {
            get { return _IsMatchingDocumentsData; }
            set { _IsMatchingDocumentsData = value; RaisePropertyChanged("IsMatchingDocumentsData"); }
        }
        /// <summary>
        /// Kept apart from IsForbidMatchingDocuments; the two can be true at the same time.
        /// </summary>
        private bool _IsReplaceNoMatchDocuments;
        public bool IsReplaceNoMatchDocuments
        {
            get { return _IsReplaceNoMatchDocuments; }
            set { _IsReplaceNoMatchDocuments = value; RaisePropertyChanged("IsReplaceNoMatchDocuments"); }
        }
        private bool _IsTaxCodeVerification;
        public bool IsTaxCodeVerification
        {
            get { return _IsTaxCodeVerification; }
            set { _IsTaxCodeVerification = value; RaisePropertyChanged("IsTaxCodeVerification"); }
        }
        /// <summary>
        /// Pairs with UseUniqueSeqNoOMonth by name only; neither setter touches the other.
        /// </summary>
        private bool _IsUseUniqueSeqNoToGuide;
        public bool IsUseUniqueSeqNoToGuide
        {
            get { return _IsUseUniqueSeqNoToGuide; }
            set { _IsUseUniqueSeqNoToGuide = value; RaisePropertyChanged("IsUseUniqueSeqNoToGuide"); }
        }
        /// <summary>
        /// Held as text, not a number, so a value such as "15" must be parsed by its reader, and an
        /// empty or non-numeric string is accepted here unchanged.
        /// </summary>
        private string _MatchDay;
        public string MatchDay
        {
            get { return _MatchDay; }
            set { _MatchDay = value; RaisePropertyChanged("MatchDay"); }
        }
        /// <summary>
        /// Same as MatchDay: stored as unparsed text, so any range check for a month value has to
        /// happen where it is read.
        /// </summary>
        private string _MatchMonth;
        public string MatchMonth
        {
            get { return _MatchMonth; }
            set { _MatchMonth = value; RaisePropertyChanged("MatchMonth"); }
        }
        /// <summary>
        /// Stored as given; the setter does not check that the path exists or is well formed.
        /// </summary>
        private string _MatchingDocumentsPath;
        public string MatchingDocumentsPath
        {
            get { return _MatchingDocumentsPath; }
            set { _MatchingDocumentsPath = value; RaisePropertyChanged("MatchingDocumentsPath"); }
        }
        /// <summary>
        /// Another unparsed string, null until assigned, with no link to IsUseUniqueSeqNoToGuide in
        /// this class.
        /// </summary>
        private string _UseUniqueSeqNoOMonth;
        public string UseUniqueSeqNoOMonth
        {
            get { return _UseUniqueSeqNoOMonth; }
            set { _UseUniqueSeqNoOMonth = value; RaisePropertyChanged("UseUniqueSeqNoOMonth"); }
        }
    }
}
