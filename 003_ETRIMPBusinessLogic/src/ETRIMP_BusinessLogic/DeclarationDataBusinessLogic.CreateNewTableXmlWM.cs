/*
 * Writes one table's declaration data as XML files of up to 50 or 500 rows each, and adds an entry
 * for each file not from the Total table to the caller's manifest. Create_NewtabXmlWM first maps
 * output element names to column names taken from dic. For the three statistics tables it then
 * reads rows from the database page by page, replaces dt's rows on each page and runs zlkz_je or
 * zlkz_je_DBTS on them; those build records through BuildInvoiceRecord and run them through
 * declarationDataOperate. Any other table is written from dt's existing rows in one pass. GetCkAmt
 * supplies the rounded total that goes into the CHANPINZBS hash.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using EvmeBex;
using ETRIMP_Common;
using DataAccess_SystemInfo;
using Newtonsoft.Json;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 数据申报
    /// </summary>
    public partial class DeclarationDataBusinessLogic
    {

        /// <summary>
        /// dt is both input and working buffer: for the statistics tables its rows are replaced on
        /// each database page, so callers should not expect dt to keep its original rows. rowNo is
        /// shared by reference and is advanced once for each manifest entry, so numbering continues
        /// across calls. localPath must be an existing folder, because each file is saved there
        /// directly.
        /// </summary>
        public void Create_NewtabXmlWM(string sb_ym, string sb_pc, string nsrdj_no, List<string> listCol, string localPath, XmlDocument xmlObj, XmlElement gridNode, DataTable dt, Dictionary<string, string> dicBzds, Dictionary<string, string> dic, ref int rowNo, string nodeName, string _sbtype)
        {
            // Maps a BM code to its CLBM value. It is read later only for the element named CLBM,
            // so it is filled only when dic has that key.
            Dictionary<string, string> dicCountry = new Dictionary<string, string>();
            if (dic.Keys.Contains("CLBM"))
            {
                using (DataSet dsCountry = Sel_DataSet("DralaRa_Sys_Data_Vat_Country_Inport", new string[0]))
                {
                    if (dsCountry != null && dsCountry.Tables.Count > 0)
                    {
                        if (dsCountry.Tables[0].Rows.Count > 0)
                        {
                            dsCountry.Tables[0].TableName = "DralaRa_Sys_Data_Vat_Country_Inport";
                            foreach (DataRow drNew in dsCountry.Tables[0].Rows)
                            {
                                // Dictionary.Add throws if two rows share the same BM value, so
                                // the lookup table must hold unique BM codes.
                                dicCountry.Add(drNew["BM"].ToString(), drNew["CLBM"].ToString());
                            }
                        }
                    }
                }
            }

            // Keyed by the XML element name to write and valued by the dt column that feeds it.
            // Key order decides the order of child elements in every item, and Add throws if two
            // entries end up with the same element name.
            Dictionary<string, string> dicHeadTotab = new Dictionary<string, string>();//抬头生成表对照关系
      
            // The array is filled from dic's values, not its keys, so each loop variable below is
            // a column or field name that comes from dic's values.
            string[] keys = new string[dic.Keys.Count];
            dic.Values.CopyTo(keys, 0);
 

            // Checks run top to bottom and the first match wins. A table-specific rule only
            // applies when no earlier rule already claimed the name.
            foreach (string key in keys)
            {
                if (dt.Columns.Contains("set_nsrdzdah") && dt.Columns.Contains("NSRDZDAH") && "set_nsrdzdah".Equals(key))
                {
                    dicHeadTotab.Add("set_nsrdzdah", "NSRDZDAH");
                }
                else if ("DralaRa_Sys_Data_Vat_Country_Inport".Equals(dt.TableName) && "zflsh".Equals(key))
                {
                    dicHeadTotab.Add("CBOX_NDZJY", key);//纳税人电子口岸统一编号
                }
                else if ("DralaRa_Sys_Data_Vat_Count_Total_Inport,DralaRa_Sys_Data_Vat_Count_Detail_Inport".Contains(dt.TableName) && "unzjcgh".Equals(key))//预录单统一编号
                {
                    dicHeadTotab.Add("DLD_YLDTYBH", key);
                }
                else if ("DralaRa_Sys_Data_Vat_Zb_DBTZS_Head".Equals(dt.TableName))//电表推扎表
                {
                    if ("YWSLH".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("DBTZS.YWSLH"), key);//业务受理号
                    }
                    else if ("TYBS".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("DBTZS.TYBS"), key);//同意标识
                    }
                    else if ("EWMB".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("DBTZS.EWMB"), key);//二维码
                    }
                    else
                    {
                        dicHeadTotab.Add(editTxt(key), key);
                    }
                }
                else if ("DralaRa_Sys_Data_Vat_Zb_TransMx_Head".Equals(dt.TableName))
                {
                    if ("YWSLH".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("TransMx.YWSLH"), key);//业务受理号
                    }
                    else if ("TYBS".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("TransMx.TYBS"), key);//同意标识
                    }
                    else if ("TransMx.TYBS".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("TYBS"), key);
                    }
                    else if ("SBRQ".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("TransMx.SBRQ"), key);//申报日期
                    }
                    else if ("ZFSY".Equals(key))
                    {
                        dicHeadTotab.Add(editTxt("TransMx.ZFSY"), key);//作废事由
                    }
                    else
                    {
                        dicHeadTotab.Add(editTxt(key), key);
                    }

                }
                else if ("DralaRa_Sys_Data_Vat_Count_Detail_Inport".Equals(dt.TableName))
                {
                    // When the field-name mode is not zhengchang, the element name is passed
                    // through ReturnFieldWM with "M"; the Detailform branch below uses "X"
                    // instead.
                    if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.zhengchang)
                    {
                        dicHeadTotab.Add(ReturnFieldWM(editTxt(key), false, "M"), key);
                    }
                    else
                    {
                        dicHeadTotab.Add(editTxt(key), key);
                    }
                }
                else if ("DralaRa_Sys_Data_Data_Vat_Count_Detailform_Inport".Equals(dt.TableName))
                {
                    if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.zhengchang)
                    {
                        dicHeadTotab.Add(ReturnFieldWM(editTxt(key), false, "X"), key);
                    }
                    else
                    {
                        dicHeadTotab.Add(editTxt(key), key);
                    }
                }
                else
                {
                    dicHeadTotab.Add(editTxt(key), key);
                }
            }
 
            // flagbool is true while more database pages remain. For tables that are not paged it
            // stays false, so the do loop makes exactly one pass.
            bool flagbool = false;
            string sql = string.Empty;
            int dataCount = 0;
            int pageIndex = 0;
            int pageNum = 0;
            DataSet dsDetail = null;
            int pageMaxNum = 0;
            DataSet ds = new DataSet();
            System.Data.DataTable dtTable = dt.Copy();
            ds.Tables.Add(dtTable);


            // Only these three statistics tables are read from the database in pages. For all
            // other tables the rows already in dt are written as they are.
            if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Total_Inport" || //预录统计总表
                dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detail_Inport" || //预录统计二维第三行表
                dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detailform_Inport") //预录统计二维第三行表
            {
                sql = this.Get_sb_sqlWM(dt.TableName, ref ds, GetConditions(string.Format("{0}", " count<>0 "))[0], null);
                // Keeps everything after the first FROM, found without regard to case, so
                // GetDataAmount counts rows over the same source and filter as the generated
                // query.
                string sqlstr = sql.Substring(sql.ToUpper().IndexOf("FROM") + 4);
                dataCount = tools.GetDataAmount(sqlstr);
                // Ceiling division. For example, 2500 rows with an InportCount of 1000 gives
                // 2500/1000 + 1 = 3 database pages.
                pageNum = dataCount % InportCount == 0 ? dataCount / InportCount : dataCount / InportCount + 1;
            }

            int index = 0;
            do
            {
                // pageMaxNum records how many files were already written before this database
                // page. index - pageMaxNum is then the file's position within the current page,
                // while index itself keeps rising so file numbers do not restart.
                pageMaxNum = index;
                if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Total_Inport" || //预录统计总表
                    dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detail_Inport" || //预录统计二维第三行表
                    dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detailform_Inport") //预录统计二维第三行表
                {
                    if (sql.Length > 0)
                    {
                        // Clearing before the merge makes dt hold only the current database page,
                        // so the file loop and zlkz_je see only that page's rows.
                        dt.Rows.Clear();

                        // The Detailform table reads from ContentNew and the other two from
                        // Content. Rows are ordered by idx so that the OFFSET paging returns each
                        // row exactly once.
                        string content = dt.TableName.Equals("DralaRa_Sys_Data_Vat_Count_Detailform_Inport") ? " FROM ContentNew  order by  idx OFFSET  " : " FROM Content  order by  idx OFFSET  ";
                        if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detail_Inport")
                        {
                            // Removes this exact condition text from the generated SQL, so the
                            // paged Detail query is not narrowed by it. The text must match
                            // character for character or nothing is removed.
                            sql = sql.Replace(" AND (len(replace(tyzybm,'0','')) <> len(replace(tymzybm,'0','')) or (sl1=0 or qzsl1=0)  or tymzybm in ('3702460000','7031993000','3702464000') or tyzybm in ('3702100000','3702102000')) ", "");
                            if (!dt.Columns.Contains("发票类型"))
                            {
                                // The column is added before the merge so the fetched rows can
                                // carry it, and it is removed again after zlkz_je runs.
                                dt.Columns.Add(new DataColumn("发票类型"));
                            }
                        }
                        // Uses OFFSET/FETCH paging. For example, with pageIndex 2 and an
                        // InportCount of 1000 the query ends with OFFSET 2000 rows fetch next 1000
                        // rows only.
                        dsDetail = tools.Query(sql + content + (pageIndex * InportCount) + "  rows fetch next " + InportCount + " rows only");
                        if (dsDetail != null && dsDetail.Tables.Count > 0)
                        {
                            // Merge matches tables by name, so the result table is renamed to dt's
                            // name before its rows are merged into dt.
                            dsDetail.Tables[0].TableName = dt.TableName;
                            dt.Merge(dsDetail.Tables[0]);
                        }
                        pageIndex++;
                        // After the last page, pageIndex equals pageNum and the outer loop ends.
                        // With pageNum 3, the flag stays true after pages 1 and 2 and becomes
                        // false after page 3.
                        if (pageIndex >= pageNum)
                            flagbool = false;
                        else
                            flagbool = true;

                        if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detail_Inport")
                        {
                            // Records are built only from the rows of the current page, so each
                            // page's invoices are sent once, just before its files are written.
                            zlkz_je(dt, "qzsl1");
                            if (dt.Columns.Contains("发票类型"))
                            {
                                dt.Columns.Remove("发票类型");
                            }
                        }
                        else if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Detailform_Inport")
                        {
                            zlkz_je_DBTS(dt, "qzsl1");
                        }
                    }
                }

                // Counts only the rows in dt now: for paged tables that is the current database
                // page, not the whole table.
                int rows = dt.Rows.Count;//总记录数

                // Each XML file holds at most maxSize items: 50 for single-package declarations
                // and 500 otherwise.
                int maxSize = GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.SinglePackage ? 50 : 500;
                // Ceiling division. For example, 1201 rows with maxSize 500 needs 3 files holding
                // 500, 500 and 201 rows.
                int maxPageNum = rows % maxSize == 0 ? rows / maxSize : rows / maxSize + 1;
                // The loop runs until index reaches the file count of this page plus the files
                // already written. If both are zero it still runs once, so an empty table yields
                // one file. A later page with no rows yields no file. For example, pages of 1000
                // and 300 rows with maxSize 500 give files 1 and 2, then file 3.
                while (index < (maxPageNum + pageMaxNum == 0 ? 1 : maxPageNum + pageMaxNum))
                {
                    XmlDocument xmlObjTab = new XmlDocument();
                    xmlObjTab.AppendChild(xmlObjTab.CreateXmlDeclaration("1.0", "UTF-8", null));
                    XmlElement head = xmlObjTab.CreateElement("SWGW_PZXX");
                    // The root element carries an xsi:type attribute built from nodeName. The
                    // Total table uses a fixed HZXH type instead.
                    XmlAttribute type = xmlObjTab.CreateAttribute("xsi", "type", "http://www.w3.org/2001/XMLSchema-instance");
                    if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Total_Inport")
                    {
                        type.InnerText = "SWGW_PZXX_HZXH_TP";
                    }
                    else
                    {
                        type.InnerText = "SWGW_PZXX_" + nodeName + "_TP";
                    }
                    head.Attributes.Append(type);
                    head.SetAttribute("xmlns", "http://www.chinaport.gov.cn/dzbasp");
                    head.SetAttribute("xmlns:dzbasp", "http://www.chinaport.gov.cn/dzbasp");
                    head.SetAttribute("xmlns:GZDX", "http://www.chinaport.gov.cn/dzbasp");
                    XmlAttribute att1 = xmlObjTab.CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");

                    if ("DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName))
                    {
                        att1.InnerText = "http://www.chinaport.gov.cn/dzbasp SWGW_PZXX_HZXH_TP.xsd";
                    }
                    else
                    {
                        // For tables other than the Total table, dicBzds must hold dt.TableName,
                        // because the indexer throws when the key is missing. The same lookup
                        // names the saved file.
                        att1.InnerText = "http://www.chinaport.gov.cn/dzbasp SWGW_PZXX_" + dicBzds[dt.TableName] + "_TP.xsd";
                    }
                    head.Attributes.Append(att1);
                    head.SetAttribute("version", "1.0");
                    head.SetAttribute("sbversion", "1.0");
                    xmlObjTab.AppendChild(head);
                    XmlElement ywxx;
                    if ("DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName))
                    {
                        ywxx = xmlObjTab.CreateElement("HZXH_TP");
                    }
                    else
                    {
                        ywxx = xmlObjTab.CreateElement("SWGW_PZXX_" + nodeName + "_TP");
                    }
                    // Covers one chunk of maxSize rows for the current file. For example, at local
                    // file 1 with maxSize 500, j runs from 500 to 999.
                    for (int j = (index - pageMaxNum) * maxSize; j < (index - pageMaxNum + 1) * maxSize; j++)
                    {
                        XmlElement item;
                        if ("DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName))
                        {
                            item = xmlObjTab.CreateElement("HZXH");
                        }
                        else
                        {
                            item = xmlObjTab.CreateElement("SWGW_PZXX_" + nodeName + "_INFO");
                        }
                        // Past the last row the chunk stops. Only when dt has no rows at all is
                        // one empty item appended, so the file still holds a single blank item.
                        if (j >= rows)
                        {
                            if (rows != 0)
                                break;
                            else
                            {
                                ywxx.AppendChild(item);
                                break;
                            }
                        }
                        foreach (string colRefer in dicHeadTotab.Keys)
                        {
                            XmlElement ele = xmlObjTab.CreateElement(colRefer);
                            if (j >= rows)
                            {
                                ele.InnerText = "";
                            }
                            else
                            {

                                // When the mapped column is missing, continue skips the
                                // AppendChild below, so the element is left out of the item.
                                if (!dt.Columns.Contains(dicHeadTotab[colRefer]))
                                {
                                    ele.InnerText = "";
                                    continue;
                                }
                                DataColumn dataColumn = dt.Columns[dicHeadTotab[colRefer]];

                                // The else-if chain is ordered and the first match wins. A
                                // DateTime column with a value is always formatted here, before
                                // any of the name-based rules below.
                                if (dataColumn.DataType == typeof(DateTime) && dt.Rows[j][dataColumn.ColumnName].ToString() != "")
                                {
                                    ele.InnerText = Convert.ToDateTime(dt.Rows[j][dataColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else if ("SWGW_PZXX.CFRQ".Equals(colRefer) || "SWGW_PZXX.PZRQ".Equals(colRefer) || "SWGW_PZXX.ZBB.SBRQ".Equals(colRefer)
                                        || "TransMx.SBRQ".Equals(colRefer) || "JLDX.SBRQ".Equals(colRefer) || "DBTZS.CFRQ".Equals(colRefer) || "DBTZS.PCRQ".Equals(colRefer))
                                {
                                    if (dt.Rows[j][dataColumn.ColumnName].ToString() != "")
                                    {
                                        ele.InnerText = Convert.ToDateTime(dt.Rows[j][dataColumn.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    else
                                    {
                                        ele.InnerText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                }
                                else if (dt.Rows[j][dataColumn.ColumnName].ToString() == ""
                                        && ("BBBS".Equals(colRefer) || "CBOX_NDZJY".Equals(colRefer) || "DLD_YLDTYBH".Equals(colRefer) || "IssueAddress".Equals(colRefer)))
                                {
                                    ele.InnerText = defaultNodeValue;
                                }
                                else if ("CPBM".Equals(colRefer))
                                {
                                    // WLBM is preferred. If it is empty, YPBM and YHBHWLBM are
                                    // concatenated. If neither column exists, the element stays
                                    // empty.
                                    if (dt.Columns.Contains("WLBM") && dt.Rows[j]["WLBM"].ToString() != "")
                                    {
                                        ele.InnerText = dt.Rows[j]["WLBM"].ToString();
                                    }
                                    else if (dt.Columns.Contains("YPBM") && dt.Columns.Contains("YHBHWLBM"))
                                    {
                                        ele.InnerText = dt.Rows[j]["YPBM"].ToString() + dt.Rows[j]["YHBHWLBM"].ToString();
                                    }
                                }
                                else if ((dataColumn.ColumnName == "LRRQ" || dataColumn.ColumnName == "SBRQ") && dt.Rows[j][dataColumn.ColumnName].ToString() == "")
                                {
                                    // An empty LRRQ or SBRQ column becomes 9999-12-31 00:00:00.
                                    // Element names caught by the earlier date rule never reach
                                    // this one.
                                    ele.InnerText = Convert.ToDateTime("9999-12-31 00:00:00").ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else if (dataColumn.ColumnName == "KJNY" && dt.Rows[j][dataColumn.ColumnName].ToString() == "")
                                {
                                    ele.InnerText = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                else if (dataColumn.ColumnName == "BM" && "CLBM".Equals(colRefer))
                                {
                                    // The element named CLBM is filled from column BM through
                                    // dicCountry. A BM code that is not in the lookup gives an
                                    // empty element.
                                    if (dicCountry != null && dicCountry.Keys.Contains(dt.Rows[j][dataColumn.ColumnName].ToString()))
                                    {
                                        ele.InnerText = dicCountry[dt.Rows[j][dataColumn.ColumnName].ToString()];
                                    }
                                    else
                                    {
                                        ele.InnerText = "";
                                    }
                                }
                                else if ("SWGW_PZXX.NSRXX.NSRJGMCSB".Equals(colRefer) && dt.Columns.Contains("NSRDZDAH"))
                                {
                                    ele.InnerText = dt.Rows[j]["NSRDZDAH"].ToString();
                                }
                                else if (dataColumn.ColumnName == "QZSL" && dt.Rows[j][dataColumn.ColumnName].ToString() == "")
                                {
                                    ele.InnerText = "0";
                                }
                                else if (dataColumn.ColumnName == "KJNY" && dt.Rows[j][dataColumn.ColumnName].ToString().Length == 4)
                                {
                                    ele.InnerText = dt.Rows[j][dataColumn.ColumnName].ToString().Substring(2);
                                }
                                else if (listCol.Contains(dataColumn.ColumnName) && dt.Rows[j][dataColumn.ColumnName].ToString() == "")
                                {
                                    if (dataColumn.DataType == typeof(System.DateTime))
                                    {
                                        ele.InnerText = Convert.ToDateTime("9999-12-31 00:00:00").ToString("yyyy-MM-dd HH:mm:ss");
                                    }
                                    else if (dataColumn.DataType == typeof(System.String))
                                    {
                                        ele.InnerText = "无";
                                    }
                                    else if (dataColumn.DataType == typeof(System.Decimal))
                                    {
                                        ele.InnerText = "0";
                                    }
                                }
                                else if (dataColumn.DataType == typeof(System.DateTime) && dt.Rows[j][dataColumn.ColumnName].ToString() == "")
                                {
                                    ele.InnerText = "9999-12-31 00:00:00";
                                }
                                else if (dt.TableName == "DralaRa_Sys_Data_Vat_Count_Total_Inport" && dataColumn.ColumnName.ToLower() == "chanpinarray")
                                {
                                    // For the Total table an empty or whitespace chanpinarray
                                    // value is written as "0".
                                    if (string.IsNullOrWhiteSpace(dt.Rows[j][dataColumn.ColumnName].ToString()))
                                    {
                                        ele.InnerText = "0";
                                    }
                                    else
                                    {
                                        ele.InnerText = dt.Rows[j][dataColumn.ColumnName].ToString();
                                    }
                                }
                                else
                                {
                                    ele.InnerText = dt.Rows[j][dataColumn.ColumnName].ToString();
                                }
                            }
                            item.AppendChild(ele);
                        }
                        // Each item of the Total and Detail tables also gets a CHANPINZBS element
                        // holding an upper-cased MD5 of nsrdj_no followed by mxlx, cut to at most
                        // 100 characters.
                        if ("DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName) || "DralaRa_Sys_Data_Vat_Count_Detail_Inport".Equals(dt.TableName))
                        {
                            XmlElement products = xmlObjTab.CreateElement("CHANPINZBS");
                            string mxlx = "A";
                            // mxlx stays "A" unless _sbtype is "1.0" and the Total or Detailform
                            // table has data. In that case it becomes the rounded total from
                            // GetCkAmt, such as "1234.50". These counts are queried again for
                            // every item.
                            if (_sbtype == "1.0")
                            {
                                if (tools.GetDataAmount("DralaRa_Sys_Data_Vat_Count_Total_Inport") > 0 ||
                                    tools.GetDataAmount("DralaRa_Sys_Data_Vat_Count_Detailform_Inport") > 0)
                                {
                                    mxlx = GetCkAmt(sb_ym, sb_pc);
                                }
                            }
                            string sig = nsrdj_no + mxlx;
                            sig = CommonFunctions.StringToMD5Hash(sig, 0).ToUpper();
                            sig = sig.Length > 100 ? sig.Substring(0, 100) : sig;
                            products.InnerText = sig;
                            item.AppendChild(products);
                        }
                        ywxx.AppendChild(item);
                    }
                    string filenm = string.Empty;
                    head.AppendChild(ywxx);
                    string tabnm = dt.TableName;

                    if ("DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName))
                    {
                        filenm = "SWGW_PZXX_HZXH.XML";
                    }
                    else
                    {
                        // Files are numbered with the running index, padded to four digits; for
                        // example, index 0 gives SWGW_PZXX_<code>_INF_0001.XML. The Total table
                        // always uses one fixed file name.
                        filenm = "SWGW_PZXX_" + dicBzds[tabnm] + "_INF_" + (index + 1).ToString().PadLeft(4, '0') + ".XML";
                    }
                    // Joins the folder and file name with a backslash, so localPath is expected
                    // without a trailing separator.
                    xmlObjTab.Save(localPath + @"\" + filenm);

                    // Only files from tables other than the Total table are listed in the caller's
                    // manifest, as UPLOAD_INFO elements under gridNode.
                    if (!"DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName))
                    {
                        string nodeNm = string.Empty;
                        if (dicBzds.Keys.Contains(tabnm))
                        {
                            nodeNm = dicBzds[tabnm];
                        }

                        XmlElement fileHead = xmlObj.CreateElement("UPLOAD_INFO");

                        Dictionary<string, string> nods = new Dictionary<string, string>();

                        // FILE_NO uses the shared rowNo before incrementing it, so entries are
                        // numbered 0001, 0002 and so on across all calls that share the counter.
                        nods.Add("FILE_NO", (rowNo++).ToString().PadLeft(4, '0'));

                        nods.Add("BTYPE", nodeNm);

                        nods.Add("NAME", filenm);
                        if (!"DralaRa_Sys_Data_Vat_Count_Total_Inport".Equals(dt.TableName))
                        {
                            // COUNT holds the file's running number, index + 1, which matches the
                            // number in its file name.
                            nods.Add("COUNT", (index + 1).ToString());
                        }

                        foreach (string nod in nods.Keys)
                        {
                            XmlElement ele = xmlObj.CreateElement(nod);
                            ele.InnerText = nods[nod];
                            fileHead.AppendChild(ele);
                        }

                        gridNode.AppendChild(fileHead);
                    }
                    index++;
                }
                // For paged tables the loop runs again to fetch the next database page. Otherwise
                // this single pass is the only one.
                if (!flagbool)
                {
                    break;
                }
                else
                    continue;
            } while (true);
        }


    

        /// <summary>
        /// 增量开戳-发票: sends one amount record per invoice row of the statistics page (as 011's
        /// DeclarationDataLogic.ExportInvoices, which its Create_NewtabXmlWM calls at the same place).
        /// </summary>
        public void zlkz_je(DataTable dt, string flag)
        {
            // Each row must have the gfsbh, fphm, je, sl and dzfp_no columns, because they are
            // read by name. An empty table sends nothing.
            if (dt.Rows.Count > 0)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(BuildInvoiceRecord(Convert.ToString(dt.Rows[i]["gfsbh"]), Convert.ToString(dt.Rows[i]["fphm"]),
                        Convert.ToString(dt.Rows[i]["je"]), Convert.ToString(dt.Rows[i]["sl"]), flag, Convert.ToString(dt.Rows[i]["dzfp_no"])));
                }
                // Extra records from the socket call are added only when the feature flag is on
                // and at least one row has a non-empty dzfp_no. A null reply adds nothing.
                if (GlobalSystemParam.IsHaveDZPDFunction && dt.Select("dzfp_no <> ''").Any())
                {
                    // The request text joins the fields SbYm and SbPc directly, with no separator.
                    List<string> datatopt = _socket.GetDzfpUpdateAddForJH(true, true, "0077", "1", string.Format("method=Web.Sbhz.wmhz_pro&nsrsbh={0}", string.Concat(SbYm, SbPc)), false, "", "");
                    if (datatopt != null)
                    {
                        list.AddRange(datatopt);
                    }
                }
                // All of the page's records are passed to declarationDataOperate in one call.
                declarationDataOperate.ExcuteSql(list);
            }
        }

        /// <summary>
        /// 增量开戳 jhfpd地方特色 (as 011's DeclarationDataLogic.ExportDbtsInvoices).
        /// </summary>
        public void zlkz_je_DBTS(DataTable dt, string flag)
        {
            if (dt.Rows.Count > 0)
            {
                List<string> list = new List<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Passing an empty first argument makes BuildInvoiceRecord use its fphm form,
                    // and the empty dzfp_no means no extra segments are added. Only the fphm, je
                    // and sl columns are read.
                    list.Add(BuildInvoiceRecord(string.Empty, Convert.ToString(dt.Rows[i]["fphm"]), Convert.ToString(dt.Rows[i]["je"]),
                        Convert.ToString(dt.Rows[i]["sl"]), flag, ""));
                }
                declarationDataOperate.ExcuteSql(list);
            }
        }

        /// <summary>
        /// 增量开戳-发票 record of one invoice (as 011's DeclarationDataLogic.BuildInvoiceRecord).
        /// </summary>
        private string BuildInvoiceRecord(string fpcode_ID, string zyfp_no, string amt, string qnt, string flag, string dzfp_no)
        {
            // An empty fpcode_ID selects the fphm form; anything else selects the fpdm form, which
            // leaves zyfp_no out of this first segment. For example, flag "qzsl1", amt "100" and
            // zyfp_no "123" give method=odis.zy.fpzlcfsb_je&flag=qzsl1&je=100&fphm=123&.
            string result = fpcode_ID == string.Empty
                ? string.Concat("method=odis.zy.fpzlcfsb_je&flag=", flag, "&je=", amt, "&fphm=", zyfp_no, "&")
                : string.Concat("method=odis.zy.fpzlcfsb_je&flag=", flag, "&je=", amt, "&fpdm=", fpcode_ID, "&kprdm=(null)&");
            // Each enabled option appends more segments to the same string, and every segment ends
            // with "&" so the next one can follow it.
            if (GlobalSystemParam.CAGJCompanyUsing)
            {
                result = string.Concat(result, "jmbbh=4.0&flag=", flag, "&je=", amt, "&zyfphm=", zyfp_no, "&");
            }
            // Two segments are added for an invoice with a dzfp_no. The second passes qnt, not
            // amt, as its je value.
            if (GlobalSystemParam.IsHaveDZPDFunction && !string.IsNullOrEmpty(dzfp_no))
            {
                result = string.Concat(result, "method=odis.zy.dzzy_je&flag=", flag, "&je=", amt, "&dzfpid=", dzfp_no, "&");
                result = string.Concat(result, "jmbbh=1.1&flag=", flag, "&je=", qnt, "&dzfpid=", dzfp_no, "&");
            }
            return result;
        }

        /// <summary>
        /// 取汇总表里数据: the batch's je_total of YHSB_HZW_ZL rounded to two places, "0.00" when there is
        /// none (as 011's DeclarationDataLogic.GetCkAmt).
        /// </summary>
        public string GetCkAmt(string sb_ym, string sb_pc)
        {
            // Stays empty when the query returns no table or no rows, which leads to the "0.00"
            // result.
            string tempje = string.Empty;
            using (DataSet ds = SelectTtshzb(sb_ym, sb_pc))
            {
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    tempje = ds.Tables[0].Rows[0]["je_total"].ToString();
                }
            }
            if (!string.IsNullOrEmpty(tempje))
            {
                // Rounds half away from zero to two places; for example, " 12.345 " becomes
                // "12.35". A value that is not numeric makes Convert.ToDecimal throw.
                return decimal.Round(Convert.ToDecimal(tempje.Trim()), 2, MidpointRounding.AwayFromZero).ToString("0.00");
            }
            return "0.00";
        }
}
}
