/*
 * Application-wide helpers for the risk-control pages. ShowExceptions logs an error and shows it
 * on the UI thread. ExportExcelTask turns a record list into an all-text DataTable and passes it
 * to NPOIHelperExport, which writes an .xls file into the Export folder next to the executable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using ElraDor.WPFWindow;
using Entities;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// 风控页调用的程序级帮助：异常提示、记录导出 Excel
    /// </summary>
    public partial class App
    {
        /// <summary>记录异常并提示</summary>
        public static void ShowExceptions(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
            // Going through the application Dispatcher lets worker threads call this method. The
            // call waits until the UI thread has run the message box.
            Current.Dispatcher.Invoke(new Action(() => ETRIMP_MessageBoxWPF.ShowException(ex, message)));
        }

        /// <summary>把记录（按其公有属性成列）写成 Excel 文件：程序目录 Export\名称.xls</summary>
        public static void ExportExcelTask(List<ParentClass> rows, string name)
        {
            DataTable table = new DataTable(name);
            // Columns come from the first record's public instance properties, without indexers or
            // duplicate names. Records of another type get empty strings for columns they lack,
            // and an empty list produces an empty sheet.
            if (rows.Count > 0)
            {
                PropertyInfo[] props = rows[0].GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (PropertyInfo p in props)
                    if (p.GetIndexParameters().Length == 0 && !table.Columns.Contains(p.Name))
                        table.Columns.Add(p.Name, typeof(string));
                foreach (ParentClass row in rows)
                {
                    DataRow dr = table.NewRow();
                    foreach (DataColumn col in table.Columns)
                    {
                        PropertyInfo p = row.GetType().GetProperty(col.ColumnName);
                        object v = p == null ? null : p.GetValue(row, null);
                        // Each value is stored as its ToString text, and null becomes an empty
                        // string.
                        dr[col] = v == null ? string.Empty : v.ToString();
                    }
                    table.Rows.Add(dr);
                }
            }
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Export");
            Directory.CreateDirectory(dir);
            // Characters that are invalid in file names become underscores, so A/B is saved as
            // A_B.xls. The DataTable keeps the original name.
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            NPOIHelperExport(table, Path.Combine(dir, name + ".xls"));
        }

        private static void NPOIHelperExport(DataTable table, string path)
        {
            // HSSF writes the older .xls format, which allows at most 65,536 rows per sheet. Row 0
            // holds the column names, and data starts at row 1.
            NPOI.HSSF.UserModel.HSSFWorkbook book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            NPOI.SS.UserModel.ISheet sheet = book.CreateSheet("Sheet1");
            NPOI.SS.UserModel.IRow head = sheet.CreateRow(0);
            for (int i = 0; i < table.Columns.Count; i++)
                head.CreateCell(i).SetCellValue(table.Columns[i].ColumnName);
            for (int r = 0; r < table.Rows.Count; r++)
            {
                NPOI.SS.UserModel.IRow row = sheet.CreateRow(r + 1);
                for (int i = 0; i < table.Columns.Count; i++)
                    row.CreateCell(i).SetCellValue(table.Rows[r][i].ToString());
            }
            // FileMode.Create overwrites an earlier export that has the same name.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                book.Write(fs);
        }
    }
}
