/*
 * Wraps a customs-declaration data-access object so callers can insert, count, look up and delete
 * declaration rows, mostly by passing each call straight through to one shared instance. It adds a
 * few steps of its own: cutting a brace-delimited body out of downloaded text, reading the latest
 * LJ_DATE from the export and import info tables, and listing BGD_NO|SPXH keys by declaration
 * number or by date range. Export (CK) and import (JK) rows can be inserted from a DataTable
 * directly, or turned into nested dictionaries first and then inserted or updated.
 */
using DataAccess_CustomsDeclaration;
using EvmeBex;
using Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiroMex
{
    public class CustomsDeclarationDownload
    {

        /// <summary>
        /// 退换对应的数据层参数
        /// </summary>
        private readonly CustomsDeclarationDataAccess Dataserver = new CustomsDeclarationDataAccess();

        /// <summary>
        /// 清理html标签
        /// </summary>
        public string RemoveHTMLTags(string htmlStream)
        {
            // Keeps everything from the first '{' to the last '}' inclusive, so "<p>{"a":1}</p>"
            // becomes "{"a":1}". If there is no '{', or the only '}' comes before it, Substring
            // gets a negative start or length and throws ArgumentOutOfRangeException. A null input
            // throws at IndexOf.
            int begin = htmlStream.IndexOf("{");
            htmlStream = htmlStream.Substring(begin, htmlStream.LastIndexOf("}") - begin + 1);
            return htmlStream;
        }

        public int InsertCKTS(DataTable nrTable, bool isC)
        {
            return Dataserver.InsertCKTS(nrTable, isC);
        }

        /// <summary>
        /// 获取报关单号
        /// </summary>
        public string GetBgdNo()
        {
            return Dataserver.GetBgdNo();
        }

        public int GetBgdNoInt(string id)
        {
            return Dataserver.GetBgdNoInt(id);
        }

        /// <summary>
        /// Despite its name, this returns what the two-argument GetBgdNoInt overload gives for this
        /// declaration number and item number.
        /// </summary>
        public int GetBgdNoFromDRInt(string bgd_no, string spxh)
        {
            return Dataserver.GetBgdNoInt(bgd_no, spxh);
        }

        public int GetBgdNoInfoInt(string id)
        {
            return Dataserver.GetBgdNoInfoInt(id);
        }

        public int GetBgdNoFromInfoInt(string bgd_no, string spxh)
        {
            return Dataserver.GetBgdNoInfoInt(bgd_no, spxh);
        }

        public int DeleteBgdDrTable(string id)
        {
            return Dataserver.DeleteBgdDrTable(id);
        }
        /// <summary>
        /// This overload deletes by declaration number plus item number rather than by id.
        /// </summary>
        public int DeleteBgdDrTable(string bgd_no, string spxh)
        {
            return Dataserver.DeleteBgdDrTable(bgd_no, spxh);
        }

        /// <summary>
        /// The enterprise's ten-digit customs code (the read-in decrypts the customs files with it);
        /// empty when the business parameters are not set.
        /// </summary>
        public string GetCustomerWorkNoTen()
        {
            return ETRIMP_Common.GlobalSystemParam.Cpcode ?? string.Empty;
        }

        public string GetCaPassword()
        {
            return Dataserver.GetCaPassword();
        }

        public int DelBgdByNo(string bgd)
        {
            return Dataserver.DelBgdByNo(bgd);
        }

        /// <summary>
        /// 更新口令
        /// </summary>
        public int UpdatePassword(string cdPwd)
        {
            return Dataserver.UpdatePassword(cdPwd);
        }

        public DateTime SelectMaxLjDateTime()
        {
            // Starts as DateTime.MinValue. It stays that value when the query returns no rows, and
            // also when the query or the conversion throws, because every exception is swallowed.
            // Callers cannot tell these cases apart.
            DateTime dateTime = new DateTime();
            try
            {
                DataOperate dataOperate = new DataOperate();
                IList<ColumnTemp> ct = dataOperate.Query<ColumnTemp>("SELECT  MAX(LJ_DATE) AS columnT FROM [CUSTOMS_BGD_INFO_T]", new string[] { "columnT" });
                if (ct.Any())
                {
                    dateTime = Convert.ToDateTime(ct[0].ColumnT);
                }
            }
            catch (Exception) { }
            return dateTime;
        }

        /// <summary>
        /// 根据报关单号获取报关单商品序号列表
        /// </summary>
        /// <param name="table"></param>
        /// <param name="bgdno"></param>
        /// <returns></returns>
        public List<string> GetBgdSpxhByBgdno(string table, string bgdno)
        {
            List<string> spxhList = new List<string>();
            // Only the declaration number is quoted, after its apostrophes are doubled. For
            // example, AB'1 becomes 'AB''1'. The table name is inserted exactly as given.
            string selectSql = "SELECT * FROM " + table + " WHERE BGD_NO = '" + EscapeSqlText(bgdno) + "'";
            DataSet dataset = Dataserver.GetTable(selectSql);
            if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    // Each row yields "BGD_NO|SPXH", for example "A100|3". A missing dataset or an
                    // empty result gives an empty list, never null.
                    spxhList.Add(dataset.Tables[0].Rows[i]["BGD_NO"].ToString() + "|" + dataset.Tables[0].Rows[i]["SPXH"].ToString());
                }
            }
            return spxhList;
        }

        /// <summary>
        /// 根据时间段获取报关单商品序号列表
        /// </summary>
        /// <param name="table"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public List<string> GetBgdSpxhByLjDate(string table, string startDate, string endDate)
        {
            List<string> spxhList = new List<string>();
            // The start is exclusive and the end inclusive. Back-to-back windows such as (t0, t1]
            // and then (t1, t2] therefore pick up each row once. Both bounds go in as quoted text
            // after their apostrophes are doubled.
            string selectSql = "SELECT * FROM " + table + " WHERE LJ_DATE > '" + EscapeSqlText(startDate) + "' AND LJ_DATE <= '" + EscapeSqlText(endDate) + "'";
            DataSet dataset = Dataserver.GetTable(selectSql);
            if (dataset != null && dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < dataset.Tables[0].Rows.Count; i++)
                {
                    spxhList.Add(dataset.Tables[0].Rows[i]["BGD_NO"].ToString() + "|" + dataset.Tables[0].Rows[i]["SPXH"].ToString());
                }
            }
            return spxhList;
        }

        /// <summary>
        /// Same as SelectMaxLjDateTime, but reads the import info table. It gives DateTime.MinValue
        /// on no rows or on any exception.
        /// </summary>
        public DateTime SelectMaxImportLjDateTime()
        {
            DateTime dateTime = new DateTime();
            try
            {
                DataOperate dataOperate = new DataOperate();
                IList<ColumnTemp> ct = dataOperate.Query<ColumnTemp>("SELECT  MAX(LJ_DATE) AS columnT FROM [CUSTOMS_IMPORT_BGD_INFO_T]", new string[] { "columnT" });
                if (ct.Any())
                {
                    dateTime = Convert.ToDateTime(ct[0].ColumnT);
                }
            }
            catch (Exception) { }
            return dateTime;
        }

        public int GetImportBgdNoInt(string id)
        {
            return Dataserver.GetImportBgdNoInt(id);
        }

        public int GetImportBgdCountByBgdnoAndSpxh(string bgd_no, string spxh)
        {
            return Dataserver.GetImportBgdCountByBgdnoAndSpxh(bgd_no, spxh);
        }


        /// <summary>
        /// This is the DataTable overload. isC is passed through unchanged, as in InsertCKTS and
        /// InsertOldCKTS.
        /// </summary>
        public int InsertJKTS(DataTable nrTable, bool isC)
        {
            return Dataserver.InsertJKTS(nrTable, isC);
        }

        public int InsertOldCKTS(DataTable nrTable, bool isC)
        {
            return Dataserver.InsertOldCKTS(nrTable, isC);
        }

        /// <summary>
        /// Turns an import table into nested string-keyed dictionaries. The dictionary overloads of
        /// InsertJKTS and UpdateJKTS below take this same shape.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> JKDataTableToDic(DataTable nrTable)
        {
            return Dataserver.JKDataTableToDic(nrTable);
        }

        public Dictionary<string, Dictionary<string, object>> CKDataTableToDic(DataTable nrTable)
        {
            return Dataserver.CKDataTableToDic(nrTable);
        }

        public Dictionary<string, Dictionary<string, object>> CKOldDataTableToDic(DataTable nrTable)
        {
            return Dataserver.CKOldDataTableToDic(nrTable);
        }

        public int InsertJKTS(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            return Dataserver.InsertJKTS(dicBgdSQL);
        }

        public int UpdateJKTS(Dictionary<string, Dictionary<string, object>> dicBgdSQL)
        {
            return Dataserver.UpdateJKTS(dicBgdSQL);
        }

        private static string EscapeSqlText(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal; for
            // example, O'Hara becomes O''Hara. Null is returned as null, which string
            // concatenation then treats as empty.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
