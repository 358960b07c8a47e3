/*
 * Reads declaration and inventory data from the database, sends it to remote platform services and
 * writes the results back, reporting progress through matchedCount, downloadCount and downloadLog.
 * Three lookup helpers cache the first row that a filter finds in the cmcode, tdcode and bicode
 * tables, keyed by code. DownloadInvoiceData turns today's bgdhead rows into one payload for
 * _platformProcessing. ReconcileInvoices finds BackBillInvt rows that have no xttsrecordid and
 * asks customerDeclarationQuery for their record ids. It then stamps those ids back onto the rows
 * in one batch of updates.
 */
using Entities;
using Entities.YCSBEntities;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Model;
using MiroMex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;


namespace TelriRix.ViewModel
{
    public partial class AICustomsAndInvoiceDownloadVM : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Memoizes the first cmcode row that matches the filter built from code, storing it in
        /// patas. A miss is cached as null too, so later calls with the same code return null
        /// without running Select again.
        /// </summary>
        private DataRow FindCustomsRow(string code)
        {
            if (!patas.ContainsKey(code))
            {
                DataRow[] rows = cmcode.Select("" + code, "");
                if (rows.Length > 0)
                {
                    patas[code] = rows[0];
                }
                else
                {
                    patas[code] = null;
                }
            }
            return patas[code];
        }

        /// <summary>
        /// Same caching pattern as FindCustomsRow, but it filters tdcode and stores results in
        /// declarationRows, with null cached for codes that match nothing.
        /// </summary>
        private DataRow FindTradeRow(string code)
        {
            if (!declarationRows.ContainsKey(code))
            {
                DataRow[] rows = tdcode.Select("" + code);
                if (rows.Length > 0)
                {
                    declarationRows[code] = rows[0];
                }
                else
                {
                    declarationRows[code] = null;
                }
            }
            return declarationRows[code];
        }

        /// <summary>
        /// Same caching pattern again, filtering bicode and caching into customsRows, with null
        /// recorded for codes that have no matching row.
        /// </summary>
        private DataRow FindInvoiceRow(string code)
        {
            if (!customsRows.ContainsKey(code))
            {
                DataRow[] rows = bicode.Select("" + code);
                if (rows.Length > 0)
                {
                    customsRows[code] = rows[0];
                }
                else
                {
                    customsRows[code] = null;
                }
            }
            return customsRows[code];
        }

        /// <summary>
        /// Builds one payload of body entries from today's bgdhead rows and sends it to the
        /// platform. On a success key it writes an XML option node; otherwise it appends the
        /// service's ERROR entry to downloadLog.
        /// </summary>
        private void DownloadInvoiceData()
        {
            DataSet ds;
            DateTime now = DateTime.Now;
            string year = now.Year + "";
            // The yyyyMMdd format gives an eight-digit stamp with a zero-padded month and day, and
            // it is compared as text against SBCode.
            string day = now.ToString("yyyyMMdd");
            // The query text depends on the configured declaration system type, and only the
            // Default type reads bgdhead directly.
            if (GlobalSystemParam.CurrentSBVersionType != DeclareSystemType.Default)
            {
                ds = dataOperations.GetDataSet("" + year + "' and SBCode='" + day + "" + year + "' and SBCode='" + day + "'");
            }
            else
            {
                ds = dataOperations.GetDataSet("select * from bgdhead(nolock) where CustomsCode='" + year + "' and SBCode='" + day + "'");
            }
            // Processing continues only when the first table holds at least one row; an empty
            // result appends a message and returns without contacting the platform.
            if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                List<BGDEntity> bgdBodyList = new List<BGDEntity>();
                AICustomsBGDEntity aICustomsBGDEntity = new AICustomsBGDEntity();
                SetCustomsQyId(aICustomsBGDEntity, GetConfigQyId(GlobalSystemParam.XTTSAISettings));
                SetCustomsYhId(aICustomsBGDEntity, GetConfigYhId(GlobalSystemParam.XTTSAISettings));

                #region 封装key值
                // The key list names the fields that the platform payload carries.
                aICustomsBGDEntity.key = new List<string>()
                {
                    //操作类型
                    "OperationType",
                     //供应商代码
                    "VenderCode",
                    //建档日期
                    "NewCreatedDate",
                    //申告日期
                    "ReportDate"
                };
                #endregion

                #region body
                // Each database row becomes one BGDEntity, taking its invoice number from
                // OperationType and its BGD number from InvtNo, with all three flags left blank.
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    BGDEntity bgdBody = new BGDEntity();
                    SetInvoiceNumber(bgdBody, row["OperationType"].ToString());
                    SetBgdNumber(bgdBody, row["InvtNo"].ToString());
                    SetTsFlag(bgdBody, "");
                    SetSbFlag(bgdBody, "");
                    SetXxqqFlag(bgdBody, "");
                    bgdBodyList.Add(bgdBody);
                }
                // matchedCount is set to the number of rows sent before the service answers, so it
                // stays set even when the call reports an error.
                matchedCount = bgdBodyList.Count;
                aICustomsBGDEntity.body = bgdBodyList;

