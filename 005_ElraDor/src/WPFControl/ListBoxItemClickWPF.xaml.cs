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
        /// <summary>The same event under the name the red-letter query tab subscribes.</summary>
        public event RemoveClickHandle RemoveClickEvent { add { RemoveClick += value; } remove { RemoveClick -= value; } }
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


        /// <summary>The item's caption (the risk-control customer page sets it as "标题:值"); the shown text.</summary>
        public string Head
        {
            get { return ShowText; }
            set { ShowText = value; }
        }

        public string ID { get; set; }

        /// <summary>The condition's key (e.g. IssueDate, Period3) the lists look the item up by.</summary>
        public string Param1 { get; set; }

        /// <summary>The item's text, as ShowText.</summary>
        public string ItemShowText
        {
            get { return Convert.ToString(LabelShowText.Content); }
            set { ShowText = value; }
        }

        /// <summary>The item's text under the name the DBTS tab's filter reads (as ItemShowText).</summary>
        public string ListBoxItemText
        {
            get { return ItemShowText; }
        }

        public static readonly DependencyProperty ItemTextContentProperty = DependencyProperty.Register("ItemTextContent", typeof(string), typeof(ListBoxItemClickWPF),
            new PropertyMetadata(null, (d, e) => ((ListBoxItemClickWPF)d).ShowText = (string)e.NewValue));
        /// <summary>过滤条件的值 (the foreign-trade customer page's state, work-type and taxpayer chips carry their chosen value)</summary>
        public string AttributeValue { get; set; }
        /// <summary>过滤条件的字段名 (029's advanced filter keeps only chips that carry one)</summary>
        public string FieldName { get; set; }
        public List<ListBoxCondition> ConditionList { get; set; }

        /// <summary>
        /// The third argument passes the clicked item itself, so the owner can remove it directly.
        /// </summary>
        public delegate void RemoveClickHandle(object sender, EventArgs e, ListBoxItemClickWPF listBoxItemClickWPF);
    }
}
