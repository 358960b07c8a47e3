/*
 * Gathers bgd_no and nxd_no values, loads the matching rows through DataLogic, stamps each row
 * with export settings, and passes the table to one of two XML export methods. The numbers come
 * from the selected ExportRows when there are any, otherwise from BgdNoCollection and
 * NxdNoCollection. The extra columns are filled from the first settings row of GetExportInfo, from
 * the first ZdkpSysinf entry of the shared DkfpExportViewModel instance, and from a join with the
 * AGENT_LOAD result. Problems are reported through ShowErrorText or ExportStatus. The boolean
 * result is whatever the chosen export method returns, or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using LannoRel.View;
using SeldaLix;
using ElraDor.Helper;
using LannoRel.Model;
using LannoRel.ViewModel;
using Entities.InvoiceEntities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;
using System.Xml.Serialization;
using SolriRix;
using System.Data.SqlClient;
using WelveLio;
using CylaVio;

namespace LannoRel.ViewModel
{
    public partial class WPF_GBExportInvoiceViewModel : ObservableObject
    {
        /// <summary>
        /// 通过读取报关单和纳税人配置获取G11和G2的数据导出
        /// </summary>
        /// <returns></returns>
        public bool ReadDataToXML()
        {
            // Stays false unless an export method runs and returns true; the no-table and no-row
            // paths return it unchanged.
            bool blExport = false;

            try
            {
                #region 条件查询部分

                //应该同时有保工单和纳税人单号的
                List<GuidanceInvoiceCkbgdFpModel> pgGuidanceInvoiceCkbgdFpModels = null;
                //同时没有保工单和纳税人单号的
                List<GuidanceInvoiceCkbgdFpModel> ngGuidanceInvoiceCkbgdFpModels = null;

                //查询条件
                var builderBgd = new StringBuilder();
                // Both builders collect comma-prefixed entries; the leading comma is stripped
                // below, so the strings passed on are plain comma-separated lists.
                var builderNxd = new StringBuilder();

                // With selected rows, only those with both numbers or with neither are used; a row
                // carrying just one of the two is left out of both lists.
                if (ExportRows.Count() > 0)
                {
                    pgGuidanceInvoiceCkbgdFpModels =
                     ExportRows.Where(p => !string.IsNullOrEmpty(p.bgd_no) && !string.IsNullOrEmpty(p.nxd_no)).ToList();
                    ngGuidanceInvoiceCkbgdFpModels =
                     ExportRows.Where(p => string.IsNullOrEmpty(p.bgd_no) && string.IsNullOrEmpty(p.nxd_no)).ToList();

                    // Example: rows with bgd_no "A" and "B" and nxd_no "X" and "Y" give ",A,B" and
                    // ",X,Y". Both builders get one entry per row, so entries line up by position
                    // across the two lists.
                    pgGuidanceInvoiceCkbgdFpModels.ForEach(row =>
                    {
                        builderBgd.Append("," + row.bgd_no + "");
                        builderNxd.Append("," + row.nxd_no + "");
                    });

                    // Here bgd_no and nxd_no are null or empty, so each row adds an empty entry;
                    // two such rows after "A" give ",A,," in builderBgd, which becomes "A,," after
                    // trimming.
                    ngGuidanceInvoiceCkbgdFpModels.ForEach(row =>
                    {
                        builderBgd.Append("," + row.bgd_no + "");
                        builderNxd.Append("," + row.nxd_no + "");
                    });
                }
                else
                {
                    // Without selected rows the two collections are used independently; a null
                    // collection leaves its list empty, and the two lists may differ in length.
                    if (BgdNoCollection != null)
                    {
                        BgdNoCollection.ForEach(row =>
                        {
                            builderBgd.Append("," + row + "");
                        });
                    }

                    if (NxdNoCollection != null)
                    {
                        NxdNoCollection.ForEach(row =>
                        {
                            builderNxd.Append("," + row + "");
                        });
                    }
                }

                // Removes only the first character, the leading comma; an empty builder is left as
                // an empty string.
                if (builderBgd.Length > 0)
                {
                    builderBgd.Remove(0, 1);
                }
                if (builderNxd.Length > 0)
                {
                    builderNxd.Remove(0, 1);
                }

                // Both lists go to GetGBExportData in one call, so an empty list is passed as an
                // empty string rather than skipped.
                DataSet ds = DataLogic.GetGBExportData(builderBgd.ToString(), builderNxd.ToString());

                #endregion

                // The using statement disposes the dataset at the end of the block; a null ds is
                // allowed here and falls to the no-data branch.
                using (ds)
                {
                    #region  导出标识数据生成

                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // Only the first table is exported. The 13 string columns are added before
                        // any row is written, since the loops below index rows by these names;
                        // Columns.Add throws if the query already returned a column of the same
                        // name, which ends in the catch block.
                        DataTable dataTablek = ds.Tables[0];

                        dataTablek.Columns.Add("DPM", typeof(string));
                        dataTablek.Columns.Add("JYM", typeof(string));

                        dataTablek.Columns.Add("SSJGDM", typeof(string));

                        dataTablek.Columns.Add("SSJGJC", typeof(string));
                        dataTablek.Columns.Add("XH", typeof(string));

                        dataTablek.Columns.Add("QYZTDM", typeof(string));
                        dataTablek.Columns.Add("QYZTMC", typeof(string));

                        dataTablek.Columns.Add("RJBBH", typeof(string));
                        dataTablek.Columns.Add("RJMC", typeof(string));
                        dataTablek.Columns.Add("RJWWMC", typeof(string));

                        dataTablek.Columns.Add("DLJGDM", typeof(string));
                        dataTablek.Columns.Add("DLJGMC", typeof(string));
                        dataTablek.Columns.Add("DLJGWWMC", typeof(string));

                        string jykm = string.Empty, dp = string.Empty, dljgdm = string.Empty, dljgmc = string.Empty;
                        string ssjgdm = string.Empty, ssjgjc = string.Empty, qyztdm = string.Empty, qyztmc = string.Empty;
                        string xh = string.Empty, rjbbh = string.Empty, rjmc = string.Empty, rjwwmc = string.Empty;
                        // Only the first row of the settings table is read; with no table or no
                        // rows every value stays empty and is still written to the rows below.
                        using (DataTable sDataTable = DataLogic.GetExportInfo())
                        {

                            if (sDataTable != null && sDataTable.Rows.Count > 0)
                            {
                                dp = sDataTable.Rows[0]["dp"].ToString();
                                ssjgdm = sDataTable.Rows[0]["ssjgdm"].ToString();

                                if (!string.IsNullOrEmpty(sDataTable.Rows[0]["jym"].ToString()))
                                {
                                    jykm = sDataTable.Rows[0]["jym"].ToString();
                                }
                                else
                                {
                                    jykm = "";
                                }

                                dljgdm = sDataTable.Rows[0]["dljgdm"].ToString();
                                dljgmc = sDataTable.Rows[0]["dljgmc"].ToString();
                                ssjgjc = sDataTable.Rows[0]["ssjgjc"].ToString();
                                qyztdm = sDataTable.Rows[0]["qyztdm"].ToString();
                                qyztmc = sDataTable.Rows[0]["qyztmc"].ToString();
                                xh = sDataTable.Rows[0]["xh"].ToString();
                                rjbbh = sDataTable.Rows[0]["rjbbh"].ToString();
                                rjmc = sDataTable.Rows[0]["rjmc"].ToString();
                                rjwwmc = sDataTable.Rows[0]["rjwwmc"].ToString();
                            }
                            else
                            {
                                ssjgjc = "";
                                jykm = "";
                                dp = "";
                                dljgdm = "";
                                dljgmc = "";
                                xh = "";
                                qyztdm = "";
                                qyztmc = "";
                                rjmc = "";
                                rjwwmc = "";
                                rjbbh = "";
                            }
                        }

                        // Each added column is DBNull in every row, and DBNull converts to an
                        // empty string, so all three checks are true for every row. DPM takes
                        // psy_operationtype and both JYM and DLJGMC take sys_check from the first
                        // ZdkpSysinf entry; First throws if that list is empty.
                        var rows1 = dataTablek.AsEnumerable().Where(x => true).Select(x => new { p = x });
                        foreach (var item1 in rows1)
                        {
                            if (item1.p["DPM"].ToString().Trim().Equals(""))
                            {
                                item1.p["DPM"] = DkfpExportViewModel.instance.ZdkpSysinf.First().psy_operationtype;
                            }
                            if (item1.p["JYM"].ToString().Trim().Equals(""))
                            {
                                item1.p["JYM"] = DkfpExportViewModel.instance.ZdkpSysinf.First().sys_check;
                            }
                            if (item1.p["DLJGMC"].ToString().Trim().Equals(""))
                            {
                                item1.p["DLJGMC"] = DkfpExportViewModel.instance.ZdkpSysinf.First().sys_check;
                            }

                        }

                        // The first table of this result is left-joined to the export rows on swjg
                        // equal to dljg.
                        using (DataSet sDataSetAll = DataLogic.ExecuteDataSet("hz_user_configure_taxpayer_interface", "AGENT_LOAD"))
                        {
                            if (sDataSetAll != null && sDataSetAll.Tables.Count > 0)
                            {
                                EnumerableRowCollection<DataRow> rows = dataTablek.AsEnumerable();
                                EnumerableRowCollection<DataRow> aRws = sDataSetAll.Tables[0].AsEnumerable();

                                // DefaultIfEmpty keeps rows with no match, so each export row
                                // appears once, or once per matching row; the loop writes only to
                                // dt1 and never reads dt2, so every row gets the same values
                                // whatever matched. DLJGMC set above is replaced here by the
                                // dljgmc setting. If the query returns no table, the loop is
                                // skipped and these columns keep their DBNull or earlier values.
                                var aa = rows.GroupJoin(
                                                        aRws,
                                                        row => row.Field<string>("swjg"),
                                                        aRw => aRw.Field<string>("dljg"),
                                                        (row, aRws1) => new { dt1 = row, dt2 = aRws1 }).SelectMany(x => x.dt2.DefaultIfEmpty(), (m, n) => new { dt1 = m.dt1, dt2 = n });

                                foreach (var item in aa)
                                {
                                    // SSJGDM is filled from the "ssjgdm" setting.
                                    // The jykm value read above is not written to any row.
                                    item.dt1["SSJGDM"] = ssjgdm;
                                    item.dt1["SSJGJC"] = ssjgjc;
                                    item.dt1["DLJGDM"] = dljgdm;
                                    item.dt1["DLJGMC"] = dljgmc;
                                    // Gets a single space rather than a settings value.
                                    item.dt1["DLJGWWMC"] = " ";
                                    item.dt1["RJBBH"] = rjbbh;
                                    item.dt1["RJMC"] = rjmc;
                                    item.dt1["RJWWMC"] = rjwwmc;
                                    item.dt1["QYZTDM"] = qyztdm;
                                    item.dt1["QYZTMC"] = qyztmc;
                                    item.dt1["XH"] = xh;
                                }
                            }
                        }


                        // An empty first table still gets its columns before reaching here; the
                        // row loops above then do nothing, so ZdkpSysinf is not read before this
                        // message is set.
                        if (dataTablek == null || dataTablek.Rows.Count == 0)
                        {
                            ShowErrorText = "red:该单位没有可以导出的数据！";
                        }
                        else
                        {
                            // A missing sys_defaultfield or exactly "N" selects HasDataExportXml;
                            // any other value, including lowercase "n", selects ExportToFileXml,
                            // whose result becomes the return value.
                            if (DkfpExportViewModel.instance.ZdkpSysinf.First().sys_defaultfield == null || DkfpExportViewModel.instance.ZdkpSysinf.First().sys_defaultfield.Equals("N"))
                            {
                                blExport = HasDataExportXml(dataTablek);
                            }
                            else
                            {
                                //创建导出函数
                                blExport = ExportToFileXml(dataTablek);
                            }

                            #endregion
                        }
                    }
                    else
                    {
                        // Reached when the query returned null or a dataset without tables.
                        ShowErrorText = "red:该单位没有可以导出的数据！";
                    }
                }

                return blExport;

            }
            catch (Exception ex)
            {
                ExportStatus = "发生了错误:。";
                LogHelper.LogException(ex.ToString());

                // Any exception is logged and reported through ExportStatus, and the method then
                // returns false.
                return false;
            }
        }
    }


}
