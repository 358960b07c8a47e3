/*
 * Adds three things to ExcelHelper: row insertion in an NPOI sheet, a lookup from table name to a
 * SQL HAVING clause, and many static wrappers. Each wrapper casts its object arguments to one
 * concrete .NET or NPOI type and makes a single call. Because the wrappers take and return object,
 * a wrong argument type is only caught at run time, as an InvalidCastException at the cast. The
 * enumerator wrappers must be called in IEnumerator order: MoveToNext first, then GetCurrentItem
 * while it returns true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml.XPath;
using System.Runtime.CompilerServices;
using ETRIMP_Common;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace WelveLio
{
    public partial class ExcelHelper
    {
        /// <summary>
        /// Opens a gap of _insertRowsCount rows at _inserRowsStarIndex and fills each new row with
        /// cells copied from the template row _irow. For example, with start 5 and count 3,
        /// ShiftRows moves rows 5 through LastRowNum down to 8 and beyond. The loop then creates
        /// rows 6 and 7, and the final block fills row 5. Only the style and the string value of
        /// each template cell are carried over. Template columns whose cell is null are left
        /// without a cell in the new rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertRowsOfNpoi(ISheet sheet, int _inserRowsStarIndex, int _insertRowsCount, IRow _irow)
        {
            #region Local Variables Definition
            int iorowindex;                                                            //起始行位置
            IRow fromrow;                                                              //起始行对象
            ICell fromcell;                                                            //源单元格对象
            ICell tocell;                                                              //目标单元格对象
            int icolindex;                                                             //列循环索引
            IRow torow;                                                                //目标数据行
            ICell tocell1;                                                             //目标数据准单元格对象
            ICell fromcell1;                                                           //源数据准单元格对象
            int jcolindex;                                                             //列循环索引

            #endregion

            #region Algorithm Body
            // 根据起始行和插入行数移动行
            sheet.ShiftRows(
                _inserRowsStarIndex,
                sheet.LastRowNum,
                _insertRowsCount,
                true,
                false);

            // 为追加的空行创建单元格并设置了格式
            for (int i = _inserRowsStarIndex; i < _inserRowsStarIndex + _insertRowsCount - 1; i++)
            {
                // The loop starts one past the start index and runs to count minus one, so it
                // builds every inserted row except the first; the block after the loop handles the
                // row at the start index.
                torow = sheet.CreateRow(i + 1);
                tocell1 = null;
                for (jcolindex = _irow.FirstCellNum; jcolindex < _irow.LastCellNum; jcolindex++)
                {
                    fromcell1 = _irow.GetCell(jcolindex);
                    if (fromcell1 != null)
                    {
                        tocell1 = torow.CreateCell(jcolindex);
                        tocell1.CellStyle = fromcell1.CellStyle;
                        // The new cell is given the same style object as the template cell. Its
                        // value is written as the template's string value, so content is always
                        // stored as text.
                        tocell1.SetCellValue(fromcell1.StringCellValue);
                    }
                }
                // The row-level style is copied as well, so blank columns outside the template's
                // cell range keep the template row's formatting.
                torow.RowStyle = _irow.RowStyle;
            }

            // Fills the row at the start index from the template, since the loop above only covers
            // the rows after it. Cells are created from FirstCellNum up to, but not including,
            // LastCellNum, matching the loop above.
            iorowindex = _inserRowsStarIndex;
            fromrow = null;
            //起始行的单元格和原来行格式一样

            fromrow = sheet.GetRow(iorowindex);

            //循环原始行的内容
            tocell = null;
            for (icolindex = _irow.FirstCellNum; icolindex < _irow.LastCellNum; icolindex++)
            {
                fromcell = null;
                fromcell = _irow.GetCell(icolindex);
                if (fromcell != null)
                {
                    tocell = fromrow.CreateCell(icolindex);
                    tocell.CellStyle = fromcell.CellStyle;
                    tocell.SetCellValue(fromcell.StringCellValue);
                }
            }

            #endregion
        }

	    /// <summary>
	    /// Maps a table name to the HAVING clause appended to a grouped query on that table. Each
	    /// clause filters on ParentDisplayName. The match is an exact, case-sensitive string
	    /// comparison.
	    /// </summary>
	    [MethodImpl(MethodImplOptions.NoInlining)]
	    public string FlzlHavingWhere(string tabName)
	    {
            #region Local Variables Definition
		    string having_string;
		
		    #endregion

                #region Algorithm Body
		    // Starts with an empty string, so a caller can append the result unconditionally for
		    // tables that have no filter.
		    having_string = string.Empty;	
		    switch (tabName)
		    {
			    case "t_PDCA_PlanTask_PDCACheck":
				    having_string = "HAVING ParentDisplayName=N'计划变更' or ParentDisplayName=N'工作执行' or ParentDisplayName = N'在执行过程中须找工艺人员解决问题' or ParentDisplayName=N'其他'";
				    break;
			    case "t_PDCA_WPM_WorkTask":
					having_string = "HAVING ParentDisplayName=N'工作执行'";
				    break;
			    // This case excludes one ParentDisplayName value instead of listing the allowed
			    // ones. The trailing space in the clause is part of the returned text.
			    case "t_PDCA_ActionPlan_PDCA":
				    having_string = "HAVING ParentDisplayName!=N'总结' ";
				    break;
			    // Any other table name, including null, falls through here and returns the empty
			    // string.
			    default:
				    break;
		    }
		
		    return having_string;
		    #endregion
	    }

        /// <summary>
        /// A null argument casts to a null string, so the Trim call then throws
        /// NullReferenceException.
        /// </summary>
        internal static object TrimString(object text)
        {
            return ((string)text).Trim();
        }

        internal static object GetNodeValue(object xmlManager, object nodeName)
        {
            return ((CommonXmlManager)xmlManager).GetNodeOfficeValue((string)nodeName);
        }

        /// <summary>
        /// Compares by value, ordinally. Two nulls compare equal, and null compared with a non-null
        /// string is false.
        /// </summary>
        internal static bool AreStringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        /// <summary>
        /// Returns -1 when the value is not found and 0 when the value is empty. The string
        /// overload of IndexOf compares using the current culture.
        /// </summary>
        internal static int FindSubstringIndex(object text, object value)
        {
            return ((string)text).IndexOf((string)value);
        }

        internal static void SetWorkbookSheetName(object workbook, int sheetIndex, object sheetName)
        {
            ((IWorkbook)workbook).SetSheetName(sheetIndex, (string)sheetName);
        }

        /// <summary>
        /// Forwards the exception and its message to the shared exception log in CommonFunctions.
        /// </summary>
        internal static void LogException(object exception, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        internal static object GetInnerException(object exception)
        {
            return ((Exception)exception).InnerException;
        }

        internal static void CloseStream(object stream)
        {
            ((Stream)stream).Close();
        }

        /// <summary>
        /// Forces a blocking collection of all generations.
        /// </summary>
        internal static void ForceGarbageCollection()
        {
            GC.Collect();
        }

        internal static int CountChars(object text)
        {
            return ((string)text).Length;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException if startIndex plus length runs past the end of the
        /// text.
        /// </summary>
        internal static object SubstringOf(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        /// <summary>
        /// Contains compares ordinally, so the match is case-sensitive. Null text throws
        /// NullReferenceException.
        /// </summary>
        internal static bool ContainsText(object text, object value)
        {
            return ((string)text).Contains((string)value);
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static bool DirectoryExists(object path)
        {
            return Directory.Exists((string)path);
        }

        /// <summary>
        /// Returns the DirectoryInfo. It creates any missing parent folders and does nothing if the
        /// path already exists.
        /// </summary>
        internal static object CreateDirectoryPath(object path)
        {
            return Directory.CreateDirectory((string)path);
        }

        internal static DateTime GetCurrentTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Null elements of the array are treated as empty strings; a null array throws
        /// ArgumentNullException.
        /// </summary>
        internal static object ConcatAll(object values)
        {
            return string.Concat((string[])values);
        }

        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static object GetTables(object dataSet)
        {
            return ((DataSet)dataSet).Tables;
        }

        /// <summary>
        /// The returned enumerator starts before the first item, so MoveToNext must be called
        /// before GetCurrentItem.
        /// </summary>
        internal static object GetCollectionEnumerator(object collection)
        {
            return ((InternalDataCollectionBase)collection).GetEnumerator();
        }

        internal static object GetCurrentItem(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        internal static object GetRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        internal static int GetCollectionCount(object collection)
        {
            return ((InternalDataCollectionBase)collection).Count;
        }

        internal static object GetTableName(object table)
        {
            return ((DataTable)table).TableName;
        }

        internal static object CreateSheet2(object workbook, object sheetName)
        {
            return ((IWorkbook)workbook).CreateSheet((string)sheetName);
        }

        internal static object CreateCellStyle2(object workbook)
        {
            return ((IWorkbook)workbook).CreateCellStyle();
        }

        internal static object CreateFont2(object workbook)
        {
            return ((IWorkbook)workbook).CreateFont();
        }

        internal static void SetFontName(object font, object fontName)
        {
            ((IFont)font).FontName = (string)fontName;
        }

        internal static void SetFontHeight(object font, short points)
        {
            ((IFont)font).FontHeightInPoints = points;
        }

        internal static void SetBoldWeight(object font, short weight)
        {
            ((IFont)font).Boldweight = weight;
        }

        internal static void SetCellStyleFont(object cellStyle, object font)
        {
            ((ICellStyle)cellStyle).SetFont((IFont)font);
        }

        internal static void SetAlignment(object cellStyle, HorizontalAlignment alignment)
        {
            ((ICellStyle)cellStyle).Alignment = alignment;
        }

        internal static void SetFillForegroundColor(object cellStyle, short color)
        {
            ((ICellStyle)cellStyle).FillForegroundColor = color;
        }

        internal static void SetFillPattern(object cellStyle, FillPattern pattern)
        {
            ((ICellStyle)cellStyle).FillPattern = pattern;
        }

        internal static void SetBorderTop(object cellStyle, BorderStyle border)
        {
            ((ICellStyle)cellStyle).BorderTop = border;
        }

        internal static void SetBorderBottom(object cellStyle, BorderStyle border)
        {
            ((ICellStyle)cellStyle).BorderBottom = border;
        }

        internal static void SetBorderLeft(object cellStyle, BorderStyle border)
        {
            ((ICellStyle)cellStyle).BorderLeft = border;
        }

        internal static void SetBorderRight(object cellStyle, BorderStyle border)
        {
            ((ICellStyle)cellStyle).BorderRight = border;
        }

        /// <summary>
        /// Looks up the index of a built-in Excel number format by its pattern text, such as
        /// "0.00". It returns -1 when the pattern is not built in, so the result should be checked
        /// before passing it to SetDataFormat.
        /// </summary>
        internal static short GetBuiltinFormatIndex(object format)
        {
            return HSSFDataFormat.GetBuiltinFormat((string)format);
        }

        internal static void SetDataFormat(object cellStyle, short format)
        {
            ((ICellStyle)cellStyle).DataFormat = format;
        }

        internal static void SetFontColor(object font, short color)
        {
            ((IFont)font).Color = color;
        }

        internal static object CreateRow2(object sheet, int rowIndex)
        {
            return ((ISheet)sheet).CreateRow(rowIndex);
        }

        /// <summary>
        /// Sets the style used for empty cells in the column. Cells that already exist keep their
        /// own style.
        /// </summary>
        internal static void SetDefaultColumnStyle2(object sheet, int columnIndex, object cellStyle)
        {
            ((ISheet)sheet).SetDefaultColumnStyle(columnIndex, (ICellStyle)cellStyle);
        }

        internal static object CreateCell2(object row, int columnIndex)
        {
            return ((IRow)row).CreateCell(columnIndex);
        }

        internal static object GetColumns(object table)
        {
            return ((DataTable)table).Columns;
        }

        internal static object GetColumnAt(object columns, int index)
        {
            return ((DataColumnCollection)columns)[index];
        }

        internal static object GetColumnCaption(object column)
        {
            return ((DataColumn)column).Caption;
        }

        internal static void SetCellText(object cell, object text)
        {
            ((ICell)cell).SetCellValue((string)text);
        }

        internal static void SetCellStyle(object cell, object cellStyle)
        {
            ((ICell)cell).CellStyle = (ICellStyle)cellStyle;
        }

        internal static object GetRowAt(object rows, int index)
        {
            return ((DataRowCollection)rows)[index];
        }

        internal static object GetItemAt(object row, int index)
        {
            return ((DataRow)row)[index];
        }

        /// <summary>
        /// AutoSizeColumn measures every cell in the column, so its cost grows with the row count.
        /// </summary>
        internal static void AutoFitColumn(object sheet, int columnIndex)
        {
            ((ISheet)sheet).AutoSizeColumn(columnIndex);
        }

        /// <summary>
        /// Column widths are in units of 1/256 of a character width. For example, 20 characters is
        /// 5120.
        /// </summary>
        internal static int GetColumnWidth2(object sheet, int columnIndex)
        {
            return (int)((ISheet)sheet).GetColumnWidth(columnIndex);
        }

        internal static object GetRow2(object sheet, int rowIndex)
        {
            return ((ISheet)sheet).GetRow(rowIndex);
        }

        internal static object GetCell2(object row, int columnIndex)
        {
            return ((IRow)row).GetCell(columnIndex);
        }

        /// <summary>
        /// The value of Encoding.Default depends on the runtime. It is the system ANSI code page on
        /// .NET Framework and UTF-8 on .NET Core and later, so byte counts from EncodeToBytes can
        /// differ between them.
        /// </summary>
        internal static object GetDefaultEncoding()
        {
            return Encoding.Default;
        }

        internal static object EncodeToBytes(object encoding, object text)
        {
            return ((Encoding)encoding).GetBytes((string)text);
        }

        /// <summary>
        /// LastRowNum is zero-based. It is also 0 for a sheet with a single row.
        /// </summary>
        internal static int GetLastRowNum(object sheet)
        {
            return ((ISheet)sheet).LastRowNum;
        }

        internal static void SetColumnWidth2(object sheet, int columnIndex, int width)
        {
            ((ISheet)sheet).SetColumnWidth(columnIndex, width);
        }

        /// <summary>
        /// Returns false once the items are used up. After that, Current must not be read.
        /// </summary>
        internal static bool MoveToNext(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }
    }
}
