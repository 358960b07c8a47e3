/*
 * Loads form-template settings from EntityProperty.xml and an option flag from
 * Config/OptionConfig.xml into nested dictionaries, and provides row-level lookups and checks for
 * a detail collection form. The check methods report failures in one of two ways: some append
 * row-numbered messages to a StringBuilder, and others return false with the message in an out
 * parameter. Lookups search DataTables that the caller passes in, using LINQ, and take the first
 * matching row. The constructor creates an OverDueLogic instance, which is_cksh and CheckScShFlag
 * use for database queries. GetEntityColums expects a dictionary in the shape that the
 * parameterless GetEntityProperty builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using System.Data;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Xml;
using ETRIMP_Common;
using Entities;
using System.Globalization;
using DetailEntities;
using System.Collections.ObjectModel;

namespace DradaZo
{
    public partial class DetailCollectionBizLogic : AddUpdBaseBizLogic
    {

        #region 表单模板配置

        /// <summary>
        /// Maps each ProPerty element's ItemName attribute to a dictionary of all that element's
        /// attributes. If the element has a child named languageName, that child's inner text is
        /// added under that name. For version type V and entity E, the path is
        /// /DataEntityElement/V/E/ProPerty. A ProPerty without ItemName, or two with the same
        /// ItemName, makes the method throw.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            Dictionary<string, Dictionary<string, string>> returnDictionary = new Dictionary<string, Dictionary<string, string>>();
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "/EntityProperty.xml";
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, Load does not fetch external resources that the file
            // references, such as DTDs or external entities.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileName);
            }
            catch
            {
                // A missing or malformed file returns null, not an empty dictionary, so callers
                // must test for null.
                return null;
            }

            XmlElement root;
            XmlNodeList nodelist;

            try
            {
                root = xmlDoc.DocumentElement;
                if (root != null)
                {
                    // The path is absolute, so nothing matches unless the root element is
                    // DataEntityElement.
                    nodelist = root.SelectNodes("/DataEntityElement/" + GlobalSystemParam.CurrentSBVersionType + "/" + entityName + "/ProPerty");
                    if (nodelist != null)
                    {
                        foreach (XmlElement node in nodelist)
                        {
                            Dictionary<string, string> dicPropertyDes = node.Attributes.Cast<XmlAttribute>().ToDictionary(c => c.Name, g => g.Value);
                            // languageName is used as an XPath child name. If no such child
                            // exists, the entry keeps only the attributes.
                            if (node.SelectSingleNode(languageName) != null)
                            {
                                XmlNode xn = node.SelectSingleNode(languageName);
                                if (xn != null)
                                {
                                    dicPropertyDes.Add(languageName, xn.InnerText);
                                }
                            }
                            returnDictionary.Add(node.Attributes["ItemName"].Value, dicPropertyDes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message carries the full text of the original exception, and the original
                // becomes the inner exception.
                throw new Exception(ex.ToString(), ex);
            }

            return returnDictionary;
        }

        /// <summary>
        /// 获取实体属性
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty()
        {
            // Finds the root's child element named after the current version type. Each child of
            // that element becomes an entry keyed by its element name. An entry holds the
            // element's attributes, plus, under the element's own name, a map of its child
            // elements keyed by their ItemName. Example: <Ent A="1"><X ItemName="n"/></Ent> gives
            // {"Ent": {"A":"1", "Ent": {"n": {"ItemName":"n"}}}}.
            Dictionary<string, Dictionary<string, object>> returnDictionary = new Dictionary<string, Dictionary<string, object>>();
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "/EntityProperty.xml";
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            // Comments are dropped so the loops below, which cast every child node to XmlElement,
            // do not meet comment nodes and throw InvalidCastException.
            settings.IgnoreComments = true;
            XmlReader reader;
            try
            {
                reader = XmlReader.Create(fileName, settings);
                xmlDoc.Load(reader);
            }
            catch
            {
                return null;
            }

            try
            {
                // The indexer returns the first child element with that name, or null. A null root
                // makes the foreach throw, and the catch block wraps that exception.
                XmlElement root = xmlDoc.DocumentElement[GlobalSystemParam.CurrentSBVersionType.ToString()];
                foreach (XmlElement entity in root.ChildNodes)//遍历所有子节点 
                {
                    Dictionary<string, object> dicEntity = new Dictionary<string, object>();
                    foreach (XmlAttribute xa in entity.Attributes)
                    {
                        dicEntity.Add(xa.Name, xa.Value);
                    }
                    Dictionary<string, Dictionary<string, string>> dicColumns = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement re in entity)
                    {
                        Dictionary<string, string> dicColumn = new Dictionary<string, string>();
                        //表单配置属性
                        foreach (XmlAttribute xa in re.Attributes)
                        {
                            dicColumn.Add(xa.Name, xa.Value);
                        }
                        if (re.SelectSingleNode("Description") != null)
                        {
                            dicColumn.Add("Description", re.SelectSingleNode("Description").InnerText);
                        }
                        // Every column element needs an ItemName attribute. A missing one throws
                        // KeyNotFoundException and a repeated one throws ArgumentException.
                        dicColumns.Add(dicColumn["ItemName"], dicColumn);//整理表单属性
                    }
                    // The column map shares the entity dictionary with the entity's attribute
                    // strings. An attribute with the same name as the element makes this Add
                    // throw.
                    dicEntity.Add(entity.Name, dicColumns);//表单数据加入到实体中
                    returnDictionary.Add(entity.Name, dicEntity);//实体的表的添加到返回字典
                }
                return returnDictionary;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// Scans the values of one entity's entry and keeps the value that is a column map. In the
        /// shape that GetEntityProperty() builds, this is the value stored under the entity's own
        /// name. If several values matched, the last one would win; if none match, the result is
        /// null. An entityName that is not present throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute, string entityName)
        {
            Dictionary<string, Dictionary<string, string>> itemAttribute = null;
            foreach (string cou in entityAttribute[entityName].Keys)
            {
                Dictionary<string, Dictionary<string, string>> dic1 = entityAttribute[entityName][cou] as Dictionary<string, Dictionary<string, string>>;
                if (dic1 != null)
                    itemAttribute = dic1;
            }

            return itemAttribute;
        }
        #endregion
         
        /// <summary>
        /// Reads the IsEnableGlbbh attribute of the IsEnableGlbbh child inside each SystemOption
        /// element, and the last SystemOption found wins. Any failure is logged and yields false: a
        /// missing file, element or attribute, or a value Convert.ToBoolean rejects. The finally
        /// block closes the reader on every path.
        /// </summary>
        public bool ReadOptionXml()
        {
            bool isEnableGlbbh = false;
            XmlReader reader = null; 
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                reader = XmlReader.Create(System.AppDomain.CurrentDomain.BaseDirectory + "/Config/OptionConfig.xml", settings);
                xmlDoc.Load(reader);
                if (xmlDoc.DocumentElement != null)
                { 
                    foreach (XmlElement xn in xmlDoc.DocumentElement.ChildNodes)
                    {
                        if (xn.Name == "SystemOption")
                        { 
                            isEnableGlbbh = Convert.ToBoolean(xn.SelectSingleNode("IsEnableGlbbh").Attributes["IsEnableGlbbh"].Value.ToLower());
                        }
                    }
                }
                return isEnableGlbbh;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ReadOptionXml");
                return false;
            }
            finally
            {
                if (reader != null) reader.Close();
            }
        }
        #region 选项设置


        /// <summary>
        /// 获取指定实体下所有属性,适用于树形实体
        /// </summary>
        /// <returns></returns>
        public IList<String> GetEntityProperty(string str)
        {
            // Collects the text of the direct child nodes of each element under the root's child
            // named str. Example: <str><P>a</P><P>b</P></str> gives ["a","b"]. Returns null when
            // the file cannot be loaded or str is not found. A child node that is not an XmlText,
            // such as a nested element, throws InvalidCastException, which is wrapped.
            IList<String> returnDictionary = new List<string>();
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "/EntityProperty.xml";
            XmlDocument xmlDoc = new XmlDocument();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            XmlReader reader;
            try
            {
                reader = XmlReader.Create(fileName, settings);
                xmlDoc.Load(reader);
            }
            catch
            {
                return null;
            }
            try
            {
                XmlElement root = xmlDoc.DocumentElement[str];
                if (root == null)
                {
                    return null;
                }
                foreach (XmlElement re in root.ChildNodes)
                {
                    foreach (XmlText xa in re)
                    {
                        returnDictionary.Add(xa.InnerText);
                    }

                }
                return returnDictionary;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }

        }

        #endregion



        Dictionary<String, DataRow> dicDataRow = new Dictionary<string, DataRow>();

        /// <summary>
        /// 商品编码码表
        /// </summary>
        Dictionary<string, CommodityCode> dicCommodityCode = new Dictionary<string, CommodityCode>();
        /// <summary>
        /// Created in the constructor. is_cksh and CheckScShFlag use it for database lookups.
        /// </summary>
        OverDueLogic overDueLogic = null;

        public DetailCollectionBizLogic()
        {
            overDueLogic = new OverDueLogic();
        }

        /// <summary>
        /// Keeps rows that meet three conditions. ChangeToText must start with changeToText
        /// (ordinal, case-sensitive). tabletype must be exactly "Scope". The row's bgrq to endrq
        /// range must include the effective date from GetDefultLjdate, with all three dates
        /// converted through CommonFunctions.ToDateTime.
        /// </summary>
        public DataTable FilterCmcodeInfo(DataTable dtSource, string ljdate, string sbym, string changeToText)
        {
            DataRow[] dr;
            DataTable dt;

            string defultLjdate = GetDefultLjdate(ljdate, sbym);

            var query =
                   from row in dtSource.AsEnumerable()
                   where row["ChangeToText"].ToString().Length >= changeToText.Length
                   && row["ChangeToText"].ToString().Substring(0, changeToText.Length).Equals(changeToText)
                   && row["tabletype"].ToString().Equals("Scope")
                   && CommonFunctions.ToDateTime(row["bgrq"].ToString()) <= CommonFunctions.ToDateTime(defultLjdate)
                   && CommonFunctions.ToDateTime(row["endrq"].ToString()) >= CommonFunctions.ToDateTime(defultLjdate)
                   select row;

            dr = query.ToArray();

            // CopyToDataTable throws on an empty sequence, so a miss returns a new DataTable with
            // no columns.
            if (dr.Length > 0)
            {
                dt = dr.CopyToDataTable();
            }
            else
            {
                dt = new DataTable();
            }

            return dt;

        }
        /// <summary>
        /// 维护修改页面，若生效时间不存在则按所属期取默认生效时间
        /// </summary>
        /// <param name="ljdate"></param>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public string GetDefultLjdate(string ljdate, string sbym)
        {
            string defultLjdate;
            DateTime date;
            // A ljdate that is not blank, "0" or "null" is returned unchanged. Otherwise the date
            // comes from sbym in the pattern yyyy00MM: "202305" gives "20230005", and December
            // gives yyyy0112, so "202312" gives "20230112". An sbym that does not parse as yyyyMM
            // falls back to today's year and month in the yyyy00MM pattern.
            if (string.IsNullOrWhiteSpace(ljdate) || ljdate.Equals("0") || ljdate.Equals("null"))
            {
                if (!DateTime.TryParseExact(sbym, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out date))
                {
                    defultLjdate = DateTime.Now.ToString("yyyy00MM");
                }
                else if (sbym.Substring(4, 2) == "12")
                {
                    defultLjdate = sbym.Substring(0, 4) + "01" + "12";
                }
                else
                {
                    defultLjdate = sbym.Substring(0, 4) + "00" + sbym.Substring(4, 2);
                }
            }
            else
            {
                return ljdate;
            }
            return defultLjdate;
        }

        #region 校验所属期
        /// <summary>
        /// 判断所属期，在文本框失去焦点时进行判断
        /// </summary>
        /// <param name="tempErro"></param>
        /// <param name="rowIndex"></param>
        /// <param name="value"></param>
        /// <param name="caption"></param>
        public void CheckSbym(StringBuilder tempErro, int rowIndex, string value, string caption = "所属期")
        {
            DateTime dt;
            // The value must be exactly six digits in yyyyMM form, parsed with the current
            // culture, and the year must be 2000 or later. "199912" parses but fails the year
            // test, and "2023-5" fails parsing. Both cases append the same message with rowIndex
            // and caption.
            if (DateTime.TryParseExact(value, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dt))
            {
                if (dt.Year < 2000)
                {
                    tempErro.AppendLine(string.Format("第{0}行【{1}】输入的日期格式有误", rowIndex, caption));
                }
            }
            else
            {
                tempErro.AppendLine(string.Format("第{0}行【{1}】输入的日期格式有误", rowIndex, caption));
            }
        }
        /// <summary>
        /// 判断所属期，在文本框失去焦点时进行判断
        /// </summary>
        /// <param name="value"></param>
        /// <param name="msg"></param>
        public bool CheckSbym(string value, out string msg)
        {
            msg = string.Empty;
            DateTime dt;
            // Same rule as the StringBuilder overload, but true is returned only for a parsed year
            // of 2000 or later. Both failure cases fall through to the message.
            if (DateTime.TryParseExact(value, "yyyyMM", null, System.Globalization.DateTimeStyles.None, out dt))
            {
                if (dt.Year >= 2000)
                {
                    return true;
                }
            }
            msg = "【所属期】输入的日期格式有误";
            return false;
        }
        #endregion

        #region 校验时间
        /// <summary>
        /// 输出时间文本框非本年度以任意方式离开都进行判断
        /// </summary>
        public void CheckSsYear(StringBuilder tempErro, int rowIndex, string value, string sbym)
        {

            // An empty value, or an sbym that is not six characters long, is accepted without
            // checking. sbym must not be null when value is non-empty, or Length throws. Otherwise
            // value must equal sbym's year or the year before: for "202305", "2023" and "2022"
            // pass and "2021" appends the conflict message.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            if (sbym.Length != 6)
            {
                return;
            }
            if (CommonFunctions.ToInt(value) == CommonFunctions.ToInt(sbym.Substring(0, 4)))
            {
                return;
            }
            if (CommonFunctions.ToInt(value) == (CommonFunctions.ToInt(sbym.Substring(0, 4)) - 1))
            {
                return;
            }
            tempErro.AppendLine(string.Format("第{0}行【税款所属期起】与【所属期】有冲突", rowIndex));
        }

        /// <summary>
        /// 输出时间文本框非本年度以任意方式离开都进行判断
        /// </summary>
        public bool CheckSsYear(string value, string sbym, out string msg)
        {
            // Applies the same rules as the StringBuilder overload, returning true wherever that
            // overload returns without appending.
            msg = string.Empty;
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            if (sbym.Length != 6)
            {
                return true;
            }
            if (CommonFunctions.ToInt(value) == CommonFunctions.ToInt(sbym.Substring(0, 4)))
            {
                return true;
            }
            if (CommonFunctions.ToInt(value) == (CommonFunctions.ToInt(sbym.Substring(0, 4)) - 1))
            {
                return true;
            }
            msg = "【固定资产（不含不动产）售卖使用义务终止日】与【所属期】有冲突";
            return false;
        }
        #endregion  
         
        public bool CheckBicode(DataTable _dtBicode,string bicode,out string erro,out DataRow drBicode)
        {
            // A null or empty bicode counts as valid and yields no row. Otherwise the first row
            // whose bicode cell equals the string is returned. object.Equals is used, so the cell
            // must hold a string with the same ordinal value, and DBNull or non-string cells never
            // match.
            erro = string.Empty;
            if (string.IsNullOrEmpty(bicode))
            {
                drBicode = null;
                return true;
            }

            var query =
                   from row in _dtBicode.AsEnumerable()
                   where row["bicode"].Equals(bicode)  
                   select row;

            if (query.Any())
            {
                drBicode = query.First();
                return true;
            }

            erro = "无对应业务编码";
            drBicode = null;
            return false;
        }

        public bool CheckYwlx(DataTable _dtYwlxcodeInfo,string ywlxcode, out string erro, out DataRow drYwlxcode)
        { 
            // Same pattern as CheckBicode, applied to the ywlxcode column.
            erro = string.Empty;
            if (string.IsNullOrEmpty(ywlxcode))
            {
                drYwlxcode = null;
                return true;
            }

            var query =
                   from row in _dtYwlxcodeInfo.AsEnumerable()
                   where row["ywlxcode"].Equals(ywlxcode)
                   select row;

            if (query.Any())
            {
                drYwlxcode = query.First();
                return true;
            }

            erro = "无对应业务类型";
            drYwlxcode = null;
            return false;
        }


        public decimal GetBicodeHl(DataTable _dtHlcode,string bicode,string  sbym)
        {
            // Returns the hl value of the first row that matches both bicode and sbym, converted
            // with CommonFunctions.ToDecimal. If no row matches, the result is 0, the same as a
            // stored rate of zero.
            var query =
                   from row in _dtHlcode.AsEnumerable()
                   where row["bicode"].Equals(bicode) && row["sbym"].Equals(sbym)
                   select row;
             
            if (query.Any())
            {
                return CommonFunctions.ToDecimal(query.First()["hl"].ToString());
            }
            return 0m;
        }
         


        public bool CheckHtNoLsck(DataTable _dtSbym,DataTable dt, Dictionary<string, object> dr,out string erro)
        {  
            string jkzt;
            string jmlx;
            string lshtno;
            erro = string.Empty;

            // dr must contain the keys lshtno, sbym, jksjzt and jmsxdm, since the dictionary
            // indexer throws KeyNotFoundException on a missing key. A blank lshtno fails at once.
            if (string.IsNullOrWhiteSpace(dr["lshtno"].ToString()))
            {
                erro = "ckhtno不可为空";
                return false;
            }
            dr["sbym"].ToString();
          
            lshtno = dr["lshtno"].ToString();
            jkzt = dr["jksjzt"].ToString();  
            jmlx = dr["jmsxdm"].ToString();

            var query =
                         from row in dt.AsEnumerable()
                         where row["lshtno"].Equals(dr["lshtno"]) 
                         select row;
             
            if (query.Any())
            {
                DataRow drView = query.First();
                // Each of the four fields is filled from the matching row only when it is absent
                // or empty in dr, so values already entered are kept. ContainsKey is checked first
                // because reading a missing key throws, while assigning one adds it.
                if (!dr.ContainsKey("cktssftype") || string.IsNullOrEmpty(dr["cktssftype"].ToString()))
                {
                    dr["cktssftype"] = drView["cktssftype"].ToString();
                }

                if (!dr.ContainsKey("cklgsl") || string.IsNullOrEmpty(dr["cklgsl"].ToString()))
                {
                    dr["cklgsl"] = drView["cklgsl"].ToString();
                }

                if (!dr.ContainsKey("ckrkmkjzh") || string.IsNullOrEmpty(dr["ckrkmkjzh"].ToString()))
                {
                    dr["ckrkmkjzh"] = drView["ckrkmkjzh"].ToString();
                }

                if (!dr.ContainsKey("ckrkmkj") || string.IsNullOrEmpty(dr["ckrkmkj"].ToString()))
                {
                    dr["ckrkmkj"] = drView["ckrkmkj"].ToString();
                }
            }

            // The _dtSbym check runs only when both jmsxdm and jksjzt are present. Finding any row
            // with the same jmsxdm and lshtno makes the method return false.
            if (string.IsNullOrEmpty(jmlx) || string.IsNullOrEmpty(jkzt))
            {
                return true;
            } 
             

            var querySbym =  from row in _dtSbym.AsEnumerable()
                             where row["jmsxdm"].Equals(jmlx) && row["lshtno"].Equals(lshtno)
                             select row;


            if (querySbym.Any())
            {
                erro = "对应类型的免税业务编码为空";
                return false;
            }

            return true;
        }

        public bool CheckTotalamtLsck(Dictionary<string, object> dr, out List<string> erro)
        {
            erro = new List<string>();

            bool bLastResult = true;

            // Fails when ckbgsl is larger than ckrkmkj; equal values pass. The message shows
            // ckrkmkj with up to four decimals, so 12.5 shows "12.5" and 3 shows "3".
            decimal zstotal = CommonFunctions.ToDecimal(dr["ckrkmkj"].ToString());
            decimal bgtotal = CommonFunctions.ToDecimal(dr["ckbgsl"].ToString());

            if (bgtotal > zstotal)
            {
                erro.Add("报关数量较总量大：" + zstotal.ToString("0.####") + " ");
                bLastResult = false;
            }


            return bLastResult;
        }
        #region 正面清单
        public void UnionFpInfo(DataTable dt, Dictionary<string, object> dr)
        {
            // Only an 18-character ckfpdm is used, and any other value leaves dr unchanged. For
            // "ABCDEFGHIJ12345678", the first ten characters "ABCDEFGHIJ" are compared with the
            // ckfphm column and the last eight, "12345678", with the fpdm column.
            if (string.IsNullOrEmpty(dr["ckfpdm"].ToString()))
            {
                return;
            }
            string fpInfo = dr["ckfpdm"].ToString();
            if (dr["ckfpdm"].ToString().Length != 18)
            {
                return;
            }
            var findResult = (from row in dt.AsEnumerable()
                              where row["fpdm"].Equals(fpInfo.Substring(10, 8)) && row["ckfphm"].Equals(fpInfo.Substring(0, 10))
                              select row);

            if (findResult.Any())
            {
                DataRow drnew = findResult.First();

                // On a match, four fields are copied into dr. ckjgqy is taken from the row's jgqy
                // column.
                dr["ckskfs"] = drnew["ckskfs"];
                dr["ckfphm"] = drnew["ckfphm"];
                dr["ckjgqy"] = drnew["jgqy"];
                dr["ckskwzdz"] = drnew["ckskwzdz"];
            }
        }
        public bool CheckSkrmbamt(DataTable dt, Dictionary<string, Dictionary<string, object>> dicData, out List<string> Msg)
        {
            Msg = new List<string>();
            bool bLastResult = true;
            // Groups the entries by lshtno. For each group it sums jks and jksmkj, and takes the
            // largest ckrkmkj and ckrkmkjzh as the totals.
            var entityqueryGroup = dicData.Values.GroupBy(i => i["lshtno"].ToString()).Select(i => new { ht_no = i.Key, sk_yb_amt = i.Sum(p => CommonFunctions.ToDecimal(p["jksybi"].ToString())), sk_rmb_amt = i.Sum(p => CommonFunctions.ToDecimal(p["jks"].ToString())), sk_usd_amt = i.Sum(p => CommonFunctions.ToDecimal(p["jksmkj"].ToString())), rmb_total = i.Max(p => CommonFunctions.ToDecimal(p["ckrkmkj"].ToString())), usd_total = i.Max(p => CommonFunctions.ToDecimal(p["ckrkmkjzh"].ToString())) });
            foreach (var ens in entityqueryGroup)
            {
                string ht_no = ens.ht_no;
                decimal sk_rmb_amt = ens.sk_rmb_amt, sk_usd_amt = ens.sk_usd_amt;

                var entit = from row in dt.AsEnumerable()
                            where row["lshtno"].Equals(ht_no)
                            select row;

                decimal sk_rmb_amt2 = sk_rmb_amt, sk_usd_amt2 = sk_usd_amt;

                // If dt holds a row with the same lshtno, its jinerqian and jinerhua are added to
                // the sums. Otherwise only the entries' own sums are compared.
                if (entit.Count() > 0)
                {
                    DataRow drMemory = entit.First();

                    sk_rmb_amt2 += CommonFunctions.ToDecimal(drMemory["jinerqian"].ToString());
                    sk_usd_amt2 += CommonFunctions.ToDecimal(drMemory["jinerhua"].ToString());
                }

                decimal rmb_total = ens.rmb_total;
                // Example: jks values 40 and 70 plus a stored jinerqian of 10 give 120. Against a
                // ckrkmkj maximum of 100, this adds a message and the result becomes false. Every
                // group is checked, so Msg collects all failures.
                if (sk_rmb_amt2 > rmb_total)
                {
                    Msg.Add(string.Format("合同号{0},申报金额(人民币元-", ht_no) + sk_rmb_amt2.ToString("0.#######") + "值)大于信保申报表获取的最终金额" + rmb_total + " ");
                    bLastResult = false;
                }
                decimal usd_total = ens.usd_total;
                if (sk_usd_amt2 > usd_total)
                {
                    Msg.Add(string.Format("合同号{0},申报金额(人民币元-", ht_no) + sk_usd_amt2.ToString("0.#######") + "值)大于信保申报表获取的最终金额" + usd_total + " ");
                    bLastResult = false;
                }
            }
            return bLastResult;
        }

        public bool bgd_no_fv(string value, out string erro)
        {
            erro = string.Empty;
            // Null is treated as empty, so it fails the length test.
            if (value == null)
            {
                value = string.Empty;
            }
            // The value needs at least 21 characters, all accepted by Char.IsNumber. That test
            // passes any Unicode numeric character, not only ASCII 0-9.
            if (value.Length < 21)
            {
                erro = "报关单号错误";
                return false;
            }
            string ssno = value;
            int i = 0; bool my = false;
            while (i < ssno.Length)
            {
                my = Char.IsNumber(ssno[i]);
                if (!my)
                {
                    erro = "报关单号必须数字，不能含有其它字符";
                    return false;
                }
                i = i + 1;
            }
            // Then it fails when the characters at indexes 19 and 20 are "12", or when the
            // character at index 18 is not "0". A value with "0" at index 18 and "05" at indexes
            // 19 to 20 passes.
            if (value.Substring(19, 2) == "12")
            {
                erro = "报关单号倒数第3,4位的数字必须是01-49之间（包含01，49）的整数";
                return false;
            }

            if (value.Substring(18, 1) != "0")
            {
                erro = "报关单号最后一位必须是0";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检验输入日期是否在税款所属日期内
        /// </summary>
        /// <returns>true,在所属期内;false不在所属期内</returns>
        public bool is_cksh(string dateNow)
        {
            try
            {
                // The check always uses today's date, whatever value was passed in.
                dateNow = Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd");
                string Sdate = System.DateTime.Now.ToString("yyyyMMdd");
                string startrq = string.Empty;
                string endrq = string.Empty;
                //检查税款有效期
                DataSet dsok = overDueLogic.Sel_DataSet("tb_sysm_syrqarr", string.Concat(new string[] { "SELECT bgrq,endrq,jkflag FROM tb_sysm_syrqarr where sblx = '", CommonEnum.KzlxType.FLGLCD.ToString(),
                                                         "' AND   bgrq <= '", Sdate, "' and endrq >= '", Sdate, "' and jkflag = '0001' order by endrq" }));
                try
                {
                    if ((dsok != null) && (dsok.Tables.Count != 0))
                    {
                        if (dsok.Tables[0].Rows.Count != 0)
                        {
                            DataRow drOk = dsok.Tables[0].Rows[0];
                            if (drOk["jkflag"].ToString().ToUpper() == "0001")
                            {
                                startrq = Convert.ToDateTime(drOk["bgrq"]).ToString("yyyy-MM-dd");
                                endrq = Convert.ToDateTime(drOk["endrq"]).ToString("yyyy-MM-dd");
                                // True when today falls within the first row's range, with the
                                // three yyyy-MM-dd strings compared after CommonFunctions.ToInt.
                                if (CommonFunctions.ToInt(dateNow) >= CommonFunctions.ToInt(startrq) && CommonFunctions.ToInt(dateNow) <= CommonFunctions.ToInt(endrq))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // The DataSet is disposed both after an early return and when control falls
                    // through to the second check.
                    if (dsok != null)
                    {
                        dsok.Dispose();
                    }
                }

                string kzFlag = string.Empty;
                string kzStart = string.Empty;
                string kzEnd = string.Empty;
                // Second path: the TGSHZL setting supplies an enable flag and start and end dates
                // through the ref parameters. The result is true only if the flag is enabled and
                // today lies in that range.
                overDueLogic.Getsys_kz(CommonEnum.KzlxType.TGSHZL.ToString(), ref kzFlag, ref kzStart, ref kzEnd);
                bool isEnable = CommonFunctions.StrToBool(kzFlag);
                bool result = false;
                if (isEnable)
                {
                    startrq = Convert.ToDateTime(kzStart).ToString("yyyy-MM-dd");
                    endrq = Convert.ToDateTime(kzEnd).ToString("yyyy-MM-dd");
                    if (CommonFunctions.ToInt(dateNow) >= CommonFunctions.ToInt(startrq) && CommonFunctions.ToInt(dateNow) <= CommonFunctions.ToInt(endrq))
                    {
                        result = true;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any exception in either path, such as an unparsable date, is logged and the
                // method returns false.
                CommonFunctions.WriteExceptionLog(ex, "总提单号正确性验证");
                return false;
            }
        }


        #endregion

        #region 微码验证
        /// <summary>
        /// 验证微码值
        /// </summary>
        /// <param name="dataEntity">数据实体</param>
        /// <param name="ListErrorOne">错误信息List</param>
        /// <param name="errorEntiy">错误Entitiy</param>
        public void CheckWmShFlag(Entities.ParentClass dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy, bool isDBTS = false)
        {
            string sbym = GetPStrValue(dataEntity, "sbym", null);
            string jkzt = GetPStrValue(dataEntity, "jksjzt", null);
        }

        /// <summary>
        /// 验证报关单的申请状态不能为两化审核通过
        /// </summary>
        /// <param name="dataEntity"></param>
        /// <param name="ListErrorOne"></param>
        /// <param name="errorEntiy"></param>
        public void CheckScShFlag(Entities.ParentClass dataEntity, ObservableCollection<string> ListErrorOne, object errorEntiy)
        {
            string sbym = GetPStrValue(dataEntity, "sb_ym", null);
            // Counts yw_slsqzt rows with slsqzt '13' whose bak equals sb_ym. Single quotes are
            // doubled so the value stays inside the SQL literal, and a null sb_ym becomes an empty
            // string.
            if (overDueLogic.Get_tab_count("yw_slsqzt", string.Format(@"slsqzt ='13' and bak='{0}'", (sbym ?? string.Empty).Replace("'", "''"))) > 0)
            {
                // Any matching row adds the message and passes true for sb_ym to SetPValue on
                // errorEntiy.
                ListErrorOne.Add("报关单已两化审核通过，不可修改！");
                SetPValue(errorEntiy, "sb_ym", true);
            }
        }
        #endregion
    }
}
