// The view models TaxableServicesViewModel.BatchModifyImportExport hands its dialogs, written from its constructor
// calls and property sets (they stand nowhere): ImportBack (window Import: the main screen's ImportViewModel, into the
// tab's table), EtrimpInit (window Export: the tab's rows to Excel: the ticked rows, else the ticked periods,
// else all; the columns the entity marks for export, else every column; the period range typed in the
// window narrows them) and SDeclarationsMissData (window Modify: one column of the ticked rows set to
// one value). Each closes its window with DialogResult true when its work is done.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using DetailEntities;
using ElraDor.Helper;
using Entities;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 导入备案表数据 (window Import): the main screen's import view model (ImportViewModel), whose worker
    /// (ImportViewModel.ImportWorker worker_DoWork) writes the sheet into the table of the tab's entity (EntityName, "SC.gjys_sb" …)
    /// </summary>
    public class ImportBack : ImportViewModel
    {
    }

    /// <summary>
    /// 导出 (window Export): what the tab hands the export
    /// </summary>
    public class EtrimpInit : ObservableObject
    {
        public EtrimpInit(string tableName, DataTable columns, List<Selected> rows, bool isDeclare, string modifyColumn,
            Dictionary<string, Dictionary<string, string>> entityAttribute, List<string> autoCalculationFields, List<string> mustFields,
            Dictionary<string, string> comments, List<ColumnTemp> periods, bool isDataMerge, string entityName)
        {
            TableName = tableName;
            Columns = columns;
            Rows = rows;
            IsDeclare = isDeclare;
            ModifyColumn = modifyColumn;
            EntityAttribute = entityAttribute;
            AutoCalculationFields = autoCalculationFields;
            MustFields = mustFields;
            Comments = comments;
            Periods = periods;
            IsDataMerge = isDataMerge;
            EntityName = entityName;
        }

        public string TableName { get; private set; }
        public DataTable Columns { get; private set; }
        public List<Selected> Rows { get; private set; }
        public bool IsDeclare { get; private set; }
        public string ModifyColumn { get; private set; }
        public Dictionary<string, Dictionary<string, string>> EntityAttribute { get; private set; }
        public List<string> AutoCalculationFields { get; private set; }
        public List<string> MustFields { get; private set; }
        public Dictionary<string, string> Comments { get; private set; }
        public List<ColumnTemp> Periods { get; private set; }
        public bool IsDataMerge { get; private set; }
        public string EntityName { get; private set; }

        /// <summary>起止申报年月 (yyyyMM, empty: open)</summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public RelayCommand<Window> ExportCommand
        {
            get { return new RelayCommand<Window>(Export); }
        }

        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(w => { if (w != null) w.DialogResult = false; }); }
        }

        /// <summary>the rows to export, from the entity's table, in the handed columns (none handed: all)</summary>
        public DataTable GetExportTable(DataBizLogic biz)
        {
            string table = string.IsNullOrEmpty(EntityName) ? string.Empty : EntityName.Substring(EntityName.LastIndexOf('.') + 1);
            List<Dictionary<string, object>> filters = new List<Dictionary<string, object>>();
            if (Rows != null && Rows.Count > 0)
            {
                foreach (Selected row in Rows)
                    filters.Add(new Dictionary<string, object> { { row.GetPrimaryKeyName(), row.GetPrimaryKeyValue() } });
            }
            else if (Periods != null && Periods.Count > 0)
            {
                foreach (ColumnTemp period in Periods)
                {
                    Dictionary<string, object> filter = new Dictionary<string, object> { { "sb_ym", period.ColumnDate ?? string.Empty } };
                    if (!string.IsNullOrEmpty(period.ColumnInt))
                        filter["sb_pc"] = period.ColumnInt;
                    filters.Add(filter);
                }
            }
            else
            {
                filters.Add(new Dictionary<string, object>());
            }

            DataTable result = null;
            foreach (Dictionary<string, object> filter in filters)
            {
                DataTable part = biz.SelectFromTableName(table, filter);
                if (result == null)
                    result = part.Clone();
                foreach (DataRow row in part.Rows)
                {
                    string ym = result.Columns.Contains("sb_ym") ? Convert.ToString(row["sb_ym"]) : string.Empty;
                    if (!string.IsNullOrEmpty(StartDate) && string.CompareOrdinal(ym, StartDate) < 0)
                        continue;
                    if (!string.IsNullOrEmpty(EndDate) && string.CompareOrdinal(ym, EndDate) > 0)
                        continue;
                    result.ImportRow(row);
                }
            }
            result = result ?? new DataTable(table);
            if (Columns != null && Columns.Columns.Count > 0)
            {
                string[] names = Columns.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(result.Columns.Contains).ToArray();
                result = result.DefaultView.ToTable(table, false, names);
            }
            result.TableName = table;
            return result;
        }

        private void Export(Window window)
        {
            string table = string.IsNullOrEmpty(EntityName) ? "export" : EntityName.Substring(EntityName.LastIndexOf('.') + 1);
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog { Filter = "Excel|*.xls", FileName = table };
            if (dialog.ShowDialog() != true)
                return;
            try
            {
                DataSet rows = new DataSet();
                rows.Tables.Add(GetExportTable(new DataBizLogic()));
                using (System.IO.FileStream fs = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Create))
                {
                    new WelveLio.ExcelHelper().DataOutputNpoi(fs, rows, dialog.FileName);
                }
                if (window != null)
                    window.DialogResult = true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Check(ex);
            }
        }
    }

    /// <summary>
    /// 批量修改 (window Modify): the chosen column of every ticked row takes the typed value
    /// </summary>
    public class SDeclarationsMissData : ObservableObject
    {
        private string message;

        public SDeclarationsMissData(List<Selected> rows, bool isDeclare, Dictionary<string, string> columns, string templateCode, ConfigType configType)
        {
            Rows = rows;
            IsDeclare = isDeclare;
            Columns = columns;
            TemplateCode = templateCode;
            ConfigType = configType;
        }

        public List<Selected> Rows { get; private set; }
        public bool IsDeclare { get; private set; }

        /// <summary>column name -> caption (the tab's shown columns)</summary>
        public Dictionary<string, string> Columns { get; private set; }
        public string TemplateCode { get; private set; }
        public ConfigType ConfigType { get; private set; }

        /// <summary>the column chosen (its name) and the value typed</summary>
        public string SelectedColumn { get; set; }
        public string NewValue { get; set; }

        /// <summary>what went wrong, shown under the fields</summary>
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged(); }
        }

        public RelayCommand<Window> OkCommand
        {
            get { return new RelayCommand<Window>(Save); }
        }

        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(w => { if (w != null) w.DialogResult = false; }); }
        }

        /// <summary>the column of each row is set, by the row's key, in the table of its type; true when all were saved</summary>
        public bool Apply(DataBizLogic biz)
        {
            if (string.IsNullOrEmpty(SelectedColumn))
            {
                Message = "请选择要修改的列。";
                return false;
            }
            bool saved = true;
            foreach (Selected row in Rows)
            {
                Dictionary<string, object> values = new Dictionary<string, object>
                {
                    { row.GetPrimaryKeyName(), row.GetPrimaryKeyValue() },
                    { SelectedColumn, NewValue ?? string.Empty }
                };
                saved &= biz.UpdateData(values, row.GetType().Name, row.GetPrimaryKeyName());
            }
            if (!saved)
                Message = "修改失败。";
            return saved;
        }

        private void Save(Window window)
        {
            try
            {
                if (Apply(new DataBizLogic()) && window != null)
                    window.DialogResult = true;
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                ExceptionHelper.Check(ex);
            }
        }
    }
}
