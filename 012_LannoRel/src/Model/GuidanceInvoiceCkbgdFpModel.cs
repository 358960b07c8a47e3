/*
 * Holds one invoice row for data binding, with a checkbox-style Selected flag, a list of
 * GuidanceInvoiceCkbgd entries and many display strings and amounts. Most setters store the value
 * and then call OnPropertyChanged, so a bound view refreshes. A few setters (Cpname, Nsrdj_no,
 * AddressAndtel, BankAndbank_no, Qyspbm, Syyhzcbz, Lslbz, Yhzcsm, Kce) store the value without
 * raising a notification. The explicit Selected members expose the row to generic code through
 * three calls: a fixed key name, a comma-joined key value built from the entry list, and a
 * reflection lookup of values by attribute name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Entities.InvoiceEntities;
using Entities.Annotations;
using System.Collections.Generic;
using System.Text;

namespace LannoRel.Model
{
    public sealed partial class GuidanceInvoiceCkbgdFpModel : INotifyPropertyChanged, Selected
    {
        /// <summary>
        /// Backing field for the selection flag; it starts false until a caller sets it.
        /// </summary>
        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            // No equality check is made, so assigning the same value still raises PropertyChanged
            // and bound views re-read it.
            set
            {
                _selected = value;
                OnPropertyChanged("Selected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed by another thread
            // between the null test and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 属性区
        /// <summary>
        /// The entry list behind GetPrimaryKeyValue, which calls ForEach on it directly, so it must
        /// be assigned before a key value is requested.
        /// </summary>
        private List<GuidanceInvoiceCkbgd> _guidanceInvoiceList;
        public List<GuidanceInvoiceCkbgd> GuidanceInvoiceList
        {
            get { return _guidanceInvoiceList; }
            set
            {
                _guidanceInvoiceList = value;
                OnPropertyChanged("GuidanceInvoiceList");
            }
        }

        private string _BgdNoShow;
        /// <summary>
        /// The Property attribute lets Selected.GetValue find this property by the text
        /// "BgdNoShow". BgdNoShow and NxdNoShow are the only properties here carrying it, so
        /// GetValue returns "" for any other name.
        /// </summary>
        [Property("BgdNoShow")]
        public string BgdNoShow
        {
            get { return _BgdNoShow; }
            set
            {
                _BgdNoShow = value;
                OnPropertyChanged("BgdNoShow");
            }
        }

        private string _NxdNoShow;
        /// <summary>
        /// This name is matched exactly and case-sensitively against the argument of
        /// Selected.GetValue.
        /// </summary>
        [Property("NxdNoShow")]
        public string NxdNoShow
        {
            get { return _NxdNoShow; }
            set
            {
                _NxdNoShow = value;
                OnPropertyChanged("NxdNoShow");
            }
        }

        private string _CfNoShow;
        public string CfNoShow
        {
            get { return _CfNoShow; }
            set
            {
                _CfNoShow = value;
                OnPropertyChanged("CfNoShow");
            }
        }

        private string _KhNameShow;
        public string KhNameShow
        {
            get { return _KhNameShow; }
            set
            {
                _KhNameShow = value;
                OnPropertyChanged("KhNameShow");
            }
        }

        private string _CheckFlagShow;
        public string CheckFlagShow
        {
            get { return _CheckFlagShow; }
            set
            {
                _CheckFlagShow = value;
                OnPropertyChanged("CheckFlagShow");
            }
        }

        private string _Fp_DwShow;
        public string Fp_DwShow
        {
            get { return _Fp_DwShow; }
            set
            {
                _Fp_DwShow = value;
                OnPropertyChanged("Fp_DwShow");
            }
        }

        private string _Fp_NoShow;
        public string Fp_NoShow
        {
            get { return _Fp_NoShow; }
            set
            {
                _Fp_NoShow = value;
                OnPropertyChanged("Fp_NoShow");
            }
        }

        private string _JymShow;
        public string JymShow
        {
            get { return _JymShow; }
            set
            {
                _JymShow = value;
                OnPropertyChanged("JymShow");
            }
        }

        private string _KprqShow;
        public string KprqShow
        {
            get { return _KprqShow; }
            set
            {
                _KprqShow = value;
                OnPropertyChanged("KprqShow");
            }
        }

        private string _Fp_mwText;
        public string Fp_mwText
        {
            get { return _Fp_mwText; }
            set
            {
                _Fp_mwText = value;
                OnPropertyChanged("Fp_mwText");
            }
        }

        private string _NoteText;
        public string NoteText
        {
            get { return _NoteText; }
            set
            {
                _NoteText = value;
                OnPropertyChanged("NoteText");
            }
        }

        private string _NoteText1;
        public string NoteText1
        {
            get { return _NoteText1; }
            set
            {
                _NoteText1 = value;
                OnPropertyChanged("NoteText1");
            }
        }

        private string _NoteTextbgd;
        public string NoteTextbgd
        {
            get { return _NoteTextbgd; }
            set
            {
                _NoteTextbgd = value;
                OnPropertyChanged("NoteTextbgd");
            }
        }

        /// <summary>
        /// This setter raises no PropertyChanged, so a view already bound to Cpname does not
        /// refresh when it is reassigned.
        /// </summary>
        private string _Cpname;
        public string Cpname
        {
            get { return _Cpname; }
            set
            {
                _Cpname = value;
            }
        }

        private string _Nsrdj_no;
        public string Nsrdj_no
        {
            get { return _Nsrdj_no; }
            set
            {
                _Nsrdj_no = value;
            }
        }

        private string _AddressAndtel;
        public string AddressAndtel
        {
            get { return _AddressAndtel; }
            set
            {
                _AddressAndtel = value;
            }
        }

        private string _BankAndbank_no;
        public string BankAndbank_no
        {
            get { return _BankAndbank_no; }
            set
            {
                _BankAndbank_no = value;
            }
        }

        /// <summary>
        /// Unlike the Cpname group above, the Gf_ fields below do notify on change.
        /// </summary>
        private string _Gf_khname;
        public string Gf_khname
        {
            get { return _Gf_khname; }
            set
            {
                _Gf_khname = value;
                OnPropertyChanged("Gf_khname");
            }
        }

        private string _Gf_nsrdj_no;
        public string Gf_nsrdj_no
        {
            get { return _Gf_nsrdj_no; }
            set
            {
                _Gf_nsrdj_no = value;
                OnPropertyChanged("Gf_nsrdj_no");
            }
        }

        private string _Gf_addressAndtel;
        public string Gf_addressAndtel
        {
            get { return _Gf_addressAndtel; }
            set
            {
                _Gf_addressAndtel = value;
                OnPropertyChanged("Gf_addressAndtel");
            }
        }

        private string _Gf_bankAndbank_no;
        public string Gf_bankAndbank_no
        {
            get { return _Gf_bankAndbank_no; }
            set
            {
                _Gf_bankAndbank_no = value;
                OnPropertyChanged("Gf_bankAndbank_no");
            }
        }

        private string _JsheToLower;
        public string JsheToLower
        {
            get { return _JsheToLower; }
            set
            {
                _JsheToLower = value;
                OnPropertyChanged("JsheToLower");
            }
        }

        private string _JshjToUpper;
        public string JshjToUpper
        {
            get { return _JshjToUpper; }
            set
            {
                _JshjToUpper = value;
                OnPropertyChanged("JshjToUpper");
            }
        }

        /// <summary>
        /// A decimal total kept apart from the string display fields, so it can be assigned and
        /// bound without string formatting.
        /// </summary>
        private decimal _SumJe;
        public decimal SumJe
        {
            get { return _SumJe; }
            set
            {
                _SumJe = value;
                OnPropertyChanged("SumJe");
            }
        }

        private decimal _SumSe;
        public decimal SumSe
        {
            get { return _SumSe; }
            set
            {
                _SumSe = value;
                OnPropertyChanged("SumSe");
            }
        }

        private string _SkrShow;
        public string SkrShow
        {
            get { return _SkrShow; }
            set
            {
                _SkrShow = value;
                OnPropertyChanged("SkrShow");
            }
        }

        private string _FhrShow;
        public string FhrShow
        {
            get { return _FhrShow; }
            set
            {
                _FhrShow = value;
                OnPropertyChanged("FhrShow");
            }
        }

        private string _KprShow;
        public string KprShow
        {
            get { return _KprShow; }
            set
            {
                _KprShow = value;
                OnPropertyChanged("KprShow");
            }
        }

        private string _KprStatusShow;
        public string KprStatusShow
        {
            get { return _KprStatusShow; }
            set
            {
                _KprStatusShow = value;
                OnPropertyChanged("KprStatusShow");
            }
        }

        private string _SpbmShow;
        public string SpbmShow
        {
            get { return _SpbmShow; }
            set
            {
                _SpbmShow = value;
                OnPropertyChanged("SpbmShow");
            }
        }

        /// <summary>
        /// Qyspbm, Syyhzcbz, Yhzcsm and Kce below store their values silently, like Cpname, and
        /// bound views are not told about changes.
        /// </summary>
        private string _Qyspbm;
        public string Qyspbm
        {
            get { return _Qyspbm; }
            set
            {
                _Qyspbm = value;
            }
        }

        private string _Syyhzcbz;
        public string Syyhzcbz
        {
            get { return _Syyhzcbz; }
            set
            {
                _Syyhzcbz = value;
            }
        }

        private string _Lslbz;
        public string Lslbz
        {
            get { return _Lslbz; }
            set
            {
                // The incoming code is translated before storing, and the raw value is not kept.
                // For example, "dis_6_00" stores "3". Null and any unlisted text both fall through
                // to "0.17", so the stored value cannot tell those two cases apart.
                if (value == null)
                {
                    _Lslbz = "0.17";
                }
                else if (value == "distax")
                {
                    _Lslbz = "5";
                }
                else if (value == "dis_36_00")
                {
                    _Lslbz = "4";
                }
                else if (value == "dis_6_00")
                {
                    _Lslbz = "3";
                }
                else if (value == "dis_6_36")
                {
                    _Lslbz = "2";
                }
                else
                {
                    _Lslbz = "0.17";
                }
            }
        }

        private string _Yhzcsm;
        public string Yhzcsm
        {
            get { return _Yhzcsm; }
            set
            {
                _Yhzcsm = value;
            }
        }

        /// <summary>
        /// A decimal amount stored without a change notification.
        /// </summary>
        private decimal _Kce;
        public decimal Kce
        {
            get { return _Kce; }
            set
            {
                _Kce = value;
            }
        }
        #endregion
        #region key,value
        /// <summary>
        /// The key column name is a constant and does not depend on the entry list's contents.
        /// </summary>
        string Selected.GetPrimaryKeyName()
        {
            return "ckbgd_Guid";
        }

        string Selected.GetPrimaryKeyValue()
        {
            // The IDs are collected into one comma-separated string. For entries with ckbgd_ID 7
            // and 9 and non-empty cmname, the loop builds "7,9," and the trim below returns "7,9".
            StringBuilder sbr = new StringBuilder();
            GuidanceInvoiceList.ForEach(c =>
            {
                // The test is against "" only, so an entry whose cmname is null still counts and
                // its ID is appended.
                if (c.cmname != "")
                    sbr.Append(string.Format("{0},", c.ckbgd_ID));
            });
            // This removes one character at the end of the built text. With no qualifying
            // entries the result stays empty.
            if (sbr.Length > 0)
                sbr.Remove(sbr.Length - 1, 1);
            // Entry order in GuidanceInvoiceList sets the order of IDs in the result, and
            // duplicate IDs are kept as they appear.
            return sbr.ToString();
        }

        string Selected.GetValue(string name)
        {
            // Properties are reflected afresh on every call, and nothing is cached between
            // lookups.
            var propies = typeof(GuidanceInvoiceCkbgdFpModel).GetProperties();

            foreach (var prop in propies)
            {
                // The false argument skips inherited attributes, and only attributes declared
                // directly on the property are returned.
                object[] attrs = prop.GetCustomAttributes(false);
                // Only the first custom attribute of each property is compared, and the match uses
                // ordinal, case-sensitive string equality.
                if (attrs.Length > 0 && ((attrs[0] as Property).Value) == name)
                {
                    // The first matching property wins. A null property value is turned into "",
                    // so callers always receive a non-null string here.
                    return (prop.GetValue(this, null) ?? "").ToString();
                }
            }

            // When no property's attribute matches the name, the fallback is an empty string
            // rather than an exception.
            return "";
        }


        #endregion
    }
}
