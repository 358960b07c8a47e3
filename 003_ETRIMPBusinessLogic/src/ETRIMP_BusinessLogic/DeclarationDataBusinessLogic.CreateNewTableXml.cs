/*
 * Writes the rows of a DataTable to one or more XML files and records each written file as an item
 * in a separate checklist document. Rows go out in chunks of 50 when the declaration way is manual
 * and 500 otherwise, one file per chunk. For each chunk, the code builds a `paper` root with a
 * grid, maps output element names to source columns through `dic`, and fills each row with
 * formatted values or fixed defaults. For BL_FILE and BCK tables it also adds an AUTH hash to each
 * row. `rowNo` is passed by reference so checklist serial numbers continue across calls, and the
 * code also reads the shared members DsBicodeTypeInfo, SbType and GlobalSystemParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ETRIMP_Common;
using System.Xml;
using System.Data.OleDb;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
using ThoughtWorks.QRCode.Codec;
using Entities.MatchingDocuments;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Drawing.Imaging;
using ETRIMP_InterfaceClassLibraryLogic;
using EvmeBex;
using ExchangeRateEntities;
using Entities;

namespace ETRIMP_BusinessLogic
{
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 拼接生成xml格式申报文件
        /// </summary>
        /// <param name="localPath">文件根路径</param>
        /// <param name="xmlObj">要生成的xml对象</param>
        /// <param name="gridNode">grid内容节点</param>
        /// <param name="dt">数据表</param>
        public void Create_NewtabXml(string sb_ym, List<string> listCol, string nsrdj_no, string localPath, XmlDocument xmlObj, XmlElement gridNode, DataTable dt, Dictionary<string, string> dicBzds, Dictionary<string, string> dic, ref int rowNo, string nodeName)
        {
            // Maps each BG_CODE value to its YW_CODE, taken from the first table of
            // DsBicodeTypeInfo; it is filled only when `dic` has a BM072 key and is read when
            // BM072 values are written. Because Add is used, a repeated BG_CODE among those rows
            // throws an ArgumentException.
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            if (dic.Keys.Contains(FileEnum.FileEnum229.BM072))
            {
                if (DsBicodeTypeInfo != null && DsBicodeTypeInfo.Tables.Count > 0 && DsBicodeTypeInfo.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in DsBicodeTypeInfo.Tables[0].Rows)
                    {
                        dictionary.Add(dr[FileEnum.FileEnum229.BG_CODE].ToString(), dr[FileEnum.FileEnum229.YW_CODE].ToString());
                    }
                }
            }

            int len = dt.Rows.Count;
            // Example: 1234 rows with a non-manual way give maxlen 500, so filenum is 1234/500 = 2
            // plus 1 for the remainder, which makes 3. An exact 1000 rows gives 2.
            int maxlen = GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.Manual ? 50 : 500;
            int filenum = len % maxlen == 0 ? len / maxlen : len / maxlen + 1;
            int beginIndex = 0;
            // An empty table gives filenum 0, but the loop still runs once, so one file holding a
            // single empty row is still written.
            while (beginIndex < (filenum == 0 ? 1 : filenum))
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null)
                    );
                // A non-BL_FILE table needs an entry in dicBzds under its table name, because the
                // title lookup below indexes it directly.
                XmlElement eleXml = doc.CreateElement("paper");
                XmlAttribute attributeSize = doc.CreateAttribute("", "name", "");
                if (dt.TableName == FileEnum.FileEnum229.BL_FILE)
                {
                    attributeSize.InnerText = "ZB003";
                }
                else
                {
                    attributeSize.InnerText = nodeName + "_Zb";
                }
                eleXml.Attributes.Append(attributeSize);
                eleXml.SetAttribute("style", "");
                eleXml.SetAttribute("dataset", "");
                eleXml.SetAttribute("saveData", "");
                XmlAttribute attributeType = doc.CreateAttribute("", "title", "");
                if (FileEnum.FileEnum229.BL_FILE.Equals(dt.TableName))
                {
                    attributeType.InnerText = "申报单";
                }
                else
                {
                    attributeType.InnerText = dicBzds[dt.TableName];
                }
                eleXml.Attributes.Append(attributeType);
                eleXml.SetAttribute("style", "");
                eleXml.SetAttribute("dataset", "'");
                doc.AppendChild(eleXml);
                XmlElement gridElement;
                if (dt.TableName == FileEnum.FileEnum229.BL_FILE)
                {
                    gridElement = doc.CreateElement("grid");
                }
                else
                {
                    gridElement = doc.CreateElement(nodeName + "_Grid");
                }

                #region 根据不同类型生成不同数据节点名字
                // Maps each output element name to the source column name in `dic`. It is rebuilt
                // for every chunk, and a repeated element name makes Add throw.
                Dictionary<string, string> fileField = new Dictionary<string, string>();
                string[] keys = new string[dic.Keys.Count];
                dic.Keys.CopyTo(keys, 0);
                foreach (string key in keys)
                {

                    // When IsSelnoLixAI is set, the first column of the table is also emitted under
                    // AOS; the ContainsKey guard adds it only once per map.
                    if (GlobalSystemParam.IsSelnoLixAI && !fileField.ContainsKey(FileEnum.FileEnum229.AOS))
                        fileField.Add(FileEnum.FileEnum229.AOS, dt.Columns[0].ColumnName);
                    // Special pairs of table and key are written under a different element name.
                    // BZD023 tables run the name through ReturnField, except under the
                    // ZheJiang_Three version. Every other key uses editTxt of its column name.
                    if (FileEnum.FileEnum229.BCK.Equals(dt.TableName) && FileEnum.FileEnum229.TYKYZYJGTYH.Equals(key))
                        fileField.Add(FileEnum.FileEnum229.BM076, dic[key]);
                    else if (FileEnum.FileEnum229.BC.Contains(dt.TableName) && FileEnum.FileEnum229.BC014.Equals(key))
                        fileField.Add(FileEnum.FileEnum229.BC012, dic[key]);
                    else if (FileEnum.FileEnum229.BB.Equals(dt.TableName) && FileEnum.FileEnum229.BB021.Equals(key))
                        fileField.Add(FileEnum.FileEnum229.BB011, dic[key]);
                    else if (FileEnum.FileEnum229.BZD023.Equals(dt.TableName))
                    {
                        if (GlobalSystemParam.DeclareFeldVerwirrung != CommonEnum.FeldVerwirrungVersion.ZheJiang_Three)
                            fileField.Add(ReturnField(editTxt(dic[key]), false), dic[key]);
                        else
                            fileField.Add(editTxt(dic[key]), dic[key]);
                    }
                    else
                        fileField.Add(editTxt(dic[key]), dic[key]);
                }
                #endregion

                // j covers this chunk's slice of rows. For example, chunk index 2 with maxlen 500
                // covers rows 1000 to 1499 and stops early at the end of the table.
                for (int j = beginIndex * maxlen; j < (beginIndex + 1) * maxlen; j++)
                {
                    XmlElement rowElement;
                    if (dt.TableName == FileEnum.FileEnum229.BL_FILE)
                    {
                        rowElement = doc.CreateElement("row");
                    }
                    else
                    {
                        rowElement = doc.CreateElement(nodeName + "_Row");
                    }
                    // Past the last row the loop stops. When the table is empty, one empty row
                    // element is kept so the grid is not empty.
                    if (j >= len)
                    {
                        if (len == 0)
                            gridElement.AppendChild(rowElement);
                        break;
                    }
                    // Emits one child element per mapping for the current row, in the order of the
                    // map's keys.
                    foreach (string key in fileField.Keys)
                    {
                        XmlElement subNode = doc.CreateElement(key);
                        if (j >= len)
                        {
                            subNode.InnerText = "";
                        }
                        else if (dt.Columns.Contains(fileField[key]))
                        {
                            DataColumn dc = dt.Columns[fileField[key]];
                            // A non-empty DateTime column is always formatted with
                            // StringEnum.TypeString, before any key-specific rule is tried.
                            if (dc.DataType == typeof(DateTime) && dt.Rows[j][dc.ColumnName].ToString() != "")
                            {
                                subNode.InnerText = Convert.ToDateTime(dt.Rows[j][dc.ColumnName]).ToString(StringEnum.TypeString);
                            }
                            else if (key == FileEnum.FileEnum229.LIULISHIJIAN || key == FileEnum.FileEnum229.SB_CJSJ || key == FileEnum.FileEnum229.SB_SBSJ || key == FileEnum.FileEnum229.BB078 || key == FileEnum.FileEnum229.BLRQ
                                || key == FileEnum.FileEnum229.RGZYRQ || key == FileEnum.FileEnum229.FPRQ)
                            {
                                // For this group of time keys, an empty value is replaced with the
                                // current time in the same format.
                                if (dt.Rows[j][dc.ColumnName].ToString() != "")
                                    subNode.InnerText = Convert.ToDateTime(dt.Rows[j][dc.ColumnName]).ToString(StringEnum.TypeString);
                                else
                                    subNode.InnerText = DateTime.Now.ToString(StringEnum.TypeString);
                            }
                            else
                            {
                                // An empty year, month or serial key is written as the
                                // BMY0000000000 constant.
                                if (dt.Rows[j][dc.ColumnName].ToString() == "" && (key == FileEnum.FileEnum229.RK_NIAN || key == FileEnum.FileEnum229.RK_YUE || key == FileEnum.FileEnum229.RK_SERIAL))
                                {
                                    subNode.InnerText = FileEnum.FileEnum229.BMY0000000000;
                                }
                                else if (key == FileEnum.FileEnum229.BZ047)
                                {
                                    // BZ047 prefers a non-empty TSXY value. Otherwise it joins
                                    // GUOJIAQUYU and BZ047 when both columns exist, and if neither
                                    // applies the element keeps empty text.
                                    if (dt.Columns.Contains(FileEnum.FileEnum229.TSXY) && dt.Rows[j][FileEnum.FileEnum229.TSXY].ToString() != "")
                                        subNode.InnerText = dt.Rows[j][FileEnum.FileEnum229.TSXY].ToString();
                                    else if (dt.Columns.Contains(FileEnum.FileEnum229.GUOJIAQUYU) && dt.Columns.Contains(FileEnum.FileEnum229.BZ047))
                                        subNode.InnerText = dt.Rows[j][FileEnum.FileEnum229.GUOJIAQUYU].ToString() + dt.Rows[j][FileEnum.FileEnum229.BZ047].ToString();
                                }
                                else if (dc.ColumnName == FileEnum.FileEnum229.YSXMHH && dt.TableName == FileEnum.FileEnum229.BD01 && dt.Rows[j][dc.ColumnName].ToString() == "")
                                {
                                    // An empty YSXMHH in a BD01 table becomes 2000-01-01,
                                    // formatted with StringEnum.TypeString.
                                    subNode.InnerText = Convert.ToDateTime("2000-01-01").ToString(StringEnum.TypeString);
                                }
                                else
                                {
                                    // The branches below are tried in order and the first match
                                    // wins. For example, an empty BG025 column that is also in
                                    // listCol gets the formatted 2000-01-01 date here and never
                                    // reaches the listCol defaults.
                                    if ((dc.ColumnName == FileEnum.FileEnum229.BG025 || dc.ColumnName == FileEnum.FileEnum229.CK001) && dt.Rows[j][dc.ColumnName].ToString() == "")
                                    {
                                        subNode.InnerText = Convert.ToDateTime("2000-01-01").ToString(StringEnum.TypeString);
                                    }
                                    else if (dc.ColumnName == FileEnum.FileEnum229.BLSJ && dt.Rows[j][dc.ColumnName].ToString() == "")
                                    {
                                        subNode.InnerText = DateTime.Now.ToString(StringEnum.TypeString);
                                    }
                                    else if (dc.ColumnName == FileEnum.FileEnum229.Bl_DATE && dt.TableName == FileEnum.FileEnum229.BL_FILE && dt.Rows[j][dc.ColumnName].ToString() == "")
                                    {
                                        subNode.InnerText = Convert.ToDateTime("2000-01-01").ToString(StringEnum.TypeString);
                                    }
                                    else if (dc.ColumnName == FileEnum.FileEnum229.BG_CODE && key == FileEnum.FileEnum229.BM072)
                                    {
                                        // Translates the row's BG_CODE through the BG_CODE to
                                        // YW_CODE map. A code that is not in the map is written as
                                        // empty text.
                                        if (dictionary.ContainsKey(dt.Rows[j][dc.ColumnName].ToString()))
                                        {
                                            subNode.InnerText = dictionary[dt.Rows[j][dc.ColumnName].ToString()];
                                        }
                                        else
                                        {
                                            subNode.InnerText = "";
                                        }
                                    }
                                    else if ((key == FileEnum.FileEnum229.BM121 || key == FileEnum.FileEnum229.BM012) && dt.Columns.Contains(FileEnum.FileEnum229.ZLEIBIE))
                                    {
                                        // BM121 and BM012 take the ZLEIBIE value of the row
                                        // instead of their mapped column, but only when ZLEIBIE
                                        // exists.
                                        subNode.InnerText = dt.Rows[j][FileEnum.FileEnum229.ZLEIBIE].ToString();
                                    }
                                    else if (key == FileEnum.FileEnum229.NICKNAME && dt.Rows[j][dc.ColumnName].ToString() == "")
                                    {
                                        // An empty NICKNAME value falls back to the YIJIANGUOZU
                                        // constant.
                                        subNode.InnerText = FileEnum.FileEnum229.YIJIANGUOZU;
                                    }
                                    else if (dc.ColumnName == FileEnum.FileEnum229.HS009 && dt.Rows[j][dc.ColumnName].ToString() == "")
                                    {
                                        // An empty HS009 value falls back to the SPZONGLILUONGWEN
                                        // constant.
                                        subNode.InnerText = FileEnum.FileEnum229.SPZONGLILUONGWEN;
                                    }
                                    else if (listCol.Contains(dc.ColumnName) && dt.Rows[j][dc.ColumnName].ToString() == "")
                                    {
                                        // An empty column listed in listCol gets a default by
                                        // type: a formatted 2000-01-01 for DateTime, "000" for
                                        // string and "0" for decimal. Any other type leaves the
                                        // text empty.
                                        if (dc.DataType == typeof(DateTime))
                                        {
                                            subNode.InnerText = Convert.ToDateTime("2000-01-01").ToString(StringEnum.TypeString);
                                        }
                                        else if (dc.DataType == typeof(string))
                                        {
                                            subNode.InnerText = "000";
                                        }
                                        else if (dc.DataType == typeof(decimal))
                                        {
                                            subNode.InnerText = "0";
                                        }
                                    }
                                    else if (dc.DataType == typeof(DateTime) && dt.Rows[j][dc.ColumnName].ToString() == "")//时间空值赋值2000-01-01
                                    {
                                        // This default is the literal "2000-01-01" and is not run
                                        // through StringEnum.TypeString as the other date defaults
                                        // are.
                                        subNode.InnerText = "2000-01-01";
                                    }
                                    else if (dt.TableName == FileEnum.FileEnum229.BL_FILE && dc.ColumnName.ToLower() == "bm068")
                                    {
                                        //补录：包装种类数量不能为空字符串
                                        if (string.IsNullOrWhiteSpace(dt.Rows[j][dc.ColumnName].ToString()))
                                        {
                                            subNode.InnerText = "0";
                                        }
                                        else
                                        {
                                            subNode.InnerText = dt.Rows[j][dc.ColumnName].ToString();
                                        }
                                    }
                                    else
                                    {
                                        subNode.InnerText = dt.Rows[j][dc.ColumnName].ToString();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When the mapped column is not in the table, continue skips the
                            // append, so the element is left out of the row entirely rather than
                            // written empty.
                            subNode.InnerText = "";
                            continue;
                        }

                        rowElement.AppendChild(subNode);
                    }
                    // Rows of BL_FILE and BCK tables get an AUTH element after all the field
                    // elements.
                    if (FileEnum.FileEnum229.BL_FILE.Equals(dt.TableName) || FileEnum.FileEnum229.BCK.Equals(dt.TableName))
                    {

                        #region 校验码
                        XmlElement subNode = doc.CreateElement(FileEnum.FileEnum229.AUTH);
                        // The hash input is the tax registration number followed by KONGZHI. For
                        // the Sb_ZhongXi type, the value from GetUsdAmt for the period is used
                        // instead.
                        string shuxing = FileEnum.FileEnum229.KONGZHI;
                        if (SbType == CommonEnum.SbType.Sb_ZhongXi)
                            shuxing = GetUsdAmt(sb_ym);
                        string str = nsrdj_no + shuxing;
                        str = CommonFunctions.StringToMD5Hash(str, 0);
                        // The hash is cut to at most 100 characters and written in upper case.
                        str = str.Length > 100 ? str.Substring(0, 100) : str;
                        subNode.InnerText = str.ToUpper();
                        rowElement.AppendChild(subNode);
                        #endregion

                    }
                    gridElement.AppendChild(rowElement);
                }

                #region 操作文件（暂时使用普通的xml文件操作方式保存文件）
                string fullPath = string.Empty;
                // The grid is attached to the root only after all of its rows are built.
                eleXml.AppendChild(gridElement);
                string bzdsKey = dt.TableName;

                // BGP18 and BGP25OR26OR27 tables look up their label in dicBzds under alternative
                // keys. The same key is used for the file name and for the checklist label.
                if (dt.TableName == FileEnum.FileEnum229.BGP18)
                    bzdsKey = FileEnum.FileEnum229.BGP18BZD023;
                if (dt.TableName == FileEnum.FileEnum229.BGP25OR26OR27)
                    bzdsKey = FileEnum.FileEnum229.BGP25OR26OR27BZD023;
                // A split non-BL_FILE table gets a 4-digit chunk number in its name, so chunk
                // index 2 gives "0003". An unsplit table ends in XML0000. BL_FILE always uses the
                // fixed BD06XML name.
                if (filenum > 1 && dt.TableName != FileEnum.FileEnum229.BL_FILE)//分割
                    fullPath = FileEnum.FileEnum229.BD01 + dicBzds[bzdsKey] + FileEnum.FileEnum229.XML + (beginIndex + 1).ToString().PadLeft(4, '0') + FileEnum.FileEnum229.JIN;
                else if (dt.TableName == FileEnum.FileEnum229.BL_FILE)
                    fullPath = FileEnum.FileEnum229.BD06XML;
                else
                    fullPath = FileEnum.FileEnum229.BD01 + dicBzds[bzdsKey] + FileEnum.FileEnum229.XML0000;

                // The save path is plain string concatenation of localPath, PATH and the file
                // name.
                doc.Save(localPath + FileEnum.FileEnum229.PATH + fullPath);
                #endregion

                #region 核对清单

                // Each saved file except BL_FILE adds one BG_ITEM to the checklist grid passed in
                // `gridNode`, using the shared `xmlObj` document.
                if (!FileEnum.FileEnum229.BL_FILE.Equals(dt.TableName))
                {
                    //核对清单生成 除报关单头
                    string bzms = string.Empty;
                    // If dicBzds has no entry for the key, the label stays empty.
                    if (dicBzds.Keys.Contains(bzdsKey))
                    {
                        bzms = dicBzds[bzdsKey];
                    }

                    XmlElement childElement = xmlObj.CreateElement(FileEnum.FileEnum229.BG_ITEM);
                    Dictionary<string, string> temp = new Dictionary<string, string>();
                    // Post-increment writes the current number padded to 4 digits, so 7 becomes
                    // "0007", and the caller's rowNo moves on to 8 for the next item.
                    temp.Add(FileEnum.FileEnum229.SERIAL, rowNo++.ToString().PadLeft(4, '0'));
                    temp.Add(FileEnum.FileEnum229.BG_BIAOZHI, bzms);
                    temp.Add(FileEnum.FileEnum229.BG_FILE_NAME, fullPath);

                    // The content number is the 1-based chunk number for a split file and the
                    // YIJIANGUOZU constant otherwise.
                    if (filenum > 1 && dt.TableName != FileEnum.FileEnum229.BL_FILE)
                        temp.Add(FileEnum.FileEnum229.BG_CONT_NUM, (beginIndex + 1).ToString());
                    else
                        temp.Add(FileEnum.FileEnum229.BG_CONT_NUM, FileEnum.FileEnum229.YIJIANGUOZU);
                    // Each pair becomes a child element of the BG_ITEM, named by its key and
                    // holding the value as text.
                    foreach (var item in temp.Keys)
                    {
                        XmlElement gridSubElement = xmlObj.CreateElement(item);
                        gridSubElement.InnerText = temp[item];
                        childElement.AppendChild(gridSubElement);
                    }
                    gridNode.AppendChild(childElement);
                }
                #endregion
                // Moves on to the next chunk, which builds a fresh XmlDocument.
                beginIndex++;
            }
        }

        /// <summary>
        /// 根据字段对照字典返回对应的字段名，无对照时返回原字段名
        /// </summary>
        /// <param name="key">字段名</param>
        /// <param name="isFk">是否取反向对照</param>
        /// <returns>对照后的字段名</returns>
        public string ReturnField(string key, bool isFk)
        {
            // Looks up the field-name map that ReturnHzFieldDic returns for the given direction. A
            // name with no entry comes back unchanged.
            Dictionary<string, string> fieldDic = ReturnHzFieldDic(isFk);
            if (fieldDic.ContainsKey(key))
                return fieldDic[key];
            return key;
        }
    }
}
