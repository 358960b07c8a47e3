/*
 * Prepares and uploads a monthly declaration. GetTableSbDeclare stores the upload and crypto
 * options on the instance and returns two lists of Declare descriptors, adding some entries only
 * when an option check passes. SetDataDealWith stores the period, updates flags, a QR code and the
 * declaration status. sbjc_sc_new takes a two-list array, turns one list into table rows and the
 * other into a UNION ALL query, merges both and passes the result to SC_TssbInfoNew. Every method
 * logs its exceptions; the two returning methods give null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using System.Data;
using System.Xml;
using EvmeBex;


namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 获取报表数据
        /// </summary>
        /// <returns></returns>
        public object[] GetTableSbDeclare(bool isAddCrypt, string caPwd, bool isHaveUp, string isHaveMsg)
        {
            // Any exception in building the lists is logged and null is returned, so callers must
            // check for null before indexing the array.
            try
            {

                // These values are only stored on the instance here; building the lists below does
                // not read them.
                IsHaveUpLoad = isHaveUp;
                IsHaveUpLoadMsg = isHaveMsg;
                AddCrypt = isAddCrypt;
                CaPassword = caPwd;
                List<Declare> decls = new List<Declare>();//表单采集的数据
                List<Declare> decls2 = new List<Declare>();

                Declare DeclareFlag = new Declare("F_J_YJS_A16007", "FPCJBZ", "", null, DeclareType.Xml, null, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                decls2.Add(DeclareFlag);

                DeclareFlag = new Declare("SBXXB", "SB_YM", "F_V_SBZB_V", null, DeclareType.Xml, new string[] { "SB_HEAD_SBZB", "SB_YM" }, ETRIMP_BusinessLogic.BagType.MainTable);
                decls.Add(DeclareFlag);

                // The product-level entries and the two opening-balance items are added only when
                // the zero-tax-rate check returns true; otherwise the list starts with the SBXXB
                // entry and continues with the items after this block.
                if (new ZeroTaxRateDataCheck().IsHaveZeroRaxRate())
                {
                    DeclareFlag = new Declare("FormByProduct", "ProductionName", "F_J_HZJMMXXX_A11001", null, DeclareType.Xml, new string[] { "JMMXXX_NAME" }, ETRIMP_BusinessLogic.BagType.MainTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("FormByProduct", "ProductionCode", "F_J_HZJMMXXX_A11002", null, DeclareType.Kind, new string[] { "JMMXXX_CODE" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("FormByProduct", "TaxRateTypeCode", "F_J_HZJMMXXX_A11009", null, DeclareType.Kind, new string[] { "JMMXXX_11002" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("FormByProduct", "ProductionAmount", "F_J_HZJMMXXX_A11005", null, DeclareType.Kind, new string[] { "JMMXXX_01023" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("FormByProduct", "MinorTaxAmount", "F_J_HZJMMXXX_A11006", null, DeclareType.Kind, new string[] { "JMMXXX_01026" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("FormByProduct", "EducationTaxAmount", "F_J_HZJMMXXX_A11010", null, DeclareType.Kind, new string[] { "JMMXXX_01027" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16025", "F_J_YJS_A16025||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_QCJE" }, ETRIMP_BusinessLogic.BagType.MainTable);
                    decls.Add(DeclareFlag);
                    DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16026", "F_J_YJS_A16026||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_QCWDJCE" }, ETRIMP_BusinessLogic.BagType.MainTable);
                    decls.Add(DeclareFlag);
                }

                DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16027", "F_J_YJS_A16027||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_YKC" }, ETRIMP_BusinessLogic.BagType.MainTable);
                decls.Add(DeclareFlag);
                DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16021", "F_J_YJS_A16021||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_BQBCHJMYNSE" }, ETRIMP_BusinessLogic.BagType.MainTable);
                decls.Add(DeclareFlag);
                DeclareFlag = new Declare("F_V_SBZB_V", "F_J_KJJM_HZ_A11011", "F_J_KJJM_HZ_FLAG_A11011", null, DeclareType.Kind, new string[] { "SUM" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                decls.Add(DeclareFlag);
                DeclareFlag = new Declare("F_V_SBZB_V", "F_J_KJJM_HZ_A11013", "F_J_KJJM_HZ_FLAG_A11013", null, DeclareType.Kind, new string[] { "SUM" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                decls.Add(DeclareFlag);

                // The loop runs over a copy taken by ToArray, because removing from a List while
                // enumerating it would throw; each Remove drops the first equal entry from decls.
                Declare[] k = decls.ToArray();
                for (int i = 0; i < k.Length; i++)
                {
                    Declare de = k[i];
                    if (de.DataType == DeclareType.Hz)
                    {
                        decls.Remove(de);
                    }
                }

                // These items go into decls2, not decls, so they end up in the first element of
                // the returned array.
                DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16022", "F_J_YJS_A16022||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_BQBCHJMYJSE" }, ETRIMP_BusinessLogic.BagType.MainTable);
                decls2.Add(DeclareFlag);
                DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16023", "F_J_YJS_A16023||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_BQBCHJMHJE" }, ETRIMP_BusinessLogic.BagType.MainTable);
                decls2.Add(DeclareFlag);
                DeclareFlag = new Declare("F_V_SK_YJSDMXB", "F_J_YJS_A16024", "F_J_YJS_A16024||", null, DeclareType.Xml, new string[] { "NSFP_YJS_NSK_JH_BQBCHJYNSE" }, ETRIMP_BusinessLogic.BagType.MainTable);
                decls2.Add(DeclareFlag);

                k = decls2.ToArray();
                for (int i = 0; i < k.Length; i++)
                {
                    Declare de = k[i];
                    if (de.DataType == DeclareType.Hz)
                    {
                        decls2.Remove(de);
                    }
                }

                // The source-plan entry is added after the DeclareType.Hz filter, so that filter
                // never sees it.
                if (new IntelligentReportDataCheckLogic().ReadOptionXml())
                {
                    DeclareFlag = new Declare("SourcePlanInfo", "SourceTypeCode", "FPCJBZ_FLAG", null, DeclareType.Kind, new string[] { "MAX" }, ETRIMP_BusinessLogic.BagType.ChildrenTable);
                    decls2.Add(DeclareFlag);
                }

                // Element 0 is decls2 and element 1 is decls; sbjc_sc_new reads element 0 as its
                // row list and element 1 as its query list.
                return new object[] { decls2, decls };
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "获取报表数据出现异常");
                return null;
            }
        }

        /// <summary>
        /// 处理需要复制的数据
        /// </summary>
        public void SetDataDealWith(string sb_ym)
        {
            // An exception at any step is logged and swallowed, so earlier updates stay applied
            // and the caller gets no signal.
            try
            {

                // The period is stored first so that the later steps run with it already set on
                // the instance.
                DeclarePeriod = sb_ym;

                Upd_hz_sbflag(sb_ym);

                #region 设置二维码
                string sql = string.Empty;
                // Rows[0] throws when the table is empty; the outer catch then logs it and skips
                // the QR-code and status steps.
                DataSet ds = dataOperate.GetDataSet("SELECT SRVTXGX FROM F_GY_CONN WHERE ID='JSID_WSCJ'");
                try
                {
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // The value is kept both in _Cpcode and in the local sql; without a table,
                        // sql stays empty and _Cpcode keeps its earlier value.
                        _Cpcode = sql = ds.Tables[0].Rows[0][0].ToString();
                    }
                }
                finally
                {
                    if (ds != null) ds.Dispose();
                }

                // The new QR code is derived from the value just read and written to the
                // NsrSbYform form and the system info, in that order.
                string newEwmcode = ReturnEwmcode(sql);

                UpdEwmcode("NsrSbYform", newEwmcode);

                UpdSysinfEwmcode(newEwmcode);
                #endregion

                #region 修改申报状态
                // The status update runs last, only after the QR-code steps succeeded.
                UpdateDeclarationStatus("SBXXB", "SB_YM", "SB_LRR_DM", "", sb_ym);
                #endregion
            }
            catch (Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "数据处理出现异常");
            }

        }

        /// <summary>
        /// 申报表数据上传
        /// </summary>
        /// <param name="sb_ym">申报流水号</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="sbWays"></param>
        /// <param name="list">需要上传的数据</param>
        public object[] sbjc_sc_new(string sb_ym, string sb_pc, string sbWays, object[] list)
        {
            // A missing element, a wrong type in list or a failing query ends here in the catch
            // and yields null.
            try
            {
                #region 数据区
                string taskname = "sbjc_sc_new";

                DataSet ds = null;

                // 数据采集 表单系统
                List<Declare> decls = (List<Declare>)list[0];
                // Both casts keep the caller's own List objects, so the AddRange below also
                // changes the list held in list[1].
                List<Declare> decls2 = (List<Declare>)list[1];
                #endregion

                // Each row gets three values, Header, FormItemName with a trailing colon and
                // NoteID; an item named X becomes "X:".
                DataTable data_dt = Creat_sb_ds();
                foreach (Declare d in decls)
                {
                    if (d.FormItemName == "F_J_YJS_A16007")
                    {
                        continue;
                    }
                    data_dt.Rows.Add(d.Header, d.FormItemName + ":", d.NoteID);
                }

                StringBuilder sb = new StringBuilder();
                foreach (Declare d in decls2)
                {
                    if (d.FormItemName == "F_J_YJS_A16007")
                    {
                        continue;
                    }
                    // The separator goes only between parts, so one entry gives one query and
                    // three entries give two " union all " joins.
                    if (sb.Length > 0) sb.Append(" union all ");
                    sb.Append(Get_Count_YsbMx(d.Header, d.FormItemName, d.NoteID, sb_ym));
                }

                // If every entry in decls2 was skipped, the query text passed here is empty.
                ds = dataOperate.GetDataSet(sb.ToString());
                try
                {
                    if (ds != null && ds.Tables.Count != 0)
                    {
                        if (ds.Tables[0].Rows.Count != 0)
                        {
                            // Rows from data_dt are appended to the query result; with
                            // MissingSchemaAction.Ignore, columns that the result lacks are
                            // dropped. The result table then replaces data_dt, and decls becomes
                            // decls2 followed by decls.
                            ds.Tables[0].Merge(data_dt, true, MissingSchemaAction.Ignore);
                            data_dt = ds.Tables[0];
                            decls2.AddRange(decls);
                            decls = decls2;
                        }
                    }
                }
                finally
                {
                    // When the query returned no rows, data_dt and decls keep their values built
                    // from decls alone.
                    if (ds != null) ds.Dispose();
                }

                #region 数据传递
                string maxCp = string.Empty;
                // Same lookup as in SetDataDealWith; an empty result table makes Rows[0] throw and
                // the method returns null.
                DataSet maxCpDs = dataOperate.GetDataSet("SELECT SRVTXGX FROM F_GY_CONN WHERE ID='JSID_WSCJ'");
                try
                {
                    if (maxCpDs != null && maxCpDs.Tables.Count > 0)
                    {
                        maxCp = maxCpDs.Tables[0].Rows[0][0].ToString();
                    }
                }
                finally
                {
                    if (maxCpDs != null) maxCpDs.Dispose();
                }
                // SC_TssbInfoNew receives the merged or original list, depending on whether the
                // query returned rows.
                DataSet sbinf = SC_TssbInfoNew(sb_ym, sb_pc, decls, taskname, new string[0]);

                // Order of the result is the data table, the code read above, the declaration list
                // used and the info DataSet.
                return new object[] { data_dt, maxCp, decls, sbinf };
                #endregion
            }
            catch (System.Exception e)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(e, "申报表数据上传时出现异常");
                return null;
            }
        }
    }
}
