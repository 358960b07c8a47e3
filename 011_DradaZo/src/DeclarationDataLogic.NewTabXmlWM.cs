/*
 * Builds the XML declaration files for one table. First it maps XML element names to column names
 * of dt, and optionally loads a code-to-text table. For three table names it reads rows from the
 * database page by page, with InportCount rows per page. Each page's rows are split into files of
 * GlobalSystemParam.CreateTabXmlFbNum rows, and each file is saved under localPath. Every
 * detail-table file also gets an index entry appended to gridNode in the caller's xmlObj. The
 * running index number rowNo is returned so the caller can keep numbering across tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using CryptoUtilities;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 生成文件

        /// <summary>
        /// 创建新表XML
        /// </summary>
        public int Create_NewtabXmlWM(string sb_ym, string sb_pc, string nsrdj_no, List<string> listCol, string localPath, XmlDocument xmlObj, XmlElement gridNode, DataTable dt, Dictionary<string, string> dicBzds, Dictionary<string, string> dic, int rowNo, string nodeName, string _sbtype)
        {
            // Code-to-text lookup used later when filling the element for one key. It stays empty
            // unless dic contains that key.
            Dictionary<string, string> ht_zsfs = new Dictionary<string, string>();
            if (dic.Keys.Contains(CryptoHelpers.DecryptString(46024)))
            {
                // The query result is disposed by the using block after its rows are copied into
                // ht_zsfs.
                using (DataSet dsDm = Sel_DataSet(CryptoHelpers.DecryptString(67822), new string[0]))
                {
                    if (dsDm != null && dsDm.Tables.Count > 0 && dsDm.Tables[0].Rows.Count > 0)
                    {
                        dsDm.Tables[0].TableName = CryptoHelpers.DecryptString(67822);
                        foreach (DataRow dr in dsDm.Tables[0].Rows)
                        {
                            // Dictionary.Add throws ArgumentException if the query returns the
                            // same code twice, so the code column must be unique.
                            ht_zsfs.Add(dr[CryptoHelpers.DecryptString(46094)].ToString(), dr[CryptoHelpers.DecryptString(46110)].ToString());
                        }
                    }
                }
            }

            // 申报项目集合：key为节点名，value为表相应列名
            var allData = new Dictionary<string, string>();
            string[] colValues = new string[dic.Keys.Count];
            dic.Values.CopyTo(colValues, 0);
            // Each column becomes one entry in allData, which maps an XML element name to a column
            // name. Element names are mostly produced by editTxt, with per-table exceptions.
            // allData.Add throws if two columns yield the same element name.
            foreach (var colData in colValues)
            {
                // When dt has both paired columns, the first column's entry maps to the second
                // column instead of itself.
                if (dt.Columns.Contains(CryptoHelpers.DecryptString(28382)) && dt.Columns.Contains(CryptoHelpers.DecryptString(28398)) && CryptoHelpers.DecryptString(28382).Equals(colData))
                {
                    allData.Add(CryptoHelpers.DecryptString(28382), CryptoHelpers.DecryptString(28398));
                }
                else if (CryptoHelpers.DecryptString(45050).Equals(dt.TableName) && CryptoHelpers.DecryptString(45076).Equals(colData))
                {
                    allData.Add(CryptoHelpers.DecryptString(45088), colData);
                }
                else if (CryptoHelpers.DecryptString(67852).Contains(dt.TableName) && CryptoHelpers.DecryptString(45012).Equals(colData))
                {
                    allData.Add(CryptoHelpers.DecryptString(46510), colData);
                }
                else if (CryptoHelpers.DecryptString(51068).Equals(dt.TableName))
                {
                    if (CryptoHelpers.DecryptString(67938).Equals(colData))
                    {
                        // For this table, three specific columns get element names taken from
                        // other looked-up names rather than from their own column names.
                        allData.Add(editTxt(CryptoHelpers.DecryptString(67950)), colData);
                    }
                    else if (CryptoHelpers.DecryptString(67966).Equals(colData))
                    {
                        allData.Add(editTxt(CryptoHelpers.DecryptString(67982)), colData);
                    }
                    else if (CryptoHelpers.DecryptString(68004).Equals(colData))
                    {
                        allData.Add(editTxt(CryptoHelpers.DecryptString(68016)), colData);
                    }
                    else
                    {
                        allData.Add(editTxt(colData), colData);
                    }
                }
                else if (CryptoHelpers.DecryptString(50858).Equals(dt.TableName))
                {
                    if (CryptoHelpers.DecryptString(68024).Equals(colData))
                    {
                        allData.Add(editTxt(CryptoHelpers.DecryptString(68034)), colData);
                    }
                    else if (CryptoHelpers.DecryptString(68050).Equals(colData))
                    {
                        // For this table, these two columns swap names: each one's element is
                        // named after the other looked-up column.
                        allData.Add(editTxt(CryptoHelpers.DecryptString(68072)), colData);
                    }
                    else if (CryptoHelpers.DecryptString(68072).Equals(colData))
                    {
                        allData.Add(editTxt(CryptoHelpers.DecryptString(68050)), colData);
                    }
                    else if (CryptoHelpers.DecryptString(68088).Equals(colData))
                    {
                        allData.Add(editTxt(CryptoHelpers.DecryptString(28916)), colData);
                    }
                    else if (CryptoHelpers.DecryptString(68108).Equals(colData))
                    {
                        allData.Add(editTxt(CryptoHelpers.DecryptString(68122)), colData);
                    }
                    else
                    {
                        allData.Add(editTxt(colData), colData);
                    }
                }
                else if (CryptoHelpers.DecryptString(44502).Equals(dt.TableName))
                {
                    // When the declare setting is not None, the element name from editTxt is
                    // further passed through ReturnFieldWM with a table-specific argument.
                    if (GlobalSystemParam.DeclareFeldVerwirrung != ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.None)
                    {
                        allData.Add(ReturnFieldWM(editTxt(colData), false, CryptoHelpers.DecryptString(68136)), colData);
                    }
                    else
                    {
                        allData.Add(editTxt(colData), colData);
                    }
                }
                else if (CryptoHelpers.DecryptString(49514).Equals(dt.TableName))
                {
                    if (GlobalSystemParam.DeclareFeldVerwirrung != ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.None)
                    {
                        allData.Add(ReturnFieldWM(editTxt(colData), false, CryptoHelpers.DecryptString(68148)), colData);
                    }
                    else
                    {
                        allData.Add(editTxt(colData), colData);
                    }
                }
                else
                {
                    allData.Add(editTxt(colData), colData);
                }
            }

            // hasData decides whether the outer loop fetches another page. It stays false for
            // tables that are not paged, so those run through the loop once.
            var hasData = false;
            // SQL语句
            var sql = string.Empty;
            var dataAmount = 0;
            // countIndex is the number of pages fetched so far, and forCount is the total number
            // of pages.
            var countIndex = 0;
            var forCount = 0;
            var ds = new DataSet();
            // Get_sb_sqlWM takes the DataSet by ref, so it works on a copy of dt and not on dt
            // itself.
            ds.Tables.Add(dt.Copy());
            if (dt.TableName == CryptoHelpers.DecryptString(44454) || dt.TableName == CryptoHelpers.DecryptString(44502) || dt.TableName == CryptoHelpers.DecryptString(68162))
            {
                sql = Get_sb_sqlWM(dt.TableName, ref ds, GetConditions(string.Format(CryptoHelpers.DecryptString(55334), CryptoHelpers.DecryptString(55344)))[0], null);
                // The count query is the text of sql from four characters past the upper-cased
                // position of the looked-up marker. GetDataAmount uses it to get the total row
                // count.
                var tempSql = sql.Substring(sql.ToUpper().IndexOf(CryptoHelpers.DecryptString(55476)) + 4);
                dataAmount = dataOperate.GetDataAmount(tempSql);
                // The page count is rounded up. For example, 2500 rows with InportCount 1000 gives
                // 2 pages plus 1 for the remainder, so 3 pages.
                if (dataAmount % InportCount == 0)
                {
                    forCount = dataAmount / InportCount;
                }
                else
                {
                    forCount = dataAmount / InportCount + 1;
                }
            }

            // abc is the running file number across all pages, so file names and index entries
            // keep counting up between batches.
            var abc = 0;
            var batchStart = 0;
            while (true)
            {
                // batchStart records the first file number of this page. Row indexes inside the
                // page are computed relative to it.
                batchStart = abc;
                // 这种表分批检索数据，上报后检索下一批
                if (dt.TableName == CryptoHelpers.DecryptString(44454) || dt.TableName == CryptoHelpers.DecryptString(44502) || dt.TableName == CryptoHelpers.DecryptString(68162))
                {
                    if (sql.Length > 0)
                    {
                        // Rows from the previous page were already written to files, so they are
                        // cleared and dt holds only the current page.
                        dt.Rows.Clear();
                        // The text appended to sql depends on the table, before the paging values
                        // are added.
                        var tableName = dt.TableName.Equals(CryptoHelpers.DecryptString(68162)) ? CryptoHelpers.DecryptString(68284) : CryptoHelpers.DecryptString(68184);
                        if (dt.TableName == CryptoHelpers.DecryptString(44502))
                        {
                            sql = sql.Replace(CryptoHelpers.DecryptString(68364), CryptoHelpers.DecryptString(68402));
                            if (!dt.Columns.Contains(CryptoHelpers.DecryptString(68460)))
                            {
                                dt.Columns.Add(new DataColumn(CryptoHelpers.DecryptString(68460)));
                            }
                        }

                        // The page query appends an offset and a count. For example, on the third
                        // page (countIndex 2) with InportCount 1000, the offset is 2000 and the
                        // count is 1000.
                        var dsSqltemp = dataOperate.Query(sql + tableName + (countIndex * InportCount) + CryptoHelpers.DecryptString(55544) + InportCount);
                        if (dsSqltemp != null && dsSqltemp.Tables.Count > 0)
                        {
                            // The fetched table is renamed to dt's name before its rows are merged
                            // into dt.
                            dsSqltemp.Tables[0].TableName = dt.TableName;
                            dt.Merge(dsSqltemp.Tables[0]);
                        }
                        countIndex++;
                        // After the last page is fetched, hasData turns false and the outer loop
                        // ends once this page's files are written.
                        if (countIndex >= forCount)
                        {
                            hasData = false;
                        }
                        else
                        {
                            hasData = true;
                        }

                        if (dt.TableName == CryptoHelpers.DecryptString(44502))
                        {
                            // Invoice export runs on each page while the temporary column is still
                            // present. The column is then dropped so it does not appear in later
                            // processing.
                            ExportInvoices(dt, CryptoHelpers.DecryptString(68478));
                            // 制作完成之后将临时列删除
                            if (dt.Columns.Contains(CryptoHelpers.DecryptString(68460)))
                            {
                                dt.Columns.Remove(CryptoHelpers.DecryptString(68460));
                            }
                        }
                        else if (dt.TableName == CryptoHelpers.DecryptString(68162))
                        {
                            ExportDbtsInvoices(dt, CryptoHelpers.DecryptString(68478));
                        }
                    }
                }

                // rowCount is the number of rows in the current page, or in the whole table when
                // it is not paged.
                var rowCount = dt.Rows.Count;
                var fileRowNum = GlobalSystemParam.CreateTabXmlFbNum;
                // The file count is rounded up. For example, 2500 rows with 1000 rows per file
                // gives 3 files.
                var fileCount = rowCount % fileRowNum == 0 ? rowCount / fileRowNum : rowCount / fileRowNum + 1;
                // 按文件行数拆分生成XML
                while (abc < ((fileCount + batchStart) == 0 ? 1 : fileCount + batchStart))
                {
                    // xml文档
                    var xmlDocument = new XmlDocument();
                    // Every output file is a separate XmlDocument with its own declaration and
                    // root element.
                    xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration(CryptoHelpers.DecryptString(45104), CryptoHelpers.DecryptString(45114), null));
                    var grid = xmlDocument.CreateElement(CryptoHelpers.DecryptString(45128));
                    // The namespaced attribute on the root has fixed text for the main table. For
                    // detail tables, its text is built around nodeName.
                    var gridDataPacket = xmlDocument.CreateAttribute(CryptoHelpers.DecryptString(45142), CryptoHelpers.DecryptString(45152), CryptoHelpers.DecryptString(45164));
                    if (dt.TableName == CryptoHelpers.DecryptString(24328))
                    {
                        gridDataPacket.InnerText = CryptoHelpers.DecryptString(46130);
                    }
                    else
                    {
                        gridDataPacket.InnerText = CryptoHelpers.DecryptString(45226) + nodeName + CryptoHelpers.DecryptString(46162);
                    }

                    grid.Attributes.Append(gridDataPacket);
                    grid.SetAttribute(CryptoHelpers.DecryptString(45258), CryptoHelpers.DecryptString(45268));
                    grid.SetAttribute(CryptoHelpers.DecryptString(45284), CryptoHelpers.DecryptString(45268));
                    grid.SetAttribute(CryptoHelpers.DecryptString(45298), CryptoHelpers.DecryptString(45268));
                    var gridParams = xmlDocument.CreateAttribute(CryptoHelpers.DecryptString(45142), CryptoHelpers.DecryptString(45312), CryptoHelpers.DecryptString(45164));
                    if (CryptoHelpers.DecryptString(24328).Equals(dt.TableName))
                    {
                        gridParams.InnerText = CryptoHelpers.DecryptString(46174);
                    }
                    else
                    {
                        // The dicBzds indexer throws KeyNotFoundException when the table name is
                        // missing. Detail tables must therefore be registered in dicBzds.
                        gridParams.InnerText = CryptoHelpers.DecryptString(46280) + dicBzds[dt.TableName] + CryptoHelpers.DecryptString(46368);
                    }

                    grid.Attributes.Append(gridParams);
                    grid.SetAttribute(CryptoHelpers.DecryptString(45434), CryptoHelpers.DecryptString(45448));
                    grid.SetAttribute(CryptoHelpers.DecryptString(45524), CryptoHelpers.DecryptString(45546));
                    xmlDocument.AppendChild(grid);
                    XmlElement item_group;
                    if (dt.TableName == CryptoHelpers.DecryptString(24328))
                    {
                        item_group = xmlDocument.CreateElement(CryptoHelpers.DecryptString(46390));
                    }
                    else // 明细表
                    {
                        item_group = xmlDocument.CreateElement(CryptoHelpers.DecryptString(45226) + nodeName + CryptoHelpers.DecryptString(46414));
                    }

                    // Row range for this file, relative to the current page. For example, the
                    // second file of a page (abc - batchStart = 1) with 1000 rows per file covers
                    // rows 1000 to 1999.
                    for (var i = (abc - batchStart) * fileRowNum; i < (abc - batchStart + 1) * fileRowNum; i++)
                    {
                        XmlElement item;
                        if (dt.TableName == CryptoHelpers.DecryptString(24328))
                        {
                            item = xmlDocument.CreateElement(CryptoHelpers.DecryptString(45632));
                        }
                        else // 明细表
                        {
                            item = xmlDocument.CreateElement(CryptoHelpers.DecryptString(45226) + nodeName + CryptoHelpers.DecryptString(46542));
                        }

                        // The loop stops at the end of the page, so the last file may be shorter.
                        // When the page has no rows, one empty item is kept as the file's only
                        // record.
                        if (i >= rowCount)
                        {
                            if (rowCount == 0)
                            {
                                item_group.AppendChild(item);
                            }

                            break;
                        }
                        // Elements are written in allData's key order.
                        foreach (var key in allData.Keys)
                        {
                            XmlElement entity;
                            entity = xmlDocument.CreateElement(key);
                            if (i >= rowCount)
                            {
                                entity.InnerText = "";
                            }
                            else
                            {
                                if (!dt.Columns.Contains(allData[key]))
                                {
                                    entity.InnerText = "";
                                    continue;
                                }
                                DataColumn columns = dt.Columns[allData[key]];

                                // The branches below are checked in order and only the first match
                                // sets the text, so a non-empty DateTime column is always
                                // formatted here before any key-specific rule.
                                if (columns.DataType == typeof(DateTime) && dt.Rows[i][columns.ColumnName].ToString() != "")
                                {
                                    entity.InnerText = Convert.ToDateTime(dt.Rows[i][columns.ColumnName]).ToString(CryptoHelpers.DecryptString(45708));
                                }
                                else if (key == CryptoHelpers.DecryptString(46558) || key == CryptoHelpers.DecryptString(46570) || key == CryptoHelpers.DecryptString(46584) || key == CryptoHelpers.DecryptString(46598) || key == CryptoHelpers.DecryptString(46612) || key == CryptoHelpers.DecryptString(46626) || key == CryptoHelpers.DecryptString(46644))
                                {
                                    if (dt.Rows[i][columns.ColumnName].ToString() != "")
                                    {
                                        entity.InnerText = Convert.ToDateTime(dt.Rows[i][columns.ColumnName]).ToString(CryptoHelpers.DecryptString(45708));
                                    }
                                    else
                                    {
                                        entity.InnerText = DateTime.Now.ToString(CryptoHelpers.DecryptString(45708));
                                    }
                                }
                                else if (dt.Rows[i][columns.ColumnName].ToString() == "" && (key == CryptoHelpers.DecryptString(46666) || key == CryptoHelpers.DecryptString(46676) || key == CryptoHelpers.DecryptString(46686) || key == CryptoHelpers.DecryptString(68484)))
                                {
                                    // For these keys, an empty value takes the class's
                                    // primarySetting value.
                                    entity.InnerText = primarySetting;
                                }
                                else if (key == CryptoHelpers.DecryptString(46710))
                                {
                                    // This key takes one column when it has a value. Otherwise it
                                    // takes the concatenation of two other columns when both
                                    // exist. If neither applies, the element is left empty.
                                    if (dt.Columns.Contains(CryptoHelpers.DecryptString(46724)) && dt.Rows[i][CryptoHelpers.DecryptString(46724)].ToString() != "")
                                    {
                                        entity.InnerText = dt.Rows[i][CryptoHelpers.DecryptString(46724)].ToString();
                                    }
                                    else if (dt.Columns.Contains(CryptoHelpers.DecryptString(46732)) && dt.Columns.Contains(CryptoHelpers.DecryptString(304)))
                                    {
                                        entity.InnerText = dt.Rows[i][CryptoHelpers.DecryptString(46732)].ToString() + dt.Rows[i][CryptoHelpers.DecryptString(304)].ToString();
                                    }
                                }
                                else if ((columns.ColumnName == CryptoHelpers.DecryptString(46814) || columns.ColumnName == CryptoHelpers.DecryptString(46832)) && dt.Rows[i][columns.ColumnName].ToString() == "")
                                {
                                    // An empty value in either of these columns becomes a fixed
                                    // looked-up date, formatted like other dates.
                                    entity.InnerText = Convert.ToDateTime(CryptoHelpers.DecryptString(46790)).ToString(CryptoHelpers.DecryptString(45708));
                                }
                                else if (columns.ColumnName == CryptoHelpers.DecryptString(46848) && dt.Rows[i][columns.ColumnName].ToString() == "")
                                {
                                    entity.InnerText = DateTime.Now.ToString(CryptoHelpers.DecryptString(45708));
                                }
                                else if (columns.ColumnName == CryptoHelpers.DecryptString(46094) && key == CryptoHelpers.DecryptString(46024))
                                {
                                    if (ht_zsfs != null && ht_zsfs.Keys.Contains(dt.Rows[i][columns.ColumnName].ToString()))
                                    {
                                        entity.InnerText = ht_zsfs[dt.Rows[i][columns.ColumnName].ToString()];
                                    }
                                    else
                                    {
                                        entity.InnerText = "";
                                    }
                                }
                                else if (key == CryptoHelpers.DecryptString(46890) && dt.Columns.Contains(CryptoHelpers.DecryptString(28398)))
                                {
                                    entity.InnerText = dt.Rows[i][CryptoHelpers.DecryptString(28398)].ToString();
                                }
                                else if (columns.ColumnName == CryptoHelpers.DecryptString(46938) && dt.Rows[i][columns.ColumnName].ToString() == "")
                                {
                                    entity.InnerText = CryptoHelpers.DecryptString(24292);
                                }
                                else if (columns.ColumnName == CryptoHelpers.DecryptString(68498) && dt.Rows[i][columns.ColumnName].ToString().Length == 4)
                                {
                                    // A four-character value keeps only its last two characters,
                                    // so "abcd" becomes "cd". Values of any other length fall
                                    // through to later rules.
                                    entity.InnerText = dt.Rows[i][columns.ColumnName].ToString().Substring(2);
                                }
                                else if (listCol.Contains(columns.ColumnName) && dt.Rows[i][columns.ColumnName].ToString() == "")
                                {
                                    // 空值按列类型赋默认值
                                    if (columns.DataType == typeof(DateTime))
                                    {
                                        entity.InnerText = Convert.ToDateTime(CryptoHelpers.DecryptString(46790)).ToString(CryptoHelpers.DecryptString(45708));
                                    }
                                    else if (columns.DataType == typeof(string))
                                    {
                                        entity.InnerText = CryptoHelpers.DecryptString(44404);
                                    }
                                    else if (columns.DataType == typeof(decimal))
                                    {
                                        entity.InnerText = CryptoHelpers.DecryptString(29904);
                                    }
                                }
                                else if (columns.DataType == typeof(DateTime) && dt.Rows[i][columns.ColumnName].ToString() == "")
                                {
                                    entity.InnerText = CryptoHelpers.DecryptString(46790);
                                }
                                else if (dt.TableName == CryptoHelpers.DecryptString(24328) && columns.ColumnName.ToLower() == CryptoHelpers.DecryptString(46956))
                                {
                                    // For the main table, this column's empty or whitespace-only
                                    // value gets a default constant.
                                    if (string.IsNullOrWhiteSpace(dt.Rows[i][columns.ColumnName].ToString()))
                                    {
                                        entity.InnerText = CryptoHelpers.DecryptString(29904);
                                    }
                                    else
                                    {
                                        entity.InnerText = dt.Rows[i][columns.ColumnName].ToString();
                                    }
                                }
                                else
                                {
                                    entity.InnerText = dt.Rows[i][columns.ColumnName].ToString();
                                }
                            }
                            item.AppendChild(entity);
                        }

                        // For these two tables, each item also gets a hash element. Its input is
                        // nsrdj_no joined with a table label and a looked-up prefix.
                        if (CryptoHelpers.DecryptString(24328).Equals(dt.TableName) || CryptoHelpers.DecryptString(45050).Equals(dt.TableName))
                        {
                            var hashNode = xmlDocument.CreateElement(CryptoHelpers.DecryptString(46970));
                            var doTabName = CryptoHelpers.DecryptString(46992);
                            // For this declaration type, the table label is replaced by GetCkAmt's
                            // result, but only when either of the two checked tables has data.
                            if (_sbtype == CryptoHelpers.DecryptString(25694))
                            {
                                if (dataOperate.GetDataAmount(CryptoHelpers.DecryptString(44454)) > 0 || dataOperate.GetDataAmount(CryptoHelpers.DecryptString(49756)) > 0)
                                {
                                    doTabName = GetCkAmt(sb_ym, sb_pc);
                                }
                            }
                            string xqSbName = nsrdj_no + doTabName;
                            xqSbName = CommonFunctions.StringToMD5Hash2(CryptoHelpers.DecryptString(47004) + xqSbName, 0);
                            // The hash text is capped at 100 characters and upper-cased before it
                            // is stored.
                            xqSbName = xqSbName.Length > 100 ? xqSbName.Substring(0, 100) : xqSbName;
                            hashNode.InnerText = xqSbName.ToUpper();
                            item.AppendChild(hashNode);
                        }

                        item_group.AppendChild(item);
                    }
                    var fileName = string.Empty;
                    grid.AppendChild(item_group);
                    var tabName = dt.TableName;
                    if (dt.TableName == CryptoHelpers.DecryptString(24328))
                    {
                        fileName = CryptoHelpers.DecryptString(47048);
                    }
                    else
                    {
                        // Detail-table file names contain the table's dicBzds name and the file
                        // number padded to four digits. For example, abc 0 gives "0001".
                        fileName = CryptoHelpers.DecryptString(47034) + dicBzds[tabName] + CryptoHelpers.DecryptString(29652) + (abc + 1).ToString().PadLeft(4, '0') + CryptoHelpers.DecryptString(45868);
                    }

                    // The file is written to localPath joined with a looked-up separator. The file
                    // name depends only on the table and abc, so a run with the same inputs writes
                    // the same path again.
                    xmlDocument.Save(localPath + CryptoHelpers.DecryptString(28238) + fileName);

                    #region 生成申报报表索引部分

                    // Only detail-table files get an index entry. The main table's single file is
                    // not listed.
                    if (!(dt.TableName == CryptoHelpers.DecryptString(24328)))
                    {
                        var sbjdName = string.Empty;
                        if (dicBzds.Keys.Contains(tabName))
                        {
                            sbjdName = dicBzds[tabName];
                        }
                        var xmlNode = xmlObj.CreateElement(CryptoHelpers.DecryptString(47102));
                        Dictionary<string, string> colNameDic = new Dictionary<string, string>();
                        colNameDic.Add(CryptoHelpers.DecryptString(47134), (rowNo++).ToString().PadLeft(4, '0'));
                        colNameDic.Add(CryptoHelpers.DecryptString(47142), sbjdName);
                        colNameDic.Add(CryptoHelpers.DecryptString(47158), fileName);
                        if (dt.TableName != CryptoHelpers.DecryptString(24328))
                        {
                            // The file's sequence number is stored unpadded, so abc 0 gives "1".
                            colNameDic.Add(CryptoHelpers.DecryptString(47168), (abc + 1).ToString());
                        }

                        foreach (var key in colNameDic.Keys)
                        {
                            var newEntity = xmlObj.CreateElement(key);
                            newEntity.InnerText = colNameDic[key];
                            xmlNode.AppendChild(newEntity);
                        }

                        // Index entries are appended to the caller's gridNode, so the caller must
                        // save xmlObj afterwards.
                        gridNode.AppendChild(xmlNode);
                    }
                    #endregion

                    // 节点+1
                    abc++;
                }

                // Paged tables loop back to fetch the next page while pages remain. Other tables
                // exit after one pass.
                if (!hasData)
                {
                    break;
                }
            }
            // The caller passes this value as rowNo for the next table so the index numbering
            // continues.
            return rowNo;
        }
        #endregion
    }
}
