using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ElraDor.WPFControl
{
    public partial class ListBoxItemClickWPF : UserControl
    {
        
        public ListBoxItemClickWPF()
        {
            InitializeComponent();
        }
        public ListBoxItemClickWPF(string tag)
        {
            InitializeComponent();
            // The parameterless constructor leaves Tag null.
            BtnRemove.Tag = tag;
        }
        public event RemoveClickHandle RemoveClick;
        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveClick != null)
                RemoveClick(sender, e, this);   
        }

        public string ShowText
        {
            // Reading before any value is set throws NullReferenceException, because Content
            // starts null.
            get { return LabelShowText.Content.ToString(); }
            set { LabelShowText.Content = value; }
        }


        public string ID { get; set; }
        /// <summary>过滤条件的字段名 (029's advanced filter keeps only chips that carry one)</summary>
        public string FieldName { get; set; }
        public List<ListBoxCondition> ConditionList { get; set; }

        /// <summary>
        /// The third argument passes the clicked item itself, so the owner can remove it directly.
        /// </summary>
        public delegate void RemoveClickHandle(object sender, EventArgs e, ListBoxItemClickWPF listBoxItemClickWPF);
    }
}
