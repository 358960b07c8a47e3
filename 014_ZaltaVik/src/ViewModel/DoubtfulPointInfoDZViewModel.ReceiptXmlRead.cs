/*
 * Loads a receipt XML that lists forms, and for each listed form loads its data file from a base
 * folder, maps the form number to a table name through a lookup dictionary, and fills the matching
 * Declare entry's DataSet through the partial class's reader helpers. Read_SCNewXML can first pass
 * a list of per-key query strings to tfi2wXBUYY and, after each fill, hand the entry and a
 * caller-supplied StringBuilder to the sync helpers. Read_NewXML handles the older format, renames
 * two tables and sets each entry's Counts. Both methods take their inputs from fixed positions in
 * an object array, then read a separate financing-method file, and log any exception and clear
 * errflag instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using OnlineDeclarationAppAppBizLogic;
using ETRIMP_BusinessLogic;
using System.Xml;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 读取上传回执xml数据
        /// </summary>
        public void Read_SCNewXML(object[] obj)
        {

            try
            {
                // The obj array must hold, in order, the base folder, the receipt XmlDocument, the
                // table-name to Declare map, the sync flag, the SQL builder and two strings used
                // below. A short array or a wrong type throws, and the general catch clears
                // errflag.
                string bgkxz = obj[0].ToString();
                XmlDocument readdoc = (XmlDocument)obj[1];
                Dictionary<string, Declare> dicdeclare = (Dictionary<string, Declare>)obj[2];
                bool isgenfk = (bool)obj[3];
                StringBuilder sqlfk = (StringBuilder)obj[4];
                string DZDZ = (string)obj[5];
                string BAFBH = (string)obj[6];
                string yearpath = (string)Declare.XMLns;
                // The manager is built on the receipt's name table and registers the prefix and
                // URI from Declare. The same manager is later passed to Get_Info2Table_ReadXml for
                // every loaded data file.
                XmlNamespaceManager xmlns = new XmlNamespaceManager(readdoc.NameTable);
                xmlns.AddNamespace((string)Declare.XMLnsprefix, yearpath);
                XmlNode datanode = readdoc.SelectSingleNode("/etrimp/form", xmlns);
                // Without an /etrimp/form element there is nothing to import, so the method
                // returns and leaves errflag unchanged.
                if (datanode == null)
                    return;

                List<string> lstname = new List<string>();
                List<string> inquirysqllst = new List<string>();

                // Only when syncing, distinct keys are collected from grid, tree and super
                // declarations whose provider is set and is not "YEAR_TABLE". The list keeps
                // first-seen order, so attributes[i] lines up with key i.
                if (isgenfk)
                {
                    foreach (Declare dec in dicdeclare.Values)
                    {
                        if (dec.key.Length == 0)
                            continue;

                        // Grid and tree entries take their provider from ygrid and super entries
                        // from ycontrol.vSuperGrid; entries of any other kind add no key.
                        if (dec.kind == "grid" || dec.kind == "tree")
                        {
                            if (dec.ygrid.Provider.Length == 0)
                                continue;

                            if (!inquirysqllst.Contains(dec.key) && dec.ygrid.Provider != "YEAR_TABLE")
                            {
                               inquirysqllst.Add(dec.key);
                            }
                        }
                        else if (dec.kind == "super")
                        {
                            if (dec.ycontrol.vSuperGrid.Provider.Length == 0)
                                continue;


                            if (dec.ycontrol.vSuperGrid.Provider == "YEAR_TABLE")
                                continue;


                            if (!inquirysqllst.Contains(dec.key))
                            {
                                inquirysqllst.Add(dec.key);
                            }

                        }
                    }
                    string[] attributes = new string[inquirysqllst.Count];
                    for (int i = 0; i < inquirysqllst.Count; i++)
                    {
                        // When DZDZ is "dz" and BAFBH is empty, every slot is an empty string, but
                        // the array length still equals the key count. For example, three keys
                        // give three empty strings.
                        if (DZDZ == "dz" && BAFBH == "")
                        {
                            attributes[i] = "";
                        }
                        else
                        {
                           
                                attributes[i] = (string)OmI22B9G7d.T_BGDK_SELECT_SQL(inquirysqllst[i]);
                           
                        }
                    }
                    tfi2wXBUYY.Get_Sql_Query(attributes.ToList());


                }



                // The dictionary maps a form number (ksbh) to a table name. A form without an
                // entry, or whose table is not in dicdeclare, still has its file loaded but fills
                // nothing.
                Dictionary<string, string> _bzdsdmData = meU2lWlsyJ.Get_NewbzdsDm_List();

                XmlNodeList nodelist = datanode.ChildNodes;

                #region 生成数据库sql语句
                // Every child of the form element needs ksbh and path children. If one is missing,
                // a NullReferenceException reaches the general catch, and the remaining forms are
                // not read.
                foreach (XmlNode childNode in nodelist)
                {
                    //获取表单编号
                    string ksbh = (string)childNode.SelectSingleNode("ksbh", xmlns).InnerText;

                    //获取表单数据路径
                    string xmlsvaepath = (string)childNode.SelectSingleNode("path", xmlns).InnerText;

                    if (!lstname.Contains(ksbh))
                        lstname.Add(ksbh);

                    //数据路径不为空
                    if (File.Exists(bgkxz + @"\" + xmlsvaepath))
                    {
                        XmlDocument xmldoc = new XmlDocument();
                        // With a null resolver, external DTDs and entities are not fetched while
                        // the file loads.
                        xmldoc.XmlResolver = null;
                        try
                        {
                            // The path is joined with a backslash: folder "out" and path "f1.xml"
                            // give "out\f1.xml".
                            xmldoc.Load(bgkxz + @"\" + xmlsvaepath);
                        }
                        catch (XmlException)
                        {
                            // When the file is not well-formed XML, its path goes to
                            // T_BGDQ_SELECT_CGZ and the returned string is parsed instead. If that
                            // string also fails, the XmlException reaches the outer catch.
                            string xmlstr = (string)OmI22B9G7d.T_BGDQ_SELECT_CGZ(bgkxz + @"\" + xmlsvaepath);
                            xmldoc.LoadXml(xmlstr);
                        }

                        if (_bzdsdmData.Keys.Contains(ksbh))
                        {
                            //根据工前表编号获取对应数据表
                            string tableName = _bzdsdmData[ksbh];
                            if (dicdeclare.Keys.Contains(tableName))
                            {
                                //获取单表信息
                                Declare dec1 = dicdeclare[tableName];
                                
                                Dictionary<string, string> ControlDic = Get_Control_By_Name_ReadXml(tableName, yearpath);
                                // The sync helpers run only after this fill, so they receive the
                                // entry with the imported data already in its DataSet.
                                Get_Info2Table_ReadXml(xmldoc, xmlns, ControlDic, dec1.dataSet, tableName, dec1, isgenfk);
                                if (isgenfk)//同步数据
                                {
                                    // Entries whose backup state is Modify or Delete go to
                                    // Upd_BafbFk; every other state goes to Ins_fk_new. Both
                                    // receive the shared sqlfk builder.
                                    if (dec1.backupstate == EvmeBex.DBOperateEntity.TableBackupState.Modify
                                        || dec1.backupstate == EvmeBex.DBOperateEntity.TableBackupState.Delete)
                                        Upd_BafbFk(dec1, sqlfk);
                                    else
                                        Ins_fk_new(dec1, sqlfk);
                                }
                                // Here Set_Records and the cell-change handler run after the fill.
                                // In the financing block below, they run before it.
                                Set_Records(dec1.dataSet);
                                Table1_dataGrid_CurrentCellChanged(dec1.dataSet);
                            }
                        }

                    }






                }

                //抽取 融资方式编码 融资方式 单独处理
                if (File.Exists(bgkxz + @"\" + Declare.GZBID_RZFSMX))
                {
                    // dicdeclare must contain "G2RZFSMX", or a KeyNotFoundException goes to the
                    // general catch. Unlike the per-form loads, a malformed file here has no
                    // fallback.
                    Declare dec1 = dicdeclare["G2RZFSMX"];
                    String tableName = "G2RZFSMX";
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(bgkxz + @"\" + Declare.GZBID_RZFSMX);
                    Dictionary<string, string> ControlDic = Get_Control_By_Name_ReadXml(tableName, yearpath);
                    Set_Records(dec1.dataSet);
                    Table1_dataGrid_CurrentCellChanged(dec1.dataSet);
                    Get_Info2Table_ReadXml(xmldoc, xmlns, ControlDic, dec1.dataSet, tableName, dec1, isgenfk);
                    // The financing table always goes through Ins_fk_new, whatever its backup
                    // state.
                    if (isgenfk)
                        Ins_fk_new(dec1, sqlfk);
                }

                #endregion
            }
            catch (XmlException xe)
            {
                // Clearing errflag tells the caller the load failed. Tables filled before the
                // exception keep their data.
                errflag = false;
                Log4NetHelper.LogError(xe, "读取XML异常(Read_SCNewXML)");
            }
            catch (Exception ex)
            {
                Log4NetHelper.LogError(ex, "读取XML异常(Read_SCNewXML)");
                errflag = false;
            }
        }

        //导入老版本xml表数据
        public void Read_NewXML(object[] obj)
        {
            // This holds the latest translation result for the G1GXPWH and G1XMTZ rows below.
            string value = "";
            try
            {
                List<string> lstname = new List<string>();
                string bgkxz = obj[0].ToString();
                XmlDocument readdoc = (XmlDocument)obj[1];
                Dictionary<string, Declare> dicdeclare = (Dictionary<string, Declare>)obj[2];

                string yearpath = (string)Declare.XMLns;
                XmlNamespaceManager xmlns = new XmlNamespaceManager(readdoc.NameTable);
                xmlns.AddNamespace((string)Declare.XMLnsprefix, yearpath);
                XmlNode datanode = readdoc.SelectSingleNode("/etrimp/form", xmlns);
                if (datanode == null)
                    return;
                Dictionary<string, string> _bzdsdmData = meU2lWlsyJ.Get_NewbzdsDm_List();
                XmlNodeList nodelist = datanode.ChildNodes;
                foreach (XmlNode childNode in nodelist)
                {

                    Action _aa = null;

                    //获取表单编号
                    string ksbh = (string)childNode.SelectSingleNode("ksbh", xmlns).InnerText;

                    //获取表单数据路径
                    string xmlsvaepath = (string)childNode.SelectSingleNode("path", xmlns).InnerText;

                    //数据路径不为空
                    if (!File.Exists(bgkxz + @"\" + xmlsvaepath))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(_aa = () =>
                        {

                        });

                        // A form whose data file does not exist is skipped.
                        continue;
                    }

                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;

                    try
                    {
                        xmldoc.Load(bgkxz + @"\" + xmlsvaepath);
                    }
                    catch (XmlException)
                    {
                        string xmlstr = (string)OmI22B9G7d.T_BGDQ_SELECT_CGZ(bgkxz + @"\" + xmlsvaepath);
                        xmldoc.LoadXml(xmlstr);
                    }


                    if (_bzdsdmData.Keys.Contains(ksbh))
                    {
                        //根据工号获取对应表名
                        string tableName = _bzdsdmData[ksbh];

                        //判断是否包含工表
                        if (dicdeclare.Keys.Contains(tableName))
                        {
                            Declare dec = dicdeclare[tableName];
                            // G3YYSR and G3YYSR2 keep their own Declare entry but switch tableName
                            // to QT439 or QT440. The renamed value drives the lstname check and
                            // the control lookup, while the data still goes into the original
                            // entry's DataSet.
                            if (tableName == "G3YYSR")//处理江苏经营业务收入特殊表合并
                            {
                                tableName = "QT439";
                            }
                            else if (tableName == "G3YYSR2")
                            {
                                tableName = "QT440";
                            }
                            // Set_Records and the cell-change handler run only the first time a
                            // table name is seen. A later form mapped to the same name adds its
                            // data without running them again.
                            if (!lstname.Contains(tableName))
                            {
                                Set_Records(dec.dataSet);
                                Table1_dataGrid_CurrentCellChanged(dec.dataSet);
                            }
                            lstname.Add(tableName);
                            Dictionary<string, string> ControlDic = Get_Control_By_Name_Read(tableName);
                            // Unlike the newer reader, this call receives the form number ksbh and
                            // the entry's ccb_hbns, not the table name and sync flag.
                            Get_Info2Table_Read(xmldoc, xmlns, ControlDic, dec.dataSet, ksbh, (string)dec.ccb_hbns);
                            // Counts is updated only when the entry has a DataSet with at least
                            // one table.
                            if (dec.dataSet != null && dec.dataSet.Tables.Count > 0)
                            {
                                if (tableName == "G1GXPWH" || tableName == "G1XMTZ")
                                {
                                    // Each row's id column goes through GetInfoStrByInfoValue, and
                                    // a non-null result overwrites xddbianhao. For example, with
                                    // five rows where three translate and the other two were null,
                                    // Counts becomes 2.
                                    foreach (DataRow row in dec.dataSet.Tables[0].Rows)
                                    {
                                        value = (string)ETRIMP_BusinessLogic.DataTransLate.GetInfoStrByInfoValue(row[Declare.iddatagrid].ToString());
                                        if (value != null)
                                            row[Declare.xddbianhao] = value;
                                    }
                                    // Rows still missing xddbianhao across the whole table give
                                    // Counts; other tables take the full row count instead.
                                    DataRow[] dRow = dec.dataSet.Tables[0].Select("xddbianhao is null");

                                    dec.Counts = dRow.Count();
                                }
                                else
                                    dec.Counts = (dec.dataSet.Tables[0].Rows.Count);
                            }

                        }

                    }
                }
                //抽取 融资方式编码 融资方式 单独处理
                if (File.Exists(bgkxz + @"\" + Declare.GZBID_RZFSMX))
                {
                    // The old-format financing block builds no sync SQL and passes the table name,
                    // not a form number, to Get_Info2Table_Read.
                    Declare dec1 = dicdeclare["G2RZFSMX"];
                    String tableName = "G2RZFSMX";
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(bgkxz + @"\" + Declare.GZBID_RZFSMX);
                    Dictionary<string, string> ControlDic = Get_Control_By_Name_Read(tableName);
                    Set_Records(dec1.dataSet);
                    Table1_dataGrid_CurrentCellChanged(dec1.dataSet);
                    Get_Info2Table_Read(xmldoc, xmlns, ControlDic, dec1.dataSet, tableName, (string)dec1.ccb_hbns);
                }

            }

            catch (XmlException xe)
            {
                // This matches the newer reader: the error is logged, errflag is cleared, and data
                // already loaded stays in place.
                errflag = false;
                Log4NetHelper.LogError(xe, "读取XML异常(Read_NewXML)");
            }
            catch (Exception ex)
            {
                Log4NetHelper.LogError(ex, "读取XML异常(Read_NewXML)");
                errflag = false;
            }
        }
    }
}
