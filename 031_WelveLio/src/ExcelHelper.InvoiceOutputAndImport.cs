/*
 * Writes a DataTable to an Excel file under the export directory and reads Excel worksheets back
 * into a DataSet whose columns are all strings. For both output and import, the format is chosen
 * from the file name: a name containing ".xlsx" goes through EPPlus, and anything else goes
 * through NPOI's HSSF (.xls) classes. ExcelImport is the entry point for reading: it opens the
 * path held in exportDirectory and hands the stream to ExcelImportEpplus or ExcelImportNpoi. Two
 * smaller helpers trim trailing blank rows from a table and parse a column's MaxLength setting.
 */
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ETRIMP_Common;
using OfficeOpenXml;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using System.Linq;

namespace WelveLio
{
    public partial class ExcelHelper
    {
        #region Invoice
        [MethodImpl(MethodImplOptions.NoInlining)]
		public string DataInvoiceOutput(DataTable dt, string sheetName, bool isColumnWritten = true, Dictionary<string, Dictionary<string, string>> entityXml = null, List<string> notMustField = null, List<string> mustField = null, Dictionary<string, string> dicColAndComment = null)
		{
			// This takes the last character of exportDirectory and adds a backslash only when that
			// character is not a slash. For example, "C:\out" becomes "C:\out\", while "C:\out/"
			// is left unchanged.
			string sptext = exportDirectory.Substring((exportDirectory.Length - 1), 1);
			var splitString = sptext.IndexOfAny(new char[] { '\\', '/' }) == -1 ? "\\" : string.Empty;
			string newFullPath = exportDirectory + splitString;
			if (!Directory.Exists(newFullPath))
			{
				Directory.CreateDirectory(newFullPath);
			}
			// OfficeVersion is appended as the extension, and that extension alone decides which
			// writer is used below.
			string fileTrueName = newFullPath + sheetName + OfficeVersion;
			
		    try
		    {
			    // FileMode.Create overwrites any existing file of the same name.
			    using (FileStream file = new FileStream(fileTrueName, FileMode.Create, FileAccess.ReadWrite))
			    {
				    if (fileTrueName.IndexOf(".xlsx") > 0) // 2007版本
				    {
					    // DataOutputEpplus takes a DataSet. Adding a loose table to a new set
					    // makes dt.DataSet non-null. A table that already belongs to a set is
					    // passed with its whole set.
					    if (dt.DataSet == null)
					    {
						    DataSet ds = new DataSet();
						    ds.Tables.Add(dt);
					    }		
					    DataOutputEpplus(file, dt.DataSet, sheetName, isColumnWritten, entityXml, notMustField, mustField, dicColAndComment);
				    }
				    else // 2003版本
				    {
					    DataOutputNpoi(file, dt, sheetName, isColumnWritten, entityXml, notMustField, mustField, dicColAndComment);
				    }
			    }
			}
		    catch (IOException ex)
		    {
			    CommonFunctions.WriteExceptionLog(ex, "Unspecified Error: ");
				// The IOException is logged first, and then only its InnerException is carried by
				// the new exception.
				throw new Exception("IOException: ", ex.InnerException);
		    }
		    catch (Exception ex)
		    {
			    throw ex;
		    }
			
			// Returns the full path of the file that was written.
			return fileTrueName;
		}
        #endregion

