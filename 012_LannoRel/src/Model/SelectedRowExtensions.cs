using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Entities.InvoiceEntities;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: what the guidance lists read on their tickable rows (Selected): the
    /// tick under its other names, the e-invoice ids of a guidance row, a row's columns by name, and
    /// the merge of repeated rows in a shown list.
    /// </summary>
    public static class SelectedRowExtensions
    {
        extension(Selected row)
        {
            public bool IsSelected { get { return row.Selected; } set { row.Selected = value; } }

            public bool is_check { get { return row.Selected; } set { row.Selected = value; } }

            public DzfpInf DzfpInf
            {
                get
                {
                    var fp = row as GuidanceInvoiceCkbgdFpModel;
                    if (fp != null) return fp.DzfpInf;
                    var zz = row as GuindanceInvoiceCkbgdFpZzModel;
                    return zz != null ? zz.DzfpInf : new DzfpInf();
                }
            }
        }

        /// <summary>The row's columns (property name → value text) of a normal-invoice guidance row.</summary>
        public static Dictionary<string, string> ToGuidanceInvoiceCkbgdModel(this Selected row)
        {
            return Columns((GuidanceInvoiceCkbgdFpModel)row);
        }

        /// <summary>The row's columns (property name → value text) of a certificate (zz) guidance row.</summary>
        public static Dictionary<string, string> ToGuindanceInvoiceCkbgdFpZzModel(this Selected row)
        {
            return Columns((GuindanceInvoiceCkbgdFpZzModel)row);
        }

        private static Dictionary<string, string> Columns(object row)
        {
            return row.GetType().GetProperties()
                .Where(p => p.GetIndexParameters().Length == 0)
                .ToDictionary(p => p.Name, p => (p.GetValue(row, null) ?? string.Empty).ToString());
        }

        /// <summary>Rows repeated under one key are shown once: later repeats leave the list.</summary>
        public static void IsMerge(this ObservableCollection<Selected> rows)
        {
            var seen = new HashSet<string>();
            foreach (var row in rows.ToList())
            {
                if (!seen.Add(row.GetType().Name + "|" + row.GetPrimaryKeyValue()))
                {
                    rows.Remove(row);
                }
            }
        }
    }
}
