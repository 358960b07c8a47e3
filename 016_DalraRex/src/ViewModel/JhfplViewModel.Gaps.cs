using System;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class JhfplViewModel
    {
        private readonly BizLogic _bizLogic = new BizLogic();
        private readonly BizXMLLogic z0cY2cJeFL = new BizXMLLogic();
        private Dictionary<string, Dictionary<string, object>> rftYsVIbCL;
        private Dictionary<string, Dictionary<string, string>> dJ6YxDKMiI;
        private Dictionary<string, string> P30Ycm4otK;
        private System.Collections.ObjectModel.ObservableCollection<ParentClass> _realAllocationFeedBackCollection;
        private bool CTIYMI74Ea;
        private ParentClass _selectItemFeedBack;
        private object _selectTag;
        private Dictionary<string, ParentClass> selectedRows = new Dictionary<string, ParentClass>();
        /// <summary>The declaration month of the chosen BA / BG record (the delete and save checks count that month's rows).</summary>
        private string baSbYm;
        private string bgSbYm;

        /// <summary>
        /// The pager's page change reloads the page (as the verification pager's PageCurrentChanged runs its QueryData).
        /// </summary>
        public ElraDor.Helper.RelayCommand PageCurrentChanged
        {
            get { return new ElraDor.Helper.RelayCommand(this.QueryData); }
        }

        /// <summary>
        /// The filter of a month column (ColumnCode holds the month, as the columns are built in JhfplViewModel.ColumnsAndQuery).
        /// </summary>
        private static string WhereCase(ColumnTemp item)
        {
            return "sb_ym = '" + (item.ColumnCode ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Writes a caught exception to the program's exception log under the job's name.
        /// </summary>
        private static void Alert(System.Exception e, string jobName)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, jobName);
        }

        /// <summary>
        /// Sets the record type of the starting tab (FPLBA: jlba_info, FPLBG: jlbg_info); the AsEntity setter loads its columns and rows.
        /// </summary>
        private void Init()
        {
            InitTabTableBusiness(FplType.FPLBG.ToString().Equals(currentTag) ? "jlbg_info" : "jlba_info");
        }

        /// <summary>
        /// The check-box columns of the two grids (the dynamic columns follow them).
        /// </summary>
        private void CreateColumnUiData()
        {
            RenderingDataGridColumns();
            RenderingDataGridColumnsBg();
        }

        /// <summary>
        /// The column captions of the record type's table (InitDictionary adds them, so the old ones go first).
        /// </summary>
        private void LoadDeclarationColumns(string tableName)
        {
            DeclarationColumns.Clear();
            InitDictionary(tableName);
        }

        /// <summary>
        /// The rows of the record type chosen (AsEntity).
        /// </summary>
        private void LoadDeclarationData(string tableName)
        {
            GetTableData();
        }

        /// <summary>
        /// Frees the memory of the page just replaced.
        /// </summary>
        private static void ClearMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// The add button: the BA / BG dialog in add mode (SaveFPLDsataFunc, the chosen row as template).
        /// </summary>
        private void AddProcessingImportedMaterials()
        {
            SaveFPLDsataFunc(true);
        }

        /// <summary>
        /// The modify button: the BA / BG dialog for the chosen row.
        /// </summary>
        private void ModifyImportedMaterials(MahApps.Metro.Controls.MetroWindow window)
        {
            SaveFPLDsataFunc(false);
        }

        /// <summary>
        /// Deletes the checked rows (selectedRows, keyed by primary key) from the chosen record type's table.
        /// </summary>
        private void DeleteCheckedRows()
        {
            if (selectedRows.Count == 0)
                return;
            ParentClass first = System.Linq.Enumerable.First(selectedRows.Values);
            _bizLogic.DeleteByKeys(AsEntity.GetType().Name, first.GetPrimaryKeyName(), new List<string>(selectedRows.Keys));
        }

        /// <summary>
        /// Chooses the record type of a tab by its entity type name (Constant.EntFPLBA / EntFPLBG).
        /// </summary>
        private void GetEntityName(string entityTypeName)
        {
            InitTabTableBusiness(entityTypeName.Substring(entityTypeName.LastIndexOf('.') + 1));
        }

        /// <summary>
        /// The month held for the chosen BA / BG row as text (empty when none is chosen).
        /// </summary>
        private static string GetPropertyValue(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// The key of the chosen BA row (the declarations name it in qd_id; the revocation dialog is filled by it, as the BG branch passes its key).
        /// </summary>
        private static string GetJlbaKey(Entities.SC.PIMVerificationEntities.jlba_info row)
        {
            return row.GetPrimaryKeyValue();
        }
    }
}
