/*
 * Builds an empty "message" table for recording schema differences and fills it. Get_schx_fkdit
 * merges rows from Get_schx_ds into the caller's dataset. It then compares relation rows fetched
 * in both directions and adds "U" rows wherever a column differs. Along the way it queues the
 * results of Get_Del_Sql, Get_Ins_Sql and Get_UpdSql on the shared static
 * SysInformation.listSql_Fk, which keeps growing across calls. The dataset passed in needs a first
 * table with the message columns, such as the one Create_messageds returns.
 */
using System;
using System.Data;

using ETRIMP_Common;
using ETRIMP_BusinessLogic;


namespace TalviFen
{
    /// <summary>
    /// 업무 로직 클래스
    /// </summary>
    public partial class BizLogic
    {
        #region 메시지 테이블

        /// <summary>
        /// 메시지 테이블 생성
        /// </summary>
        /// <returns></returns>
        public DataSet Create_messageds()
        {
            DataSet ds = new DataSet();
            // Every column is typed string, so the diff rows can hold values converted to text;
            // Caption only sets the display label.
            DataTable dtusagec = new DataTable();

            dtusagec.TableName = (string)("message");

            dtusagec.Columns.Add("t002_tabname", typeof(string));
            dtusagec.Columns["t002_tabname"].Caption = "테이블명";
            dtusagec.Columns.Add("컬럼명", typeof(string));
            dtusagec.Columns["컬럼명"].Caption = "컬럼 이름";
            dtusagec.Columns.Add("추가내용", typeof(string));
            dtusagec.Columns["추가내용"].Caption = "추가 내용";
            dtusagec.Columns.Add("비고", typeof(string));
            dtusagec.Columns["비고"].Caption = "비고 사항";
            dtusagec.Columns.Add("처리결과", typeof(string));
            dtusagec.Columns["처리결과"].Caption = "처리 결과";
            dtusagec.Columns.Add("스키마구분", typeof(string));
            dtusagec.Columns["스키마구분"].Caption = "스키마 구분";
            dtusagec.Columns.Add("추가자료구분", typeof(string));
            dtusagec.Columns["추가자료구분"].Caption = "추가자료 구분";
            dtusagec.Columns.Add("신규내용", typeof(string));
            dtusagec.Columns["신규내용"].Caption = "신규 내용";
            dtusagec.Columns.Add("기존내용", typeof(string));
            dtusagec.Columns["기존내용"].Caption = "기존 내용";

            //리턴셋에 DataTable 추가
            ds.Tables.Add(dtusagec);

            return ds;
        }
        #endregion