	    #region Import
	    /// <summary>
		/// 读取Excel
		/// </summary>
		/// <param name="fs"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
	    public DataSet ExcelImportEpplus(FileStream fs)
		{
			ExcelWorkbook workbook = null;
			ExcelWorksheet workSheet = null;
			DataSet dataSet = new DataSet();
			DataTable dataTable = new DataTable();

			try
			{
				using (ExcelPackage package = new ExcelPackage(fs))
				{
					workbook = package.Workbook;
					int sheetCount = workbook.Worksheets.Count;
					// Only the first worksheet is ever read, however many the workbook holds.
					if (sheetCount > 1)
					{
						sheetCount = 1;
					}
					for (int j = 0; j < sheetCount; j++)
					{
						// The worksheet collection is indexed from 1 here, so j + 1 is used.
						workSheet = workbook.Worksheets[j + 1];
						// Sheets with no used range, or with only a header row, produce no table.
						if (workSheet == null || workSheet.Dimension == null || workSheet.Dimension.Rows <= 1)
						{
							continue;
						}
						#region 获取sheet
						int startNum = workSheet.Dimension.Start.Row;       //起始行号
						int rows = workSheet.Dimension.End.Row;             //行数
						int columnStart = workSheet.Dimension.Start.Column;
						int columnEnd = workSheet.Dimension.End.Column;
						if (startNum == rows)
						{
							continue;
						}
						dataTable = new DataTable(workSheet.Name);
						//加载Excel标题（采用Excel表格第一行的数值为标题）
						for (int i = columnStart; i <= columnEnd; i++)
						{
							// The first used row supplies the headers, and a blank header becomes
							// "COLUMN" plus the sheet column number, for example "COLUMN3".
							// Duplicate header texts make Columns.Add throw.
							string columnName = workSheet.Cells[startNum, i].Value == null ? "COLUMN" + i : workSheet.Cells[startNum, i].Value.ToString();
							dataTable.Columns.Add(columnName, typeof(string));
						}
						//加载Excel数据
						for (int i = startNum + 1; i <= rows; i++)
						{
							DataRow dataRow = dataTable.Rows.Add();
							for (int k = columnStart; k <= columnEnd; k++)
							{
								if (workSheet.Cells[i, k].Value == null)
								{
									// Subtracting columnStart shifts the index to start at 0. For
									// example, if the used range starts at column C (3), column C
									// lands in table column 0.
									dataRow[k - columnStart] = string.Empty;
								}
								else if (workSheet.Cells[i, k].Value is DateTime)
								{
									// Dates are stored as fixed-format text so that every column
									// stays a string.
									dataRow[k - columnStart] = ((DateTime)workSheet.Cells[i, k].Value).ToString("yyyy-MM-dd HH:mm:ss");
								}
								else
								{
									dataRow[k - columnStart] = workSheet.Cells[i, k].Value.ToString();
								}
							}
						}
						#endregion
						dataSet.Tables.Add(dataTable);
					}
				}
			}
			catch (COMException ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "Error in importing use Excel file");
				workbook = null;
				workSheet = null;
				GC.Collect();
				// A COMException is logged and then replaced by an OutOfMemoryException that
				// carries none of its details.
				throw new OutOfMemoryException();
			}
			catch (OutOfMemoryException ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "Error in importing use Excel file");
				workbook = null;
				workSheet = null;
				GC.Collect();
				throw ex;
			}
			catch (Exception ex)
			{
				workbook = null;
				workSheet = null;
				GC.Collect();
				CommonFunctions.WriteExceptionLog(ex, "Unspecified Error: ");
				// Callers receive only the InnerException of the caught exception.
				throw new Exception("Error in DataFillerUpload.aspx.cs", ex.InnerException);
			}

