/*
 * Resolves one imported plan row against the model tables. It fills the row's package group, line
 * number and vendor columns in place and returns the matched model record through dataRow. When
 * the row carries a line code and isSbcmcode is off, the model-plus-line record must exist first.
 * Then the model itself is looked up for the plan date; if no record covers that date, it is
 * mapped by plant (ckdfactory, else farward) to a replacement model whose record is used instead.
 * Lookup results are stored in cmcodeRowCache or cmdyRowCache, misses as null, so later rows with
 * the same key skip the queries and a stored miss fails again.
 */
using ElraDor.Helper;
using System;
using System.Data;
using ETRIMP_Common;
using System.Linq;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Forms;
using ETRIMP_ControlLibrary;
using DataTable = System.Data.DataTable;
using System.Collections.Generic;
using ElraDor;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class ImportViewModel : ObservableObject
    {
        /// <summary>
        /// 获取供应商、经销商外键名，根据行号和车型代码确认供应商信息是否存在（先车型+行号，再车型+产地）
        /// </summary>
        /// <param name="dtRow">一行数据</param>
        /// <param name="dataRow">供应商信息</param>
        /// <returns>True：更新成功；False：发生错误时，返回错误类型</returns>
        private Boolean UpdateDataRows(Dictionary<string, object> dtRow, out DataRow dataRow, out string errorType, string orderDate, string farward, string ckdfactory)
        {
            //计划下发时间
            DateTime lj_date = CommonFunctions.ToDateTime(orderDate).Date;
            // Stays empty on success; each failure path below replaces it with the name of the
            // column that could not be resolved, "cmbacklncb" or "cmcode".
            errorType = "";

            //1、车型+行号
            if (dtRow.ContainsKey("cmbacklncb") && !isSbcmcode)
            {
                if (!string.IsNullOrEmpty(dtRow["cmbacklncb"].ToString()))
                {
                    // The key is the model code, "|", the line code, then the plan date as
                    // yyyy-MM-dd with no separator. For example, model A1 and line L3 give "A1|L3"
                    // followed by the date text, while plain model keys in the same cache are the
                    // model code followed directly by the date.
                    string lineKey = dtRow["cmcode"].ToString() + "|" + dtRow["cmbacklncb"].ToString() + lj_date.ToString("yyyy-MM-dd");
                    // A cached entry can be null, which records an earlier failed lookup for the
                    // same model, line and date.
                    if (cmcodeRowCache.ContainsKey(lineKey))
                    {
                        DataRow dr = cmcodeRowCache[lineKey];
                        if (dr != null)
                        {
                            // Only the vendor column is set here, and the later stages never
                            // overwrite it because they write ckdvendor only with isSbcmcode on,
                            // which this block excludes. pkggrp, backlnno and dataRow are filled
                            // by the model lookup that follows.
                            dtRow["ckdvendor"] = dr["pkggrp"];
                        }
                        else
                        {
                            // A repeat of a cached miss clears both fields and is rejected the
                            // same way as the first miss.
                            dtRow["cmbacklncb"] = "";
                            dtRow["ckdvendor"] = "";
                            dataRow = null;
                            errorType = "cmbacklncb";
                            return false;
                        }
                    }
                    else
                    {
                        //cb=1
                        var query_cmcode = from Cmcode in Collections_Cmcode.AsEnumerable()
                                           where Cmcode.Field<string>("cmcode") == dtRow["cmcode"].ToString()
                                           && Cmcode.Field<int>("cb_state") == 1
                                           && Cmcode.Field<DateTime>("usedate").Date < lj_date
                                           && Cmcode.Field<DateTime>("sddate").Date >= lj_date
                                           && Cmcode.Field<string>("cmbacklncb") == dtRow["cmbacklncb"].ToString()
                                           select Cmcode;
                        // Line-level records are those with cb_state 1, and the usedate test is
                        // strict. A record whose usedate equals the plan date therefore fails
                        // here, although the plain model query below (usedate <= plan date) would
                        // accept it.
                        if (query_cmcode.Any())
                        {
                            // Add cannot collide because this branch runs only when the key was
                            // absent. FirstOrDefault reruns the query, so with several matches the
                            // first in table order is both cached and used.
                            cmcodeRowCache.Add(lineKey, query_cmcode.FirstOrDefault());
                            dtRow["ckdvendor"] = query_cmcode.FirstOrDefault()["pkggrp"];
                        }
                        else
                        {
                            // Storing null lets later rows with the same model, line and date fail
                            // through the cached branch above without querying again.
                            cmcodeRowCache.Add(lineKey, null);
                            dataRow = null;
                            errorType = "cmbacklncb";
                            return false;
                        }
                    }
                }
                else
                {
                    // A present but empty line code is not an error: the line and vendor columns
                    // are blanked and the row continues to the model lookup.
                    dtRow["cmbacklncb"] = "";
                    dtRow["ckdvendor"] = "";
                }
            }

            // This second stage also runs after a successful line check. The plain key may hold a
            // record added by the query below, or one added by the replacement-model paths, which
            // store a replacement's record under its own code plus date. A null entry here fails
            // with "cmcode".
            if (cmcodeRowCache.ContainsKey(dtRow["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd")))
            {
                DataRow dr = cmcodeRowCache[dtRow["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd")];
                if (dr != null)
                {
                    // For the xltPlanY and xltPlanW entities, a non-empty pkggrp supplied by the
                    // import is kept and only a missing or empty one is filled. For other entities
                    // the model's value overwrites it, and the same rule repeats in each branch
                    // below.
                    if (SelectedEntityName.Equals("xltPlanY") || SelectedEntityName.Equals("xltPlanW"))
                    {
                        if (!dtRow.Keys.Contains("pkggrp") || string.IsNullOrEmpty(dtRow["pkggrp"].ToString()))
                        {
                            dtRow["pkggrp"] = dr["pkggrp"];
                        }
                    }
                    else
                    {
                        dtRow["pkggrp"] = dr["pkggrp"];
                    }

                    // backlnno is copied only when the import row already has that column, so no
                    // new key is added to the row.
                    if (dtRow.ContainsKey("backlnno"))
                    {
                        dtRow["backlnno"] = dr["backlnno"];
                    }

                    // With isSbcmcode on, the first stage is skipped. The line column then
                    // receives the matched model code and the vendor column that record's package
                    // group.
                    if (isSbcmcode && dtRow.ContainsKey("cmbacklncb"))
                    {
                        dtRow["cmbacklncb"] = dr["cmcode"];
                        dtRow["ckdvendor"] = dr["pkggrp"];
                    }
                    dataRow = dr;
                }
                else
                {
                    errorType = "cmcode";
                    dataRow = null;
                    return false;
                }
            }
                //3、车型+产地
            else if (!string.IsNullOrEmpty(ckdfactory) ? cmdyRowCache.ContainsKey(dtRow["cmcode"].ToString() + ckdfactory) : cmdyRowCache.ContainsKey(dtRow["cmcode"].ToString() + farward))
            {
                // A non-empty ckdfactory takes precedence over farward, both in the condition
                // above and in this key. The key has no date, so one plant mapping serves every
                // plan date.
                DataRow lData = cmdyRowCache[!string.IsNullOrEmpty(ckdfactory) ? dtRow["cmcode"].ToString() + ckdfactory : dtRow["cmcode"].ToString() + farward];

                if (lData != null)
                {
                    // Reads the replacement model's entry for the plan date, adding it when the
                    // plant entry was cached by a row with another plan date.
                    DataRow lData2;
                    if (!cmcodeRowCache.TryGetValue(lData["cmcode_dy"].ToString() + lj_date.ToString("yyyy-MM-dd"), out lData2))
                    {
                        // Unlike the plain model query, this lookup ignores usedate and sddate and
                        // takes the first cb_state 0 record for the replacement code.
                        lData2 = Collections_Cmcode.AsEnumerable().FirstOrDefault(c => c.Field<string>("cmcode") == lData["cmcode_dy"].ToString() && c.Field<int>("cb_state") == 0);
                        cmcodeRowCache.Add(lData["cmcode_dy"].ToString() + lj_date.ToString("yyyy-MM-dd"), lData2);
                    }

                    // pkggrp comes from the plant mapping row, while backlnno, the isSbcmcode
                    // columns and dataRow come from the replacement model's record.
                    if (SelectedEntityName.Equals("xltPlanY") || SelectedEntityName.Equals("xltPlanW"))
                    {
                        if (!dtRow.Keys.Contains("pkggrp") || string.IsNullOrEmpty(dtRow["pkggrp"].ToString()))
                        {
                            dtRow["pkggrp"] = lData["pkggrp"];
                        }
                    }
                    else
                    {
                        dtRow["pkggrp"] = lData["pkggrp"];
                    }

                    if (dtRow.ContainsKey("backlnno"))
                    {
                        dtRow["backlnno"] = lData2["backlnno"];
                    }

                    if (isSbcmcode && dtRow.ContainsKey("cmbacklncb"))
                    {
                        dtRow["cmbacklncb"] = lData2["cmcode"];
                        dtRow["ckdvendor"] = lData2["pkggrp"];
                    }

                    dataRow = lData2;
                }
                else
                {
                    errorType = "cmcode";
                    dataRow = null;
                    return false;
                }
            }
            else
            {
                // Nothing is cached for the model or its plant mapping, so the model table is
                // queried for a cb_state 0 record whose usedate to sddate window includes the plan
                // date, with both ends inclusive.
                var query_cmcode = from Cmcode in Collections_Cmcode.AsEnumerable()
                                   where Cmcode.Field<string>("cmcode") == dtRow["cmcode"].ToString()
                                   && Cmcode.Field<int>("cb_state") == 0
                                   && Cmcode.Field<DateTime>("usedate").Date <= lj_date
                                   && Cmcode.Field<DateTime>("sddate").Date >= lj_date
                                   select Cmcode;
                // The results are listed once, so the First calls below reuse them instead of
                // rerunning the query.
                var q_cmcode = query_cmcode.ToList();
                if (q_cmcode.Any())
                {
                    // Only hits are cached under the plain key here. A miss falls through to the
                    // plant mapping and is cached under the plant key instead.
                    cmcodeRowCache.Add(dtRow["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd"), q_cmcode.FirstOrDefault());

                    if (SelectedEntityName.Equals("xltPlanY") || SelectedEntityName.Equals("xltPlanW"))
                    {
                        if (!dtRow.Keys.Contains("pkggrp") || string.IsNullOrEmpty(dtRow["pkggrp"].ToString()))
                        {
                            dtRow["pkggrp"] = q_cmcode.First()["pkggrp"];
                        }
                    }
                    else
                    {
                        dtRow["pkggrp"] = q_cmcode.First()["pkggrp"];
                    }

                    if (dtRow.ContainsKey("backlnno"))
                    {
                        dtRow["backlnno"] = q_cmcode.First()["backlnno"];
                    }

                    if (isSbcmcode && dtRow.ContainsKey("cmbacklncb"))
                    {
                        dtRow["cmbacklncb"] = q_cmcode.First()["cmcode"];
                        dtRow["ckdvendor"] = q_cmcode.First()["pkggrp"];
                    }
                    dataRow = q_cmcode.First();
                }
                else
                {
                    // No record covers the plan date, so the model is mapped to a replacement
                    // through the plant table. The factory is matched against ckdfactory when it
                    // is given and otherwise against farward.
                    if (!string.IsNullOrEmpty(ckdfactory))
                    {
                        var query_cmdy = from Cmdy in Collections_Cmdy.AsEnumerable()
                                         where Cmdy.Field<string>("cmcode") == dtRow["cmcode"].ToString() && Cmdy.Field<string>("factory") == ckdfactory
                                         select Cmdy;
                        var q_cmdy = query_cmdy.ToList();
                        if (q_cmdy.Any())
                        {
                            // Cmcode_dy is a field rather than a local, so this assignment
                            // outlasts the call.
                            Cmcode_dy = q_cmdy.First()["cmcode_dy"].ToString();
                            // The replacement's record is chosen by cb_state 0 alone, with no date
                            // window.
                            var query_cmcode22 = from Cmcode in Collections_Cmcode.AsEnumerable()
                                                 where Cmcode.Field<string>("cmcode") == Cmcode_dy
                                                 && Cmcode.Field<int>("cb_state") == 0
                                                 select Cmcode;
                            var q_cmcode22 = query_cmcode22.ToList();
                            if (q_cmcode22.Any())
                            {
                                // The plant key is stored only once the replacement record exists.
                                // The branch condition above guarantees the key was absent, so Add
                                // does not collide.
                                cmdyRowCache.Add(dtRow["cmcode"].ToString() + ckdfactory, q_cmdy.FirstOrDefault());
                                // This is guarded because the replacement code plus date may
                                // already be cached, for example by an earlier row for the
                                // replacement model on the same plan date. Later rows then reach
                                // it through the cached plant branch.
                                if (!cmcodeRowCache.ContainsKey(q_cmcode22.FirstOrDefault()["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd")))
                                {
                                    cmcodeRowCache.Add(q_cmcode22.FirstOrDefault()["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd"), q_cmcode22.FirstOrDefault());
                                }

                                if (SelectedEntityName.Equals("xltPlanY") || SelectedEntityName.Equals("xltPlanW"))
                                {
                                    if (!dtRow.Keys.Contains("pkggrp") || string.IsNullOrEmpty(dtRow["pkggrp"].ToString()))
                                    {
                                        dtRow["pkggrp"] = q_cmcode22.First()["pkggrp"];
                                    }
                                }
                                else
                                {
                                    dtRow["pkggrp"] = q_cmcode22.First()["pkggrp"];
                                }

                                if (dtRow.ContainsKey("backlnno"))
                                {
                                    dtRow["backlnno"] = q_cmcode22.First()["backlnno"];
                                }

                                if (isSbcmcode && dtRow.ContainsKey("cmbacklncb"))
                                {
                                    // This path takes the line and vendor values from the plant
                                    // mapping row's cmcode_dy and pkggrp_dy. The cached plant
                                    // branch instead reads cmcode and pkggrp from the replacement
                                    // record.
                                    dtRow["cmbacklncb"] = q_cmdy.First()["cmcode_dy"];
                                    dtRow["ckdvendor"] = q_cmdy.First()["pkggrp_dy"];
                                }

                                // dataRow is the replacement model's record, not a record for the
                                // imported model code.
                                dataRow = q_cmcode22.First();
                            }
                            else
                            {
                                // A missing replacement record and a missing plant mapping are
                                // both stored as null under the plant key. The cached branch above
                                // then rejects later rows for this model and plant with "cmcode".
                                cmdyRowCache.Add(dtRow["cmcode"].ToString() + ckdfactory, null);
                                errorType = "cmcode";
                                dataRow = null;
                                return false;
                            }
                        }
                        else
                        {
                            cmdyRowCache.Add(dtRow["cmcode"].ToString() + ckdfactory, null);
                            errorType = "cmcode";
                            dataRow = null;
                            return false;
                        }
                    }
                    else
                    {
                        // This mirrors the ckdfactory path, keyed and matched on farward. Here the
                        // mapping query is not listed, so each Any and First call enumerates it
                        // again.
                        var query_cmdy = from Cmdy in Collections_Cmdy.AsEnumerable()
                                         where Cmdy.Field<string>("cmcode") == dtRow["cmcode"].ToString() && Cmdy.Field<string>("factory") == farward
                                         select Cmdy;
                        if (query_cmdy.Any())
                        {
                            Cmcode_dy = query_cmdy.First()["cmcode_dy"].ToString();
                            var query_cmcode22 = from Cmcode in Collections_Cmcode.AsEnumerable()
                                                 where Cmcode.Field<string>("cmcode") == Cmcode_dy
                                                 && Cmcode.Field<int>("cb_state") == 0
                                                 select Cmcode;
                            var q_cmcode22 = query_cmcode22.ToList();
                            if (q_cmcode22.Any())
                            {
                                cmdyRowCache.Add(dtRow["cmcode"].ToString() + farward, query_cmdy.FirstOrDefault());

                                if (!cmcodeRowCache.ContainsKey(q_cmcode22.FirstOrDefault()["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd")))
                                {
                                    cmcodeRowCache.Add(q_cmcode22.FirstOrDefault()["cmcode"].ToString() + lj_date.ToString("yyyy-MM-dd"), q_cmcode22.FirstOrDefault());
                                }

                                if (SelectedEntityName.Equals("xltPlanY") || SelectedEntityName.Equals("xltPlanW"))
                                {
                                    if (!dtRow.Keys.Contains("pkggrp") || string.IsNullOrEmpty(dtRow["pkggrp"].ToString()))
                                    {
                                        dtRow["pkggrp"] = q_cmcode22.First()["pkggrp"];
                                    }
                                }
                                else
                                {
                                    dtRow["pkggrp"] = q_cmcode22.First()["pkggrp"];
                                }

                                if (dtRow.ContainsKey("backlnno"))
                                {
                                    dtRow["backlnno"] = q_cmcode22.First()["backlnno"];
                                }

                                if (isSbcmcode && dtRow.ContainsKey("cmbacklncb"))
                                {
                                    dtRow["cmbacklncb"] = query_cmdy.First()["cmcode_dy"];
                                    dtRow["ckdvendor"] = query_cmdy.First()["pkggrp_dy"];
                                }

                                dataRow = q_cmcode22.First();
                            }
                            else
                            {
                                cmdyRowCache.Add(dtRow["cmcode"].ToString() + farward, null);
                                errorType = "cmcode";
                                dataRow = null;
                                return false;
                            }
                        }
                        else
                        {
                            cmdyRowCache.Add(dtRow["cmcode"].ToString() + farward, null);
                            errorType = "cmcode";
                            dataRow = null;
                            return false;
                        }
                    }
                }
            }

            // Reached only after a success path has assigned dataRow; errorType is still empty.
            return true;
        }
    }
}
