/*
 * Imports customs source files for this view model and then writes the results back. Read_XML_SC
 * chooses the SC or the WM reading path by YJZdCSeaV9. While errflag is false it only passes the
 * next step to the UI dispatcher and returns. Otherwise it saves results, refreshes SysinfKZList,
 * stores waybill and licence data, rewrites the XML beans and starts feedback handling.
 * Fk_Decry_zip copies a source file into a target folder and lets CommonFunctions.FkEncodeSbFile
 * return the split file list. CheckSysInfo checks an incoming Sysinf row against
 * GlobalSystemParam.SysinfDs row 0, then blocks, asks for confirmation or updates the stored
 * registration.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using EvmeBex;
using Entities.PlatFormEntities;
using MahApps.Metro.Controls;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        #region 加载

        #region 查询海关原始文件

        /// <summary>
        /// 查询海关原始文件（进境）
        /// </summary>
        private void Read_XML_SC()
        {
            try
            {
                if (YJZdCSeaV9)
                {
                    if (xEudu5Ptcv != "" || ymcdTM4Ukp != "")
                    {
                        // SC_Create runs only when at least one value is non-empty and either
                        // differs from YDLX/YDH in system row 0; e.g. stored "A"/"1" against
                        // "A"/"2" differs on YDH, so it runs.
                        if (GlobalSystemParam.SysinfDs.Tables[0].Rows[0]["YDLX"].ToString() != xEudu5Ptcv || GlobalSystemParam.SysinfDs.Tables[0].Rows[0]["YDH"].ToString() != ymcdTM4Ukp)
                        {
                            Fwgz7ue05.SC_Create(xEudu5Ptcv, ymcdTM4Ukp);
                        }
                    }
                    if (kfcdU5tn7S.Trim() != "")
                    {
                        // Single quotes are doubled so the filter stays a valid literal, e.g. O'K
                        // becomes 'O''K'; Itddpp6Cso goes in unquoted. A ratio row with "1" is
                        // created only when the count is 0, so repeated imports add no duplicate.
                        if (Fwgz7ue05.Query_PackingRatio("SC_PackingRatio", string.Concat("CDH = '", kfcdU5tn7S.Replace("'", "''"), "' AND JS = ", Itddpp6Cso)) == 0)
                        {
                            Fwgz7ue05.Create_SC_PackingRatio(Itddpp6Cso, kfcdU5tn7S, "1");
                        }
                    }

                    // Element 3 of the shared lXOdVgJkk7 array must be true before the array is
                    // handed to Read_SCNewXML.
                    lXOdVgJkk7[3] = true;
                    Read_SCNewXML(lXOdVgJkk7);
                }
                else
                {
                    StringBuilder sb16_1 = new StringBuilder();
                    // Read_WMNewXML receives tVcd9Cbghl, a new empty StringBuilder and FaSdHecSpK
                    // in this order.
                    object[] parameters = new object[3] { tVcd9Cbghl, sb16_1, FaSdHecSpK };
                    Read_WMNewXML(parameters);
                }

                // Dispatcher.Invoke waits until the action has run on the UI thread. The return
                // then skips all write-back below, although the finally block still sets errflag
                // and clears ckbainfoCount.
                if (errflag == false)
                {
                    //为了加快导入文件结束时，才生成申报文件
                    Action action1 = new Action(() =>
                    {
                        此_errflag_主要作用是_处理完一个文件后立刻开启下一个文件的处理_直到所有的文件处理完成再执行最后一步();
                    });

                    Application.Current.Dispatcher.Invoke(action1, new object[0]);
                    return;
                }
                else
                {
                    bool ignore = false;
                    try
                    {
                        // An exception from either call leaves ignore false, so the remaining
                        // write-back steps still run.
                        ignore = Upd_fk_rdxx_xml(this.SBPath, false);
                        new PlatformProcessing().SaveProcessResult();
                    }
                    catch { ignore = false; }

                    // Reloaded here so the steps below see the current SysinfKZ rows.
                    GlobalSystemParam.SysinfKZList = uhuddlyWoD.QueryData<EnterpriseKZEntity>("SELECT * FROM SysinfKZ");

                    Fwgz7ue05.AddOrUpdateEmptyYunDan(this.FaSdHecSpK, this.ob2dAYBAmC);

                    // The TB original message is saved only when the SC new-version setting in
                    // system row 0 is blank.
                    if (string.IsNullOrEmpty(GlobalSystemParam.SysinfDs.Tables[0].Rows[0]["变更仓单对象申报.是否发送SC新版报文"].ToString().Trim()))
                    {
                        // 保存统保原始报文（进境）
                        Fwgz7ue05.AddOrUpdateCDRexxTB(HaAdqstcFR);
                    }

                    //海关许可证状态的回写
                    if (!YJZdCSeaV9 && UA3dL17VPd.Tables["Sysinf"].Columns.Contains("LicenceNo") && UA3dL17VPd.Tables["Sysinf"].Columns.Contains("LicenceStatus"))
                    {
                        // Reached only on the WM path when both columns exist; only row 0 of
                        // Sysinf is read.
                        string licenceNo = UA3dL17VPd.Tables["Sysinf"].Rows[0]["LicenceNo"].ToString();
                        string licenceStatus = UA3dL17VPd.Tables["Sysinf"].Rows[0]["LicenceStatus"].ToString();
                        Fwgz7ue05.UpdateLicenceStatus(licenceNo, licenceStatus);
                    }

                    // SaddFKList is called before the test, so it runs even when ignore is already
                    // true; either result being true triggers UpdateWMXML.
                    bool xml = Fwgz7ue05.SaddFKList();
                    if (ignore || xml)
                    {
                        // 更新仓库单对象XML
                        UpdateWMXML(Fwgz7ue05.dataBeans);
                    }

                    // With IsTS, feedback is dispatched by path and FaSdHecSpK. SC needs "SC", WM
                    // needs "WM", and any other value does nothing. Without IsTS, fkxxSCWmDz_cl
                    // handles both.
                    if (zsgde7HCoX)
                    {
                        if (IsTS)
                        {
                            // 更新监管结果回写状态
                            new OptionXMLManager().recoverAddress(true, "");
                            if (YJZdCSeaV9)
                            {
                                if ("SC" == FaSdHecSpK)
                                    fkxx_cl(UuNdhvD3YX);
                            }
                            else if ("WM" == FaSdHecSpK)
                            {
                                fkxxWm_cl(UuNdhvD3YX, ckbainfoCount);
                            }
                        }
                        else
                        {
                            fkxxSCWmDz_cl(UuNdhvD3YX);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown.
                WriteExceptionLog(ex, "本软件异常报错位置：WinYZQFKViewModel Read_XML_SC方法");
            }
            finally
            {
                // Runs on every exit, including the early return.
                errflag = true;
                ckbainfoCount = 0;
            }
        }

        #endregion 查询海关原始文件

        #region 原始文件分割处理

        /// <summary>
        /// 原始文件分割处理
        /// </summary>
        /// <param name="srcPath">源目录</param>
        /// <param name="tarPath">目标目录</param>
        /// <param name="result"></param>
        /// <returns></returns>
        public List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
        {
            // The file name is cut from the last backslash on, e.g. C:\in\a.zip with tarPath
            // D:\out gives D:\out\a.zip. A srcPath without a backslash makes Substring(-1) throw.
            // An existing target is overwritten.
            string str = tarPath + srcPath.Substring(srcPath.LastIndexOf('\\'));
            System.IO.File.Copy(srcPath, str, true);
            List<string> list = new List<string>();
            result = 0;
            list = CommonFunctions.FkEncodeSbFile(srcPath, str, tarPath);

            return list;
        }
        #endregion 原始文件分割处理

        #region 检查海关申报机参数信息

        /// <summary>
        /// 检查海关申报机参数信息
        /// </summary>
        public bool CheckSysInfo(DataSet ds)
        {
            string dsNo = null, dsVer = null, mark = null, card = null;
            bool result = true;
            bool isUpdate = false;
            try
            {
                // A missing or empty table shows the error and returns false before any field is
                // read.
                if (ds == null || ds.Tables.Count <= 0 || ds.Tables[0].Rows.Count <= 0 || !ds.Tables.Contains("Sysinf") || ds.Tables["Sysinf"].Rows.Count <= 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "《海关许可证》非ETRIMP监控备案的上传环节用户名不为检验端用户名或海关密码，《海关许可证》非ETRIMP监控备案的上传环节用户名不为检验端用户名或海关密码。", ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                // A column that is absent reads as "", which the later checks treat as empty.
                dsNo = ds.Tables["Sysinf"].Columns.Contains("DeviceId") ? ds.Tables["Sysinf"].Rows[0]["DeviceId"].ToString().Trim() : "";
                card = ds.Tables["Sysinf"].Columns.Contains("服务器标识") ? ds.Tables["Sysinf"].Rows[0]["服务器标识"].ToString().Trim() : "";
                dsVer = ds.Tables["Sysinf"].Columns.Contains("Ver") ? ds.Tables["Sysinf"].Rows[0]["Ver"].ToString().Trim() : "";

                DataRow sysRow = GlobalSystemParam.SysinfDs.Tables[0].Rows[0];

                if (ds.Tables["Sysinf"].Columns.Contains("DeviceId"))
                {
                    string sysNo = sysRow["DeviceId"].ToString().Trim();
                    // A device mismatch blocks only when both values are non-empty. If exactly one
                    // side is empty, e.g. "D1" against "", isUpdate is set so the registration
                    // gets filled.
                    if (!string.IsNullOrEmpty(dsNo) && !string.IsNullOrEmpty(sysNo) && dsNo != sysNo)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "申报机设备编号不一致，本机：" + dsNo + "，系统登记：" + (sysRow["DeviceId"].ToString() == "" ? "空" : sysRow["DeviceId"].ToString()) + "。", ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                        return false;
                    }
                    if (string.IsNullOrEmpty(dsNo) != string.IsNullOrEmpty(sysNo))
                    {
                        isUpdate = true;
                    }
                }

                string sysVer = sysRow["变更仓单对象申报.是否发送SC新版报文"].ToString();
                // Checked only when the stored value is non-blank and the incoming table has Ver;
                // both sides are compared trimmed.
                if (!string.IsNullOrEmpty(sysVer.Trim()) && ds.Tables["Sysinf"].Columns.Contains("Ver") && dsVer != sysVer.Trim())
                {
                    ETRIMP_MessageBoxWPF.Show(null, "申报机版本不一致，本机：" + dsVer + "，系统登记：" + (sysVer == "" ? "空" : sysVer) + "。", ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return false;
                }

                string sysCard = sysRow["变更仓单对象申报.企业卡号"].ToString();
                if (ds.Tables["Sysinf"].Columns.Contains("服务器标识") && card != sysCard.Trim())
                {
                    // Yes sets isUpdate; No or closing the box (null) returns false.
                    bool? confirm = ETRIMP_MessageBoxWPF.Show(null, "    软件检测到筛查单位卡标识标识不一致，可能导致审图数据无法回传给人工审单模块，确认是否继续申报。\n\n识别请对比以下卡号是否一致" + card + " / " + (sysCard == "" ? "空" : sysCard) + "。", ETRIMP_MessageBoxCaption.错误, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.YesNo);
                    if (confirm == true)
                    {
                        isUpdate = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                mark = sysRow["变更仓单对象申报.发送XML报文判断"].ToString();
                // mark starts from row 0 and may be replaced through ref by GetRdxxValue.
                Fwgz7ue05.GetRdxxValue("变更仓单对象申报.发送XML报文判断", ref mark);

                // && short-circuits, so LoginSysinf is called only when an update is pending and
                // card is non-empty; its false result skips the update.
                if (isUpdate && card.Length > 0 && LoginSysinf(dsNo, card, dsVer))
                {
                    Fwgz7ue05.UpdateSysinf(dsNo, card, dsVer);
                    UpdateWMXML(Fwgz7ue05.dataBeans);
                }
            }
            catch (Exception ex)
            {
                WriteExceptionLog(ex, "本软件异常报错位置：WinYZQFKViewModel CheckSysInfo方法");
                result = false;
            }

            // result turns false only through the catch; the earlier checks return false directly.
            return result;
        }

        #endregion 检查海关申报机参数信息
        #endregion
    }
}
