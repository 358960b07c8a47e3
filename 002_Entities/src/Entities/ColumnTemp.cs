using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Entities.Annotations;

namespace Entities
{
    /// <summary>
    /// Grid row holder; only Selected raises change notification, so edits to the four column
    /// strings do not refresh bound views.
    /// </summary>
    public class ColumnTemp : INotifyPropertyChanged
    {
        /// <summary>Column of another program version the verification screens (016) read and write.</summary>
        public string HeBaoNo { get; set; }
        /// <summary>Registration area of the declaring company, as the start arguments give it (034 UserCtrlNewRegisterVM.Registration).</summary>
        public string SbCompArea { get; set; }
        public ColumnTemp()
        {
        }

        public string ColumnT { get; set; }
        public string ColumnDate { get; set; }
        public string ColumnInt { get; set; }
        public string ColumnState { get; set; }
        /// <summary>The self-run check's finding row (034 ForeignTradeAutotrophyViewModel.DataCheck): row number (ColumnInt),
        /// contract/kind (ColumnT), detail code (ColumnDate), check item (ColumnState), the fields 011's CheckMultikzlx_Wm fills.</summary>
        public string rowid { get { return ColumnInt; } set { ColumnInt = value; } }
        public string MainId { get { return ColumnT; } set { ColumnT = value; } }
        public string DetailId { get { return ColumnDate; } set { ColumnDate = value; } }
        public string CheckProject { get { return ColumnState; } set { ColumnState = value; } }

        /// <summary>Rule number, checked field (its table) and share of conforming rows of one consistency finding (034 produce check, ProduceAutotrophyViewModel.ConsistencyCheck).</summary>
        public string RuleID { get; set; }
        public string TableName { get; set; }
        public string Proportion { get; set; }

        /// <summary>
        /// 申报期条件: the rows of this declaration period (sb_ym, and sb_pc when the period has a batch); the condition's
        /// ? marks take the values added to values, in their order
        /// </summary>
        public string ToFilterString(List<string> values)
        {
            values.Add(ColumnDate ?? string.Empty);
            if (string.IsNullOrEmpty(ColumnInt))
                return "sb_ym=?";
            values.Add(ColumnInt);
            return "sb_ym=? and sb_pc=?";
        }

        private bool _isSelected;
        public bool Selected
        {
            // Notifies on every assignment, including setting the same value again.
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("Selected");
            }
            get
            {
                return _isSelected;
            }
        }

        //property changed event implementation
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber removed on another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private string _ColumnCode;
        public string ColumnCode
        {
            get { return _ColumnCode; }
            set { _ColumnCode = value; NotifyPropertyChanged("ColumnCode"); }
        }
        private string _ColumnName;
        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; NotifyPropertyChanged("ColumnName"); }
        }

        /// <summary>The column's width (016 verification month columns set it)</summary>
        public string Width { get; set; }

        /// <summary>The column's name under the names the filter lists use (Columnname, FilterName) and its code (ColumnnameEn).</summary>
        public string Columnname { get { return ColumnName; } set { ColumnName = value; } }

        public string FilterName { get { return ColumnName; } set { ColumnName = value; } }

        public string ColumnnameEn { get { return ColumnCode; } set { ColumnCode = value; } }

        /// <summary>The period list's names for its row (010 left period list): columnName = the period (ColumnDate),
        /// lableContent = its batch (ColumnInt), IsSelectToDetailCollectingQuery = ticked for the query (Selected).</summary>
        public string columnName { get { return ColumnDate; } set { ColumnDate = value; } }

        public string lableContent { get { return ColumnInt; } set { ColumnInt = value; } }

        public bool IsSelectToDetailCollectingQuery { get { return Selected; } set { Selected = value; } }

        /// <summary>The DBTS tab's name for the period row's tick (Selected).</summary>
        public bool IsChecked { get { return Selected; } set { Selected = value; } }

        /// <summary>The taxable-services tab's name for the period row's tick (Selected).</summary>
        public bool IsSelected { get { return Selected; } set { Selected = value; } }
    }
}
