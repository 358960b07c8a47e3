/*
 * Runs the system-mode import of an original-bill message: it finds the message folder, loads the
 * first matching XML message and a rule file into shared fields, checks them, and fills a
 * dictionary of Declare entries. It then hands these to Read_SCNewXML in new mode or Read_NewXML
 * otherwise, and reports a per-item count of doubtful points. Every early exit reports through one
 * of the checkResult_* methods, marshalled to the UI thread with Dispatcher.Invoke. State is kept
 * in instance fields (messageType, prinfn, acp, ruleData, declaresByItem, errflag and others), so
 * the order matters: reset, load, validate, read, summarize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using System.Windows.Controls;
using System.Xml;
using System.Data.SqlClient;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_ControlLibrary;
using OnlineDeclarationAppAppBizLogic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoViewModel : ElraDor.Helper.ObservableObject
    {
        #region  公共方法
        #region  读取XML数据方法（系统模式）

        /// <summary>
        /// 系统模式下，读取XML
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FK_NewRead(List<string> listWjm)
        {
            // Default message type comes from the system version (Inside vs. other); it is only a
            // starting value, because a typeStr column in the rule data replaces it before
            // validation.
            messageType = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Inside ? "DeclareOriginalBillEnterpriseInternal" : "DeclareOriginalBill";
            fkIntelligent = string.Empty;
            enterpriseCode = string.Empty;
            prinfn = string.Empty;
            nacReason = string.Empty;
            acp = string.Empty;
            // All fields read from the rule file are cleared first, so a value left by an earlier
            // run cannot leak into this one when a column is missing from the new rule file.
            legalCertificateNumber = 0;
            legalCertificateType = string.Empty;
            manualNo = "";
            declareCustomsCode = "";

            w9bGb0Tnmr = false;
            // A fresh DataSet per call; the rule file is read into it below and row 0 of its
            // XmlCheckResult table supplies every header value.
            ruleData = new DataSet();

            DialogResult result = DialogResult.None;
            FolderBrowserDialog fbDialog = new FolderBrowserDialog();
            fbDialog.Description = "请指定报文文件路径";
            fbDialog.ShowNewFolderButton = false;
            // When a configured message path exists, the dialog is never shown; the path is used
            // directly and treated as if the user had pressed OK.
            if (SysInformation.SBPath != "")
            {
                fbDialog.SelectedPath = SysInformation.SBPath;
                result = DialogResult.OK;
            }
            else
            {
                // Otherwise the dialog opens at the folder remembered from the previous run.
                fbDialog.SelectedPath = fk_path;
                result = fbDialog.ShowDialog();
            }

            if (result == DialogResult.OK)     //OK:弹出的文件选择确定按钮
            {
                try
                {
                    // The chosen folder is remembered in fk_path and also stored through
                    // Upd_fk_path, so the next run starts there.
                    fk_path = fbDialog.SelectedPath;
                    informationCheckScore.Upd_fk_path(fbDialog.SelectedPath);

                    #region 读取报文

                    #region XML文件读取
                    //读取XML
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    // With no resolver, external resources referenced by the XML, such as DTDs or
                    // external entities, are not fetched while loading.
                    xmlDoc.XmlResolver = null;
                    foreach (string wjm in listWjm)
                    {
                        // Only the first file name containing "DeclareOriginalBill" is loaded;
                        // this also matches names containing
                        // "DeclareOriginalBillEnterpriseInternal". With no match the document
                        // stays empty.
                        if (wjm.IndexOf("DeclareOriginalBill") != -1)
                        {
                            xmlDoc.Load(fbDialog.SelectedPath + "/" + wjm);
                            break;
                        }
                    }
                    // Stops with checkResult_e when no message was loaded (empty InnerXml) or when
                    // the folder lacks XmlAnalysisRule.xsd, which the next step opens.
                    if (xmlDoc == null || string.IsNullOrEmpty(xmlDoc.InnerXml) || !File.Exists(fbDialog.SelectedPath + "/" + "XmlAnalysisRule.xsd"))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            checkResult_e();
                        }));
                        return;
                    }
                    #endregion

                    #region XML文件验证
                    // The rule file is parsed as XML data into ruleData; the using block closes
                    // the file stream before any further checks.
                    using (FileStream xsdType = new FileStream(fbDialog.SelectedPath + "/" + "XmlAnalysisRule.xsd", FileMode.Open))
                    {
                        ruleData.ReadXml(xsdType);
                    }
                    // Stops with checkResult_d unless there is an XmlCheckResult table with at
                    // least one row; the reads below all assume Rows[0] exists.
                    if (ruleData == null || ruleData.Tables.Count == 0 ||
                        ruleData.Tables["XmlCheckResult"] == null ||
                        ruleData.Tables["XmlCheckResult"].Rows.Count == 0)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            checkResult_d();
                        }));
                        return;
                    }
                    // Each header column is optional; when absent, the reset value set at the top
                    // of the method is kept.
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("prinfn"))
                    {
                        prinfn = ruleData.Tables["XmlCheckResult"].Rows[0]["prinfn"].ToString();
                    }
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("acp"))
                    {
                        acp = ruleData.Tables["XmlCheckResult"].Rows[0]["acp"].ToString();
                    }
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("nacReason"))
                    {
                        nacReason = ruleData.Tables["XmlCheckResult"].Rows[0]["nacReason"].ToString().Trim();
                    }
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("typeStr"))
                    {
                        messageType = ruleData.Tables["XmlCheckResult"].Rows[0]["typeStr"].ToString();
                    }

                    // The type must be non-empty and occur inside the comma-joined list, e.g.
                    // "DeclareOriginalBill" passes; otherwise checkResult_c ends the run.
                    if (messageType.Length == 0 || !"DeclareOriginalBill,DeclareOriginalBillEnterpriseInternal".Contains(messageType))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            checkResult_c();
                        }));
                        return;
                    }
                    // The lower-case column name is preferred; the capitalised one is used only
                    // when the lower-case one is missing.
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("fk_intelligent"))
                    {
                        fkIntelligent = ruleData.Tables["XmlCheckResult"].Rows[0]["fk_intelligent"].ToString();
                    }
                    else if (ruleData.Tables["XmlCheckResult"].Columns.Contains("FK_Intelligent"))
                    {
                        fkIntelligent = ruleData.Tables["XmlCheckResult"].Rows[0]["FK_Intelligent"].ToString();
                    }
                    // Enterprise code is read only in Outside mode; in other modes it stays empty.
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Outside && ruleData.Tables["XmlCheckResult"].Columns.Contains("EnterpriseCode"))
                    {
                        enterpriseCode = ruleData.Tables["XmlCheckResult"].Rows[0]["EnterpriseCode"].ToString();
                    }

                    // Certificate type and number are read only as a pair; the number goes through
                    // ToDecimal, and both later decide whether the timing line is added.
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("EnterpriseOperatorLegalCertificateType") && ruleData.Tables["XmlCheckResult"].Columns.Contains("EnterpriseOperatorLegalCertificateNumber"))
                    {
                        legalCertificateType = ruleData.Tables["XmlCheckResult"].Rows[0]["EnterpriseOperatorLegalCertificateType"].ToString().Trim();
                        legalCertificateNumber = ETRIMP_Common.CommonFunctions.ToDecimal(ruleData.Tables["XmlCheckResult"].Rows[0]["EnterpriseOperatorLegalCertificateNumber"].ToString().Trim());
                    }
                    // Manual number and customs code are likewise taken only when both columns
                    // exist.
                    if (ruleData.Tables["XmlCheckResult"].Columns.Contains("manualNo") && ruleData.Tables["XmlCheckResult"].Columns.Contains("declareCustomsCode"))
                    {
                        manualNo = ruleData.Tables["XmlCheckResult"].Rows[0]["manualNo"].ToString().Trim();
                        declareCustomsCode = ruleData.Tables["XmlCheckResult"].Rows[0]["declareCustomsCode"].ToString().Trim();
                    }
                    bool ifmatch = false;
                    // Invoke is synchronous, so ifmatch is already set by IfMatch on the UI thread
                    // when it is tested below; a false result ends the run quietly, and the
                    // finally block still runs.
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        ifmatch = IfMatch();
                    }));
                    if (!ifmatch)
                    {
                        return;
                    }
                    #endregion

                    #region 获取明细数据

                    // A new dictionary per run; its keys are how the summary below finds entries,
                    // and its values carry the Num counts read back afterwards.
                    declaresByItem = new Dictionary<string, Declare>();
                    var sb = new StringBuilder();

                    // Seven slots in fixed order: folder path, loaded document, dictionary, a
                    // false flag, a StringBuilder, messageType and fkIntelligent.
                    scReadArgs = new Object[7];
                    // New mode compares the original bill with imported data, registering three
                    // check groups; the other branch registers only the item check and the
                    // original-bill main entry.
                    if (isNewMode)    //【新模式】（存在完整单证）对比原始单据+导入数据
                    {
                        #region 第三个参数：数据要素集合
                        //第2类：本申报单+主单【XMLCheckBillTypeMain】
                        var xmlCheckBillTypeMain = informationCheckScore.Sel_DataSet(DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN, "Detail");

                        //第1类：申报单自身检查【XMLCheckItem】
                        var xmlCheckItem = informationCheckScore.Sel_DataSet(DoubtfulCheckItem.CHECK_ITEM, "");

                        //第5类【集装箱装箱单】
                        var xmlCheckContainerLogical = informationCheckScore.Sel_DataSet(DoubtfulCheckItem.CHECK_CONTAINER_LOGICAL, "");
                        #endregion

                        //定义每条数据集的属性
                        declaresByItem.Add(
                            DoubtfulCheckItem.CHECK_ITEM,
                            new Declare("申报单", DoubtfulCheckItem.CHECK_ITEM, "申报单_DBM_1", xmlCheckItem, DeclareType.NoModule, new[] { "FK_RiseApply" }, BagType.FourBag));

                        declaresByItem.Add(
                            DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN,
                            new Declare("主单", DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN, "主单_DBM_1", xmlCheckBillTypeMain, DeclareType.NoModule, new[] { "FK_Riseapply" }, BagType.FourBag));

                        // This entry's dictionary key is the literal "ContainerLogical" while its
                        // second constructor argument is CHECK_CONTAINER_LOGICAL; the summary loop
                        // matches on TabName against the same literal.
                        declaresByItem.Add(
                            "ContainerLogical",
                            new Declare("集装箱装箱单", DoubtfulCheckItem.CHECK_CONTAINER_LOGICAL, "集装箱装箱单_DBM_1", xmlCheckContainerLogical, DeclareType.NoModule, new[] { "BillType", "ContainerNo", "SerialNo" }, BagType.FourBag));

                        scReadArgs.SetValue(fbDialog.SelectedPath.ToString(), 0);
                        scReadArgs.SetValue(xmlDoc, 1);
                        scReadArgs.SetValue(declaresByItem, 2);
                        scReadArgs.SetValue(false, 3);
                        scReadArgs.SetValue(sb, 4);
                        scReadArgs.SetValue(messageType, 5);
                        scReadArgs.SetValue(fkIntelligent, 6);
                        Read_SCNewXML(scReadArgs);
                    }
                    else //【原始模式】（没有申报信息，只有原始单据报文） 
                    {
                        #region 第三个参数：数据要素集合
                        //原始单据主单
                        var xmlCheckBillTypeMain = informationCheckScore.Sel_DataSet("XmlCheckOriginalBillMain", "Detail");

                        //第1类：申报单自身检查【XMLCheckItem】
                        var xmlCheckItem = informationCheckScore.Sel_DataSet(DoubtfulCheckItem.CHECK_ITEM, "");
                        #endregion

                        #region 第三个参数：数据要素集合
                        declaresByItem.Add(
                            DoubtfulCheckItem.CHECK_ITEM,
                            new Declare("申报单", DoubtfulCheckItem.CHECK_ITEM, "申报单_DBM_1", xmlCheckItem, DeclareType.NoModule, new[] { "FK_RiseApply" }, BagType.FourBag));

                        declaresByItem.Add(
                            "XmlCheckOriginalBillMain",
                            new Declare("原始主单", "XmlCheckOriginalBillMain", "主单_DBM_1", xmlCheckBillTypeMain, DeclareType.NoModule, new[] { "FK_Riseapply" }, BagType.FourBag));
                        #endregion

                        // Original mode passes only three arguments: folder path, document and
                        // dictionary.
                        newReadArgs = new Object[3];
                        newReadArgs.SetValue(fbDialog.SelectedPath.ToString(), 0);
                        newReadArgs.SetValue(xmlDoc, 1);
                        newReadArgs.SetValue(declaresByItem, 2);
                        Read_NewXML(newReadArgs);
                    }



                    // If errflag is false after the read, checkResult_i is shown and the run ends;
                    // the finally block then sets errflag back to true for the next call.
                    if (!errflag)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                        {
                            checkResult_i();
                        }));
                        return;
                    }
                    if (isNewMode)
                    {
                        StringBuilder sbDoubt = new StringBuilder();
                        // The summary skips CHECK_BUT, CHECK_ITEM, CHECK_FEE_DETAIL, CHECK_TIME
                        // and zero counts, and writes lines only for the main bill and the
                        // ContainerLogical entry.
                        foreach (var item in declaresByItem.Values)
                        {
                            if (!DoubtfulCheckItem.CHECK_BUT.Equals(item.TabName) &&
                                    item.TabName != DoubtfulCheckItem.CHECK_ITEM &&
                                    item.Num != 0 &&
                                    item.TabName != DoubtfulCheckItem.CHECK_FEE_DETAIL &&
                                    item.TabName != DoubtfulCheckItem.CHECK_TIME)
                            {
                                if (DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN.Equals(item.TabName))
                                {
                                    // TabMean is padded to 13 with ideographic spaces to align
                                    // Chinese labels, and the count to 6 with normal spaces; e.g.
                                    // "主单" with Num 3 gets 11 ideographic spaces, then ": 3" and
                                    // five spaces, then " 个疑点".
                                    sbDoubt.Append(item.TabMean.PadRight(13, '　') + ": " + item.Num.ToString().PadRight(6, ' ') + " 个疑点\r\n");
                                }
                                if ("ContainerLogical".Equals(item.TabName))
                                {
                                    sbDoubt.Append(item.TabMean.PadRight(13, '　') + ": " + item.Num.ToString().PadRight(6, ' ') + " 个疑点\r\n");
                                }
                            }
                        }
                        // When an empty-rule schema is present and the main bill found nothing, a
                        // line with "00" is written for it, so the summary is not empty.
                        if (System.IO.File.Exists(fbDialog.SelectedPath + "/" + "XmlAnalysisEmptyRule.xsd") && declaresByItem.ContainsKey(DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN) && declaresByItem[DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN].Num == 0)
                        {
                            sbDoubt.Append(declaresByItem[DoubtfulCheckItem.CHECK_BILL_TYPE_MAIN].TabMean.PadRight(13, '　') + ": " + "00".PadRight(6, ' ') + " 个疑点\r\n");
                        }
                        // A set certificate type or a non-zero certificate number adds a timing
                        // line reporting zero points with timing enabled.
                        if (legalCertificateType != "" || legalCertificateNumber != 0)
                        {
                            sbDoubt.Append("计时".PadRight(13, '　') + ": " + "0".PadRight(6, ' ') + " 个疑点(已开启计时)\r\n");
                        }
                        // Any summary text leads to errCheckResult_Mut, called directly rather
                        // than through the Dispatcher; an empty summary leads to checkResult_g on
                        // the UI thread.
                        if (!string.IsNullOrEmpty(sbDoubt.ToString()))
                        {
                            errCheckResult_Mut();
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                checkResult_g();
                            }));
                        }
                    }
                    else
                    {
                        StringBuilder sbDoubt = new StringBuilder();
                        foreach (var item in declaresByItem.Values)
                        {
                            // Here each entry is written regardless of Num, so zero counts appear
                            // too; any non-empty dictionary therefore produces text.
                            sbDoubt.Append(item.TabMean.PadRight(13, '　') + ": " + item.Num.ToString().PadRight(6, ' ') + " 个疑点\r\n");
                        }
                        if (!string.IsNullOrEmpty(sbDoubt.ToString()))
                        {
                            errCheckResult_Mut();
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                checkResult_g();
                            }));
                        }
                    }
                    #endregion

                    #endregion
                }
                catch (Exception ex1)
                {
                    // Exceptions are logged under the method name and not rethrown; no
                    // checkResult_* method is shown for them.
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex1, "FK_NewRead");
                }
                finally
                {
                    // Runs on every exit from the try, including the early returns, so errflag
                    // always ends true.
                    errflag = true;
                }
            }
        }

        #endregion 读取XML数据方法（系统模式）    
        #endregion 公共方法
    }
}
