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

            public object DcKeyValue { get { return row.GetPrimaryKeyValue(); } }

            public string CodeTS { get { return row.GetPrimaryKeyValue(); } }

            public string GetKeyID() { return row.GetPrimaryKeyValue(); }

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