			return dataSet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataSet ExcelImportNpoi(FileStream fs, string excelType = "")
		{
			DataSet dataSet = new DataSet();
			IWorkbook workbook = null;
			ISheet workSheet = null;
			DataTable dataTable = new DataTable();

			try
			{
				// HSSFWorkbook reads only the binary .xls format.
				workbook = new HSSFWorkbook(fs);
				int sheetCount = workbook.NumberOfSheets;

				// With no excelType, only the first sheet is read, its header is row 0 and data
				// starts at row 1. With any excelType, every sheet is read, the header is row 1
				// and data starts at row 2.
				if (string.IsNullOrEmpty(excelType) && sheetCount > 1)
				{
					sheetCount = 1;
				}

				for (int j = 0; j < sheetCount; j++)
				{
					workSheet = workbook.GetSheetAt(j);
					if (workSheet == null)
					{
						continue;
					}
					IRow headerRow = workSheet.GetRow(0);
					if (!string.IsNullOrEmpty(excelType))
					{
						headerRow = workSheet.GetRow(1);
					}
					if (headerRow == null)
					{
						continue;
					}
					int cellCount = headerRow.FirstCellNum;
					// LastCellNum is one past the last cell, which is why the loops below use a
					// strict less-than and why equal values mean the header row has no cells.
					int cellCount2 = headerRow.LastCellNum;

					if (cellCount == cellCount2)
					{
						continue;
					}

					dataTable = new DataTable(workSheet.SheetName);

					for (int jj = cellCount; jj < cellCount2; jj++)
					{
						// For example, an empty header cell at index 4 produces a column named
						// "COLUMN4".
						string strValue = string.IsNullOrEmpty(Convert.ToString(headerRow.GetCell(jj))) ? "COLUMN" + jj : Convert.ToString(headerRow.GetCell(jj));
						dataTable.Columns.Add(strValue, typeof(string));
					}

					int itemCount = 1;
					if (!string.IsNullOrEmpty(excelType))
					{
						itemCount = 2;
					}

					for (int jj = itemCount; jj <= workSheet.LastRowNum; jj++)
					{
						// A table row is added even when the sheet row is missing, so gaps in the
						// sheet become rows with empty values.
						DataRow dataRow = dataTable.Rows.Add();

						if (workSheet.GetRow(jj) != null)
						{
							for (int j1 = cellCount; j1 < cellCount2; j1++)
							{
								ICell cell = workSheet.GetRow(jj).GetCell(j1);

								if (cell != null && cell.CellType == CellType.Numeric && DateUtil.IsCellDateFormatted(cell))
								{
									dataRow[j1 - cellCount] = cell.DateCellValue?.ToString("yyyy-MM-dd HH:mm:ss");
								}
								else
								{
									if (cell != null && cell.CellType != CellType.String)
									{
										// Non-string cells are switched to string type in the
										// in-memory workbook before ToString, so numbers come out
										// as text. The source stream is only read.
										cell.SetCellType(CellType.String);
									}
									dataRow[j1 - cellCount] = cell == null ? string.Empty : cell.ToString();
								}
							}
						}
					}
					dataSet.Tables.Add(dataTable);
				}
				return dataSet;
			}
			catch (OutOfMemoryException ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "Error in importing By Npoi use Excel file");
				workbook = null;
				workSheet = null;
				GC.Collect();
				throw ex;
			}
			catch (IOException ex)
			{
				workbook = null;
				workSheet = null;
				GC.Collect();
				CommonFunctions.WriteExceptionLog(ex, "Error in importing By Npoi use Excel file");
				throw new Exception("IOException: ", ex.InnerException);
			}
			catch (Exception ex)
			{
				workbook = null;
				workSheet = null;
				GC.Collect();
				CommonFunctions.WriteExceptionLog(ex, "Unspecified Error: ");
				throw new Exception("Error in DataFillerUpload.aspx.cs", ex.InnerException);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataSet ExcelImport(string excelType = "")
		{
			DataSet dataSet = null;
			try
			{
				// Here exportDirectory is opened as a file path, not as a folder.
				using (FileStream fs = new FileStream(exportDirectory, FileMode.Open, FileAccess.Read))
				{
					if (string.IsNullOrEmpty(excelType))
					{
						if (exportDirectory.IndexOf(".xlsx") > 0)
						{
							dataSet = ExcelImportEpplus(fs);
						}
						else
						{
							dataSet = ExcelImportNpoi(fs, "");
						}
					}
					else
					{
						// Any non-empty excelType forces the NPOI reader, even for an .xlsx name.
						dataSet = ExcelImportNpoi(fs, excelType);
					}
				}
			}
			catch (IOException ex)
			{
				CommonFunctions.WriteExceptionLog(ex, "Unspecified Error: ");
				throw new Exception("IOException: ", ex.InnerException);
			}
			catch (Exception ex)
			{
				throw ex;
			}

			return dataSet;
		}
		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveUnneededColumns(DataTable dataTable)
		{
			// Rows are removed from the bottom of the table upward while every cell in them is
			// blank or whitespace. The loop stops at the first row that has any content. For
			// example, 5 rows whose last 2 are blank leave 3 rows, and blank rows in the middle
			// are kept.
			for (int rowIndex = dataTable.Rows.Count; rowIndex > 0; rowIndex--)
			{
				for (int columnIndex = 0; columnIndex < dataTable.Columns.Count; columnIndex++)
				{
					if (!string.IsNullOrEmpty(dataTable.Rows[rowIndex - 1][columnIndex].ToString().Trim()))
					{
						return;
					}
				}
				dataTable.Rows.Remove(dataTable.Rows[rowIndex - 1]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetColumnsMaxLength(Dictionary<string, Dictionary<string, string>> ColumItems, string columnName)
		{
			int maxLength = 0;
			// A missing column name or a missing "MaxLength" key throws KeyNotFoundException.
			string maxLengthStr = ColumItems[columnName]["MaxLength"];
			if (maxLengthStr.Contains(","))
			{
				// A value with a comma keeps only its first part, so "10,2" gives 10.
				maxLength = Convert.ToInt32(maxLengthStr.Split(',')[0]);
			}
			else if (maxLengthStr.Equals("Max"))
			{
				maxLength = 254; //MaxLength Unspecified 就设置为254 
			}
			else
			{
				maxLength = Convert.ToInt32(maxLengthStr);
			}
			return maxLength;
		}
	}
}
