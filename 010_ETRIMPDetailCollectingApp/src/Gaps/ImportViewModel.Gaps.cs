// Piece of ImportViewModel (the main screen's import window, opened by DetailCollectingViewModel.SearchAndImport ImportCom)
// written for its built pieces (.FieldsAndProperties, .ImportWorker, .FieldValidation, .Commands, .FilePathAndImport): what they call and no piece declares.
// - the window's entity (EntityName, which its openers set) and the constructor's steps (RegisterValidation,
//   InitializeEntityXml, LoadLocalDataDictionary's InvokeAction/GetActionOwner/LoadCodeCaches, ReadOptionFlag);
// - the worker's obfuscated fields, under their names beside the fields they are (as 012's import does), and its helpers;
// - the constants of another product's sheet kinds and columns the worker names (HYRS_*, CYRS_*, LEBEL_TABLE_NAME*):
//   their values stand nowhere, so they are empty: no entity, table or sheet column of this product bears an empty name
//   (a blank header is read as "COLUMNn"), and their branches never apply here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using DetailEntities;
using DradaZo;
using ElraDor.Helper;
using ElraDor.Model;
using ETRIMP_Common;
using EvmeBex;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        #region the worker's fields
        /// <summary>the chosen file</summary>
        private string chosenFilePath { get { return FilePath; } }

        /// <summary>the import's messages: a run with any is reported as failed (.FilePathAndImport _backgroundWorker_RunWorkerCompleted)</summary>
        private readonly StringBuilder importMessages = new StringBuilder();

        private BackgroundWorker backgroundWorker { get { return _backgroundWorker; } set { _backgroundWorker = value; } }

        private ImportDBTSViewModel importDbtsViewModel { get { return _importDbtsViewModel; } set { _importDbtsViewModel = value; } }

        private DetailCollectionBizLogic detailCollectionBizLogic { get { return _detailCollectionBizLogic; } }

        private ETRIMP_BusinessLogic.BatchModifying batchModifying { get { return _batchModifying; } }

        /// <summary>the entity the opener imports into (EntityName)</summary>
        private string importEntityName;

        /// <summary>the entity's fields (LoadEntityFields): by column, the key first; the key's name</summary>
        private Dictionary<string, Dictionary<string, string>> entityFields;
        private string keyFieldName;

        /// <summary>the screen's auto-calculated and not imported fields of the entity</summary>
        private List<string> nonImportFields;
        private List<string> notImportFields;

        /// <summary>the fields taken in upper case (none named here)</summary>
        private readonly List<string> upperCaseFields = new List<string>();

        /// <summary>the entities of the department-number type column (none named here)</summary>
        private readonly string _entitesInSbcm = string.Empty;

        private bool us4So2CBAB;

        /// <summary>the previous run's results, dropped by 数据导入 before a new run</summary>
        private readonly List<string> Rsj4XmvjyM = new List<string>();
        private object bvi4uJsPXl;
        #endregion

        #region another product's sheet kinds, columns and texts (their values stand nowhere)
        private const string HYRS_ENTERPRISEINFO = "", HYRS_ENTERPRISEINFO_ENTYPE = "", CYRS_ENTERPRISEINFO_ENTYPE = "",
            BIG_ENTPRISEINFO_TYPE = "", SMALLRSENTERPRISEINFO_SITYPE = "", INVALIDVALUE_MESSAGE = "", INVALIDVALUE_MESSAGE_SBMIGRATION = "",
            Cyrs_RecoveryUnitInfo = "", Hyrs_RecoveryUnitInfo = "", Cyrs_CPSIn = "", HYRS_SUNATURERECORD = "",
            LEBEL_TABLE_NAME = "", LEBEL_TABLE_NAME_KN = "", LEBEL_TABLE_NAME_LS = "", HYRS_CPSINFO_BLEBELNAME = "", HYRS_CPSINFO_BLEBELNAME_VALUE = "",
            EXCLUDED_ATTRCHNAME = "", HYRS_SINARECORD_DEALRECORD = "", HYRS_ENTERPRISEINFO_ENTYPE2 = "", HYRS_MARKMAINPLACE_PLACEKIND = "",
            HYRS_SINARECORD_UID = "", CODE_EXECLMAXLENGTH2 = "", DEPARTNUMBER_TYPE_COLUMN = "", HYRS_ENTERPRISEINFO_APCODE = "",
            HYRS_SINARECORD_SINUMBER = "", CYRS_CPSIN_CHECKCOLUMN = "", CYRS_CPSIN_CODECOLUMN = "", CYRS_CPSIN_CODEPREFIX = "";

        /// <summary>a type marking a field the check skips (no field of the map is of it)</summary>
        private const string NOCHECK_ATTRTYPE = "NOCHECK";

        /// <summary>an empty date is stored empty</summary>
        private const string EMPTY_FIELD_VALUE = "";

        /// <summary>the generated key's format, as the DBTS import writes its keys (ImportDBTSViewModel.CheckData)</summary>
        private const string GUID_FORMAT = "N";
        #endregion

        /// <summary>
        /// 导入的实体: the table the opener imports into (ImportCom: the screen's chosen entity); the window's form is it
        /// </summary>
        public string EntityName
        {
            get { return importEntityName; }
            set
            {
                importEntityName = value;
                SelectedEntityName = value;
            }
        }

        #region the constructor's steps
        /// <summary>
        /// 验证: the inputs 数据导入 requires (the file, the form) are checked again as they change, so the error marks it
        /// set (IsErrorFilePath, IsErrorSelectedEntityName) clear once they are filled
        /// </summary>
        private static void RegisterValidation(ImportViewModel viewModel)
        {
            viewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "FilePath" && viewModel.IsErrorFilePath)
                    viewModel.IsErrorFilePath = string.IsNullOrWhiteSpace(viewModel.FilePath);
                else if (e.PropertyName == "SelectedEntityName" && viewModel.IsErrorSelectedEntityName)
                    viewModel.IsErrorSelectedEntityName = string.IsNullOrWhiteSpace(viewModel.SelectedEntityName);
            };
        }

        /// <summary>the entities' settings (011 EntityProperty.xml, as the DBTS import loads them); none: the empty map</summary>
        private void InitializeEntityXml()
        {
            EntityXml = _detailCollectionBizLogic.GetEntityProperty() ?? EntityXml;
        }

        private object GetActionOwner()
        {
            return this;
        }

        /// <summary>runs the owner's action (the cache load of LoadLocalDataDictionary)</summary>
        private static void InvokeAction(object owner, Action action)
        {
            action();
        }

        /// <summary>代码缓存: the business types the start loaded (GlobalSystemParam.CollectionYwlx)</summary>
        private void LoadCodeCaches()
        {
            Collections_Ywlx = GlobalSystemParam.CollectionYwlx;
        }

        /// <summary>the detail collection's import option (OptionXmlCommon.GetDetailCollectingImport, as the DBTS import reads it)</summary>
        private static bool ReadOptionFlag(OptionXmlCommon option)
        {
            return option.GetDetailCollectingImport();
        }
        #endregion

        #region the worker's helpers
        /// <summary>数据导入 starts the import (.FilePathAndImport Import)</summary>
        private void wClXIWHIHq()
        {
            Import();
        }

        /// <summary>the worker's body (.ImportWorker worker_DoWork)</summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            worker_DoWork(sender, e);
        }

        /// <summary>清理空行</summary>
        private static void EliminateNullRow(DataTable table)
        {
            table.RemoveEmpty();
        }

        /// <summary>
        /// 导入字段: the entity's table (the screen's name for it) and its fields as the check reads them: every column of
        /// the table with its declared type, the entity's key first (generated for each row, so not read; a key-less entity
        /// such as jljg_info gets it under the empty name, which no column bears, so the insert drops it); a sheet column
        /// is read into the field of its name, and none is required (IsReadOnly "false": no setting names required fields).
        /// The entity is the one named with its edition ("SC.gjys_sb": the taxable tab's ImportBack), else the screen's chosen one
        /// </summary>
        private void LoadEntityFields(string entityName)
        {
            Type named = typeof(Selected).Assembly.GetType("DetailEntities." + entityName);
            Selected entity = named != null ? (Selected)Activator.CreateInstance(named) : (Selected)DetailCollectingViewModel.instance.AsEntity;
            _selectedTableName = DetailCollectingViewModel.instance.GetEntityTableName(entity.GetType().Name);
            string key = entity.GetPrimaryKeyName() ?? string.Empty;
            entityFields = new Dictionary<string, Dictionary<string, string>> { { key, Field(key, string.Empty) } };
            EntityAttribute = new Dictionary<string, Dictionary<string, string>>();
            foreach (DataRow column in new DataOperate().SqlQuery("select name, type from pragma_table_info(?)", new[] { _selectedTableName }).Tables[0].Rows)
            {
                string name = column["name"].ToString();
                if (name != key)
                    entityFields[name] = EntityAttribute[name] = Field(name, column["type"].ToString());
            }
        }

        private static Dictionary<string, string> Field(string name, string type)
        {
            return new Dictionary<string, string> { { "AttrName", name }, { "AttrCHName", name }, { "AttrType", type }, { "IsReadOnly", "false" }, { "MaxLength", string.Empty } };
        }

        /// <summary>the run's counts start anew once its rows are checked (the completion reports them)</summary>
        private void ResetRunCounts(string entityName)
        {
            _skipCount = 0;
            _importRowCount = 0;
        }

        /// <summary>验证数据唯一性: a row repeating an earlier row of the sheet (every value but the generated key) is reported</summary>
        private bool CheckRowsUnique(StringBuilder messages, Dictionary<string, Dictionary<string, object>> rows)
        {
            Dictionary<string, int> seen = new Dictionary<string, int>();
            int rowIndex = 1;
            foreach (Dictionary<string, object> row in rows.Values)
            {
                string values = string.Join("\u0001", row.Where(p => p.Key != keyFieldName).Select(p => p.Key + "=" + p.Value));
                if (seen.ContainsKey(values))
                    messages.AppendLine(string.Format("第{0}行与第{1}行数据重复", ++rowIndex, seen[values]));
                else
                    seen[values] = ++rowIndex;
            }
            return messages.Length == 0;
        }

        /// <summary>the field check of the worker's rows (.FieldValidation ValidateFieldValue)</summary>
        private bool ValidateRowField(string importType, string fieldName, object value, out string message)
        {
            return ValidateFieldValue(importType, fieldName, value, out message);
        }
        #endregion
    }

    /// <summary>
    /// The tables the worker writes another product's kinds to when not declaring (ImportViewModel.ImportWorker names them
    /// ETRIMP_DetailCollectingApp.ViewModel.ViewModel.*): their names stand nowhere, empty as the kinds' constants
    /// </summary>
    internal static class ViewModel
    {
        internal const string Hyrs_Dismantle = "";
        internal const string Cyrs_Dismantle = "";
    }

    /// <summary>the import worker's error report (ViewModelBase._exceptionManager): logged</summary>
    internal static class ViewModelBase
    {
        internal static readonly ExceptionLog _exceptionManager = new ExceptionLog();

        internal class ExceptionLog
        {
            internal void Process(Exception ex, string caption)
            {
                CommonFunctions.WriteExceptionLog(ex, caption);
            }
        }
    }

    /// <summary>
    /// The import window's result texts (ImportViewModel.FilePathAndImport: Util.GetString(UIconstant.*, counts)): their resource
    /// table stands nowhere, so, as the hidden-string lookups, GetString holds no strings and returns string.Empty
    /// </summary>
    internal static class Util
    {
        internal static string GetString(string key, params object[] values)
        {
            return string.Empty;
        }
    }

    internal static class UIconstant
    {
        internal const string IMPORT_DATAROW_INFOMSG = "IMPORT_DATAROW_INFOMSG";
        internal const string IMPORT_ALLDATAROW_SUCCESSINFOMSG = "IMPORT_ALLDATAROW_SUCCESSINFOMSG";
    }
}
