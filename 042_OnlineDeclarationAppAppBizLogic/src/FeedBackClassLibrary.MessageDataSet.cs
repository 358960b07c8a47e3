/*
 * Builds a feedback table of record differences and queues matching SQL statements in the shared
 * list ETRIMP_Common.SysInformation.listSql_Fk. Create_messageds supplies the empty FkMain layout
 * that Get_schx_fkdit fills. Get_schx_fkdit first merges rows returned by Get_schx_ds and queues a
 * delete or insert statement for each row typed 删除 or 新增. It then compares two row sets field by
 * field, adds one 修改 row for each changed field, and queues an update for it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using DDIT.OnlineDeclare;
using ElraDor;
using EvmeBex;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// 反馈表格
        /// </summary>
        public DataSet Create_messageds()
        {
            // Returns a set with one table, FkMain, holding nine string columns. Each caption
            // gives the column's display name.
            DataSet ds_fkd = new DataSet();
            DataTable dt_FkMain = new DataTable();
            dt_FkMain.TableName = "FkMain";
            dt_FkMain.Columns.Add("denglbmc", typeof(string));
            dt_FkMain.Columns["denglbmc"].Caption = "登记表名称";
            dt_FkMain.Columns.Add("hongzid", typeof(string));
            dt_FkMain.Columns["hongzid"].Caption = "记录ID";
            dt_FkMain.Columns.Add("banbh", typeof(string));
            dt_FkMain.Columns["banbh"].Caption = "版本号";
            dt_FkMain.Columns.Add("ziduan", typeof(string));
            dt_FkMain.Columns["ziduan"].Caption = "字段";
            dt_FkMain.Columns.Add("ziduanmc", typeof(string));
            dt_FkMain.Columns["ziduanmc"].Caption = "字段名称";
            dt_FkMain.Columns.Add("leix", typeof(string));
            dt_FkMain.Columns["leix"].Caption = "类型";
            dt_FkMain.Columns.Add("bianhcx", typeof(string));
            dt_FkMain.Columns["bianhcx"].Caption = "变化查询";
            dt_FkMain.Columns.Add("bianhqz", typeof(string));
            dt_FkMain.Columns["bianhqz"].Caption = "变化前值";
            dt_FkMain.Columns.Add("bianhzh", typeof(string));
            dt_FkMain.Columns["bianhzh"].Caption = "变化后值";
            ds_fkd.Tables.Add(dt_FkMain);
            return ds_fkd;
        }


        /// <summary>
        /// 反馈登记表读取，读单行数据
        /// </summary>
        public DataSet Get_schx_fkdit(DataSet dsfkdif, string sb_ym, string sbtab, string fktab, string tabname)
        {
            // The sbtab argument is overwritten, so every statement queued below targets BILL_SB_T
            // whatever the caller passed.
            sbtab = "BILL_SB_T";
            string sdw = string.Empty;
            DataSet Form_fields_Fk = Get_schx_ds(sb_ym, sbtab, fktab, tabname);
            if (Form_fields_Fk != null && Form_fields_Fk.Tables.Count > 0 && Form_fields_Fk.Tables[0].Rows.Count > 0)
            {
                // These rows carry their own leix value, so they enter the result ahead of any 修改
                // rows added later.
                dsfkdif.Merge(Form_fields_Fk.Tables[0]);
                foreach (DataRow drfk in Form_fields_Fk.Tables[0].Rows)
                {
                    if (drfk["leix"].ToString() == "删除")
                    {
                        // Statements are appended to a static shared list in row order. Rows whose
                        // leix is neither 删除 nor 新增 queue nothing.
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_Del_Sql(sbtab, fktab, drfk["hongzid"].ToString(), drfk["banbh"].ToString(), "rcbj_id"));
                    }
                    else if (drfk["leix"].ToString() == "新增")
                    {
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_Ins_Sql(sbtab, fktab, drfk["hongzid"].ToString(), drfk["banbh"].ToString(), "rcbj_id"));
                    }
                }
            }

            // The second call swaps the table arguments. ds_hzls supplies the before values and
            // ds_relation the after values.
            DataSet ds_hzls = Get_dsschx_relation(sbtab, fktab, sb_ym); //获取从表信息
            DataSet ds_relation = Get_dsschx_relation(fktab, sbtab, sb_ym);
            // If either set is missing or empty, the result holds only what was merged above.
            if (ds_hzls == null || ds_hzls.Tables.Count == 0 || ds_relation == null || ds_relation.Tables.Count == 0)
            {
                return dsfkdif;
            }

            for (int i1 = 0; i1 < ds_hzls.Tables[0].Rows.Count; i1++)
            {
                DataRow drhz = ds_hzls.Tables[0].Rows[i1];
                // The filter pairs this row's rcbj_id with the relation's zbid at the same banbh.
                // Only the first match is used below.
                DataRow[] drzbzd = ds_relation.Tables[0].Select("zbid='" + drhz["rcbj_id"].ToString() + "' and banbh='" + drhz["banbh"].ToString() + "'");
                if (drzbzd.Length == 0)
                {
                    continue;
                }
                for (int i2 = 0; i2 < ds_hzls.Tables[0].Columns.Count; i2++)
                {
                    string columnName = ds_hzls.Tables[0].Columns[i2].ColumnName;
                    // zbid is excluded only when the matched row has a non-empty hongzid. The test
                    // is a substring check on this text, and column 0 is always skipped.
                    string skipColumns = drzbzd[0]["hongzid"].ToString() != "" ? "rcbj_id,banbh,zbid" : "rcbj_id,banbh";
                    if (skipColumns.Contains(columnName) || i2 == 0)
                    {
                        continue;
                    }
                    sdw = columnName;
                    if (!ds_relation.Tables[0].Columns.Contains(sdw))
                    {
                        continue;
                    }
                    // Values are compared as trimmed strings, so "5 " and "5" count as unchanged.
                    if (drhz[i2].ToString().Trim() == drzbzd[0][sdw].ToString().Trim())
                    {
                        continue;
                    }

                    // dsfkdif.Tables[0] must already have the FkMain columns, for example from
                    // Create_messageds. The ziduan and ziduanmc columns are left unset.
                    DataRow drfkdfk = dsfkdif.Tables[0].NewRow();
                    drfkdfk["denglbmc"] = tabname;//日常表中文名称
                    drfkdfk["hongzid"] = drhz["rcbj_id"];
                    drfkdfk["leix"] = "修改";
                    drfkdfk["banbh"] = drhz["banbh"];
                    drfkdfk["bianhcx"] = "";
                    if (drhz[i2] is DateTime)
                    {
                        // The format has two spaces between date and time, for example "2020-01-02
                        // 03:04:05".
                        drfkdfk["bianhqz"] = Convert.ToDateTime(drhz[i2]).ToString("yyyy-MM-dd  HH:mm:ss");
                    }
                    else
                    {
                        drfkdfk["bianhqz"] = drhz[i2];
                    }
                    if (drzbzd[0][sdw] is DateTime)
                    {
                        drfkdfk["bianhzh"] = Convert.ToDateTime(drzbzd[0][sdw]).ToString("yyyy-MM-dd  HH:mm:ss");
                    }
                    else
                    {
                        drfkdfk["bianhzh"] = drzbzd[0][sdw];
                    }
                    dsfkdif.Tables[0].Rows.Add(drfkdfk);

                    // The update receives the after value as stored text, so a DateTime column
                    // gets its formatted string.
                    ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_UpdSql(sbtab, ds_hzls.Tables[0].Columns[i2], drfkdfk["bianhzh"].ToString(), drhz, "rcbj_id", false));
                }
            }

            return dsfkdif;
        }
    }
}
