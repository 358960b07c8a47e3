/*
 * Gathers declaration tables into one DataSet for a given sb_ym and sb_pc, and supplies the
 * counting, status and copy statements around that work. Get_SB_DSWM walks a list of DeclareWM
 * items. For each flagged item it loads the table through Get_ds_sbWM or query.GetSqlstrWMArg,
 * records the row count in Num, applies per-table row rules and merges the table into the result
 * under its own name. The other methods each build one SQL string from CryptoHelpers.DecryptString
 * fragments plus caller values and run it through dataOperate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using CryptoUtilities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        #region 报检单或报检汇总单的表名取得
        /// <summary>
        /// 报检单或报检汇总单的表名取得
        /// </summary> 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_SB_DSWM(string sb_ym, string sb_pc, List<DeclareWM> listDec, params string[] pArg)
        {
            // Tables are merged into this DataSet in list order, so a later item can inspect what
            // earlier items placed here.
            DataSet result = new DataSet();

            try
            {

                bool Num0 = false;
                foreach (var item in listDec)
                {
                    // Num0 captures whether the caller gave the item a negative Num before Num is
                    // overwritten by a fresh count. Such an item keeps its table but loses every
                    // row further down.
                    Num0 = item.Num < 0;
                    // Items with ScFlag false are not reloaded, yet the steps below still read
                    // item.Ds.Tables[0], so those items must already carry a DataSet with at least
                    // one table.
                    if (item.ScFlag)
                    {
                        if (item.TabName != "GALDENIX_IMP_T_E_BD_F_BASE" && item.TabName != "GALDENIX_IMP_T_E_BD_F_CMDY")
                        {
                            // dsArg is a fresh DataSet handed to Get_ds_sbWM by reference. filt is
                            // the first string from GetConditions, and pArg becomes ldlp_no, so
                            // pArg needs at least one element for the table names Get_ds_sbWM
                            // knows.
                            DataSet dsArg = new DataSet();

                            //把参数作为where条件执行
                            item.Ds = Get_ds_sbWM(item.TabName, sb_ym, sb_pc, ref dsArg, GetConditions(string.Format("{0}", CryptoHelpers.DecryptString(55344)))[0], pArg);

                            // The table is renamed to TabName because Merge matches tables by
                            // name, and renaming keeps each item's rows in a table of their own.
                            item.Num = item.Ds.Tables[0].Rows.Count;
                            item.Ds.Tables[0].TableName = item.TabName;

                        }
                        else
                        {
                            // The two GALDENIX tables are read through GetSqlstrWMArg with _WM
                            // removed from the name. s2 carries the F_CPCODE/F_ZGDW_BABH filter on
                            // sb_ym and sb_pc and is used only to derive Num.
                            string s2 = query.GetSqlstrWMArg(item.TabName.Replace("_WM", ""),
                                                             " Where F_CPCODE= '" + sb_ym + "' and F_ZGDW_BABH= '" + sb_pc + "'", true);
                            item.Ds = dataOperate.Query(query.GetSqlstrWMArg(item.TabName.Replace("_WM", ""), " GROUP BY CPCode", true));

                            item.Num = dataOperate.GetDataAmount(s2.Substring(s2.ToUpper().IndexOf("GROUP BY") + 4));
                            item.Ds.Tables[0].TableName = item.TabName;

                        }
                    }

                    // Clearing rows keeps the columns, so a negative Num still contributes an
                    // empty table to the merge.
                    if (Num0)
                    {
                        item.Ds.Tables[0].Rows.Clear();
                        item.Num = 0;
                    }

                    // This rule writes to the first row only and needs that row to exist; an empty
                    // table here throws IndexOutOfRangeException.
                    if (item.DbfName == "P51" && DeclarationMode == "F_YSB" && SbType != CommonEnum.SbType.Sbsumm_macao)
                    {
                        item.Ds.Tables[0].Rows[0]["F_SCANFILENO"] = "";
                    }

                    // DbfName is wrapped in pipes and looked up in the pipe-delimited list text.
                    // Matching tables get F_EntOBoolFlag = '1' in every loaded row, and the stored
                    // table is updated through Upd_tab_zgrd.
                    if ("GALDENIX_IMP_T_E_BD_F_CPJH|GALDENIX_IMP_T_E_BD_F_CPJH_EXP|".Contains("|" + item.DbfName + "|"))
                    {
                        foreach (DataRow dr in item.Ds.Tables[0].Rows)
                        {
                            dr["F_EntOBoolFlag"] = "1";
                        }
                        Upd_tab_zgrd(item.TabName, "F_EntOBoolFlag", "1", "");
                    }
                    // The SBBG tables get the same in-memory flag except under Sbsumm_macao_exp.
                    // The stored rows are updated through Upd_cmdy_flag, which receives sb_ym and
                    // sb_pc.
                    if ("GALDENIX_IMP_T_E_BD_F_SBBG|GALDENIX_IMP_T_E_BD_F_SBBG_EXP|".Contains("|" + item.DbfName + "|")
                        && SbType != CommonEnum.SbType.Sbsumm_macao_exp)
                    {
                        foreach (DataRow dr in item.Ds.Tables[0].Rows)
                        {
                            dr["F_EntOBoolFlag"] = "1";
                        }
                        Upd_cmdy_flag(item.TabName, sb_ym, sb_pc);
                    }
                    // These rows are cleared only when the DEC table is already in the result with
                    // zero rows. That depends on the DEC item coming earlier in listDec.
                    if (item.TabName == "GALDENIX_IMP_T_E_BD_F_INNER_DEC" || item.TabName == "GALDENIX_IMP_T_E_BD_F_COST" || item.TabName == "GALDENIX_IMP_T_E_BD_F_COST_DEMO")
                    {
                        if (result.Tables.Contains("GALDENIX_IMP_T_E_BD_F_DEC") && result.Tables["GALDENIX_IMP_T_E_BD_F_DEC"].Rows.Count == 0)
                        {
                            item.Ds.Tables[0].Rows.Clear();
                        }
                    }

                    // Only items with ScFlag set reach the result, although the row rules above
                    // also ran on the DataSets of unflagged items.
                    if (item.ScFlag)
                    {
                        result.Merge(item.Ds.Tables[0]);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }


        #endregion

        #region 业务表CPINFO中的关联编码获取
        /// <summary>
        /// 业务表CPINFO中的关联编码获取
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CpinfoFlag()
        {
            string _cpCode = string.Empty;
            // The query runs before the try block, so if Query throws there is nothing to dispose.
            DataSet ds_cp = dataOperate.Query(CryptoHelpers.DecryptString(28066));
            try
            {
                if (ds_cp != null && ds_cp.Tables.Count > 0 && ds_cp.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds_cp.Tables[0].Rows[0];
                    // The code is stored in _Cpcode before any check, so the field holds it even
                    // when a fallback column is returned. A DBNull value reads as an empty string
                    // through ToString().
                    _Cpcode = _cpCode = row[CryptoHelpers.DecryptString(45088)].ToString();

                    if (string.IsNullOrEmpty(_cpCode))
                    {
                        return row[CryptoHelpers.DecryptString(28126)].ToString();
                    }

                    // Only the first character is tested. If it equals either of two fixed values,
                    // the fallback column of the same row is returned instead of the code.
                    string firstChar = _cpCode.Substring(0, 1);
                    if (firstChar == CryptoHelpers.DecryptString(29904) || firstChar == CryptoHelpers.DecryptString(55620))
                    {
                        return row[CryptoHelpers.DecryptString(28126)].ToString();
                    }

                    return _cpCode;
                }
            }
            finally
            {
                if (ds_cp != null)
                {
                    ds_cp.Dispose();
                }
            }

            return "";
        }

        #endregion

        #region 是否需要审核环节导出EDI报文
        /// <summary>
        ///  是否需要审核环节导出EDI报文
        /// </summary>
        /// <returns>存在符合条件的记录时返回true</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool get_sb_qual_bool(string tssbTab, string tsjhTab, string tssbQualf, string tssbQuals, params string[] ldlp_no)
        {
            int v_count = 0;

            // Counting happens only when both table names equal fixed values. For any other pair,
            // v_count stays 0 and the method returns false without querying.
            if (tssbTab == CryptoHelpers.DecryptString(44454) && tsjhTab == CryptoHelpers.DecryptString(44502))
            {
                // The total sums two counts on tsjhTab for one column with two values, one on
                // tssbTab with tssbQualf as the column and tssbQuals as the value, and one count
                // through cjdl_clde_zssb with an empty filter. Any nonzero total yields true.
                v_count += Check_sb_count(tsjhTab, CryptoHelpers.DecryptString(55626), CryptoHelpers.DecryptString(55634));
                v_count += Check_sb_count(tsjhTab, CryptoHelpers.DecryptString(55626), CryptoHelpers.DecryptString(55640));
                v_count += Check_sb_count(tssbTab, tssbQualf, tssbQuals);
                v_count += cjdl_clde_zssb(tssbTab, "");
            }

            if (v_count == 0)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region 检查tabname中符合条件的记录条数
        /// <summary>
        /// 检查tabname中符合条件的记录条数
        /// </summary>
        /// <param name="tabname">表名称</param>
        /// <param name="colname">字段名称</param>
        /// <param name="colvalue">字段要检查的值</param>
        /// <returns>符合条件的记录条数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Check_sb_count(string tabname, string colname, params string[] colvalue)
        {
            // A condition is added only when a first value is given and is non-null. The closing
            // fragment depends on the part of tabname after the first separator: IndexOf returns
            // -1 when the separator is absent, and -1 + 1 = 0 makes Substring(0) compare the whole
            // name.
            string _Sql = CryptoHelpers.DecryptString(55646) + tabname
                          + (colvalue.Length == 0 || colvalue[0] == null
                                 ? ""
                                 : CryptoHelpers.DecryptString(30636) + colname + CryptoHelpers.DecryptString(44396) + colvalue[0]
                                   + (tabname.Substring(tabname.IndexOf(CryptoHelpers.DecryptString(29652)) + 1) == CryptoHelpers.DecryptString(55692)
                                          ? CryptoHelpers.DecryptString(55704)
                                          : CryptoHelpers.DecryptString(1654)));

            // A second value is appended after its own fragment, and values beyond the second are
            // ignored.
            if (colvalue != null && colvalue.Length >= 2)
            {
                _Sql = _Sql + CryptoHelpers.DecryptString(31192) + colvalue[1];
            }

            return dataOperate.ExecuteSql(_Sql);
        }

        #endregion

        #region 检查TABNAME中符合条件的记录条数
        /// <summary>
        /// 检查TABNAME中符合条件的记录条数
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="filt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int cjdl_clde_zssb(string tabname, string filt = "")
        {
            // tabname is joined in before string.Format runs, so a brace in the table name would
            // be parsed as format syntax. filt fills the fragment's format item.
            string _Sql = CryptoHelpers.DecryptString(55646) + tabname + CryptoHelpers.DecryptString(55774);

            _Sql = string.Format(_Sql, filt);
            return dataOperate.ExecuteSql(_Sql);
        }
        #endregion

        #region 当前情况下获取需要查询的记录数
        /// <summary>
        /// 当前情况下获取需要查询的记录数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Get_tab_count(string tabName, string args = "")
        {
            string _Sql = CryptoHelpers.DecryptString(55646) + tabName;

            // A null args is not equal to the empty string, so the condition fragment is then
            // appended with nothing after it.
            if (args != "")
            {
                _Sql = _Sql + CryptoHelpers.DecryptString(30636) + args;
            }

            return dataOperate.ExecuteSql(_Sql);
        }
        #endregion

        #region 更新系统配置表数据
        /// <summary>
        /// 更新系统配置表数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSysInfoYsb(string sb_ym, string args = "")
        {
            string _Sql = CryptoHelpers.DecryptString(56028) + sb_ym + CryptoHelpers.DecryptString(1654);

            if (args != "")
            {
                _Sql = _Sql + CryptoHelpers.DecryptString(56198) + args + CryptoHelpers.DecryptString(1654);
            }

            dataOperate.ExecuteSql(_Sql);
        }

        #endregion

        #region 插入申报数据修改后的数据进报检数据表
        /// <summary>
        /// 插入申报数据修改后的数据进报检数据表
        /// </summary>
        /// <param name="tabSB"></param>
        /// <param name="tabYSB"></param>
        /// <param name="sb_pc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void insert_sb_ysb(string tabSB, string tabYSB, string sb_pc)
        {
            StringBuilder _Sql = new StringBuilder();
            // tab_Name is the part of tabYSB before the first separator. Without that separator,
            // IndexOf returns -1 and Substring(0, -1) throws ArgumentOutOfRangeException.
            string tab_Name = tabYSB.Substring(0, tabYSB.IndexOf(CryptoHelpers.DecryptString(29652)));

            // Each recognised prefix builds two statements sent as one batch: the first uses
            // sb_pc, and the second joins tabYSB and tabSB. An unrecognised prefix leaves the
            // builder empty.
            if (tab_Name == CryptoHelpers.DecryptString(56216))
            {
                _Sql.Append(CryptoHelpers.DecryptString(56280) + sb_pc + CryptoHelpers.DecryptString(56342));
                _Sql.Append(CryptoHelpers.DecryptString(30566) + tabYSB + CryptoHelpers.DecryptString(56552) + tabSB + CryptoHelpers.DecryptString(56586));
            }
            else if (tab_Name == CryptoHelpers.DecryptString(56232))
            {
                _Sql.Append(CryptoHelpers.DecryptString(56692) + sb_pc + CryptoHelpers.DecryptString(56754));
                _Sql.Append(CryptoHelpers.DecryptString(30566) + tabYSB + CryptoHelpers.DecryptString(56552) + tabSB + CryptoHelpers.DecryptString(56964));
            }
            else if (tab_Name == CryptoHelpers.DecryptString(56248))
            {
                _Sql.Append(CryptoHelpers.DecryptString(57070) + sb_pc + CryptoHelpers.DecryptString(57132));
                _Sql.Append(CryptoHelpers.DecryptString(30566) + tabYSB + CryptoHelpers.DecryptString(56552) + tabSB + CryptoHelpers.DecryptString(57342));
            }
            else if (tab_Name == CryptoHelpers.DecryptString(56264))
            {
                _Sql.Append(CryptoHelpers.DecryptString(57448) + sb_pc + CryptoHelpers.DecryptString(57510));
                _Sql.Append(CryptoHelpers.DecryptString(30566) + tabYSB + CryptoHelpers.DecryptString(56552) + tabSB + CryptoHelpers.DecryptString(57720));
            }

            dataOperate.ExecuteSql(_Sql.ToString());
        }


        #endregion

        #region 更新申报年月批次号

        /// <summary>
        /// 更新申报年月批次号
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">批次号</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSbYmPcMt(string sb_ym, string sb_pc)
        {
            StringBuilder _Sql = new StringBuilder();
            // Each of the four templates is filled with sb_ym as {0} and sb_pc as {1}. The
            // statements are concatenated and sent in one call, so they run in this order.
            _Sql.Append(string.Format(CryptoHelpers.DecryptString(57826), sb_ym, sb_pc));
            _Sql.Append(string.Format(CryptoHelpers.DecryptString(58086), sb_ym, sb_pc));
            _Sql.Append(string.Format(CryptoHelpers.DecryptString(58346), sb_ym, sb_pc));
            _Sql.Append(string.Format(CryptoHelpers.DecryptString(58606), sb_ym, sb_pc));
            dataOperate.ExecuteSql(_Sql.ToString());
        }
        #endregion

        #region 修改申报状态
        /// <summary>
        /// 修改申报状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateBgdSbzt(string sbzt, string tabName, string sbflag, string sbYm, string sbPc = "")
        {
            string _Sql = CryptoHelpers.DecryptString(58866);

            if (!string.IsNullOrEmpty(sbYm))
            {
                // The sbYm and sbPc conditions are added only for non-empty values. Both are
                // joined in before the final Format, so a brace in either would be parsed as
                // format syntax.
                _Sql = _Sql + CryptoHelpers.DecryptString(59126) + sbYm + CryptoHelpers.DecryptString(734);
            }

            if (!string.IsNullOrEmpty(sbPc))
            {
                _Sql = _Sql + CryptoHelpers.DecryptString(59156) + sbPc + CryptoHelpers.DecryptString(734);
            }

            _Sql = _Sql + CryptoHelpers.DecryptString(59186);

            // The assembled template receives sbzt as {0}, tabName as {1} and sbflag as {2}.
            dataOperate.ExecuteSql(string.Format(_Sql, sbzt, tabName, sbflag));
        }
        #endregion

    }
}
