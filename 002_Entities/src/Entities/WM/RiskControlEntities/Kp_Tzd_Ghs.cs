/*
 * Holds one row of the Kp_Tzd_Ghs table as twenty-four string properties, each backed by a private
 * field. Every setter stores its value and then calls NotifyPropertyChanged, inherited from
 * ParentClass, with the property's own name, so bound views learn of each change. No property
 * converts or validates anything, and none reads another. Quantities, prices, tax amounts and the
 * invoice date all stay text, so any arithmetic or date handling is left to callers.
 */
using System;

namespace Entities.WM.RiskControlEntities
{
    /// <summary>
    /// Kp_Tzd_Ghs 表的行
    /// </summary>
    public class Kp_Tzd_Ghs : ParentClass
    {
        #region model
        /// <summary>
        /// All fields are strings with no initial value, so a row that was never filled reads null
        /// in every column, not empty text or zero.
        /// </summary>
        private string _Add_Tax;
        private string _Add_Value;
        private string _Bill_No;
        private string _Doc_No;
        private string _G_Code;
        private string _G_Name;
        private string _InVoice_Date;
        private string _InVoice_No;
        private string _Item_Code;
        private string _Item_Name;
        private string _Item_No;
        private string _Item_Tax;
        private string _Item_Zs;
        private string _Net_Value;
        private string _PayWay;
        private string _Price;
        private string _Qty;
        private string _Qty_2;
        private string _Tax_Value;
        private string _Tradar_Value;
        private string _Unit;
        private string _Unit_2;
        private string _cmcode;
        private string _nsrmc;
        #endregion

        /// <summary>
        /// The field is written before NotifyPropertyChanged runs, so a handler that reads the
        /// property back sees the new value. The notice name is a literal string, so renaming a
        /// property without changing that string leaves listeners hearing the old name.
        /// </summary>
        public string Add_Tax { get { return _Add_Tax; } set { _Add_Tax = value; this.NotifyPropertyChanged("Add_Tax"); } }
        public string Add_Value { get { return _Add_Value; } set { _Add_Value = value; this.NotifyPropertyChanged("Add_Value"); } }
        public string Bill_No { get { return _Bill_No; } set { _Bill_No = value; this.NotifyPropertyChanged("Bill_No"); } }
        public string Doc_No { get { return _Doc_No; } set { _Doc_No = value; this.NotifyPropertyChanged("Doc_No"); } }
        public string G_Code { get { return _G_Code; } set { _G_Code = value; this.NotifyPropertyChanged("G_Code"); } }
        public string G_Name { get { return _G_Name; } set { _G_Name = value; this.NotifyPropertyChanged("G_Name"); } }
        /// <summary>
        /// The date is held as text, so sorting or range checks on it compare characters, not time,
        /// and no format is enforced here.
        /// </summary>
        public string InVoice_Date { get { return _InVoice_Date; } set { _InVoice_Date = value; this.NotifyPropertyChanged("InVoice_Date"); } }
        public string InVoice_No { get { return _InVoice_No; } set { _InVoice_No = value; this.NotifyPropertyChanged("InVoice_No"); } }
        public string Item_Code { get { return _Item_Code; } set { _Item_Code = value; this.NotifyPropertyChanged("Item_Code"); } }
        public string Item_Name { get { return _Item_Name; } set { _Item_Name = value; this.NotifyPropertyChanged("Item_Name"); } }
        public string Item_No { get { return _Item_No; } set { _Item_No = value; this.NotifyPropertyChanged("Item_No"); } }
        public string Item_Tax { get { return _Item_Tax; } set { _Item_Tax = value; this.NotifyPropertyChanged("Item_Tax"); } }
        public string Item_Zs { get { return _Item_Zs; } set { _Item_Zs = value; this.NotifyPropertyChanged("Item_Zs"); } }
        public string Net_Value { get { return _Net_Value; } set { _Net_Value = value; this.NotifyPropertyChanged("Net_Value"); } }
        public string PayWay { get { return _PayWay; } set { _PayWay = value; this.NotifyPropertyChanged("PayWay"); } }
        /// <summary>
        /// Price, Qty and Qty_2 are strings, so a line total needs the caller to parse them first
        /// and to handle null, empty or non-numeric text.
        /// </summary>
        public string Price { get { return _Price; } set { _Price = value; this.NotifyPropertyChanged("Price"); } }
        public string Qty { get { return _Qty; } set { _Qty = value; this.NotifyPropertyChanged("Qty"); } }
        public string Qty_2 { get { return _Qty_2; } set { _Qty_2 = value; this.NotifyPropertyChanged("Qty_2"); } }
        public string Tax_Value { get { return _Tax_Value; } set { _Tax_Value = value; this.NotifyPropertyChanged("Tax_Value"); } }
        public string Tradar_Value { get { return _Tradar_Value; } set { _Tradar_Value = value; this.NotifyPropertyChanged("Tradar_Value"); } }
        /// <summary>
        /// Unit and Unit_2 are plain strings, and nothing here links either one to Qty or Qty_2.
        /// </summary>
        public string Unit { get { return _Unit; } set { _Unit = value; this.NotifyPropertyChanged("Unit"); } }
        public string Unit_2 { get { return _Unit_2; } set { _Unit_2 = value; this.NotifyPropertyChanged("Unit_2"); } }
        /// <summary>
        /// cmcode also appears on ckbgd and nsrmc on ghs. Nothing here relates those columns, so
        /// any matching between rows is up to callers.
        /// </summary>
        public string cmcode { get { return _cmcode; } set { _cmcode = value; this.NotifyPropertyChanged("cmcode"); } }
        public string nsrmc { get { return _nsrmc; } set { _nsrmc = value; this.NotifyPropertyChanged("nsrmc"); } }
    }
}
