/*
 * Exports a DataTable or DataSet to a newly named Excel file under an export directory, and
 * renames a sheet inside a file that already exists. The constructor turns the office setting from
 * CommonXmlManager into one of two NPOI version strings held in OfficeVersion. Each DataOutput
 * overload appends that string to a file name made from the sheet or file name and a time stamp,
 * then looks for the 2013 string in that path: if it is found, DataOutputEpplus writes the file,
 * otherwise NPOI's HSSF writer does. DataOutputNpoi builds the whole xls workbook in memory and
 * writes it to the caller's stream. IO and other failures are logged and rethrown inside a new
 * Exception.
 */
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace WelveLio {
    /// <summary>
    /// Excel数据交换基类
    /// </summary>
    public partial class ExcelHelper {
        #region 字段

        /// <summary>
        /// 文件导出路径
        /// </summary>
        private readonly string exportDirectory;
        /// <summary>
        /// Office版本信息
        /// </summary>
        private string officeVersionName;
        //能打开的最大单元格宽度
        private int maxColumnWidth = 65280;
        /// <summary>
        /// 导入错误信息
        /// </summary>
        public static List<ExcelImportErrorInfo> exceptionInfos = new List<ExcelImportErrorInfo>();

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造正常实例
        /// </summary>
        /// <param name="exportPath">导出路径</param>
        public ExcelHelper(string exportPath) {
            // A null export path throws here. The parameterless constructor skips this and leaves
            // both FilePath and OfficeVersion null, so callers of that constructor must set
            // OfficeVersion, and DataOutput then fails on the null FilePath.
            exportDirectory = exportPath.Trim();

            // The ?? "" keeps the Equals call below from throwing when the office node is missing.
            string commonValue = new CommonXmlManager().GetNodeOfficeValue(CommonConst.COMMON_OFFICE_VERSION) ?? "";
            // Only an exact match of the 2013 setting selects the 2013 version string; any other
            // value, including an empty one, falls back to 2003.
            OfficeVersion = commonValue.Equals(CommonConst.COMMON_OFFICE_VERSION_2013) ? NPOIConst.NPOI_OFFICE_VERSION_2013 : NPOIConst.NPOI_OFFICE_VERSION_2003;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ExcelHelper() {
        }
        #endregion

        #region 属性

        /// <summary>
        /// 获取文件导出路径
        /// </summary>
        public string FilePath {
            get { return exportDirectory; }
        }
        /// <summary>
        /// 获取或设置WPS版本信息
        /// </summary>
        public string OfficeVersion {
            // This value ends every export file name, and the export methods and UpdateSheetName
            // look for it in the path to choose between the 2013 writer and the HSSF writer.
            get { return officeVersionName; }
            set { officeVersionName = value; }
        }

        #endregion

        #region 数据导出 

        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="dt">导出数据源</param>
        /// <param name="sheetName">页签名如果Excel页签名不合法或重复会导致失败</param>
        /// <param name="isColumnWritten">是否输出列头默认true</param>
        /// <returns></returns>
        public string DataOutput(DataTable dt, string sheetName, bool isColumnWritten = true, 
            Dictionary<string, Dictionary<string, string>> entityXml = null, List<string> notMustField = null, 
            List<string> mustField = null, Dictionary<string, string> dicColAndComment = null) {
            string fileSubPath = FilePath;
            // Adds the separator in NPOIConst.PATH only when the export path does not already end
            // with one of its characters. An empty export path makes Substring throw, because the
            // start index is -1.
            if (!(NPOIConst.PATH).Contains(fileSubPath.Substring(fileSubPath.Length - 1, 1))) {
                fileSubPath = NPOIConst.PATH;
            } else {
                fileSubPath = String.Empty;
            }

            // The combined path is created on demand, so the first export to a new folder needs no
            // setup.
            string path = FilePath + fileSubPath;
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            // The time stamp from EXPORT_DATETIME_FORMAT keeps file names apart, and the
            // OfficeVersion suffix is what the IndexOf checks below look for.
            string exportPath = path + sheetName + NPOIConst.EXCEL_EXPORT_TIME + DateTime.Now.ToString(NPOIConst.EXPORT_DATETIME_FORMAT) + OfficeVersion;

            try {
                // CreateNew throws an IOException if the file already exists, for example on two
                // exports of the same sheet name within one time stamp step.
                using (FileStream fs = new FileStream(exportPath, FileMode.CreateNew, FileAccess.ReadWrite)) {
                    // The check needs an index above 0, so the version string must come after at
                    // least one character of the path. That always holds here, because the
                    // directory comes first.
                    if (exportPath.IndexOf(NPOIConst.NPOI_OFFICE_VERSION_2013) > 0) {
                        //dt转成dataset
                        if (dt.DataSet == null) {
                            // Adding dt to a new DataSet sets dt.DataSet, so the call below never
                            // receives null. When dt already belongs to a DataSet, every table of
                            // that DataSet is passed on.
                            DataSet ds = new DataSet();
                            ds.Tables.Add(dt);
                        }

                        // The sheet name and the header options go along with the DataSet to the
                        // 2013 writer.
                        this.DataOutputEpplus(fs, dt.DataSet, sheetName, isColumnWritten, entityXml, notMustField, mustField, dicColAndComment);
                    } else {
                        this.DataOutputNpoi(fs, dt, sheetName, isColumnWritten, entityXml, notMustField, mustField, dicColAndComment);
                    }
                }
            } catch (IOException ex) {
                CommonFunctions.WriteExceptionLog(ex, this.GetType().FullName);
                // The new Exception carries the IOException's own inner exception, not the
                // IOException itself. The general catch that follows passes any other exception up
                // unchanged.
                throw new Exception("EXCEL导出数据异常！", ex.InnerException);
            } catch (Exception ex) {
                throw ex;
            }

            return exportPath;
        }

        /// <summary>
        /// 数据导出NPOI
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="dt"></param>
        public void DataOutputNpoi(FileStream fs, DataTable dt, string sheetName, bool isColumnWritten = true,
            Dictionary<string, Dictionary<string, string>> entityXml = null, List<string> notMustField = null,
            List<string> mustField = null, Dictionary<string, string> dicColAndComment = null) {
            int i = 0;
            int j = 0;
            int count = 0;

            NPOI.SS.UserModel.ISheet sheet = null;
            NPOI.SS.UserModel.IWorkbook workbook = null;

            // The workbook is always HSSF, the xls format, whatever OfficeVersion says, so the
            // HSSF limits apply.
            workbook = new HSSFWorkbook();
            try {
                //「常量」HSSF 实现：Excel 使用 65,535 行和 256 列。XSSF 实现：Excel 使用 1,048,576 行和 16,384 列。
                if (dt.Rows.Count > 65535 && this.OfficeVersion == NPOIConst.NPOI_OFFICE_VERSION_2003) {
                    // Limits the row count only when OfficeVersion is 2003. The
                    // OutOfMemoryException is caught at the end of this method and turned into an
                    // Exception with the same message.
                    throw new OutOfMemoryException("导出数据超过最大值！");
                }

                // Adds a blank row to the caller's own table, so an empty export still gets a
                // bordered data row under the header.
                if (dt.Rows.Count == 0) {
                    dt.Rows.Add(dt.NewRow());
                }

                if (workbook != null) {
                    sheet = workbook.CreateSheet(sheetName);
                } else {
                    throw new Exception("无法创作任何Sheet！");
                }

                if (isColumnWritten)    //写入DataTable的列名
                {
                    //默认单元
                    NPOI.SS.UserModel.ICellStyle cellStyle = workbook.CreateCellStyle();
                    // Header style: bold 11-point font on a 25% grey fill with thin borders. It is
                    // used for optional columns.
                    NPOI.SS.UserModel.IFont font = workbook.CreateFont();
                    font.FontName = NPOIConst.FONT_SONGTI;
                    font.FontHeightInPoints = 11;
                    font.Boldweight = short.MaxValue;   //加粗
                    cellStyle.SetFont(font);
                    cellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center; //水平居中
                    cellStyle.FillForegroundColor = (short)NPOI.HSSF.Util.HSSFColor.Grey25Percent.Index;    //设置背景色
                    cellStyle.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                    cellStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;  //上边框
                    cellStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                    cellStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    cellStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    cellStyle.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("General");  //设置数据格式

                    NPOI.SS.UserModel.ICellStyle cellStyle0 = workbook.CreateCellStyle();   //用于设置Excel打开后数值单元格默认左对齐 // 注：用unicode重读的数据可能为数字类型
                    cellStyle0.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("General");

                    NPOI.SS.UserModel.ICellStyle cellStyle1 = workbook.CreateCellStyle();
                    NPOI.SS.UserModel.IFont font1 = workbook.CreateFont();
                    font1.FontName = NPOIConst.FONT_SONGTI;
                    font1.FontHeightInPoints = 11;
                    font1.Boldweight = short.MaxValue;   //加粗
                    font1.Color = unchecked((short)NPOI.HSSF.Util.HSSFColor.Red.Index);
                    cellStyle1.SetFont(font1);
                    cellStyle1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center; //水平居中
                    cellStyle1.FillForegroundColor = (short)NPOI.HSSF.Util.HSSFColor.Grey25Percent.Index;    //设置背景色
                    cellStyle1.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
                    cellStyle1.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;  //上边框
                    cellStyle1.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                    cellStyle1.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                    cellStyle1.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                    cellStyle1.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("General");  //设置数据格式

                    NPOI.SS.UserModel.IRow headerRow = sheet.CreateRow(0);
                    for (j = 0; j < dt.Columns.Count; ++j) {
                        sheet.SetDefaultColumnStyle(j, cellStyle0); //设置默认列类型
                        headerRow.CreateCell(j).SetCellValue(dt.Columns[j].Caption);    //设置列标题

                        string colName = dt.Columns[j].ColumnName;
                        if (notMustField == null || !notMustField.Contains(colName)) {
                            // A column is marked required (red header font) when it is not in
                            // notMustField, has an entityXml entry, and that entry's not-null
                            // attribute, upper-cased, is not NOT_NULL_NO. If the entry has no such
                            // attribute, the indexer throws KeyNotFoundException.
                            if (entityXml != null && entityXml.ContainsKey(colName) && !entityXml[colName][CommonConst.XML_NODE_ATTR_NOT_NULL].ToUpper().Equals(CommonConst.NOT_NULL_NO)) {
                                headerRow.Cells[j].CellStyle = cellStyle1;
                            } else {
                                headerRow.Cells[j].CellStyle = cellStyle;
                            }
                        } else {
                            headerRow.Cells[j].CellStyle = cellStyle;
                        }

                        // mustField is checked last, so it turns the header red even for a column
                        // listed in notMustField.
                        if (mustField != null && mustField.Contains(colName)) {
                            headerRow.Cells[j].CellStyle = cellStyle1;
                        }

                        //给excel单元格添加注解
                        if (dicColAndComment != null && dicColAndComment.ContainsKey(colName) && dicColAndComment[colName] != null) {
                            NPOI.SS.UserModel.IClientAnchor anchor = workbook.GetCreationHelper().CreateClientAnchor();
                            // The comment box size comes from its text split on '\r'. Example:
                            // "abc\r" followed by 23 letters gives 2 lines and a longest line of
                            // 23, and 23/4 = 5.
                            int commentLine = dicColAndComment[colName].Split('\r').Length;   //注释行数
                            int lineMaxLength = dicColAndComment[colName].Split('\r').Max(l => l.Length) / 4;   //每行注释最大长度
                            // For column j = 0 and that example, the box spans columns 2 to 5. It
                            // never ends before column j+5, and it spans header rows 0 to 3,
                            // because a comment with fewer than 3 lines still gets 3 rows.
                            anchor.Col1 = j + 2; //批注的起始列
                            anchor.Col2 = j + (lineMaxLength < 5 ? 5 : lineMaxLength); //批注的结束列
                            anchor.Row1 = headerRow.RowNum;//批注起始行
                            anchor.Row2 = headerRow.RowNum + (commentLine >= 3 ? commentLine + 1 : 3);//批注结束行                    
                            NPOI.SS.UserModel.IComment comment = sheet.CreateDrawingPatriarch().CreateCellComment(anchor);
                            // The author is the enum name only when IsYxtsVersion is set, and
                            // empty otherwise.
                            comment.Author = GlobalSystemParam.IsYxtsVersion ? TitleNameEnum.国税.ToString() : "";//批注作者
                            comment.String = new HSSFRichTextString(dicColAndComment[colName]);//张贴的是什么注释
                            headerRow.Cells[j].CellComment = comment;//将该注释写入该单元格
                        }
                    }
                    // count is the index of the next row to write: row 1 after the header, or row
                    // 0 when no header is written.
                    count = 1;
                } else {
                    count = 0;
                }
                NPOI.SS.UserModel.ICellStyle cellStyle2 = workbook.CreateCellStyle();
                NPOI.SS.UserModel.IFont font2 = workbook.CreateFont();
                font2.FontName = NPOIConst.FONT_SONGTI;
                cellStyle2.SetFont(font2);
                cellStyle2.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;  //上边框
                cellStyle2.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle2.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle2.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                cellStyle2.DataFormat = NPOI.HSSF.UserModel.HSSFDataFormat.GetBuiltinFormat("General");  //设置数据格式

                for (i = 0; i < dt.Rows.Count; ++i) {
                    NPOI.SS.UserModel.IRow dataRow = sheet.CreateRow(count);
                    for (j = 0; j < dt.Columns.Count; ++j) {
                        // Every value is written as text through ToString(), so numbers and dates
                        // become strings and DBNull becomes an empty cell.
                        dataRow.CreateCell(j).SetCellValue(dt.Rows[i][j].ToString());
                        dataRow.Cells[j].CellStyle = cellStyle2;
                    }
                    ++count;
                }

                // The bound is inclusive, so the column just after the last data column is also
                // sized.
                for (i = 0; i <= dt.Columns.Count; ++i) {
                    // 调整每列宽度  
                    int columnWidth = (int)sheet.GetColumnWidth(i) / 256;
                    NPOI.SS.UserModel.IRow row;
                    // Rows missing in the range are created, so row is never null when its cells
                    // are read.
                    for (j = 0; j <= sheet.LastRowNum; j++) {
                        if (sheet.GetRow(j) == null) {
                            //创建行
                            row = sheet.CreateRow(j);
                        } else {
                            row = sheet.GetRow(j);
                        }
                        if (row.GetCell(i) != null) {
                            NPOI.SS.UserModel.ICell currentCell = row.GetCell(i);                            
                            // Width is counted in bytes of Encoding.Default, not in characters, so
                            // on a multi-byte code page a Chinese character counts as more than
                            // one. The starting value is the current width converted from
                            // 1/256-character units.
                            int length = Encoding.Default.GetBytes(currentCell.ToString()).Length;
                            if (columnWidth < length) {
                                columnWidth = length;
                            }
                        }
                    }
                    // Width is set in 1/256-character units plus 1000 of padding, and is capped at
                    // maxColumnWidth (65280, which is 255 characters). Example: 10 bytes gives
                    // 10*256+1000 = 3560; 252 bytes gives 65512, which is capped to 65280.
                    if (((columnWidth * 256 + 1000) > this.maxColumnWidth)) {
                        sheet.SetColumnWidth(i, this.maxColumnWidth);
                    } else {
                        sheet.SetColumnWidth(i, columnWidth * 256 + 1000);
                    }
                }
                // Nothing reaches the stream until this point; the workbook is built entirely in
                // memory.
                workbook.Write(fs);
            } catch (OutOfMemoryException ex) {
                // This exception is not caught by the general catch below, so callers see the
                // row-limit message.
                throw new Exception("导出数据超过最大值！", ex.InnerException);
            } catch (Exception ex) {
                CommonFunctions.WriteExceptionLog(ex, ex.GetType().FullName);
                // Other failures are logged and reported with the sheet-creation message, carrying
                // the original's inner exception.
                throw new Exception("无法创作任何Sheet！", ex.InnerException);
            } finally {
                //释放资源          
                sheet = null;
                workbook = null;
                // Drops the references and forces a collection to free the workbook's memory after
                // large exports.
                GC.Collect();
            }
        }

        /// <summary>
        /// 修改sheetName 兼容NPIO合成 无法对中文处理
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="filePath"></param>
        /// <param name="index"></param>
        public static void UpdateSheetName(string sheetName, string filePath, int index = 0) {
            NPOI.SS.UserModel.IWorkbook workbook = null;
            FileStream fileStream = null;

            try {
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite);
                // The class is chosen from the version string in the path. If neither string is
                // found, workbook stays null and SetSheetName throws, which the catch below
                // reports.
                if (filePath.IndexOf(NPOIConst.NPOI_OFFICE_VERSION_2013) > 0) {
                    workbook = new XSSFWorkbook(fileStream);
                } else if (filePath.IndexOf(NPOIConst.NPOI_OFFICE_VERSION_2003) > 0) {
                    workbook = new HSSFWorkbook(fileStream);
                }

                // The rename is made in memory and the workbook is then written back to the file.
                workbook.SetSheetName(index, sheetName);
                // The read stream is closed before the file is reopened with Create, which empties
                // it so the rewritten workbook replaces the old bytes.
                fileStream.Close();
                // The finally block closes this second stream, including when Write fails.
                fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                workbook.Write(fileStream);
            } catch (Exception ex) {
                CommonFunctions.WriteExceptionLog(ex, ex.GetType().FullName);
                throw new Exception("EXCEL导入数据异常！", ex.InnerException);
            } finally {
                workbook = null;
                if (fileStream != null) {
                    fileStream.Close();

                }
                GC.Collect();
            }
        }
        #endregion

        #region 数据导出重载
        /// <summary>
        /// 数据导出  根据输入ExcelName判断走EppLus导出还是NPOI导出
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string DataOutput(DataSet ds, string fileName, bool isColumnWritten = true) {
            // Builds the path the same way as the DataTable overload: add a separator if one is
            // missing, create the folder, then add the file name, time stamp and version.
            string fileSubPath = FilePath;
            if (!(NPOIConst.PATH).Contains(fileSubPath.Substring(fileSubPath.Length - 1, 1))) {
                fileSubPath = NPOIConst.PATH;
            } else {
                fileSubPath = String.Empty;
            }

            string path = FilePath + fileSubPath;
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            string exportPath = path + fileName + NPOIConst.EXCEL_EXPORT_TIME + DateTime.Now.ToString(NPOIConst.EXPORT_DATETIME_FORMAT) + OfficeVersion;

            try {
                // OpenOrCreate does not fail on an existing file and does not empty it, unlike the
                // CreateNew used by the DataTable overload.
                using (FileStream fs = new FileStream(exportPath, FileMode.OpenOrCreate, FileAccess.ReadWrite)) {
                    if (exportPath.IndexOf(NPOIConst.NPOI_OFFICE_VERSION_2013) > 0) {
                        // No sheet name is passed to the 2013 writer here.
                        this.DataOutputEpplus(fs, ds, null, isColumnWritten);
                    } else if (exportPath.IndexOf(NPOIConst.NPOI_OFFICE_VERSION_2003) > 0) {
                        // Passes the whole DataSet to the DataSet overload of DataOutputNpoi, with
                        // fileName as the name. If the path has neither version string, the file
                        // is created empty and its path is still returned.
                        this.DataOutputNpoi(fs, ds, fileName, isColumnWritten);
                    }
                }
            } catch (IOException ex) {
                CommonFunctions.WriteExceptionLog(ex, this.GetType().FullName);
                throw new Exception("EXCEL导出数据异常！", ex.InnerException);
            } catch (Exception ex) {
                throw ex;
            }

            return exportPath;
        }
        #endregion
    }
}
