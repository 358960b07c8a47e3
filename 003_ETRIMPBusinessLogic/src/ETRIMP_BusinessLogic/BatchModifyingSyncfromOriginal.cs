/*
 * Builds the list of change entries for one manually edited field of a declaration record, which
 * the caller receives back as strings. The list is always led by an operation log. Control
 * branches first on IemExFlag and then on paramsFieldName. Export declaration edits return early.
 * Other paths resolve a mapping row from mapValueCache, which memoizes get_VALUE_FIELD_NAMES
 * results by value, or fall back to the shared ckall history table. Matching columns are appended
 * to the log. mapValueCache, ckall and dtImportItems persist on the instance between calls, so the
 * first call's lookups decide what later calls see. Some paths return null instead of a list, and
 * callers must handle both results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using DetailEntities;
using System.Data;

namespace ETRIMP_BusinessLogic
{
    public partial class BatchModifying
    {
        /// <summary>
        /// 检查导入数据
        /// </summary>
        /// <param name="EMS_NO">清单编号</param>
        /// <param name="paramsFieldName">导入字段对应的数据库字段</param>
        /// <param name="IemExFlag"></param>
        /// <param name="DecalarationO_new"></param>
        /// <param name="g_new"></param>
        /// <param name="mapKeyValue"></param>
        /// <param name="isUpdateContains"></param>
        /// <param name="dtExistsitems"></param>
        /// <param name="hasSynchonizeItem"></param>
        /// <returns></returns>
        private List<string> CheckImportData(string EMS_NO, string paramsFieldName, string g_new, string IemExFlag, object DecalarationO_new, Dictionary<string, Dictionary<string, string>> mapKeyValue, bool isUpdateContains, DataTable dtExistsitems, bool hasSynchonizeItem)
        {
            #region 检查不予修改的数据
            // Guard before any work: for an import record edited on 工厂内料号, a record whose sz is
            // "他法" must keep its sl. The new text is parsed and compared to the stored sl, so with
            // sl 3 the input "3" passes and "4" throws before anything is built.
            if (IemExFlag.Equals("进口") && paramsFieldName.Equals("工厂内料号"))
            {
                var JK_old = (WM.PurchaseDetailDeclarationEntity)DecalarationO_new;
                if (JK_old.sz.Equals("他法"))
                {
                    if (JK_old.sl != CommonFunctions.ToDecimal(g_new))
                    {
                        throw new NotImplementedException("他法类型的进口料件，商品序号不能修改，往期纸质资料已输入商品序号");
                    }
                }
            }
            #endregion

            // newValue is the key used for every cache lookup below. Import edits of any field
            // except 成品商品编码 key on the entity's cmcode. All other cases key on the typed value
            // g_new. For example, an import edit of 工厂内料号 to "13" still looks up the record's own
            // cmcode.
            string newValue = null;
            if (IemExFlag.Equals("进口") && !paramsFieldName.Equals("成品商品编码"))
            {
                newValue = ((WM.PurchaseDetailDeclarationEntity)DecalarationO_new).cmcode;
            }
            else
            {
                newValue = g_new;
            }

            var OperateLog = new StringBuilder();
            List<string> alter_command = new List<string>();
            string fpFlag_new = "ldlp_no";
            string fpFlag_new2 = "gcode_no";
            // Indexing mapKeyValue this way requires paramsFieldName to be a key and the inner
            // dictionary to hold 字段名称. Otherwise the standard Dictionary indexer throws
            // KeyNotFoundException before any branch runs.
            string OperateLog_str = mapKeyValue[paramsFieldName]["字段名称"].ToString();

            // The log always opens with the field name and the new value. Single quotes in the
            // value are doubled so the text can sit inside a single-quoted SQL literal.
            OperateLog.AppendFormat("手动变更 <{0}> 将 <{1}>", paramsFieldName, g_new.Replace("'", "''"));

            #region 出口
            // An export declaration edit is handled entirely here and returns before the cache is
            // touched. The log goes first, then one entry per column that CheckField accepts for
            // this EMS_NO. Synchronisation entries are added last, only for records whose bicode
            // is "C01".
            if (IemExFlag.Equals("出口") && paramsFieldName.Equals("出口报关单"))
            {
                // The cast requires DecalarationO_new to be an SC.hwcksb_info whenever this branch
                // is taken; any other type raises InvalidCastException.
                var ck_o = (SC.hwcksb_info)DecalarationO_new;

                string dlzm_for = "dlzm_no";
                string bgd_no_for = "bgd_no";
                string tdma_no_for = "tdma_no";
                string ecincd_for = "ecincd";

                alter_command.Add(OperateLog.ToString());

                if (CheckField(EMS_NO, dlzm_for))
                {
                    alter_command.Add(string.Format("", dlzm_for, string.Format("")));
                }

                if (CheckField(EMS_NO, bgd_no_for))
                {
                    alter_command.Add(string.Format("", bgd_no_for, string.Format("")));
                }

                if (CheckField(EMS_NO, tdma_no_for))
                {
                    alter_command.Add(string.Format("", tdma_no_for, string.Format("")));
                }

                if (CheckField(EMS_NO, ecincd_for))
                {
                    alter_command.Add(string.Format("", ecincd_for, string.Format("")));
                }

                if (ck_o.bicode.Equals("C01"))
                {
                    // Syncronize_hf_chead_fs contributes a whole range of entries, which land
                    // after the log and the column entries, so the log stays first.
                    alter_command.AddRange(Syncronize_hf_chead_fs("出口", "ecincd", g_new, "出口"));
                }
                return alter_command;
            }
            #endregion

            // mapValueCache memoizes lookups per value, so repeated edits with the same newValue
            // query only once for the instance's lifetime. The stored table may be null, which is
            // why every later read checks for null before calling Select.
            if (!mapValueCache.ContainsKey(newValue))//缓存
            {
                mapValueCache.Add(newValue, get_VALUE_FIELD_NAMES("VALUE_FIELD_NAMES", "成品商品编码", newValue));
            }

            // ckall is filled only once, using whatever newValue the first call had. Every later
            // call reuses that same table as its history source, whatever its own newValue is.
            if (ckall == null)
            {
                ckall = get_VALUE_FIELD_NAMES("", "成品商品编码", newValue);
            }

            #region 出口保税核放单
            // Bonded release-slip edits of 成品商品编码 take their values from the mapping table for
            // newValue and return here. When no mapping rows exist, only the log is returned.
            if (IemExFlag.Equals("出口保税核放单") && paramsFieldName.Equals("成品商品编码"))
            {
                DataRow[] mapkeyDr = null;
                if (mapValueCache[newValue] != null)
                {
                    // An empty filter selects every row, and the sort string orders them by
                    // LIST_SEQ ascending, so index 0 below is the lowest sequence number.
                    mapkeyDr = mapValueCache[newValue].Select(string.Empty, "LIST_SEQ");
                }
                else
                {
                    mapkeyDr = new DataRow[0];
                }

                if (mapkeyDr == null || mapkeyDr.Length == 0)
                {
                    alter_command.Add(OperateLog.ToString());
                    return alter_command;
                }

                // Only the first row (lowest LIST_SEQ) feeds the log. Each column is appended only
                // when CheckField accepts it for this EMS_NO.
                DataRow dr = mapkeyDr[0];
                if (CheckField(EMS_NO, fpFlag_new))
                {
                    OperateLog.AppendFormat("", fpFlag_new, dr["ldlp_no"].ToString().Replace("'", "''"));
                }
                if (CheckField(EMS_NO, fpFlag_new2))
                {
                    OperateLog.AppendFormat("", fpFlag_new2, dr["gcode_no"].ToString());
                }
                if (CheckField(EMS_NO, "note"))
                {
                    OperateLog.AppendFormat("", "note", dr["note"].ToString());
                }
                if (CheckField(EMS_NO, "工厂内料号"))
                {
                    OperateLog.AppendFormat("", "工厂内料号", dr[""].ToString());
                }

                // Nothing has been added to the list on this path yet, so the log becomes its
                // single entry.
                alter_command.Add(OperateLog.ToString());
                return alter_command;
            }
            #endregion

            #region 进口
            // Import edits of the fields listed in the condition are finished inside this block.
            // Import edits of any other field fall through to the shared handling further down.
            if (IemExFlag.Equals("进口"))
            {
                if (paramsFieldName.Equals("成品商品编码") || paramsFieldName.Equals("") || paramsFieldName.Equals("") || paramsFieldName.Equals("") || paramsFieldName.Equals("工厂内料号"))
                {
                    var JK_new = (WM.PurchaseDetailDeclarationEntity)DecalarationO_new;
                    string ldlp_no = JK_new.ldlp_no;
                    string sb_ym = JK_new.sb_ym;
                    string sz = JK_new.sz;

                    // Exactly one of the four quantities takes the parsed new value, depending on
                    // the edited field. The rest keep the entity's values, so derived amounts
                    // reflect the edit. For example, editing 工厂内料号 to "13" makes tsl 13 while sl,
                    // qnt and amt stay as stored.
                    decimal tsl = paramsFieldName.Equals("工厂内料号") ? CommonFunctions.ToDecimal(g_new) : JK_new.tsl;
                    decimal sl = paramsFieldName.Equals("") ? CommonFunctions.ToDecimal(g_new) : JK_new.sl;
                    decimal qnt = paramsFieldName.Equals("") ? CommonFunctions.ToDecimal(g_new) : JK_new.qnt;
                    decimal amt = paramsFieldName.Equals("") ? CommonFunctions.ToDecimal(g_new) : JK_new.amt;

                    // Records whose sz is empty get recomputed amounts and return at once, without
                    // any mapping lookup, unless 成品商品编码 is being edited. For example, with amt
                    // 1000 and tsl 13 the rate amount is 1000 * 13 / 100 = 130.00 after
                    // RoundDecimal to 2 places.
                    if (sz.Equals("") && !paramsFieldName.Equals("成品商品编码"))
                    {
                        if (paramsFieldName.Equals("") || paramsFieldName.Equals(""))
                        {
                            OperateLog.AppendFormat("", CommonFunctions.RoundDecimal(amt * sl / 100m, 2));
                        }
                        if (paramsFieldName.Equals("") || paramsFieldName.Equals("工厂内料号"))
                        {
                            OperateLog.AppendFormat("", CommonFunctions.RoundDecimal(amt * tsl / 100m, 2));
                        }
                        alter_command.Add(OperateLog.ToString());
                        return alter_command;
                    }

                    // dtImportItems is loaded once per instance, from the first call's sb_ym and
                    // newValue. hasSynchonizeItem chooses which of the two queries fills it. A
                    // null sb_ym is treated as empty, and quotes are doubled before formatting.
                    if (dtImportItems == null)
                    {
                        if (!hasSynchonizeItem)
                        {
                            dtImportItems = GetDataTable(string.Format("", (sb_ym ?? string.Empty).Replace("'", "''"), newValue.Replace("'", "''")));
                        }
                        else
                        {
                            dtImportItems = GetDataTable(string.Format("", (sb_ym ?? string.Empty).Replace("'", "''"), newValue.Replace("'", "''")));
                        }
                    }

                    DataRow itemRow = null;
                    // Only the first matching item row is used. When none match, no mapping is
                    // attempted and just the log is returned below.
                    DataRow[] itemRows = dtImportItems.Select(string.Format("", ldlp_no));
                    if (itemRows.Length > 0)
                    {
                        itemRow = itemRows[0];
                        DataRow mapRow = null;
                        // The first choice is a mapping row for newValue whose VALUE_FIELD_VALUE
                        // equals the item's value. If there is none, the history table is
                        // consulted instead.
                        DataRow[] mapRows = mapValueCache[newValue] != null ? mapValueCache[newValue].Select(string.Format("VALUE_FIELD_VALUE = '{0}'", itemRow[""])) : new DataRow[0];
                        if (mapRows.Length > 0)
                        {
                            mapRow = mapRows[0];
                        }
                        else
                        {
                            // When both identifying columns of the item row are empty, the method
                            // returns null rather than a list, so callers must test for null.
                            if (string.IsNullOrEmpty(itemRow[""].ToString()) && string.IsNullOrEmpty(itemRow[""].ToString()))
                            {
                                return null;
                            }

                            var filter = new StringBuilder();
                            // The filter uses the first identifying column when it is set and the
                            // second only as a fallback. It then adds a condition on the edited
                            // field and newValue.
                            if (!string.IsNullOrEmpty(itemRow[""].ToString()))
                            {
                                filter.AppendFormat("", itemRow[""]);
                            }
                            else
                            {
                                filter.AppendFormat("", itemRow[""]);
                            }
                            filter.AppendFormat("", paramsFieldName, newValue);

                            // The first history match supplies an alternative cache key. That key
                            // is memoized the same way as newValue before its mapping table is
                            // searched for the item's value.
                            DataRow[] historyRows = ckall.Select(filter.ToString());
                            if (historyRows.Length != 0)
                            {
                                string historyValue = historyRows[0][""].ToString();
                                if (!mapValueCache.ContainsKey(historyValue))
                                {
                                    mapValueCache.Add(historyValue, get_VALUE_FIELD_NAMES("VALUE_FIELD_NAMES", "成品商品编码", historyValue));
                                }
                                DataRow[] historyMapRows = mapValueCache[historyValue] != null ? mapValueCache[historyValue].Select(string.Format("VALUE_FIELD_VALUE = '{0}'", itemRow[""])) : new DataRow[0];
                                if (historyMapRows.Length > 0)
                                {
                                    mapRow = historyMapRows[0];
                                }
                            }
                        }

                        // Without a mapping row from either source, the method goes straight to
                        // returning the bare log.
                        if (mapRow != null)
                        {
                            if (paramsFieldName.Equals("成品商品编码"))
                            {
                                // A record whose sz is "他法" may not be mapped to a row of a
                                // different kind, so such an edit throws and no entries are
                                // returned.
                                if (sz.Equals("他法") && !mapRow[""].Equals("他法"))
                                {
                                    throw new NotImplementedException("");
                                }
                                if (CheckField(EMS_NO, fpFlag_new))
                                {
                                    OperateLog.AppendFormat("", fpFlag_new, mapRow["ldlp_no"].ToString().Replace("'", "''"));
                                }
                                if (CheckField(EMS_NO, fpFlag_new2))
                                {
                                    OperateLog.AppendFormat("", fpFlag_new2, mapRow["gcode_no"].ToString());
                                }
                                // The extra note and 工厂内料号 entries are written only for records
                                // whose sz is empty. "他法" records get just the two
                                // CheckField-gated columns above.
                                if (sz.Equals(""))
                                {
                                    if (CheckField(EMS_NO, ""))
                                    {
                                        OperateLog.AppendFormat("", "", mapRow["note"].ToString());
                                    }
                                    if (CheckField(EMS_NO, "工厂内料号"))
                                    {
                                        OperateLog.AppendFormat("", "工厂内料号", mapRow[""].ToString());
                                    }
                                    OperateLog.AppendFormat("", mapRow["note"].ToString());
                                    OperateLog.AppendFormat("", mapRow[""].ToString());
                                }
                            }
                            else if (sz.Equals("他法"))
                            {
                                // For "他法" records, sl is matched against two mapping columns in
                                // turn to choose the base for the total. The first match
                                // multiplies by qnt, for example 50 * 2.5 = 125.00. The second
                                // multiplies by amt. If neither matches, the method throws.
                                if (sl == CommonFunctions.ToDecimal(mapRow[""].ToString()))
                                {
                                    OperateLog.AppendFormat("", sl);
                                    OperateLog.AppendFormat("", CommonFunctions.RoundDecimal(qnt * sl, 2));
                                    OperateLog.AppendFormat("", CommonFunctions.RoundDecimal(qnt * sl, 2));
                                }
                                else if (sl == CommonFunctions.ToDecimal(mapRow[""].ToString()))
                                {
                                    OperateLog.AppendFormat("", sl);
                                    OperateLog.AppendFormat("", CommonFunctions.RoundDecimal(amt * sl, 2));
                                    OperateLog.AppendFormat("", CommonFunctions.RoundDecimal(amt * sl, 2));
                                }
                                else
                                {
                                    throw new NotImplementedException("");
                                }
                            }
                        }
                    }

                    // Every import path that reaches here returns the log as its only entry.
                    alter_command.Add(OperateLog.ToString());
                    return alter_command;
                }
            }
            #endregion

            #region 全局参数
            // From here on, the lookups key on values taken from the record. note is its lj_date
            // as text, and dlzm_key and ImgBillNo feed the history fallback. For flags not listed,
            // all three stay empty, which later makes the history fallback return null.
            string note = string.Empty;
            string dlzm_key = string.Empty;
            string ImgBillNo = string.Empty;

            switch (IemExFlag)
            {
                case "出口":
                    note = ((SC.hwcksb_info)DecalarationO_new).lj_date.ToString();
                    dlzm_key = ((SC.hwcksb_info)DecalarationO_new).dlzm_no;
                    ImgBillNo = ((SC.hwcksb_info)DecalarationO_new).bgd_no;
                    break;
                case "":
                    note = ((WM.ExportDetailDeclarationEntity)DecalarationO_new).lj_date.ToString();
                    dlzm_key = ((WM.ExportDetailDeclarationEntity)DecalarationO_new).dlzm_no;
                    ImgBillNo = ((WM.ExportDetailDeclarationEntity)DecalarationO_new).bgd_no;
                    break;
                case "出口保税核放单":
                    // Release-slip records reach this point only for fields other than 成品商品编码. The
                    // concrete entity type to cast to depends on the declare-system setting, so
                    // passing the other type would throw InvalidCastException.
                    if (GlobalSystemParam.CurrentSBVersionType.Equals(CommonEnum.DeclareSystemType.SC))
                    {
                        note = ((SC.cmdy_info)DecalarationO_new).lj_date.ToString();
                        dlzm_key = ((SC.cmdy_info)DecalarationO_new).dlzm_no;
                        ImgBillNo = ((SC.cmdy_info)DecalarationO_new).bgd_no;
                    }
                    else
                    {
                        note = ((WM.cmdy_info)DecalarationO_new).lj_date.ToString();
                        dlzm_key = ((WM.cmdy_info)DecalarationO_new).dlzm_no;
                        ImgBillNo = ((WM.cmdy_info)DecalarationO_new).bgd_no;
                    }
                    break;
                default:
                    note = string.Empty;
                    break;
            }
            #endregion

            if (paramsFieldName.Equals(""))
            {
                var LogTeXT = "出口报关单";
                bool banqu = false;
                DataRow FindListDataRow = null;
                // The mapping row is the first one in newValue's table whose VALUE_FIELD_VALUE
                // equals note. Without a match, nothing is appended and just the log is returned.
                var DataRows = mapValueCache[newValue] != null ? mapValueCache[newValue].Select(string.Format("VALUE_FIELD_VALUE = '{0}'", note)) : new DataRow[0];
                if (DataRows.Length > 0)
                {
                    FindListDataRow = DataRows[0];
                    banqu = true;
                }
                if (banqu)
                {
                    if (CheckField(EMS_NO, LogTeXT))
                    {
                        OperateLog.AppendFormat("", LogTeXT, FindListDataRow["ldlp_no"].ToString().Replace("'", "''"));
                    }
                    if (CheckField(EMS_NO, "商品序号"))
                    {
                        OperateLog.AppendFormat("", "商品序号", FindListDataRow[""].ToString());
                    }
                }
            }
            else
            {
                DataRow queryRow = null;
                bool found = false;
                // Same lookup as above: the first row of newValue's table whose VALUE_FIELD_VALUE
                // equals note decides between direct filling and the history fallback.
                DataRow[] queryp = mapValueCache[newValue] != null ? mapValueCache[newValue].Select(string.Format("VALUE_FIELD_VALUE = '{0}'", note)) : new DataRow[0];
                if (queryp.Length > 0)
                {
                    queryRow = queryp[0];
                    found = true;
                }

                if (found)
                {
                    string fpFlag_for = "tdma_no";
                    string fpFlag_for2 = "ecincd";
                    string fpFlag_for3 = "";

                    // dtExistsitems acts as the list of columns available for this record. A
                    // column's entry is appended only when at least one row in it matches.
                    if (dtExistsitems.Select(string.Format("", fpFlag_new)).Count() > 0)
                    {
                        OperateLog.AppendFormat("", fpFlag_new, queryRow["ldlp_no"].ToString().Replace("'", "''"));
                    }
                    if (dtExistsitems.Select(string.Format("", "gcode_no")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "gcode_no", queryRow["gcode_no"].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", "note")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "note", queryRow["note"].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", "")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "", queryRow["note"].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", "工厂内料号")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "工厂内料号", queryRow[""].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", fpFlag_for)).Count() > 0)
                    {
                        OperateLog.AppendFormat("", fpFlag_for, queryRow["note"], queryRow[""]);
                    }
                    if (dtExistsitems.Select(string.Format("", fpFlag_for2)).Count() > 0)
                    {
                        // EMS_NO decides which mapping column supplies the ecincd value. The two
                        // calls differ only in that column.
                        if (EMS_NO.Equals("") || EMS_NO.Equals("") || EMS_NO.Equals(""))
                        {
                            OperateLog.AppendFormat("", fpFlag_for2, queryRow[""]);
                        }
                        else
                        {
                            OperateLog.AppendFormat("", fpFlag_for2, queryRow[""]);
                        }
                    }
                    if (dtExistsitems.Select(string.Format("", fpFlag_for3)).Count() > 0)
                    {
                        OperateLog.AppendFormat("", fpFlag_for3, queryRow["note"]);
                    }
                    // Two further columns are written only when the caller asked for contained
                    // updates.
                    if (isUpdateContains)
                    {
                        if (dtExistsitems.Select(string.Format("", "")).Count() > 0)
                        {
                            OperateLog.AppendFormat("", "", queryRow["成品商品编码"].ToString());
                        }
                        if (dtExistsitems.Select(string.Format("", "")).Count() > 0)
                        {
                            OperateLog.AppendFormat("", "", queryRow["ldlp_no"].ToString().Replace("'", "''"));
                        }
                    }
                }
                else
                {
                    string fpFlag_for = "tdma_no";
                    string fpFlag_for2 = "ecincd";
                    string fpFlag_for3 = "";

                    // With no direct mapping, a history lookup needs dlzm_key or ImgBillNo. If
                    // both are empty, the method returns null instead of a list.
                    if (string.IsNullOrEmpty(dlzm_key) && string.IsNullOrEmpty(ImgBillNo))
                    {
                        return null;
                    }

                    var filter = new StringBuilder();
                    if (!string.IsNullOrEmpty(dlzm_key))
                    {
                        filter.AppendFormat("", dlzm_key);
                    }
                    else
                    {
                        filter.AppendFormat("", ImgBillNo);
                    }
                    // Unlike the import branch, this filter matches the edited field against
                    // g_new, with quotes doubled, rather than against newValue.
                    filter.AppendFormat("", paramsFieldName, g_new.Replace("'", "''"));

                    DataRow[] historyRows = ckall.Select(filter.ToString());
                    if (historyRows == null || historyRows.Length == 0)
                    {
                        return null;
                    }

                    // The last history row is used here, whereas the import branch takes the
                    // first. When several rows match, the newest in table order wins.
                    DataRow lastRow = historyRows.Last();
                    string historyValue = lastRow[""].ToString();
                    DataRow DataRow = null;
                    if (!mapValueCache.ContainsKey(historyValue))
                    {
                        mapValueCache.Add(historyValue, get_VALUE_FIELD_NAMES("VALUE_FIELD_NAMES", "成品商品编码", historyValue));
                    }
                    DataRow[] historyMapRows = mapValueCache[historyValue] != null ? mapValueCache[historyValue].Select(string.Format("VALUE_FIELD_VALUE = '{0}'", note)) : new DataRow[0];
                    if (historyMapRows.Length > 0)
                    {
                        DataRow = historyMapRows[0];
                    }
                    // If the history value has no mapping row for note, the result is null rather
                    // than a bare log.
                    if (DataRow == null)
                    {
                        return null;
                    }

                    if (dtExistsitems.Select(string.Format("", "ldlp_no")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "ldlp_no", DataRow["ldlp_no"].ToString().Replace("'", "''"));
                    }
                    if (dtExistsitems.Select(string.Format("", "gcode_no")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "gcode_no", DataRow["gcode_no"].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", "note")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "note", DataRow["note"].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", "工厂内料号")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "工厂内料号", DataRow[""].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", "")).Count() > 0)
                    {
                        OperateLog.AppendFormat("", "", DataRow["note"].ToString());
                    }
                    if (dtExistsitems.Select(string.Format("", fpFlag_for)).Count() > 0)
                    {
                        OperateLog.AppendFormat("", fpFlag_for, DataRow["note"], DataRow[""]);
                    }
                    if (dtExistsitems.Select(string.Format("", fpFlag_for2)).Count() > 0)
                    {
                        if (EMS_NO.Equals("") || EMS_NO.Equals("") || EMS_NO.Equals(""))
                        {
                            OperateLog.AppendFormat("", fpFlag_for2, DataRow[""]);
                        }
                        else
                        {
                            OperateLog.AppendFormat("", fpFlag_for2, DataRow[""]);
                        }
                    }
                    if (dtExistsitems.Select(string.Format("", fpFlag_for3)).Count() > 0)
                    {
                        OperateLog.AppendFormat("", fpFlag_for3, DataRow["note"]);
                    }
                    if (isUpdateContains)
                    {
                        if (dtExistsitems.Select(string.Format("", "")).Count() > 0)
                        {
                            OperateLog.AppendFormat("", "", DataRow["成品商品编码"].ToString());
                        }
                        if (dtExistsitems.Select(string.Format("", "")).Count() > 0)
                        {
                            OperateLog.AppendFormat("", "", DataRow["ldlp_no"].ToString().Replace("'", "''"));
                        }
                    }
                }
            }

            // No entries were added on these paths, so inserting at index 0 leaves the log as the
            // first and only entry, matching the other branches.
            alter_command.Insert(0, OperateLog.ToString());
            return alter_command;
        }
    }
}
