/*
 * Wraps one export declaration's invoice record for data binding, raising PropertyChanged on each
 * property set so a bound view refreshes. It also implements Selected: the key name is a fixed
 * constant, the key value comes from the first entry of GuidanceZzInvoiceList, and GetValue finds
 * a property by the Value of its first custom attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Entities.InvoiceEntities;
using Entities.Annotations;

namespace LannoRel.Model
{
    public partial class GuindanceInvoiceCkbgdFpZzModel : INotifyPropertyChanged, Selected
    {
        #region 属性字段
        /// <summary>
        /// Backs GuidanceZzInvoiceList; GetPrimaryKeyValue reads the bgd_no of its first item as
        /// this record's key.
        /// </summary>
        private List<CkbgdFpzzModel> guidanceZzInvoiceList;
        private string bgdNoShow;
        private string exporterNameAddress;
        private string toNameAddress;
        private string bankBranch;
        private string trafName;
        private string invoice;
        private string kprqText;
        private string jnhydname;
        private string mdd;
        private string htNo;
        private string ycd;
        private string xyz_no;
        private string cjfsText;
        private string totalAmt;
        private int dycs;
        private bool selected;
        #endregion

        /// <summary>
        /// Each setter assigns and then raises PropertyChanged with a ConstEntity string rather
        /// than the property's own name, so listeners must match on those constants.
        /// </summary>
        public List<CkbgdFpzzModel> GuidanceZzInvoiceList { get { return guidanceZzInvoiceList; } set { guidanceZzInvoiceList = value; OnPropertyChanged(ConstEntity.GuidanceZzInvoiceList); } }
        public string BgdNoShow { get { return bgdNoShow; } set { bgdNoShow = value; OnPropertyChanged(ConstEntity.BgdNoShow); } }
        public string ExporterNameAddress { get { return exporterNameAddress; } set { exporterNameAddress = value; OnPropertyChanged(ConstEntity.ExporterNameAddress); } }
        public string ToNameAddress { get { return toNameAddress; } set { toNameAddress = value; OnPropertyChanged(ConstEntity.ToNameAddress); } }
        public string BankBranch { get { return bankBranch; } set { bankBranch = value; OnPropertyChanged(ConstEntity.BankBranch); } }
        public string TrafName { get { return trafName; } set { trafName = value; OnPropertyChanged(ConstEntity.TRAF_NAME); } }
        public string Invoice { get { return invoice; } set { invoice = value; OnPropertyChanged(ConstEntity.INVOICE); } }
        /// <summary>
        /// 开票日期
        /// </summary>
        public string KprqText { get { return kprqText; } set { kprqText = value; OnPropertyChanged(ConstEntity.KPRQ_TEXT); } }
        public string Jnhydname { get { return jnhydname; } set { jnhydname = value; OnPropertyChanged(ConstEntity.JNHYDNAME); } }
        public string Mdd { get { return mdd; } set { mdd = value; OnPropertyChanged(ConstEntity.MDD); } }
        public string HtNo { get { return htNo; } set { htNo = value; OnPropertyChanged(ConstEntity.HT_NO); } }

        public string Ycd { get { return ycd; } set { ycd = value; OnPropertyChanged(ConstEntity.YCD); } }
        public string Xyz_no { get { return xyz_no; } set { xyz_no = value; OnPropertyChanged(ConstEntity.XYZ_NO); } }
        public string CjfsText { get { return cjfsText; } set { cjfsText = value; OnPropertyChanged(ConstEntity.CKBGD_CJFS_TEXT); } }//出境方式
        public string TotalAmt { get { return totalAmt; } set { totalAmt = value; OnPropertyChanged(ConstEntity.TOTAL_AMT); } }
        /// <summary>
        /// Dycs is the only numeric field; GetValue still returns it as text through ToString.
        /// </summary>
        public int Dycs { get { return dycs; } set { dycs = value; OnPropertyChanged(ConstEntity.DYCS); } }

        /// <summary>
        /// Explicit Selected flag for the Selected interface; like the other setters it always
        /// notifies, even when the value is unchanged.
        /// </summary>
        public bool Selected { get {return selected;} set { selected = value; OnPropertyChanged(ConstEntity.Selected); } }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot turn the call into a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        string Selected.GetPrimaryKeyName()
        {
            // Names the column that pairs with the bgd_no value returned by GetPrimaryKeyValue.
            return ConstEntity.CKBGD_FPZZ.BGD_NO;
        }

        string Selected.GetPrimaryKeyValue()
        {
            // An empty list yields string.Empty instead of a key.
            if (GuidanceZzInvoiceList.Count > 0)
            {
                return GuidanceZzInvoiceList.First().Ckbgdfpzz.bgd_no;
            }
            else
            {
                return string.Empty;
            }
        }

        string Selected.GetValue(string name)
        {
            // Scans every public property of the runtime type, which includes the ones declared in
            // other parts of this partial class.
            System.Reflection.PropertyInfo[] infos = this.GetType().GetProperties();
            string result = "";
            foreach (var item in infos)
            {
                // Only the first custom attribute is checked; properties with no attributes are
                // skipped.
                object[] vals = item.GetCustomAttributes(false);
                if (vals.Length > 0)
                {
                    Property pt = vals[0] as Property;
                    if (pt.Value != name)
                        continue;

                    // The first matching property's value is turned into text, so a matching Dycs
                    // holding 3 gives "3".
                    result = item.GetValue(this, null).ToString();
                }
                else
                {
                    continue;
                }
                // Returns on the first match, so if two properties carry the same attribute value
                // only one is used.
                return result;
            }
            // No matching property gives an empty string.
            return "";
        }
    }
}
