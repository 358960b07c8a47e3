// Moved aside from ForeignTradeAgencyViewModel.JumpCommands.cs, whose jump commands are built: its self-check CheckDtFile,
// which stays out of the build (see the project file).
using DDIT.OnlineDeclare;
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {
        #region 自查申报
        ///<summary>
        ///代办退税报送数据进行检查
        ///</summary>
        ///<returns>代办退税报送数据审核结果：true-通过，false-未通过</returns>
        private bool CheckDtFile(bool IsRepean = false)
        {
            try
            {
                SerialNumberToRepeatEntity serialNumber = null;
                SerialNumberToRepeatEntity SerNumEntity = null;

                List<string> sqlList = new List<string>();
                #region 单据大类编码

                // This sets which document kinds are checked or written back, and in what order.
                // The switch below also covers codes that are not in this list.
                List<string> DataList = new List<string>
                {
                   "20850","20130","20020","20820"
                };
                string CategorizedCode = "import";
                #endregion
                string tableName = string.Empty;

                // This method does one of two jobs. When a report is expected, it checks the data
                // and fills infoCollections. Otherwise it builds write-back SQL and runs it
                // against the local store.
                if (!IsNoReport)
                {
                    foreach (string voucherType in DataList)
                    {
                        // When IsRepean is false, "20640" is skipped and only the general query
                        // path runs. When it is true, that type is checked as well.
                        if (IsRepean || !voucherType.Equals("20640"))
                        {
                            //默认表
                            InfoTableNames infoTable = InfoTableNames.出口明细;
                            bool isCheckOrderNum = false;
                            bool isCheckReturnFlag = false;
                            // At most one of these three flags is set per voucher type. Together
                            // they decide which column supplies the company value for a flagged
                            // row.
                            bool isCheckSourceTableFlagWithDt = false;

                            string condition = string.Empty;
                            string returnField = string.Empty;
                            switch (voucherType)
                            {
                                case "20351":
                                    condition = "A.进口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    isCheckOrderNum = true;
                                    returnField = "生产销售单位代码";
                                    break;
                                case "20010":
                                    condition = "A.进口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.进货明细;
                                    isCheckOrderNum = true;
                                    returnField = "生产销售单位代码";
                                    break;
                                case "20130":
                                    condition = "A.出口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.商品码调整;
                                    isCheckReturnFlag = true;
                                    break;
                                case "20020":
                                case "20820":
                                    condition = "A.出口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.出口不能收汇;
                                    isCheckSourceTableFlagWithDt = true;
                                    break;
                                case "20030":
                                    condition = "A.出口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.冲减申报;
                                    isCheckOrderNum = true;
                                    break;
                                case "20120": //情况说明
                                    condition = "A.出口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.情况说明;
                                    isCheckOrderNum = true;
                                    break;
                                case "20640": //备案单证
                                    // This is the only type whose columns are aliased, so the
                                    // result carries submission-side names such as 报送表 and 回写状态.
                                    condition = "A.单证类型,A.报送数据库 as 报送表,A.报送数据序号 as 商品序号,A.报送数据退运标志,A.备案数据序号, A.报送数据状态 as 回写状态";
                                    infoTable = InfoTableNames.备案单证;
                                    break;
                                case "20941":
                                    condition = "A.进口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.零税率出口;
                                    isCheckOrderNum = true;
                                    returnField = "生产销售单位代码";
                                    break;
                                case "20242":
                                    condition = "A.进口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.零税率进货;
                                    isCheckOrderNum = true;
                                    returnField = "生产销售单位代码";
                                    break;
                                case "20340":
                                    condition = "A.出口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.函调情况表;
                                    isCheckOrderNum = true;
                                    break;
                                //代办退税
                                case "20850":
                                    condition = "A.出口口岸代码,A.贸易方式代码,A.经营单位代码,A.监管方式代码,A.运输方式,A.申报时间,A.目的国地区代码,A.入境口岸,A.商品名称,A.项号";
                                    infoTable = InfoTableNames.代办退税表;
                                    isCheckSourceTableFlagWithDt = true;
                                    break;
                            }

                            if (voucherType.Equals("20640"))
                            {
                                DataTable dt_Data = (DataTable)reportCheckLogic.CheckData(voucherType, DateOfIssue, condition);
                                try
                                {
                                    if (dt_Data != null && dt_Data.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr in dt_Data.Rows)
                                        {
                                            serialNumber = new SerialNumberToRepeatEntity();
                                            serialNumber.类型 = infoTable;
                                            serialNumber.生产销售单位 = dr["生产销售单位"].ToString();
                                            if (dr["单一窗口原始序号"] != null)
                                                serialNumber.单一窗口原始序号 = dr["单一窗口原始序号"].ToString();
                                            if (dr["单一窗口原始序号"] != null && dr["单一窗口原始序号"].ToString() != "")
                                                serialNumber.问题描述 = InfoErrorStatus.序号重复.ToString();
                                            else
                                                serialNumber.问题描述 = InfoErrorStatus.序号为空.ToString();
                                            infoCollections.Add(serialNumber);
                                        }

                                    }
                                    // This skips the general query below for this type, and the
                                    // finally still runs first.
                                    continue;
                                }
                                finally
                                {
                                    if (dt_Data != null)
                                        dt_Data.Dispose();
                                }
                            }

                            // Every voucher type except "20640" ends up here. The returned rows
                            // are the ones to flag, and each becomes one entry in infoCollections,
                            // so an empty or null table adds nothing for that type.
                            DataTable dt = (DataTable)reportCheckLogic.CheckData(voucherType, DateOfIssue, Batch, condition, returnField, removeReturn: true);
                            try
                            {
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        SerNumEntity = new SerialNumberToRepeatEntity();
                                        SerNumEntity.类型 = infoTable;
                                        // "20020" and "20820" share one switch case, and this is
                                        // the only place where they are handled differently.
                                        if (voucherType.Equals("20020"))
                                            SerNumEntity.RemoveReturnTag("");
                                        else if (voucherType.Equals("20820"))
                                            SerNumEntity.退运标识 = "";

                                        // The field that fills 生产销售单位 depends on the flag set in
                                        // the switch. Return-flag types use 申报口岸 and fall back to
                                        // 申报地海关代码 when it is empty. Order-number types use a
                                        // column chosen per voucher type. Source-table types
                                        // always use 申报地海关代码.
                                        if (isCheckReturnFlag)
                                            SerNumEntity.生产销售单位 = string.IsNullOrEmpty(dr["申报口岸"].ToString()) ? dr["申报地海关代码"].ToString() : dr["申报口岸"].ToString();
                                        else if (isCheckOrderNum)
                                        {
                                            // "20030" and "20340" keep their own company columns.
                                            // "20340" also keeps the operating unit code, so it
                                            // stores the name in 生产销售单位 and the code separately.
                                            if (voucherType.Equals("20030"))
                                                SerNumEntity.生产销售单位 = dr["冲减A代码"].ToString();
                                            else if (voucherType.Equals("20340"))
                                            {
                                                SerNumEntity.生产销售单位 = dr["经营单位名称"].ToString();
                                                SerNumEntity.经营单位代码 = dr["经营单位代码"].ToString();
                                            }
                                            else
                                                SerNumEntity.生产销售单位 = dr["生产销售单位代码"].ToString();
                                        }
                                        else if (isCheckSourceTableFlagWithDt)
                                            SerNumEntity.生产销售单位 = dr["申报地海关代码"].ToString();

                                        if (dr["单一窗口原始序号"] != null)
                                            SerNumEntity.单一窗口原始序号 = dr["单一窗口原始序号"].ToString();
                                        if (voucherType.Equals("20130"))
                                            SerNumEntity.品名 = dr["品名"].ToString();

                                        // A row counts as "serial number empty" when the
                                        // single-window original serial is missing or an empty
                                        // string. Any other value means the row was returned as a
                                        // duplicate, so every returned row gets one of the two
                                        // problem descriptions.
                                        if (dr["单一窗口原始序号"] == null || string.IsNullOrEmpty(dr["单一窗口原始序号"].ToString()))
                                            SerNumEntity.问题描述 = InfoErrorStatus.序号为空.ToString();
                                        else
                                            SerNumEntity.问题描述 = InfoErrorStatus.序号重复.ToString();

                                        infoCollections.Add(SerNumEntity);
                                    }
                                }
                                // The continue sits inside try, so the finally still disposes the
                                // table before the next voucher type is read.
                                continue;
                            }
                            finally
                            {
                                if (dt != null)
                                    dt.Dispose();
                            }
                        }
                    }
                    //查询是不是存在重复的序号
                    if (infoCollections.Where(p => p.IsRepetition).Count() > 0)
                        return false;
                    // Every flagged row gets a description, so in practice any returned row makes
                    // the check fail.
                    if (infoCollections.Where(p => !string.IsNullOrWhiteSpace(p.问题描述)).Count() > 0)
                        return false;

                    // This point is reached only when no voucher type returned a problem row.
                    return true;
                }
                else
                {

                    foreach (string voucherType in DataList)
                    {
                        if (voucherType != "20850")
                        {
                            tableName = string.Format("备案单证文件", DateOfIssue, Batch);
                        }
                        else
                        {
                            tableName = string.Format("仓单文件", DateOfIssue, Batch);
                        }

                        DataSet dsdt = (DataSet)reportCheckLogic.CheckBeianData(voucherType, tableName);
                        try
                        {
                            if (dsdt != null && dsdt.Tables.Count > 0 && dsdt.Tables[0].Rows.Count > 0)
                            {
                                string voucher = "代办退税报送表";
                                // Each voucher type sorts its default view by its own key, and
                                // types with no matching branch fall back to the category code.
                                // For "20850", the target name changes to 代办退税表 instead.
                                if (voucherType.Equals("20640"))
                                {
                                    dsdt.Tables[0].DefaultView.Sort = "备案序号";
                                }
                                else if (voucherType.Equals("20941") || voucherType.Equals("20710"))
                                {
                                    dsdt.Tables[0].DefaultView.Sort = "申报序号";
                                }
                                else if (voucherType.Equals("20850"))
                                {
                                    voucher = "代办退税表";
                                }
                                else if (voucherType.Equals("20351"))
                                {
                                    dsdt.Tables[0].DefaultView.Sort = "报关单编号";
                                }
                                else if (voucherType.Equals("20010"))
                                {
                                    dsdt.Tables[0].DefaultView.Sort = "申报时间";
                                }
                                else
                                {
                                    dsdt.Tables[0].DefaultView.Sort = CategorizedCode;
                                }

                                foreach (DataRow dr in dsdt.Tables[0].Rows)
                                {
                                    // For "20850", the table name is only upper-cased. Every other
                                    // type has its name mapped by GetReportTableName on each row.
                                    if (",20850,".Contains("," + voucherType + ","))
                                        voucher = voucher.ToUpper();
                                    else
                                        voucher = reportCheckLogic.GetReportTableName(voucher);

                                    // One SQL statement is built per row. It uses the first
                                    // column's name and that row's first value as the key of the
                                    // record being written back.
                                    sqlList.Add(reportCheckLogic.GetWriteBackSql(voucherType, voucher, dsdt.Tables[0].Columns[0].ColumnName, dr[0].ToString()));
                                }
                            }
                        }
                        finally
                        {
                            if (dsdt != null)
                                dsdt.Dispose();
                        }
                    }
                    // When there are no statements, nothing runs and the result still counts as
                    // success. When statements do run, zero or fewer affected rows is reported as
                    // failure.
                    if (sqlList.Count > 0)
                    {
                        if (reportCheckLogic.ExcuteSql(sqlList) <= 0)
                            return false;
                        return true;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user over the main window and reported as a failed
                // check, so callers only ever get true or false back.
                MessageBoxHelper.Error(ex, Application.Current.MainWindow);
                return false;
            }
        }
        #endregion
    }
}
