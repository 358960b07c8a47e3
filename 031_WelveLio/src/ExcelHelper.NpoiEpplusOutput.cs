/*
 * Writes every DataTable of a DataSet into a spreadsheet on a caller-supplied FileStream, one
 * worksheet per table, with each cell holding the value's ToString text. DataOutputNpoi builds a
 * binary HSSF workbook with NPOI and can add a styled header row from column captions. It then
 * widens columns from the byte length of their text, capped by maxColumnWidth, and writes the
 * workbook to the stream only after all tables are done. DataOutputEpplus adds worksheets to an
 * EPPlus package opened on the stream and can add header comments and red marking for required
 * columns. It borders the data area, sets widths from character counts capped at 255, and saves
 * the package. Both methods log failures and rethrow them as a plain Exception, and both force a
 * garbage collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Drawing;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using Excel = Microsoft.Office.Interop.Excel;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using ETRIMP_Common;
using OfficeOpenXml;

namespace WelveLio
{
    /// <summary>
    /// Excel操作帮助类
    /// </summary>
    public partial class ExcelHelper
    {
        /// <summary>
        /// 基于NPOI(已过期)版本的导出方法
        /// </summary>
        /// <param name="fs">保存数据的目标流</param>
        /// <param name="ds">保存数据的容器</param>
        /// <param name="fileName">导出文件名</param>
        /// <param name="isColumnWritten">是否需要列名</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DataOutputNpoi(FileStream fs, DataSet ds, string fileName, bool isColumnWritten = true)
        {
            // i and j are reused as loop counters by the header, data and width loops. curRow is
            // the 0-based index of the next sheet row to write.
            int i = 0;
            int j = 0;
            int curRow = 0;
            ISheet sheet = null;
            IWorkbook workbook = null;
            //导出目录，不存在则创建
            string sPath = exportDirectory;
            // Makes sPath end with a backslash, so "C:\out" becomes "C:\out\" and "C:\out\" stays
            // unchanged. This runs before the try, so an empty exportDirectory makes Substring
            // throw without being logged.
            if (sPath.Substring(sPath.Length - 1, 1).Equals(@"\"))
            {
                sPath = exportDirectory + string.Empty;
            }
            else
            {
                sPath = exportDirectory + @"\";
            }
            // CreateDirectory also creates any missing parent folders. The workbook itself goes to
            // fs, not to a file in this folder.
            if (!Directory.Exists(sPath))
            {
                Directory.CreateDirectory(sPath);
            }
            // HSSFWorkbook always produces the .xls binary format. OfficeVersion only affects the
            // row-limit check below.
            workbook = new HSSFWorkbook();
            //导出到excel中...
            try
            {
                // The check sits inside the try, so this exception is logged and rewrapped by the
                // general catch below.
                if (ds == null)
                {
                    throw new Exception("数据源为Null!");
                }
                foreach (DataTable dt in ds.Tables)
                {
                    //2003格式行数超出上限
                    if (dt.Rows.Count > 65535 && OfficeVersion == NPOIConst.NPOI_OFFICE_VERSION_2003)
                    {
                        throw new OutOfMemoryException("导出数据时发生内存异常，数据量太大!");
                    }
                    if (workbook == null)
                    {
                        throw new Exception("数据源为Null!");
                    }
                    sheet = workbook.CreateSheet(dt.TableName);
                    //如果没有列名则只写入值。
                    if (isColumnWritten)
                    {
                        // These styles are created again for each table that gets a header, so
                        // every table adds more style and font entries to the workbook.
                        ICellStyle targetCellStyle = workbook.CreateCellStyle();
                        IFont fontTile = workbook.CreateFont();
                        fontTile.FontName = "微软雅黑";
                        fontTile.FontHeightInPoints = 11;//字体大小
                        fontTile.Boldweight = 32767;
                        targetCellStyle.SetFont(fontTile);
                        targetCellStyle.Alignment = HorizontalAlignment.Center;
                        targetCellStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
                        targetCellStyle.FillPattern = FillPattern.SolidForeground;
                        targetCellStyle.BorderTop = BorderStyle.Thin;
                        targetCellStyle.BorderBottom = BorderStyle.Thin;
                        targetCellStyle.BorderLeft = BorderStyle.Thin;
                        targetCellStyle.BorderRight = BorderStyle.Thin;
                        targetCellStyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("@");

                        //列默认样式
                        ICellStyle columnStyle = workbook.CreateCellStyle();
                        // Text format "@" is set as each column's default, so cells a user types
                        // in later are treated as text too.
                        columnStyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("@");

                        //系统数据样式
                        ICellStyle cellSysStyle = workbook.CreateCellStyle();
                        IFont fontSys = workbook.CreateFont();
                        fontSys.FontName = "微软雅黑";
                        fontSys.FontHeightInPoints = 11;
                        fontSys.Boldweight = 32767;
                        fontSys.Color = HSSFColor.Red.Index;//设置字体颜色
                        cellSysStyle.SetFont(fontSys);
                        cellSysStyle.Alignment = HorizontalAlignment.Center;
                        cellSysStyle.FillForegroundColor = HSSFColor.Grey25Percent.Index;
                        cellSysStyle.FillPattern = FillPattern.SolidForeground;
                        cellSysStyle.BorderTop = BorderStyle.Thin;
                        cellSysStyle.BorderBottom = BorderStyle.Thin;
                        cellSysStyle.BorderLeft = BorderStyle.Thin;
                        cellSysStyle.BorderRight = BorderStyle.Thin;
                        cellSysStyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("@");

                        // Header cells show Caption, not ColumnName. Caption equals ColumnName
                        // unless it was set separately.
                        IRow headerRow = sheet.CreateRow(0);
                        for (i = 0; i < dt.Columns.Count; i++)
                        {
                            sheet.SetDefaultColumnStyle(i, columnStyle);
                            ICell headCell = headerRow.CreateCell(i);
                            headCell.SetCellValue(dt.Columns[i].Caption);
                            // fileName only selects the header style: "SystemData" gives red bold
                            // headers and any other value gives black ones. It is not used as a
                            // path here.
                            if (fileName == "SystemData")
                            {
                                headerRow.Cells[i].CellStyle = cellSysStyle;
                            }
                            else
                            {
                                headerRow.Cells[i].CellStyle = targetCellStyle;
                            }
                        }
                        // With a header, data starts on row 1; without one, data starts on row 0.
                        curRow = 1;
                    }
                    else
                    {
                        curRow = 0;
                    }
                    //创建样式
                    ICellStyle targetCellStyle1 = workbook.CreateCellStyle();
                    IFont cellFont = workbook.CreateFont();
                    cellFont.FontName = "微软雅黑";
                    targetCellStyle1.SetFont(cellFont);
                    targetCellStyle1.BorderTop = BorderStyle.Thin;
                    targetCellStyle1.BorderBottom = BorderStyle.Thin;
                    targetCellStyle1.BorderLeft = BorderStyle.Thin;
                    targetCellStyle1.BorderRight = BorderStyle.Thin;
                    targetCellStyle1.DataFormat = HSSFDataFormat.GetBuiltinFormat("@");
                    //写入值到excel中
                    for (j = 0; j < dt.Rows.Count; j++)
                    {
                        // Each DataRow becomes one sheet row. Every value is written as a string,
                        // so numbers and dates land as text and DBNull becomes an empty string.
                        IRow paraRow = sheet.CreateRow(curRow);
                        for (i = 0; i < dt.Columns.Count; i++)
                        {
                            ICell paraCell = paraRow.CreateCell(i);
                            paraCell.SetCellValue(dt.Rows[j][i].ToString());
                            paraRow.Cells[i].CellStyle = targetCellStyle1;
                        }
                        curRow++;
                    }

                    //自动调整列宽
                    for (i = 0; i <= dt.Columns.Count; i++)
                    {
                        // Auto-sizing runs first, so the measured width becomes the lower bound
                        // for the content scan that follows.
                        sheet.AutoSizeColumn(i);
                    }

                    //设置列宽
                    for (i = 0; i <= dt.Columns.Count; i++)
                    {
                        // Column widths are stored in 1/256ths of a character, so a width of 2560
                        // gives colCount 10.
                        int colCount = (int)sheet.GetColumnWidth(i) / 256;
                        // Every row up to LastRowNum is scanned, and a missing row is created
                        // empty so GetCell can be called on it.
                        for (int rowNum = 0; rowNum <= sheet.LastRowNum; rowNum++)
                        {
                            IRow currentRow;
                            if (sheet.GetRow(rowNum) != null)
                            {
                                currentRow = sheet.GetRow(rowNum);
                            }
                            else
                            {
                                currentRow = sheet.CreateRow(rowNum);
                            }
                            if (currentRow.GetCell(i) != null)
                            {
                                ICell currentCell = currentRow.GetCell(i);
                                // Length is counted in Encoding.Default bytes, not characters.
                                // Under a double-byte code page, a four-character Chinese caption
                                // counts as 8.
                                int length = Encoding.Default.GetBytes(currentCell.ToString()).Length;
                                if (colCount < length)
                                {
                                    colCount = length;
                                }
                            }
                        }
                        // 1000 units (about four characters) of padding is added; for example,
                        // colCount 10 gives 3560. The result is capped at maxColumnWidth.
                        if (colCount * 256 + 1000 <= maxColumnWidth)
                        {
                            sheet.SetColumnWidth(i, colCount * 256 + 1000);
                        }
                        else
                        {
                            sheet.SetColumnWidth(i, maxColumnWidth);
                        }
                    }
                }

                // The workbook reaches the stream only here, so an exception in any table means
                // nothing is written to fs.
                workbook.Write(fs);
            }
            catch (OutOfMemoryException e)
            {
                // The new Exception carries e.InnerException rather than e. For the row-limit case
                // above, that inner exception is null.
                throw new Exception("导出数据时发生内存异常，数据量太大!", e.InnerException);
            }
            catch (Exception ex)
            {
                // Whatever the cause, the error is logged under "DataOutput" and rethrown with the
                // same message used for a null DataSet.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "DataOutput");
                throw new Exception("数据源为Null!", ex.InnerException);
            }
            finally
            {
                // Runs on success and failure alike, dropping the workbook reference and forcing a
                // collection.
                sheet = null;
                workbook = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// EPPLUS插件导出DataSet数据到excel中
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="ds"></param>
        /// <param name="sheetName"></param>
        /// <param name="isColumnWritten"></param>
        /// <param name="entityXml"></param>
        /// <param name="notMustField">不是必填列</param>
        /// <param name="mustField">明确必填列</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DataOutputEpplus(FileStream fs, DataSet ds, string sheetName = null, bool isColumnWritten = true
            , Dictionary<string, Dictionary<string, string>> entityXml = null
            , List<string> notMustField = null, List<string> mustField = null, Dictionary<string, string> dicColAndComment = null)
        {
            // EPPlus rows and columns start at 1, so curRow is 1-based here, unlike in the NPOI
            // method.
            int i = 0;
            int j = 0;
            int curRow = 1;
            ExcelWorksheet sheet = null;
            ExcelWorkbook workbook = null;
            try
            {
                // Worksheets are added to the package read from fs. Save writes them back, and the
                // using block disposes the package.
                using (ExcelPackage xlPackage = new ExcelPackage(fs))
                {
                    // A null ds throws here and reaches the general catch, which logs and rewraps
                    // it.
                    foreach (DataTable dt in ds.Tables)
                    {
                        workbook = xlPackage.Workbook;
                        //如果ds中不包含任何行，则默认添加一行
                        //此处为了兼容以第上上版本导出的xslt文件不包含任何行的情况，在2020年12月31日以后的版本可以去掉
                        if (dt.Rows.Count == 0)
                            dt.Rows.Add(dt.NewRow());
                        if (workbook != null)
                        {
                            // A non-null sheetName is used for every table, so a DataSet with two
                            // tables asks EPPlus for two sheets with the same name, which it
                            // rejects.
                            sheet = workbook.Worksheets.Add(sheetName == null ? dt.TableName : sheetName);
                        }
                        else
                        {
                            throw new Exception("数据源为Null!");
                        }
                        //如果没有列名则只写入值。
                        if (isColumnWritten)
                        {
                            //标题栏设置样式
                            using (ExcelRange range = sheet.Cells[1, 1, 1, dt.Columns.Count])
                            {
                                var style = range.Style;
                                style.Font.Name = "微软雅黑";
                                style.Font.Size = 11;//字体大小
                                style.Font.Bold = true;
                                style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                                style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                                style.Fill.BackgroundColor.SetColor(Color.LightGray);
                                style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                                style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                                style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                                style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                                style.Numberformat.Format = "@";
                            }
                            //设置列宽
                            for (i = 0; i < dt.Columns.Count; i++)
                            {                              
                                //列备注
                                if (dicColAndComment != null&&dicColAndComment.ContainsKey(dt.Columns[i].ColumnName))
                                {
                                    // A comment is only added for columns listed in
                                    // dicColAndComment. Its author depends on
                                    // GlobalSystemParam.IsBeldatecVersion.
                                    var comment = sheet.Cells[1, i + 1].AddComment(dicColAndComment[dt.Columns[i].ColumnName], GlobalSystemParam.IsBeldatecVersion ? CommonEnum.TitleNameEnum.UserID.ToString() : "李明");
                                    comment.AutoFit = true;//此处为了在设置备注后能够撑开整个备注的长度，否则只显示为单行但是不支持回车换行
                                }

                                sheet.Column(i + 1).Style.Numberformat.Format = "@";//首行标题格式化为文本,否则数据导出时不能正确显示
                                // Caption is what the header shows, while ColumnName is the key
                                // for the comment, notMustField, mustField and entityXml lookups.
                                sheet.Cells[1, i + 1].Value = dt.Columns[i].Caption;
                                //非必填内容标黑，必填内容标红(从传入的非必填参数中判断)
                                string strColumnName = dt.Columns[i].ColumnName;
                                // A column is marked red when it is not in notMustField and its
                                // entityXml entry's "IsNull" value is anything other than "NO"
                                // (case-insensitive). For example, "yes" turns it red and "no"
                                // leaves it black. An entry without an "IsNull" key throws
                                // KeyNotFoundException.
                                if (notMustField == null || !notMustField.Contains(strColumnName))
                                { 
                                    if (entityXml != null && entityXml.ContainsKey(strColumnName) && !entityXml[strColumnName]["IsNull"].ToUpper().Equals("NO"))
                                    {
                                        sheet.Cells[1, i + 1].Style.Font.Color.SetColor(System.Drawing.Color.Red);
                                    }
                                }
                                // mustField turns the header red even if the column is also listed
                                // in notMustField.
                                if (mustField!=null&&mustField.Contains(strColumnName))
                                {
                                    sheet.Cells[1, i + 1].Style.Font.Color.SetColor(System.Drawing.Color.Red);
                                }
                            }
                            // Header on row 1, so data begins on row 2.
                            curRow = 2;
                        }
                        else
                        {
                            curRow = 1;
                        }
                        //设置内容边框样式
                        using (ExcelRange range = sheet.Cells[2, 1, dt.Rows.Count + 1, dt.Columns.Count])
                        {
                            var style = range.Style;
                            style.Numberformat.Format = "@";
                            style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                            style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                            style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                            style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Thin;
                        }
                        //写入值到excel中
                        for (j = 0; j < dt.Rows.Count; j++, curRow++)
                        {
                            for (i = 0; i < dt.Columns.Count; i++)
                            {
                                sheet.Cells[curRow, i + 1].Value = dt.Rows[j][i].ToString();
                            }
                        }
                        //设置列宽                   
                        for (i = 0; i <= dt.Columns.Count; i++)
                        {
                            // Starts from the column's current width and grows it to the longest
                            // cell text found. Width is measured in characters.
                            int collength = (int)sheet.Column(i + 1).Width;                            
                            //应该明确该列的总行数，因为每行字段值的占位长度可能大于该列头部字段名的占位长度
                            for (int j1 = 0; j1 <= dt.Rows.Count; j1++)
                            {
                                // Only data rows from 2 onward are scanned, so header caption
                                // length does not widen the column; cells with no value are
                                // skipped.
                                if(sheet.Cells[j1 + 2, i + 1].Value!=null)
                                {
                                    int value = sheet.Cells[j1 + 2, i + 1].Value.ToString().Length;//注：价格型字段可能最后有一位显示不全                                                           
                                    if (collength < value)
                                    {
                                        collength = value;
                                    }
                                }
                            }                          
                            //当单列字符太长则设置单行行宽也要最大值限定为255,否则打开爆文件内容错误
                            if(collength+5>255)
                            {
                                sheet.Column(i + 1).Width = 255;
                            }
                            else
                            {
                                sheet.Column(i + 1).Width = (collength + 5);
                            }
                        }
                    }
                    //将数据保存在Excel文件中
                    xlPackage.Save();
                }
                //关闭DataSet，回收内存
                ds.Dispose();
            }
            catch(OutOfMemoryException e)
            {
                //主动触发垃圾回收机制
                GC.Collect();
                // Collection runs before the rethrow because the package has already been released
                // by the using block.
                throw new Exception("导出数据时发生内存异常，数据量太大!", e.InnerException);
            }
            catch (Exception ex)
            {
                //主动触发垃圾回收机制
                GC.Collect();
                // Any other failure, such as a duplicate sheet name or a missing "IsNull" key, is
                // logged and reported with the same null-source message.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "DataOutput");
                throw new Exception("数据源为Null!", ex.InnerException);
            }
        }
    }
}
