/*
 * Binds the KJ_table DataSet to the shared ReportViewerCtl, prints the resulting report, and
 * exports the declaration data to a file under the temp folder. LoadDataSource and Megator perform
 * the same binding: four named data sources (two with null values), an embedded RDLC report chosen
 * by a group code, three parameters, and then a refresh. They differ only in whether the group
 * code comes from an argument or from the SQLX member. Export builds a file name from the first
 * row of table 0, picks a type string from Declaration.DeclarationType, and hands the declaration
 * DataSet to TaxInfoCaiJi to write and zip. Binding and printing errors are shown in a message box
 * instead of being rethrown, while the export path has no handler.
 */
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using Microsoft.Reporting.WinForms;
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
        /// <summary>
        /// groupName selects both the embedded report and the GroupName parameter. KJ_table must
        /// contain tables 1 and 2, otherwise the indexer throws and the catch block reports it.
        /// </summary>
        private void LoadDataSource(string groupName)
        {
            try
            {
                // DataSet1 and StatementData are registered by name with null values, so the
                // report receives those names without any rows.
                ReportDataSource rds0 = new ReportDataSource();
                rds0.Name = "DataSet1";
                rds0.Value = null;

                ReportDataSource rds5 = new ReportDataSource();
                rds5.Name = "DataSet2";
                rds5.Value = KJ_table.Tables[2];

                ReportDataSource rds6 = new ReportDataSource();
                rds6.Name = "TaxDecRptData";
                rds6.Value = KJ_table.Tables[1];

                ReportDataSource rds2 = new ReportDataSource();
                rds2.Name = "StatementData";
                rds2.Value = null;

                // Reset discards the previous definition and parameters, so it has to run before
                // the resource and parameters are set. Clearing the sources stops repeated calls
                // from stacking duplicate entries under the same names.
                this.ReportViewerCtl.Reset();
                this.ReportViewerCtl.LocalReport.ReleaseSandboxAppDomain();
                this.ReportViewerCtl.LocalReport.DataSources.Clear();
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds0);
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds5);
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds6);
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds2);


                // For example, groupName "A" loads the resource "ZaltaVik.Report_SJK.YZB_A.rdlc".
                this.ReportViewerCtl.LocalReport.ReportEmbeddedResource = "ZaltaVik.Report_SJK.YZB_" + groupName + ".rdlc";
                ReportParameterCollection parameters2 = new ReportParameterCollection();
                parameters2.Add(new ReportParameter("LY", Business.GetSQZ()));
                parameters2.Add(new ReportParameter("GroupName", groupName));
                // The value is "Y" only when table 1 has two or more rows. Zero or one row gives
                // "N", and so does a null table.
                parameters2.Add(new ReportParameter("XianZhongDu", KJ_table.Tables[1] != null ? (KJ_table.Tables[1].Rows.Count > 1 ? "Y" : "N") : "N"));
                // Parameters are set after the resource is assigned because LocalReport checks
                // them against the loaded report definition.
                this.ReportViewerCtl.LocalReport.SetParameters(parameters2);
                this.ReportViewerCtl.RefreshReport();
            }
            catch (System.Exception ex)
            {
                // ex.ToString() includes the stack trace as well as the message.
                ETRIMP_MessageBoxWPF.Show(ex.ToString(), "", MessageBoxButton.OK, ETRIMP_MessageBoxIcon.Question);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void BtnPtintCommandExecute(object obj)
        {
            try
            {
                string FST_Name = "银税联合缴款书";
                // The print title is fixed, and the label's current text is passed along with the
                // viewer that already holds the bound report.
                ElraDor.Printing.PrintingReportViewerhelper.PrintReportViewer(ReportViewerCtl, FST_Name, lblYHJK.Content.ToString());
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.Message, "", MessageBoxButton.OK, ETRIMP_MessageBoxIcon.Question);
                return;
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void BtnExportCommandExecute(object obj)
        {
            // The name joins column 16 and column 9 of the first row of table 0 with today's date
            // as yyyy-MM-dd. Table 0 therefore needs at least one row and 17 columns.
            string fileName = KJ_table.Tables[0].Rows[0][16].ToString() + KJ_table.Tables[0].Rows[0][9].ToString() + System.DateTime.Now.ToString("yyyy-MM-dd");

            bool? userClickedOK = true;
            if (userClickedOK == true)
            {
                // The declaration type only chooses the type string passed to XmLFiles. The two
                // listed types get a fixed code ending in _000.
                switch (Declaration.DeclarationType)
                {
                    //未年初一般减免问题表
                    case "SYB10203(未年初一般减免问题表)": ExportFile(Declaration.DeclarationTable, System.IO.Path.GetTempPath() + fileName, "SYB10203_000"); break;
                    case "SYB10208(未年初一般减免问题表)": ExportFile(Declaration.DeclarationTable, System.IO.Path.GetTempPath() + fileName, "SYB10208_000"); break;
                    default:
                        // A column value "V" gives "SYB10102_V". A DBNull value turns into an
                        // empty string, which gives "SYB10102_".
                        string DownLoad = "SYB10102" + "_" + KJ_table.Tables[0].Rows[0]["SkssqqzrqSkssqzzrq"];
                        ExportFile(Declaration.DeclarationTable, System.IO.Path.GetTempPath() + fileName, DownLoad);
                        break;
                }
                // Setting DialogResult closes a modally shown WPF window. It runs after any export
                // branch, whatever that export produced.
                this.CurrentWindow.DialogResult = false;
            }
        }

        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="reportViewer">ReportViewer控件</param>
        /// <param name="dt">修正模型Datatable</param>
        /// <param name="filePath">导出文件路径</param>
        /// <param name="state">文件状态（1：申报；2：更正；3：未年初一般减免问题）</param>
        private void ExportFile(ReportViewer reportViewer, DataTable dt, string filePath, int state)
        {
            // GetSBZX returns the generated file name. A null or empty result is treated as
            // failure, so a warning is shown and the dialog is closed.
            string strFileName = FileContent.GetSBZX(reportViewer, dt, filePath, state);
            //如果生成失败，则提示并退出
            if (string.IsNullOrEmpty(strFileName))
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, GlobalSystemParam.ErrorMsgE24, MessageBoxButton.OK, ETRIMP_MessageBoxIcon.Warning);
                this.CurrentWindow.DialogResult = false;
                return;
            }
        }

        /// <summary>
        /// 导出文件
        /// </summary>
        /// <param name="dt">申报表</param>
        /// <param name="filePath">文件路径</param>
        /// <param name="DownLoad">构造正常申报的类型</param>
        private void ExportFile(DataSet dt, string filePath, string DownLoad)
        {
            // XmLFiles must run first because its returned file is the input that WwwZip2 packs
            // into filePath.
            string strFileName = TaxInfoCaiJi.XmLFiles(dt, DownLoad);
            TaxInfoCaiJi.WwwZip2(strFileName, filePath);
        }
        /// <summary>
        /// 未年初文件导出
        /// </summary>
        /// <param name="dt">申报表</param>
        /// <param name="filePath">文件路径</param>
        private void MarchFile(DataSet dt, string filePath)
        {
            // The path is stored on FileContent before XiuZhenFangFa runs, and afterwards the
            // zipClaFilePatht2 flag is copied into cSuLiaoHeJi. The call order matters because
            // these members carry state between the calls.
            FileContent.zipClaFilePathettt2 = filePath;
            TaxInfoCaiJi.XiuZhenFangFa(dt);
            if (FileContent.zipClaFilePatht2 == false)
            {
                FileContent.cSuLiaoHeJi = false;
            }
            else
            {
                FileContent.cSuLiaoHeJi = true;
            }
        }

        /// <summary>
        /// Does the same binding as LoadDataSource, but reads the group code from SQLX, so SQLX
        /// must be set before this is called.
        /// </summary>
        private void Megator()
        {
            try
            {
                ReportDataSource rds0 = new ReportDataSource();
                rds0.Name = "DataSet1";
                rds0.Value = null;

                ReportDataSource rds5 = new ReportDataSource();
                rds5.Name = "DataSet2";
                rds5.Value = KJ_table.Tables[2];

                ReportDataSource rds6 = new ReportDataSource();
                rds6.Name = "TaxDecRptData";
                rds6.Value = KJ_table.Tables[1];

                ReportDataSource rds2 = new ReportDataSource();
                rds2.Name = "StatementData";
                rds2.Value = null;

                this.ReportViewerCtl.Reset();
                this.ReportViewerCtl.LocalReport.ReleaseSandboxAppDomain();
                this.ReportViewerCtl.LocalReport.DataSources.Clear();
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds0);
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds5);
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds6);
                this.ReportViewerCtl.LocalReport.DataSources.Add(rds2);


                // SQLX fills both the resource name and the GroupName parameter, the same way
                // groupName does above.
                this.ReportViewerCtl.LocalReport.ReportEmbeddedResource = "ZaltaVik.Report_SJK.YZB_" + SQLX + ".rdlc";
                ReportParameterCollection parameters2 = new ReportParameterCollection();
                parameters2.Add(new ReportParameter("LY", Business.GetSQZ()));
                parameters2.Add(new ReportParameter("GroupName", SQLX));
                parameters2.Add(new ReportParameter("XianZhongDu", KJ_table.Tables[1] != null ? (KJ_table.Tables[1].Rows.Count > 1 ? "Y" : "N") : "N"));
                this.ReportViewerCtl.LocalReport.SetParameters(parameters2);
                this.ReportViewerCtl.RefreshReport();
            }
            catch (System.Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(ex.ToString(), "", MessageBoxButton.OK, ETRIMP_MessageBoxIcon.Question);
            }
        }
    }
}
