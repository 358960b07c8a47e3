/*
 * Builds SQL text for writing a tzd row and its glxx rows, for reading registration rows, and for
 * the SP_YX table, passing each caller value through EscapeSqlLiteral before quoting it. The tzd
 * and glxx builders, DeleteData and the YX insert and update builders only return statements for
 * the caller to run. GetTableCmdyInfo, GetIsHaveYXInfo and GetYXDeleteSql reach the data
 * themselves through dataOperate. Fixed keywords, table names and separators come from
 * LookupString, so the shown code fixes only the order of the values, and that order must stay
 * aligned with the column lists in those fragments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using Entities.WM.RiskControlEntities;
using Entities.PlatFormEntities;
namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        public string GetInserttzdData(string tzd_id, EnterpriceRDXXEntity rdxx, string ghs_id, string kptzs, decimal Sum_je, decimal Sum_se, decimal jshjXx)
        {
            // Values follow the fixed prefix in a set order: tzd_id, ghs_id, the six enterprise
            // fields read from rdxx, the three amounts, two fixed fragments, a timestamp, kptzs,
            // then a second timestamp. Adding or moving one value shifts every later column.
            StringBuilder sb = new StringBuilder();
            //写入固定内容2017-02-09
            sb.Append(LookupString(54692));
            sb.Append(LookupString(55298));
            sb.Append(LookupString(55326));
            sb.Append(LookupString(55066));
            sb.Append("'" + EscapeSqlLiteral(tzd_id) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(ghs_id) + "'" + ",");

            //开票方信息
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(GetEnterpriseName(rdxx))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(GetEnterpriseNsrdjNo(rdxx))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(GetEnterpriseAddress(rdxx))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(GetEnterpriseQyfrTel(rdxx))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(GetEnterpriseBkname(rdxx))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(GetEnterpriseAccNo(rdxx))) + "'" + ",");

            // The three amounts go in unquoted, made into text by string.Concat from the decimal,
            // so a Sum_je of 100.50 appears as 100.50 and is followed by fragment 188.
            sb.Append(string.Concat(Sum_je, LookupString(188)));
            sb.Append(string.Concat(Sum_se, LookupString(188)));
            sb.Append(string.Concat(jshjXx, LookupString(188)));
            sb.Append(LookupString(55542));
            sb.Append(LookupString(55542));
            // DateTime.Now is read here and read again for the last value, so the two stamps
            // differ whenever the clock passes a second between the two reads.
            sb.Append("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(kptzs) + "'" + ",");
            sb.Append("'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'");
            // Fragment 40460 closes the statement, which is why the value just before it has no
            // trailing comma.
            sb.Append(LookupString(40460));

            return sb.ToString();
        }

        /// <summary>
        /// 组装往数据库写入数据的语句
        /// </summary>
        /// <returns>插入商品信息的sql语句</returns>
        public string GetTzd_GlxxData(string tzd_id, kp_tzd_glxx kpData, string ghs_id)
        {


            // Builds one glxx row. A fresh Guid, formatted with fragment 1694, is the first value,
            // so two calls with the same kpData give two distinct rows. Then come ghs_id, the time
            // from GetCurrentTime, and fourteen values taken from kpData through the Select
            // helpers. The same tzd_id that GetInserttzdData writes is placed after the FpNo
            // value.
            StringBuilder sb = new StringBuilder();
            sb.Append(LookupString(54692));
            sb.Append(LookupString(55554));
            sb.Append(LookupString(55592));
            sb.Append(LookupString(55066));
            sb.Append("'" + Guid.NewGuid().ToString((string)LookupString(1694)) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(ghs_id) + "'" + ",");
            sb.Append("'" + GetCurrentTime().ToString("yyyy-MM-dd HH:mm:ss") + "'" + ",");

            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectBgdNo(kpData))) + "'" + ",");
            // Numeric fields such as Je and Sl are turned to text by Convert.ToString and quoted
            // like the text fields, so every item value goes in as a string literal.
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectJe(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectPri(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectSl(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectSe(kpData))) + "'" + ",");

            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectAmt(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectJghj(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectFpNo(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(tzd_id) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectGgxh(kpData))) + "'" + ",");

            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectCmname(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectCmcode(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectUnit(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectTsl(kpData))) + "'" + ",");
            sb.Append("'" + EscapeSqlLiteral(Convert.ToString(SelectGxhtNo(kpData))) + "'");
            sb.Append(LookupString(40460));

            return sb.ToString();
        }

        /// <summary>
        /// 删除表中数据
        /// </summary>
        public string DeleteData(string tabName,  string key, string sqlWhere)
        {
            // Returns the statement without running it. tabName, key and sqlWhere are placed
            // exactly as given, with fragment 55804 between key and sqlWhere, so the caller
            // supplies that exact text.
            string sql = "delete from" + " " + tabName + " " + "where" + " " + key + LookupString(55804) + sqlWhere + LookupString(40460);
            return sql;
        }
        /// <summary>
        /// 根据条件查询商品编开表数据信息
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ljdateMAX">大日期</param>
        /// <param name="ljdateMin">小日期</param>
        /// <param name="sqlWhere">滤入条件 必须带and，并且带数据表名.</param>
        /// <returns></returns>
        public IList<T> GetTableCmdyInfo<T>(string tableName, string ljdateMAX, string ljdateMin, string sqlWhere)
        {
            // Selects distinct wm_djxx_qlxxb rows with DJZCLXBZ '10110' and DELETED '0' whose
            // NSRSBH equals tableName.NSRSBH. For each NSRSBH it keeps only the row with the
            // latest GZRQ inside the range. GZRQ becomes yyyy-mm-dd text through style 23, and the
            // bounds are compared as text, so ljdateMin and ljdateMAX must use that same form.
            // Both bounds are inclusive.
            string sql = @"select distinct QLXXBBID,NSRSBH,SBB_ID,QC,SFZJGSDM,SWZGSWJGDM,DJZCLXDM,GZRQ,LASTMODIFY_USER,LASTYMODIFY_TIME,INVALID_STATUS,REPORTSAVETYPE,SBLYDM,LH_ID,LH_DATE,DJZCLXBZ 
                            from wm_djxx_qlxxb  t where DJZCLXBZ = '10110'" + " " + "and t.DELETED = '0' and" + "  " + tableName + " " + ".NSRSBH = t.NSRSBH and GZRQ = (select max(GZRQ) from wm_djxx_qlxxb where t.NSRSBH = NSRSBH and convert(varchar(20),GZRQ,23)<= convert(varchar(20), '" + EscapeSqlLiteral(ljdateMAX) + "',23)"
                 + "and convert(varchar(20),GZRQ,23)>= convert(varchar(20), '" + EscapeSqlLiteral(ljdateMin) + "',23))" + " " + sqlWhere + LookupString(1198);
            // Runs at once through dataOperate and returns the rows as T.
            return dataOperate.QueryData<T>(sql);
        }

        public bool GetIsHaveYXInfo(string hsValue)
        {
            // Counts matching rows through FetchDataAmount with a condition built from the escaped
            // hsValue. Any count above zero, duplicates included, gives true.
            return FetchDataAmount(dataOperate, LookupString(55976), FormatString2(LookupString(56000), EscapeSqlLiteral(hsValue))) > 0;
        }

        /// <summary>
        /// ID gets a new Guid. The entries under the keys from fragments 3978, 3992 and 4002 fill
        /// ZJHM, SKS_ID and SWRY_NSRSBH, and the entry under hsKey fills SWRY_ID. A missing key
        /// throws KeyNotFoundException, and a null value throws on ToString.
        /// </summary>
        public string GetYXInsertSql(Dictionary<string, object> _dicData, string hsKey)
        {
            string sql = "insert into SP_YX(ID,ZJHM, SKS_ID, SWRY_NSRSBH,SWRY_ID) values('{0}','{1}','{2}','{3}','{4}')";
            sql = string.Format(sql, Guid.NewGuid().ToString((string)LookupString(1694)), EscapeSqlLiteral(_dicData[(string)LookupString(3978)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(3992)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(4002)].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString()));
            return sql;
        }

        /// <summary>
        /// Builds the same statement as the object overload, because ToString on a string returns
        /// the string itself.
        /// </summary>
        public string GetYXInsertSql(Dictionary<string, string> _dicData, string hsKey)
        {
            string sql = "insert into SP_YX(ID,ZJHM, SKS_ID, SWRY_NSRSBH,SWRY_ID) values('{0}','{1}','{2}','{3}','{4}')";

            sql = string.Format(sql, Guid.NewGuid().ToString((string)LookupString(1694)), EscapeSqlLiteral(_dicData[(string)LookupString(3978)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(3992)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(4002)].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString()));
            return sql;
        }

        /// <summary>
        /// Unlike the other YX builders, this runs the delete at once and returns the int from
        /// ExecuteSql rather than SQL text. Every SP_YX row with that ZJHM is removed.
        /// </summary>
        public int GetYXDeleteSql(string hsValue)
        {
            string sql = "delete from SP_YX where ZJHM='" + EscapeSqlLiteral(hsValue) + "'";
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// Here the entries under keys 3978, 3992 and 4002 fill SKS_ID, SWRY_NSRSBH and SWRY_ID,
        /// and the entry under hsKey picks the rows by ZJHM. No Guid is made, so ID stays as
        /// stored.
        /// </summary>
        public string GetYXUpdateSql(Dictionary<string, object> _dicData, string hsKey)
        {
            string sql = "update  SP_YX  set SKS_ID='{0}',SWRY_NSRSBH='{1}',SWRY_ID='{2}' where ZJHM='{3}'";
            sql = string.Format(sql, EscapeSqlLiteral(_dicData[(string)LookupString(3978)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(3992)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(4002)].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString()));
            return sql;
        }

        /// <summary>
        /// Mirrors the object overload above for string dictionaries.
        /// </summary>
        public string GetYXUpdateSql(Dictionary<string, string> _dicData, string hsKey)
        {
            string sql = "update  SP_YX  set SKS_ID='{0}',SWRY_NSRSBH='{1}',SWRY_ID='{2}' where ZJHM='{3}'";          
            sql = string.Format(sql, EscapeSqlLiteral(_dicData[(string)LookupString(3978)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(3992)].ToString()), EscapeSqlLiteral(_dicData[(string)LookupString(4002)].ToString()), EscapeSqlLiteral(_dicData[hsKey].ToString()));
            return sql;
        }


        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="tableName">表名(视图几张表关联查询)</param>
        /// <param name="groupby">分组字段</param>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">每页显示记录数</param>
        /// <param name="currentIndex">当前第几页</param>
        /// <returns></returns>
        public IList<T> QueryAndPagingGroupBy<T>(string tablename, string condition, string groupby, int pageSize, int currentIndex, out int recordOut, string[] orderby)
        {
            // Passes straight to dataOperate, with orderby moved ahead of pageSize to match that
            // method's parameter order. recordOut is whatever dataOperate sets.
            return dataOperate.QueryAndPagingGroupBy<T>(tablename, condition, groupby, orderby, pageSize, currentIndex, out recordOut);
        }
    }
}
