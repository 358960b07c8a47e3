/*
 * Builds SQL text that keeps tzd_glxx rows in step with contract data. It also reads rows changed
 * since a sync point and composes delete and update statements for risk and attachment tables. The
 * tzd_glxx pair writes the same kp_tzd_glxx values either as an UPDATE keyed by tzd_id or as an
 * INSERT with a fresh Guid key, so the two must stay aligned field for field. Most methods only
 * return a string and leave execution to the caller. The query methods and the parameterised
 * delete run through the shared dataOperate object instead.
 */
using DetailEntities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using EvmeBex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 销售风控单业务逻辑层
    /// </summary>
    public partial class RiskControlBizLogic
    {
        #region 同步数据逻辑
        /// <summary>
        /// 更新销售合同时，同时更新tzd_glxx表信息
        /// </summary>
        /// <param name="tzd_id"></param>
        /// <returns></returns>
        public string GetTzd_GlxxData(string tzd_id, kp_tzd_glxx kpData)
        {
            // Returns the statement text only; nothing is executed here. String fields go through
            // EscapeSqlLiteral before being quoted, and a null gjm or zztymc throws on its Length
            // check.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update [ERP_DB].[dbo].[tzd_glxx] set ");
            // gjm is cut to its first 20 characters, so a 25-character value keeps characters 0 to
            // 19; adding an empty string leaves a shorter value unchanged.
            strSql.Append(" gjm='" + EscapeSqlLiteral(kpData.gjm.Length > 20 ? kpData.gjm.Substring(0, 20):kpData.gjm+"") + "',");
            // Names longer than 16 characters are cut to their first 15; anything else is written
            // whole.
            if (kpData.zztymc.Length > 16)
            {
                strSql.Append(" zztymc='" + EscapeSqlLiteral(kpData.zztymc.Length > 15 ? kpData.zztymc.Substring(0, 15) : kpData.zztymc + "") + "',");
            }
            else
            {
                strSql.Append(" zztymc='" + EscapeSqlLiteral(kpData.zztymc) + "',");
            }
            
            strSql.Append(" cpdj='" + EscapeSqlLiteral(kpData.cpdj) + "',");
            strSql.Append(" sjxl='" + EscapeSqlLiteral(kpData.sjxl) + "',");
            strSql.Append(" zcxlh='" + EscapeSqlLiteral(kpData.zcxlh) + "',");
            strSql.Append(" hydm='" + EscapeSqlLiteral(kpData.hydm) + "',");
            // rzdz is numeric, so it is formatted rather than escaped: 3.14159265 becomes 3.14159
            // and 2 becomes 2.00000, with the decimal separator of the current culture.
            strSql.Append(" zzaz_zb='" + kpData.rzdz.ToString("0.00000") + "',");
            strSql.Append(" mrrq='" + EscapeSqlLiteral(kpData.mrrq) + "',");
            strSql.Append(" htdrrq='" + EscapeSqlLiteral(kpData.htdrrq) + "',");
            strSql.Append(" yjwctime='" + EscapeSqlLiteral(kpData.yjwctime) + "',");
            strSql.Append(" cph='" + EscapeSqlLiteral(kpData.cph) + "',");
            strSql.Append(" zjh='" + EscapeSqlLiteral(kpData.dpmph) + "',");
            strSql.Append(" lwxh='" + EscapeSqlLiteral(kpData.lwxh) + "',");
            strSql.Append(" clsfzzxXl='" + EscapeSqlLiteral(kpData.clsfzzxXl) + "',");
            strSql.Append(" dpmph='" + EscapeSqlLiteral(kpData.dpmph) + "',");
            strSql.Append(" fptdjxh='" + EscapeSqlLiteral(kpData.fptdjxh) + "',");
            strSql.Append(" fptdjjg='" + EscapeSqlLiteral(kpData.fptdjjg) + "',");
            strSql.Append(" yjfhrq='" + EscapeSqlLiteral(kpData.yjfhrq) + "',");
            strSql.Append(" jshxhyx='" + EscapeSqlLiteral(kpData.jshxhyx) + "',");
            strSql.Append(" zzqyhyx='" + EscapeSqlLiteral(kpData.zzqyhyx) + "',");
            strSql.Append(" ldjsyxsjyx='" + EscapeSqlLiteral(kpData.ldjsyxsjyx) + "',");
            strSql.Append(" sffkht='" + EscapeSqlLiteral(kpData.sffkht) + "',");
            strSql.Append(" xxcpzt='" + EscapeSqlLiteral(kpData.xxcpzt) + "',");
            strSql.Append(" xpbb='" + EscapeSqlLiteral(kpData.xpbb) + "',");
            strSql.Append(" sheqxh='" + EscapeSqlLiteral(kpData.sheqxh) + "',");
            strSql.Append(" qddh='" + EscapeSqlLiteral(kpData.qddh) + "',");
            strSql.Append(" qjh='" + EscapeSqlLiteral(kpData.qjh) + "',");
            strSql.Append(" dlsqdjs='" + EscapeSqlLiteral(kpData.dlsqdjs) + "',");
            strSql.Append(" jyjlbh='" + EscapeSqlLiteral(kpData.jyjlbh) + "',");
            strSql.Append(" dlsqddjsj='" + EscapeSqlLiteral(kpData.dlsqddjsj) + "',");
            strSql.Append(" dlsqdxgfe='" + EscapeSqlLiteral(kpData.dlsqdxgfe) + "',");
            strSql.Append(" zqbmbh='" + EscapeSqlLiteral(kpData.zqbmbh)+"'");
            // The WHERE clause limits the update to rows whose tzd_id matches. When none match,
            // nothing is updated and nothing is inserted; creating the row is left to
            // GetScTzd_GlxxData.
            strSql.Append("where tzd_id='" + EscapeSqlLiteral(tzd_id) + "'");
            return strSql.ToString();
        }


        /// <summary>
        /// Builds the INSERT counterpart of GetTzd_GlxxData. The column list and the appended
        /// values are matched only by position, so a new column must go into both at the same
        /// index.
        /// </summary>
        public string GetScTzd_GlxxData(string tzd_id, kp_tzd_glxx kpData)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into [ERP_DB].[dbo].[tzd_glxx](");
            strSql.Append("tzd_glxx_id,tzd_id,gjm,zztymc,cpdj,sjxl,zcxlh,hydm,zzaz_zb,mrrq,htdrrq,yjwctime,");
            strSql.Append("cph,zjh,lwxh,clsfzzxXl,dpmph,fptdjxh,yjfhrq,jshxhyx,zzqyhyx,ldjsyxsjyx,sffkht,xxcpzt,");
            strSql.Append("xpbb,sheqxh,qddh,qjh,dlsqdjs,jyjlbh,dlsqddjsj,dlsqdxgfe,zqbmbh,fptdjjg");
            strSql.Append(")values(");
            // A new Guid is generated on every call, so each statement built inserts a distinct
            // row, even for the same tzd_id.
            strSql.Append("'"+Guid.NewGuid().ToString()+"',");
            strSql.Append("'" + EscapeSqlLiteral(tzd_id)+"',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.gjm.Length > 20 ? kpData.gjm.Substring(0, 20) : kpData.gjm + "") + "',");
            if(kpData.zztymc.Length > 16)
            {
                strSql.Append("'" + EscapeSqlLiteral(kpData.zztymc.Length > 15 ? kpData.zztymc.Substring(0, 15) : kpData.zztymc + "") + "',");
            }
            else
            {
                strSql.Append("'" + EscapeSqlLiteral(kpData.zztymc) + "',");
            }
            strSql.Append("'" + EscapeSqlLiteral(kpData.cpdj) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.sjxl) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.zcxlh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.hydm) + "',");
            strSql.Append("'" +kpData.rzdz.ToString("0.00000")+ "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.mrrq) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.htdrrq) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.yjwctime) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.cph) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.dpmph) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.lwxh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.clsfzzxXl) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.dpmph) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.fptdjxh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.yjfhrq) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.jshxhyx) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.zzqyhyx) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.ldjsyxsjyx) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.sffkht) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.xxcpzt) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.xpbb) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.sheqxh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.qddh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.qjh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.dlsqdjs) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.jyjlbh) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.dlsqddjsj) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.dlsqdxgfe) + "',");
            strSql.Append("'" + EscapeSqlLiteral(kpData.zqbmbh) + "',");
            // fptdjjg comes last here because it is last in the column list above, unlike its
            // middle place in the update statement.
            strSql.Append("'" + EscapeSqlLiteral(kpData.fptdjjg)+"'");
            strSql.Append(")");
            return strSql.ToString();
        }
        /// <summary>
        /// 获取销售合同表对应的表数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="ljdateMAX"></param>
        /// <param name="ljdateMin"></param>
        /// <returns></returns>
        public IList<T> GetTableCmdyInfo<T>(string tableName, string ljdateMAX, string ljdateMin, string sqlWhere)
        {
            // Rows qualify when lrrq is later than ljdateMAX or zhxgrq is later than ljdateMin.
            // Both date values have single quotes doubled, and a null becomes an empty string.
            // tableName and sqlWhere are spliced in as given, so sqlWhere must continue the
            // clause, for example by starting with AND or ORDER BY.
            string sql = @"SELECT * FROM " + tableName + @" WHERE 
                                (lrrq >'" + (ljdateMAX ?? "").Replace("'", "''") + @"' or zhxgrq>'" + (ljdateMin ?? "").Replace("'", "''") + @"') " + sqlWhere + "";
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 获取表对应的数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public IList<T> GetTableInfo<T>(string tableName)
        {
            return dataOperate.Query<T>(tableName);
        }
        /// <summary>
        /// 获取表对应的数据
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public IList<T> GetBgdDaraInfo<T>(string sqlWhere)
        {
            // Picks rows whose qdrq is after the jzrq of the single newest sync_log entry, ordered
            // by zhxgrq, for this table with state '2' and sftzsb=1. sqlWhere is inserted into
            // both subquery filters so the inner TOP 1 and the outer lookup see the same rows.
            // When no log entry matches, qdrq is compared with NULL and no rows come back.
            string sql = @"SELECT * FROM xd_gqmb_khbg WHERE 
                        (qdrq>(
                         SELECT jzrq from sync_log where tabname='xd_gqmb_khbg' and state='2' and sftzsb=1 " + sqlWhere + @"
                         AND logid in(select TOP 1 logid from sync_log 
                         where tabname='xd_gqmb_khbg' and state='2' and sftzsb=1 " + sqlWhere + @"
                         order by zhxgrq desc)))   ";
            return dataOperate.Query<T>(sql);
        }

        /// <summary>
        /// 取得删除的sql
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="key"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public int DeleteData(string tabName, string key, IList<string> keyValues)
        {
            // 按主键删除所选记录，主键值作参数
            if (keyValues == null || keyValues.Count == 0)
                return 0;
            // Uses one ? placeholder per key value, so three values give IN (?,?,?), and the
            // values travel as parameters. tabName and key are still spliced into the text. A null
            // or empty list returns 0 before any database call.
            string sql = "DELETE FROM " + tabName + " WHERE " + key + " IN (" + string.Join(",", keyValues.Select(v => "?")) + ")";
            return dataOperate.SqlExecuteNonQuery(sql, keyValues.ToArray());
        }

        /// <summary>
        /// 附件文件的完整路径（去掉首尾空白与引号）
        /// </summary>
        public string GetReportFormatFilePath(string filePath)
        {
            // Whitespace is trimmed before quotes, so a padded, quoted value loses its padding and
            // then both quotes. The result is made absolute against the process's current
            // directory, and a null argument throws on Trim.
            return System.IO.Path.GetFullPath(filePath.Trim().Trim('"'));
        }

        /// <summary>
        /// Only builds the text DELETE FROM tabName WHERE key='sqlWhere' and runs nothing, unlike
        /// the overload above. sqlWhere serves as the compared value, not as a clause.
        /// </summary>
        public string DeleteData(string tabName, string key, string sqlWhere)
        {
            string returnSalsql;
            string[] delteInfo = new string[7];
            delteInfo[0] = "DELETE FROM ";
            delteInfo[1] = tabName;
            delteInfo[2] = " WHERE ";
            delteInfo[3] = key;
            delteInfo[4] = "='";
            delteInfo[5] = sqlWhere;
            delteInfo[6] = "'";
            returnSalsql = string.Concat(delteInfo);

            return returnSalsql;
        }
        /// <summary>
        /// 取得查询的sql
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="column"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public string GetCmcodeSqlByGhsId(string tabName, string column, string sqlWhere)
        {
            // The slots are filled out of index order, but string.Concat joins them by index:
            // Select column FROM tabName where sqlWhere, followed by a lone quote. So sqlWhere
            // must end inside an open string literal for the result to parse.
            string returnSalsql;
            string[] info = new string[7];
            info[0] = "Select ";
            info[2] = " FROM ";
            info[1] = column;
            info[4] = " where ";
            info[3] = tabName;
            info[5] = sqlWhere;
            info[6] = "'";
            returnSalsql = string.Concat(info);
            return returnSalsql;
        }
        /// <summary>
        /// 跟新风控信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public string GetUpdateRiskQyInfoSql(string tabName, Entities.RiskInfo info)
        {
            string sqlUpdate;
            // The branch depends only on whether GjmZb is null; the other branch uses just tabName
            // and HtId.
            if (info.GjmZb != null)
            {
                object[] objUpdate = new object[6];
                objUpdate[0] = tabName;
                objUpdate[1] = info.GjmZb;
                objUpdate[2] = info.CpxhZb;
                // This slot carries two values, MjxhZb and Qzdj, each at three decimals, with a
                // closing quote and a qzdj assignment between them. For example, 1.5 and 2 give
                // 1.500',qzdj='2.000.
                objUpdate[3] = info.MjxhZb.ToString("0.000")+"'"+",qzdj='"+info.Qzdj.ToString("0.000");
                objUpdate[4] = info.ChjgZb.ToString("0.000");
                objUpdate[5] = info.HtId;
                sqlUpdate = string.Concat("UPDATE [xd_gqmb_khbg] SET [gjm]='", objUpdate);
            }
            else
                sqlUpdate = string.Concat("UPDATE [",tabName , "] SET lxrbg_gjm='", info.HtId);
            
              
               return sqlUpdate;

        }
        /// <summary>
        /// 跟新风控信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public string GetUpdateRiskCmcodeInfoSql(string tabName, Entities.RiskInfo info)
        {
            string sqlUpdate;
            
            // Same shape as GetUpdateRiskQyInfoSql, but it uses MbHid where that method uses HtId.
            if (info.GjmZb != null)
            {
                object[] objUpdate = new object[6];
                objUpdate[0] = tabName;
                objUpdate[1] = info.GjmZb;
                objUpdate[2] = info.CpxhZb;
                objUpdate[3] = info.MjxhZb.ToString("0.000")+"'"+",qzdj='"+info.Qzdj.ToString("0.000");
                objUpdate[4] = info.ChjgZb.ToString("0.000");
                objUpdate[5] = info.MbHid;
                sqlUpdate = string.Concat("UPDATE [", objUpdate);
            }
            else
                sqlUpdate = string.Concat("UPDATE [", tabName, "] SET lxrbg_gjm='", info.MbHid);
            return sqlUpdate;
        }

        /// <summary>
        /// 跟新附件名
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="keyField"></param>
        /// <param name="keyValue"></param>
        /// <param name="fjName"></param>
        /// <returns></returns>
        public string GetUpdateFjNameSql(string tabName, string keyField, string keyValue, string fjName)
        {
            // By position, fjName becomes the bracketed column, keyField becomes the quoted value
            // written into it, and keyValue is the raw text after WHERE. A lone quote follows
            // keyValue, so keyValue has to leave a string literal open.
            string returnSql;
            string[] update = new string[9];
            update[0] = "UPDATE [";
            update[1] = tabName;
            update[2] = "] set [";
            update[3] = fjName;
            update[4] = "]='";
            update[5] = keyField;
            update[6] = "'  WHERE ";
            update[7] = keyValue;
            update[8] = "'";
            returnSql = string.Concat(update);
            return returnSql;
        }
        #endregion

    }
}
