/*
 * Reloads each declaration type's rows into the database, then drives the whole submit sequence.
 * Read_WMNewXML first collects one delete statement per eligible declaration type and runs them
 * all in one batch. It then clones, orders and writes each type's rows through Update_vfp, appends
 * a count line to the caller's StringBuilder, and finally offers to save the rows that tfi2wXBUYY
 * reports as already present. SubmitDeclaration chooses between Read_SCNewXML and Read_WMNewXML on
 * IGe2PxI9wJ and stops when errflag is false. Otherwise it runs the feedback update, platform
 * processing, saving, caching, tax mode and billing steps in that order.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ElraDor.Helper.ObservableObject
    {
        public void Read_WMNewXML(object[] obj)
        {
            // obj must hold the declaration dictionary at index 0 and the message builder at index
            // 1; an element of another type throws InvalidCastException.
            Dictionary<string, Declare> _dic = (Dictionary<string, Declare>)obj[0];
            System.Text.StringBuilder sb = (System.Text.StringBuilder)obj[1];
            // yfdInsertCount counts the types that have rows to write. When it stays zero the
            // method returns right after the deletes, so those types are cleared with nothing put
            // back.
            int yfdInsertCount = 0;
            List<string> updateDeclareTypeLst = new List<string>();
            // flag is declared once and passed by ref for every type, so nothing here resets it
            // between types.
            bool flag = false;
            foreach (var dic in _dic.Values)
            {
                if (dic.DeclareType.Length == 0)
                    continue;
                if (dic.DeclareType == "K24")
                    continue;
                // B01 and C01 are skipped when the Declare stored under that same key reports a
                // Count of zero; no other type is tested this way.
                if (dic.DeclareType == "B01" && _dic["B01"].Count == 0)
                    continue;
                if (dic.DeclareType == "C01" && _dic["C01"].Count == 0)
                    continue;
                // The delete statement is queued before the row check, so a type with an empty
                // table is still cleared.
                updateDeclareTypeLst.Add(tfi2wXBUYY.GetDeleteSql(dic.DeclareType));
                if (dic.ds.Tables[0].Rows.Count == 0)
                    continue;
                yfdInsertCount++;
            }
            if (updateDeclareTypeLst.Count() > 0)
            {
                // All deletes run in one Get_Sql_Query call, before any insert.
                tfi2wXBUYY.Get_Sql_Query(updateDeclareTypeLst);
            }
            if (yfdInsertCount == 0)
                return;
            foreach (var dic in _dic.Values)
            {
                if (dic.ds != null && dic.ds.Tables.Count != 0 && dic.ds.Tables[0].Rows.Count != 0)
                {
                    // Clone copies only the schema, so the merge below fills a separate table that
                    // can be reordered and disposed without touching dic.ds.
                    DataTable dt = dic.ds.Tables[0].Clone();
                    try
                    {
                        if (dt.Columns.Contains("CPXUHAO"))
                        {
                            // An empty filter with sort "CPXUHAO" returns every row ordered by
                            // that column, so rows are written in CPXUHAO order. CopyToDataTable
                            // throws on an empty array, which the row check above prevents.
                            dt.Merge(dic.ds.Tables[0].Select("", "CPXUHAO").CopyToDataTable());
                        }
                        else
                        {
                            dt.Merge(dic.ds.Tables[0]);
                        }
                        DataTimeColumn_null(dt);
                        Update_vfp(dt, dic.DeclareType, ref flag);
                    }
                    finally
                    {
                        if (dt != null)
                        {
                            dt.Dispose();
                        }
                    }

                    if (flag)
                    {
                        // A 4-character name is padded with 9 ideographic spaces to width 13, and
                        // a count of 25 becomes four spaces then "25". The count comes from the
                        // source table, not from what was written.
                        sb.Append("申报类型：" + dic.DeclareName.PadLeft(13, '\u3000') + "  申报数量" + dic.ds.Tables[0].Rows.Count.ToString().PadLeft(6, ' ') + "\r\n");
                    }
                }
            }
            DataSet doubtfulDs = tfi2wXBUYY.GetDoubtfulData();
            if (doubtfulDs != null && doubtfulDs.Tables.Count != 0 && doubtfulDs.Tables[0].Rows.Count != 0)
            {
                // The question is asked only when the query returns rows, and only a Yes answer
                // saves them.
                bool? result = ETRIMP_MessageBoxWPF.Show(null, "申报单填报的计划减免信息序号" + doubtfulDs.Tables[0].Rows.Count + "已经存在,将不在下载！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.YesNo);
                if (result == true)
                {
                    tfi2wXBUYY.SaveDoubtfulData(doubtfulDs.Tables[0]);
                }
            }
        }

        /// <summary>
        /// 提交申报单
        /// </summary>
        private void SubmitDeclaration()
        {
            try
            {
                if (IGe2PxI9wJ)
                {
                    // The batch and unit update runs only when at least one of LNg2XaX6k6 and
                    // Jdi2J8YJg3 is non-empty and one of them differs from the first row of
                    // lfWwz2YEi9(). That row must exist, or indexing throws into the outer catch.
                    if (LNg2XaX6k6 != "" || Jdi2J8YJg3 != "")
                    {
                        //批次
                        if (lfWwz2YEi9().Tables[0].Rows[0]["pch"].ToString() != LNg2XaX6k6 ||
                            lfWwz2YEi9().Tables[0].Rows[0]["jsdw"].ToString() != Jdi2J8YJg3)
                        {
                            tfi2wXBUYY.UpdateBatch(LNg2XaX6k6, Jdi2J8YJg3);
                        }
                    }
                    if (x5F2WdMSwm.Trim() != "")
                    {
                        // Quotes in the company name are doubled before it goes inside the quoted
                        // filter, while doX2ZX3Nyr is placed unquoted. SaveReductionInfo runs only
                        // when no matching record exists, so repeated submits add no second
                        // record.
                        if (tfi2wXBUYY.GetRecordCount("kc_xsqk_jhjkbghzb", "qymc='" + x5F2WdMSwm.Replace("'", "''") + "' and cphm=" + doX2ZX3Nyr) == 0)
                        {
                            tfi2wXBUYY.SaveReductionInfo(doX2ZX3Nyr, x5F2WdMSwm, "0");
                        }
                    }
                    // Index 3 of HZO2A4KMMN is set to true before the array is handed to
                    // Read_SCNewXML.
                    HZO2A4KMMN[3] = true;
                    Read_SCNewXML(HZO2A4KMMN);
                }
                else
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // Read_WMNewXML takes the dictionary from index 0 and the builder from index 1
                    // of this array.
                    Read_WMNewXML(new object[] { Wtq2CsXK5E, sb, Gta2RaVh1t });
                }
                // With errflag false the user is told there is nothing to declare and the method
                // returns; the finally block still sets errflag back to true.
                if (!errflag)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "报表未创建或没有需要申报的进口数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                bool flag = false;
                // Any exception from the feedback update or platform processing is swallowed and
                // only clears flag, so saving, caching and the tax mode update still run.
                try
                {
                    flag = Upd_fk_rdxx_xml(fk_path, false);
                    new ETRIMP_BusinessLogic.PlatformProcessing().Process();
                }
                catch
                {
                    flag = false;
                }
                GlobalSystemParam.SysinfKZList = meU2lWlsyJ.QueryData<Entities.PlatFormEntities.EnterpriseKZEntity>("上海ETRIMP平台");
                tfi2wXBUYY.SaveXml(Gta2RaVh1t, VW12yAh2hA);

                // UpdateByCode runs only when the jym value in the first row is empty or
                // whitespace.
                if (string.IsNullOrEmpty(lfWwz2YEi9().Tables[0].Rows[0]["jym"].ToString().Trim()))
                {
                    tfi2wXBUYY.UpdateByCode(gXR26KUW61);
                }
                tfi2wXBUYY.SaveCache(Gta2RaVh1t);

                // Tax mode is read from the first DATA row. It is updated only on the
                // Read_WMNewXML path and only when both the gl and slv columns exist; an empty
                // DATA table throws at Rows[0].
                if (IGe2PxI9wJ == false && QYy2nGmm4u.Tables["DATA"].Columns.Contains("gl") && QYy2nGmm4u.Tables["DATA"].Columns.Contains("slv"))
                {
                    string gl = QYy2nGmm4u.Tables["DATA"].Rows[0]["gl"].ToString();
                    string slv = QYy2nGmm4u.Tables["DATA"].Rows[0]["slv"].ToString();
                    tfi2wXBUYY.UpdateTaxMode(gl, slv);
                }
                bool guaranteeFlag = tfi2wXBUYY.IsGuaranteeBilling();
                // Billing data is passed on when the feedback update succeeded or when
                // IsGuaranteeBilling reports true.
                if (flag || guaranteeFlag)
                {
                    cVq2iFANwR(tfi2wXBUYY.GetBillingData());
                }
                // drzt is set only when no exception reached the outer catch.
                ETRIMP_Common.SysInformation.drzt = true;
            }
            catch (Exception e)
            {
                ShowErrorMessage(e, "提交申报单出错！");
            }
            finally
            {
                // errflag is restored to true on every exit, including the early return and the
                // error path.
                errflag = true;
            }
        }
    }
}