        public DataSet Get_schx_fkdit(DataSet dsfkdif, string sb_ym, string sbtab, string fktab, string tabname)
        {
            string comp_colcode;
            DataSet rsdif, rsfk, dsfkinfo;
            int i, j;

            comp_colcode = string.Empty;

            // K(KEY)경우 존재여부   확인 ------------------
            rsdif = Get_schx_ds(sb_ym, sbtab, fktab, tabname);
            if (rsdif != null && rsdif.Tables.Count > 0 && rsdif.Tables[0].Rows.Count > 0)
            {
                // Merge(DataTable) matches tables by name, so these rows join whichever table in
                // dsfkdif has the same name as rsdif's table.
                dsfkdif.Merge(rsdif.Tables[0]);

                foreach (DataRow dr in rsdif.Tables[0].Rows)
                {
                    // Only "D" and "I" rows queue a statement; rows with any other code are merged
                    // but queue nothing.
                    if (dr["스키마구분"].ToString() == "D")           // 연관 목록 삭제
                    {
                        SysInformation.listSql_Fk.Add(Get_Del_Sql(sbtab, fktab, dr["컬럼명"].ToString(), dr["추가내용"].ToString(), "fidcomcode"));
                    }
                    else if (dr["스키마구분"].ToString() == "I")      // 연관 목록 추가
                    {
                        SysInformation.listSql_Fk.Add(Get_Ins_Sql(sbtab, fktab, dr["컬럼명"].ToString(), dr["추가내용"].ToString(), "fidcomcode"));
                    }
                }
            }

            // R(Relation) --------------------------------
            rsfk = Get_dsschx_relation(sbtab, fktab, sb_ym);
            // The relation is read twice with the table arguments swapped; rsfk values become 신규내용
            // and dsfkinfo values become 기존내용.
            dsfkinfo = Get_dsschx_relation(fktab, sbtab, sb_ym);
            // If either lookup is null or has no table, the whole comparison is skipped; empty
            // tables simply run no iterations.
            if (rsfk != null && rsfk.Tables.Count > 0 && dsfkinfo != null && dsfkinfo.Tables.Count > 0)
            {
                for (i = 0; i < rsfk.Tables[0].Rows.Count; i++)
                {
                    DataRow drfk = rsfk.Tables[0].Rows[i];
                    DataRow[] dr;
                    // Single quotes are doubled so names like O'Neil stay valid inside the Select
                    // filter; a match needs both fidcomcode and fidcomname equal.
                    dr = dsfkinfo.Tables[0].Select("fidcomcode = '" + drfk["fidcomcode"].ToString().Replace("'", "''") +
                                                   "' and fidcomname = '" + drfk["fidcomname"].ToString().Replace("'", "''") + "'");
                    // An rsfk row with no counterpart in dsfkinfo yields no "U" row and no
                    // statement.
                    if (dr.Length == 0)
                        continue;

                    for (j = 0; j < rsfk.Tables[0].Columns.Count; j++)
                    {
                        // When the matched row has a non-empty 컬럼명, modify_dt is excluded from the
                        // comparison; otherwise regist_dt is excluded.
                        if (dr[0]["컬럼명"].ToString() != "")
                        {
                            if ("modify_dt" == rsfk.Tables[0].Columns[j].ColumnName)
                                continue;
                        }
                        else if ("regist_dt" == rsfk.Tables[0].Columns[j].ColumnName)
                        {
                            continue;
                        }

                        // The first column is never compared.
                        if (j == 0)
                            continue;

                        comp_colcode = rsfk.Tables[0].Columns[j].ColumnName;
                        // Columns present only in rsfk are ignored.
                        if (!dsfkinfo.Tables[0].Columns.Contains(comp_colcode))
                            continue;

                        // Values are compared as trimmed text, so "ABC " equals "ABC", and DBNull
                        // equals an empty string.
                        if (drfk[j].ToString().Trim() == dr[0][comp_colcode].ToString().Trim())
                            continue;

                        // One "U" row is added per differing column, so a row with three changed
                        // columns produces three rows.
                        DataRow drnew = dsfkdif.Tables[0].NewRow();
                        drnew["t002_tabname"] = tabname;
                        drnew["컬럼명"] = drfk["fidcomcode"];
                        drnew["스키마구분"] = "U";
                        drnew["추가내용"] = drfk["fidcomname"];
                        drnew["추가자료구분"] = "";

                        // DateTime values keep only the date part, so both sides read the same way
                        // in the message table.
                        if (drfk[j].GetType() == typeof(System.DateTime))
                            drnew["신규내용"] = ((DateTime)drfk[j]).ToString("yyyy-MM-dd");
                        else
                            drnew["신규내용"] = drfk[j];

                        if (dr[0][comp_colcode].GetType() == typeof(System.DateTime))
                            drnew["기존내용"] = ((DateTime)dr[0][comp_colcode]).ToString("yyyy-MM-dd");
                        else
                            drnew["기존내용"] = dr[0][comp_colcode];

                        dsfkdif.Tables[0].Rows.Add(drnew);

                        // The formatted old value and the full rsfk row go to Get_UpdSql for this
                        // one column.
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(
                            Get_UpdSql(sbtab,
                                       rsfk.Tables[0].Columns[j],
                                       drnew["기존내용"].ToString(),
                                       drfk,
                                       "fidcomcode",
                                       false));
                    }
                }
            }
            // -----------------------------------------
            return dsfkdif;
        }
    }//class
}//namespace
