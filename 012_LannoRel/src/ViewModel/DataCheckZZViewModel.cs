using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElraDor.Helper;
using Entities.InvoiceEntities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the data check (单证检测) of certificate-declaration invoice rows that
    /// the export-invoice list opens in WPF_DataCheckZZ. Each row is checked for what an invoice
    /// needs (declaration number, commodity name, a positive amount); the problems are listed per
    /// row and the check is done when none is left.
    /// </summary>
    public class DataCheckZZViewModel : ObservableObject
    {
        public ObservableCollection<ckbgd_fpzz> CheckRows { get; } = new ObservableCollection<ckbgd_fpzz>();

        public ObservableCollection<string> ErrorList { get; } = new ObservableCollection<string>();

        private bool _isAchieved;
        public bool IsAchieved
        {
            get { return _isAchieved; }
            set { _isAchieved = value; RaisePropertyChanged("IsAchieved"); }
        }

        public void WPF_DataCheck(List<ckbgd_fpzz> rows)
        {
            CheckRows.Clear();
            ErrorList.Clear();
            foreach (var row in rows)
            {
                CheckRows.Add(row);
                string name = string.IsNullOrEmpty(row.bgd_no) ? row.ckbgd_ID : row.bgd_no;
                if (string.IsNullOrEmpty(row.bgd_no))
                {
                    ErrorList.Add(name + "：报关单号为空");
                }
                if (string.IsNullOrEmpty(row.cmname))
                {
                    ErrorList.Add(name + "：商品名称为空");
                }
                if (row.amt <= 0)
                {
                    ErrorList.Add(name + "：金额须大于零");
                }
            }
            IsAchieved = ErrorList.Count == 0;
        }
    }
}
