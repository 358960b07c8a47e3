/*
 * Imports one batch of receipt XML for the feedback screen. It finds the WT_2000 element, then
 * reads each child's code type and state; the state names a file in the General folder. That file
 * is loaded and applied to the Declare found through the code type's table-head mapping. When
 * insOrUpd is true, history rows for the affected types are deleted first, and each applied
 * receipt is given the shared SQL builder. After all receipts, the code runs status updates chosen
 * by the collected code types, between Sql_TransactionStart and CommitAndDispose. A separate
 * in-feedback file is applied after the main receipts, and any failure sets errflag to false and
 * is logged.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using TalviFen;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;

namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// The obj array holds seven items: path (joined directly to "General\", so it must end
        /// with a separator), the root XmlDocument, the Declare dictionary keyed by declare type,
        /// the insOrUpd flag, the shared SQL StringBuilder, the model test string and the trade
        /// mode code. A wrong type or a short array throws and lands in the generic catch.
        /// </summary>
        public void Read_SCNewXML(object[] obj)
        {
            try
            {
                string path = obj[0].ToString();
                XmlDocument rootXmlDoc = (XmlDocument)obj[1];
                Dictionary<string, Declare> _declareDict = (Dictionary<string, Declare>)obj[2];
                Boolean insOrUpd = (Boolean)obj[3];
                StringBuilder insOrUpdSql = (StringBuilder)obj[4];
                string declareModelTest = (string)obj[5];
                string traModeCode = (string)obj[6];
                string strNameSpaceName = PubConst.NameSpaceName;
                var nsmgr = new XmlNamespaceManager(rootXmlDoc.NameTable);
                nsmgr.AddNamespace(PubConst.Ns, strNameSpaceName);
                // If there is no WT_2000 element under the registered namespace, the method
                // returns before any deletion, import or transaction happens.
                XmlNode list = rootXmlDoc.SelectSingleNode("ns:WT_2000", nsmgr);
                if (list == null)
                {
                    return;
                }
                // codeType_list gathers the distinct code types of all receipts and later picks
                // the follow-up updates. deleteType_list gathers the code types whose history rows
                // are deleted before import.
                List<string> codeType_list = new List<string>();
                List<string> deleteType_list = new List<string>();
                XmlNodeList xmlNodes = list.ChildNodes;
                if (insOrUpd)
                {
                    foreach (Declare declare in _declareDict.Values)
                    {
                        // Skips declares with an empty Declare_Type, the H883SolveCk203Name entry
                        // itself, and code types already queued. The dictionary must hold the
                        // H883SolveCk203Name key whenever an H883 or CK203 declare is reached, or
                        // the indexer throws.
                        if (declare.Declare_Type.Length != 0 && declare.Code_Type != PubConst.H883SolveCk203Name && !deleteType_list.Contains(declare.Code_Type))
                        {
                            // H883 and CK203 are left out entirely, neither deleted nor queued,
                            // while the H883SolveCk203Name entry has a DeclareState of zero or
                            // less.
                            if (declare.Code_Type == "H883" && _declareDict[PubConst.H883SolveCk203Name].DeclareState <= 0 || declare.Code_Type == "CK203" && _declareDict[PubConst.H883SolveCk203Name].DeclareState <= 0)
                            {
                                //未预录入H883跳过
                            }
                            else
                            {
                                // A pre-entered H883 is not deleted by code type. Only the rows
                                // listed in its SondeCkList are removed. CK203, and every other
                                // code type, falls to the else branch and is queued for history
                                // deletion.
                                if (declare.Code_Type == "H883" && _declareDict[PubConst.H883SolveCk203Name].DeclareState > 0)
                                {
                                    if (declare.SondeCkList != null && declare.SondeCkList.Tables.Count != 0 && declare.SondeCkList.Tables[0].Rows.Count != 0)
                                    {
                                        // Clone copies only the schema. The rows are then merged
                                        // in, ordered by Ckunit when that column exists. The
                                        // row-count check above keeps CopyToDataTable from getting
                                        // an empty array.
                                        DataTable dt = declare.SondeCkList.Tables[0].Clone();
                                        try
                                        {
                                            if (dt.Columns.Contains("Ckunit"))
                                            {
                                                dt.Merge(declare.SondeCkList.Tables[0].Select("", "Ckunit").CopyToDataTable());
                                            }
                                            else
                                            {
                                                dt.Merge(declare.SondeCkList.Tables[0]);
                                            }

                                            // Date-time columns are normalised before
                                            // Delete_Ckba_Data receives the rows together with the
                                            // declare's Declare_Type.
                                            DataTimeColumn_null(dt);
                                            Delete_Ckba_Data(dt, (string)declare["Declare_Type"]);
                                        }
                                        finally
                                        {
                                            // The temporary table is disposed even when the
                                            // deletion throws.
                                            if (dt != null)
                                            {
                                                ((IDisposable)dt).Dispose();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    deleteType_list.Add((string)declare["Code_Type"]);
                                }
                            }
                        }
                    }


                    // strSql[j] holds the statement for deleteType_list[j]. An empty string stands
                    // for a type that must keep its history.
                    string[] strSql = new string[deleteType_list.Count];
                    for (int j = 0; j < deleteType_list.Count; j++)
                    {
                        // For the WeiKa model, H883 history is kept whatever the trade mode code
                        // is.
                        if (declareModelTest == "WeiKa" && "H883".Equals(deleteType_list[j]))//保函类型为微卡的H883不进行删历史表
                        {
                            strSql[j] = "";
                        }
                        else if (declareModelTest== "WeiKa" && traModeCode=="3" && "H883".Equals(deleteType_list[j]))
                        {
                            strSql[j] = "";
                        }
                        else if (declareModelTest == "WeiKa" && traModeCode == "3" && "CK203".Equals(deleteType_list[j]))
                        {
                            // With WeiKa and trade mode "3", CK203 deletes only rows whose
                            // Net_WeightE equals the trade mode code. For example, it yields
                            // "delete from ETRIMP_Declare_Head_History where Code_Type='CK203' and
                            // Net_WeightE='3'". Single quotes are doubled before concatenation.
                            strSql[j] = "delete from ETRIMP_Declare_Head_History where Code_Type='" + deleteType_list[j].Replace("'", "''") + "' and Net_WeightE='" + traModeCode.Replace("'", "''") + "'";
                        }
                        else
                        {
                            // All other code types get the statement built by Del_sql_tab.
                            strSql[j] = Del_sql_tab(deleteType_list[j]);
                        }
                    }
                    // All deletions are handed over in one list before any receipt file is read,
                    // outside the transaction opened later.
                    _bizLogic.Get_Sql_Query(strSql.ToList());
                }



                //表头对象表名表头号对应表
                Dictionary<string, string> dicCodeTypeTabHead = _bizLogic.Get_NewbzdsDm_List("T_Object_Tabname", "TabHeadNumber");

                //接收回执报文
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    // The state value is used as a file name inside the General folder.
                    String strCodeType = (string)GetXmlNodeValue(xmlNode, PubConst.CodeType, strNameSpaceName);
                    String strState = (string)GetXmlNodeValue(xmlNode, PubConst.State, strNameSpaceName);
                    // A code type is recorded even when its file is missing below, so the
                    // follow-up updates still run for it.
                    if (!codeType_list.Contains(strCodeType))
                    {
                        codeType_list.Add(strCodeType);
                    }
                    // A receipt whose file does not exist is skipped without notice.
                    if (File.Exists(path + @"General\" + strState))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // On a parse error, SolveXml rebuilds the text from the file and LoadXml
                        // parses it. If that also fails, the XmlException reaches the outer catch
                        // and the message dialog.
                        try
                        {
                            xmlDoc.Load(path + @"General\" + strState);
                        }
                        catch (XmlException)
                        {
                            string rt = SolveXml(path + @"General\" + strState);
                            xmlDoc.LoadXml(rt);
                        }

                        // The code type maps to a declare type through the
                        // T_Object_Tabname/TabHeadNumber table. Receipts with an unmapped code
                        // type, or a declare type missing from the dictionary, are loaded but not
                        // applied.
                        if (dicCodeTypeTabHead.Keys.Contains(strCodeType))
                        {
                            string strDeclareType = dicCodeTypeTabHead[strCodeType];
                            if (_declareDict.Keys.Contains(strDeclareType))
                            {
                                Declare _declare = _declareDict[strDeclareType];
                                Dictionary<string, string> dict = Get_Control_By_Name_ReadXml(strDeclareType, "addorupdateconreadxml");
                                // The receipt content, the control mapping for the declare type
                                // and its HeadValidationFaildData set drive the declare's state.
                                // The insOrUpd flag is passed along as well.
                                SetQueryButtonDeclareState(xmlDoc, strNameSpaceName, dict, (DataSet)_declare["HeadValidationFaildData"], strDeclareType, _declare, insOrUpd);

                                if (insOrUpd)
                                {
                                    // H883 receipts update existing feedback through Upd_BafbFk.
                                    // Every other type goes through Ins_fk_new with the trade mode
                                    // code, and both receive the shared insOrUpdSql builder.
                                    if ("H883".Equals(_declare.Code_Type))
                                    {
                                        Upd_BafbFk(_declare, insOrUpdSql);
                                    }
                                    else
                                    {
                                        Ins_fk_new(_declare, insOrUpdSql, traModeCode);
                                    }
                                }
                                // Query and sonde data are refreshed after each receipt is
                                // applied, in both insert and read-only modes.
                                _declare.UpdateEverySetQueryData();
                                _declare.UpdateEverySetSondeData();
                            }
                        }
                    }

                }

                //回执1、2、3报错优先级高于主回执
                if (File.Exists(path + @"General\" + PubConst.InFeedBackName))
                {
                    // The in-feedback file is applied after the main receipts, so its errors
                    // override theirs. The dictionary must contain the InFeedBackTag entry
                    // whenever this file exists.
                    Declare _declare = _declareDict[PubConst.InFeedBackTag];
                    // Unlike the main loop, the query data here is refreshed before the receipt is
                    // applied.
                    _declare.UpdateEverySetQueryData();
                    const string strDeclareType = PubConst.InFeedBackTag;
                    Dictionary<string, string> dict = Get_Control_By_Name_ReadXml(strDeclareType, "addorupdateconreadxml");
                    XmlDocument xmlDoc = new XmlDocument();
                    // No repair fallback here: a malformed in-feedback file goes straight to the
                    // XmlException catch.
                    xmlDoc.Load(path + @"General\" + PubConst.InFeedBackName);
                    SetQueryButtonDeclareState(xmlDoc, strNameSpaceName, dict, (DataSet)_declare["HeadValidationFaildData"], strDeclareType, _declare, insOrUpd);

                    if (insOrUpd)
                    {
                        // The in-feedback entry is inserted with an empty trade mode code.
                        Ins_fk_new(_declare, insOrUpdSql, "");
                    }
                }


                //暂存
                if (insOrUpd)
                {
                    // Every follow-up update runs between Sql_TransactionStart and
                    // CommitAndDispose. An exception in any of them skips CommitAndDispose and
                    // goes to the catch blocks.
                    _bizLogic.Sql_TransactionStart();

                    // Transfer, Zx and N811 goods states are updated only when fkType is Upload204
                    // and a receipt of code 150, 161 or 106 was seen.
                    if (SysInformation.fkType == FkType.Upload204)
                    {
                        if (codeType_list.Contains("150"))
                            SetTransferState(_bizLogic);
                        if (codeType_list.Contains("161"))
                        {
                            SetZxStates(_bizLogic, traModeCode, declareModelTest);
                        }

                        if (codeType_list.Contains("106"))
                        {
                            UpdGoodsStatusN811(_bizLogic, traModeCode);
                        }
                    }

                    if (codeType_list.Contains("370"))
                        UpdCKExeRema(_bizLogic);
                    // For code 406, every valid RW entry detail row yields one
                    // Upd_Master_Manifests_No statement built from its master manifest and
                    // manifest numbers. The statements run together through UpdateNsbData.
                    if (codeType_list.Contains("406"))
                    {
                        DataSet ds_details_info = (DataSet)_bizLogic.Get_Valid_Tr_Info("T_I_Bond_RW_Entry_Details_Info", "");
                        // A null set, a set with no tables, or an empty first table leaves this
                        // step out.
                        if (ds_details_info != null && ds_details_info.Tables.Count != 0 && ds_details_info.Tables[0].Rows.Count != 0)
                        {
                            List<string> sqlList = new List<string>();
                            foreach (DataRow dr in ds_details_info.Tables[0].Rows)
                            {
                                sqlList.Add(_bizLogic.Upd_Master_Manifests_No("T_I_Bond_RW_Entry_Details_Info", dr["Master_Manifests_No"].ToString(), dr["Manifests_No"].ToString(), dr["Manifests_No"].ToString()));
                            }

                            _bizLogic.UpdateNsbData(sqlList);
                        }
                    }

                    // Code 407 does the same for RA entry detail rows.
                    if (codeType_list.Contains("407"))
                    {
                        DataSet dsRAData = (DataSet)_bizLogic.Get_Valid_Tr_Info("T_I_Bond_RA_Entry_Details_Info", "");
                        if (dsRAData != null && dsRAData.Tables.Count != 0 && dsRAData.Tables[0].Rows.Count != 0)
                        {
                            List<string> sqlList = new List<string>();
                            foreach (DataRow dr in dsRAData.Tables[0].Rows)
                            {
                                sqlList.Add(_bizLogic.Upd_Master_Manifests_No("T_I_Bond_RA_Entry_Details_Info", dr["Master_Manifests_No"].ToString(), dr["Manifests_No"].ToString(), dr["Manifests_No"].ToString()));
                            }

                            _bizLogic.UpdateNsbData(sqlList);
                        }
                    }

                    // Code 430 builds its statements from Bond_Trade_Manual and Invevt_Number
                    // instead of manifest numbers.
                    if (codeType_list.Contains("430"))
                    {
                        DataSet obj2 = (DataSet)_bizLogic.Get_Valid_Tr_Info("T_I_Bond_RY_Entry_Details_Info", "");
                        if (obj2 != null && obj2.Tables.Count != 0 && obj2.Tables[0].Rows.Count != 0)
                        {
                            List<string> sqlList = new List<string>();
                            foreach (DataRow dr in obj2.Tables[0].Rows)
                            {
                                sqlList.Add(_bizLogic.Upd_Master_Manifests_No("T_I_Bond_RY_Entry_Details_Info", dr["Bond_Trade_Manual"].ToString(), dr["Invevt_Number"].ToString(), dr["Bond_Trade_Manual"].ToString()));
                            }

                            _bizLogic.UpdateNsbData(sqlList);
                        }
                    }

                    if (codeType_list.Contains(PubConst.CkjjhBackName))//出口集货单
                    {
                        UpdCkjjhZt();
                    }

                    if (codeType_list.Contains(PubConst.CkjsdBackName))//手续单
                    {
                        UpdateJsdBackCkDate();
                    }

                    if (codeType_list.Contains(PubConst.P621BackName))//贸工破损
                    {
                        UpdateP621Zt();
                    }

                    // Any one of the three return code types triggers sjqy_cl once.
                    if (codeType_list.Contains(PubConst.CkJjdBacName) || codeType_list.Contains(PubConst.CkJjhBacName) || codeType_list.Contains(PubConst.CkItemBacName))//出口交接单回退信息
                    {
                        sjqy_cl();
                    }

                    if (codeType_list.Contains(PubConst.ZxKfBacName))//整箱快放
                    {
                        UpdateZxKfBackCkDate();
                    }

                    // Commits every statement queued since Sql_TransactionStart and releases the
                    // transaction.
                    _bizLogic.CommitAndDispose();
                }
            }
            catch (XmlException ex)
            {
                // Malformed XML shows a message box on the main window, sets errflag to false and
                // writes the exception to the log.
                MetroWindow window11 = Application.Current.MainWindow as MetroWindow;
                ETRIMP_Common.Common.ShowMsgAsync(()=> window11.ShowMessageAsync("系统提示", "导入的xml文件格式存在错误，无法解析，请核对文件格式！"));
                errflag = false;
                Logger.wirtelog(ex, "导入xml文件格式存在错误－回执反馈");
            }
            catch (Exception ex)
            {
                // Any other exception is only logged and flags the import as failed, with no
                // message shown.
                Logger.wirtelog(ex);
                errflag = false;
            }
        }
    }
}
