using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using Entities;
using Entities.SC.PIMVerificationEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names (types from the constructor's assignments).
    /// </summary>
    public partial class DataImportViewModel
    {
        private int opI9DH1HOy;
        /// <summary>The error text the worker collects: the same builder ImportData clears.</summary>
        private StringBuilder ErrorBuilder { get { return strbld; } set { strbld = value; } }
        private BizLogic Lh495rNdoo;
        private List<string> entityNames;
        private string[] ilovBS6D3n;
        private Dictionary<string, DataRow> partRowCache;
        private BizLogic k2QvN2P4qC;
        private System.Windows.Visibility cPlvzPlIpv;
        private System.Windows.Visibility cDF9Y6jw0d;
        private System.Windows.Visibility nf59I2kfFO;
        private bool tFN9F56EKc;
        private bool IuN9bXUaoV;
        private System.Windows.Visibility hfs97imO3I;
        private ObservableCollection<jltz_info> EVc9qlIw4y;
        /// <summary>The table the rows are written into: the opener's entity type (PIMVerificationViewModel.QueryAndImport sets
        /// LForigin to it; the entity types are named after their tables).</summary>
        private string ImportTableName { get { return LForigin; } }

        /// <summary>The key column of that table: the entity's primary key name.</summary>
        private string ImportTableKeyName
        {
            get
            {
                foreach (var type in typeof(ParentClass).Assembly.GetTypes())
                    if (type.Name == LForigin && typeof(ParentClass).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                        return ((ParentClass)Activator.CreateInstance(type)).GetPrimaryKeyName();
                return null;
            }
        }
        /// <summary>The import worker ImportData starts.</summary>
        private System.ComponentModel.BackgroundWorker ImportWorker { get { return bw; } }
        private int importedRowCount;
        /// <summary>The chosen Excel file.</summary>
        private string ExcelFilePath { get { return FilePath; } }
        private Dictionary<string, Dictionary<string, string>> entitiesDictionary;
        private List<string> Ls39hqKrgQ = new List<string>();
        private DataTable Iag9Tsut2L;
        private DataTable HHu9HcVDi9;
        private DataTable jUx9UGOhxb;
        /// <summary>Columns the program calculates itself: not checked on import.</summary>
        private List<string> autoCalculationFields = new List<string>();

        /// <summary>Logic the pieces name dataBiz.</summary>
        private BizLogic dataBiz = new BizLogic();

        /// <summary>The enterprise the program works for (a part's record must belong to it).</summary>
        private readonly SelectedCompany _appSetting = new SelectedCompany();

        private sealed class SelectedCompany
        {
            public string SelectedGSDM { get { return GlobalSystemParam.Cpcode; } }
        }

        /// <summary>Table the verification screen opens the import from (its entity type name).</summary>
        public string LForigin { get; set; }

        private System.Windows.Visibility dataImportVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>Whether the import section shows.</summary>
        public System.Windows.Visibility DataImportVisibility
        {
            get { return dataImportVisibility; }
            set { dataImportVisibility = value; RaisePropertyChanged("DataImportVisibility"); }
        }

        /// <summary>Kind of import the planning-allocation screen asks for (its tab tag).</summary>
        public string ImportType { get; private set; }
        public void GetIMImportType(string tag) { ImportType = tag; }

        /// <summary>The ledger save's year and month must both be filled before it can run.</summary>
        private void TextChangedEvent()
        {
            JltzImportEnable = !string.IsNullOrEmpty(Sb_ym) && !string.IsNullOrEmpty(year);
        }

        /// <summary>Insert of one ledger record into the declaration table, under the serial number just counted on.</summary>
        private string GetInsertJlsbSql(jltz_info item)
        {
            var data = new Dictionary<string, string>();
            data.Add("jlsb_ID", Guid.NewGuid().ToString());
            data.Add("sb_ym", Sb_ym);
            data.Add("sb_no", FeedBackMaxSb_no);
            data.Add("hgdjc_no", item.ReferenceNo);
            data.Add("year", year);
            return Lh495rNdoo.InsertSql("jlsb_info", data);
        }

        /// <summary>Writes the check's result (errors, or the number of rows read) to the import log.</summary>
        private void WriteLogFiles(StringBuilder errors, Dictionary<string, Dictionary<string, string>> rows)
        {
            string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            System.IO.Directory.CreateDirectory(dir);
            string text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + SelectedEntityName + " " + FilePath + "\r\n"
                + (errors.Length > 0 ? errors.ToString() : rows.Count + " rows") + "\r\n";
            System.IO.File.AppendAllText(System.IO.Path.Combine(dir, "DataImport_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), text);
        }
    }

    /// <summary>A file row and, when the database already has the record, a copy of the stored row.</summary>
    public partial class DicDataRow
    {
        public DicDataRow(DataTable table, DataColumnCollection columns, object[] values, Dictionary<string, string> imData, DataRowState state)
        {
            ImData = imData;
            if (columns != null && values != null && state != DataRowState.Detached)
            {
                var copy = table != null ? table.Clone() : new DataTable();
                if (table == null)
                    foreach (DataColumn c in columns) copy.Columns.Add(c.ColumnName, c.DataType);
                DataBaseRow = copy.Rows.Add(values);
            }
        }

        /// <summary>The stored row (null: the record is new).</summary>
        public DataRow Temp { get { return DataBaseRow; } }
    }
}
