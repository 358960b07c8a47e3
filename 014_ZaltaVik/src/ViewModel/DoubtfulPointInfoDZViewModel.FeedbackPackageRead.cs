/*
 * Imports a feedback package. RI_FKXXJS gets a working folder path from a remote service, decrypts
 * and unpacks the package named by SysInformation.ycFKPath into it, and passes the unpacked file
 * names to FK_NewRead when the declaration's stored import mode is ecxel_import_xml. FK_NewRead
 * reads a summary XML table and a detail XML file from that folder and copies the first data row
 * into view-model fields. After the user confirms an overwrite, it passes the folder, the parsed
 * detail document and a dictionary of Declare entries to one of two readers, chosen by IGe2PxI9wJ.
 * Afterwards it shows a completion message or a per-table count report, or fills four read-only
 * text boxes with the summary identifiers. SysInformation.SBPath links the two methods: RI_FKXXJS
 * sets it before the call, so FK_NewRead skips its folder dialog.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using ElraDor.Helper;
using System.Text;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using OnlineDeclarationAppAppBizLogic;
using Microsoft.Win32;
using MahApps.Metro;
using System.Windows.Controls;
using EvmeBex;
using System.Windows.Controls.Primitives;
using System.Linq;
using Application = System.Windows.Application;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ObservableObject
    {
        /// <summary>
        /// Runs only when SysInformation.ycFKPath is non-empty; otherwise it does nothing. Errors
        /// in the try are shown in a dispatcher message box and not rethrown.
        /// </summary>
        public void RI_FKXXJS()
        {
            // Declared outside the try so the finally block can reach it; it keeps its initial
            // value if the path request throws.
            String filePath = "";
            // Cleared in the catch, so the unpacked folder is kept after a failure. It is deleted
            // only after a run without an exception, early returns included.
            bool bCopySC = true;
            try
            {
                String filePathFk = "";
                //申报文件
                if (SysInformation.ycFKPath != string.Empty)
                {
                    filePathFk = SysInformation.ycFKPath; ;
                    // Asks the remote service for the folder to unpack into; the returned string
                    // is used only if it names a directory.
                    filePath = OmI22B9G7d.Do_Download_fk_path(OmI22B9G7d.GetFkInterfaceAddress() + @"/Download/Get_fk_path", true);

                    if (ETRIMP_Common.CommonMethod.IsDirectoryPath(filePath))
                    {

                        List<string> listWjm = new List<string>();
                        // Decrypts and unpacks the package at filePathFk into filePath and returns
                        // the produced file names, which FK_NewRead later joins onto the folder
                        // path.
                        listWjm = ETRIMP_Common.CommonFunctions.Fk_Decry_zip(filePathFk, filePath);
                        // Setting SBPath here makes FK_NewRead take this folder without showing
                        // its folder dialog.
                        SysInformation.SBPath = filePath;
                        tfi2wXBUYY.Upd_fk_path(filePath);//路径更新
                        if (listWjm != null && listWjm.Count > 0)
                        {
                            string xmlDirName = listWjm[0].ToString();
                            // The first unpacked name yields the declaration ID. The value stored
                            // for that ID and the YSWLC code is parsed as a FileImport name, and
                            // only ecxel_import_xml goes on to FK_NewRead. Enum.Parse throws on a
                            // string that is not a member name, which lands in the catch and keeps
                            // the folder.
                            if (FileImport.ecxel_import_xml == (FileImport)System.Enum.Parse(typeof(FileImport), tfi2wXBUYY.GetDlc(ETRIMP_Common.CommonMethod.GetDeclareIdByXmlPath(xmlDirName), ((int)DACCode.YSWLC).ToString())))
                            {
                                //读取SC文件
                                FK_NewRead(listWjm);
                            }
                        }
                    }
                    else
                    {
                        // A non-directory result stops here; the finally block then finds no
                        // directory to delete.
                        return;
                    }
                }


            }
            catch
            {
                // Shown through the dispatcher, like every message in this file, so the call works
                // from a non-UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowMessage("解压并读取数据时异常！");
                }));
                bCopySC = false;
            }
            finally
            {
                if (ETRIMP_Common.CommonMethod.IsDirectoryPath(filePath))
                {
                    if (bCopySC)
                    {
                        // Recursive delete removes the whole unpacked folder together with its
                        // files.
                        Directory.Delete(filePath, true);   //删除临时文件夹
                    }
                }
            }
        }


        /// <summary>
        /// 读取新SC文件
        /// </summary>
        /// <param name="listWjm"></param>
        public void FK_NewRead(List<string> listWjm)
        {
            // Every value read from the summary is reset first. A field whose column is missing
            // stays empty, or zero for the amount, instead of keeping a value from an earlier run.
            Gta2RaVh1t = "";
            VW12yAh2hA = string.Empty;
            N912MgmAKT = string.Empty;
            gXR26KUW61 = string.Empty;
            Gga2xwIYsf = string.Empty;
            doX2ZX3Nyr = 0;
            x5F2WdMSwm = string.Empty;
            LNg2XaX6k6 = "";//申报日期
            Jdi2J8YJg3 = "";//申报时间
            QYy2nGmm4u = new DataSet();
            DialogResult result = DialogResult.None;
            FolderBrowserDialog folder = new FolderBrowserDialog();
            folder.Description = "选择反馈文件目录";
            folder.ShowNewFolderButton = false;
            // With SBPath set, the dialog is never shown and the result is forced to OK. Only with
            // SBPath empty does the user pick a folder, starting at fk_path; Cancel ends the
            // method.
            if (SysInformation.SBPath != "")
            {
                folder.SelectedPath = SysInformation.SBPath;
                result = DialogResult.OK;
            }
            else
            {
                folder.SelectedPath = fk_path;
                result = folder.ShowDialog();
            }
            if (result == DialogResult.OK)
            {
                try
                {
                    fk_path = folder.SelectedPath;
                    tfi2wXBUYY.Upd_fk_path(folder.SelectedPath);//路径更新
                    XmlDocument xdc = new XmlDocument();
                    // A null resolver stops the loader from fetching external entities or DTDs
                    // referenced by the package XML.
                    xdc.XmlResolver = null;
                    // Loads only the first listed name containing _ZJGSJYJL.xml; if none matches,
                    // xdc stays empty and the next check rejects it.
                    foreach (string str in listWjm)
                    {
                        if (str.IndexOf("_ZJGSJYJL.xml") != -1)
                        {
                            xdc.Load(folder.SelectedPath + @"\" + str);
                            break;
                        }
                    }

                    // xdc is never null here, so the test rests on an empty InnerXml and on
                    // whether the summary file exists.
                    if (xdc == null || string.IsNullOrEmpty(xdc.InnerXml) || !File.Exists(folder.SelectedPath + @"\即遵监督反馈数据汇总表.xml"))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ShowMessage("反馈详细决定数据总表不存在、读取失败，数据为空或者数据格式不正确！");
                        }));
                        return;

                    }
                    using (FileStream fsNew = new FileStream(folder.SelectedPath + @"\即遵监督反馈数据汇总表.xml", FileMode.Open))
                    {
                        QYy2nGmm4u.ReadXml(fsNew);
                    }
                    // The summary must yield a table named Data with at least one row; only row 0
                    // is read below.
                    if (QYy2nGmm4u == null || QYy2nGmm4u.Tables.Count == 0 || QYy2nGmm4u.Tables["Data"] == null || QYy2nGmm4u.Tables["Data"].Rows.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ShowMessage("反馈详细决定数据总表存在，读取失败，数据为空或者数据格式不正确！");
                        }));
                        return;
                    }
                    // Each value is copied only if its column exists, so missing columns leave the
                    // reset defaults.
                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("YmSbbm"))//申报表ID号
                    {
                        N912MgmAKT = QYy2nGmm4u.Tables["Data"].Rows[0]["YmSbbm"].ToString();
                    }

                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("YmSbbh"))//业务流程号
                    {
                        Gga2xwIYsf = QYy2nGmm4u.Tables["Data"].Rows[0]["YmSbbh"].ToString();
                    }

                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("SKAH"))//申报案件号
                    {
                        gXR26KUW61 = QYy2nGmm4u.Tables["Data"].Rows[0]["SKAH"].ToString().Trim();
                    }

                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("ApplyCode"))//报关单号
                    {
                        Gta2RaVh1t = QYy2nGmm4u.Tables["Data"].Rows[0]["ApplyCode"].ToString();
                    }

                    // Without an ApplyCode value the method ends silently, with no message.
                    if (Gta2RaVh1t.Length == 0)//如果没识别报关单号
                    {
                        return;
                    }

                    // WyZxDjh wins when both columns exist; WyCenter is read only as a fallback.
                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("WyZxDjh"))//五邮中心代理号（人工监控返回带出）
                    {
                        VW12yAh2hA = QYy2nGmm4u.Tables["Data"].Rows[0]["WyZxDjh"].ToString();
                    }
                    else if (QYy2nGmm4u.Tables["Data"].Columns.Contains("WyCenter"))//五邮中心代理号（申布表返回带出）
                    {
                        VW12yAh2hA = QYy2nGmm4u.Tables["Data"].Rows[0]["WyCenter"].ToString();
                    }

                    // Both penalty columns must exist; if either is missing, the result stays
                    // empty and the amount stays 0.
                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("FaXzjg") && QYy2nGmm4u.Tables["Data"].Columns.Contains("FaXzKsl"))
                    {
                        x5F2WdMSwm = QYy2nGmm4u.Tables["Data"].Rows[0]["FaXzjg"].ToString().Trim();//系列处置结果
                        doX2ZX3Nyr = ETRIMP_Common.CommonFunctions.ToDecimal(QYy2nGmm4u.Tables["Data"].Rows[0]["FaXzKsl"].ToString().Trim());//罚款总金额
                    }

                    // Date and time are likewise taken only as a pair.
                    if (QYy2nGmm4u.Tables["Data"].Columns.Contains("LoadDate") && QYy2nGmm4u.Tables["Data"].Columns.Contains("LoadTime"))
                    {
                        LNg2XaX6k6 = QYy2nGmm4u.Tables["Data"].Rows[0]["LoadDate"].ToString().Trim();//接收申报日期
                        Jdi2J8YJg3 = QYy2nGmm4u.Tables["Data"].Rows[0]["LoadTime"].ToString().Trim();//接收申报时
                    }

                    #region
                    StringBuilder stb2 = new StringBuilder("电商报文");
                    if (GlobalSystemParam.IsHaveJyhxFunction) { stb2.Append("跨境电商"); }
                    // Proceeds only when the ApplyCode value is a substring of the text built in
                    // stb2, which grows when IsHaveJyhxFunction is set. Any other value ends with
                    // a prompt to generate the declaration file first. Passing also requires
                    // YmSubDanInfo.XML in the folder.
                    if (stb2.ToString().Contains(Gta2RaVh1t))
                    {
                        if (!File.Exists(folder.SelectedPath + @"\YmSubDanInfo.XML"))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ShowMessage("申报信息不存在、读取失败，数据为空或者数据格式不正确！");
                            }));
                            return;
                        }

                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ShowMessage("请先生成申报文件导入话单明细表!");
                        }));
                        return;
                    }
                    #endregion
                    #region
                    bool readFlag = false;
                    // Dispatcher.Invoke waits for the delegate, so readFlag is set before it is
                    // tested. A dialog that throws is logged and leaves readFlag false, which
                    // cancels the import.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        try
                        {
                            readFlag = ShowMessage2("申报文件导入后将重新计算本申报单量，历史数据将被覆盖，确认覆盖该申报?") == 1;
                        }
                        catch (Exception ex)
                        {
                            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "");
                        }

                    }));
                    if (!readFlag)
                    {
                        return;
                    }
                    #endregion


                    // A fresh dictionary each run, so the two Add calls cannot hit duplicate keys.
                    // The readers receive this same dictionary, and the reports below read each
                    // entry's Num after they return.
                    Wtq2CsXK5E = new Dictionary<string, Declare>();
                    StringBuilder output = new StringBuilder();
                    DataSet dsBase = tfi2wXBUYY.Sel_DataSet("BaseInfo", "");//查询报文基本信息表
                    DataSet dsReport = tfi2wXBUYY.Sel_DataSet("ImportAndExpReport", "");//进出口申报单对照表

                    // Keys match the table names, which the report loops below test to exclude or
                    // special-case these two entries.
                    Wtq2CsXK5E.Add("ImportAndExpReport", new Declare("ImportAndExpReport", "ImportAndExpReport", "进出口申报单对照表", dsReport, DeclareType.明细, new string[] { "RecordID" }, BagType.TX));
                    Wtq2CsXK5E.Add("BaseInfo", new Declare("BaseInfo", "BaseInfo", "报文基本信息表", dsBase, DeclareType.明细, new string[] { "RecordID" }, BagType.TX));

                    //解析新申报文件
                    HZO2A4KMMN = new object[7];
                    // IGe2PxI9wJ picks the reader. The SC reader gets seven arguments: folder,
                    // document and dictionary, plus the false flag, the output builder, the
                    // ApplyCode value and the WyZxDjh/WyCenter value. The other reader gets only
                    // the first three.
                    if (IGe2PxI9wJ)
                    {

                        HZO2A4KMMN = new object[] { folder.SelectedPath, xdc, Wtq2CsXK5E, false, output, Gta2RaVh1t, VW12yAh2hA };
                        Read_SCNewXML(HZO2A4KMMN);
                    }
                    else
                    {
                        p1s2Hc4nn7 = new object[] { folder.SelectedPath, xdc, Wtq2CsXK5E };
                        Read_NewXML(p1s2Hc4nn7);
                    }
                    // The finally block sets errflag to true on every exit from this try. It is
                    // false here only if something since the last exit, such as the reader just
                    // called, cleared it; then only the completion message is shown.
                    if (!errflag)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ShowMessage("计算申报单量完成！");
                        }));
                        return;
                    }

                    if (IGe2PxI9wJ)
                    {
                        StringBuilder output2 = new StringBuilder();
                        foreach (Declare report in Wtq2CsXK5E.Values)
                        {
                            // Lists every entry with a nonzero count except BaseInfo,
                            // ImportAndExpReport, UploadDeclareFiles and UploadDeclareFiles2.
                            if (!"BaseInfo".Equals(report.TabName) && !(report.TabName == "ImportAndExpReport") && report.Num != 0 && !(report.TabName == "UploadDeclareFiles") && !(report.TabName == "UploadDeclareFiles2"))
                            {
                                // Worked padding: a 4-character TabMean gets 9 full-width spaces
                                // to reach 13, and a count of 12 gets 4 spaces to reach 6, which
                                // keeps colons and counts in columns.
                                output2.Append(report.TabMean.PadRight(13, '　') + "：" + report.Num.ToString().PadRight(6, ' ') + "\t\n");
                            }
                        }
                        // BaseInfo is reported only when its count is zero, as a 0 line.
                        if (Wtq2CsXK5E.ContainsKey("BaseInfo") && Wtq2CsXK5E["BaseInfo"].Num == 0)
                        {
                            output2.Append(Wtq2CsXK5E["BaseInfo"].TabMean.PadRight(13, '　') + "：" + "0".PadRight(6, ' ') + "\t\n");
                        }
                        // A non-empty result text or a nonzero amount adds a warning line.
                        if (x5F2WdMSwm != "" || doX2ZX3Nyr != 0)
                        {
                            output2.Append("罚款处置结果".PadRight(13, '　') + "：" + "1".PadRight(6, ' ') + "切勿导入！避免重复处置！\t\n");
                        }
                        // Any report line stops the method, so the text boxes below are filled
                        // only when nothing was listed.
                        if (!string.IsNullOrEmpty(output2.ToString()))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ShowMessage(output2.ToString());
                            }));
                            return;
                        }
                        // Each box is unlocked, written through its backing field where one
                        // exists, then relocked, so the user cannot edit these values afterwards.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            textBox3.IsReadOnly = false;
                            chaoSongZhongXin_RuBo = VW12yAh2hA;
                            textBox3.Text = chaoSongZhongXin_RuBo;

                            textBox5.IsReadOnly = false;
                            faBuBianMa_RuBo = N912MgmAKT;
                            textBox5.Text = faBuBianMa_RuBo;

                            textBox6.IsReadOnly = false;
                            textBox7.IsReadOnly = false;
                            shenBaoAnJianHao_RuBo = gXR26KUW61;
                            textBox6.Text = shenBaoAnJianHao_RuBo;
                            textBox7.Text = Gta2RaVh1t;

                            textBox6.IsReadOnly = true;
                            textBox7.IsReadOnly = true;
                            textBox3.IsReadOnly = true;
                            textBox5.IsReadOnly = true;
                        }));
                    }
                    else
                    {
                        StringBuilder output3 = new StringBuilder();
                        string errStr = string.Empty;
                        foreach (Declare report in Wtq2CsXK5E.Values)
                        {
                            // Unlike the SC branch, every entry is listed whatever its count,
                            // BaseInfo and ImportAndExpReport included, so this report is shown
                            // whenever the dictionary holds entries.
                            output3.Append(report.TabMean.PadRight(13, '　') + "：" + report.Num.ToString().PadRight(6, ' ') + "\t\n");
                        }
                        if (Wtq2CsXK5E.ContainsKey("BaseInfo") && Wtq2CsXK5E["BaseInfo"].Num == 0)
                        {
                            output3.Append(Wtq2CsXK5E["BaseInfo"].TabMean.PadRight(13, '　') + "：" + "0".PadRight(6, ' ') + "\t\n");
                        }
                        if (!string.IsNullOrEmpty(output3.ToString()))
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ShowMessage(output3.ToString());
                            }));
                            return;
                        }
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            textBox3.IsReadOnly = false;
                            chaoSongZhongXin_RuBo = VW12yAh2hA;
                            textBox3.Text = chaoSongZhongXin_RuBo;

                            textBox5.IsReadOnly = false;
                            faBuBianMa_RuBo = N912MgmAKT;
                            textBox5.Text = faBuBianMa_RuBo;

                            textBox6.IsReadOnly = false;
                            textBox7.IsReadOnly = false;
                            shenBaoAnJianHao_RuBo = gXR26KUW61;
                            textBox6.Text = shenBaoAnJianHao_RuBo;
                            textBox7.Text = Gta2RaVh1t;

                            textBox6.IsReadOnly = true;
                            textBox7.IsReadOnly = true;
                            textBox3.IsReadOnly = true;
                            textBox5.IsReadOnly = true;
                        }));
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Failures after folder selection are only logged; the user sees no message,
                    // and errflag is still reset in the finally block.
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "");
                }
                finally
                {
                    errflag = true;
                }


            }

        }
    }
}
