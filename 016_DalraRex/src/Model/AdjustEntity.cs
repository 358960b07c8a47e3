/*
 * Holds one adjustment row as plain properties and tells bound listeners when its red flag or its
 * selection tick changes. Only Red and Selected raise PropertyChanged. IsChecked and IfSelected
 * pass through Selected, so they notify as well, while every other property is a bare get/set that
 * never notifies. Three reflection helpers scan the public properties for one whose first
 * attribute is a Property whose value equals a string fetched through GetString. They return that
 * property's name or value, or null if no property matches.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Entities;
using Entities.MatchingDocuments.Annotations;

namespace DalraRex.Model
{
    /// <summary>
    /// The interface and the property share the name Selected; the property below is the member
    /// that holds the tick state.
    /// </summary>
    public class AdjustEntity : INotifyPropertyChanged,Selected
    {
        private bool red;
        /// <summary>
        /// 红冲实体
        /// </summary>
        public bool Red
        {
            get { return red; }
            // The stored value changes before the event is raised, so a handler that reads Red
            // sees the new value.
            set { red = value; NotifyPropertyChanged(GetString(36296)); }
        }

        private bool selected;
        public bool Selected
        {
            get { return selected; }
            // Listeners are notified on every assignment, even when the value is unchanged.
            set { selected = value; NotifyPropertyChanged(GetString(15164)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising the event when nobody has subscribed,
            // instead of throwing.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string hgdjcNo;
        public string hgdjc_no
        {
            get { return hgdjcNo; }
            set { hgdjcNo = value; }
        }

        private string jlsbId;
        /// <summary>
        /// The key helpers below find the key property by this attribute, not by the property's
        /// name.
        /// </summary>
        [Property("Key")]
        public string jlsb_ID
        {
            get { return jlsbId; }
            set { jlsbId = value; }
        }

        private DateTime stDate;
        public DateTime st_date
        {
            get { return stDate; }
            set { stDate = value; }
        }

        private DateTime endDate;
        public DateTime end_date
        {
            get { return endDate; }
            set { endDate = value; }
        }

        /// <summary>
        /// From e_cnt onward, fields are stored without raising PropertyChanged, so bound views do
        /// not refresh when these values change.
        /// </summary>
        private int eCnt;
        public int e_cnt
        {
            get { return eCnt; }
            set { eCnt = value; }
        }

        private int iCnt;
        public int i_cnt
        {
            get { return iCnt; }
            set { iCnt = value; }
        }

        private decimal eUsdAmt;
        public Decimal e_usdamt
        {
            get { return eUsdAmt; }
            set { eUsdAmt = value; }
        }

        private decimal iUsdAmt;
        public Decimal i_usdamt
        {
            get { return iUsdAmt; }
            set { iUsdAmt = value; }
        }

        private string jckbzValue;
        public string jckbz
        {
            get { return jckbzValue; }
            set { jckbzValue = value; }
        }

        private string bgdNo;
        public string bgd_no
        {
            get { return bgdNo; }
            set { bgdNo = value; }
        }

        private DateTime ljDate;
        public DateTime lj_date
        {
            get { return ljDate; }
            set { ljDate = value; }
        }

        private string ybBz;
        public string yb_bz
        {
            get { return ybBz; }
            set { ybBz = value; }
        }

        private decimal ybAmt;
        public decimal yb_amt
        {
            get { return ybAmt; }
            set { ybAmt = value; }
        }

        private string yearValue;
        public string year
        {
            get { return yearValue; }
            set { yearValue = value; }
        }

        private string stText;
        public string st_text
        {
            get { return stText; }
            set { stText = value; }
        }

        private string endText;
        public string end_text
        {
            get { return endText; }
            set { endText = value; }
        }

        /// <summary>
        /// 获取当前实体主键的名称
        /// </summary>
        /// <summary>Members of another version the adjustment screens read and write.</summary>
        public decimal cj_Amt { get; set; }
        public bool IsCkeckResult { get; set; }
        public string LJHXH { get; set; }
        public string PWSL { get; set; }
        public DateTime bgd_date { get; set; }
        public string InvoiceOrderNo { get; set; }
        public string jkbgd_ID { get; set; }
        public string sbgjms { get; set; }
        /// <summary>The row's tick under the names of another version.</summary>
        public bool IfSelected { get { return Selected; } set { Selected = value; } }
        /// <summary>
        /// Both aliases go through the Selected setter, so ticking through any of the three names
        /// raises the same notification.
        /// </summary>
        public bool IsChecked { get { return Selected; } set { Selected = value; } }
        public string cmname { get; set; }
        public int IngodRelatedCount { get; set; }
        public int ExgodRelatedCount { get; set; }
        public int AllgodRelatedCount { get; set; }

        /// <summary>
        /// Returns the name of the first public property whose first custom attribute is a Property
        /// with the key value from GetString(36306), or null when none has it. If several
        /// properties qualify, which one wins depends on the order GetProperties returns them in.
        /// </summary>
        public string GetPrimaryKeyName()
        {
            Type ptype = this.GetType();

            PropertyInfo[] pinfo = ptype.GetProperties();

            // The loop has no exit condition of its own and ends only through the returns inside
            // it; running past the last property returns null.
            for (int i = 0; true; i++)
            {

                if ((i >= pinfo.Length))
                {
                    return null;
                }

                PropertyInfo p = pinfo[i];

                // Only inherited-free attributes declared directly on the property are read, and
                // only the first one is compared.
                object[] methods = p.GetCustomAttributes(false);

                if ((methods.Length <= 0))
                {
                    continue;
                }

                // The string is compared by value with ==, so the match is ordinal and
                // case-sensitive.
                if (((string)(methods[0] as Property).Value) == GetString(36306))
                {

                    return p.Name;
                }
            }
        }

        /// <summary>
        /// 获取当前实体中主键的值
        /// </summary>
        public string GetPrimaryKeyValue()
        {
            // Uses the same search as GetPrimaryKeyName but returns the matched property's current
            // value as text.
            Type ptype = this.GetType();

            PropertyInfo[] pinfo = ptype.GetProperties();

            for (int i = 0; true; i++)
            {

                if ((i >= pinfo.Length))
                {
                    return null;
                }

                PropertyInfo p = pinfo[i];

                object[] methods = p.GetCustomAttributes(false);

                if ((methods.Length <= 0))
                {
                    continue;
                }

                if (((string)(methods[0] as Property).Value) == GetString(36306))
                {

                    // A key property that holds null yields null here, the same result as when no
                    // key property exists.
                    return p.GetValue(this, null)?.ToString();
                }
            }
        }

        /// <summary>
        /// 获取当前实体删除标识列
        /// </summary>
        public string GetSBFlagValue()
        {
            // Uses the same attribute search with a different lookup id, GetString(36316), to find
            // the delete-flag column and return its value as text.
            Type ptype = this.GetType();

            PropertyInfo[] pinfo = ptype.GetProperties();

            for (int i = 0; true; i++)
            {

                if ((i >= pinfo.Length))
                {
                    return null;
                }

                PropertyInfo p = pinfo[i];

                object[] methods = p.GetCustomAttributes(false);

                if ((methods.Length <= 0))
                {
                    continue;
                }

                if (((string)(methods[0] as Property).Value) == GetString(36316))
                {

                    // The value is converted with ToString directly, so the result depends on the
                    // property's type; for example, a DateTime prints in the current culture's
                    // format.
                    return p.GetValue(this, null).ToString();
                }
            }
        }

        /// <summary>
        /// Every property-change name and attribute match value in this class comes through this
        /// lookup, so the ids used above must exist in StringResources.HiddenStrings.
        /// </summary>
        private static string GetString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }
    }
}
