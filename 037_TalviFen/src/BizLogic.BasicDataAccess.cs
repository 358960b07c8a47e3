/*
 * Provides the table-level data access for BizLogic. Every method either forwards to dataOperate
 * or builds a SQL string and passes it to one of dataOperate's Query, ExcuteData, ExcuteScalar or
 * QueryData methods. Filter values that callers hand in are passed through EscapeSqlValue before
 * being quoted, while table names, column lists, date bounds and where-clause fragments are
 * inserted as given, so callers must supply those already in SQL form. Calculation_sbno is the one
 * pure computation here: it derives the next document number from the last one by incrementing
 * with carry, recursing from the right.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using EvmeBex;
using System.Text;
using System.Runtime.CompilerServices;
namespace TalviFen
{
    public partial class BizLogic
    {
        //插入数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public int InsertData(Dictionary<string, object> dicData, string tableName)
        {
            return dataOperate.Insert(tableName, dicData);
        }

        //通过列属性查询实体集合数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> QueryDataByColum<T>(string tableName, string column, string colValue)
        {
            // Builds an equality filter of the form column='value' and leaves the SELECT to
            // dataOperate; QueryEntityByColum below builds the same filter but calls
            // QueryEntityList instead.
            return dataOperate.Query<T>(tableName, string.Format("{0}='{1}'", column, EscapeSqlValue(colValue)));
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            return dataOperate.QueryEntityList<T>(tableName, string.Format("{0}='{1}'", column, EscapeSqlValue(colValue)));
        }

        //查询实体集合数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> QueryData<T>(string tableName)
        {
            return dataOperate.Query<T>(tableName);
        }

        //更新数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool UpateData(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            return dataOperate.Update(dicData, tableName, keyName);
        }

        //通过表面查询datatable
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataTable SelectFromTableName(string tableName, string column = "", string value = "")
        {
            // Appends a WHERE clause only when column is non-blank, in which case value becomes a
            // contains-match, for example column name with value "ab" yields name like '%ab%';
            // otherwise every row of the table is selected.
            StringBuilder sb = new StringBuilder();
            sb.Append("select * from ");
            sb.Append(tableName);
            if (!string.IsNullOrWhiteSpace(column))
            {
                sb.Append(" where ");
                sb.Append(column);
                sb.Append(" like '%" + EscapeSqlValue(value) + "%'");
            }
            sb.Append(" ");
            // Only the first DataTable of the returned DataSet is used.
            return dataOperate.Query(sb.ToString()).Tables[0];
        }

        //检查重复申报
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public int jk_hgdjc_no_check(string hdjc_no, string sb_ym)
        {
            // Counts d1_qyjbqk rows whose jcsjkid equals the one found for the given hdjc_no and
            // sb_ym; because the lookup is a scalar subquery, it must return at most one row.
            string sql = "select count(*) from d1_qyjbqk where jcsjkid="
                       + "(select jcsjkid from jk_hgdjc_no t where t.hdjc_no='" + EscapeSqlValue(hdjc_no) + "' and t.sb_ym='" + EscapeSqlValue(sb_ym) + "')";
            return int.Parse(dataOperate.Query(sql).ToString());
        }

        ///传入生成的海关单证编号
        ///返回下一个海关单证编号
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string Calculation_sbno(string sb_no)
        {
            // The length is recorded before any branching because every padded result keeps this
            // width.
            int sb_noNum = sb_no.Length;
            char sb_noChar;
            string sb_noAdd;
            // An empty input returns the fixed starting string "TBG".
            if (sb_no == "")
            {
                return "TBG";
            }
            else if (char.IsDigit(sb_no[0]))
            {
                // Numeric branch: adds one and left-pads with zeros back to the input width, for
                // example "0099" becomes "0100". Non-digit characters after a leading digit throw
                // FormatException, and values beyond the int range throw OverflowException.
                int sb_noNext = Convert.ToInt32(sb_no) + 1;
                if (sb_noNext.ToString().Length <= sb_noNum)
                    return sb_noNext.ToString().PadLeft(sb_noNum, '0');
                // When the increment needs more digits than the input has, for example "9999"
                // giving 10000, the result is "TBD" right-padded with zeros to the original width,
                // here "TBD0".
                return "TBD".PadRight(sb_noNum, '0');
            }
            else
            {
                sb_noChar = sb_no[0];
                // A single letter is advanced to the next character, for example "A" becomes "B";
                // "Z" returns the fixed string "TBA" instead.
                if (sb_noNum == 1)
                {
                    if (sb_noChar == 'Z')
                        return "TBA";
                    sb_noChar++;
                    return sb_noChar.ToString();
                }
                // Recursion strips the leading character and computes the successor of the rest,
                // for example "A12" recurses on "12" to get "13".
                string sb_noRest = sb_no.Substring(1);
                sb_noAdd = Calculation_sbno(sb_noRest);
                // If the rest's successor still fits its width, the leading character is kept and
                // the rest is zero-padded back to width, so "A12" becomes "A13".
                if (sb_noAdd.Length <= sb_noRest.Length)
                {
                    return sb_noChar + sb_noAdd.PadLeft(sb_noNum - 1, '0');
                }
                else if (sb_noChar == 'Z')
                {
                    // When the rest overflowed and the leading character is 'Z', the result is
                    // "TBA" padded with zeros to one more than the input width.
                    return "TBA".PadRight(sb_noNum + 1, '0');
                }
                else
                {
                    // Otherwise the overflow is carried into the leading character, which is
                    // advanced, and the first character of the rest's result is dropped to absorb
                    // the extra length.
                    sb_noChar++;
                    return sb_noChar + sb_noAdd.Substring(1);
                }
            }
        }


        #region 管理
        //执行sql语句，返回dataset
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet ExcuteData(string sql)
        {
            return dataOperate.ExcuteData(sql);
        }

        //查询最大批次的数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectMaxFplData()
        {

            // Returns every d1_qpch_table row whose fpl_no equals the table's maximum, so ties at
            // the top value all come back.
            string sql = "select * from d1_qpch_table where fpl_no=(select max(fpl_no) from d1_qpch_table t) ";
            return dataOperate.ExcuteData(sql);
        }

        //查询截留企业数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectJljgData(string sb_ym)
        {
            // Only the first four characters of sb_ym reach the query, so input shorter than four
            // characters throws ArgumentOutOfRangeException; rows with a jljg of -1 or null are
            // filtered out.
            string sql = @"select t.skglcode,t.sryhid,t.jljg from (select distinct t.skglcode,t.sryhid,t.jljg from kc_skgl t where t.jljg is not null
and t.skglcode in (select distinct c.skglcode from d_gsxxk a,d_jcsjk b,kc_skgl c where a.rownum=1 and a.jcsjkid=b.jcsjkid and b.sb_ym='" + EscapeSqlValue(sb_ym.Substring(0, 4)) + "' and c.skglcode=a.skglcode))t where  t.jljg!='-1' and t.jljg is not null;";
            return dataOperate.ExcuteData(sql);
        }

        //查询最新申报年月
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public string SelectMaxHzSb_ym()
        {
            string sql = "select max(t.x_sb_ym) from t_hxbgdhz_table t";
            // Returns the empty string when the scalar comes back null and the value's text
            // otherwise.
            object sb_ym = dataOperate.ExcuteScalar(sql);
            if (sb_ym != null)
            {
                return sb_ym.ToString();
            }
            else
            {
                return "";
            }
        }

        //查询某个申报年月的数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public int SelectSb_ymData(string sb_ym)
        {
            string sql = "select t.jlts from t_hxbgdhz_table t where t.x_sb_ym='" + EscapeSqlValue(sb_ym) + "'";
            // int.Parse runs on the scalar's text, so a null scalar throws NullReferenceException
            // and non-numeric text throws FormatException.
            return int.Parse(dataOperate.ExcuteScalar(sql).ToString());
        }

        //查询最新申报年月已审核的数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public object SelectSb_ymYshData()
        {
            // Matches r1 against the integer value of EM_BIZSTAT.BIZ_EX written as text, and
            // returns the raw scalar, which may be null.
            string sql = "select x_sb_ym from t_ccsj_table  where r1='" + ((int)EM_BIZSTAT.BIZ_EX).ToString() + "'";
            return dataOperate.ExcuteScalar(sql);
        }

        //一般贸易差错数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> GetHxbgdAdjustData<T>()
        {
            // Passes a fixed key rather than SQL text to QueryData; the bgd_no overload below puts
            // the number between two fixed markers, and the GetSzchxAdjustData pair follows the
            // same pattern with its own keys.
            string sqlWhere = "T_BGDJSHDYDJC";
            return dataOperate.QueryData<T>(sqlWhere);
        }

        //一般贸易差错数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> GetHxbgdAdjustData<T>(string bgd_no)
        {
            string sqlWhere = "T_BGDJSHDYDJC_BGD_NO" + bgd_no + "T_BGDJSHDYDJC_BGD_NO2";
            return dataOperate.QueryData<T>(sqlWhere);
        }

        //深圳差错数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> GetSzchxAdjustData<T>()
        {
            string sqlWhere = "T_BGDJSHDYDJC_SZ";
            return dataOperate.QueryData<T>(sqlWhere);
        }

        //深圳差错数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> GetSzchxAdjustData<T>(string bgd_no)
        {
            string sqlWhere = "T_BGDJSHDYDJC_BGD_NO" + bgd_no + "T_BGDJSHDYDJC_BGD_NO2SZ";
            return dataOperate.QueryData<T>(sqlWhere);
        }

        //已上传海关报关单-出口查询
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectExportImportBgdData(string tabName, string sqlWhere, string maxDate, string minDate)
        {
            string sql;
            // maxDate is the lower bound of BETWEEN and minDate the upper bound, and both are
            // inserted without quoting, so callers pass ready-made SQL date expressions; sqlWhere
            // must be a complete condition.
            sql = "select * from " + tabName + " where x_ccrq between " + maxDate + " and " + minDate + " and " + sqlWhere + "";


            return dataOperate.ExcuteData(sql);
        }

        //已上传海关报关单-查询文件上传情况
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> SelectAllBgdData<T>(string sqlbgdxhWhere, string sqlbgdWhere, string maxDate, string minDate)
        {

            // Combines four branches with UNION ALL: two read t_allbgdgx_alreadyup_log, one
            // restricted by the date range and one by input_way and filename, and two read
            // t_chgnbgdgx_alreadyup_log, where bgd_zk and gx_rq are aliased to bgdzke and bgd_gxrq
            // so the columns line up. Rows matching more than one branch are returned more than
            // once.
            string sql = "select a.periodmark log_sb_ym ,c.ent_name,c.jy_dw,c.quyu,c.zzms_name,c.ssqy_name, a.bgd_no,a.bgdzke,a.bgd_gxrq from t_allbgdgx_alreadyup_log a ,"
                + " (select t.VALUE_CODE, t2.ent_name,t3.jy_dw,t4.quyu,t5.zzms,t5.zzms_name,t6.ssqy_name from sys_grid_retrieve t,d_qyjbqk t2,d_qypck t3,(select iapcode,name quyu from d_grid) t4,(select iapcode,grid_code,name zzms,name zzms_name from d_grid) t5,(select iapcode,ssqy ssqy_name from d_qypck) t6 where t.SQL_KEY = 'QUERY_MONTH_BGDRELATION_QY' and t.key_id = t2.tyshxydm "
                + "and t.key_id = t3.tyshxydm and t4.iapcode = t3.iapcode and t5.iapcode = t4.iapcode and t5.grid_code = t3.subgrid and t6.iapcode = t4.iapcode and t6.ssqy = t3.ssqy) c"
                + " where a.periodmark = c.periodmark and a.sb_type = c.sb_type and a.i_e_flag = c.i_e_flag and a.channel=c.channel and a.ctrl_unit = c.ctrl_unit and a.input_way=c.input_way and a.filename=c.filename and a.bgd_gxrq between " + maxDate + " and " + minDate
                + " union all "
                + " select a.periodmark log_sb_ym ,c.ent_name,c.jy_dw,c.quyu,c.zzms_name,c.ssqy_name, a.bgd_no,a.bgdzke,a.bgd_gxrq from t_allbgdgx_alreadyup_log a ,"
                + " (select t.VALUE_CODE, t2.ent_name,t3.jy_dw,t4.quyu,t5.zzms,t5.zzms_name,t6.ssqy_name from sys_grid_retrieve t,d_qyjbqk t2,d_qypck t3,(select iapcode,name quyu from d_grid) t4,(select iapcode,grid_code,name zzms,name zzms_name from d_grid) t5,(select iapcode,ssqy ssqy_name from d_qypck) t6 where t.SQL_KEY = 'QUERY_MONTH_BGDRELATION_QY' and t.key_id = t2.tyshxydm "
                + "and t.key_id = t3.tyshxydm and t4.iapcode = t3.iapcode and t5.iapcode = t4.iapcode and t5.grid_code = t3.subgrid and t6.iapcode = t4.iapcode and t6.ssqy = t3.ssqy) c"
                + " where a.periodmark = c.periodmark and a.sb_type = c.sb_type and a.i_e_flag = c.i_e_flag and a.channel=c.channel and a.ctrl_unit = c.ctrl_unit and a.input_way=c.input_way and a.filename=c.filename and a.input_way='" + EscapeSqlValue(sqlbgdWhere) + "' and a.filename='" + EscapeSqlValue(sqlbgdxhWhere) + "'"
                + " union all"
                + " select a.periodmark log_sb_ym ,c.ent_name,c.jy_dw,c.quyu,c.zzms_name,c.ssqy_name, a.bgd_no,a.bgd_zk bgdzke,a.gx_rq bgd_gxrq from t_chgnbgdgx_alreadyup_log a ,"
                + " (select t.VALUE_CODE,t.key_id ent_id, t2.ent_name,t3.jy_dw,t4.quyu,t5.zzms,t5.zzms_name,t6.ssqy_name from sys_grid_retrieve t,d_qyjbqk t2,d_qypck t3,(select iapcode,name quyu from d_grid) t4,(select iapcode,grid_code,name zzms,name zzms_name from d_grid) t5,(select iapcode,ssqy ssqy_name from d_qypck) t6 where t.SQL_KEY = 'QUERY_MONTH_BGDRELATION_QY' and t.key_id = t2.tyshxydm "
                + "and t.key_id = t3.tyshxydm and t4.iapcode = t3.iapcode and t5.iapcode = t4.iapcode and t5.grid_code = t3.subgrid and t6.iapcode = t4.iapcode and t6.ssqy = t3.ssqy ) c"
                + " where a.periodmark = c.periodmark and a.sb_type = c.sb_type and a.i_e_flag = c.i_e_flag and a.ent_id =c.ent_id and a.source_name=c.source_name and a.source_name='" + EscapeSqlValue(sqlbgdWhere) + "' and a.primitive_file='" + EscapeSqlValue(sqlbgdxhWhere) + "' and a.gx_rq between " + maxDate + " and " + minDate
                + " union all"
                + " select a.periodmark log_sb_ym ,c.ent_name,c.jy_dw,c.quyu,c.zzms_name,c.ssqy_name, a.bgd_no,a.bgd_zk bgdzke,a.gx_rq bgd_gxrq from t_chgnbgdgx_alreadyup_log a ,"
                + " (select t.VALUE_CODE,t.key_id ent_id, t2.ent_name,t3.jy_dw,t4.quyu,t5.zzms,t5.zzms_name,t6.ssqy_name from sys_grid_retrieve t,d_qyjbqk t2,d_qypck t3,(select iapcode,name quyu from d_grid) t4,(select iapcode,grid_code,name zzms,name zzms_name from d_grid) t5,(select iapcode,ssqy ssqy_name from d_qypck) t6 where t.SQL_KEY = 'QUERY_MONTH_BGDRELATION_QY' and t.key_id = t2.tyshxydm "
                + "and t.key_id = t3.tyshxydm and t4.iapcode = t3.iapcode and t5.iapcode = t4.iapcode and t5.grid_code = t3.subgrid and t6.iapcode = t4.iapcode and t6.ssqy = t3.ssqy) c"
                + " where a.periodmark = c.periodmark and a.sb_type = c.sb_type and a.i_e_flag = c.i_e_flag and a.ent_id =c.ent_id and a.source_name=c.source_name and a.source_name='" + EscapeSqlValue(sqlbgdWhere) + "' and a.primitive_file='" + EscapeSqlValue(sqlbgdxhWhere) + "'";


            return dataOperate.QueryData<T>(sql);
        }

        //已上传海关报关单-查询文件上传情况
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public IList<T> SelectAllBgdData<T>(string tabName, string sqlWhere)
        {
            string sql;

            // Keeps only rows whose ent_id has a matching sys_grid_retrieve key_id under the given
            // sql_key, then appends sqlWhere directly after the closing parenthesis.
            sql = "select * from " + tabName + " where exists " + " ("
                + " select t.value_code from sys_grid_retrieve t where t.sql_key='" + EscapeSqlValue(sqlWhere) + "' and t.key_id=ent_id)" + sqlWhere + "";

            return dataOperate.QueryData<T>(sql);
        }


        //查询海关报关单回显表数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectHxbgdData()
        {

            string sql = "select * from sys_grid_retrieve t WHERE  t.sql_key = 'QUERY_MONTH_BGDRELATION_ENT'";
            return dataOperate.ExcuteData(sql);
        }

        //未知贸易方式出口查询报关单和原始文件上传情况
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectUnknowExportBgdData(string sqlWhere, string maxDate, string minDate)
        {

            string sql;
            // The VALUE_CODE filter is fixed; as with the other date queries, maxDate is the lower
            // BETWEEN bound and sqlWhere is appended as a full condition.
            sql = "select log_sb_ym,t.ent_name,t.jy_dw,quyu,zzms_name,ssqy_name, bgd_no, bgdzke, bgd_gxrq from KC_BGD_TEST t WHERE  t.VALUE_CODE = 'QUERY_MONTH_BGDRELATION_QY' AND  bgd_gxrq between " + maxDate + " AND  " + minDate + "  AND  " + sqlWhere + "";
            return dataOperate.ExcuteData(sql);
        }

        //未知贸易方式进口查询报关单和原始文件上传情况
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectUnknowImportBgdData(string sqlWhere, string maxDate, string minDate)
        {

            string sql;
            sql = "select log_sb_ym,t.ent_name,t.jy_dw,quyu,zzms_name,ssqy_name, bgd_no, bgdzke, bgd_gxrq from KC_BGD_TEST_CHANNEL t WHERE t.VALUE_CODE = 'QUERY_MONTH_BGDRELATION_QY' AND  bgd_gxrq between " + maxDate + " AND  " + minDate + " AND  " + sqlWhere + "";
            return dataOperate.ExcuteData(sql);
        }


        //按条件查询表数据
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectData(string tabName, string sqlWhere)
        {
            string sql;
            // Selects only an empty-string constant for each matching row, so the returned DataSet
            // carries a row count and no column data.
            sql = "select '' from " + tabName + " where " + sqlWhere + "";
            return dataOperate.ExcuteData(sql);
        }

        //按条件查询表的指定字段
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public DataSet SelectDataField(string tabName, string sqlWhere, string field = "")
        {
            string sql;
            // With no field list, this behaves exactly like SelectData; otherwise the fields
            // follow the constant column, so they start at the second column of the result.
            if ("" == field)
                sql = "select '' from " + tabName + " where " + sqlWhere + "";
            else
                sql = "select ''," + field + " from " + tabName + " where " + sqlWhere + "";

            return dataOperate.ExcuteData(sql);
        }
        #endregion

    }
}
