/*
 * Writes status updates to the database and builds a declaration XML file from a DataSet. The two
 * update methods put SQL text together from fragments returned by CryptoHelpers.DecryptString and
 * run it through dataOperate.ExecuteSql. CreateNewXMLWM builds the XML document: a declaration, a
 * root element with fixed and prefixed attributes, a header element of name/value children, and a
 * container element. For each qualifying table it gets a field map and a flagged-field list from
 * Get_Control_By_NameWM (which reads rows through QueryControlData), then passes them to
 * Create_NewtabXmlWM to add that table's content. It updates a count in the header and saves the
 * file again after every table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using ETRIMP_Common;
using CryptoUtilities;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 获取指定字段组成的条件数组
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public string[] GetConditions(string flag)
        {
            string[] conditionList = null;
            // Returns the comma-separated parts of flag, one element each; an empty flag gives
            // one empty element, and a null flag throws.
            conditionList = flag.Split(',');
            return conditionList;
        }

        /// <summary>
        /// 更新抄表标志
        /// </summary>
        public void Upd_cmdy_flag(string tabName, string sb_ym, string sb_pc)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(CryptoHelpers.DecryptString(67402));
            strSql.Append(tabName);
            strSql.Append(CryptoHelpers.DecryptString(67422));
            strSql.Append(CryptoHelpers.DecryptString(67436));
            strSql.Append(CryptoHelpers.DecryptString(67468));
            strSql.Append(CryptoHelpers.DecryptString(30636));
            // Single quotes in sb_ym and sb_pc are doubled, the SQL escape for a quote inside a
            // string literal, so O'K becomes O''K; a null value becomes an empty string. tabName,
            // appended above, is used as given.
            strSql.Append(CryptoHelpers.DecryptString(67578) + (sb_ym ?? string.Empty).Replace("'", "''") + CryptoHelpers.DecryptString(24214) + (sb_pc ?? string.Empty).Replace("'", "''") + CryptoHelpers.DecryptString(1654));
            strSql.Append(CryptoHelpers.DecryptString(67638));
            // The whole statement is run in one call, and no result is read back.
            dataOperate.ExecuteSql(strSql.ToString());
        }

        /// <summary>
        /// 更新审核状态
        /// </summary>
        public void Upd_cksh_flag()
        {
            // Two statements are built into one buffer. They differ only in the fragments appended
            // at 53 and 63, and both are sent in the single ExecuteSql call at the end.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(CryptoHelpers.DecryptString(67402));
            strSql.Append(CryptoHelpers.DecryptString(67648));
            strSql.Append(CryptoHelpers.DecryptString(67422));
            strSql.Append(CryptoHelpers.DecryptString(67436));
            strSql.Append(CryptoHelpers.DecryptString(67468));
            strSql.Append(CryptoHelpers.DecryptString(30636));
            strSql.Append(CryptoHelpers.DecryptString(67678));
            strSql.Append(CryptoHelpers.DecryptString(67712));
            // SbType picks one of two fragments: qykjj takes the first and every other value takes
            // the second. The same choice is repeated for the second statement.
            strSql.Append(SbType == CommonEnum.SbType.qykjj ? CryptoHelpers.DecryptString(67754) : CryptoHelpers.DecryptString(67726));
            strSql.Append(CryptoHelpers.DecryptString(67638));
            // The second statement begins here, right after the first, with no separator beyond
            // what the fragments contain.
            strSql.Append(CryptoHelpers.DecryptString(67402));
            strSql.Append(CryptoHelpers.DecryptString(67776));
            strSql.Append(CryptoHelpers.DecryptString(67422));
            strSql.Append(CryptoHelpers.DecryptString(67436));
            strSql.Append(CryptoHelpers.DecryptString(67468));
            strSql.Append(CryptoHelpers.DecryptString(30636));
            strSql.Append(CryptoHelpers.DecryptString(67678));
            strSql.Append(CryptoHelpers.DecryptString(67712));
            strSql.Append(SbType == CommonEnum.SbType.qykjj ? CryptoHelpers.DecryptString(67754) : CryptoHelpers.DecryptString(67726));
            strSql.Append(CryptoHelpers.DecryptString(67638));
            dataOperate.ExecuteSql(strSql.ToString());

        }

        /// <summary>
        /// 创建新的xml文件
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        /// <param name="nsrdj_no"></param>
        /// <param name="cpname"></param>
        /// <param name="ds_sb"></param>
        /// <param name="path"></param>
        public void CreateNewXMLWM(string sb_ym, string sb_pc, string nsrdj_no, string cpname, DataSet ds_sb, string path, string fbName, string XmlName,string sbType)
        {
            // These locals sit outside the try so the loop below can reuse them on every table.
            XmlElement childElement = null;
            List<string> spflList = null;
            Dictionary<string, string> spflTabName = null;
            XmlNode childNodesCollection = null;
            try
            {
                // A null or table-less DataSet returns before the directory or any file is
                // created.
                if (ds_sb == null || ds_sb.Tables.Count == 0) return;
                string xmlFilePath = path;
                /*如果目录不存在则创建*/
                if (!System.IO.Directory.Exists(xmlFilePath)) System.IO.Directory.CreateDirectory(xmlFilePath);
                /*创建XML文件对象*/
                XmlDocument xmlDcoument = new XmlDocument();
                // The declaration is appended first so it comes before the root element in the
                // saved output.
                xmlDcoument.AppendChild(xmlDcoument.CreateXmlDeclaration(CryptoHelpers.DecryptString(45104), CryptoHelpers.DecryptString(45114), null));

                #region 创建主节点

                /*主节点*/
                XmlElement mainElement = (XmlElement)xmlDcoument.CreateElement(CryptoHelpers.DecryptString(45128));
                // The three-argument CreateAttribute takes a prefix, a local name and a namespace
                // URI, giving a prefixed attribute. Its value wraps fbName between two fragments.
                XmlAttribute attribute = (XmlAttribute)xmlDcoument.CreateAttribute(CryptoHelpers.DecryptString(45142), CryptoHelpers.DecryptString(45152), CryptoHelpers.DecryptString(45164));
                attribute.InnerText = CryptoHelpers.DecryptString(45226) + fbName + CryptoHelpers.DecryptString(45238);
                mainElement.Attributes.Append(attribute);

                mainElement.SetAttribute(CryptoHelpers.DecryptString(45258), CryptoHelpers.DecryptString(45268));
                mainElement.SetAttribute(CryptoHelpers.DecryptString(45284), CryptoHelpers.DecryptString(45268));
                mainElement.SetAttribute(CryptoHelpers.DecryptString(45298), CryptoHelpers.DecryptString(45268));
                XmlAttribute attribute1 = (XmlAttribute)xmlDcoument.CreateAttribute(CryptoHelpers.DecryptString(45142), CryptoHelpers.DecryptString(45312), CryptoHelpers.DecryptString(45164));
                // XmlName is a format string whose {0} is filled with fbName. For example, "A_{0}"
                // with fbName "B" gives "A_B". The same formatted name is used as the saved file
                // name.
                attribute1.InnerText = CryptoHelpers.DecryptString(45344) + string.Format(XmlName, fbName) + CryptoHelpers.DecryptString(45422);
                mainElement.Attributes.Append(attribute1);

                mainElement.SetAttribute(CryptoHelpers.DecryptString(45434), CryptoHelpers.DecryptString(45448));
                mainElement.SetAttribute(CryptoHelpers.DecryptString(45524), CryptoHelpers.DecryptString(45546));
                // This becomes the document element. A document takes only one, so every later
                // element is added beneath it.
                xmlDcoument.AppendChild(mainElement);

                #endregion

                /*技术说明节点*/
                XmlElement itechnologyElement = (XmlElement)xmlDcoument.CreateElement(CryptoHelpers.DecryptString(45632));
                // The loop at 138 turns each entry into one child element, named by its key and
                // holding its value. Add throws if two keys are the same.
                Dictionary<string, string> dic_itechnology = new Dictionary<string, string>();
                dic_itechnology.Add(CryptoHelpers.DecryptString(45644), CryptoHelpers.DecryptString(28696));
                dic_itechnology.Add(CryptoHelpers.DecryptString(45656), "");
                dic_itechnology.Add(CryptoHelpers.DecryptString(45666), nsrdj_no);
                dic_itechnology.Add(CryptoHelpers.DecryptString(45682), cpname);
                dic_itechnology.Add(CryptoHelpers.DecryptString(45696), DateTime.Now.ToString(CryptoHelpers.DecryptString(45708)));

                // When sb_ym is null or empty, the current date formatted by a fragment is used
                // instead. The next line needs at least six characters, or Substring throws. For
                // example, "202403" becomes "2024" + fragment + "03" + fragment.
                string ksrq = string.IsNullOrEmpty(sb_ym) ? DateTime.Now.ToString(CryptoHelpers.DecryptString(67806)) : sb_ym;
                ksrq = ksrq.Substring(0, 4) + CryptoHelpers.DecryptString(45732) + ksrq.Substring(4, 2) + CryptoHelpers.DecryptString(45738);
                dic_itechnology.Add(CryptoHelpers.DecryptString(45748), ksrq);
                // The end date is ksrq parsed by Convert.ToDateTime, plus one month, minus one
                // day. If ksrq parses to the first of a month, this gives that month's last day,
                // e.g. 1 Feb 2024 gives 29 Feb 2024.
                dic_itechnology.Add(CryptoHelpers.DecryptString(45762), Convert.ToDateTime(ksrq).AddMonths(1).AddDays(-1).ToString(CryptoHelpers.DecryptString(45708)));
                dic_itechnology.Add(CryptoHelpers.DecryptString(45776), sb_pc);
                dic_itechnology.Add(CryptoHelpers.DecryptString(45088), "");

                foreach (string key in dic_itechnology.Keys)
                {
                    // CreateElement throws if a key is not a valid XML name.
                    childElement = (XmlElement)xmlDcoument.CreateElement(key);
                    childElement.InnerText = dic_itechnology[key];
                    itechnologyElement.AppendChild(childElement);
                }

                mainElement.AppendChild(itechnologyElement);
                // The container is attached before it is filled. Create_NewtabXmlWM appends each
                // table's elements to it.
                XmlElement receiptsElement = (XmlElement)xmlDcoument.CreateElement(CryptoHelpers.DecryptString(45788));
                mainElement.AppendChild(receiptsElement);
                {
                    // Count starts at 1. Each Create_NewtabXmlWM call returns the value fed into
                    // the next one, so numbering runs on across tables.
                    int Count = 1;
                    {
                        /*存放表code对应的表名*/
                        Dictionary<string, string> dic_deicTabName = Get_NewbzdsDm_List(CryptoHelpers.DecryptString(28482), CryptoHelpers.DecryptString(45816));
                        {
                            // This maps table names to the sbbbs value passed to
                            // Create_NewtabXmlWM.
                            Dictionary<string, string> newdic_zhsbmx = Get_NewbzdsDm_List(CryptoHelpers.DecryptString(28482), CryptoHelpers.DecryptString(45834));
                            {
                                // sbbbs is not reset inside the loop. A table missing from
                                // newdic_zhsbmx gets the previous table's value, or an empty
                                // string if it is the first.
                                string sbbbs = string.Empty;
                                foreach (DataTable dtSb in ds_sb.Tables)
                                {
                                    DataTable dt_sb = dtSb;
                                    // A table is skipped unless its name is a key of
                                    // dic_deicTabName or equals one fixed name.
                                    if (!dic_deicTabName.Keys.Contains(dt_sb.TableName)
                                        && CryptoHelpers.DecryptString(24328) != dt_sb.TableName)
                                    {
                                        continue;
                                    }
                                    if (newdic_zhsbmx.Keys.Contains(dt_sb.TableName))
                                    {
                                        sbbbs = newdic_zhsbmx[dt_sb.TableName];
                                    }
                                    // A new list is made for each table because
                                    // Get_Control_By_NameWM adds to it through ref.
                                    spflList = new List<string>();
                                    spflTabName = Get_Control_By_NameWM(dt_sb.TableName, ref spflList, CryptoHelpers.DecryptString(28344), "");
                                    Count = Create_NewtabXmlWM(sb_ym, sb_pc, nsrdj_no, spflList, xmlFilePath, xmlDcoument, receiptsElement,
                                                             dt_sb, dic_deicTabName, spflTabName, Count, sbbbs, sbType);
                                    // The header's count node is set to the number of children the
                                    // container has so far. SelectSingleNode returns null if no
                                    // node matches, and the next line would then throw.
                                    childNodesCollection = itechnologyElement.SelectSingleNode(CryptoHelpers.DecryptString(45854));
                                    childNodesCollection.InnerText = receiptsElement.ChildNodes.Count.ToString();
                                    // The file is saved to the same path after each table, so the
                                    // last qualifying table leaves the final content. If no table
                                    // qualifies, no file is written. LoadEncryptCodeKey then runs
                                    // on the file after every save.
                                    xmlDcoument.Save(xmlFilePath + CryptoHelpers.DecryptString(28238) + string.Format(XmlName, fbName) + CryptoHelpers.DecryptString(45868));
                                    LoadEncryptCodeKey(System.IO.Path.Combine(xmlFilePath, string.Format(XmlName, fbName) + CryptoHelpers.DecryptString(45868)));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure reaches the caller. A file saved in an earlier pass of the loop
                // stays on disk.
                throw e;
            }
        }

        /// <summary>
        /// 获取配置列表set
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="list"></param>
        /// <param name="type"></param>
        /// <param name="zcbType"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_Control_By_NameWM(string tabName, ref List<string> list, string type = "new", string zcbType = "")
        {
            // The key is column 44410 and the value is column 44424. When either one is empty it
            // is filled from the other, which also changes the DataRow in the queried set. Rows
            // where both are empty are skipped. On a duplicate key the first row wins. For
            // example, a row ("", "X", true) adds X→X and appends X to list.
            Dictionary<string, string> dicList = new Dictionary<string, string>();
            DataSet dsList = QueryControlData(tabName, type, zcbType);
            // A null or empty result gives an empty dictionary and leaves list as it was.
            if (dsList != null && dsList.Tables.Count > 0 && dsList.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsList.Tables[0].Rows)
                {
                    if (dr[CryptoHelpers.DecryptString(44410)].ToString() != "" || dr[CryptoHelpers.DecryptString(44424)].ToString() != "")
                    {
                        if (dr[CryptoHelpers.DecryptString(44410)].ToString() == "" && dr[CryptoHelpers.DecryptString(44424)].ToString() != "")
                        {
                            dr[CryptoHelpers.DecryptString(44410)] = dr[CryptoHelpers.DecryptString(44424)].ToString();
                        }
                        if (dr[CryptoHelpers.DecryptString(44424)].ToString() == "" && dr[CryptoHelpers.DecryptString(44410)].ToString() != "")
                        {
                            dr[CryptoHelpers.DecryptString(44424)] = dr[CryptoHelpers.DecryptString(44410)].ToString();
                        }

                        if (dr[CryptoHelpers.DecryptString(44410)].ToString() != "")
                        {
                            if (!dicList.ContainsKey(dr[CryptoHelpers.DecryptString(44410)].ToString()))
                            {
                                dicList.Add(dr[CryptoHelpers.DecryptString(44410)].ToString(), dr[CryptoHelpers.DecryptString(44424)].ToString());
                            }
                        }
                        else
                        {
                            if (!dicList.ContainsKey(dr[CryptoHelpers.DecryptString(44424)].ToString()))
                            {
                                dicList.Add(dr[CryptoHelpers.DecryptString(44424)].ToString(), dr[CryptoHelpers.DecryptString(44424)].ToString());
                            }
                        }
                        // The flag column is cast to bool, so a DBNull there throws
                        // InvalidCastException. Each flagged row appends its 44424 value, and
                        // duplicates are kept.
                        if ((bool)dr[CryptoHelpers.DecryptString(44438)])
                            list.Add(dr[CryptoHelpers.DecryptString(44424)].ToString());
                    }
                }
            }
            return dicList;
        }

        /// <summary>
        /// 获取控件数据List
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="type">类型</param>
        /// <param name="zcbType">主表类型</param>
        /// <returns>数据集</returns>
        private DataSet QueryControlData(string tabName, string type, string zcbType)
        {
            #region 条件
            // The checks run in order, and each one tests tabName as changed by the checks before
            // it. A replacement can therefore trigger a later check, and the last match decides
            // the name used. A null tabName throws at the first Contains.
            string where = null;
            if (tabName.Contains(CryptoHelpers.DecryptString(44454)))
            {
                tabName = CryptoHelpers.DecryptString(44476);
            }
            if (tabName.Contains(CryptoHelpers.DecryptString(44502)))
            {
                tabName = CryptoHelpers.DecryptString(44524);
            }
            if (tabName.Contains(CryptoHelpers.DecryptString(49820)))
            {
                tabName = CryptoHelpers.DecryptString(59554);
            }
            if (tabName.Contains(CryptoHelpers.DecryptString(49756)))
            {
                tabName = CryptoHelpers.DecryptString(50494);
            }
            if (tabName.Contains(CryptoHelpers.DecryptString(59718)))
            {
                tabName = CryptoHelpers.DecryptString(25152);
            }
            if (tabName.Contains(CryptoHelpers.DecryptString(59754)))
            {
                tabName = CryptoHelpers.DecryptString(25234);
            }
            if (tabName.Contains(CryptoHelpers.DecryptString(59192)))
            {
                tabName = CryptoHelpers.DecryptString(25400);
            }
            where = CryptoHelpers.DecryptString(44550) + tabName + CryptoHelpers.DecryptString(734);
            // Only the first matching type fragment adds a clause, because of else-if. The same
            // holds for zcbType below.
            if (type.Contains(CryptoHelpers.DecryptString(44634)))
            {
                where += CryptoHelpers.DecryptString(44644);
            }
            else if (type.Contains(CryptoHelpers.DecryptString(28344)))
            {
                where += CryptoHelpers.DecryptString(44670);
            }
            if (zcbType.Contains(CryptoHelpers.DecryptString(44696)))
            {
                where += CryptoHelpers.DecryptString(44704);
            }
            else if (zcbType.Contains(CryptoHelpers.DecryptString(44730)))
            {
                where += CryptoHelpers.DecryptString(44738);
            }
            #endregion
            // The finished filter text, with tabName inserted as given, is passed to
            // Query_DataSetWitSingle, and its DataSet is returned unchanged.
            return dataOperate.Query_DataSetWitSingle(where);
        }
    }
}