                #endregion
                Dictionary<string, object> result = _platformProcessing.XtaiInstantMessaging("", aICustomsBGDEntity);
                if (result.ContainsKey(""))
                {
                    CreateXmlNode(new OptionXmlCommon(), "", "", "");
                }
                else
                {
                    downloadLog.Append(result["ERROR"]);
                }
            }
            else
            {
                downloadLog.Append("未配置相应的企业设定！");
                return;
            }
        }

        /// <summary>
        /// Collects InvtNo values of BackBillInvt rows whose xttsrecordid is empty or null and asks
        /// the web service which record id each belongs to. It then writes the ids back in a single
        /// batch and updates the counters only if that batch succeeds.
        /// </summary>
        private void ReconcileInvoices()
        {
            string sql = "select bhi.InvtNo from BackBillInvt bhi(nolock) left join BACKBILLHEAD bh(nolock) on bhi.BackSysNo=bh.BackSysNo where (bhi.xttsrecordid = '' or bhi.xttsrecordid is null) ";

            if (ChecInvNo == "1")
            {
                sql += " and bh.OperationType='U' AND BH.ImportExportFlag='I' and (bh.State<>'' or bh.State<>null) and bh.State<>'任务结束'";
            }
            else
            {
                sql += string.Format(@" and bh.CrtDate >= '{0}' and bh.CrtDate <= '{1}'", EscapeSqlValue(Lj_Date_Start), EscapeSqlValue(Lj_Date_End));
            }
            DataSet ds = dataOperations.GetDataSet(sql);
            try
            {
                if (ds != null && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    List<string> invtNoList = new List<string>();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        invtNoList.Add(dr["InvtNo"].ToString());
                    }
                    int count = invtNoList.Count();

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param = customerDeclarationQuery.QueryWebFPDataInfo(invtNoList);
                    if (param.ContainsKey("ERROR"))
                    {
                        downloadLog.Append(param["ERROR"].ToString());
                    }
                    else
                    {
                        // VALUE maps each record id to the list of InvtNo values that matched it.
                        Dictionary<string, List<string>> dic = (Dictionary<string, List<string>>)param["VALUE"];
                        List<string> sqlList = new List<string>();
                        int currentCount = 0;
                        foreach (KeyValuePair<string, List<string>> item in dic)
                        {
                            StringBuilder invtNos = new StringBuilder();
                            foreach (string value in item.Value)
                            {
                                // currentCount totals InvtNo values across all groups. For
                                // example, with 10 candidates and ids A→3 and B→2, currentCount is
                                // 5, so a successful batch sets matchedCount 5 and downloadCount
                                // 5.
                                currentCount++;
                                invtNos.Append("'" + EscapeSqlValue(value) + "',");
                            }
                            // One UPDATE is made per record id. Substring drops the trailing comma
                            // left by the loop, so 'x','y', becomes 'x','y'.
                            sqlList.Add("update BackBillInvt set xttsrecordid = '" + EscapeSqlValue(item.Key) + "' where invtno in (" + invtNos.ToString().Substring(0, invtNos.Length - 1) + ")");
                        }
                        // Every update goes through one ExecuteSqlListBool call, and the counters
                        // change only when it returns true.
                        bool invtResult = dataOperations.ExecuteSqlListBool(sqlList);
                        if (invtResult)
                        {
                            matchedCount = currentCount;
                            downloadCount = count - currentCount;
                        }
                        else
                        {
                            downloadLog.Append("更新BackBillInvt表失败！");
                        }
                    }
                }
                else
                {
                    downloadLog.Append("无待更新表体数据！");
                }
            }
            finally
            {
                // The finally block disposes the DataSet even if the service call or the VALUE
                // cast throws.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal,
        /// turning a'b into a''b, while null passes through unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
