/*
 * Imports a feedback receipt package into local tables and then runs the follow-up updates.
 * ReadInFeedBackMessage picks a reader by M6J1TrjX3T: Read_SCNewXML, or Read_WMNewXML, whose code
 * is not shown. Read_SCNewXML and Read_NewXML both walk the JKBW/BWTX/BWTXTYP index of an already
 * loaded XmlDocument. For each entry they map the BWBM code to a table name, load the file named
 * by FKNR from the package folder into that table's Declare DataSet, and read FKHZ.xml last. The
 * readers report failure only by setting the shared errflag to false, which ReadInFeedBackMessage
 * checks after the read and resets to true on every exit.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Xml;
using ETRIMP_InterfaceClassLibraryLogic;
using ElraDor.WPFWindow;
using ElraDor.LogTools;
using EvmeBex;
using SyneTiaBizLogic;
using ETRIMP_Common;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 反馈回执界面的ViewModel类
    /// </summary>
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Runs one whole import: choose and run a reader, stop on a reader failure, then update,
        /// merge and show results. Any exception thrown by these steps is logged and ends the
        /// method, but errflag is still reset.
        /// </summary>
        private void ReadInFeedBackMessage()
        {
            try
            {
                // The true branch passes the prepared SBValues array to Read_SCNewXML. The other
                // branch passes DK_DICT, a new StringBuilder and u801BSaNjr to Read_WMNewXML.
                if (M6J1TrjX3T)
                {
                    // QueryFlfs runs only when at least one of CCG1mR7aux and d4v1F2cpjq is
                    // non-empty and either value differs from XZQHDM or JHLSH in the first row of
                    // the read-in info. That row must exist, or the exception is caught and logged
                    // below.
                    if (CCG1mR7aux != "" || d4v1F2cpjq != "")
                    {
                        if (GetReadInInfoDataSet().Tables[0].Rows[0]["XZQHDM"].ToString() != CCG1mR7aux || GetReadInInfoDataSet().Tables[0].Rows[0]["JHLSH"].ToString() != d4v1F2cpjq)
                        {
                            _certificationCollectingQuery.QueryFlfs(CCG1mR7aux, d4v1F2cpjq);
                        }
                    }

                    // A TFHHZ row is added through InsWZXEL_XML only when none exists yet for this
                    // JHLSH and FFXH, so a repeated import does not duplicate it. Single quotes
                    // are doubled because the value is spliced into the filter, so O'B becomes
                    // JHLSH = 'O''B'.
                    if (ir31jnBZZl.Trim() != "")
                    {
                        if (_certificationCollectingQuery.YingJiGuanLiPingTaiExist("TFHHZ", string.Concat(new object[] { " JHLSH = '", ir31jnBZZl.Replace("'", "''"), "' AND FFXH = ", PAJ1YbUS0r })) == 0)
                        {
                            _certificationCollectingQuery.InsWZXEL_XML(PAJ1YbUS0r, ir31jnBZZl, "XZTFHHZRYJETXX");
                        }
                    }

                    // Read_SCNewXML reads slot 3 as isDr. Setting it true makes that call delete
                    // the stored table data and save the newly read rows instead of only reading
                    // them.
                    SBValues[3] = true;
                    Read_SCNewXML(SBValues);
                }
                else
                {
                    StringBuilder fhhzreadInInfo = new StringBuilder();
                    Read_WMNewXML(new object[] { DK_DICT, fhhzreadInInfo, u801BSaNjr });
                }

                // The readers shown here set errflag to false when they catch an exception. The
                // message then appears and every later step is skipped; finally still resets the
                // flag.
                if (!errflag)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "导入反馈回执文件失败，请检查导入文件的正确性！", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);

                    return;
                }

                // b takes the result of Upd_fk_rdxx_xml and later, together with IsBackNum,
                // decides whether the result grid is bound. An exception from the update or from
                // TeShuChuLi_FanKui_TeZhengChuan forces b to false instead of aborting the import.
                bool b = false;//处理特征串用
                try
                {
                    b = Upd_fk_rdxx_xml(fk_path, false);
                    PlatformProcessing a = new PlatformProcessing();
                    a.TeShuChuLi_FanKui_TeZhengChuan();
                }
                catch
                {
                    b = false;
                }

                // Reloads SysinfKZList from the XZTFHHZRYJETXX rows whose XZLX is 电话查得, after the
                // import has written to that table.
                GlobalSystemParam.SysinfKZList = _certificationCollectingBizLogic.QueryData<Entities.PlatFormEntities.EnterpriseKZEntity>("SELECT * FROM [XZTFHHZRYJETXX] WHERE XZLX='电话查得'");

                _certificationCollectingQuery.MergeAllUSXZCH_U_SB_010701(u801BSaNjr, taxPeriod);

                // ShenTongYouhui runs only when BWLBDM in the first read-in row is empty or only
                // whitespace.
                if (string.IsNullOrEmpty(GetReadInInfoDataSet().Tables[0].Rows[0]["BWLBDM"].ToString().Trim()))
                {
                    _certificationCollectingQuery.ShenTongYouhui(dDL1y6xdTk);
                }
                _certificationCollectingQuery.UpdateXZTFHHZRYJETXX_XZLX(u801BSaNjr);
                // This step runs only on the Read_WMNewXML path, and only when FK_RDXX_XML has
                // both XZQHDM and JHLSH columns. DelQueryFlfs then receives both values from that
                // table's first row, so an empty table throws IndexOutOfRangeException, which is
                // logged.
                if (!M6J1TrjX3T && FK_DataSet.Tables["FK_RDXX_XML"].Columns.Contains("XZQHDM") && FK_DataSet.Tables["FK_RDXX_XML"].Columns.Contains("JHLSH"))
                {
                    string jhlshx = FK_DataSet.Tables["FK_RDXX_XML"].Rows[0]["XZQHDM"].ToString();
                    string jhlshx2 = FK_DataSet.Tables["FK_RDXX_XML"].Rows[0]["JHLSH"].ToString();
                    _certificationCollectingQuery.DelQueryFlfs(jhlshx, jhlshx2);
                }

                //查询失败的受理通知信息，需要展示查询结果弹窗
                bool isApper = _certificationCollectingQuery.IsBackNum();

                if (b || isApper)
                {
                    //显示查询结果，绑定到dgGridData上
                    login_BindDataGrid((DataSet)_certificationCollectingQuery.QuerySbhzwjcl());
                }
                // readSucceeded opens the success flyout. The early return still passes through
                // finally, so errflag is reset.
                if (readSucceeded)
                {
                    IsSecuessReadInFlyoutPanel = true;
                    return;
                }

            }
            catch (Exception ex)
            {
                LogHelper.AppendExceptionLog(ex, "导入反馈回执失败");
            }
            finally
            {
                // Resetting errflag on every exit lets the next import start as successful,
                // because the readers here only ever clear it.
                errflag = true;
            }
        }

        //读取XML中的数据
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Read_SCNewXML(object[] obj)
        {
            try
            {
                // obj is positional: 0 is the folder holding the FKNR files, 1 the loaded index
                // document, 2 the Declare map keyed by table name, and 3 the isDr flag. Slot 4 is
                // a StringBuilder passed to the save helpers, and slot 5 is a string compared with
                // XZWMXXWXGCXINFO. A wrong type in any slot throws InvalidCastException, which the
                // general catch shows.
                string xzqh = obj[0].ToString();
                XmlDocument doc = (XmlDocument)obj[1]; //加载读取全部的xml文件
                Dictionary<string, Declare> dic = (Dictionary<string, Declare>)obj[2];//键：编码检索类型名称，值：该表名称的Declare底层数据
                bool isDr = (bool)obj[3];
                StringBuilder str_fhhzreadInInfo = (StringBuilder)obj[4];
                string xmlPath = (string)obj[5];
                string xzLogName = "";

                XmlNamespaceManager mag = new XmlNamespaceManager(doc.NameTable);

                mag.AddNamespace("tns", xzLogName);


                // The path uses no prefix, so it matches JKBW, BWTX and BWTXTYP elements in no
                // namespace. If no BWTXTYP node is found, the method returns without reading
                // anything and leaves errflag unchanged.
                XmlNode FatherNode = doc.SelectSingleNode("JKBW/BWTX/BWTXTYP", mag);

                if (FatherNode == null)
                {
                    return;
                }
                List<string> tabs = new List<string>();
                // existSqlTabs collects each distinct TabMean whose stored rows are deleted before
                // the reload.
                List<string> existSqlTabs = new List<string>();
                // A Declare gets no delete in five cases: its TabMean is empty, its TabMean is
                // TSBGDCLJGSGLXXCZBD, it is already listed, it is BZDS while CXDS has Num 0, or it
                // is WXSBZDS with Num 0. dic must contain the CXDS key whenever a BZDS table is
                // present, or the lookup throws KeyNotFoundException.
                if (isDr)
                {
                    foreach (Declare dec in dic.Values)
                    {
                        if (dec.TabMean.Length == 0)
                        {
                            continue;
                        }
                        if (dec.TabMean == "TSBGDCLJGSGLXXCZBD")
                        {
                            continue;
                        }
                        if (existSqlTabs.Contains(dec.TabMean))
                        {
                            continue;
                        }
                        if (dec.TabMean == "BZDS" && dic["CXDS"].Num == 0)
                        {
                            continue;
                        }
                        if (dec.TabMean == "WXSBZDS" && dic["WXSBZDS"].Num == 0)
                        {
                            continue;
                        }
                        existSqlTabs.Add(dec.TabMean);
                    }
                    //批量准备删除已存在的表数据，批量添加sql语句
                    string[] s = new string[existSqlTabs.Count];
                    // s keeps one slot per listed table, so indexes line up with existSqlTabs. For
                    // the XZWMXXWXGCXINFO source, CXDS gets an empty string instead of a delete
                    // statement. The comma wrapping makes the match exact, so CXD does not match
                    // because ,CXDS, does not contain ,CXD,.
                    for (int i = 0; i < existSqlTabs.Count; i++)
                    {
                        if (xmlPath == "XZWMXXWXGCXINFO" && ",CXDS,".Contains("," + existSqlTabs[i] + ","))
                        {
                            s[i] = "";
                            continue;
                        }
                        s[i] = Del_sql_tab(existSqlTabs[i]);
                    }
                    // All statements go to Get_Sql_Query in one list, including the empty entries.
                    _certificationCollectingQuery.Get_Sql_Query(s.ToList());
                }


                // Lookup from BWBM codes to table names, read from ZD_XZWJYJGL. Index entries
                // whose code is not a key are read from disk but not stored.
                Dictionary<string, string> tabNameForCode = _certificationCollectingBizLogic.Get_NewbzdsDm_List("ZD_XZWJYJGL", "WJZLDM");

                #region 将符合的反馈回执信息 更新到FK_RDXX_XML
                foreach (XmlNode oneNode in FatherNode)//对每个指定节点遍历读取并添加
                {
                    // Every index entry needs BWBM and FKNR child elements. A missing element
                    // makes the indexer return null, and the resulting NullReferenceException is
                    // shown by the general catch.
                    string tab_bm = oneNode["BWBM", xzLogName].InnerText;//数据编码
                    string tab_LeiXing = oneNode["FKNR", xzLogName].InnerText;//反馈内容

                    if (!tabs.Contains(tab_bm))
                    {
                        tabs.Add(tab_bm);
                    }

                    // An entry whose FKNR file is missing from the folder is skipped silently
                    // here, unlike in Read_NewXML.
                    if (File.Exists(xzqh + "\\" + tab_LeiXing))
                    {
                        XmlDocument readXml = new XmlDocument();
                        // A file that fails to parse goes through SolveXml, and the returned text
                        // is parsed again. If that also fails, the XmlException reaches the outer
                        // catch and errflag becomes false.
                        try
                        {
                            readXml.Load(xzqh + "\\" + tab_LeiXing);
                        }
                        catch (XmlException)
                        {
                            var xdoc = SolveXml(xzqh + "\\" + tab_LeiXing);
                            readXml.LoadXml(xdoc);
                        }

                        // A file is stored only when its code maps to a table name and that name
                        // has a Declare in dic.
                        if (tabNameForCode.Keys.Contains(tab_bm))
                        {
                            string tableName = tabNameForCode[tab_bm];
                            if (dic.Keys.Contains(tableName))
                            {
                                Declare dataDec = dic[tableName];
                                // Gets the field mapping for this table in SC mode. readSingleNode
                                // fills dataDec.Ds from the file with it and also receives isDr.
                                Dictionary<string, string> controlNames = Get_Control_By_Name_ReadXml(tableName, "SC");
                                //识别xml里节点与datarow的
                                readSingleNode(readXml, xzLogName, controlNames, dataDec.Ds, tableName, dataDec, isDr);
                                //添加新包，数据保存进表里
                                if (isDr)
                                {
                                    // TFHHZ data updates existing records through Upd_BafbFk.
                                    // Every other table is inserted through Ins_fk_new, and then
                                    // the option XML is reset to its defaults with false and an
                                    // empty string.
                                    if (dataDec.TabMean == "TFHHZ")
                                    {
                                        Upd_BafbFk(dataDec, str_fhhzreadInInfo);
                                    }
                                    else
                                    {
                                        Ins_fk_new(dataDec, str_fhhzreadInInfo);

                                        EvmeBex.OptionXMLManager optionXML = new EvmeBex.OptionXMLManager();
                                        optionXML.SetUpOptionXMLDefault(false, "");

                                    }
                                }
                                // The DataSet is emptied and its changes accepted after each file.
                                // Another entry that maps to the same Declare therefore starts
                                // with no rows left from this one.
                                dataDec.Ds.Clear();
                                dataDec.Ds.AcceptChanges();
                            }
                        }
                    }
                }
                #endregion
                // FKHZ.xml, when present, is always handled last, with the FKHZ key for both the
                // Declare and the mapping; dic must contain FKHZ. Its rows are inserted only when
                // isDr is set.
                if (File.Exists(xzqh + "\\FKHZ.xml"))
                {
                    Declare dec_fk = dic["FKHZ"];

                    dec_fk.Ds.Clear();

                    string fkTableName = "FKHZ";
                    Dictionary<string, string> controlNames_fk = Get_Control_By_Name_ReadXml(fkTableName, "SC");
                    XmlDocument readXml_fk = new XmlDocument();
                    readXml_fk.Load(xzqh + "\\FKHZ.xml");
                    //识别xml里节点与datarow的
                    readSingleNode(readXml_fk, xzLogName, controlNames_fk, dec_fk.Ds, fkTableName, dec_fk, isDr);
                    //添加新包，数据保存进表里
                    if (isDr)
                    {
                        Ins_fk_new(dec_fk, str_fhhzreadInInfo);
                    }
                }
            }
            catch (XmlException xmle)
            {
                // Parse errors get a short message and a log entry. Any other exception shows its
                // full text without logging. Both set errflag to false, which marks the import as
                // failed.
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "XML格式错误!", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                errflag = false;
                LogHelper.AppendExceptionLog(xmle, "XmlException");
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, ex.ToString(), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                errflag = false;
            }
        }
        //读取XML中的数据
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Read_NewXML(object[] obj)
        {
            try
            {
                // str3 records the table names already cleared in this call, so several entries
                // feeding one table add up rows instead of replacing each other.
                List<string> str3 = new List<string>();
                // Only slots 0 to 2 of obj are read: the folder, the index document and the
                // Declare map.
                string xzqh = obj[0].ToString();
                XmlDocument doc = (XmlDocument)obj[1]; //加载读取全部的xml文件
                Dictionary<string, Declare> dic = (Dictionary<string, Declare>)obj[2];//键：编码检索类型名称，值：该表名称的Declare底层数据
                string xzLogName = "";
                XmlNamespaceManager mag = new XmlNamespaceManager(doc.NameTable);

                mag.AddNamespace("tns", xzLogName);


                XmlNode FatherNode = doc.SelectSingleNode("JKBW/BWTX/BWTXTYP", mag);

                if (FatherNode == null)
                {
                    return;
                }
                Dictionary<string, string> tabNameForCode = _certificationCollectingBizLogic.Get_NewbzdsDm_List("ZD_XZWJYJGL", "WJZLDM");

                #region 将符合的反馈回执信息 更新到FK_RDXX_XML
                foreach (XmlNode oneNode in FatherNode)//对每个指定节点遍历读取并添加
                {
                    string tab_bm = oneNode["BWBM", xzLogName].InnerText;//数据编码
                    string tab_LeiXing = oneNode["FKNR", xzLogName].InnerText;//反馈内容

                    // A missing file shows a warning that names it, and the loop carries on with
                    // the next entry.
                    if (!File.Exists(xzqh + "\\" + tab_LeiXing))
                    {
                        ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "没有该类型节点，请检查包是否完整！" + tab_LeiXing, ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    }
                    else
                    {
                        XmlDocument readXml = new XmlDocument();
                        try
                        {
                            readXml.Load(xzqh + "\\" + tab_LeiXing);
                        }
                        catch (XmlException)
                        {
                            var xdoc = SolveXml(xzqh + "\\" + tab_LeiXing);
                            readXml.LoadXml(xdoc);
                        }

                        if (tabNameForCode.Keys.Contains(tab_bm))
                        {
                            string tableName = tabNameForCode[tab_bm];
                            if (dic.Keys.Contains(tableName))
                            {
                                Declare dataDec = dic[tableName];
                                // The Declare is picked before the name is remapped. Rows from
                                // TiaoZSJJWDCCDJ use the TiaoZSJJCCDJ name for clearing and field
                                // lookup, and TiaoZSJJUCABCDJ uses TiaoZSJJWDCCDJ, but the rows
                                // still land in the Declare of the original name.
                                if (tableName == "TiaoZSJJWDCCDJ")
                                {
                                    tableName = "TiaoZSJJCCDJ";
                                }
                                else if (tableName == "TiaoZSJJUCABCDJ")
                                {
                                    tableName = "TiaoZSJJWDCCDJ";
                                }
                                // Only the first entry for a name clears the DataSet. For example,
                                // two entries that both map to GRTCJB give one clear and then two
                                // loads into the same DataSet.
                                if (!str3.Contains(tableName))
                                {
                                    dataDec.Ds.Clear();
                                    dataDec.Ds.AcceptChanges();
                                }
                                str3.Add(tableName);
                                Dictionary<string, string> controlNames = Get_Control_By_Name_Read(tableName);
                                //识别xml里节点与datarow的
                                LoadXmlIntoDataSet(readXml, xzLogName, controlNames, dataDec.Ds, tab_bm, dataDec.Table);
                                if (dataDec.Ds != null && dataDec.Ds.Tables.Count > 0)//从绑定读取到数据
                                {
                                    // For FWTCJB and GRTCJB, each non-empty XSH is decrypted into
                                    // JMXSH when Decrypte returns a value, so the table needs a
                                    // JMXSH column. Num then grows by the number of rows where
                                    // JMXSH is not null; three rows with two decryptable XSH
                                    // values add 2. Every other table sets Num to its full row
                                    // count.
                                    if (tableName == "FWTCJB" || tableName == "GRTCJB")
                                    {
                                        foreach (DataRow dr in dataDec.Ds.Tables[0].Rows)
                                        {
                                            if (!string.IsNullOrEmpty(dr["XSH"].ToString()))
                                            {
                                                string decryptedXsh = (new MyselfStringBuild()).Decrypte(dr["XSH"].ToString().Trim());
                                                if (decryptedXsh != null)
                                                {
                                                    dr["JMXSH"] = decryptedXsh;
                                                }
                                            }
                                        }
                                        DataRow[] decryptedRows = dataDec.Ds.Tables[0].Select("JMXSH IS NOT NULL");
                                        dataDec.Num = dataDec.Num + decryptedRows.Count();
                                    }
                                    else
                                    {
                                        dataDec.Num = dataDec.Ds.Tables[0].Rows.Count;
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
                // FKHZ.xml goes into the FKHZ Declare but is read with the FKHZXX field mapping
                // and name. It is loaded into a DataSet only, with no save.
                if (File.Exists(xzqh + "\\FKHZ.xml"))
                {
                    Declare dec_fk = dic["FKHZ"];
                    dec_fk.Ds.Clear();
                    string fkTableName = "FKHZXX";
                    Dictionary<string, string> controlNames_fk = Get_Control_By_Name_Read(fkTableName);
                    XmlDocument readXml_fk = new XmlDocument();
                    readXml_fk.Load(xzqh + "\\FKHZ.xml");
                    dec_fk.Ds.Clear();
                    dec_fk.Ds.AcceptChanges();
                    LoadXmlIntoDataSet(readXml_fk, xzLogName, controlNames_fk, dec_fk.Ds, fkTableName, dec_fk.Table);
                }
            }
            catch (XmlException xmle)
            {
                // Errors are handled the same way as in Read_SCNewXML, with a separate log tag.
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "XML格式错误!", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                errflag = false;
                LogHelper.AppendExceptionLog(xmle, "XmlException2");
            }
            catch (Exception ex)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, ex.ToString(), ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                errflag = false;
            }
        }
    }
}
