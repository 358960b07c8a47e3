using Entities;
using ElraDor.WPFControl;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: what the notice/supplier lists read on their rows (ParentClass) and filter chips
    /// (ListBoxItemClickWPF) under the names of another edition: the tick (IsSelect = Selected), the row key
    /// (DcKeyValue, CodeTS, GetKeyID = the primary-key value), the chip's text (Header, ItemText = ShowText).
    /// </summary>
    public static class ParentClassRowExtensions
    {
        extension(ParentClass row)
        {
            public bool IsSelect { get { return row.Selected; } set { row.Selected = value; } }

            /// <summary>the tick under the notice query tab's name</summary>
            public bool ischecked { get { return row.Selected; } set { row.Selected = value; } }

            /// <summary>the tick and the row key under the names the query tab's declaration/notice lists use (InvoiceNotificationQueryViewModel.DeclarationQuery)</summary>
            public bool ChkSelect { get { return row.Selected; } set { row.Selected = value; } }

            public object Key { get { return row.GetPrimaryKeyValue(); } }

            /// <summary>the invoice code of the row (the red-letter tab joins declarations and adjusted codes on it); null when the row has none</summary>
            public string fp_dm { get { return row.GetPropertyValue("fp_dm") as string; } }

            public object DcKeyValue { get { return row.GetPrimaryKeyValue(); } }

            public string CodeTS { get { return row.GetPrimaryKeyValue(); } }

            public string GetKeyID() { return row.GetPrimaryKeyValue(); }

            /// <summary>the value of the row's property of that name (case ignored); null when it has none</summary>
            public object GetPropertyValue(string name)
            {
                var property = row.GetType().GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                return property == null ? null : property.GetValue(row, null);
            }

            /// <summary>Drops the row's cached memo text before the saved row goes back into the list.</summary>
            public void ClearXmlEntityAttribute() { row.EntityCBMemo = null; }
        }

        extension(ListBoxItemClickWPF item)
        {
            public string Header { get { return item.ShowText; } set { item.ShowText = value; } }

            public string ItemText { get { return item.ShowText; } }
        }
    }
}
