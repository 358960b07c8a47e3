using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using ElraDor.WPFControl;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 高级筛选 (WPF_AdvancedFilter), absent from the first commit and written from its caller (the collection screen's
    /// ShowAdvancedFilter): the screen hands the entity's columns (DicFilter, field -> caption) and its field filter chips;
    /// each condition added becomes a chip "caption = value" carrying its FieldName, the text form the screen's query
    /// (ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols) reads; OK hands the chips back.
    /// </summary>
    public class AdvancedFilterViewModel : ObservableObject
    {
        private Dictionary<string, string> _dicFilter = new Dictionary<string, string>();
        public Dictionary<string, string> DicFilter
        {
            get { return _dicFilter; }
            set { _dicFilter = value ?? new Dictionary<string, string>(); RaisePropertyChanged("DicFilter"); }
        }

        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _listBoxItems; }
            set { _listBoxItems = value ?? new ObservableCollection<ListBoxItemClickWPF>(); RaisePropertyChanged("ListBoxItems"); }
        }

        private string _fieldName;
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; RaisePropertyChanged("FieldName"); }
        }

        private string _filterValue;
        public string FilterValue
        {
            get { return _filterValue; }
            set { _filterValue = value; RaisePropertyChanged("FilterValue"); }
        }

        /// <summary>条件块可被移除: the screen's chips stand in its own window, so the dialog shows (and hands back) copies</summary>
        public void InitFilterItems()
        {
            ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>(ListBoxItems.Select(chip =>
            {
                ListBoxItemClickWPF item = new ListBoxItemClickWPF();
                item.FieldName = chip.FieldName;
                item.ShowText = chip.ItemShowText;
                item.RemoveClick += RemoveItem;
                return item;
            }));
        }

        private void RemoveItem(object sender, System.EventArgs e, ListBoxItemClickWPF item)
        {
            ListBoxItems.Remove(item);
        }

        public ICommand AddCommand
        {
            get { return new RelayCommand(AddItem); }
        }

        private void AddItem()
        {
            if (string.IsNullOrEmpty(FieldName) || !DicFilter.ContainsKey(FieldName) || string.IsNullOrEmpty(FilterValue))
                return;
            ListBoxItemClickWPF item = new ListBoxItemClickWPF();
            item.FieldName = FieldName;
            item.ShowText = DicFilter[FieldName] + " = " + FilterValue;
            item.RemoveClick += RemoveItem;
            foreach (ListBoxItemClickWPF same in ListBoxItems.Where(i => i.FieldName == FieldName).ToList())
                ListBoxItems.Remove(same);
            ListBoxItems.Add(item);
            FilterValue = string.Empty;
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand<Window>(window => { if (window != null) window.DialogResult = true; }); }
        }
    }
}
