/*
 * Handles the options dialog's path pickers and saves or loads settings in an XML configuration.
 * ChooseFtpPath accepts a declaration-system folder only after three checks. CheckTssbPath looks
 * for the required files, LoadApplication compares the company rows of the local and chosen
 * databases, and a version comparison runs last. Any failure clears DeclareSystemExportPath and
 * may set DeclareSysPathWatermark. DealAndChk saves the settings: it writes the export path and
 * the remote-declaration flag to XML, then runs plugin processing for whichever path is set.
 * Outside 组织模式 the XML is a local file at the base directory plus InnerXmlPath; in that mode most
 * methods go through _optionsDataOperate. Errors are logged, not rethrown.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.LogTools;
using ElraDor.Model;
using ElraDor.WPFWindow;
using EvmeBex;

namespace ElraDor.ViewModel
{
    public partial class OptionViewModel : ObservableObject
    {
        /// <summary>
        /// 更改简化申报，保存xml的更改
        /// </summary>
        private void SetCustomsSimpleDeclare()
        {
            // An exception ends the loop early: entries saved before it stay saved, later ones are
            // skipped, and the error is only logged.
            try
            {
                foreach (DataCheckTdcodeModel dataCheckTdcode in _customsOption.DataCheckTdcodeModels)
                {
                    // Only switched-on entries are written, keyed by tdcode with the value "True".
                    // An entry switched off writes nothing, so whatever it saved earlier is left
                    // as it was.
                    if (!dataCheckTdcode.isSetting) continue;
                    _optionXmlCommon.SaveXml(dataCheckTdcode.tdcode, dataCheckTdcode.isSetting.ToString());
                }

            }
            catch (Exception exception)
            {
                LogHelper.Fatal(exception);
            }

        }

        /// <summary>
        /// 选择计数平台路径
        /// </summary>
        private void ChooseCountingPlatformPath()
        {
            // The dialog result is ignored. A new dialog starts with an empty SelectedPath, so
            // cancelling leaves the stored path unchanged.
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowDialog();
            if (folderBrowserDialog.SelectedPath != string.Empty)
            {
                _generalSettings.CountingPlatformExportPath = folderBrowserDialog.SelectedPath;
            }
        }



        /// <summary>
        /// 是否勾选上传
        /// </summary>
        private void GetMainInterfaceUpdate()
        {
            try
            {
                // The switch is set to true and confirmed only when the local XML entry exists;
                // otherwise a notice is shown and nothing is written.
                if (XmlCommon.IsExistLocalXml(ConstantString.IniProfileMainInterfaceUpdateSwitch))
                {
                    XmlCommon.UpdateLocalXml(ConstantString.IniProfileMainInterfaceUpdateSwitch, true);
                    ETRIMP_MessageBoxWPF.Show(null, ConstantString.MessageImprovedCustomsDeclarationSystem,
                        ETRIMP_MessageBoxCaption.系统提示,
                        ETRIMP_MessageBoxIcon.Information,
                        ETRIMP_MessageBoxButtons.OK);
                }
                else
                {
                    ETRIMP_MessageBoxWPF.Show(null, ConstantString.XmlNotExisting,
                        ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Information,
                        ETRIMP_MessageBoxButtons.OK);

                }
            }
            catch (Exception ex)
            {
                LogHelper.Fatal(ex);
            }
        }

        /// <summary>
        /// Always returns true, so commands that use it as their can-execute check are never
        /// disabled.
        /// </summary>
        private bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// 选择导出路径
        /// </summary>
        private void ChooseFtpPath()
        {
            FolderBrowserDialog frmFolderBrowser = new FolderBrowserDialog();
            // The watermark is cleared first so a message from an earlier pick does not linger;
            // the failure branches below set it again.
            DeclareSysPathWatermark = "";

            //生成清单系统路径选择
            if (!frmFolderBrowser.ShowDialog().Equals(DialogResult.OK))
            {
                return;
            }
            // The required files are looked for under the selected folder plus InnerXmlPath, not
            // in the folder itself. A failure here clears the path but leaves the watermark empty.
            if (!CheckTssbPath(frmFolderBrowser.SelectedPath + ConstantString.InnerXmlPath))
            {
                _generalSettings.DeclareSystemExportPath = "";
                return;
            }
            // Returns true only when both databases answered and their company rows matched; in
            // that case it has also set _declareSystemDbVersion for the comparison below.
            if (LoadApplication(frmFolderBrowser.SelectedPath))
            {
                // Versionsvergleich compares the version LoadApplication read from the chosen
                // folder and may update _copyDeclarePlugin by ref. DealAndChk later passes that value to
                // PlatformPluginProcessing, so this call must run before the options are saved.
                if (new PlatformProcessing().Versionsvergleich(_declareSystemDbVersion, ref _copyDeclarePlugin))
                {
                    _generalSettings.DeclareSystemExportPath = frmFolderBrowser.SelectedPath;
                    Sbljts = String.Empty;
                    return;
                }
                // Version mismatch: the path is cleared and this message is shown instead.
                DeclareSysPathWatermark = "申报系统版本不一致";
                _generalSettings.DeclareSystemExportPath = "";
                return;
            }
            // Reached when LoadApplication failed, whether through a company mismatch, missing
            // query data or a caught exception.
            _generalSettings.DeclareSystemExportPath = "";
            // LoadApplication sets DefaultFind when a query returned no tables; that text is kept,
            // and every other failure shows the generic invalid-path message.
            if (DeclareSysPathWatermark != ConstantString.DefaultFind)
            {
                DeclareSysPathWatermark = "所选路径无效";
            }
        }

        /// <summary>
        /// 检查申报系统数据库版本
        /// </summary>
        private bool LoadApplication(string path)
        {
            try
            {

                // The same query runs against both databases, so the rows compared below have the
                // same shape.
                const string strSql = ConstantString.SelectMaxVerionSql;

                //本地版本
                DataSet returnDataSetFirst = _optionsDataOperate.ReturnDataSet(strSql);

                //查找本地版本
                DataOperate dataOperate = new DataOperate(string.Format("Data Source={0}\\{1}", path,
                    GlobalSystemParam.LocalBaseName));
                //备份库版本
                DataSet returnDataSetBak = dataOperate.ReturnDataSet(strSql);
                // Only table counts are checked. Row 0 is read directly, so an empty table throws,
                // and the catch turns that into false.
                if (returnDataSetFirst != null && returnDataSetFirst.Tables.Count > 0 &&
                    returnDataSetBak != null && returnDataSetBak.Tables.Count > 0)
                {
                    // CompanyCode and CompanyName must both match. A database from another company
                    // is rejected without setting the version or the watermark.
                    if (!returnDataSetFirst.Tables[0].Rows[0]["CompanyCode"]
                            .Equals(returnDataSetBak.Tables[0].Rows[0]["CompanyCode"]) ||
                        !returnDataSetFirst.Tables[0].Rows[0]["CompanyName"]
                            .Equals(returnDataSetBak.Tables[0].Rows[0]["CompanyName"]))
                    {
                        return false;
                    }

                    // The version is taken from the chosen folder's database, not the local one.
                    _declareSystemDbVersion = returnDataSetBak.Tables[0].Rows[0]["VersionNo"].ToString();
                    return true;
                }

                // Set when either query gave null or no tables; ChooseFtpPath checks for this
                // value.
                DeclareSysPathWatermark = ConstantString.DefaultFind;
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "检查申报系统版本失败。");
                return false;
            }
        }

        /// <summary>
        ///  检查通丝SBXML数据库路径是否存在xml和json文件
        /// </summary>
        public bool CheckTssbPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            // All three files must exist; if any one is missing the result is false.
            if (File.Exists(path + @"\transferDataModel.xml") && File.Exists(path + @"\updateData.xml"))
            {
                return File.Exists(path + @"\transferDataModel.json");
            }

            return false;
        }


        /// <summary>
        /// 处理选项变化
        /// </summary>
        public void DealAndChk()
        {
            // Both Upd methods catch and log their own errors, so plugin processing still runs
            // after a failed XML write. Only exceptions from PlatformPluginProcessing reach this
            // catch.
            try
            {
                // 获取服务器导出路径
                UpdDeclareSystemExportPath();

                // 获取远程申报公用配置
                UpdRemoteDeclaration();

                // 创建申报平台版本文件
                if (!string.IsNullOrWhiteSpace(_generalSettings.DeclareSystemExportPath))
                {
                    // _copyDeclarePlugin holds the value set during the last successful folder check in
                    // ChooseFtpPath.
                    new PlatformProcessing().PlatformPluginProcessing(_generalSettings.DeclareSystemExportPath, _copyDeclarePlugin, "");
                }
                else if (!string.IsNullOrWhiteSpace(_generalSettings.CountingPlatformExportPath))
                {
                    new PlatformProcessing().PlatformPluginProcessing(_generalSettings.CountingPlatformExportPath, false);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "处理选项变化失败。");
            }
        }

        /// <summary>
        /// 检查制造单位是否正确
        /// </summary>
        public string IsManufacturingOrForeignTrade(string path = "")
        {
            object manufacturingOrForeignTrade;

            const string strSql = ConstantString.SelectLocalFactoryIdSql;

            //查找本地版本
            if (!string.IsNullOrWhiteSpace(path))
            {
                manufacturingOrForeignTrade = _optionsDataOperate.ExecuteScalar(path,
                    ETRIMP_Common.GlobalSystemParam.LocalBaseName, strSql);

            }
            else
            {
                manufacturingOrForeignTrade = _optionsDataOperate.ExecuteScalar(strSql);
            }

            // A null result and an empty string both yield "".
            if (manufacturingOrForeignTrade == null)
            {
                return "";
            }

            if (manufacturingOrForeignTrade.ToString().Length != 0)
            {
                // Any value containing IntQ maps to Valuea, and every other non-empty value maps
                // to OutsourceDeclaration.
                if (manufacturingOrForeignTrade.ToString().Contains(ConstantString.IntQ))
                {
                    return ConstantString.Valuea;
                }
                else
                {
                    return ConstantString.OutsourceDeclaration;
                }
            }

            return "";
        }

        /// <summary>
        /// 获取服务器导出路径（运维）
        /// </summary>
        public void GetDeclareSystemExportPath()
        {
            // This path is used only outside 组织模式.
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + ConstantString.InnerXmlPath;

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                xDoc.XmlResolver = null;

                // 获取服务器导出路径
                if (GlobalSystemParam.CurrentLoginStatus ==
                    ETRIMP_Common.CommonEnum.LoginStatus.组织模式)
                {
                    // In 组织模式 the XML arrives as a string from _optionsDataOperate instead of from
                    // the file.
                    string xml = _optionsDataOperate.ReadXML();
                    xDoc.LoadXml(xml);
                }
                else
                {
                    using (XmlReader reader = XmlReader.Create(xmlPath, new XmlReaderSettings { IgnoreComments = true }))
                    {
                        xDoc.Load(xmlPath);
                    }
                }

                // A missing node or attribute throws NullReferenceException, which is logged, and
                // both paths keep their old values.
                string serverExportPath = xDoc.SelectSingleNode("uploadDownload/declareSystemExportPath")
                    .Attributes["path"].Value;

                // 导入的界面控件
                _generalSettings.ServerExportPath = _generalSettings.DeclareSystemExportPath = serverExportPath;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "读取输出XML失败。");
            }
        }

        /// <summary>
        /// 更新服务器导出路径（业务）
        /// </summary>
        public void UpdDeclareSystemExportPath()
        {
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + ConstantString.InnerXmlPath;

            try
            {
                var xDoc = new XmlDocument();
                xDoc.XmlResolver = null;

                // In 組織模式 the edited XML is written back through SaveXML, and the local file is
                // not touched.
                if (GlobalSystemParam.CurrentLoginStatus ==
                    ETRIMP_Common.CommonEnum.LoginStatus.组织模式)
                {
                    string xml = _optionsDataOperate.ReadXML();
                    xDoc.LoadXml(xml);
                    // Writes the current DeclareSystemExportPath, which is "" after a rejected
                    // pick in ChooseFtpPath. A rejected choice therefore clears the stored path.
                    xDoc.SelectSingleNode("uploadDownload/declareSystemExportPath").Attributes["path"].Value =
                        _generalSettings.DeclareSystemExportPath;
                    _optionsDataOperate.SaveXML(xDoc.OuterXml);
                }
                else
                {
                    // The file is read through a reader that ignores comments, so any comments in
                    // it are gone after the Save below.
                    using (XmlReader reader = XmlReader.Create(xmlPath, new XmlReaderSettings { IgnoreComments = true }))
                    {
                        xDoc.Load(reader);
                    }

                    xDoc.SelectSingleNode("uploadDownload/declareSystemExportPath").Attributes["path"].Value =
                        _generalSettings.DeclareSystemExportPath;

                    // Overwrites the file in place; if the node is missing, the exception above
                    // prevents this save.
                    xDoc.Save(xmlPath);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "写入输出XML失败。");
            }
        }

        /// <summary>
        /// 获取远程申报公用配置
        /// </summary>
        public void GetRemoteDeclaration()
        {
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + ConstantString.InnerXmlPath;

            try
            {
                var xDoc = new XmlDocument();
                xDoc.XmlResolver = null;

                if (GlobalSystemParam.CurrentLoginStatus ==
                    ETRIMP_Common.CommonEnum.LoginStatus.组织模式)
                {
                    string xml = _optionsDataOperate.ReadXML();
                    xDoc.LoadXml(xml);
                }
                else
                {
                    using (XmlReader reader = XmlReader.Create(xmlPath, new XmlReaderSettings { IgnoreComments = true }))
                    {
                        xDoc.Load(xmlPath);
                    }
                }

                // 默认少申得税商品
                _generalSettings.IsDefaultDeclarationSlightly =
                    xDoc.SelectSingleNode("remoteDeclaration/isDefaultDeclarationSlightly")
                        .Attributes["value"].Value;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "读取远程申报公用配置XML失败。");
            }
        }

        /// <summary>
        /// 更新远程申报公用配置
        /// </summary>
        public void UpdRemoteDeclaration()
        {
            string xmlPath = AppDomain.CurrentDomain.BaseDirectory + ConstantString.InnerXmlPath;

            try
            {
                // Always reads and writes the local file, whatever the login status.
                var xDoc = new XmlDocument();

                using (XmlReader reader = XmlReader.Create(xmlPath, new XmlReaderSettings { IgnoreComments = true }))
                {
                    xDoc.Load(reader);
                }

                // A missing node or attribute throws before the save, so the file stays unchanged
                // and the error is logged.
                xDoc.SelectSingleNode("remoteDeclaration/isDefaultDeclarationSlightly").Attributes["value"].Value =
                    _generalSettings.IsDefaultDeclarationSlightly;

                xDoc.Save(xmlPath);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex, "写入远程申报公用配置XML失败。");
            }
        }
    }
}
