/*
 * Refreshes locally stored taxpayer records in the EastTaxInfo and WestTaxInfo tables and merges
 * an indicator library from an XML file into a DataSet. For taxpayers, the stored rows are read
 * and sent to QueryWebRiskQyInfo as a batch. Each returned record is flattened into a column/value
 * dictionary, turned into one UPDATE statement keyed on nsrzh_id, and all statements run in a
 * single UserDefineExecute call. A marker file next to the executable lets
 * ProcessingUpdateAllGhsInfo trigger the full refresh once. CheckZBVersion lists the IDs whose BBH
 * differs between the DataSet and an XML file, and AddZB writes the XML rows into the DataSet's
 * first table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Web;
using System.Xml;
using System.Runtime.CompilerServices;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using static ETRIMP_Common.CommonEnum;
using System.Linq;
namespace DradaZo
{
    public partial class RiskControlBizLogic
    {
		
		
		#region 纳税人库存
		/// <summary>
        /// 更新纳税人库存
        /// </summary>
        /// <param name="ghsList">纳税人信息集合</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateGhsInfo(List<GhsRecord> ghsList, GhsType type, out string errMsg)
        {
            errMsg = "";
            string tblName = string.Empty;
            // Only WEST selects WestTaxInfo; every other GhsType value falls through to
            // EastTaxInfo.
            if (GhsType.WEST == type)
            {
                tblName = "WestTaxInfo";
            }
            else
            {
                tblName = "EastTaxInfo";
            }
            // The result must hold "info" (a Dictionary<string, GhsRecord>) on success; without
            // that key, "err_msg" is read instead.
            Dictionary<string, object> res = QueryWebRiskQyInfo(ghsList, type);
            if (res.ContainsKey("info"))
            {

                List<string> sqlList = new List<string>();
                // These two calls run once per batch, before any GetUpdSql call builds a
                // statement.
                GetTableColNames(tblName);
                LoadEntitiesDictionary("StringField", "StringMapValue");
                Dictionary<string, GhsRecord> dic = (Dictionary<string, GhsRecord>)res["info"];
                foreach (KeyValuePair<string, GhsRecord> data in dic)
                {
                    Dictionary<string, object> tmpDic = GhsToDictionary(data.Value);
                    // Records with a null or empty nsrzh_id are skipped, because it is the key
                    // column of the UPDATE.
                    if (!string.IsNullOrEmpty(Convert.ToString(tmpDic["nsrzh_id"])))
                    {
                        // GhsToDictionary never adds dw_upd_time, so this Add cannot hit a
                        // duplicate key; the stamp is local time.
                        tmpDic.Add("dw_upd_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        sqlList.Add(GetUpdSql(tmpDic, tblName, "nsrzh_id"));
                    }
                }
                // With no usable records, nothing is executed and the method returns false even
                // though errMsg stays empty.
                if (sqlList.Count > 0)
                {
                    return UserDefineExecute(sqlList);
                }
            }
            else
            {
                // errMsg is filled only on this branch, so a false return with an empty errMsg
                // means nothing was updated.
                errMsg = res["err_msg"].ToString();
            }
            return false;
        }

        /// <summary>
        /// Dictionary keys are the column names of the UPDATE, so a renamed column must also be
        /// renamed here; the two date fields go through ToDbDateOrDefault.
        /// </summary>
        private Dictionary<string, object> GhsToDictionary(GhsRecord ghs)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("nsrzh_id", ghs.nsrzh_id);
            dic.Add("dw_ins_time", ToDbDateOrDefault(ghs.dw_ins_time));
            dic.Add("nsrdj_no", ghs.nsrdj_no);
            dic.Add("nsrmc", ghs.nsrmc);
            dic.Add("shxy_no", ghs.shxy_no);
            dic.Add("sf_cktmsbaqy", ghs.sf_cktmsbaqy);
            dic.Add("sf_ckghqy", ghs.sf_ckghqy);
            dic.Add("cpcode", ghs.cpcode);
            dic.Add("cktmsbarq", ToDbDateOrDefault(ghs.cktmsbarq));
            dic.Add("djzclxmc", ghs.djzclxmc);
            dic.Add("nsrlbmc", ghs.nsrlbmc);
            dic.Add("qylx_dm", ghs.qylx_dm);
            dic.Add("qylx_mc", ghs.qylx_mc);
            dic.Add("nsrxydj", ghs.nsrxydj);
            dic.Add("flgl_dm", ghs.flgl_dm);
            dic.Add("nsrzt_dm", ghs.nsrzt_dm);
            dic.Add("nsrzt_mc", ghs.nsrzt_mc);
            dic.Add("zcdz", ghs.zcdz);
            dic.Add("scjydz", ghs.scjydz);
            dic.Add("jyfw", ghs.jyfw);
            dic.Add("fddbrxm", ghs.fddbrxm);
            dic.Add("gbhy_dl_dm", ghs.gbhy_dl_dm);
            dic.Add("gbhy_dl_mc", ghs.gbhy_dl_mc);
            dic.Add("gbhy_zl_dm", ghs.gbhy_zl_dm);
            dic.Add("gbhy_zl_mc", ghs.gbhy_zl_mc);
            dic.Add("gbhy_dm", ghs.gbhy_dm);
            dic.Add("gbhy_mc", ghs.gbhy_mc);
            dic.Add("sj_dm", ghs.sj_dm);
            dic.Add("sj_mc", ghs.sj_mc);
            dic.Add("ds_dm", ghs.ds_dm);
            dic.Add("ds_mc", ghs.ds_mc);
            dic.Add("qx_dm", ghs.qx_dm);
            dic.Add("qx_mc", ghs.qx_mc);
            dic.Add("zdsswf_sl", ghs.zdsswf_sl);
            dic.Add("qsgg_sl", ghs.qsgg_sl);
            dic.Add("xzcfgs_sl", ghs.xzcfgs_sl);
            dic.Add("sxqymd_sl", ghs.sxqymd_sl);
            dic.Add("jyycml_sl", ghs.jyycml_sl);
            dic.Add("fz_zf", ghs.fz_zf);
            dic.Add("fxdj",ghs.fxdj);
            return dic;
        }
        /// <summary>
        /// A null date becomes 1901-01-01 so a concrete value is always written; a set date is
        /// returned unchanged, boxed as object.
        /// </summary>
        private object ToDbDateOrDefault(DateTime? t)
        {
            if (!t.HasValue)
            {
                return new DateTime(1901, 1, 1);
            }
            return t;
        }
        /// <summary>
        /// 全量更新纳税人库存
        /// </summary>
        /// <returns>更新结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateAllGhsInfo()
        {
            try
            {
                bool result = false;
                string errMsg;
                // Stored rows are read back in full and sent for refresh, east first and then
                // west.
                List<GhsRecord> ghsList = QueryData<GhsRecord>("select * from EastTaxInfo").ToList();
                // An empty table is skipped, so the matching UpdateGhsInfo call never runs.
                if (ghsList.Count > 0)
                {
                    result = UpdateGhsInfo(ghsList, GhsType.EAST, out errMsg);
                }
                List<GhsRecord> otherGhsList = QueryData<GhsRecord>("select * from WestTaxInfo").ToList();
                if (otherGhsList.Count > 0)
                {
                    // This overwrites the east result, so the return value reflects the last call
                    // that ran: with rows in both tables, only the west outcome counts; with both
                    // empty, it is false.
                    result = UpdateGhsInfo(otherGhsList, GhsType.WEST, out errMsg);
                }
                return result;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "更新风控库存信息出错，请联系研华软件。");
                return false;
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ProcessingUpdateAllGhsInfo()
        {
            try
            {
                // The file selectHap.txt beside the executable acts as a one-shot trigger for the
                // full refresh.
                if (File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + @"\selectHap.txt"))
                {
                    // The boolean result is ignored, and UpdateAllGhsInfo catches its own
                    // exceptions, so the marker is deleted and true returned even when the refresh
                    // fails.
                    UpdateAllGhsInfo();
                    File.Delete(Path.GetDirectoryName(Application.ExecutablePath) + @"\selectHap.txt");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "处理更新纳税人库存信息出错，请联系研华软件。");
                return false;
            }
        }
        #region 稽查专务

        /// <summary>
        /// 比较新ZB与原有ZB中的版本号，返回版本号不一致的ID列表
        /// </summary>
        /// <param name="path">XML路径</param>
        /// <param name="ds">数据源</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> CheckZBVersion(string path, DataSet ds)
        {
            try
            {
                List<string> zbList = new List<string>();
                using (DataSet newDs = new DataSet())
                {
                    newDs.ReadXml(path);
                    if (newDs != null && newDs.Tables.Count != 0)
                    {
                        // An inner join on ID: IDs present on only one side are never returned.
                        // Example: a DataSet row with ID "A" and BBH "1" and an XML row with ID
                        // "A" and BBH "2" yield "A"; equal BBH values yield nothing.
                        var result = from db in ds.Tables[0].AsEnumerable()
                                     join xml in newDs.Tables[0].AsEnumerable()
                                         on db.Field<string>("ID") equals xml.Field<string>("ID")
                                     where xml.Field<string>("BBH") != db.Field<string>("BBH")
                                     select new { tID = xml.Field<string>("ID") };
                        foreach (var idItem in result)
                        {
                            zbList.Add(idItem.tID);
                        }
                    }
                }
                return zbList;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "比较新指标库中的版本号出错，请联系研华软件。");
                // Returning null on error, rather than an empty list, lets callers tell a failure
                // apart from "no version differences".
                return null;
            }
        }

        /// <summary>
        /// 更新或添加指标库
        /// </summary>
        /// <param name="ds">数据源,网络端原有的数据</param>
        /// <param name="path">XML路径</param>
        /// <param name="flag">添加标识(1-添加,2-不添加)</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddZB(DataSet ds, string path, int flag)
        {
            string errorMsg = "";
            // flag 1 passes "ADD" to Update and any other value passes "UPDATE"; the same flag
            // also decides whether LASTUPDATEDATE is reset.
            if (flag == 1)
            {
                errorMsg = "ADD";
            }
            else
            {
                errorMsg = "UPDATE";
            }
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(path);
            }
            catch (XmlException)
            {
                // If the file is not well-formed XML, the text returned by SolveXmlText is parsed
                // instead; a second XmlException is not caught.
                string xmlXsn = SolveXmlText(path);
                xmlDoc.LoadXml(xmlXsn);
            }
            if (xmlDoc.DocumentElement.ChildNodes == null) return true;

            int rootCount = xmlDoc.DocumentElement.ChildNodes.Count;
            for (int i = 0; i < rootCount; i++)
            {
                XmlNode xmlRow = xmlDoc.DocumentElement.ChildNodes.Item(i);
                DataRow dr = null;
                bool isNewRow = false;
                XmlNode idNode = xmlRow.SelectSingleNode("ID");
                // A linear search per XML row. The DataSet ID is trimmed before comparison but the
                // XML InnerText is not, so surrounding spaces in the XML prevent a match.
                foreach (DataRow drNew in ds.Tables[0].AsEnumerable())
                {
                    if (drNew.Field<string>("ID").Trim() == idNode.InnerText)
                    {
                        dr = drNew;
                        break;
                    }
                }
                if (dr == null)
                {
                    // No row has this ID, so a detached new row is filled and added only after all
                    // its columns are set.
                    dr = ds.Tables[0].NewRow();
                    isNewRow = true;
                }
                foreach (XmlNode row in xmlRow.ChildNodes)
                {
                    // Only XML elements that match a column are copied, and UPDATETIME is always
                    // skipped, so the table keeps its own value.
                    if (ds.Tables[0].Columns.Contains(row.Name) && row.Name != "UPDATETIME")
                    {
                        if (ds.Tables[0].Columns[row.Name].DataType == typeof(bool))
                        {
                            // Boolean columns need text that Convert.ToBoolean accepts, such as
                            // "true" or "false"; anything else throws out of AddZB.
                            dr[row.Name] = Convert.ToBoolean(row.InnerText);
                        }
                        else
                        {
                            dr[row.Name] = row.InnerText;
                            if (flag == 1)
                            {
                                // In add mode, any copied non-boolean column resets LASTUPDATEDATE
                                // to 1900-1-1, so a row with only boolean fields keeps its old
                                // date.
                                dr["LASTUPDATEDATE"] = "1900-1-1";
                            }
                        }
                    }
                }
                if (isNewRow)
                {
                    ds.Tables[0].Rows.Add(dr);
                }
                // Update runs once per XML row, each time on the whole first table, keyed on the
                // ID column.
                Update(ds.Tables[0], errorMsg, "ID");
            }
            // Always true once the loop ends; failures surface only as exceptions, since this
            // method catches nothing outside the XML load.
            return true;
        }

        #endregion

    }
}
