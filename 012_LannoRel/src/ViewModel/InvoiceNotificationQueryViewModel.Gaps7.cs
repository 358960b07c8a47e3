using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Entities.WM.RiskControlEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: what the query tab's .DeclarationQuery piece (declaration/notice queries, the new-notice dialog) uses and
    /// none declares: the chosen supplier's name, the parent's period choice (SearchItem), the error log, the selection summaries.
    /// </summary>
    public partial class InvoiceNotificationQueryViewModel
    {
        private string _Ghs_Name;

        /// <summary>供货商名称（the supplier chosen for the new notice）</summary>
        public string Ghs_Name
        {
            get { return _Ghs_Name; }
            set { _Ghs_Name = value; RaisePropertyChanged("Ghs_Name"); }
        }

        private Entities.ColumnTemp _searchItem;

        /// <summary>the period chosen in the parent's search box (今年/最近三年/历史/所有); the tab's condition builder reads none</summary>
        public Entities.ColumnTemp SearchItem
        {
            get { return _searchItem; }
            set { _searchItem = value; RaisePropertyChanged("SearchItem"); }
        }

        public void SetGhsName(string name)
        {
            Ghs_Name = name;
        }

        /// <summary>logs the exception and shows it</summary>
        public void ExceptionLogOperate(Exception e, string caption)
        {
            ShowErrorMessageBox(caption, e);
        }

        /// <summary>the ticked rows' count is shown again</summary>
        public void UpdateSelectionSummary()
        {
            GetData();
        }

        /// <summary>the ticked notices' (ysc list) count is shown again</summary>
        public void UpdateYscSelectionSummary()
        {
            RaisePropertyChanged("SelectedyscDC");
        }
    }

    public partial class AddedValuetaxKpTzdViewModel
    {
        /// <summary>
        /// the supplier (ghs) of that key (its number or its name, what the supplier list row holds) becomes the form's supplier;
        /// the ghs rows are read whole and matched here, so no value goes into the SQL text
        /// </summary>
        public void SetGhsByKey(string key)
        {
            ghs_id = key;
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            IList<ghs> data = _bizLogic.QueryData<ghs>("ghs", "select * from ghs");
            ghs found = data == null ? null : data.FirstOrDefault(g => g.ghs_no == key || g.ghs_mc == key);
            if (found != null)
            {
                ghsData = found;
            }
        }

        /// <summary>the lines are shown again</summary>
        public void RefreshDetail()
        {
            OnPropertyChanged("DeclarationsCollection");
        }

        /// <summary>the totals follow the lines</summary>
        public void RefreshTotal()
        {
            CalcAmt();
        }
    }

    /// <summary>the supplier list row's supplier key: the row holds only the supplier's name (nsrmc)</summary>
    public static class KpTzdGhsExtensions
    {
        extension(Kp_Tzd_Ghs row)
        {
            public string gys_no { get { return row.nsrmc; } }
        }
    }
}
