/*
 * Loads the files listed in an index XML into the matching Declare entries, then loads
 * Common-bgd.XML into the "G00" entry. The caller passes the folder path, the already parsed index
 * document and a dictionary of Declare entries keyed by category code, in that order, in obj. Each
 * listed file's bzdsdm code is mapped to a new code through a lookup dictionary, and its data is
 * bound into that entry's TableVar through ControlBind. Any exception sets errflag to false and is
 * reported through ErrorHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_ControlLibrary;
using System.Windows.Interactivity;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_BusinessLogic;
using ZaltaVik.Properties;
using OnlineDeclarationAppAppBizLogic;
using DetailEntities;
using Entities;
using Microsoft.Win32;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 读取折扣点XML
        /// </summary>
        /// <param name="obj"></param>
        public void Read_NewXML(Object[] obj)
        {
            // Every failure below, including a failed fallback load, ends in one of the two catch
            // blocks at the end.
            try
            {
                List<string> controlNames = new List<string>();
                //note add 2014年12月16日星期二 链接的文件路径
                string xml = obj[0].ToString();
                // obj must hold at least three elements of these exact types, or the casts throw
                // and the general catch handles it.
                System.Xml.XmlDocument xmlDocument = (System.Xml.XmlDocument)obj[1];
                Dictionary<string, Declare> customsDic = (Dictionary<string, Declare>)obj[2];
                string ns = Resources.Xmlns;
                System.Xml.XmlNamespaceManager xnm = new System.Xml.XmlNamespaceManager(xmlDocument.NameTable);
                xnm.AddNamespace("cmp", ns);
                // Only the recordObject under the second organization element is read, and a
                // missing node ends the method with nothing changed.
                System.Xml.XmlNode table = xmlDocument.SelectSingleNode(@"//cmp:portableout/cmp:organization[2]/cmp:recordObject", xnm);
                if (table == null)
                    return;

                // Lookup from the bzdsdm code found in each record to the key used in customsDic.
                // Records whose code is not a key here are skipped.
                Dictionary<string, string> dic = reportDataCheckLogic.Get_NewbzdsDm_List("证明方式", "3");
                // Remapped codes already handled in this call, so that only the first file of a
                // code clears that entry.
                List<string> list = new List<string>();
                foreach (System.Xml.XmlNode item in table.ChildNodes)
                {
                    #region 各个字段
                    //大类别代码
                    string catalog = Util.ControlNullOrEmpty(item.SelectSingleNode("cmp:bzdsdm", xnm));
                    //文件名
                    string fileName = Util.ControlNullOrEmpty(item.SelectSingleNode("cmp:fileName", xnm));
                    #endregion
                    //文件名不存在
                    Action action = () => { };
                    // A listed file that is missing from the folder is skipped, and the loop moves
                    // on to the next record.
                    if (!File.Exists(xml + "\\" + fileName))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(action, new object[] { });
                        continue;
                    }
                    //读XML
                    System.Xml.XmlDocument xmldocument = new System.Xml.XmlDocument();
                    try
                    {
                        xmldocument.Load(xml + "\\" + fileName);
                    }
                    catch (System.Xml.XmlException)
                    {
                        // When the file is not readable as plain XML, its contents are fetched
                        // through Get_Pw_Xml and parsed from that string instead.
                        string xmlContents = progressBizLogic.Get_Pw_Xml(xml + "\\" + fileName);
                        xmldocument.LoadXml(xmlContents);
                    }
                    if (dic.Keys.Contains(catalog))
                    {
                        string newCatalog = dic[catalog];
                        if (customsDic.Keys.Contains(newCatalog))
                        {
                            // The entry is taken before the remap below, so a file coded F0401
                            // fills the F0401 entry's tables but uses the G00 controls and G00 in
                            // the list.
                            Declare customs = customsDic[newCatalog];
                          
                            //调整动态列表题头值
                          
                                if (newCatalog == "F0401")
                                    newCatalog = "G00";
                                else if (newCatalog == "F0501")
                                    newCatalog = "H00";
                            // For example, two files that both map to one code: the first clears
                            // Grid and TableVar, and the second appends its rows to the first
                            // file's data.
                            if (!list.Contains(newCatalog))
                            {
                                customs.Grid.Clear();
                                customs.TableVar.Clear();
                            }
                            list.Add(newCatalog);
                            Dictionary<string, string> thisControlDic = Get_Control_By_Name_Read(newCatalog);
                            ControlBind(xmldocument, ns, thisControlDic, customs.TableVar, catalog, customs.BzdsCatalogColumnName.ToString(), customs.BzdsCatalogColumnValue.ToString());
                            if (customs.TableVar != null && customs.TableVar.Tables.Count > 0)
                            {
                                // CurrentIndex is set to the row count of the first table after
                                // binding.
                                customs.CurrentIndex = customs.TableVar.Tables[0].Rows.Count;
                            }
                        }
                    }
                }
                //报关单表体
                if (File.Exists(xml + "\\Common-bgd.XML"))
                {
                    // This direct indexer throws KeyNotFoundException if there is no "G00" entry.
                    // The general catch then handles it.
                    Declare customs = customsDic["G00"];
                    customs.Grid.Clear();
                    string controlName = "G0001";
                    // The controls named for G0001 are used, and the string "G0001" is also passed
                    // to ControlBind as the category.
                    Dictionary<string, string> thisControlDic1 = Get_Control_By_Name_Read(controlName);
                    System.Xml.XmlDocument xmldocument1 = new System.Xml.XmlDocument();
                    xmldocument1.Load(xml + "\\Common-bgd.XML");
                    customs.Grid.Clear();
                    // Clearing here replaces whatever the loop above bound into the G00 entry.
                    customs.TableVar.Clear();
                    ControlBind(xmldocument1, ns, thisControlDic1, customs.TableVar, controlName, customs.BzdsCatalogColumnName.ToString(), customs.BzdsCatalogColumnValue.ToString());
                }
            }
            catch (System.Xml.XmlException XmlExceptione)
            {
                // errflag is set to false on an XML parse failure. The error is then shown to the
                // user.
                errflag = false;
                ErrorHelper.ShowError(XmlExceptione);
            }
            catch (Exception ex)
            {
                errflag = false;
                ErrorHelper.ShowError(ex);
            }
        }
    }
}
