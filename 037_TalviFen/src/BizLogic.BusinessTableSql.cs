/// <summary>
/// 货物申报自用单据表相关逻辑处理
/// </summary>
using System;
using System.Data;
using EvmeBex;


namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// 货物申报自用单据表查询
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_tab"></param>
        /// <param name="fk_tab"></param>
        /// <param name="tabname"></param>
        /// <returns></returns>
        public DataSet Get_schx_ds(string sb_ym, string sb_tab, string fk_tab, string tabname)
        {
            // Each row gets an extra constant column, tabname, holding the tabname literal as a
            // label. Rows are limited to sb_ym and to sb_no values that also appear in Djxx_bg_
            // plus sb_tab.
            string sql = @"select *," + "'" + EscapeSqlLiteral(tabname) + "'" + " as tabname from VIEW_" + fk_tab +
                         " where (SB_YM='" + EscapeSqlLiteral(sb_ym) + "') and sb_no in (select sb_no from Djxx_bg_" + sb_tab + ")";

            return dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// 货物申报自用单据表查询删除语句
        /// </summary>
        /// <param name="sbTab">申报表</param>
        /// <param name="fkTab">附件表</param>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_no">申报编号</param>
        /// <param name="col_sb_ym">申报月份字段名称</param>
        /// <returns></returns>
        public string Get_Del_Sql(string sbTab, string fkTab, string sb_ym, string sb_no, string col_sb_ym)
        {
            string sql = "";

            #region 业务表信息
            // These seven tables keep their rows and only rewrite the month column. Every other
            // table has its rows moved into a matching _DELETE table.
            switch (sbTab)
            {
                case "GHJHQDWJK"://清单无纸化
                case "ZHWJK":
                case "GHYCKJHQDWJK":
                case "GKSKZX_CGCZJHD":
                case "GKSPDXQB_CGCZJHD":
                case "ZKSXX_IN":
                case "SKSXX_IN":
                    // Sets the column named by col_sb_ym to the plain sb_ym for this sb_no.
                    // Get_Ins_Sql writes "0-" followed by sb_ym on the same seven tables.
                    sql = "update [DJXX_BG_" + sbTab + "] set [" + EscapeSqlIdentifier(col_sb_ym) + "] ='" + EscapeSqlLiteral(sb_ym) + "' where SB_NO='" + EscapeSqlLiteral(sb_no) + "'";
                    break;
                default:
                    //调换附件表和业务表位置
                    string tmp = sbTab;
                    // After the swap, fkTab holds the original sbTab, so the archive and delete
                    // below both work on DJXX_BG_ plus the original sbTab.
                    sbTab = fkTab;
                    fkTab = tmp;

                    // Copies the listed columns of every row with this SB_NO into
                    // DJXX_BG_<table>_DELETE. The ']' doubling applies only to the name inside
                    // brackets.
                    sql = "INSERT INTO [DJXX_BG_" + EscapeSqlIdentifier(fkTab) + "_DELETE] ([ID],[DJXX_ID],SBYT,XGGBS,XGSJ,BGCS,cjsj,[SB_YM],SB_NO,[SONKEY],[BGBZ],sb_type) " +
                                 " select ID,DJXX_ID,SBYT,XGGBS,XGSJ,BGCS,cjsj,[SB_YM],SB_NO,[SONKEY],[BGBZ],sb_type from DJXX_BG_" + fkTab + " where SB_NO='" + EscapeSqlLiteral(sb_no) + "'";

                    // This is added to the same batch after the copy. The order matters: deleting
                    // first would leave nothing to archive.
                    sql = sql + " DELETE FROM DJXX_BG_" + fkTab + " where SB_NO='" + EscapeSqlLiteral(sb_no) + "'";

                    break;
            }

            #endregion

            // Only the text is returned; running it is left to the caller.
            return sql;
        }

        /// <summary>
        /// 货物申报自用单据表查询新增语句
        /// </summary>
        /// <param name="sbTab">申报表</param>
        /// <param name="fkTab">附件表</param>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_no">申报编号</param>
        /// <param name="col_sb_ym">申报月份字段名称</param>
        /// <returns></returns>
        public string Get_Ins_Sql(string sbTab, string fkTab, string sb_ym, string sb_no, string col_sb_ym)
        {
            string sql = "";
            #region 业务表信息
            switch (sbTab)
            {
                case "GHJHQDWJK"://清单无纸化
                case "ZHWJK":
                case "GHYCKJHQDWJK":
                case "GKSKZX_CGCZJHD":
                case "GKSPDXQB_CGCZJHD":
                case "ZKSXX_IN":
                case "SKSXX_IN":
                    // The month column receives the text "0-" followed by sb_ym for this SB_NO.
                    sql = "update [DJXX_BG_" + sbTab + "] set [" + EscapeSqlIdentifier(col_sb_ym) + "] ='0-" + EscapeSqlLiteral(sb_ym) + "' where SB_NO='" + EscapeSqlLiteral(sb_no) + "'";
                    break;
                default:

                    // Copies archived rows from DJXX_BG_fkTab_DELETE back into DJXX_BG_fkTab, with
                    // SB_YM computed in SQL as 0-SB_YM rather than by adding a text prefix. Unlike
                    // Get_Del_Sql, fkTab is not swapped here.
                    sql = "INSERT INTO [DJXX_BG_" + EscapeSqlIdentifier(fkTab) + "] ([ID],[DJXX_ID],SBYT,XGGBS,XGSJ,BGCS,cjsj,SB_YM,SB_NO,[SONKEY],[BGBZ],sb_type) " +
                            " select ID,DJXX_ID,SBYT,XGGBS,XGSJ,BGCS,cjsj,0-SB_YM,SB_NO,[SONKEY],[BGBZ],sb_type from DJXX_BG_" + fkTab + "_DELETE where SB_NO='" + EscapeSqlLiteral(sb_no) + "'";

                    // Clears the archived rows after the copy in the same batch, so each SB_NO is
                    // restored once.
                    sql = sql + " DELETE FROM DJXX_BG_" + fkTab + "_DELETE where SB_NO='" + EscapeSqlLiteral(sb_no) + "'";

                    break;
            }
            #endregion
            return sql;
        }
        /// <summary>
        /// 保税核注清单编辑对表
        /// </summary>
        /// <param name="maintab">主备案表名</param>
        /// <param name="relationtab">附表表名</param>
        /// <param name="sb_ym">申报月份</param>
        /// <returns></returns>
        public DataSet Get_dsschx_relation(string maintab, string relationtab, string sb_ym)
        {
            // Same shape as Get_schx_ds, but it reads relationtab directly instead of a VIEW_
            // table and labels each row with maintab.
            string sql = @"select *," + "'" + EscapeSqlLiteral(maintab) + "'" + " as tabname" +
                         " from " + relationtab + " where (SB_YM = '" + EscapeSqlLiteral(sb_ym) + "')" +
                         " and SB_NO in (select SB_NO from DJXX_BG_" + maintab + ")";

            return dataOperate.GetDataSet(sql);
        }


        /// <summary>
        /// Doubles every ']' so the value can sit inside [ ]; for example "a]b" becomes "a]]b".
        /// Null is returned as null.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }
    }
}
