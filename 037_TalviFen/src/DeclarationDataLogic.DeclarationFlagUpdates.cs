/*
 * Marks monthly declaration records as filed and, for one declaration category, computes a clamped
 * sales ratio and stores it in jhjkck.jlb_afb. jlsbData_cl walks BB for the period SbYm and
 * collects one status UPDATE per entry from Upd_sbflag. All of these run together in a single
 * OperDB.ExcuteSql call at the end. For category 350 entries with rows, it reads figures through
 * Get_jhjkck, derives the ratio, then calls Upd_jlbafb when a row for the period exists or
 * Ins_jlbafb otherwise. Values pass through ToSqlText before concatenation, and ratio write
 * failures go into the caller's message instead of stopping the loop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;
using EvmeBex;
using static Entities.PlatFormEntities.SystemInfoEntities;


namespace TalviFen
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 计算国税申报数据，并插入相应更新纳税状态
        /// </summary>
        public void jlsbData_cl(StringBuilder message)
        {
            string strYM = SbYm;
            List<string> strBB = new List<string>();
            foreach (Declare t in BB)
            {
                // Entries of category 300 get neither a status update nor a ratio.
                if (t.nsrlb != "300")
                {
                    // The entry's category is passed as the table name, and
                    // SystemInfoEntitiesInfo.Nsrlb as the category. The statement is only
                    // collected here, so status updates run after every ratio write.
                    strBB.Add(Upd_sbflag(strYM, SystemInfoEntitiesInfo.Nsrlb, t.nsrlb));

                    if (t.nsrlb == "350" && t.RowCount > 0)//存在成品销售申报批次,计算增值率
                    {
                        DataSet dataSet = new DataSet();
                        decimal cpxsysc = 0;//取某月成品销售额
                        decimal jxcjcs = 0;//取某月进销存成本数
                        decimal cpxsl = 0;//成品销售率  
                        using (dataSet = Get_jhjkck(t.nsrlb, strYM))
                        {
                            // When no row comes back both figures stay 0, the ratio block is
                            // skipped, and 0 is still written for the period.
                            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
                            {
                                cpxsysc = decimal.Parse(ETRIMP_BusinessLogic.CommonUtil.GetBaseValue(dataSet.Tables[0].Rows[0], "jj_je_y_gdzctz").ToString());

                                jxcjcs = decimal.Parse(ETRIMP_BusinessLogic.CommonUtil.GetBaseValue(dataSet.Tables[0].Rows[0], "jj_je_y_gdzctz").ToString());
                            }
                            // A zero or negative divisor skips the division, avoiding
                            // DivideByZeroException, and leaves cpxsl at 0.
                            if (jxcjcs > 0)
                            {
                                // The quotient is scaled by 100, clamped into 0..0.9 and rounded
                                // to five places. For example 1/400*100 = 0.25 stays 0.25, while
                                // 3/2*100 = 150 becomes 0.9.
                                cpxsl = (cpxsysc / jxcjcs) * 100;

                                if (cpxsl < decimal.Parse("0"))
                                {
                                    cpxsl = decimal.Parse("0");
                                }
                                if (cpxsl > decimal.Parse("0.9"))
                                {
                                    cpxsl = decimal.Parse("0.9");
                                }

                                cpxsl = Math.Round(cpxsl, 5, MidpointRounding.AwayFromZero);
                            }
                        }
                        // Any jlb_afb row already holding this period selects the update path;
                        // otherwise a new row tagged with note 201 is inserted.
                        if (OperDB.ExistDataBy_SqlCommand("jhjkck", string.Concat(" select 1 from jhjkck.jlb_afb where  ym_col_value='", ToSqlText(strYM), "'")) > 0)
                        {
                            try
                            {
                                // The update matches both the period and note 201, so rows for
                                // this period carrying another note are left unchanged.
                                Upd_jlbafb(strYM, cpxsl.ToString(), "201");
                            }
                            catch (Exception ex)
                            {
                                // The exception is recorded only as a message line, and the loop
                                // goes on with the next entry.
                                message.AppendLine("计算国税成品销售申报批次--更新计算结果错误！");
                            }
                        }
                        else
                        {
                            try
                            {
                                Ins_jlbafb(strYM, cpxsl.ToString(), "201");
                            }
                            catch (Exception ex)
                            {
                                message.AppendLine("计算国税成品销售申报批次--保存计算结果错误！");
                            }
                        }
                    }
                }
            }
            OperDB.ExcuteSql(strBB);
        }


        #region  更新或插入申报
        /// <summary>
        /// 更新国税月份申报状态
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="nsrlb"></param>
        /// <param name="tabName"></param>
        public string Upd_sbflag(string sb_ym, string nsrlb, string tabName)
        {
            string sql = string.Empty;
            // CG8XSESB1 is always set to 1. CG9XSESB1 under category CGX0XSESB2GS is set to 2 but
            // keeps rows already at 1. Any other table is set to 2 for the whole period.
            if (tabName == "CG8XSESB1")
            {
                string[] updcuset = new string[5];
                updcuset[0] = " update Cuset.";
                // The table name is concatenated without ToSqlText, so it has to be a plain
                // identifier.
                updcuset[1] = tabName;
                updcuset[2] = " set sb_flag='1' where Sb_Ym='";
                updcuset[3] = ToSqlText(sb_ym);
                updcuset[4] = "' ";
                sql = string.Concat(updcuset);
            }
            else if (tabName == "CG9XSESB1" && nsrlb == "CGX0XSESB2GS")
            {
                string[] updNsrlb = new string[5];
                updNsrlb[0] = " update Cuset.";
                updNsrlb[1] = tabName;
                updNsrlb[2] = " set sb_flag='2' where Sb_Ym='";
                updNsrlb[3] = ToSqlText(sb_ym);
                updNsrlb[4] = "' and sb_flag<>'1' ";
                sql = string.Concat(updNsrlb);
            }
            else
            {
                string[] updOther = new string[5];
                updOther[0] = " update Cuset.";
                updOther[1] = tabName;
                updOther[2] = " set sb_flag='2' where Sb_Ym='";
                updOther[3] = ToSqlText(sb_ym);
                updOther[4] = "' ";
                sql = string.Concat(updOther);
                sql = string.Concat(sql, string.Empty);
            }
            return sql;
        }

        /// <summary>
        /// 更新国税比例
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="jhfpl"></param>
        /// <param name="note"></param>
        public void Upd_jlbafb(string sb_ym, string jhfpl, string note)
        {
            string[] sqlcu = new string[7];
            // The ratio text replaces ym_a_value only on rows matching both note and period; no
            // row is added when none match.
            sqlcu[0] = " update jhjkck.jlb_afb set ym_a_value='";
            sqlcu[1] = ToSqlText(jhfpl);
            sqlcu[2] = "' where note='";
            sqlcu[3] = ToSqlText(note);
            sqlcu[4] = "' and ym_col_value='";
            sqlcu[5] = ToSqlText(sb_ym);
            sqlcu[6] = "'";

            string sql = string.Concat(sqlcu);
            OperDB.ExcuteSql(sql);
        }

        /// <summary>
        /// 插入国税比例
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="jhfpl"></param>
        /// <param name="note"></param>
        public void Ins_jlbafb(string sb_ym, string jhfpl, string note)
        {
            StringBuilder sql = new StringBuilder("insert into jhjkck.jlb_afb(");

            sql.Append("ym_b_value,");
            sql.Append("ym_col_value,");
            sql.Append("ym_a_value,note)");
            sql.Append(" values('");

            // ym_b_value records the insert day as yyyy/MM/dd, while the ratio keeps the text that
            // decimal.ToString produced under the current culture.
            sql.Append(ToSqlText(DateTime.Now.ToString("yyyy/MM/dd")));
            sql.Append("','");

            sql.Append(ToSqlText(sb_ym));
            sql.Append("','");

            sql.Append(ToSqlText(jhfpl));
            sql.Append("','");

            sql.Append(ToSqlText(note));
            sql.Append("')");

            OperDB.ExcuteSql(sql.ToString());
        }

        #endregion

        private static string ToSqlText(string value)
        {
            // Doubling single quotes keeps the value inside its quoted literal, e.g. a'b becomes
            // a''b. Null passes through, and string.Concat then treats it as empty.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
