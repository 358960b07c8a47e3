using System;
using System.Linq;
using Entities;
using Entities.SC.PIMVerificationEntities;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Steps and handlers the other pieces call whose bodies stand nowhere, written from their callers and names.
    /// </summary>
    public partial class JhfplViewModel
    {
        private string actionBarTitle;

        /// <summary>Title shown over the action bar.</summary>
        public string ActionBarTitle
        {
            get { return actionBarTitle; }
            set { actionBarTitle = value; OnPropertyChanged("ActionBarTitle"); }
        }

        private void UpdateActionBar(string title)
        {
            ActionBarTitle = title;
        }

        /// <summary>After the first load: the header tick follows the rows' ticks.</summary>
        private void ABCD()
        {
            IsAllSelect();
        }

        /// <summary>Ids of the chosen column item (the rows the generated declaration starts from).</summary>
        private string LbngBuGXf7(ColumnTemp item)
        {
            return item == null ? string.Empty : item.ColumnCode;
        }

        /// <summary>Filing status of a planning allocation record.</summary>
        private string CRgXHBP3AU(jlba_info row)
        {
            return row.archive_status;
        }

        /// <summary>Filing status of a planning allocation change.</summary>
        private string GetJlbgFilingStatus(jlbg_info row)
        {
            return row.archive_status;
        }

        /// <summary>Details of the chosen row in the first table.</summary>
        private void ViewDetail()
        {
            SaveFPLDsataFunc(false);
        }

        /// <summary>Details of the chosen declaration row: the same dialog, as the second table's row.</summary>
        private void ViewDetailDeclare()
        {
            SaveFPLDsataFunc(false);
        }

        /// <summary>Search reset: chosen column items back to empty, first page.</summary>
        private void Reset(string tag)
        {
            ColumnsDecalreItem = null;
            ColumnsTab2DecalreItem = null;
            PageCurrent = 1;
        }
    }

    /// <summary>List types of the generated declaration (stock list, receipt list).</summary>
    public static class StandardStatus
    {
        public const string stock = "stock";
        public const string receipt = "receipt";
    }

    /// <summary>Name of the column template defined for an entity: the entity's own name.</summary>
    public static class Column_Export_AS_Table
    {
        public static string GetTemplateDefinedName(string entityName)
        {
            return entityName;
        }
    }
}
